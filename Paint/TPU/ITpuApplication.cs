using System.Collections;

using DRAVEVIO.Robotics.Paint.Resources;

namespace DRAVEVIO.Robotics.Paint.TPU
{
    /// <summary>
    /// What the screens ask of the application that hosts them.
    /// </summary>
    public interface ITpuApplication
    {
        /// <summary>
        /// The window on top of the window stack.
        /// </summary>
        TpuWindowBase ActiveScreen { get; }

        /// <summary>
        /// Setting it switches every text the program shows.
        /// </summary>
        Language Language { get; set; }

        /// <summary>
        /// The pendant device.
        /// </summary>
        object Hardware { get; }

        DataManager DataManager { get; }

        TpuStartup TpuStartup { get; }

        /// <summary>
        /// The configured screens that could be created, in configuration order.
        /// </summary>
        ArrayList Screens { get; }

        void ActivateScreen(int index);

        void TpuShow(TpuWindowBase window);

        bool TpuKeyDown(TpuKeyEventArgs tpuKey);

        bool TpuKeyChar(TpuKeyEventArgs tpuKey);

        bool TpuKeyUp(TpuKeyEventArgs tpuKey);
    }

    /// <summary>
    /// A configured plug-in; the application hands itself over once at start.
    /// </summary>
    public interface ITpuPlugIn
    {
        void Initialize(ITpuApplication iTpuApplication);
    }

    /// <summary>
    /// A plug-in that sees every key press before the pop-ups and windows do.
    /// </summary>
    public class TpuKeyboardHookupBase : ITpuPlugIn
    {
        protected ITpuApplication m_iTpuApplication;

        public void Initialize(ITpuApplication iTpuApplication)
        {
            m_iTpuApplication = iTpuApplication;
        }

        /// <summary>
        /// Called when the user has pressed a key while a TPU window is active.
        /// </summary>
        /// <returns>False if the event isn't handled.</returns>
        public virtual bool TpuKeyDown(TpuKeyEventArgs tpuKey)
        {
            return false;
        }
    }
}
