/*
 * Finds the longest proper start of a pattern that a builder ends with, cuts it from the builder
 * and returns it, or returns an empty string when none matches. Lengths are tried from longest
 * down, so the first hit wins; the top length is the pattern length minus one, capped by the
 * builder length. With "abc\r" and "\r\n" only length 1 is tried; it matches, leaving "abc" and
 * returning "\r".
 */
using System;
using System.Text;

namespace VideoOS.Transact.Server.Sources
{
    static class StringBuilderExtensions
    {
        public static String RemovePartialMatch(this StringBuilder fragment, String matchPattern)
        {
            String removedPattern = String.Empty;

            // find largest partially matching pattern to check (this speeds up the algorithm)
            for (Int32 largestSubpatternLength = Math.Min(matchPattern.Length - 1, fragment.Length); largestSubpatternLength > 0; largestSubpatternLength--)
            {
                if (FragmentEndsWithPartialMatchPattern(fragment, largestSubpatternLength, matchPattern))
                {
                    fragment.Remove(fragment.Length - largestSubpatternLength, largestSubpatternLength);
                    removedPattern = matchPattern.Substring(0, largestSubpatternLength);
                    break;
                }
            }

            return removedPattern;
        }

        private static bool FragmentEndsWithPartialMatchPattern(StringBuilder builder, int subpatternLength, String matchPattern)
        {
            // Compares the builder's last subpatternLength characters with the pattern's first
            // subpatternLength characters.
            Int32 searchStartIndex = builder.Length - subpatternLength;
            Int32 testStartIndex = 0;

            while (searchStartIndex < builder.Length)
            {
                if (builder[searchStartIndex] != matchPattern[testStartIndex])
                {
                    return false;
                }

                searchStartIndex++;
                testStartIndex++;
            }

            return true;
        }
    }
}
