using DRAVEVIO.Robotics.Paint.Drawing;
using DRAVEVIO.Robotics.Paint.Logging;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens
{
    /// <summary>
    /// Help key handler for TPU screens. F1 opens the help page for the active screen, or closes
    /// help when the active screen is already the help screen of this type.
    /// </summary>
    public class HookupHelp : TpuKeyboardHookupBase
    {
        internal static string DocumentationFolder
        {
            get
            {
                string sPath = System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName;

                // Build foldername containing documentation.
                sPath = System.IO.Path.GetDirectoryName(sPath) + "\\Documentation\\";
                return sPath;
            }
        }

		/// <summary>
		/// Called when the user has pressed a key while a TPU window is active.
		/// </summary>
		/// <param name="tpuKey">Key object.</param>
		/// <returns>False if the event isn't handled.</returns>
        public override bool TpuKeyDown(TpuKeyEventArgs tpuKey)
        {
            // The base handler gets the key first; if it consumes it, help is not touched.
            if (base.TpuKeyDown(tpuKey))
                return true;

			if(tpuKey.KeyData == enumKeys.F1)
			{
				if(this.m_iTpuApplication != null)
				{
					TpuWindowBase screen = this.m_iTpuApplication.ActiveScreen;
                    // show context specific help, if running an ordinary tool
                    if (screen != null && screen.GetType() == typeof(TpuWndHelp))
                    {
                        screen.TpuFinishWindow();
                    }
                    else
                    {
                        // The file name is the full type name plus the language ID, e.g.
                        // "Ns.ScreenX" with ID "en" gives "Ns.ScreenX.en.htm" in the Documentation
                        // folder. Without an active screen it is the application's type name.
                        string sFileName = (screen != null ? screen.GetType() : m_iTpuApplication.GetType()).ToString() + "." + m_iTpuApplication.Language.ID + ".htm";
                        string sHelpfilesPath = DocumentationFolder;
                        // A missing page is logged and the key still counts as handled, so F1
                        // never reaches other handlers.
                        if (!System.IO.File.Exists(sHelpfilesPath + sFileName))
                        {
                            Log.Msg(Log.Severity.INFORMATION, this.GetType().ToString() + "::TpuKeyDown(...): Help file '" + sHelpfilesPath + sFileName + "' doesn't exist. Can't open help.");
                            return true;
                        }
                        TpuWndHelp helpWindow = new TpuWndHelp();
                        // Only the file name is passed, not the full path.
                        helpWindow.Url = sFileName;                        
                        Log.Msg(Log.Severity.INFORMATION, this.GetType().ToString() + "::TpuKeyDown(...): Open help file: '" + sHelpfilesPath + sFileName + "'.");
                        if (screen != null)
                            screen._TpuShowWindow(helpWindow, "");
                        else
                            m_iTpuApplication.TpuShow(helpWindow);
                    }
				}
				else
				{
					// Without an application there is nowhere to show help, so F1 is reported as
					// unhandled.
					return false;
				}
				return true;
			}
            return false;
        }
    }
}
