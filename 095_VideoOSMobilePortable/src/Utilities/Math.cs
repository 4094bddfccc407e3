using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.Utilities.Enums;
using VideoOS.Mobile.Portable.Utilities.Rects;
using System.Globalization;

namespace VideoOS.Mobile.Portable.Utilities
{
    /// <summary>
    /// This class shadows System.Math inside this namespace, so the BCL class must be named in
    /// full, as in Compare.
    /// </summary>
    public class Math
    {
        /// <summary>
        /// Float powers of 1024; all three are exactly representable.
        /// </summary>
        public const float BytesInKb = 1024;                  // 2^10
        public const float BytesInMb = BytesInKb* BytesInKb;  // 2^20
        public const float BytesInGb = BytesInMb* BytesInKb;  // 2^30

        /// <summary>
        /// Compare to double numbers.
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <param name="precision">Presision for compare.</param>
        /// <returns></returns>
        public static int Compare(Double first, Double second, Double precision = 1e-3)
        {
            // The tolerance is absolute, not relative. With the default 1e-3, 1.0 and 1.0009
            // compare equal.
            if (System.Math.Abs(first - second) < precision)
            {
                return 0;
            }
            else if (first > second)
            {
                return 1;
            }
            return -1;
        }
        /// <summary>
        /// Return true if doubles are equal.
        /// </summary>
        /// <param name="doubleA"></param>
        /// <param name="doubleB"></param>
        /// <returns></returns>
        public static bool AreEqual(double doubleA, double doubleB)
        {
            // This and the helpers below use the default 1e-3 precision, so IsLess holds only when
            // the gap is at least 1e-3.
            return Compare(doubleA, doubleB) == 0;
        }

        public static bool IsLessOrEqual(double doubleA, double doubleB)
        {
            return Compare(doubleA, doubleB) <= 0;
        }

        public static bool IsGreaterOrEqual(double doubleA, double doubleB)
        {
            return Compare(doubleA, doubleB) >= 0;
        }

        public static bool IsGreater(double doubleA, double doubleB)
        {
            return Compare(doubleA, doubleB) > 0;
        }

        public static bool IsLess(double doubleA, double doubleB)
        {
            return Compare(doubleA, doubleB) < 0;
        }


        /// <summary>
        /// CompareE overloads return through ref so composite comparers can chain calls and stop at
        /// the first non-zero result.
        /// </summary>
        public static void CompareE(ref int nResult, uint nFirst, uint nSecond)
        {
            nResult = nFirst.CompareTo(nSecond);
        }

        public static void CompareE(ref int nResult, int nFirst, int nSecond)
        {
            nResult = nFirst.CompareTo(nSecond);
        }
        /// <summary>
        /// Compare bool params.
        /// </summary>
        /// <param name="nResult">
        /// <param name="first"></param>
        /// Result -1 if first<second, 0 if first==second, 1 if first>second
        /// </param>
        /// <param name="second"></param>
        public static void CompareE(ref int nResult, bool first, bool second)
        {
            nResult = first.CompareTo(second);
        }

        public static void CompareE(ref int nResult, double first, double second, double accuracy)
        {
            nResult = Compare(first, second, accuracy);
        }

        public static void CompareE(ref int nResult, string first, string second)
        {
            // The result is culture-aware and ignores case, so ordering can differ between current
            // cultures.
            nResult = string.Compare(first, second, StringComparison.CurrentCultureIgnoreCase);
        }

        public static void CompareE(ref int nResult, Guid first, Guid second)
        {
            nResult = first.CompareTo(second);
        }

        public static void CompareE(ref int nResult, DateTime first, DateTime second)
        {
            nResult = first.CompareTo((second));
        }

        public static void CompareE(ref int nResult, TimeSpan first, TimeSpan second)
        {
            nResult = first.CompareTo((second));
        }

        /// <summary>
        /// Compare to Int Rects.
        /// </summary>
        /// <param name="nResult">
        /// 1) -1 if first.Width &lt; first.Width OR if first.Height &lt; second.Height OR if first.X &lt; first.X OR if first.Y &lt; first.Y
        /// 2) 0 if all this values are equal 
        /// 3) 1 in other cases
        /// </param>
        public static void CompareE(ref int nResult, IntRect first, IntRect second)
        {
            // Keys are compared in the order Width, Height, X, Y. Reordering them changes the sort
            // order. The initial 1 is always overwritten.
            nResult = 1;
            CompareE(ref nResult, first.Width, second.Width);
            if (nResult != 0) return;
            CompareE(ref nResult, first.Height, second.Height);
            if (nResult != 0) return;
            CompareE(ref nResult, first.X, second.X);
            if (nResult != 0) return;
            CompareE(ref nResult, first.Y, second.Y);
        }

        /// <summary>
        /// Each edge is compared within the given accuracy, in the order Left, Top, Right, Bottom.
        /// </summary>
        public static void CompareE(ref int nResult, FloatRect first, FloatRect second, double accuracy)
        {
            nResult = 1;
            CompareE(ref nResult, first.Left, second.Left, accuracy);
            if (nResult != 0) return;
            CompareE(ref nResult, first.Top, second.Top, accuracy);
            if (nResult != 0) return;
            CompareE(ref nResult, first.Right, second.Right, accuracy);
            if (nResult != 0) return;
            CompareE(ref nResult, first.Bottom, second.Bottom, accuracy);
        }

