/*
 * A menu window whose entries are the application's screen list, not the Screen elements of its
 * own configuration. Choosing an accessible entry asks the application to activate the screen by
 * its position in that list. Its title comes from the resource XML, with the control's Name as
 * fallback. A label at the bottom right shows InfoText and is hidden while the text is empty.
 */
using System;

using System.Windows.Forms;
using System.Xml;

using DRAVEVIO.Robotics.Paint.TPU.Controls;
using DRAVEVIO.Robotics.Paint.Logging;
using System.Drawing;
using Resources = DRAVEVIO.Robotics.Paint.Resources;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens
{
    public class TpuWndMain
        : TpuWndMenu
    {
        private DRAVEVIO.Robotics.Paint.TPU.Controls.TpuLabel lblInfo;
        private System.ComponentModel.IContainer components;

        public TpuWndMain()
        {
            InitializeComponent();

            // m_lvScreens is created by the TpuWndMenu constructor, which runs before this body,
            // so these settings stick.
            m_lvScreens.BackColor = Color.White;
            m_lvScreens.Transparent = true;
        }

        protected override void ActivateScreen(TpuWindowBase tpuWindow)
        {
            try
            {
                int iIndex = -1;
                // The counter tracks the item's position, which equals the screen's position in
                // iTpuApplication.Screens because InitializeMenuSystem adds the screens in that
                // order.
                foreach (TpuListViewItem iItem in m_lvScreens.Items)
                {
                    iIndex++;
                    if (iItem.Tag == tpuWindow)
                    {
                        m_iTpuApplication.ActivateScreen(iIndex);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
            }
        }

        protected override bool InitializeMenuSystem(ITpuApplication iTpuApplication, XmlNode xmlConfiguration)
        {
            m_lvScreens.Items.Clear();

            // Overrides the Transparent setting from the constructor with whether a background is
            // present.
            m_lvScreens.Transparent = HasBackground;

            System.Collections.ArrayList iScreens = iTpuApplication.Screens;

			// Without a screen list, initialization fails.
			if (iScreens == null)
				return false;

            m_lvScreens.ImageList = new ImageList();
            m_lvScreens.ImageList.ImageSize = new Size(32, 32);

            // The two overlays take image indices 0 and 1, which AddWindow uses as OverlayIndex
            // values, so they must be added first.
            m_lvScreens.ImageList.Images.Add(new System.Drawing.Bitmap(ResourceFolder + "OverlayForbidden32.gif"));
            m_lvScreens.ImageList.Images.Add(new System.Drawing.Bitmap(ResourceFolder + "OverlayLock32.gif"));

            foreach (TpuWindowBase iScreen in iScreens)
            {
                AddWindow(iScreen);
            }

            return true;
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        protected override string TpuGetWindowName()
        {
            try
            {
                // Looks up the Form element whose Name equals the full type name; a missing node
                // or Text attribute throws, and the catch falls back to the control's Name.
                return base.Resources.Xml.SelectSingleNode("/Resources/Forms/Form[@Name='" + GetType() + "']").Attributes["Text"].Value;
            }
            catch
            {
                return Name;
            }
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lblInfo = new DRAVEVIO.Robotics.Paint.TPU.Controls.TpuLabel();
            this.SuspendLayout();
            // 
            // m_lvScreens
            // 
            this.m_lvScreens.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            // 
            // lblInfo
            // 
            this.lblInfo.Alignment = System.Drawing.StringAlignment.Center;
            this.lblInfo.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblInfo.BorderFrame = DRAVEVIO.Robotics.Paint.TPU.Controls.BorderFrame.None;
            this.lblInfo.DoubleBuffered = true;
            this.lblInfo.LineAlignment = System.Drawing.StringAlignment.Center;
            this.lblInfo.Location = new System.Drawing.Point(3, 176);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(314, 16);
            this.lblInfo.TabIndex = 1;
            this.lblInfo.Transparent = true;
            // 
            // TpuWndMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lblInfo);
            this.Name = "TpuWndMain";
            this.Controls.SetChildIndex(this.m_lvScreens, 0);
            this.Controls.SetChildIndex(this.lblInfo, 0);
            this.ResumeLayout(false);

        }
        #endregion

        public string InfoText
        {
            get { return lblInfo.Text; }
            set
            { 
                // Null or empty text clears and hides the label.
                if(string.IsNullOrEmpty(value))
                {
                    lblInfo.Text = string.Empty;
                    lblInfo.Hide();
                    return;
                }
                Graphics graphics = CreateGraphics();
                // The label is sized to the text measured in the window font and aligned to the
                // right edge. For example, a measured width of 100.2 gives Width 101 and Left =
                // ClientRectangle.Right - 101.
                lblInfo.Width = (int)Math.Ceiling(graphics.MeasureString( value, this.Font ).Width);
                lblInfo.Left = ClientRectangle.Right - lblInfo.Width;
                lblInfo.Text = value;
                graphics.Dispose();
                lblInfo.Show();

            }

        }
    }
}
