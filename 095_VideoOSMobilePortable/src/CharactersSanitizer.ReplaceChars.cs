using System.Linq;

namespace VideoOS.Mobile.Portable
{
    public static partial class CharactersSanitizer
    {
        /// <summary>
        /// Replaces every invalid character (DefaultInvalidChars when invalidChars is null) that is
        /// not an exception character by replacementChar. A null input stays null.
        /// </summary>
        private static string ReplaceChars(string input, string invalidChars, char replacementChar, string exceptionChars)
        {
            if (input == null)
                return null;
            var charsToReplace = (invalidChars ?? DefaultInvalidChars).Except(exceptionChars ?? string.Empty).ToArray();
            return new string(input.Select(ch => charsToReplace.Contains(ch) ? replacementChar : ch).ToArray());
        }
    }
}
