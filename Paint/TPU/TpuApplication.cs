using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using DRAVEVIO.Robotics.Paint.Logging;
using DRAVEVIO.Robotics.Paint.Resources;
using DRAVEVIO.Robotics.Paint.TPU.Controls;
using DRAVEVIO.Robotics.Paint.TPU.Controls.Internal;
using DRAVEVIO.Robotics.Paint.TPU.Screens;
using DRAVEVIO.Robotics.Paint.TPU.TpuShortcutBar;

namespace DRAVEVIO.Robotics.Paint.TPU
{
    /// <summary>
    /// The pendant's screen, 320x240: the title bar, the active window of the window stack, its
    /// shortcut bar, the pop-ups above all and the message indicator. It creates the configured
    /// screens, the main window and the plug-ins when it loads, and routes the pendant keys.
    /// </summary>
    public class TpuApplication : Form, ITpuApplication
    {
        private static readonly Rectangle WindowArea = new Rectangle(0, 24, 320, 192);

        private readonly XmlElement m_Configuration;
        private readonly DataManager m_DataManager = new DataManager();
        private readonly TpuStartup m_TpuStartup = new TpuStartup();
        private readonly TPU.Skin.Skin m_Skin = new TPU.Skin.Skin();
        private readonly ArrayList m_Screens = new ArrayList();
        /// <summary>
        /// Every initialized window, children before their menus, for a language change.
        /// </summary>
        private readonly List<TpuWindowBase> m_Windows = new List<TpuWindowBase>();
        /// <summary>
        /// The window stack, the active window last.
        /// </summary>
        private readonly List<TpuWindowBase> m_Stack = new List<TpuWindowBase>();
        private readonly Dictionary<TpuWindowBase, TpuWindowBase> m_Parents = new Dictionary<TpuWindowBase, TpuWindowBase>();
        /// <summary>
        /// The open pop-ups, the top one last, each with the window or pop-up that showed it.
        /// </summary>
        private readonly List<KeyValuePair<TpuPopupBase, TpuGuiBase>> m_Popups = new List<KeyValuePair<TpuPopupBase, TpuGuiBase>>();
        private readonly List<TpuKeyboardHookupBase> m_Hookups = new List<TpuKeyboardHookupBase>();
        private readonly List<enumKeys> m_Pressed = new List<enumKeys>();
        /// <summary>
        /// The pop-up or window that got each held key's TpuKeyDown: the key's TpuKeyChar and
        /// TpuKeyUp go to it only while it is still the one that takes the keys.
        /// </summary>
        private readonly Dictionary<enumKeys, TpuGuiBase> m_KeyTargets = new Dictionary<enumKeys, TpuGuiBase>();
        private readonly TpuWndTitleBar m_TitleBar = new TpuWndTitleBar();
        private readonly TpuLabel m_Message = new TpuLabel();
        private enumIndicatorType m_MessageType;
        private TpuShortcutMenu m_Bar;
        private object m_Hardware;

        public TpuApplication(XmlElement configuration)
        {
            m_Configuration = configuration;
            Text = "TPU";
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            ClientSize = new Size(320, 240);
            BackColor = Color.White;
            Font = new Font("Tahoma", 10F);

            m_TitleBar.Location = Point.Empty;
            Controls.Add(m_TitleBar);

            m_Message.Visible = false;
            m_Message.BorderFrame = BorderFrame.Frame;
            m_Message.Alignment = StringAlignment.Center;
            m_Message.LineAlignment = StringAlignment.Center;
            m_Message.Bounds = new Rectangle(20, WindowArea.Top + 66, 280, 60);
            Controls.Add(m_Message);

            ResourceManager.Instance.LanguageChanged += ResourceManager_LanguageChanged;
        }

        internal TPU.Skin.Skin Skin
        {
            get { return m_Skin; }
        }

        public object Hardware
        {
            get { return m_Hardware; }
            set { m_Hardware = value; }
        }

