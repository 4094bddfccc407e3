using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VideoOS.UI.Common.WPF.Utils.ExtensionMethods
{
    /// <summary>
    /// The size that text takes when WPF draws it on one line.
    /// </summary>
    public static class TextMeasureExtensions
    {
        /// <summary>
        /// The size of the text on one line in the given font (trailing white space included).
        /// </summary>
        public static Size MeasureString(this string text, FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight, FontStretch fontStretch, double fontSize)
        {
            var formattedText = new FormattedText(text ?? string.Empty, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                new Typeface(fontFamily, fontStyle, fontWeight, fontStretch), fontSize, Brushes.Black);
            return new Size(formattedText.WidthIncludingTrailingWhitespace, formattedText.Height);
        }

        /// <summary>
        /// The size of the text block's text on one line in its own font.
        /// </summary>
        public static Size MeasureString(this TextBlock textBlock)
        {
            return textBlock.Text.MeasureString(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch, textBlock.FontSize);
        }
    }
}
