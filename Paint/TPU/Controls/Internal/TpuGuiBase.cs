using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Paint.Logging;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls.Internal
{
    /// <summary>
    /// Common base of the windows and the pop-ups: activation with the data job, the pendant keys
    /// and the focus among the controls, texts, the skin and the application's services.
    /// </summary>
    public class TpuGuiBase : UserControl
    {
        /// <summary>
        /// A job run off the UI thread by QueueJob.
        /// </summary>
        public delegate void WorkHandler(object user);

        protected ITpuApplication m_iTpuApplication;

        private TpuControlBase m_FocusControl;
        private TPU.Skin.Skin m_Skin;

        public TpuGuiBase()
        {
            SetStyle(ControlStyles.Selectable, false);
        }

        /// <summary>
        /// The folder of the language files and images, ending with a separator.
        /// </summary>
        internal static string ResourceFolder
        {
            get
            {
                return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(TpuGuiBase).Assembly.Location), "Resources") + System.IO.Path.DirectorySeparatorChar;
            }
        }

        internal TpuApplication TpuApplication
        {
            get { return m_iTpuApplication as TpuApplication; }
        }

        /// <summary>
        /// Joins the application that shows this window or pop-up.
        /// </summary>
        internal virtual void Attach(TpuApplication application)
        {
            m_iTpuApplication = application;
            SetSkin(application.Skin);
        }

        /// <summary>
        /// TpuActivate, then TpuInitializeData on a worker thread; its result reaches
        /// TpuInitializeDataFinished on the UI thread.
        /// </summary>
        public void Activate()
        {
            TpuActivate();
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    object data = TpuInitializeData();
                    BeginInvoke(new Handler<object>(InitializeDataFinished), new object[] { data });
                }
                catch (Exception ex)
                {
                    Log.Exception(ex);
                }
            });
        }

        private void InitializeDataFinished(object data)
        {
            try
            {
                TpuInitializeDataFinished(data);
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
            }
        }

        public void Deactivate()
        {
            TpuDeactivate();
            TpuDeinitializeData();
        }

        /// <summary>
        /// Keeps the focus the subclass chose, else focuses the first focusable control.
        /// </summary>
        protected virtual void TpuActivate()
        {
            if (m_FocusControl == null || !Controls.Contains(m_FocusControl) || !m_FocusControl.TpuCanFocus)
            {
                TpuFocusFirst();
            }
        }

        protected virtual void TpuDeactivate()
        {
        }

        /// <summary>
        /// Runs on a worker thread; UI changes go through BeginInvoke.
        /// </summary>
        protected virtual object TpuInitializeData()
        {
            return null;
        }

        protected virtual void TpuInitializeDataFinished(object data)
        {
        }

        protected virtual void TpuDeinitializeData()
        {
        }

        /// <summary>
        /// Closes this window or pop-up; the one below becomes active again.
        /// </summary>
        public void TpuFinishWindow()
        {
            if (TpuApplication != null)
            {
                TpuApplication.TpuFinish(this);
            }
        }

        protected void TpuFinishPopup()
        {
            TpuFinishWindow();
        }

        protected void TpuShowPopup(TpuPopupBase popup)
        {
            TpuApplication.TpuShowPopup(this, popup);
        }

        /// <summary>
        /// Called when a pop-up that this one showed has finished.
        /// </summary>
        protected virtual void TpuPopupFinished(TpuPopupBase tpuPopup)
        {
        }

        internal void PopupFinished(TpuPopupBase tpuPopup)
        {
            TpuPopupFinished(tpuPopup);
        }

        protected void QueueJob(WorkHandler handler, object user)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    handler(user);
                }
                catch (Exception ex)
                {
                    Log.Exception(ex);
                }
            });
        }

        protected void TpuShowMessage(string text, enumIndicatorType type)
        {
            TpuApplication.TpuShowMessage(text, type);
        }

        protected void TpuHideMessage()
        {
            TpuApplication.TpuHideMessage();
        }

        /// <summary>
        /// The text of the id for this type's form, else the global one, else the id.
        /// </summary>
        protected string GetString(string id)
        {
            Paint.Resources.Resources resources = DRAVEVIO.Robotics.Paint.Resources.ResourceManager.Instance.LoadResources(GetType());
            return resources == null ? id : resources.GetString(id);
        }

        protected TPU.Skin.Skin Skin
        {
            get { return m_Skin; }
        }

        internal virtual void SetSkin(TPU.Skin.Skin skin)
        {
            m_Skin = skin;
        }

        protected bool HasBackground
        {
            get { return m_Skin != null && m_Skin.Background != null; }
        }

        /// <summary>
        /// Paints this window's background into rect of a graphics whose origin lies at offset in
        /// this window, for itself (offset 0) or for a transparent child.
        /// </summary>
        internal virtual void TpuDrawBackground(Graphics graphics, Rectangle rect, Point offset)
        {
            if (HasBackground)
            {
                graphics.DrawImage(m_Skin.Background, -offset.X, -offset.Y);
            }
            else
            {
                using (SolidBrush brush = new SolidBrush(BackColor))
                {
                    graphics.FillRectangle(brush, rect);
                }
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            TpuDrawBackground(e.Graphics, ClientRectangle, Point.Empty);
        }

        protected bool TpuKeyPressed(enumKeys key)
        {
            return TpuApplication != null && TpuApplication.TpuKeyPressed(key);
        }

        /// <summary>
        /// The focusable controls in TabIndex order.
        /// </summary>
        private List<TpuControlBase> FocusableControls()
        {
            List<TpuControlBase> controls = new List<TpuControlBase>();
            foreach (Control control in Controls)
            {
                TpuControlBase tpuControl = control as TpuControlBase;
                if (tpuControl != null && tpuControl.TpuCanFocus)
                {
                    controls.Add(tpuControl);
                }
            }
            controls.Sort((a, b) => a.TabIndex.CompareTo(b.TabIndex));
            return controls;
        }

        protected void TpuFocusControl(Control control)
        {
            if (m_FocusControl != null)
            {
                m_FocusControl.TpuFocused = false;
            }
            m_FocusControl = control as TpuControlBase;
            if (m_FocusControl != null)
            {
                m_FocusControl.TpuFocused = true;
            }
        }

        protected void TpuFocusFirst()
        {
            List<TpuControlBase> controls = FocusableControls();
            TpuFocusControl(controls.Count > 0 ? controls[0] : null);
        }

        /// <summary>
        /// Focuses the focusable control with this TabIndex; false when there is none.
        /// </summary>
        internal bool TpuFocusTabIndex(int tabIndex)
        {
            foreach (TpuControlBase control in FocusableControls())
            {
                if (control.TabIndex == tabIndex)
                {
                    TpuFocusControl(control);
                    return true;
                }
            }
            return false;
        }

        internal virtual bool TpuKeyDown(TpuKeyEventArgs tpuKey)
        {
            return OnTpuKeyDown(tpuKey);
        }

        internal bool TpuKeyChar(TpuKeyEventArgs tpuKey)
        {
            return OnTpuKeyChar(tpuKey);
        }

        internal bool TpuKeyUp(TpuKeyEventArgs tpuKey)
        {
            return OnTpuKeyUp(tpuKey);
        }

        /// <summary>
        /// False: what a key nothing took does is the application's (Escape, the shortcuts).
        /// </summary>
        protected virtual bool OnTpuKeyDown(TpuKeyEventArgs tpuKey)
        {
            return false;
        }

        /// <summary>
        /// Hands the key to the focused control.
        /// </summary>
        protected virtual bool OnTpuKeyChar(TpuKeyEventArgs tpuKey)
        {
            return m_FocusControl != null && m_FocusControl.OnTpuKeyChar(tpuKey);
        }

        protected virtual bool OnTpuKeyUp(TpuKeyEventArgs tpuKey)
        {
            return false;
        }
    }
}
