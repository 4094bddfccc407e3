using System.Windows.Media;

namespace VideoOS.UI.Common.WPF.Utils.ExtensionMethods
{
    /// <summary>
    /// Makes brushes from colour strings.
    /// </summary>
    public static class ColorExtensions
    {
        /// <summary>
        /// A brush of the colour that <paramref name="color"/> names ("#AARRGGBB", "#RRGGBB" or a colour name).
        /// </summary>
        public static SolidColorBrush ToSolidColorBrush(this string color)
        {
            return new SolidColorBrush((Color)ColorConverter.ConvertFromString(color));
        }
    }
}
