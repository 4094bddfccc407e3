/*
 * Provides a string Replace with a chosen comparison that copies the text between matches into a
 * StringBuilder and appends the replacement for each non-overlapping match.
 */
using System;
using System.Linq;
using System.Text;

namespace VideoOS.EventServer.Communication.Rest
{
    internal static class StringExtension
    {
        public static string Replace(this string str, string oldValue, string newValue, StringComparison comparisonType)
        {
            // An empty oldValue would match at the search index without moving past it, so the
            // loop could never end; it is rejected.
            if (oldValue.Length == 0)
            {
                throw new ArgumentException("String cannot be of zero length.");
            }
            if (str.Length == 0)
            {
                return str;
            }

            StringBuilder resultStringBuilder = new StringBuilder(str.Length);

            // A null or empty newValue deletes each match, since nothing is appended in its place.
            bool isReplacementNullOrEmpty = string.IsNullOrEmpty(newValue);

            const int valueNotFound = -1;
            int foundAt;
            int startSearchFromIndex = 0;
            while ((foundAt = str.IndexOf(oldValue, startSearchFromIndex, comparisonType)) != valueNotFound)
            {
                int charsUntilReplacment = foundAt - startSearchFromIndex;
                bool isNothingToAppend = charsUntilReplacment == 0;
                if (!isNothingToAppend)
                {
                    resultStringBuilder.Append(str, startSearchFromIndex, charsUntilReplacment);
                }
                if (!isReplacementNullOrEmpty)
                {
                    resultStringBuilder.Append(newValue);
                }
                // Resuming after the match keeps matches from overlapping; for example, replacing
                // "aa" with "b" in "aaa" gives "ba".
                startSearchFromIndex = foundAt + oldValue.Length;
                if (startSearchFromIndex == str.Length)
                {
                    // Edge case where we found oldValue at the end of str.
                    // Since we already appended the replacement we can return here.
                    return resultStringBuilder.ToString();
                }
            }

            // Copies the tail after the last match, or the whole string when nothing was found.
            int charsUntilStringEnd = str.Length - startSearchFromIndex;
            resultStringBuilder.Append(str, startSearchFromIndex, charsUntilStringEnd);

            return resultStringBuilder.ToString();
        }

    }
}