        /// <summary>
        /// Compare 2 lists
        /// </summary>
        /// <param name="nResult">0 if all items are the same, -1 if first&lt;second, 1 if first&gt;second</param>
        /// <param name="first"></param>
        /// <param name="second"></param>
        public static void CompareE(ref int nResult, System.Collections.Generic.IEnumerable<Guid> first, System.Collections.Generic.IEnumerable<Guid> second)
        { 
            //Compare count. If lists have different count then groups are not identical.
            if ((first == null && second == null))
            {
                // Null sorts before any non-null list, including an empty one.
                nResult = 0;
                return;
            }
            if ((first == null && second != null))
            {
                nResult = -1;
                return;
            }
            if ((first != null && second == null))
            {
                nResult = 1;
                return;
            }
            // Counts are compared first, so a shorter list is always smaller whatever its
            // contents. Both sequences are enumerated more than once and must be re-enumerable.
            CompareE(ref nResult, first.Count(), second.Count());
            if (nResult != 0) return;
            //Compare items consistency. If on any items consistency these lists are not equal. 
            foreach (var tuple in first.Zip(second, (f, s) => new Tuple<Guid, Guid>(f, s)))
            {
                // Lists of equal length are ordered by the first differing Guid pair.
                CompareE(ref nResult, tuple.Item1, tuple.Item2);
                if (nResult != 0) return;
            }
        }

        public static T Min<T>(T first, T second)
        {
            // On a tie Min returns first and Max returns second. Comparer<T>.Default throws when T
            // implements neither IComparable<T> nor IComparable.
            return Comparer<T>.Default.Compare(first, second) > 0 ? second : first;
        }

        public static T Max<T>(T first, T second)
        {
            return Comparer<T>.Default.Compare(first, second) > 0 ? first : second;
        }

		/// <summary>
        /// Limit value to the closed range between min and max values.
        /// </summary>
        /// <typeparam name="T">Be sure that type T implements CompareTo method.</typeparam>
        /// <param name="value">value to be clamped</param>
        /// <param name="min">lower bound of the result</param>
        /// <param name="max">upper bound of the result</param>
        public static T Clamp<T>(T value, T min, T max) where T : IComparable<T>
        {
            // Assumes min <= max; the order of the bounds is not checked.
            return value.CompareTo(min) < 0 ? min : value.CompareTo(max) > 0 ? max : value;
        }

        /// <summary>
        /// Put value in range [start, end)
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double PutInRange(double start, double end, double value)
        {
            double length = end - start;
            // The cast truncates toward zero, so a result still below start needs one extra decrement to
            // wrap forward. With range [0, 360): 750 gives n = 2 and returns 30; -30 gives n = -1
            // and returns 330. Requires end > start.
            long n = (long)((value - start) / length);
            if (value - n * length < start) n--;
            return value - n * length;
        }
        /// <summary>
        /// Returns bytes size and optimal measurement unit for it.
        /// </summary>
        /// <param name="size">Size in bytes</param>
        /// <returns>Tuple with three elements:
        /// Item1 - size value
        /// Item2 - measurement unit for this value
        /// Item3 - equivalent of this value in bytes
        /// Higher measurement units: KB = 1024 Bytes, MB = 1024 KB, GB = 1024 MB
        ///</returns>
        public static Tuple<float, DataMeasurementUnit> GetByteSizeInAppropriateMeasurementUnit(long sizeBytes)
        {
            float valueMeasurementUnit = 0;
            DataMeasurementUnit dataMeasurementUnit = DataMeasurementUnit.Byte;
            // Picks the largest unit the value reaches: 1000 stays Byte, 1536 becomes 1.5
            // Kilobyte, 3 * 2^30 becomes 3 Gigabyte.
            if (sizeBytes < BytesInKb)
            {
                valueMeasurementUnit = sizeBytes;
                dataMeasurementUnit = DataMeasurementUnit.Byte;
            }
            else if (sizeBytes < Math.BytesInMb)
            {
                valueMeasurementUnit = sizeBytes / BytesInKb;
                dataMeasurementUnit = DataMeasurementUnit.Kilobyte;
            }
            else if (sizeBytes < Math.BytesInGb)
            {
                valueMeasurementUnit = sizeBytes / BytesInMb;
                dataMeasurementUnit = DataMeasurementUnit.Megabyte;
            }
            else
            {
                valueMeasurementUnit = sizeBytes / BytesInGb;
                dataMeasurementUnit = DataMeasurementUnit.Gigabyte;
            }

            return Tuple.Create(valueMeasurementUnit, dataMeasurementUnit);
        }

        public static string GetByteSizeInAppropriateMeasureUnit(long sizeBytes)
        {
            var sizeConvertResult = GetByteSizeInAppropriateMeasurementUnit(sizeBytes);
            // "F" with the invariant culture gives two decimals with a dot, so 1536 bytes starts
            // with "1.50".
            string valueMeasurementUnitStr = string.Format("{0} {1}", sizeConvertResult.Item1.ToString("F", CultureInfo.InvariantCulture), sizeConvertResult.Item2.GetDescription());
            return valueMeasurementUnitStr;
        }
    }
}
