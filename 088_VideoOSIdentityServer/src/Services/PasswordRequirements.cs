/*
 * Turns the configured PasswordSettings into one anchored regular expression exposed through
 * Pattern. The constructor reads the settings from options and builds the pattern immediately, and
 * calling InitPattern again rebuilds it from the same Settings object. Each enabled
 * character-class rule adds a lookahead, and a unique-character rule adds a nested lookahead. A
 * length group, or a one-or-more fallback, closes the expression before the end anchor.
 */
using Microsoft.Extensions.Options;
using VideoOS.IdentityServer.Configuration;
using System.Text;

namespace VideoOS.IdentityServer.Services
{
    /// <summary>
    /// Constructs the regex expreesion that validates the pasword rule filters for passwords.
    /// </summary>
    public class PasswordRequirements : IPasswordRequirements
    {
        private string _pattern;

        /// <summary>
        /// Each rule is a zero-width lookahead, so the rules stack after the start anchor without
        /// consuming input.
        /// </summary>
        private const string RegexLowerCase = "(?=.*\\p{Ll})";
        private const string RegexUpperCase = @"(?=.*\p{Lu})";
        private const string RegexSpecialChar = @"(?=.*[~!@#$%^&*_+=`|\(){}\[\]:;""'<>,.?\/-])";
        /// <summary>
        /// Doubled braces are literal in AppendFormat, so arguments 8 and 12 give (^.{8,12}).
        /// </summary>
        private const string RegexMinLength = "(^.{{{0},{1}}})";
        private const string RegexDigit = @"(?=.*\d)";
        private const string RegexNewUniqueCharacterBegin = @".*?(";
        /// <summary>
        /// Formats to a negative backreference such as (?!\2), which requires the next character to
        /// differ from the text captured by group 2.
        /// </summary>
        private const string RegexNewUniqueCharacterNotEqualsGroup = @"(?!\{0})";
        private const string RegexNewUniqueCharacterEnd = @".)";
        private const string RegexUniqueCharactersStart = @"(?=(.)";
        private const string RegexUniqueCharactersEnd = @")";
        private const string RegexStart = "^";
        private const string RegexMoreThanOneCharecters = ".+";
        private const string RegexEnd = @"$";

        /// <summary>
        //  Initializes a new instance of the <see cref="PasswordRequirements"/> class.
        /// </summary>
        /// <param name="configuration">Configuration which holds all password rule filters.</param>
        public PasswordRequirements(IOptions<IdentityServerConfiguration> configuration)
        {
            Settings = configuration.Value.PasswordSettings;
            InitPattern();
        }

        /// <inheritdoc/>
        public void InitPattern()
        {
            StringBuilder regex = new StringBuilder().Append(RegexStart);

            if (Settings.RequireLowercase)
            {
                regex.Append(RegexLowerCase);
            }

            if (Settings.RequireUppercase)
            {
                regex.Append(RegexUpperCase);
            }

            if (Settings.RequireNonAlphanumeric)
            {
                regex.Append(RegexSpecialChar);
            }

            if (Settings.RequireDigit)
            {
                regex.Append(RegexDigit);
            }

            // For RequiredUniqueChars 3 this produces (?=(.).*?((?!\1).).*?((?!\1)(?!\2).)), which
            // finds three characters that each differ from the earlier captured ones; values of 0
            // or 1 add nothing.
            if (Settings.RequiredUniqueChars > 1)
            {
                regex.Append(RegexUniqueCharactersStart);
                // Pass n adds capture group n+1, which must differ from groups 1 to n, so the
                // backreference numbers follow the loop counters.
                for (var uniqueChars = 1; uniqueChars < Settings.RequiredUniqueChars; uniqueChars++)
                {
                    regex.Append(RegexNewUniqueCharacterBegin);
                    for (var uniqueCharsCount = 1; uniqueCharsCount <= uniqueChars; uniqueCharsCount++)
                    {
                        regex.AppendFormat(RegexNewUniqueCharacterNotEqualsGroup, uniqueCharsCount);
                    }

                    regex.Append(RegexNewUniqueCharacterEnd);
                }

                regex.Append(RegexUniqueCharactersEnd);
            }

            // A MaxLength of 0 leaves the upper bound open, so for RequiredLength 8 and MaxLength 0
            // the pattern is ^.{8,}.
            if (Settings.RequiredLength > 0 || Settings.MaxLength > 0)
            {
                regex.AppendFormat(RegexMinLength, Settings.RequiredLength, Settings.MaxLength > 0 ? Settings.MaxLength.ToString() : string.Empty);
            }
            else
            {
                // When no length limits are set, the pattern still demands at least one character.
                regex.Append(RegexMoreThanOneCharecters);
            }

            regex.Append(RegexEnd);
            _pattern = regex.ToString();
        }

        /// <summary>
        /// Gets the password settings.
        /// </summary>
        public PasswordSettings Settings { get; }

        /// <summary>
        /// Gets the password pattern for rule filters.
        /// </summary>
        public string Pattern
        {
            get
            {
                return _pattern;
            }
        }
    }
}
