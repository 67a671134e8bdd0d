using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using DRAVEVIO.Robotics.Paint.Logging;
using DRAVEVIO.Robotics.Paint.TPU;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens
{
    /// <summary>
    /// This is a status dialog class that shows the diagnosis with each activity.
    /// You have to add all diagnosis-classes before showing the window.
    /// The process of every diagnosis is shown in a grid.
    /// </summary>
    public class TpuWndDiagnosis : TpuWindowBase, ITpuPlugIn
    {
        /// <summary>
        /// Checks run in the order of the names in the "Items" attribute.
        /// </summary>
        private List<ITpuTpuWndDiagnosisEntry> m_lstEntries;

        /// <summary>
        /// Stays null if the image cannot be loaded.
        /// </summary>
        private Bitmap m_Image;
        /// <summary>
        /// Set on the worker thread and handed to AddLine with each row as it was before that
        /// row's check. After a failure, later rows no longer take the selection, so the failed
        /// row and its details stay in view.
        /// </summary>
        private bool m_Error;

        private DRAVEVIO.Robotics.Paint.TPU.Controls.TpuTextBox text;
        private DRAVEVIO.Robotics.Paint.TPU.Controls.TpuGrid gridCheckPoints;

        /// <summary>
        /// Init all UI elements
        /// </summary>
        public TpuWndDiagnosis()
        {
            InitializeComponent();

            // Init list
            m_lstEntries = new List<ITpuTpuWndDiagnosisEntry>();

            // Init Images
            gridCheckPoints.ImageList = new ImageList();
            // The order of Add fixes the image indices used by AddLine and SetResult: 0 yellow
            // (pending), 1 green (OK), 2 red (failed).
            gridCheckPoints.ImageList.ImageSize = new Size(16, 16);
            // A missing image file is only logged. The window still opens, possibly without its
            // icon or bullets.
            try
            {
                gridCheckPoints.ImageList.Images.Add(new Bitmap(ResourceFolder + "BulletYellow16.gif"));
                gridCheckPoints.ImageList.Images.Add(new Bitmap(ResourceFolder + "BulletGreen16.gif"));
                gridCheckPoints.ImageList.Images.Add(new Bitmap(ResourceFolder + "BulletRed16.gif"));

                m_Image = new Bitmap(ResourceFolder + "TrafficlightOn24.gif");
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
            }
        } // END TpuWndDiagnosis

        #region ITpuPlugIn Members
        /// <summary>
        /// Show the window.
        /// </summary>
        /// <param name="iTpuApplication">the interface</param>
        void ITpuPlugIn.Initialize(ITpuApplication iTpuApplication)
        {
            iTpuApplication.TpuShow(this);
        } // END Initialize
        #endregion

        /// <summary>
        /// Configure the window.
        /// Reads the attribute "Items", splits its value at ';' and lets
        /// iTpuApplication.DataManager create a diagnosis entry for each name.
        /// Every entry that could be created is added to the list.
        /// </summary>
        /// <param name="iTpuApplication">the interface</param>
        /// <param name="xmlConfiguration">the XmlConfiguration</param>
        protected override bool TpuInitialize(ITpuApplication iTpuApplication, XmlNode xmlConfiguration)
        {
            if (!base.TpuInitialize(iTpuApplication, xmlConfiguration))
            {
                return false;
            }

            // The configuration node must be an XmlElement. Example: "A;;B" creates A and B. Empty
            // names are skipped. Names that cannot be created are logged and skipped. A name
            // listed twice runs twice.
            if ((xmlConfiguration as XmlElement).HasAttribute("Items"))
            {
                string[] items = xmlConfiguration.Attributes["Items"].Value.Split(';');
                foreach (string item in items)
                {
                    if (item.Length > 0)
                    {
                        ITpuTpuWndDiagnosisEntry obj = iTpuApplication.DataManager.GetObject<ITpuTpuWndDiagnosisEntry>(item);
                        if (obj != null)
                            m_lstEntries.Add(obj);
                        else
                            Log.Msg(Log.Severity.Warning, GetType().ToString() + "::TpuInitialize(...): Can not create instance for '" + item + "'.");
                    }
                }
            } // END if

            return true;
        } // END TpuInitialize


        /// <summary>
        /// Processes the result of TpuInitializeData()
        /// </summary>
        /// <param name="data">true if all checks passed</param>
        protected override void TpuInitializeDataFinished(object data)
        {
            base.TpuInitializeDataFinished(data);

            // If all checks passed, the window closes by itself unless its parent is a TpuWndMenu.
            // After a failure it always stays open.
            if ((bool)data && !(TpuGetParentWindow() is TpuWndMenu))
                TpuFinishWindow();
        } // END TpuInitializeDataFinished


        /// <summary>
        /// Sets the icon and clears the check list.
        /// </summary>
        protected override void TpuActivate()
        {
            base.TpuActivate();

            SetIcon(m_Image);

            // Clear grid
            gridCheckPoints.Items.Clear();
            // Two columns: the check text and a 40 px status column. With the grid 320 px wide,
            // the text column gets 280 px.
            gridCheckPoints.Items.SetSize(2, 0);
            gridCheckPoints.Items.GetColumnInfo(1).Width = 40;
            gridCheckPoints.Items.GetColumnInfo(0).Width = gridCheckPoints.Width - gridCheckPoints.Items.GetColumnInfo(1).Width;
        } // END TpuActivate


        /// <summary>
        /// Checks diagnosis, displays result.
        /// This is the worker thread.
        /// </summary>
        /// <returns>true if all checks passed</returns>
        protected override object TpuInitializeData()
        {
            base.TpuInitializeData();

            try
            {
                bool bResult = false;
                // Reset on every run, so an earlier failure does not carry over.
                m_Error = false;

                // Removed again in TpuDeinitializeData. The two calls must stay paired, or the
                // handler would be attached once more on each run.
                gridCheckPoints.OnCursorChanged += new global::DRAVEVIO.Robotics.Paint.TPU.Controls.TpuGrid.TpuGrid_OnCursorChanged(gridCheckPoints_OnCursorChanged);

                foreach (ITpuTpuWndDiagnosisEntry de in m_lstEntries)
                {
                    try
                    {
                        if (de != null)
                        {
                            // Show plain text
                            BeginInvoke(new Handler<string, bool>(AddLine), new object[] { de.CheckText, m_Error });

                            // Do check
                            bResult = de.Check();
                            // A single failed check makes the whole result false.
                            if (!bResult)
                                m_Error = true;

                            // Show Result
                            BeginInvoke(new Handler<bool, string>(SetResult), new object[] { bResult, de.ErrorDetails });
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Exception(ex);
                        // A check that throws has failed.
                        m_Error = true;
                        BeginInvoke(new Handler<bool, string>(SetResult), new object[] { false, ex.Message });
                    }
                } // END foreach
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
            }

            return !m_Error;
        } // END TpuInitializeData

        /// <summary>
        /// Shows the entry at given cursor position
        /// </summary>
        /// <param name="cursor">the cursor position</param>
        private void gridCheckPoints_OnCursorChanged(Point cursor)
        {
            // Only failed checks store their details in the status cell's Tag. Pending and passed
            // rows clear the text.
            string text = gridCheckPoints.Items[1, cursor.Y].Tag as string;
            if (text != null)
            {
                this.text.Text = text;
            }
            else
            {
                this.text.Text = String.Empty;
            }
        }

        /// <summary>
        /// Resets Tpu ui settings made in TpuInitializeData
        /// </summary>
        protected override void TpuDeinitializeData()
        {
            base.TpuDeinitializeData();

            gridCheckPoints.OnCursorChanged -= new global::DRAVEVIO.Robotics.Paint.TPU.Controls.TpuGrid.TpuGrid_OnCursorChanged(gridCheckPoints_OnCursorChanged);
        }

        // Helper functions
        // ////////////////

        /// <summary>
        /// Inserts a new line to the check list.
        /// </summary>
        /// <remarks>
        /// <b>Called by:</b> <c>TpuWndDiagnosis.TpuInitializeData</c>. <br/>
        /// </remarks>
        /// <param name="text">Check's text line.</param>
        /// <param name="error">True if an earlier check has failed.</param>
        /// <seealso cref="TpuWndDiagnosis.SetResult"/>
        private void AddLine(string text, bool error)
        {
            try
            {
                int nRow = gridCheckPoints.Items.AddRow() - 1;
                gridCheckPoints.Items[0, nRow].Text = text;
                gridCheckPoints.Items[0, nRow].ImageIndex = 0;
                // Placeholder status until SetResult replaces it.
                gridCheckPoints.Items[1, nRow].Text = GetString("InitValue");
                if (!error)
                {
                    gridCheckPoints.Row = nRow;
                }
                gridCheckPoints.Invalidate();
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
            }
        }

        /// <summary>
        /// Sets the result of the check.
        /// </summary>
        /// <remarks>
        /// <b>Called by:</b> <c>TpuWndDiagnosis.TpuInitializeData</c>. <br/>
        /// </remarks>
        /// <param name="result">The result of the check</param>
        /// <param name="txt">Error details to show for a failed check</param>
        /// <seealso cref="TpuWndDiagnosis.AddLine"/>
        private void SetResult(bool result, string txt)
        {
            // Always updates the last row, which AddLine has just added. With no rows, nRow is -1
            // and nothing happens.
            int nRow = gridCheckPoints.Items.Rows - 1;
            if (nRow >= gridCheckPoints.RowsHeader)
            {
                if (result)
                {
                    gridCheckPoints.Items[0, nRow].ImageIndex = 1;
                    gridCheckPoints.Items[1, nRow].Text = GetString("OK");
                }
                else
                {
                    gridCheckPoints.Items[0, nRow].ImageIndex = 2;
                    gridCheckPoints.Items[1, nRow].Text = GetString("Failed");
                    gridCheckPoints.Items[1, nRow].Tag = txt;
                }
                gridCheckPoints.Invalidate();
                // The selection did not move, so the details text is refreshed by hand.
                if (nRow == gridCheckPoints.Row)
                {
                    gridCheckPoints_OnCursorChanged(new Point(0, gridCheckPoints.Row));
                }
            }
        }

        private void InitializeComponent()
        {
            gridCheckPoints = new DRAVEVIO.Robotics.Paint.TPU.Controls.TpuGrid();
            text = new DRAVEVIO.Robotics.Paint.TPU.Controls.TpuTextBox();
            SuspendLayout();
            // 
            // gridCheckPoints
            // 
            gridCheckPoints.BackColor = Color.White;
            gridCheckPoints.Background = Color.White;
            gridCheckPoints.Column = 0;
            gridCheckPoints.ColumnsHeader = 0;
            gridCheckPoints.DoubleBuffered = true;
            gridCheckPoints.Font = new Font("Tahoma", 10F, FontStyle.Regular);
            gridCheckPoints.Location = new Point(0, 0);
            gridCheckPoints.Name = "gridCheckPoints";
            gridCheckPoints.Row = 0;
            gridCheckPoints.RowsHeader = 0;
            gridCheckPoints.ScrollBars = DRAVEVIO.Robotics.Paint.TPU.Controls.TpuScrollableControlBase.enumScrollBars.None;
            gridCheckPoints.Size = new Size(320, 100);
            gridCheckPoints.TabIndex = 0;
            gridCheckPoints.Transparent = false;
            gridCheckPoints.WholeLineSelection = true;
            // 
            // text
            // 
            text.Alignment = StringAlignment.Near;
            text.BackColor = Color.WhiteSmoke;
            text.BorderFrame = DRAVEVIO.Robotics.Paint.TPU.Controls.BorderFrame.Top;
            text.DoubleBuffered = false;
            text.Font = new Font("Tahoma", 10F, FontStyle.Regular);
            text.LineAlignment = StringAlignment.Near;
            text.Location = new Point(0, 100);
            text.Name = "text";
            text.ScrollBars = DRAVEVIO.Robotics.Paint.TPU.Controls.TpuScrollableControlBase.enumScrollBars.None;
            text.Size = new Size(320, 92);
            text.TabIndex = 1;
            text.Transparent = true;
            // 
            // TpuWndDiagnosis
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            BackColor = Color.White;
            Controls.Add(text);
            Controls.Add(gridCheckPoints);
            Name = "TpuWndDiagnosis";
            Size = new Size(320, 192);
            ResumeLayout(false);
        }
    }
}
