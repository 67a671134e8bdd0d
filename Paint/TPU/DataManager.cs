using System;

using DRAVEVIO.Robotics.Paint.Logging;

namespace DRAVEVIO.Robotics.Paint.TPU
{
    /// <summary>
    /// Creates the objects the configuration names by their full type name.
    /// </summary>
    public class DataManager
    {
        /// <summary>
        /// A new object of the type of that full name from the loaded assemblies, made with its
        /// parameterless constructor; null when no such type is loaded. A constructor that fails
        /// throws.
        /// </summary>
        public object GetObject(string name)
        {
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(name, false);
                if (type != null)
                {
                    return Activator.CreateInstance(type);
                }
            }
            Log.Msg(Log.Severity.Warning, "DataManager::GetObject(...): Unknown type '" + name + "'");
            return null;
        }

        /// <summary>
        /// As GetObject; null also when the object is no T.
        /// </summary>
        public T GetObject<T>(string name) where T : class
        {
            return GetObject(name) as T;
        }
    }

    /// <summary>
    /// Reports the progress of the start.
    /// </summary>
    public class TpuStartup
    {
        public void Trace(string step, string name)
        {
            Log.Msg(Log.Severity.Info, "TpuStartup: " + step + ": " + name);
        }
    }
}
