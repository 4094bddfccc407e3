using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace VideoOS.Utilities.Sorting
{
	/// <summary>
	/// This class sorts string alphanumeric as they are sorted by Windows.
	/// </summary>
	/// <remarks>
	/// Example: Standard sorting gives following row: pic1, pic11, pic12, pic2, pic3
	/// Sorting with this comparator gives: pic1, pic2, pic3, pic11, pic12
	/// </remarks>
	public class AlphanumericComparatorFast : IComparer, IComparer<string>
	{
		/// <summary>
		/// Implementation of IComparer interface
		/// </summary>
		public int Compare(object x, object y)
		{
			return CompareStrings(x as string, y as string);
		}

		/// <summary>
		/// Implementation of IComparer interface
		/// </summary>
		public int Compare(string x, string y)
		{
			return CompareStrings(x, y);
		}

		/// <summary>
		/// Compares two strings - will do all the necessary conversions from strings to integers while parsing the strings
		/// taking into account the culture
		/// </summary>
		/// <param name="value1">first string to compare</param>
		/// <param name="value2">second string to compare</param>
		/// <returns>-1 for value1 less than value2, 0 for same and +1 for value1 greater than value2</returns>
		public static int CompareStrings(string value1, string value2)
		{
			// A null, or a non-string passed to Compare(object, object), compares equal to
			// anything.
			if (value1 == null || value2 == null)
				return 0;

			int length1 = value1.Length;
			int length2 = value2.Length;

			int startIndex1 = 0;
			int startIndex2 = 0;
			// Each pass splits one run of digits or of non-digits from each string. For "pic12"
			// against "pic3", "pic" equals "pic", then 12 against 3 puts pic3 first.
			while (startIndex1 < length1 && startIndex2 < length2)
			{
				// Get the next character from both strings
				char character1 = value1[startIndex1];
				char character2 = value2[startIndex2];

				// Create buffers to put the numbers in
				char[] buffer1 = new char[length1];
				// Buffers are sized to the whole string, so any chunk fits.
				int next1 = 0;
				char[] buffer2 = new char[length2];
				int next2 = 0;

				// Buffer string until we run out of digits
                //
                // Note: First check only to first character is a number, then check that following character is a number.
                // This is made due to performance improvements.
                do
				{
					// Fill the buffer with characters
					buffer1[next1++] = character1;
					startIndex1++;

					if (startIndex1 >= length1)
						break;

					character1 = value1[startIndex1];
                } while (char.IsDigit(character1) == char.IsDigit(buffer1[0]));

                do
                {
					// Fill the buffer with characters
					buffer2[next2++] = character2;
					startIndex2++;

					if (startIndex2 >= length2)
						break;

					character2 = value2[startIndex2];
				} while (char.IsDigit(character2) == char.IsDigit(buffer2[0]));

				// Compare the two strings 
				string chunk1 = new string(buffer1);
				string chunk2 = new string(buffer2);

				int result;

                // Chunks compare by value only when both are digits with no leading zero.
                if (char.IsDigit(buffer1[0]) && char.IsDigit(buffer2[0]) && buffer1[0] != '0' && buffer2[0] != '0')
                {
                    // Both chunks are numeric (and has no 0 first)
                    try
                    {
                        // char.IsDigit accepts digits int.Parse may reject, and values above
                        // int.MaxValue overflow. Both fall back to a text comparison of the
                        // chunks.
                        int integerValue1 = int.Parse(chunk1, CultureInfo.CurrentCulture);
                        int integerValue2 = int.Parse(chunk2, CultureInfo.CurrentCulture);
                        result = integerValue1.CompareTo(integerValue2);
                    }
                    catch (FormatException)
                    {
                        // Chunk wasnt a number. Do a simple comparison
                        result = string.Compare(chunk1, chunk2, false, CultureInfo.CurrentUICulture);
                    }
                    catch (OverflowException)
                    {
                        // One of the chunks is bigger that we can cast.
                        // Do a simple comparison instead.
                        result = string.Compare(chunk1, chunk2, false, CultureInfo.CurrentUICulture);
                    }
                }
                else if(buffer1[0] == '0' || buffer2[0] == '0')
                {
                    // The string contains some zeroes. 
                    // Zero sorting indicator.
                    // Sort differently from windows explorer (strings with heading zeros are left at the end of the list).
                    result = string.Compare(value1, value2, false, CultureInfo.CurrentUICulture);
                }
                else
                {

                    // Or one of the chunks are not numeric or 0 in first/only position.
                    // Do a simple comparison
                    result = string.Compare(chunk1, chunk2, false, CultureInfo.CurrentUICulture);
                }

				if (result != 0)
					return result;
			}
			// When all compared chunks match, the shorter string sorts first, for example "pic"
			// before "pic1". The result is a length difference, so test only its sign.
			return length1 - length2;
		}
	}
}
