using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.Text;

namespace VideoOS.Platform.Proxy.ConfigApi
{
    /// <summary>
    /// Helpers shared by the Configuration API items: list properties stored as one separated string,
    /// and the mapping of communication errors to platform exceptions.
    /// </summary>
    public static class ConfigurationApiUtil
    {
        /// <summary>The separator of list properties stored as one string.</summary>
        private const char DefaultSeparator = ';';

        private const char EscapeCharacter = '\\';

        /// <summary>The configuration that holds the server: the user's own, or the process's.</summary>
        public static Configuration GetConfiguration(ServerId serverId)
        {
            return serverId?.UserContext?.Configuration ?? Configuration.Instance;
        }

        /// <summary>Maps a communication error to the matching platform exception; other errors are returned as they are.</summary>
        public static Exception ExceptionHandler(Exception exception)
        {
            switch (exception)
            {
                case EndpointNotFoundException e:
                    return new EndpointNotFoundCommunicationDRARIVELException(e.Message);
                case TimeoutException e:
                    return new TimeoutCommunicationDRARIVELException(e.Message);
                case CommunicationException e:
                    return new CommunicationDRARIVELException(e.Message, e);
                default:
                    return exception;
            }
        }

        /// <summary>Puts a backslash before backslashes and separators, so the value survives joining.</summary>
        public static string Escape(string value)
        {
            if (value == null)
                return null;
            StringBuilder sb = new StringBuilder();
            foreach (char c in value)
            {
                if (c == EscapeCharacter || c == ',' || c == DefaultSeparator)
                    sb.Append(EscapeCharacter);
                sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>Removes the escapes that <see cref="Escape"/> added.</summary>
        public static string Unescape(string value)
        {
            if (value == null)
                return null;
            StringBuilder sb = new StringBuilder();
            bool escaped = false;
            foreach (char c in value)
            {
                if (!escaped && c == EscapeCharacter)
                {
                    escaped = true;
                    continue;
                }
                escaped = false;
                sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>Joins values with the default separator.</summary>
        public static string ToSeparatorString(ICollection<string> values)
        {
            return ToSeparatorString(values, DefaultSeparator);
        }

        /// <summary>Joins values with a separator; a null list gives an empty string.</summary>
        public static string ToSeparatorString(IEnumerable<string> values, char separator)
        {
            return values == null ? "" : string.Join(separator.ToString(), values);
        }

        /// <summary>Splits a string joined with the default separator.</summary>
        public static Collection<string> SeparatorStringToCollection(string value)
        {
            return new Collection<string>(SeparatorStringToList(value, DefaultSeparator));
        }

        /// <summary>
        /// Splits a string at the separators that are not escaped; escapes stay in the parts. Null or empty gives no parts.
        /// </summary>
        public static List<string> SeparatorStringToList(string value, char separator)
        {
            List<string> result = new List<string>();
            if (string.IsNullOrEmpty(value))
                return result;
            StringBuilder part = new StringBuilder();
            bool escaped = false;
            foreach (char c in value)
            {
                if (!escaped && c == separator)
                {
                    result.Add(part.ToString());
                    part.Clear();
                    continue;
                }
                escaped = !escaped && c == EscapeCharacter;
                part.Append(c);
            }
            result.Add(part.ToString());
            return result;
        }
    }
}
