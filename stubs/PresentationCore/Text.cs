// Stand-in for WPF's PresentationCore, which Mono lacks: the text alignment and font family that the text
// view item's (040) editor window holds, and the color converter with which the text view item reads its
// stored background color ("#AARRGGBB" or "#RRGGBB").
namespace System.Windows
{
    public enum TextAlignment
    {
        Left,
        Right,
        Center,
        Justify
    }
}

namespace System.Windows.Media
{
    public class FontFamily
    {
    }

    public sealed class ColorConverter
    {
        public static object ConvertFromString(string value)
        {
            string hex = value.Trim().TrimStart('#');
            uint argb = Convert.ToUInt32(hex, 16);
            return Color.FromArgb(hex.Length == 8 ? (byte)(argb >> 24) : (byte)0xFF, (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }
    }
}
