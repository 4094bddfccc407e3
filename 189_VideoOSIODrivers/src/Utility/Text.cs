using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace VideoOS.IO.Drivers.Utility
{
    /// <summary>
    /// Contains helper methods for splitting, parsing and converting text.
    /// </summary>
    public sealed class Text
    {
        /// <summary>
        /// Private constructor so the class is only used through its static members.
        /// </summary>
        private Text()
        {
        }

        /// <summary>
        /// Converts a boolean value as an object to a text string. Retrun the truTrueText parameter if value exists (not null and true, else return the falseText parameter.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="trueText">Text to return if true.</param>
        /// <param name="falseText">Text to return if false. (Also returned if value is null).</param>
        /// <returns>Either true or false text.</returns>
        public static string BooleanObjectToText(object value, string trueText, string falseText)
        {
            if (value is bool)
            {
                if ((bool)value)
                {
                    return trueText;
                }

                return falseText;
            }

            // A non-boolean value counts as true whenever it is not null, so a string "false"
            // returns trueText.
            return value == null ? falseText : trueText;
        }

        /// <summary>
        /// Searches in the given <paramref name="text"/> for the value string for the name defined. Name must exists in the beginning of a line in the <paramref name="text"/> and be followed by an = after any number of space or tab chareceters.
        /// </summary>
        /// <param name="text">Text to search in. Usually a longer text with name value text fragments.</param>
        /// <param name="name">The name in the text.</param>
        /// <returns>A string representing the value. Null if name for the value was not found.</returns>
        public static string ParseNameValueText(string text, string name)
        {
            // Returns the single result from the array overload.
            return ParseNameValueText(text, new[] { name })[0];
        }

        /// <summary>
        /// Searches in the given <paramref name="text"/> for the value string for each name specified. The name must exists in the beginning of a line in the <paramref name="text"/> and be followed by an = after any number of space or tab chareceters.
        /// </summary>
        /// <param name="text">Text to search in. Usually a longer text with name value text fragments.</param>
        /// <param name="names">The names to search for in the <paramref name="text"/></param>
        /// <returns>One string per provided name, representing the values. Null if name for the value was not found.</returns>
        public static string[] ParseNameValueText(string text, string[] names)
        {
            if (names == null)
            {
                throw new ArgumentNullException("names");
            }

            var values = new string[names.Length];

            int index = 0;
            foreach (string name in names)
            {
                // The name goes into the pattern unescaped, so regex characters in it take effect.
                // A value is only found when a line break follows it, so a last line without a
                // newline is not matched. Matching ignores case.
                Regex pattern = new Regex(string.Format(CultureInfo.InvariantCulture, @"^{0}\s*=(.*?)[\n|\r]", name), RegexOptions.Multiline | RegexOptions.IgnoreCase);
                Match match = pattern.Match(text);
                // A missing name gives null.
                if (match.Success)
                {
                    values[index] = match.Groups[1].Value.Trim();
                }
                else
                {
                    values[index] = null;
                }

                // Matching double quotes around a value are removed. For "\"abc\"" the result is
                // "abc". A lone quote character also passes this test.
                if (values[index] != null && values[index].EndsWith("\"", StringComparison.Ordinal) && values[index].StartsWith("\"", StringComparison.Ordinal))
                {
                    values[index] = values[index].Substring(1, values[index].Length - 2);
                }

                ++index;
            }

            return values;
        }
    }
}
