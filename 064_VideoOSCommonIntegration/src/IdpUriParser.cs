using System;
using System.Text.RegularExpressions;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Builds an authority string of scheme, host, optional port and path; query and fragment are
    /// never included.
    /// </summary>
    public static class IdpUriParser
    {
        /// <summary>
        /// Formats authority string based from value to parse.
        /// </summary>
        /// <param name="valueToParse">The value to parse.</param>
        /// <returns>Returns a uri authority formatted string based on the value being parsed.
        ///     Example:
        ///     https://service.domain.com:8530.
        ///     </returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static string FormatAuthority(Uri valueToParse)
        {
            if (valueToParse == null)
            {
                throw new ArgumentNullException(nameof(valueToParse));
            }

            // Uses the Uri's own original text as the reference, so an explicitly typed port is
            // kept in the output.
            return FormatAuthority(valueToParse, valueToParse.OriginalString);
        }

        /// <summary>
        /// Formats authority string based from value to parse.
        /// </summary>
        /// <param name="valueToParse">The value to parse.</param>
        /// <param name="beforeValue">The value to compare with valueToParse</param>
        /// <returns>Returns a uri authority formatted string based on the value being parsed.
        ///     Example:
        ///     https://service.domain.com:8530.
        ///     </returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static string FormatAuthority(Uri valueToParse, string beforeValue)
        {
            if (valueToParse == null)
            {
                throw new ArgumentNullException(nameof(valueToParse));
            }

            if (beforeValue == null)
            {
                throw new ArgumentNullException(nameof(beforeValue));
            }
            // The reference text must parse as absolute; a relative or malformed string throws
            // ArgumentException rather than returning a partial authority.
            if (!Uri.TryCreate(beforeValue, UriKind.Absolute, out var result))
            {
                throw new ArgumentException("Parameter must be an absolute Uri.", nameof(beforeValue));
            }

            var before = TrimEnd(result.OriginalString, result.AbsolutePath);
            // Matches a colon followed by digits at the very end, i.e. a port written out in the
            // reference text.
            var regex = new Regex("((?::))(?:[0-9]+)$");

            // The port is printed when it was written explicitly, even if it is the scheme default
            // (":443" stays), or when it differs from the default (8530).
            if (regex.Match(before).Success || !valueToParse.IsDefaultPort)
            {
                return FormattableString.Invariant($"{valueToParse.Scheme}{Uri.SchemeDelimiter}{valueToParse.Host}:{valueToParse.Port}{valueToParse.AbsolutePath}");
            }

            return FormattableString.Invariant($"{valueToParse.Scheme}{Uri.SchemeDelimiter}{valueToParse.Host}{valueToParse.AbsolutePath}");
        }

        /// <summary>
        /// Removes value only when source ends with it; the last occurrence is cut, so an empty
        /// value leaves source unchanged.
        /// </summary>
        private static string TrimEnd(string source, string value)
        {
            return !source.EndsWith(value, StringComparison.Ordinal)
                ? source
                : source.Remove(source.LastIndexOf(value, StringComparison.Ordinal));
        }
    }
}
