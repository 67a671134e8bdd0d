/*
 * Hosts a TpuBrowser under a label as a popup for picking a single file. The constructors give the
 * browser its file services, root and starting path and can also set the label text, and AddFilter
 * passes filters straight to the browser. When the browser raises OnEnter with a file selected,
 * that file is stored in Selection and the popup finishes. An empty selection or a directory
 * leaves the popup open and Selection unchanged.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using DRAVEVIO.Robotics.Paint.TPU.Controls;
using DRAVEVIO.Robotics.Paint.TPU.Controls.IO.FileServices;
using FileInfo = DRAVEVIO.Robotics.Paint.IO.FileServices.FileInfo;
using DRAVEVIO.Robotics.Paint.Resources;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens
{
	/// <summary>
	/// TpuPopupBrowser windows likes SaveAs and OpenFile contain a TpuBrowser, this control is just a wrapper
	/// around the browser.
	/// </summary>
	public class TpuPopupBrowser : TpuPopupBase
	{
        private System.ComponentModel.IContainer components;
        private TpuLabel lblOpen;
        private TpuBrowser browser;

        /// <summary>
        /// Stays null until a file is confirmed in browser_OnEnter.
        /// </summary>
        private FileInfo _selection;

        /// <summary>
        /// Creates an instance of the <see cref="TpuPopupBrowser"/> class.
        /// </summary>
        public TpuPopupBrowser()
        {
            //
            // Required for Windows.Forms Class Composition Designer support
            //
            InitializeComponent();
            _selection = null;
        }

        public TpuPopupBrowser(DRAVEVIO.Robotics.Paint.IO.FileServices.FileServices fileServices, string root, string initialFolder)
            : this()
        {
            // this() has already run InitializeComponent, so the browser exists; it receives its
            // services and root before Path is set.
            browser.SetFileServices(fileServices, root);
            browser.Path = initialFolder;
        }

        public TpuPopupBrowser(DRAVEVIO.Robotics.Paint.IO.FileServices.FileServices fileServices, string root, string initialFolder, string labelText)
            : this(fileServices, root, initialFolder)
        {
            // Replaces the empty label text set in InitializeComponent.
            lblOpen.Text = labelText;
        }

        public FileInfo Selection { get { return _selection; } }

        private void browser_OnEnter(TpuBrowser sender)
        {
            // Nothing happens when nothing is selected.
            if (sender.Selection == null)
            {
                return;
            }
            // A directory does not end the popup; only a file is stored.
            if (sender.Selection.IsDirectory)
            {
                return;
            }
            _selection = sender.Selection;
            TpuFinishPopup();
        }
		
        public void AddFilter(DRAVEVIO.Robotics.Paint.Controls.IO.FileServices.Filter filter)
        {
            // Forwards the filter unchanged to the browser.
            browser.AddFilter(filter);
        }
		
        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblOpen = new DRAVEVIO.Robotics.Paint.TPU.Controls.TpuLabel();
            this.browser = new DRAVEVIO.Robotics.Paint.TPU.Controls.IO.FileServices.TpuBrowser();
            this.SuspendLayout();
            // 
            // lblOpen
            // 
            this.lblOpen.Alignment = System.Drawing.StringAlignment.Near;
            this.lblOpen.BackColor = System.Drawing.Color.White;
            this.lblOpen.BorderFrame = DRAVEVIO.Robotics.Paint.TPU.Controls.BorderFrame.None;
            this.lblOpen.DoubleBuffered = false;
            this.lblOpen.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.lblOpen.LineAlignment = System.Drawing.StringAlignment.Near;
            this.lblOpen.Location = new System.Drawing.Point(4, 4);
            this.lblOpen.Name = "lblOpen";
            this.lblOpen.Size = new System.Drawing.Size(150, 15);
            this.lblOpen.TabIndex = 0;
            this.lblOpen.Text = "";
            this.lblOpen.Transparent = true;
            //
            // browser
            // 
            this.browser.DoubleBuffered = true;
            this.browser.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.browser.Location = new System.Drawing.Point(3, 22);
            this.browser.Name = "browser";
            this.browser.Path = null;
            this.browser.Selection = null;
            this.browser.Size = new System.Drawing.Size(274, 161);
            this.browser.TabIndex = 1;
            this.browser.Text = "";
            this.browser.Transparent = false;
            this.browser.OnEnter += new Handler<TpuBrowser>(this.browser_OnEnter);
            // 
            // TpuPopupBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.browser);
            this.Controls.Add(this.lblOpen);
            this.Name = "TpuPopupBrowser";
            this.Size = new System.Drawing.Size(280, 186);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
