using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.Portable
{
    /// <summary>
    /// Service to validate/sanitize if string is valid.
    /// </summary>
    public static partial class CharactersSanitizer
    {
        /// <summary>
        /// Default character to replace invalid characters in Sanitizer
        /// </summary>
        private const char DefaulltReplacementChar = '_';

        /// <summary>
        /// IP Adress Exception Characters
        /// </summary>
        public const string IpExceptionChars = ".+";

        /// <summary>
        /// Codecs string Exception Characters
        /// </summary>
        public const string CodecsExceptionChars = ";";

        /// <summary>
        /// HostName string Exception Characters
        /// </summary>
        public const string HostNameExceptionChars = ".";
        /// <summary>
        /// Content Type string Exception Characters
        /// </summary>
        public const string ContentTypeExceptionChars = "/";
        /// <summary>
        /// Base64 encoded string allowed characters
        /// </summary>
        public const string Base64EncodedAllowedChars = "'+/=";

        /// <summary>
        /// Viking protocol invalid names/folder characters
        /// </summary>
        public const string VikingProtocolInvalidChars = "<>'";

        /// <summary>
        /// The default invalid chars used within O365 folderNames
        /// </summary>
        public const string DefaultInvalidChars = "\\/:*?!.\"<>|+";

        /// <summary>
        /// Check if string is true returns false in case string is null or sanitized string is not True
        /// </summary>
        /// <param name="input"> string with true</param>
        public static bool IsTrue(this string input)
        {
            // This is an ordinal, case-insensitive match against "True", so null, "", " true" and
            // "1" all give false. It also accepts "TRUE".
            return bool.TrueString.Equals(input, System.StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Check if string is bool returns false in case string is null or sanitized string is not BOOL
        /// </summary>
        /// <param name="input"> string with bool</param>
        public static bool ToBool(this string input)
        {
            // A failed parse leaves the out value at false, so null, empty or unparsable text
            // reads as false rather than throwing. bool.TryParse tolerates surrounding white space
            // and any letter case.
            bool.TryParse(input, out bool value);
            return value;
        }

        /// <summary>
        /// Check if string is integer number, returns false in case string is null or sanitized string is not an integer
        /// </summary>
        /// <param name="input"> string with bool</param>
        public static int ToInt32(this string input)
        {
            // A failed parse, including null, empty text or a value outside the int range such as
            // "3000000000", yields 0. Callers cannot tell a stored "0" from bad input.
            int.TryParse(input, out int value);
            return value;
        }
        /// <summary>
        /// Check if string is integer number, returns false in case string is null or sanitized string is not an integer
        /// </summary>
        /// <param name="input"> string with bool</param>
        public static ushort ToUInt16(this string input)
        {
            // Null, negative numbers and values above 65535 all fail to parse and yield 0. This
            // makes 0 the value seen for any unusable port text.
            ushort.TryParse(input, out ushort value);
            return value;
        }

        /// <summary>
        /// Sanitize string for default characters and returns empty case it contains invalid characers or null in case it doesnt have valid character
        /// </summary>
        /// <param name="input"> string to sanitize</param>
        /// <param name="exceptionChars"> charecters that shouldnt be sanitized</param>
        ///  /// <param name="replacementChar"> default character that can be used to replace characters that couldnt be sanitized</param>
        public static string Sanitized(this string input, string exceptionChars = null,
            char replacementChar = DefaulltReplacementChar)
        {
            // The exception characters are taken out of the default invalid set, so
            // IpExceptionChars lets "." and "+" pass through while the other default characters
            // are still replaced.
            return ReplaceChars(input, DefaultInvalidChars, replacementChar, exceptionChars);
        }

        /// <summary>
        /// Sanitize string for specified invalid characters only and replace to default character
        /// </summary>
        /// <param name="input">string to sanitize</param>
        /// <param name="invalidChars">invalid string characters</param>
        /// <param name="replacementChar">default character to replace invalid characters in string</param>
        public static string SanitizedCustom(this string input, string invalidChars = null,
            char replacementChar = DefaulltReplacementChar)
        {
            // No exception characters apply here. Whether a null invalidChars falls back to a
            // default set is decided inside ReplaceChars.
            return ReplaceChars(input, invalidChars, replacementChar, null);
        }

        /// <summary>
        /// Sanitize string for default path to return default invalid chars and return empty if received path cant be sanitized  for default invalid path
        /// </summary>
        /// <param name="path"> input path string</param>
        public static string SanitizeFolder(this string path)
        {
            // just sanitize that folder doesnt have default invalid chars
            if (path == null) return null;
            // Path.Combine with a single argument is called only so that it throws
            // ArgumentException on characters the platform forbids in paths. Its result is
            // discarded and the original path is returned unchanged.
            try
            {
                Path.Combine(path);
            }
            catch (System.ArgumentException)
            {
                return null;
            }

            return path;
        }

        /// <summary>
        /// Sanitize to check if uri is valid
        /// </summary>
        /// <param name="input"> string url to verify</param>
        /// <param name="kind"> Url kind</param>
        public static string SanitizeUri(this string input, System.UriKind kind = System.UriKind.Absolute)
        {
            // Any failure, including null input or a string that does not fit the requested
            // UriKind, returns null instead of throwing. A relative path passed with the default
            // Absolute kind therefore comes back as null.
            try { new System.Uri(input, kind); }
            catch (System.Exception)
            {
                return null;
            }

            return input;
        }

        /// <summary>
        /// It is used to validate if folder path name contains default invalid chars and how much symbols has string in it. Use inside importer or when changes in documents
        /// </summary>
        /// <param name="input">folder name with path</param>
        /// <param name="exceptionChars">exception symbols</param>
        /// <param name="maxLength">maximum preferred length for html page</param>
        /// <returns>Sanitizer Error</returns>
        public static SanitizerError ValidateDefaultInvalidCharacters(string input, string exceptionChars = null, uint maxLength = 0)
        {
            // A maxLength of 0 means the 255-character default, not "no limit".
            return ValidateCustomInvalidCharsAndLength(input, DefaultInvalidChars, exceptionChars, maxLength);
        }
        /// <summary>
        /// It is used to validate if folder path name contains default invalid chars and how much symbols has string in it. Use inside importer or when changes in documents
        /// </summary>
        /// <param name="input">folder name with path</param>
        /// <param name="invalidChars">invalid chatacters</param>
        /// <param name="exceptionChars">exception symbols</param>
        /// <param name="maxLength">maximum preferred length for html page</param>
        /// <returns>Sanitizer Error</returns>
        public static SanitizerError ValidateCustomInvalidCharsAndLength(string input, string invalidChars = null, string exceptionChars = null, uint maxLength = 0)
        {
            if (input == null)
                return SanitizerError.InvalidInputString;
            // Zero selects the 255-character default. This differs from ValidateStringLength,
            // where zero disables the length check.
            uint length = maxLength == 0 ? _maxNameLength : maxLength;
            // Length is tested before characters, so an over-long string reports StringTooLong
            // even when it also contains invalid characters.
            if (input.Length > length)
                return SanitizerError.StringTooLong;

            // A null invalidChars falls back to the default set. An empty invalidChars gives an
            // empty set, so only the length check is applied.
            IEnumerable<char> charsToSantize = invalidChars?.ToCharArray() ?? DefaultInvalidChars.ToCharArray();
            if (!string.IsNullOrEmpty(exceptionChars))
            {
                // Except also removes duplicate characters from the set. That does not affect the
                // IndexOfAny result.
                charsToSantize = charsToSantize.Except(exceptionChars.ToCharArray());
            }

            if (input.IndexOfAny(charsToSantize.ToArray()) >= 0)
                return SanitizerError.InvalidCharacters;
            return SanitizerError.NoError;
        }

        /// <summary>
        /// Validate that string isnt too long
        /// </summary>
        /// <param name="input"></param>
        /// <param name="maxLength"></param>
        public static SanitizerError ValidateStringLength(string input, uint maxLength)
        {
            // Unlike the other validators, this one throws on null. ValidateString checks for null
            // first so that it never reaches this throw.
            if (input == null)
                throw new System.ArgumentNullException(nameof(input));
            // Zero here means unlimited, so ValidateString with maxLength 0 skips the length check
            // entirely.
            if (maxLength > 0 && input.Length > maxLength)
                return SanitizerError.StringTooLong;

            return SanitizerError.NoError;
        }

        /// <summary>
        /// Helper method used to validate string on Sanitizer failed on invlid input or when String is too long docs
        /// </summary>
        /// <param name="input">string to </param>
        /// <param name="invalidChars">string chracters sanitize validate</param>
        /// <param name="maxLength">max length of string</param>
        public static SanitizerError ValidateString(string input, string invalidChars, uint maxLength)
        {
            if (input == null)
                return SanitizerError.InvalidInputString;
            var lengthError = ValidateStringLength(input, maxLength);
            if (lengthError != SanitizerError.NoError)
                return lengthError;
            // A null or empty invalidChars checks length only, with no default character set.
            if (!string.IsNullOrEmpty(invalidChars))
            {
                var charsToSanitize = invalidChars.ToCharArray();
                if (input.IndexOfAny(charsToSanitize) >= 0)
                    return SanitizerError.InvalidCharacters;
            }

            // At this point lengthError is always NoError.
            return lengthError;
        }

        /// <summary>
        /// Max name length for preferred folders.
        /// </summary>
        private static uint _maxNameLength = 255;
    }
}
