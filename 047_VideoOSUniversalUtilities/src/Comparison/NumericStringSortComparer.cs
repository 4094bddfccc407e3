using System;
using System.Collections.Generic;

namespace VideoOS.Universal.Utilities.Comparison
{
    /// <summary>
    /// Provides a natural sort for numeric strings, comparing the entire string value.
    /// - Does not strip non-numeric values.
    /// - Runs of digits are compared by their numeric value, so 1/2 sorts before 1/31 and 1.5 before 1.10.
    /// </summary>
    public sealed class NumericStringSortComparer : IComparer<string>
    {
        /// <summary>
        /// This explicit implementation is reachable only through an IComparer&lt;string&gt;
        /// reference, such as when the comparer is passed to a sort.
        /// </summary>
        int IComparer<string>.Compare(string x, string y)
        {
            return StringLogicalComparer.Compare(x, y);
        }
    }

    /// <summary>
    /// An implementation of logical string sorting.
    /// See the <see innerhtml="cref=http://www.codeproject.com/csharp/AlphanumComparator.asp" /> for more information
    /// So 1:00 comes before 3:00, and 1/2 is before 1/31.
    /// SoftwareVersion version 1.3.0 would be less than 1.10.0.   Versions are not supported by this implementation.
    /// 
    /// The algorithm is as follows:
    /// A string starting with a letter or digit comes after one starting with any other character.
    /// Runs of digits are compared by their numeric value; with equal values, the one with more leading zeros comes first.
    /// Letters are compared ignoring case; other characters are compared by their character value.
    /// A digit comes before a non-digit, and a non-letter comes before a letter.
    /// Compare characters until there is an unmatched character; if one string ends first, it comes first.
    /// </summary>
    public class StringLogicalComparer
    {
        /// <summary>
        /// Compare two strings that might represent numbers.
        /// </summary>
        /// <param name="s1">The first string value.</param>
        /// <param name="s2">The second string value.</param>
        /// <returns>The resulting compare value.</returns>
        public static int Compare(string s1, string s2)
        {
            // Null sorts before every string, including the empty string.
            if (s1 == null && s2 == null)
            {
                return 0;
            }

            if (s1 == null)
            {
                return -1;
            }

            if (s2 == null)
            {
                return 1;
            }

            // Handle some base cases when empty strings are passed in.
            if (s1.Equals(string.Empty) && s2.Equals(string.Empty))
            {
                return 0;
            }

            // An empty string sorts before any non-empty one.
            if (s1.Equals(string.Empty))
            {
                return -1;
            }

            if (s2.Equals(string.Empty))
            {
                return 1;
            }

            // Despite the names, these test for a letter or a digit. So "-5" and " a" sort before
            // both "5" and "a".
            bool s1Letter = char.IsLetterOrDigit(s1, 0);
            bool s2Letter = char.IsLetterOrDigit(s2, 0);

            // Letters and digits come after other characters
            if (s1Letter && !s2Letter)
            {
                return 1;
            }

            if (!s1Letter && s2Letter)
            {
                return -1;
            }

            // In the most general form, this algorithm runs two indices through two
            // strings, analyzing and comparing each character. The index values may be
            // incremented more than by just one, when big chunks of numeric and
            // non-numeric digits are found.
            int indexS1 = 0;
            int indexS2 = 0;
            int result = 0;
            // Every pass starts with both indices inside their strings. Both strings are non-empty
            // on entry, and the end checks below return before either index runs past.
            do
            {
                // Found numbers, compare value of numbers
                bool s1Num = char.IsDigit(s1, indexS1);
                bool s2Num = char.IsDigit(s2, indexS2);

                if (!s1Num && !s2Num)
                {
                    bool s1Let = char.IsLetter(s1, indexS1);
                    bool s2Let = char.IsLetter(s2, indexS2);

                    // Two non-numeric chars
                    if (s1Let && s2Let || !s1Let && !s2Let)
                    {
                        // Both are letters, compare values ignoring case
                        if (s1Let && s2Let)
                        {
                            // Letters are compared one at a time in the current culture, ignoring
                            // case, so the order can change with the thread's culture.
                            result = string.Compare(s1.Substring(indexS1, 1), s2.Substring(indexS2, 1), true, System.Globalization.CultureInfo.CurrentCulture);
                        }
                        else
                        {
                            // Both are non letters, use regular char compare
                            result = s1[indexS1].CompareTo(s2[indexS2]);
                        }

                        // These differ, so they determine the result
                        if (result != 0)
                        {
                            return result;
                        }
                    }
                    else
                    {
                        // Mixed text/non-text in same position
                        if (!s1Let && s2Let)
                        {
                            return -1;
                        }

                        if (s1Let && !s2Let)
                        {
                            return 1;
                        }
                    }
                }
                else
                {
                    // Numeric comparison
                    if (s1Num && s2Num)
                    {
                        // This moves both indices to the last digit of their runs, and the
                        // increments below step past them. Run lengths may differ, so the indices
                        // can diverge from here on, e.g. "007x" against "7y".
                        result = CompareNum(s1, ref indexS1, s2, ref indexS2);

                        if (result != 0)
                        {
                            return result;
                        }
                    }
                    else
                    {
                        // A digit sorts before any non-digit, so "a1" comes before both "a-" and
                        // "ab".
                        if (s1Num)
                        {
                            return -1;
                        }

                        if (s2Num)
                        {
                            return 1;
                        }
                    }
                }

                indexS1++;
                indexS2++;

                // If we get to the end of s1, then either they match completely or s1 is zero
                if (indexS1 >= s1.Length && indexS2 >= s2.Length)
                {
                    return 0;
                }
                else
                {
                    // s1 ran out first, so a prefix sorts first: "ab" before "abc".
                    if (indexS1 >= s1.Length)
                    {
                        return -1;
                    }
                }
            }
            while (indexS2 < s2.Length);

            // s2 ran out while s1 still has characters.
            return 1;
        }

