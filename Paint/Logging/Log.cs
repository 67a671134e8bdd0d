using System;

namespace DRAVEVIO.Robotics.Paint.Logging
{
    /// <summary>
    /// Writes one line a message to the console. Safe from any thread and from finalizers.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// INFORMATION and Info are two spellings of one level.
        /// </summary>
        public enum Severity
        {
            Debug,
            Info,
            INFORMATION = Info,
            Notification,
            Level1,
            Warning,
            Fault,
            Error
        }

        private static readonly object s_Lock = new object();

        public static void Msg(Severity severity, string message)
        {
            string line = DateTime.Now.ToString("HH:mm:ss.fff") + " " + severity + ": " + message;
            lock (s_Lock)
            {
                try
                {
                    Console.Out.WriteLine(line);
                }
                catch
                {
                    // A closed console never stops the caller.
                }
            }
        }

        public static void Exception(System.Exception ex)
        {
            Msg(Severity.Error, ex == null ? "Exception: null" : ex.GetType().ToString() + ": " + ex.Message);
        }
    }
}
