using System.Globalization;
using System.Text;

namespace VideoOS.Platform.JsonHandling
{
    /// <summary>
    /// Utility methods for Json handling
    /// </summary>
    public static class JsonUtilities
    {
        /// <summary>
        /// Cleanup a Json text to make it Json friendly
        /// </summary>
        /// <param name="value">string to be used as a value in other code</param>
        /// <returns>cleaned up json text</returns>
        public static string JsonEscape(string value)
        {
            // Null and empty input both give an empty string, so a null value cannot be told apart
            // from "" afterwards.
            if (string.IsNullOrEmpty(value)) return "";

            StringBuilder sb = new StringBuilder();

            foreach (char c in value)
            {
                // Quote and backslash get a backslash in front so they cannot end the JSON string
                // or start a false escape.
                if (c == '"' || c == '\\')
                {
                    sb.Append('\\');
                    sb.Append(c);
                }
                else if (c < ' ')
                {
                    sb.Append(string.Format(CultureInfo.InvariantCulture, "\\u{0:x4}", (int)c));
                }
                else
                {
                    sb.Append(c);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Compress a Json string to remove all redundant white space
        /// </summary>
        /// <param name="json">string to be compressed</param>
        /// <returns>compressed string</returns>
        public static string Compress(string json)
        {
            if (json == null)
            {
                throw new System.ArgumentNullException("json");
            }
            StringBuilder sb = new StringBuilder();

            // Starting as if a space was just written drops all leading white space.
            bool isSpace = true;
            bool inString = false;
            bool escaped = false;

            foreach (char current in json)
            {
                char ch = current;
                if (inString)
                {
                    // The character after a backslash is skipped, so an escaped quote does not end
                    // the string.
                    if (escaped)
                    {
                        escaped = false;
                    }
                    else if (ch == '"')
                    {
                        inString = false;
                    }
                    else if (ch == '\\')
                    {
                        escaped = true;
                    }
                }
                else
                {
                    bool spaceHere = (ch == ' ' || ch == '\n' || ch == '\r' || ch == '\t');
                    if (isSpace && spaceHere)
                    {
                        // A run of white space outside strings collapses to one space, e.g. "a
                        // \r\n b" becomes "a b".
                        continue;
                    }
                    else if (spaceHere)
                    {
                        ch = ' ';
                    }
                    isSpace = spaceHere;
                    if (ch == '"')
                    {
                        inString = true;
                    }
                }
                // Text inside strings, including its white space, is copied unchanged.
                sb.Append(ch);
            }

            // A single trailing space can remain, since only repeats are dropped.
            return sb.ToString();
        }
    }
}
