using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using System.Linq;
using VideoOS.Mobile.Portable.Utilities;
// @tag Implementation;Check string;sanitizer;

namespace VideoOS.Mobile.Portable.Utilities
{
    /// <summary>Wrapper for <see cref="VideoOS.Mobile.Portable.Utilities.CharactersSanitizer"/>. <br/> Consider using CharactersSanitizer directly as your restrictions can differ from universal.</summary>
    public class SanitizerWrapper : ISanitizerConfiguration
    {
        /// <summary>
        /// The defaults are length 255, '_' as the replacement, and a set of characters that
        /// includes path separators and the dot.
        /// </summary>
        private uint _maxAllowedLength = 255;
        private char _replacingCharacter = '_';
        private string _invalidCharacters = "\\/:*?!.\"<>|+";

        /// <summary><inheritdoc/></summary>
        [ExcludeFromCodeCoverage]
        public SanitizerWrapper()
        { }

        /// <summary>Constructor with default custom InvalidChars.</summary>
        /// <param name="invalidCharacters">Characters not allowed.</param>
        [ExcludeFromCodeCoverage]
        public SanitizerWrapper(string invalidCharacters)
        {
            _invalidCharacters = invalidCharacters;
            // This constructor lifts the length limit entirely.
            _maxAllowedLength = uint.MaxValue;
        }
        /// <summary>Constructor with default custom InvalidChars and ReplacingChar.</summary>
        /// <param name="invalidCharacters">Characters not allowed.</param>
        /// <param name="replacingCharacter">Character that will be used to replace invalid.</param>
        /// <param name="maxAllowedLength">Reserved config option. Not currently used.</param>
        [ExcludeFromCodeCoverage]
        public SanitizerWrapper(string invalidCharacters, char replacingCharacter, uint maxAllowedLength)
        {
            _invalidCharacters = invalidCharacters;
            _replacingCharacter = replacingCharacter;
            _maxAllowedLength = maxAllowedLength;
        }

        /// <summary><inheritdoc/></summary>
        [ExcludeFromCodeCoverage]
        public string InvalidCharacters
        {
            get => _invalidCharacters;
            set => _invalidCharacters = value;
        }

        /// <summary><inheritdoc/></summary>
        [ExcludeFromCodeCoverage]
        public char ReplacingCharacter
        {
            get => _replacingCharacter;
            set => _replacingCharacter = value;
        }

        /// <summary>
        /// <para>Reserved config option. Not currently used. Getter can be ignored.</para>
        /// <para>For details see <see cref="CharactersSanitizer.CustomInvalidCharsAndLength.MaxAllowedLength"/>.</para>
        /// </summary>
        [ExcludeFromCodeCoverage]
        public uint MaxAllowedLength
        {
            get => _maxAllowedLength;
            set => _maxAllowedLength = value;
        }

        /// <inheritdoc cref="CharactersSanitizer.ValidateCustomInvalidCharsAndLength"/>
        /// <param name="maxAllowedLength">Overrides <see cref="MaxAllowedLength"/> value for this execution.
        /// See <see cref="CharactersSanitizer.SpecialMaxAllowedLength.UseDefault"/> for special values.</param>
        public SanitizerError ValidateString(string input, string exceptionCharacters = null, uint maxAllowedLength = 0)
        {
            // Zero means the instance limit is used, so zero cannot be passed to mean "no limit"
            // here.
            return CharactersSanitizer.ValidateCustomInvalidCharsAndLength(input, _invalidCharacters, exceptionCharacters, (maxAllowedLength > 0 ? maxAllowedLength : _maxAllowedLength));
        }

        /// <inheritdoc cref="ValidateString"/>
        public IEnumerable<SanitizerError> ValidateStrings(IEnumerable<string> input, string exceptionCharacters = null, uint maxAllowedLength = 0)
        {
            // Lazy: each string is validated only when the result is enumerated, using the
            // settings at that moment.
            return input.Select(str => ValidateString(str, exceptionCharacters, maxAllowedLength));
        }

        /// <summary><inheritdoc cref="CharactersSanitizer.SanitizedCustom"/></summary>
        /// <param name="invalidCharacters">Overrides <see cref="InvalidCharacters"/> value for this execution. Elements are replaced with <paramref name="replacingCharacter"/>. Use "" to use only this class default value.</param>
        /// <param name="replacingCharacter">Overrides <see cref="ReplacingCharacter"/> value for this execution.</param>
        public string SanitizeString(string input, string invalidCharacters = null, char replacingCharacter = default)
        {
            // Null or "" falls back to the instance characters. The replacement char '\0' cannot be
            // chosen, because default means "use the instance value".
            return CharactersSanitizer.SanitizedCustom(input, (string.IsNullOrEmpty(invalidCharacters) ? _invalidCharacters : invalidCharacters), (replacingCharacter != default ? replacingCharacter : _replacingCharacter));
        }

        /// <inheritdoc cref="SanitizeString"/>
        public IEnumerable<string> SanitizeStrings(IEnumerable<string> input, string invalidCharacters = null, char replacingCharacter = default)
        {
            // Lazy, like ValidateStrings.
            return input.Select(str => SanitizeString(str, invalidCharacters, replacingCharacter));
        }
    }
}
