/*
 * Turns multi-line message text into one line: each line is trimmed, blank lines are dropped, and
 * the rest are joined with single spaces.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Application.UI.Content.ClientMessageArea
{
    /// <summary>
    /// Convert a string from multi-line/Enter/New-Line to single line
    /// </summary>
    class TextSingleLineConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string? text = value as string;
            if (text != null)
            {
                string singleLineText = "";
                // Splitting on '\n' alone is enough for Windows line endings, because the Trim
                // below removes the trailing '\r'; for example "  Disk full\r\n\r\n retry "
                // becomes "Disk full retry".
                var strings = text.Split('\n');
                foreach (var one in strings)
                {
                    var t = one.Trim();
                    if (t != "")
                    {
                        singleLineText += t + " ";
                    }
                }
                // Removes the single trailing space left after the last kept line.
                singleLineText = singleLineText.Trim();
                return singleLineText;
            }
            // Non-string input, including null, gives null.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
