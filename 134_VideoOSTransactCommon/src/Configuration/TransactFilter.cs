using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace VideoOS.Transact.Common.Configuration
{
    /// <summary>
    /// Class handling filters in the Line Filter connector
    /// </summary>
    public class TransactFilter
    {
        // Static fields
        private const char Separator = '\n';

        // Constructor fields
        private readonly string _filterText;
        private readonly FilterAction _action;
        private readonly string _substitution;

        /// <summary>
        /// The text to search for before performing the <see cref="Action"/>.
        /// </summary>
        public string FilterText
        {
            get { return _filterText; }
        }

        /// <summary>
        /// The action to perform on a line containing <see cref="FilterText"/>.
        /// </summary>
        public FilterAction Action
        {
            get { return _action; }
        }

        /// <summary>
        /// Substitution is used with <see cref="FilterAction.Substitute"/> to change the text of the line.
        /// <para>Can be left null for other filter actions.</para>
        /// </summary>
        public string Substitution
        {
            get { return _substitution; }
        }

        /// <summary>
        /// The filter text converted to HEX Edit format according to the supplied <see cref="Encoding"/>
        /// </summary>
        /// <param name="encoding">The encoding format to convert the filter text with.</param>
        /// <returns></returns>
        public string GetParsedFilterText(Encoding encoding)
        {
            if (FilterText == null)
            {
                return null;
            }

            return ToHexEditString(FilterText, encoding);
        }

        /// <summary>
        /// Creates a new <see cref="TransactFilter"/>
        /// </summary>
        /// <param name="filterText">The text to search for before performing the <see cref="Action"/></param>
        /// <param name="action">The action to perform on a line containing <see cref="FilterText"/></param>
        /// <param name="substitution">Substitution is used with <see cref="FilterAction.Substitute"/> to change the text of the line. Can be left null for other filter actions.</param>
        public TransactFilter(string filterText, FilterAction action, string substitution)
        {
            _filterText = filterText;
            _action = action;
            _substitution = substitution;
        }

        /// <summary>
        /// Constructs a transaction filter from a serialized representation.
        /// </summary>
        /// <param name="serialized">the result of calling <see cref="ToString()"/> on a <see cref="TransactFilter"/>.</param>
        /// <exception cref="ArgumentException">Thrown if the supplied serialized string is incorrect.</exception>
        public TransactFilter(string serialized)
        {
            if (string.IsNullOrEmpty(serialized))
            {
                throw new ArgumentException("Incorrect format of serialized filter");
            }

            var pieces = serialized.Split(Separator);

            // Exactly three newline-separated parts are expected: filter text, action name and
            // substitution.
            if (pieces.Length != 3)
            {
                throw new ArgumentException("Incorrect format of serialized filter");
            }

            _filterText = pieces[0];

            FilterAction action;
            if (Enum.TryParse(pieces[1], out action))
            {
                _action = action;
            }
            else
            {
                throw new ArgumentException("Incorrect format of serialized filter");
            }

            _substitution = pieces[2];
        }

        /// <summary>
        /// Serializes a <see cref="TransactFilter"/> into a string to make future reconstruction possible
        /// using the constructor: <see cref="TransactFilter(string)"/>
        /// </summary>
        public override string ToString()
        {
            // The substitution is written only for the Substitute action, so other actions always
            // read back with an empty, never null, substitution. Fields containing a newline break
            // the three-part format.
            return FilterText + Separator + Action.ToString() + Separator + (Action == FilterAction.Substitute ? Substitution : string.Empty);
        }

        /// <summary>
        /// Compares the fields of parameter <paramref name="obj"/> to this filter,
        /// <para>Checks if <see cref="FilterText"/>, <see cref="Action"/> and <see cref="Substitution"/> all match.</para>
        /// </summary>
        /// <returns><see langword="true"/> if the object links to an identical filter.</returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            var other = (TransactFilter)obj;
            // Substitution is compared as stored, so a null substitution and an empty one make two
            // filters unequal.
            return FilterText == other.FilterText && Action == other.Action && Substitution == other.Substitution;
        }

        /// <summary>
        /// Finds a unique value based on the internal fields of the object
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // 397 is an odd prime multiplier used to mix the three fields; unchecked lets the
                // multiplication wrap without throwing.
                return (((Substitution != null ? Substitution.GetHashCode() : 0) * 397) ^ (int)Action) * 397 ^ (FilterText != null ? FilterText.GetHashCode() : 0);
            }
        }

        #region String Conversion Methods
        /// <summary>
        /// Converts a normal string into a HEX Edit string given a encoding described by the codepage parameter
        /// </summary>
        /// <param name="input">The string to convert</param>
        /// <param name="encoding">The codepage used when converting non-printable characters to binary</param>
        /// <remarks>
        /// The following conversion from regular strings to hex edit string will be done:
        /// A '{' (open brace) will be converted to '\{' (the backslash is an escape character).
        /// All control characters (non-printable characters) will be encoded in curly braces (example: \n -> {0a}).</remarks>
        public static string FromHexEditString(string input, Encoding encoding)
        {
            if (input == null || encoding == null)
            {
                return null;
            }

            var parsed = new StringBuilder();
            foreach (var c in input)
            {
                // Control characters are written as the hex bytes of their encoding,
                // comma-separated inside braces; for example, under UTF-8 a newline becomes
                // "{0a}".
                if (char.IsControl(c))
                {
                    parsed.Append('{');
                    bool first = true;
                    foreach (var b in encoding.GetBytes(new[] {c}))
                    {
                        if (!first)
                        {
                            parsed.Append(',');
                        }

                        parsed.AppendFormat(CultureInfo.InvariantCulture, "{0:x2}", b);
                        first = false;
                    }

                    parsed.Append('}');
                }
                else
                {
                    // A literal '{' is escaped as "\{" so it cannot be read as the start of a hex
                    // group.
                    if (c == '{')
                    {
                        parsed.Append('\\');
                    }

                    parsed.Append(c);
                }
            }

            return parsed.ToString();
        }

        /// <summary>
        /// Converts a HEX Edit string into a regular string given a encoding described by the codepage parameter
        /// </summary>
        /// <param name="input">The string to convert</param>
        /// <param name="encoding">The codepage used when converting non-printable characters into characters</param>
        /// <returns>The converted <paramref name="input"/></returns>
        /// <remarks>
        /// The following conversion from hex edit strings to regular strings will be done:
        /// '\{' will be converted to a '{' character (the backslash is an escape character).
        /// All text inside curly braces will be converted to the character represented by the binary
        /// contents of the curly braces (example: {0a} -> \n).
        /// </remarks>
        /// <exception cref="ArgumentNullException">If encoding is null</exception>
        public static string ToHexEditString(string input, Encoding encoding)
        {
            if (input == null)
            {
                return null;
            }

            if (encoding == null)
            {
                throw new ArgumentNullException("encoding");
            }

            // Matches either an escaped brace or a brace group of two-digit hex bytes. Braces
            // holding anything else are copied through as plain text.
            var match = Regex.Match(input, @"(\\{|{[0-9a-fA-F]{2}(?:,[0-9a-fA-F]{2})*})");
            var result = new StringBuilder();
            for (var i = 0; i < input.Length; )
            {
                // Matches are walked in step with the index, so text between matches is copied one
                // character at a time.
                if (match.Success && match.Index == i)
                {
                    if (match.Value == "\\{")
                    {
                        result.Append('{');
                        i += 2;
                    }
                    else
                    {
                        var hexChars = match.Value.Substring(1, match.Value.Length - 2).Split(',').Select(s => byte.Parse(s, NumberStyles.AllowHexSpecifier, NumberFormatInfo.InvariantInfo));
                        // Only the first character decoded from the byte group is kept; any
                        // further characters from the same group are dropped.
                        result.Append(encoding.GetChars(hexChars.ToArray())[0]);
                        i += match.Value.Length;
                    }

                    match = match.NextMatch();
                }
                else
                {
                    result.Append(input[i]);
                    i++;
                }
            }

            return result.ToString();
        }
        #endregion
    }
}
