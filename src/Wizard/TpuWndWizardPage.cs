/*
 * Base wizard page, sized 230 by 192 to fill the wizard's page area.
 */
namespace DRAVEVIO.Robotics.Paint.TPU.Screens.Wizard
{
    public class TpuWndWizardPage : TpuWindowBase
    {
        public TpuWndWizardPage()
        {
            this.Size = new System.Drawing.Size(230,192);
        }

        public virtual void Activate(TpuWndWizard wizard)
        {
        }
    }
}
