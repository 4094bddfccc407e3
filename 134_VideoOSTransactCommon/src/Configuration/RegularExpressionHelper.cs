using System;
using System.Text.RegularExpressions;

namespace VideoOS.Transact.Common.Configuration
{
    /// <summary>
    /// Helper class for handling pattern conversion between the supported <see cref="MatchType">formats</see> in the Recorder Configuration pages
    /// and the <see cref="Regex"/> used in processing. 
    /// </summary>
    public static class RegularExpressionHelper
    {
        /// <summary>
        /// Converts a pattern in a given <see cref="MatchType">format</see>
        /// to a <see cref="Regex">regular expression</see>.
        /// </summary>
        /// <param name="matchType">The <see cref="MatchType">format</see> of the incoming pattern</param>
        /// <param name="pattern">The pattern to be converted</param>
        /// <returns>A <see cref="Regex">regular expression</see> representing the pattern.</returns>
        public static Regex PatternToRegularExpression(MatchType matchType, string pattern)
        {
            string regExPattern = "";

            // An unrecognised match type leaves the pattern empty, which builds a regex that
            // matches every input.
            switch (matchType)
            {
                case MatchType.RegularExpression:
                    regExPattern = pattern;
                    break;
                case MatchType.ExactMatch:
                    regExPattern = ExactMatchToRegex(pattern);
                    break;
                case MatchType.Wildcards:
                    regExPattern = WildcardToRegex(pattern);
                    break;
            }

            // Singleline lets '.' match newline too, so a wildcard '*' spans line breaks within
            // the input.
            return new Regex(regExPattern, RegexOptions.Singleline);
        }

        private static string WildcardToRegex(string pattern)
        {
            // A null pattern becomes an empty regex, which matches any line.
            if (pattern == null)
            {
                return string.Empty;
            }

            // Escape first so literal regex characters stay literal, then turn the escaped
            // wildcards back into regex: '*' matches any run, '?' one character, '#' one digit.
            // For example "A*#" becomes "A.*\d".
            return Regex.Escape(pattern)
                .Replace("\\*", ".*")
                .Replace("\\?", ".")
                .Replace("\\#", "\\d");
        }

        private static string ExactMatchToRegex(string pattern)
        {
            if (pattern == null)
            {
                return string.Empty;
            }

            // Escaping makes every character literal, so the result matches the text anywhere in a
            // line rather than the whole line.
            return Regex.Escape(pattern);
        }
    }
}
