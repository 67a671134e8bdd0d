/*
 * Side strip of a wizard that paints a vertical grey gradient with a right border and lists every
 * page's text from top to bottom, 24 pixels per row. The current page is drawn in black beside the
 * first image of the image list; the other pages are drawn in grey. SetParent and SetPage must
 * both have been called before painting, since the page list comes from the wizard and the current
 * page is compared with each listed page.
 */
namespace DRAVEVIO.Robotics.Paint.TPU.Screens.Wizard
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using DRAVEVIO.Robotics.Paint.Drawing;
    using DRAVEVIO.Robotics.Paint.TPU.Controls;

    internal class TpuWizardStep : TpuControlBase
    {
        TpuWndWizard m_wndWizard;
        ImageList imageList;
        TpuWndWizardPage m_wndPage;

        public TpuWizardStep()
        {
            this.InitializeComponent();

            this.m_bTpuCanFocus = false;
        }

        public void SetParent(TpuWndWizard wizard)
        {
            this.m_wndWizard = wizard;
        }

        protected override void DoDrawGraphics(DrawEventArgs e, System.Drawing.Rectangle rcClient)
        {
            base.DoDrawGraphics(e, rcClient);

            Graphics graphics = e.Graphics;

            // The width shrinks by one so the border stays inside the control: a 90-pixel strip
            // fills 89 pixels and draws its line at x 89.
            rcClient.Width -= 1;
            Drawing.GradientFill(graphics, rcClient, Color.WhiteSmoke, Color.LightGray, FillDirection.Vertical);
            graphics.DrawLine(GdiProxy.BlackPen, rcClient.Right, rcClient.Top, rcClient.Right, rcClient.Bottom);

            Rectangle rcItemRect = rcClient;
            Rectangle rcImage = rcClient;

            rcImage.Height = 16;
            rcImage.Width = 16;

            rcItemRect.Height = 24;

            rcImage.X += 10;
            rcImage.Y += 10;

            // The 16 by 16 image sits at (10,10) and the text starts at x 26 (10 margin plus 16
            // image). Both move down 24 per page, so the third page's text is at y 58.
            rcItemRect.X += 10 + rcImage.Width;
            rcItemRect.Y += 10;

            foreach (TpuWndWizardPage page in this.m_wndWizard.Pages)
            {
                if (this.m_wndPage.Equals(page))
                {
                    graphics.DrawImage(this.imageList.Images[0], rcImage, 0, 0, imageList.ImageSize.Width, imageList.ImageSize.Height, GraphicsUnit.Pixel, m_ImageAttributes);
                    graphics.DrawString(page.Text, this.Font, GdiProxy.BlackBrush, rcItemRect);
                }
                else
                {
                    graphics.DrawString(page.Text, this.Font, GdiProxy.GrayBrush, rcItemRect);
                }

                rcImage.Y += rcItemRect.Height;
                rcItemRect.Y += rcItemRect.Height;
            }
        }

        public void SetPage(TpuWndWizardPage page)
        {
            this.m_wndPage = page;

            this.Invalidate();
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TpuWizardStep));
            this.imageList = new System.Windows.Forms.ImageList();
            this.SuspendLayout();
            //
            // imageList
            //
            this.imageList.Images.Clear();
            this.imageList.Images.Add((Image)(resources.GetObject("resource")));
            //
            // TpuWizardStep
            //
            this.Name = "TpuWizardStep";
            this.ResumeLayout(false);

        }
    }
}
