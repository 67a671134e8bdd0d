/*
 * Shows a window title bar: a 24-pixel icon at the left, a label with the window text on one line,
 * and indicator controls built from XML and packed at the right edge. TpuInitialize creates each
 * Indicator entry by its Type through the application's data manager and applies skin, text, width
 * and full bar height. It then parents and places the collected controls and reads optional
 * gradient colours from the root element. TpuDrawBackground paints that gradient and a bottom
 * line, and setting Font passes the font to each child control.
 */
namespace DRAVEVIO.Robotics.Paint.TPU.Screens
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml;

    using Convert = DRAVEVIO.Robotics.Paint.Convert.Convert;

    using DRAVEVIO.Robotics.Paint.Drawing;
    using DRAVEVIO.Robotics.Paint.TPU.Controls;
    using DRAVEVIO.Robotics.Paint.Logging;
    using System.Collections.Generic;

    public class TpuWndTitleBar : TpuWindowBase
    {
        /// <summary>
        /// Set only when the configuration root has both ColorLeft and ColorRight; the two colours
        /// are then painted as a horizontal gradient behind the bar.
        /// </summary>
        private bool m_UseGradient;
        private Color m_colorLeft;
        private Color m_colorRight;

        private IContainer components;

        private TpuLabel lbText;
        private TpuPictureBox pictureIcon;

        public Image Image
        {
            set
            {
                this.pictureIcon.Image = value;
            }

            get
            {
                return this.pictureIcon.Image;
            }
        }

        public TpuWndTitleBar()
        {
            this.InitializeComponent();

            this.pictureIcon.SetScaleSize(20, 20);

            // Subscribed after InitializeComponent, so only Text changes made after construction
            // reach the label.
            this.TextChanged += new System.EventHandler(this.TpuWndTitleBar_TextChanged);
        }

        private void TpuWndTitleBar_TextChanged(object sender, EventArgs e)
        {
            // Carriage returns are dropped and each line feed becomes two spaces, so "A\r\nB"
            // shows as "A  B" on the single-line label.
            string text = this.Text.Replace("\r", "");
            text = text.Replace("\n", "  ");
            if (this.lbText != null)
            {
                this.lbText.Text = text;
            }
        }

        /// <summary>
        /// Turns a click on the bar into a synthetic Escape, sent to the application as down, char,
        /// then up, as the label click below does.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            if (this.m_iTpuApplication != null)
            {
                this.m_iTpuApplication.TpuKeyDown(new TpuKeyEventArgs(enumKeys.Escape));
                this.m_iTpuApplication.TpuKeyChar(new TpuKeyEventArgs(enumKeys.Escape));
                this.m_iTpuApplication.TpuKeyUp(new TpuKeyEventArgs(enumKeys.Escape));
            }
        }

        protected override bool TpuInitialize(ITpuApplication iTpuApplication, XmlNode xmlConfiguration)
        {
            if (!base.TpuInitialize(iTpuApplication, xmlConfiguration))
            {
                return false;
            }

            // A null configuration fails initialization. Past this point every failure is logged
            // and the method still returns true.
            if (xmlConfiguration == null)
            {
                Log.Msg(Log.Severity.Error, this.GetType().ToString() + "::TpuInitialize(...): xmlConfiguration is null");
                return false;
            }

            try
            {
                XmlElement element = null;

                // Indicator entries are the Indicator children of an Indicators child of the
                // configuration node, taken in document order.
                XmlNodeList nodes = xmlConfiguration.SelectNodes("Indicators/Indicator");

                List<Control> lstControls = new List<Control>();
                Log.Msg(Log.Severity.Info, "TpuWndTitleBar::TpuInitialize: " + nodes.Count.ToString() + " indicators found");

                foreach (XmlNode node in nodes)
                {
                    if (node is XmlElement)
                    {
                        element = (XmlElement)node;

                        string itemType;
                        try
                        {
                            // A missing Type logs a warning and gives an empty type, which skips
                            // the entry. An error while reading the attribute also gives an empty
                            // type, without logging.
                            if (element.HasAttribute("Type"))
                            {
                                itemType = element.Attributes["Type"].Value;
                            }
                            else
                            {
                                itemType = "";
                                Log.Msg(Log.Severity.Warning, "TpuWndTitleBar: Initializing indicator - no type defined");
                            }
                        }
                        catch
                        {
                            itemType = "";
                        }

                        try
                        {
                            if (itemType.Length > 0)
                            {
                                Control control = null;
                                try
                                {
                                    // The Type string is handed to the data manager to create the
                                    // control. A throw is logged as a warning and treated like a
                                    // null result, which logs an error and skips the entry.
                                    control = this.m_iTpuApplication.DataManager.GetObject<Control>(itemType);
                                } catch (Exception e1)
                                {
                                    Log.Msg(Log.Severity.Warning, GetType().ToString() + "::TpuInitialize: Creating " + itemType + " " + e1.Message);
                                    control = null;
                                }

                                if (control != null)
                                {
                                    // Reading Handle makes WinForms create the control's window
                                    // handle now, before the control is configured and parented.
                                    IntPtr nCtrlHandle = control.Handle;
                                    iTpuApplication.TpuStartup.Trace("Initializing title bar", control.GetType().Name);
                                    try
                                    {
                                        // Only TpuControlBase indicators take the bar's skin and
                                        // become transparent; other controls keep their own look.
                                        if (control is TpuControlBase)
                                        {
                                            ((TpuControlBase)control).SetSkin(this.Skin);
                                            ((TpuControlBase)control).Transparent = true;
                                        }
                                    } catch(Exception e1)
                                    {
                                        Log.Msg(Log.Severity.Warning, GetType().ToString() + "::TpuInitialize: Setting skin on " + itemType + " " + e1.Message);
                                    }
                                    try
                                    {
                                        if (element.HasAttribute("Text"))
                                        {
                                            control.Text = element.Attributes["Text"].Value;
                                        }
                                    } catch
                                    {
                                    }
                                    // Text and Width are optional. A Width that int.Parse rejects
                                    // is ignored without logging, leaving the control's own width.
                                    try
                                    {
                                        if (element.HasAttribute("Width"))
                                        {
                                            control.Width = int.Parse(element.Attributes["Width"].Value);
                                        }
                                    } catch { }

                                    try
                                    {
                                        // Every indicator spans the bar's full client height from
                                        // the top, for example 24 pixels at the designer size.
                                        control.Top = 0;
                                        control.Height = ClientSize.Height;
                                    } catch
                                    {
                                    }

                                    try
                                    {
                                        lstControls.Add(control);
                                    }
                                    catch (Exception e1)
                                    {
                                        Log.Msg(Log.Severity.Warning, GetType().ToString() + "::TpuInitialize: Adding control to lstControls on " + itemType + " " + e1.Message);
                                    }


                                    // Controls that also implement ITpuPlugIn are initialized with
                                    // the application after being listed. A failure is logged, but
                                    // the control stays in the list and is still placed.
                                    ITpuPlugIn tpuPlugIn = control as ITpuPlugIn;
                                    try
                                    {
                                        if (tpuPlugIn != null)
                                        {
                                            tpuPlugIn.Initialize(iTpuApplication);
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        Log.Exception(e);
                                    }
                                }
                                else
                                {
                                    Log.Msg(Log.Severity.Error, "TpuWndTitleBar: Initializing indicator " + itemType + "... failed: Can't create instance");
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Log.Exception(e);
                        }
                    }
                }
                {
                    // Indicators are packed right to left from the bar's right edge in
                    // configuration order, so the first one is rightmost. Example: with a client
                    // width of 320 and widths 40 then 60, Left is 280 and then 220.
                    int iLeft = this.ClientSize.Width;
                    foreach (Control control in lstControls)
                    {
                        try
                        {
                            control.Parent = this;
                            control.Top = 0;
                            // If the widths add up to more than the client width, later indicators
                            // get a negative Left and start past the bar's left edge.
                            control.Left = iLeft - control.Width;
                            iLeft -= control.Width;

                            this.Controls.Add(control);
                            // BringToFront keeps indicators above the label, which spans x 24 to
                            // 320 at the designer size.
                            control.BringToFront();
                            control.Show();
                        }
                        catch (Exception e)
                        {
                            Log.Exception(e);
                        }
                    }

                    // The gradient colours come from the configuration root element itself, not
                    // from Indicators, and the gradient stays off unless both attributes are
                    // present.
                    element = xmlConfiguration as XmlElement;
                    if (element != null && element.HasAttribute("ColorLeft") && element.HasAttribute("ColorRight"))
                    {
                        this.m_UseGradient = true;
                        this.m_colorLeft = Convert.ToColor(element.GetAttribute("ColorLeft"));
                        this.m_colorRight = Convert.ToColor(element.GetAttribute("ColorRight"));
                    }
                }
            }
            catch (Exception e)
            {
                Log.Exception(e);
            }

            return true;
        }

        internal override void TpuDrawBackground(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, Point offset)
        {
            try
            {
                base.TpuDrawBackground(graphics, rect, offset);

                if (m_UseGradient)
                {
                    // The client rectangle is shifted by the negated offset: (0,0,320,24) with
                    // offset (10,5) becomes (-10,-5,320,24).
                    Rectangle rc = this.ClientRectangle;
                    rc.Offset(-offset.X, -offset.Y);

                    Drawing.GradientFill(graphics, rc, m_colorLeft, m_colorRight, FillDirection.Horizontal);
                }

                // The bottom line is drawn only when the requested rect covers the bar's full
                // height, and it sits one pixel above rect.Bottom.
                if (rect.Height == this.Size.Height)
                {
                    graphics.DrawLine(GdiProxy.BlackPen, rect.Left, rect.Bottom - 1, rect.Right, rect.Bottom - 1);
                }
            }
            catch(System.Exception exp)
            {
                Log.Exception(exp);
            }
        }

        /// <summary>
        /// Setting the font gives it directly to each child present at that moment, including
        /// indicators added during initialization.
        /// </summary>
        public override Font Font
        {
            get
            {
                return base.Font;
            }

            set
            {
                base.Font = value;
                foreach (Control control in this.Controls)
                {
                    control.Font = value;
                }
            }
        }

        /// <summary>
        /// Wired to the label's Click in InitializeComponent.
        /// </summary>
        private void lbText_Click(object sender, EventArgs e)
        {
            if (this.m_iTpuApplication != null)
            {
                this.m_iTpuApplication.TpuKeyDown(new TpuKeyEventArgs(enumKeys.Escape));
                this.m_iTpuApplication.TpuKeyChar(new TpuKeyEventArgs(enumKeys.Escape));
                this.m_iTpuApplication.TpuKeyUp(new TpuKeyEventArgs(enumKeys.Escape));
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the 24-pixel icon at x 0 and the label over the remaining 296 pixels of a 320
        /// by 24 bar.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbText = new TpuLabel();
            this.pictureIcon = new TpuPictureBox();
            this.SuspendLayout();
            // 
            // pictureIcon
            // 
            this.pictureIcon.BackColor = System.Drawing.Color.White;
            this.pictureIcon.DoubleBuffered = true;
            this.pictureIcon.Image = null;
            this.pictureIcon.Location = new System.Drawing.Point(0, 0);
            this.pictureIcon.Name = "pictureIcon";
            this.pictureIcon.Scale = false;
            this.pictureIcon.Size = new System.Drawing.Size(24, 24);
            this.pictureIcon.TabIndex = 0;
            this.pictureIcon.Transparent = true;
            // 
            // lbText
            // 
            this.lbText.Alignment = System.Drawing.StringAlignment.Near;
            this.lbText.BackColor = System.Drawing.Color.White;
            this.lbText.BorderFrame = BorderFrame.None;
            this.lbText.DoubleBuffered = true;
            this.lbText.LineAlignment = System.Drawing.StringAlignment.Center;
            this.lbText.Location = new System.Drawing.Point(24, 0);
            this.lbText.Name = "lbText";
            this.lbText.Size = new System.Drawing.Size(296, 24);
            this.lbText.TabIndex = 1;
            this.lbText.Transparent = true;
            this.lbText.Click += new System.EventHandler(this.lbText_Click);
            // 
            // TpuWndTitleBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pictureIcon);
            this.Controls.Add(this.lbText);
            this.Name = "TpuWndTitleBar";
            this.Size = new System.Drawing.Size(320, 24);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
