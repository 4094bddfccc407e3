using System;
using System.Globalization;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// String logical comparer
    /// </summary>
    public class StringLogicalComparer
    {
        /// <summary>
        /// Compare 2 strings logically - used for sorting
        /// </summary>
        /// <param name="s1"></param>
        /// <param name="s2"></param>
        /// <returns></returns>
        public static int Compare(String s1, String s2)
        {
            // Null test
            if (s1 == null && s2 == null)
            {
                // Two nulls compare equal, and a null sorts before any non-null string.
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

            // An empty string sorts before any non-empty one. From here on both strings have at
            // least one character, so index 0 is valid.
            if (s1.Equals(String.Empty) && s2.Equals(String.Empty))
            {
                return 0;
            }
            if (s1.Equals(String.Empty))
            {
                return -1;
            }
            if (s2.Equals(String.Empty))
            {
                return 1;
            }

            // Strings starting with a letter or digit sort after those that don't
            Boolean isLetter1 = Char.IsLetterOrDigit(s1, 0);
            Boolean isLetter2 = Char.IsLetterOrDigit(s2, 0);
            if (isLetter1 && !isLetter2)
            {
                return 1;
            }
            if (!isLetter1 && isLetter2)
            {
                return -1;
            }

            // Scan for first mismatching character
            int thisMarker = 0;
            int thatMarker = 0;
            int result = 0;

            do
            {
                // Scan for a number
                Boolean thisIsDigit = Char.IsDigit(s1, thisMarker);
                Boolean thatIsDigit = Char.IsDigit(s2, thatMarker);

                if (!thisIsDigit && !thatIsDigit)
                {
                    // No numbers => use straight comparison
                    // Check for alpha comparison 
                    Boolean thisIsLetter = Char.IsLetter(s1, thisMarker);
                    Boolean thatIsLetter = Char.IsLetter(s2, thatMarker);
                    if ((thisIsLetter && thatIsLetter) || (!thisIsLetter && !thatIsLetter))
                    {
                        if (thisIsLetter && thatIsLetter)
                        {
                            //// Do case-insensitive compare for alpha
                            result = Char.ToLower(s1[thisMarker], CultureInfo.InvariantCulture).CompareTo(
                                Char.ToLower(s2[thatMarker], CultureInfo.InvariantCulture));
                        }
                        else // No alpha characters
                        {
                            result = s1[thisMarker].CompareTo(s2[thatMarker]);
                        }

                        if (result != 0)
                        {
                            return result;
                        }
                    }
                    else
                    {
                        if (!thisIsLetter && thatIsLetter)
                        {
                            // If 1 is alpha and other isn't the alpha is bigger
                            return -1;
                        }
                        if (thisIsLetter && !thatIsLetter)
                        {
                            return 1;
                        }
                    }
                }
                // Both are numbers => compare them by value
                else if (thisIsDigit && thatIsDigit)
                {
                    // Both markers come back pointing at the last digit of their runs, so the
                    // increment below steps past the number. For example, "file2" sorts before
                    // "file10" because 2 is compared with 10 by value.
                    result = CompareNum(s1, ref thisMarker, s2, ref thatMarker);
                    if (result != 0)
                    {
                        return result;
                    }
                }
                else
                {
                    // One has a number and the other doesn't, 
                    // the number sorts first
                    if (thisIsDigit)
                    {
                        return -1;
                    }

                    if (thatIsDigit)
                    {
                        return 1;
                    }
                }

                // These stay in step even after numeric runs of different lengths, such as "x007y"
                // against "x7y".
                thisMarker++;
                thatMarker++;

                // If all characters are the same
                if (thisMarker >= s1.Length && thatMarker >= s2.Length)
                {
                    return 0;
                }

                // If comparison ran out of characters for s1
                if (thisMarker >= s1.Length)
                {
                    return -1;
                }
            } while (thatMarker < s2.Length);

            // If comparison ran out of characters for s2
            return 1;
        }
        /// <summary>
        /// Compare Num
        /// </summary>
        /// <param name="s1"></param>
        /// <param name="i1"></param>
        /// <param name="s2"></param>
        /// <param name="i2"></param>
        /// <returns></returns>
        private static int CompareNum(String s1, ref int i1, String s2, ref int i2)
        {
            int firstnzPos1 = i1;
            int firstnzPos2 = i2;

            int thisPos = i1;
            int thatPos = i2;

            // Find start and end of number
            ScanNumEnd(s1, i1, ref thisPos, ref firstnzPos1);
            ScanNumEnd(s2, i2, ref thatPos, ref firstnzPos2);

            // update indices
            int fromIndex = i1;
            i1 = thisPos - 1;
            int fromthatIndex = i2;
            i2 = thatPos - 1;

            // These lengths ignore leading zeros, so "007" has length 1 and "000" has length 0. An
            // all-zero run is therefore smaller than any run with a non-zero digit.
            int thisNumLen = thisPos - firstnzPos1;
            int thatNumLen = thatPos - firstnzPos2;

            // Obviously longer number is bigger
            if (thisNumLen < thatNumLen)
            {
                return -1;
            }
            if (thisNumLen > thatNumLen)
            {
                return 1;
            }

            // From here on numbers are of same length
            // so we can do a straight comparison
            int result;
            int index1 = firstnzPos1;
            int index2 = firstnzPos2;

            // Scan by character to find which one is bigger
            // starting after the leading zeros
            while (index1 <= i1)
            {
                result = s1[index1].CompareTo(s2[index2]);
                if (result != 0)
                {
                    return result; // they are different
                }
                index1++;
                index2++;
            }

            int index11;
            int index22;

            // Same value: the number with more leading zeros comes first
            index11 = thisPos - fromIndex;
            index22 = thatPos - fromthatIndex;
            if (index11 == index22)
            {
                return 0; // they are the same
            }
            if (index11 > index22)
            {
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Scan num end
        /// </summary>
        /// <param name="s"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="nzStart"></param>
        private static void ScanNumEnd(String s, int start, ref int end, ref int nzStart)
        {
            nzStart = start;
            end = start;
            Boolean countZeros = true;
            while (Char.IsDigit(s, end))
            {
                if (countZeros && s[end].Equals('0'))
                {
                    nzStart++;
                }
                else
                {
                    countZeros = false; // that's it counting zeros
                }

                end++;
                // This bound check keeps Char.IsDigit from being called past the end of the
                // string.
                if (end >= s.Length)
                {
                    break;
                } // Check for end of string
            }
        }
    }
}