        /// <summary>
        /// Compare two numbers that may have leading zeros
        /// </summary>
        /// <param name="s1">The first string to compare.</param>
        /// <param name="i1">The first string's index; moved to the last digit of the number.</param>
        /// <param name="s2">The second string value.</param>
        /// <param name="i2">The second object corresponding index.</param>
        /// <returns>The compare number.</returns>
        private static int CompareNum(string s1, ref int i1, string s2, ref int i2)
        {
            // Scan entire number (digits and zero prefixes)
            int nzStart1 = i1, nzStart2 = i2; // non-zero start
            int end1 = i1, end2 = i2;

            // Gets the end and start indices.
            ScanNumEnd(s1, i1, ref end1, ref nzStart1);
            ScanNumEnd(s2, i2, ref end2, ref nzStart2);
            int start1 = i1; // reset back into main list values
            // The index is left on the last digit, not past it, because the caller increments
            // after this returns.
            i1 = end1 - 1;
            int start2 = i2; 
            i2 = end2 - 1;
            int nzLength1 = end1 - nzStart1;
            int nzLength2 = end2 - nzStart2;

            // With leading zeros skipped, the shorter digit run is the smaller number: "9" before
            // "10". No numeric conversion is done, so runs of any length compare without overflow.
            if (nzLength1 < nzLength2)
            {
                return -1;
            }

            if (nzLength1 > nzLength2)
            {
                return 1;
            }

            int result, zeroCountDelta;
            int ptr1 = nzStart1;
            int ptr2 = nzStart2;
            // The lengths are equal, so the first differing digit decides.
            while (ptr1 <= i1)
            {
                result = s1[ptr1].CompareTo(s2[ptr2]);
                if (result != 0)
                {
                    return result;
                }

                ptr1++;
                ptr2++;
            }

            // After here, ptr1 == i1+1 and ptr2 == i2+1
            zeroCountDelta = (end1 - start1) - (end2 - start2);
            if (0 == zeroCountDelta)
            {
                return 0;
            }

            if (zeroCountDelta > 0)
            {
                return -1;
            }

            return 1;
        }

        /// <summary> Scans until it finds the end of the number and end of inital 0s.</summary>
        /// <param name="s">The string to search.</param>
        /// <param name="start">The index to start scanning.</param>
        /// <param name="end">Out param, the index that is the end of the number.</param>
        /// <param name="nzStart">Out param, the index of the number start, after leading 0s.</param>
        private static void ScanNumEnd(string s, int start, ref int end, ref int nzStart)
        {
            // An all-zero run such as "000" leaves nzStart equal to end, a significant length of
            // 0. So "0" and "00" are equal in value, and "00" sorts first by its extra zero.
            nzStart = start;
            end = start;
            bool countZeros = true;
            while (char.IsDigit(s, end))
            {
                if (countZeros && s[end].Equals('0'))
                {
                    nzStart++;
                }
                else
                {
                    countZeros = false;
                }

                end++;

                // The loop stops once end reaches s.Length, before char.IsDigit is called with an
                // index past the end.
                if (end >= s.Length)
                {
                    break;
                }
            }
        }
    }
}
