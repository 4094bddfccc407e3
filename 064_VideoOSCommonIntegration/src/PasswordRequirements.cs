using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Set of symbols selected from printable ASCII characters.
    /// </summary>
    /// <remarks>
    /// This class is separated and unit tested for scenarios when password are handled by management server.
    /// </remarks>
    public class CharacterSet
    {
        /// <summary>
        /// The characters of the set.
        /// </summary>
        public IList<char> CharactersList { get; private set; }

        /// <summary>
        /// Creates a set of the given characters.
        /// </summary>
        /// <param name="values">
        /// The characters of the set.
        /// </param>
        public CharacterSet(IEnumerable<char> values)
        {
            // Copies the given characters, so later changes to the source do not affect the set;
            // duplicates are kept.
            CharactersList = new List<char>(values);
        }
        /// <summary>
        /// Accepts all possible printable characters.
        /// </summary>
        public CharacterSet()
        {
            CharactersList = new List<char>();
        }

        /// <summary>
        /// Extends the current set of characters
        /// </summary>
        /// <param name="other">A complementary set</param>
        /// <returns>The union of both sets</returns>
        public IEnumerable<char> Union(IEnumerable<char> other)
        {
            // The result is lazy and removes duplicates, keeping this set's characters first.
            return System.Linq.Enumerable.Union(CharactersList, other);
        }
    }

    /// <summary>
    /// Security level required for new passwords.
    /// </summary>
    /// <remarks>
    /// This class is separated and unit tested for scenarios when password are handled by management server.
    /// </remarks>
    public class PasswordRequirements
    {
        /// <summary>
        /// Specifies the smallest character from the range of printable characters available for password.
        /// </summary>
        public const char SmallestPrintableCharacter = (char)32;

        /// <summary>
        /// Specifies the largest character from the range of printable characters available for password.
        /// </summary>
        public const char LargestPrintableCharacter = (char)126;

        /// <summary>
        /// Specifies that new passwords need at least one uppercase letter.
        /// </summary>
        public bool NeedsUppercaseLetters { get; private set; }

        /// <summary>
        /// Specifies that new passwords need at least one lowercase letter.
        /// </summary>
        public bool NeedsLowercaseLetters { get; private set; }

        /// <summary>
        /// Specifies that new passwords need at least one digit
        /// </summary>
        public bool NeedsDigits { get; private set; }

        /// <summary>
        /// Specifies sets of uppercase letters, lowercase letters, digits, and special characters available for new passwords.
        /// </summary>
        public IList<CharacterSet> SetsOfRequiredCharacters { get; private set; }

        /// <summary>
        /// Specifies forbidden characters.
        /// </summary>
        /// <remarks>
        /// <para>Issue #1111112 Printable ASCII characters that cannot be used in the new passwords.</para>
        /// </remarks>
        public CharacterSet ForbiddenCharacters { get; private set; }

        /// <summary>
        /// Specifies printable characters that are always forbidden in new passwords.
        /// </summary>
        /// <remarks>
        /// As per issue #1105078, characters for passwords are selected from printable ASCII characters.
        /// </remarks>
        public static HashSet<char> ExcludedPrintableCharacters
        {
	        // Characters added to any non-null ForbiddenCharacters set; the set is static and
	        // mutable, so changes affect every instance created afterwards.
	        get;
        } = new HashSet<char>() {
						  /* colon */                              ':',  /* semicolon */ ';',
						  /* ampersand */                          '&',  /* percent */   '%',
						  /* question mark */                      '?',  /* backslash */ '\\', /* forward slash */    '/',
						  /* left angle bracket */                 '<',  /* rigth angle bracket */     '>',
						  /* double quote */                       '\"', /* single quote */  '\'',
						  /* comma */                              ',',
						  /* plus */                               '+',
						  /* space */                              ' ',
						  /* left curly bracket */                 '{',  /* rigth curly bracket */     '}',
						  /* caret */                              '^',  /* dollar sign */   '$',
						  /* left square bracket */                '[',  /* rigth square bracket */    ']',
						  /* backtick */                           '`',  /* at sign */       '@',
						  /* equal sign */                         '=',  /* vertical bar */  '|',
						  /* tilde */                              '~',  /* pound */         '#'
						};

        /// <summary>
        /// Creates requirements for evaluation of new passwords.
        /// </summary>
        /// <param name="setsOfRequiredCharacters">
        /// Specifies sets of uppercase letters, lowercase letters, digits, and special characters available for new passwords.
        /// </param>
        /// <param name="forbiddenCharacters">
        /// Specifies forbidden characters.
        /// </param>
        /// <param name="needsUppercaseLetters">
        /// Specifies that new passwords need at least one uppercase letter.
        /// </param>
        /// <param name="needsLowercaseLetters">
        /// Specifies that new passwords need at least one lowercase letter.
        /// </param>
        /// <param name="needsDigits">
        /// Specifies that new passwords need at least one digit
        /// </param>
        public PasswordRequirements(IList<CharacterSet> setsOfRequiredCharacters, CharacterSet forbiddenCharacters, bool needsUppercaseLetters, bool needsLowercaseLetters, bool needsDigits)
        {
            // The list is stored by reference; the parser adds sets to it after construction.
            SetsOfRequiredCharacters = setsOfRequiredCharacters;
            // With null, ForbiddenCharacters stays null and the excluded characters are not added;
            // any non-null set, even an empty one, gains them all.
            if (forbiddenCharacters != null)
            {
                // complete the set to prevent the user from using unsafe characters
                ForbiddenCharacters = new CharacterSet(forbiddenCharacters.Union(ExcludedPrintableCharacters));
            }
            NeedsUppercaseLetters = needsUppercaseLetters;
            NeedsLowercaseLetters = needsLowercaseLetters;
            NeedsDigits = needsDigits;
        }

        /// <summary>
        /// Evaluates a new password: the digit, lowercase and uppercase letter that are needed, then one
        /// character of each set of required characters (an empty set accepts any), then the forbidden
        /// characters. The first requirement that the password fails is returned.
        /// </summary>
        public PasswordValidationResult ValidatePassword(string password)
        {
            if (NeedsDigits && !password.Any(c => c >= '0' && c <= '9'))
                return PasswordValidationResult.NeedsDigits;
            if (NeedsLowercaseLetters && !password.Any(c => c >= 'a' && c <= 'z'))
                return PasswordValidationResult.NeedsLowercase;
            if (NeedsUppercaseLetters && !password.Any(c => c >= 'A' && c <= 'Z'))
                return PasswordValidationResult.NeedsUppercase;
            if (SetsOfRequiredCharacters != null && SetsOfRequiredCharacters.Any(set => set.CharactersList.Count > 0 && !password.Any(set.CharactersList.Contains)))
                return PasswordValidationResult.MissingRequiredCharacter;
            if (ForbiddenCharacters != null && password.Any(ForbiddenCharacters.CharactersList.Contains))
                return PasswordValidationResult.UsesForbiddenCharacter;
            return PasswordValidationResult.Success;
        }
    }

    /// <summary>
    /// Converts string representation of security level required for new passwords into instance of PasswordRequirements.
    /// </summary>
    /// <remarks>
    /// This class is separated and unit tested for scenarios when password are handled by management server.
    /// </remarks>
    public class PasswordRequirementsParser: IPasswordRequirementsParser
    {
        /// <summary>
        /// Captures the comma-separated tokens between "m[" and "]m"; the group cannot contain ']',
        /// so a literal ']' cannot be a mandatory character.
        /// </summary>
        private const string _MandatoryCharactersRegex = @"m\[([^\]]*)\]m";
        /// <summary>
        /// Captures every character between "f[" and "]f", whitespace included; the lazy match ends
        /// at the first "]f".
        /// </summary>
        private const string _ForbiddenCharactersRegex = @"f\[([\S\s]*?)\]f";

        /// <summary>
        /// Tokens that stand for whole ranges rather than literal characters; each is removed from
        /// the token list once if present.
        /// </summary>
        private const string _AllUppercaseLetters = "_A";
        private const string _AllLowercaseLetters = "_a";
        private const string _AllDigits = "_0";

        /// <summary>
        /// Uppercase letters.
        /// </summary>
        private static CharacterSet _UppercaseSymbolTable = new CharacterSet(System.Linq.Enumerable.Range('A', 26).Select(num => (char)num));

        /// <summary>
        /// Lowercase letters.
        /// </summary>
        private static CharacterSet _LowercaseSymbolTable = new CharacterSet(System.Linq.Enumerable.Range('a', 26).Select(num => (char)num));

        /// <summary>
        /// Digits.
        /// </summary>
        private static CharacterSet _DigitsSymbolTable = new CharacterSet(System.Linq.Enumerable.Range('0', 10).Select(num => (char)num));

        /// <summary>
        /// Converts string representation of security level required for new passwords into instance of PasswordRequirements.
        /// </summary>
        /// <param name="passwordRequirements">
        /// The string referring the security level required for new passwords.
        /// </param>
        /// <returns>
        /// An object that implements predicate evaluation security level required for new passwords.
        /// </returns>
        /// <remarks>
        /// If the passwordRequirements is null, the returned predicate do not impose any security level requirements.
        /// The returned predicate expects also, that the parameter under evaluation is not null for the sake of null checking.
        /// </remarks>
        public PasswordRequirements GetRequirements(string passwordRequirements)
        {
            if (string.IsNullOrEmpty(passwordRequirements))
            {
                // Empty input gives no required sets, no need flags and a forbidden set that still
                // gets every excluded character.
                return new PasswordRequirements(new System.Collections.Generic.List<CharacterSet>(), new CharacterSet(), false, false, false);
            }

            // With no m[..]m block the group is empty, so Split yields one empty token, skipped
            // later. For "m[_A,xy]m", the tokens are "_A" and "xy".
            var mandatoryCharacters = System.Text.RegularExpressions.Regex.Match(passwordRequirements, _MandatoryCharactersRegex).Groups[1].Value.Split(',').ToList();

            var forbiddenCharactersString = System.Text.RegularExpressions.Regex.Match(passwordRequirements, _ForbiddenCharactersRegex).Groups[1].Value.ToCharArray().ToList();
            var forbiddenCharacters = new CharacterSet(forbiddenCharactersString);  

            // List.Remove returns whether the token was present, so each flag is true only when
            // its shortcut token appears.
            var needsUppercaseLetters = mandatoryCharacters.Remove(_AllUppercaseLetters);
            var needsLowercaseLetters = mandatoryCharacters.Remove(_AllLowercaseLetters);
            var needsDigits = mandatoryCharacters.Remove(_AllDigits);

            var passwordRequirementsTemplate = GetRequirements(needsUppercaseLetters, needsLowercaseLetters, needsDigits);
            foreach (var characters in mandatoryCharacters)
            {
                var charactersList = characters.ToCharArray().ToList();
                // Empty tokens, such as from ",," or a missing block, add no set.
                if (charactersList.Count == 0)
                {
                    continue;
                }
                // Each remaining token becomes its own set, so "xy" means at least one of 'x' or
                // 'y' is required.
                passwordRequirementsTemplate.SetsOfRequiredCharacters.Add(new CharacterSet(charactersList));
            }

            return new PasswordRequirements(passwordRequirementsTemplate.SetsOfRequiredCharacters, forbiddenCharacters, passwordRequirementsTemplate.NeedsUppercaseLetters, passwordRequirementsTemplate.NeedsLowercaseLetters, passwordRequirementsTemplate.NeedsDigits);
        }

        /// <summary>
        /// Creates a predicate that evaluates verifying passwords given the definition of a security level defined by needsUppercaseLetters, needsLowercaseLetters, and needsDigits.
        /// </summary>
        /// <param name="needsUppercaseLetters">
        /// When true, the predicate demands uppercase letters in the password, otherwise the predicate neglects uppercase letters.
        /// </param>
        /// <param name="needsLowercaseLetters">
        /// When true, the predicate demands lowercase letters in the password, otherwise the predicate neglects lowercase letters.
        /// </param>
        /// <param name="needsDigits">
        /// When true, the predicate demands digits in the password, otherwise the predicate neglects digits.
        /// </param>
        /// <returns>
        /// An object that implements predicate evaluation security level required for new passwords.
        /// </returns>
        public PasswordRequirements GetRequirements(bool needsUppercaseLetters, bool needsLowercaseLetters, bool needsDigits)
        {
            // Sets are added in order uppercase, lowercase, digits; a fresh list is built each
            // call so the caller may extend it without affecting other instances.
            IList<CharacterSet> sets = new List<CharacterSet>();
            if (needsUppercaseLetters)
            {
                sets.Add(_UppercaseSymbolTable);
            }
            if (needsLowercaseLetters)
            {
                sets.Add(_LowercaseSymbolTable);
            }
            if (needsDigits)
            {
                sets.Add(_DigitsSymbolTable);
            }

            // The empty forbidden set here is still completed with the excluded characters by the
            // constructor.
            return new PasswordRequirements(sets, new CharacterSet(), needsUppercaseLetters, needsLowercaseLetters, needsDigits);
        }
    }
}
