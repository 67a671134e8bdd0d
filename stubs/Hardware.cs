// Stand-in for the pendant device: it is not rebuilt. This class only turns the keyboard of the
// program's window into pendant keys and releases them on Reset.
using System.Collections.Generic;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Paint.Logging;

namespace DRAVEVIO.Robotics.Paint.TPU.Hardware
{
    /// <summary>
    /// The pendant device. Arrows, Enter, Escape, F1 to F6, Shift, Ctrl and Alt of the keyboard
    /// are its keys: a press gives TpuKeyDown then TpuKeyChar, each auto-repeat one more
    /// TpuKeyChar, a release TpuKeyUp.
    /// </summary>
    public class Hardware : IMessageFilter
    {
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYUP = 0x0101;
        private const int WM_SYSKEYDOWN = 0x0104;
        private const int WM_SYSKEYUP = 0x0105;

        private static readonly Dictionary<Keys, enumKeys> s_Keys = new Dictionary<Keys, enumKeys>
        {
            { Keys.Up, enumKeys.Up }, { Keys.Down, enumKeys.Down }, { Keys.Left, enumKeys.Left },
            { Keys.Right, enumKeys.Right }, { Keys.Enter, enumKeys.Enter }, { Keys.Escape, enumKeys.Escape },
            { Keys.F1, enumKeys.F1 }, { Keys.F2, enumKeys.F2 }, { Keys.F3, enumKeys.F3 }, { Keys.F4, enumKeys.F4 },
            { Keys.F5, enumKeys.F5 }, { Keys.F6, enumKeys.F6 }, { Keys.ShiftKey, enumKeys.Shift },
            { Keys.ControlKey, enumKeys.CTRL }, { Keys.Menu, enumKeys.ALT }
        };

        private readonly Control m_Form;
        private readonly ITpuApplication m_Application;
        private readonly List<enumKeys> m_Down = new List<enumKeys>();

        public Hardware(Control form, ITpuApplication application)
        {
            m_Form = form;
            m_Application = application;
            Application.AddMessageFilter(this);
            form.Disposed += delegate { Application.RemoveMessageFilter(this); };
        }

        public bool PreFilterMessage(ref Message m)
        {
            enumKeys key;
            if (!s_Keys.TryGetValue((Keys)((int)m.WParam.ToInt64() & (int)Keys.KeyCode), out key))
            {
                return false;
            }
            switch (m.Msg)
            {
                case WM_KEYDOWN:
                case WM_SYSKEYDOWN:
                    if (!m_Down.Contains(key))
                    {
                        m_Down.Add(key);
                        m_Application.TpuKeyDown(new TpuKeyEventArgs(key));
                    }
                    m_Application.TpuKeyChar(new TpuKeyEventArgs(key));
                    return true;
                case WM_KEYUP:
                case WM_SYSKEYUP:
                    if (m_Down.Remove(key))
                    {
                        m_Application.TpuKeyUp(new TpuKeyEventArgs(key));
                    }
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Releases every key held down, on the window's thread.
        /// </summary>
        public void Reset()
        {
            if (m_Form.InvokeRequired)
            {
                m_Form.BeginInvoke(new Handler(Reset));
                return;
            }
            foreach (enumKeys key in m_Down.ToArray())
            {
                m_Down.Remove(key);
                m_Application.TpuKeyUp(new TpuKeyEventArgs(key));
            }
            Log.Msg(Log.Severity.Info, "Hardware::Reset(): keys released");
        }
    }
}
