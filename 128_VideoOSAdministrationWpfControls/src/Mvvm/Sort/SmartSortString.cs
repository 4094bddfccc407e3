/*
 * Wraps a non-null string so that IComparable-based sorting, such as a collection view's, orders
 * values with AlphanumericComparatorFast instead of plain string order. It compares against
 * another SmartSortString or a plain string. Anything else, including null, compares as -1, so
 * this instance sorts first.
 */
using System;
using VideoOS.Utilities.Sorting;

namespace VideoOS.Administration.WpfControls.Mvvm.Sort
{
    /// <summary>
    /// An immutable string which can be <see cref="IComparable"/> by using <see cref="AlphanumericComparatorFast"/> and provides more intuitive ordering for equipment names.
    /// </summary>
    public class SmartSortString : IComparable
    {
        private const int NullCompareResult = -1;

        private readonly string m_string;

        public SmartSortString(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            m_string = value;
        }

        public int CompareTo(object obj)
        {
            var smartStr = obj as SmartSortString;
            if (smartStr != null)
            {
                return AlphanumericComparatorFast.CompareStrings(m_string, smartStr.m_string);
            }

            string str = obj as string;
            if (str != null)
            {
                return AlphanumericComparatorFast.CompareStrings(m_string, str);
            }

            return NullCompareResult;
        }

        public override bool Equals(object obj)
        {
            // Equality follows the comparer, so an instance can equal a plain string, as well as
            // another SmartSortString, whenever the comparer returns 0 for them.
            return CompareTo(obj) == 0;
        }

        public override int GetHashCode()
        {
            return m_string.GetHashCode();
        }

        public override string ToString()
        {
            return m_string;
        }

        public static bool operator <(SmartSortString left, SmartSortString right)
        {
            if (ReferenceEquals(left, right))
            {
                return false;
            }

            return !ReferenceEquals(left, null) && left.CompareTo(right) < 0;
        }

        /// <summary>
        /// These operators place null after every instance: null &gt; x and x &lt; null are true,
        /// null &lt; x and x &gt; null are false, and two nulls are neither greater nor less.
        /// </summary>
        public static bool operator >(SmartSortString left, SmartSortString right)
        {
            if (ReferenceEquals(left, right))
            {
                return false;
            }

            return ReferenceEquals(left, null) || left.CompareTo(right) > 0;
        }

        public static bool operator ==(SmartSortString left, SmartSortString right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            return !ReferenceEquals(left, null) && left.CompareTo(right) == 0;
        }

        public static bool operator !=(SmartSortString left, SmartSortString right)
        {
            return !(left == right);
        }
    }
}
