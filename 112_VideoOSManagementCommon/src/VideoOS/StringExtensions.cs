using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;

namespace VideoOS
{
    /// <summary>
    /// String extensions.
    /// </summary>
    public static class StringExtensions
    {
        private static Regex re;

        /// <summary>
        /// Lazily built and cached on first use. The check-then-assign has no lock, so concurrent
        /// first calls may each build a Regex; the last assignment wins and every instance behaves
        /// the same.
        /// </summary>
        private static Regex RegexInstance
        {
            get
            {
                if (re != null)
                {
                    return re;
                }
                // Accepts three shapes: 32 bare hex digits, the dashed 8-4-4-4-12 form optionally
                // wrapped in braces or parentheses, and the brace-enclosed list of hex fields.
                // Anything else is rejected before the Guid constructor is reached.
                re = new Regex("^[A-Fa-f0-9]{32}$|^({|\\()?[A-Fa-f0-9]{8}-([A-Fa-f0-9]{4}-){3}[A-Fa-f0-9]{12}(}|\\))?$|^({)?[0xA-Fa-f0-9]{3,10}(, {0,1}[0xA-Fa-f0-9]{3,6}){2}, {0,1}({)([0xA-Fa-f0-9]{3,4}, {0,1}){7}[0xA-Fa-f0-9]{3,4}(}})$", RegexOptions.Compiled);
                return re;
            }
        }

        /// <summary>
        /// Indicate whether the input <see cref = "string"/> is a <see cref = "Guid"/>.
        /// </summary>
        /// <param name="input">The input <see cref = "string"/> to try convert to <see cref = "Guid"/>.</param>
        /// <returns><c>true</c> if the input can be converted else <c>false</c>.</returns>
        public static bool IsGuid(this string input)
        {
            // Null and empty both return false without touching the regex.
            if (String.IsNullOrEmpty(input) || !RegexInstance.IsMatch(input))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Try to parse the specified input <see cref = "string"/> to a <see cref = "Guid"/>.
        /// </summary>
        /// <param name="input">The input <see cref = "string"/> to try convert to <see cref = "Guid"/>.</param>
        /// <param name="result">The <see cref = "Guid"/> result if method is successful otherwise <see cref = "Guid.Empty"/>.</param>
        /// <returns><c>true</c> if the input could be converted successfully else returns <c>false</c>.</returns>
        public static bool TryParse(this string input, out Guid result)
        {
            // Set first so every false return leaves result as Guid.Empty.
            result = Guid.Empty;
            if (String.IsNullOrEmpty(input) || !RegexInstance.IsMatch(input))
            {
                return false;
            }
            // The Guid parser can still reject text the regex accepted; that case returns false
            // and leaves result as Guid.Empty.
            return Guid.TryParse(input, out result);
        }

        /// <summary>
        /// Converts the <see cref = "String"/> to <see cref = "Guid"/>.
        /// </summary>
        /// <returns><see cref = "Guid"/> version of this string.</returns>
        public static Guid ToGuid(this string input)
        {
            // No validation: null throws ArgumentNullException and malformed text throws
            // FormatException from the Guid constructor.
            return new Guid(input);
        }

        /// <summary>
        /// Trims all characters from the current string and control characters specified.
        /// </summary>
        /// <param name="input">The <see cref="string"/>.</param>
        /// <param name="removeWhiteSpaceControlChars">Specifies if white space control characters should be removed.</param>
        /// <returns>
        /// The trimmed string with removed control chars.
        /// </returns>
        [SuppressMessage("Microsoft.Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Creates held up here for performance sake.")]
        public static string TrimAndRemoveControlChars(this string input, bool removeWhiteSpaceControlChars)
        {
            // Control characters are removed before trimming, so whitespace exposed by removing
            // them is trimmed as well.
            return input.RemoveControlChars(removeWhiteSpaceControlChars).Trim();
        }

        /// <summary>
        /// Removes all control characters.
        /// </summary>
        /// <param name="input">The <see cref="string"/>.</param>
        /// <param name="removeWhiteSpaceControlChars">Specifies if white space control characters should be removed.</param>
        /// <returns>
        /// A <see cref="string"/> with removed control characters.
        /// </returns>
        [SuppressMessage("Microsoft.Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Created creates its own method to reduce some control chars")]
        public static string RemoveControlChars(this string input, bool removeWhiteSpaceControlChars)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            // When true, whitespace control characters such as tab, CR and LF are dropped too.
            // When false they are kept and only non-whitespace control characters are removed.
            if (removeWhiteSpaceControlChars)
            {
                return new string(input.Where(c => !char.IsControl(c)).ToArray());
            }

            return new string(input.Where(c => !char.IsControl(c) || char.IsWhiteSpace(c)).ToArray());
        }
    }
}
