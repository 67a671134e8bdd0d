using System.Text.RegularExpressions;

namespace DRAVEVIO.Robotics.Paint.Controls.IO.FileServices
{
    /// <summary>
    /// A file name pattern such as "*.htm": '*' stands for any text, '?' for one character, case
    /// ignored.
    /// </summary>
    public class Filter
    {
        private readonly Regex m_Regex;

        public Filter(string pattern)
        {
            m_Regex = new Regex("^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase);
        }

        public bool Matches(string name)
        {
            return m_Regex.IsMatch(name);
        }
    }
}
