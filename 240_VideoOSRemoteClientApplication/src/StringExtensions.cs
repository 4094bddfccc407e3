using System.IO;

namespace VideoOS.RemoteClient.Application
{
    /// <summary>
    /// Text helpers of the client (found from every namespace below this one).
    /// </summary>
    internal static class StringExtensions
    {
        /// <summary>
        /// Every character that is invalid in a path or a file name becomes '-', as the log viewer (066) names its
        /// export folders from the date and time; valid characters are left unchanged.
        /// </summary>
        public static string ReplaceInvalidChars(this string input)
        {
            string result = input;

            foreach (char c in Path.GetInvalidPathChars())
            {
                result = result.Replace(c, '-');
            }

            foreach (char c in Path.GetInvalidFileNameChars())
            {
                result = result.Replace(c, '-');
            }

            return result;
        }

        /// <summary>
        /// The size that the text takes when WPF draws it on one line in the given font.
        /// </summary>
        public static System.Windows.Size MeasureString(this string text, System.Windows.Media.FontFamily fontFamily, System.Windows.FontStyle fontStyle,
            System.Windows.FontWeight fontWeight, System.Windows.FontStretch fontStretch, double fontSize)
        {
            var formattedText = new System.Windows.Media.FormattedText(text ?? string.Empty, System.Globalization.CultureInfo.CurrentUICulture,
                System.Windows.FlowDirection.LeftToRight, new System.Windows.Media.Typeface(fontFamily, fontStyle, fontWeight, fontStretch),
                fontSize, System.Windows.Media.Brushes.Black);
            return new System.Windows.Size(formattedText.WidthIncludingTrailingWhitespace, formattedText.Height);
        }
    }
}