        public DataManager DataManager
        {
            get { return m_DataManager; }
        }

        public TpuStartup TpuStartup
        {
            get { return m_TpuStartup; }
        }

        public ArrayList Screens
        {
            get { return m_Screens; }
        }

        public TpuWindowBase ActiveScreen
        {
            get { return m_Stack.Count > 0 ? m_Stack[m_Stack.Count - 1] : null; }
        }

        public Language Language
        {
            get { return ResourceManager.Instance.Language; }
            set { ResourceManager.Instance.Language = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Start();
        }

        /// <summary>
        /// Creates the title bar, the screens, the main window and the plug-ins, in that order.
        /// </summary>
        private void Start()
        {
            m_TitleBar.Initialize(this, m_Configuration.SelectSingleNode("TitleBar"));

            foreach (XmlElement element in m_Configuration.SelectNodes("Screens/Screen"))
            {
                TpuWindowBase screen = CreateObject(element) as TpuWindowBase;
                if (screen != null)
                {
                    m_TpuStartup.Trace("Initializing screens", screen.GetType().Name);
                    if (screen.Initialize(this, element) && screen.Valid)
                    {
                        m_Screens.Add(screen);
                    }
                }
            }

            XmlElement main = m_Configuration.SelectSingleNode("Main") as XmlElement;
            TpuWndMain wndMain = main == null ? null : CreateObject(main) as TpuWndMain;
            if (wndMain != null && wndMain.Initialize(this, main))
            {
                TpuShow(wndMain);
                wndMain.InfoText = main.GetAttribute("InfoText");
            }

            foreach (XmlElement element in m_Configuration.SelectNodes("PlugIns/PlugIn"))
            {
                object plugIn = CreateObject(element);
                m_TpuStartup.Trace("Initializing plug-ins", element.GetAttribute("Type"));
                try
                {
                    if (plugIn is TpuWindowBase && !((TpuWindowBase)plugIn).Initialize(this, element))
                    {
                        continue;
                    }
                    if (plugIn is ITpuPlugIn)
                    {
                        ((ITpuPlugIn)plugIn).Initialize(this);
                    }
                    if (plugIn is TpuKeyboardHookupBase)
                    {
                        m_Hookups.Add((TpuKeyboardHookupBase)plugIn);
                    }
                }
                catch (Exception ex)
                {
                    Log.Exception(ex);
                }
            }
        }

        /// <summary>
        /// The object of the element's Type; a type that is unknown or fails is logged and null.
        /// </summary>
        private object CreateObject(XmlElement element)
        {
            try
            {
                return m_DataManager.GetObject(element.GetAttribute("Type"));
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                return null;
            }
        }

        internal void Register(TpuWindowBase window)
        {
            if (!m_Windows.Contains(window))
            {
                m_Windows.Add(window);
            }
        }

        public void ActivateScreen(int index)
        {
            TpuShow((TpuWindowBase)m_Screens[index]);
        }

        public void TpuShow(TpuWindowBase window)
        {
            TpuShow(window, null);
        }

        /// <summary>
        /// Puts the window on top of the stack; parent is the window that showed it.
        /// </summary>
        internal void TpuShow(TpuWindowBase window, TpuWindowBase parent)
        {
            TpuWindowBase active = ActiveScreen;
            if (active == window)
            {
                return;
            }
            if (active != null)
            {
                active.Deactivate();
                active.Hide();
            }
            m_Stack.Remove(window);
            m_Stack.Add(window);
            m_Parents[window] = parent;

            window.Attach(this);
            window.Bounds = WindowArea;
            if (!Controls.Contains(window))
            {
                Controls.Add(window);
            }
            window.Show();
            window.BringToFront();
            BringOverlaysToFront();
            window.Activate();
            RefreshBars();
        }

        internal TpuWindowBase GetParentWindow(TpuWindowBase window)
        {
            TpuWindowBase parent;
            return m_Parents.TryGetValue(window, out parent) ? parent : null;
        }

        internal void TpuShowPopup(TpuGuiBase owner, TpuPopupBase popup)
        {
            popup.Attach(this);
            popup.Location = new Point(WindowArea.Left + (WindowArea.Width - popup.Width) / 2, WindowArea.Top + (WindowArea.Height - popup.Height) / 2);
            m_Popups.Add(new KeyValuePair<TpuPopupBase, TpuGuiBase>(popup, owner));
            Controls.Add(popup);
            popup.Show();
            popup.BringToFront();
            if (m_Message.Visible)
            {
                m_Message.BringToFront();
            }
            popup.Activate();
        }

        /// <summary>
        /// Closes a pop-up, then runs its owner's TpuPopupFinished; or closes a window and
        /// activates the one below. The window at the bottom of the stack never closes.
        /// </summary>
        internal void TpuFinish(TpuGuiBase gui)
        {
            int index = m_Popups.FindIndex(entry => entry.Key == gui);
            if (index >= 0)
            {
                KeyValuePair<TpuPopupBase, TpuGuiBase> entry = m_Popups[index];
                m_Popups.RemoveAt(index);
                entry.Key.Deactivate();
                Controls.Remove(entry.Key);
                entry.Value.PopupFinished(entry.Key);
                return;
            }

            TpuWindowBase window = gui as TpuWindowBase;
            index = m_Stack.IndexOf(window);
            if (index <= 0)
            {
                return;
            }
            m_Stack.RemoveAt(index);
            m_Parents.Remove(window);
            if (index == m_Stack.Count)
            {
                window.Deactivate();
                Controls.Remove(window);
                TpuWindowBase active = ActiveScreen;
                active.Show();
                active.BringToFront();
                BringOverlaysToFront();
                active.Activate();
                RefreshBars();
            }
            else
            {
                Controls.Remove(window);
            }
        }

        private void BringOverlaysToFront()
        {
            foreach (KeyValuePair<TpuPopupBase, TpuGuiBase> entry in m_Popups)
            {
                entry.Key.BringToFront();
            }
            m_Message.BringToFront();
        }

        /// <summary>
        /// The title bar shows the active window's name and icon, the shortcut bar its Menu.
        /// </summary>
        private void RefreshBars()
        {
            TpuWindowBase active = ActiveScreen;
            if (active == null)
            {
                return;
            }
            m_TitleBar.Text = active.GetWindowName();
            m_TitleBar.Image = active.GetImage();
            if (m_Bar != active.Menu)
            {
                Controls.Remove(m_Bar);
                m_Bar = active.Menu;
                if (m_Bar != null)
                {
                    m_Bar.Bounds = new Rectangle(WindowArea.Left, WindowArea.Bottom, WindowArea.Width, 24);
                    Controls.Add(m_Bar);
                }
            }
            if (m_Bar != null)
            {
                m_Bar.Invalidate();
            }
        }

        /// <summary>
        /// Shows a framed text over the window area until TpuHideMessage; a Warning also goes at
        /// the next key press. Callable from any thread.
        /// </summary>
        internal void TpuShowMessage(string text, enumIndicatorType type)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Handler<string, enumIndicatorType>(TpuShowMessage), new object[] { text, type });
                return;
            }
            m_MessageType = type;
            m_Message.BackColor = type == enumIndicatorType.Warning ? Color.LightYellow : Color.White;
            m_Message.Text = text;
            m_Message.Show();
            m_Message.BringToFront();
        }

        internal void TpuHideMessage()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Handler(TpuHideMessage));
                return;
            }
            m_Message.Hide();
        }

        internal bool TpuKeyPressed(enumKeys key)
        {
            lock (m_Pressed)
            {
                return m_Pressed.Contains(key);
            }
        }

        /// <summary>
        /// The top pop-up, else the active window.
        /// </summary>
        private TpuGuiBase KeyTarget
        {
            get { return m_Popups.Count > 0 ? m_Popups[m_Popups.Count - 1].Key : ActiveScreen; }
        }

        /// <summary>
        /// The key hook-ups first, then the top pop-up or the active window; a key nothing took:
        /// Escape finishes the target, F2 to F6 choose the active window's shortcuts.
        /// </summary>
        public bool TpuKeyDown(TpuKeyEventArgs tpuKey)
        {
            lock (m_Pressed)
            {
                m_Pressed.Add(tpuKey.KeyData);
            }
            if (m_Message.Visible && m_MessageType == enumIndicatorType.Warning)
            {
                m_Message.Hide();
            }
            foreach (TpuKeyboardHookupBase hookup in m_Hookups)
            {
                if (hookup.TpuKeyDown(tpuKey))
                {
                    return true;
                }
            }
            TpuGuiBase target = KeyTarget;
            m_KeyTargets[tpuKey.KeyData] = target;
            if (target == null)
            {
                return false;
            }
            if (target.TpuKeyDown(tpuKey))
            {
                return true;
            }
            if (tpuKey.KeyData == enumKeys.Escape)
            {
                target.TpuFinishWindow();
                return true;
            }
            TpuWindowBase window = target as TpuWindowBase;
            if (window != null && tpuKey.KeyData >= enumKeys.F2 && tpuKey.KeyData <= enumKeys.F6)
            {
                TpuShortcut item = window.Menu == null ? null : window.Menu.GetItemAt(tpuKey.KeyData - enumKeys.F2);
                if (item != null && item.Enabled)
                {
                    window.OnTpuCommand(item);
                    return true;
                }
            }
            return false;
        }

        public bool TpuKeyChar(TpuKeyEventArgs tpuKey)
        {
            TpuGuiBase target = KeyTarget;
            return target != null && IsKeyTarget(tpuKey.KeyData, target) && target.TpuKeyChar(tpuKey);
        }

        public bool TpuKeyUp(TpuKeyEventArgs tpuKey)
        {
            lock (m_Pressed)
            {
                m_Pressed.Remove(tpuKey.KeyData);
            }
            TpuGuiBase target = KeyTarget;
            bool isKeyTarget = IsKeyTarget(tpuKey.KeyData, target);
            m_KeyTargets.Remove(tpuKey.KeyData);
            return target != null && isKeyTarget && target.TpuKeyUp(tpuKey);
        }

        /// <summary>
        /// False when the key went down while another pop-up or window took the keys, for example
        /// the one that its TpuKeyDown closed.
        /// </summary>
        private bool IsKeyTarget(enumKeys key, TpuGuiBase target)
        {
            TpuGuiBase keyTarget;
            return !m_KeyTargets.TryGetValue(key, out keyTarget) || keyTarget == target;
        }

        private void ResourceManager_LanguageChanged(ResourceManager sender, Language value)
        {
            if (IsDisposed)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new Handler(LoadResources));
            }
            else
            {
                LoadResources();
            }
        }

        /// <summary>
        /// Every window the application holds loads its texts again; then the bars follow.
        /// </summary>
        private void LoadResources()
        {
            List<TpuWindowBase> windows = new List<TpuWindowBase>(m_Windows);
            foreach (TpuWindowBase window in m_Stack)
            {
                if (!windows.Contains(window))
                {
                    windows.Add(window);
                }
            }
            foreach (TpuWindowBase window in windows)
            {
                try
                {
                    window.LoadResources();
                }
                catch (Exception ex)
                {
                    Log.Exception(ex);
                }
            }
            RefreshBars();
        }

        protected override void Dispose(bool disposing)
        {
            ResourceManager.Instance.LanguageChanged -= ResourceManager_LanguageChanged;
            base.Dispose(disposing);
        }
    }
}
