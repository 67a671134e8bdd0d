using System.Drawing;
using System.Globalization;

namespace DRAVEVIO.Robotics.Paint.Convert
{
    /// <summary>
    /// Conversions between the texts the pendant shows or reads and values, in the invariant
    /// culture: a '.' separator whatever the language.
    /// </summary>
    public static class Convert
    {
        /// <summary>
        /// Parses what the pads type, such as "12.", "-3.5" or "7". Throws on text that is no
        /// number.
        /// </summary>
        public static double ToDouble(string text)
        {
            return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Shortest text that reads back as the same value: 7 gives "7", 2.5 gives "2.5".
        /// </summary>
        public static string ToString(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A colour name such as "White" or an HTML colour "#RRGGBB".
        /// </summary>
        public static Color ToColor(string text)
        {
            return ColorTranslator.FromHtml(text.Trim());
        }
    }
}
