/*
 * Shows help pages in an HTML viewer that reads files from the documentation folder through local
 * file services, and assigning Url loads a page. If the icon bitmap cannot be loaded, the failure
 * is only logged and the window still works without an icon.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using DRAVEVIO.Robotics.Paint.IO.FileServices;
using DRAVEVIO.Robotics.Paint.IO.FileServices.Local;
using DRAVEVIO.Robotics.Paint.Logging;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens
{
    public class TpuWndHelp : TpuWindowBase
    {
        private IContainer components;
        private DRAVEVIO.Robotics.Paint.TPU.Controls.TpuHtmlViewer htmlViewer;

        public TpuWndHelp() :
            base()
        {
            InitializeComponent();

            htmlViewer.SetFileservices(new LocalFileServices(HookupHelp.DocumentationFolder));

            // Set icon
            try
            {
                SetIcon(new Bitmap(ResourceFolder + "Help32.gif"));
            }
            catch (Exception)
            {
                Log.Msg(Log.Severity.Notification, GetType().ToString() + "::TpuWndHelp(): Loading icon");
            }
        }

        public string Url
        {
            set
            {
                htmlViewer.LoadFile(value);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The viewer is created with the components container, so Dispose releases it together
        /// with that container.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            htmlViewer = new DRAVEVIO.Robotics.Paint.TPU.Controls.TpuHtmlViewer(components);
            SuspendLayout();
            // 
            // htmlViewer
            // 
            htmlViewer.DoubleBuffered = true;
            htmlViewer.Html = "";
            htmlViewer.Location = new Point(0, 0);
            htmlViewer.Name = "tpuHtmlViewer1";
            htmlViewer.Path = "";
            htmlViewer.ScrollBars = DRAVEVIO.Robotics.Paint.TPU.Controls.TpuScrollableControlBase.enumScrollBars.Vertical;
            htmlViewer.Size = new Size(320, 192);
            htmlViewer.TabIndex = 0;
            htmlViewer.Text = "";
            htmlViewer.Transparent = false;
            // 
            // TpuWndHelp
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(htmlViewer);
            Name = "TpuWndHelp";
            Size = new Size(320, 192);
            ResumeLayout(false);
        }
    }
}
