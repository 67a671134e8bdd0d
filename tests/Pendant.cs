using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using DRAVEVIO.Robotics.Paint.Resources;
using DRAVEVIO.Robotics.Paint.TPU.Controls.Internal;

namespace DRAVEVIO.Robotics.Paint.TPU.Tests
{
    /// <summary>
    /// Starts the program as Program does and drives it with pendant keys.
    /// </summary>
    internal static class Pendant
    {
        internal static string ProgramFolder
        {
            get { return Path.GetDirectoryName(typeof(TpuApplication).Assembly.Location); }
        }

        internal static string ShippedConfiguration
        {
            get { return Path.Combine(ProgramFolder, "TPU.xml"); }
        }

        internal static void LoadLanguage(string id)
        {
            ResourceManager.Instance.Load(TpuGuiBase.ResourceFolder);
            ResourceManager.Instance.Language = ResourceManager.Instance.Languages.Single(l => l.ID == id);
        }

        /// <summary>
        /// Starts the application with the shipped configuration, or with it changed by edit.
        /// </summary>
        internal static TpuApplication Start(Action<XmlDocument> edit = null)
        {
            XmlDocument configuration = new XmlDocument();
            configuration.Load(ShippedConfiguration);
            if (edit != null)
            {
                edit(configuration);
            }
            TpuApplication application = Program.Start(configuration.DocumentElement);
            application.Show();
            Pump();
            return application;
        }

        internal static void Press(this TpuApplication application, params enumKeys[] keys)
        {
            foreach (enumKeys key in keys)
            {
                application.TpuKeyDown(new TpuKeyEventArgs(key));
                application.TpuKeyChar(new TpuKeyEventArgs(key));
                application.TpuKeyUp(new TpuKeyEventArgs(key));
                Pump();
            }
        }

        /// <summary>
        /// Runs the message loop for a moment, or until the condition holds (at most 5 s).
        /// </summary>
        internal static void Pump(Func<bool> until = null)
        {
            Stopwatch watch = Stopwatch.StartNew();
            do
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            while (until == null ? watch.ElapsedMilliseconds < 100 : !until() && watch.ElapsedMilliseconds < 5000);
        }
    }
}
