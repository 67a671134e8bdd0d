using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using DRAVEVIO.Robotics.Paint.Logging;
using DRAVEVIO.Robotics.Paint.Resources;
using DRAVEVIO.Robotics.Paint.TPU.Controls.Internal;

namespace DRAVEVIO.Robotics.Paint.TPU
{
    /// <summary>
    /// The start: reads the configuration (the first argument, else TPU.xml beside the program),
    /// loads the languages, creates the device and the application and runs it.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            string file = args.Length > 0 ? args[0] : Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "TPU.xml");
            XmlDocument configuration = new XmlDocument();
            try
            {
                configuration.Load(file);
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                return 1;
            }

            Application.EnableVisualStyles();
            TpuApplication application = Start(configuration.DocumentElement);
            Application.Run(application);
            return 0;
        }

        /// <summary>
        /// Loads the languages, sets the configured one (attribute Language, else the first) and
        /// creates the application with its device.
        /// </summary>
        internal static TpuApplication Start(XmlElement configuration)
        {
            ResourceManager manager = ResourceManager.Instance;
            manager.Load(TpuGuiBase.ResourceFolder);
            Language language = null;
            foreach (Language candidate in manager.Languages)
            {
                if (language == null || candidate.ID == configuration.GetAttribute("Language"))
                {
                    language = candidate;
                }
            }
            if (language != null)
            {
                manager.Language = language;
            }

            TpuApplication application = new TpuApplication(configuration);
            application.Hardware = new Hardware.Hardware(application, application);
            return application;
        }
    }
}
