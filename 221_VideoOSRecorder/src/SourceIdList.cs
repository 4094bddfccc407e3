/*
 * Holds a string-keyed, sorted collection of arbitrary values and gives it value equality. Because
 * the keys stay sorted, the == operator compares two lists position by position. Equals and != go
 * through that operator, and ToString renders the pairs in key order.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace VideoOS.Recorder
{
    /// <summary>
    /// List of source identifiers.
    /// </summary>
    internal sealed class SourceIdList
    {
        #region Private fields

        /// <summary>
        /// Kept sorted by key, so two lists with the same keys hold them at the same indexes, which
        /// the == operator relies on.
        /// </summary>
        private SortedList<string, object> items = new SortedList<string, object>();

        #endregion

        #region Public Properties
        /// <summary>
        /// Gets items.
        /// </summary>
        public SortedList<string, object> Items
        {
            get { return this.items; }
        }
        #endregion
        #region Public Methods

        public override bool Equals(object obj)
        {
            // Requires exactly the same runtime type, then leaves the content comparison to the ==
            // operator.
            if (null == obj || this.GetType() != obj.GetType())
                return false;

            SourceIdList objToCompare = (SourceIdList)obj;
            return (this == objToCompare);
        }

        /// <summary>
        /// Equal to operator.
        /// </summary>
        /// <param name="leftValue">Value on left side.</param>
        /// <param name="rightValue">Value on right side.</param>
        /// <returns>True if values are equal.</returns>
        public static bool operator== (SourceIdList leftValue, SourceIdList rightValue)
        {
            // Two nulls are equal, and a null and a non-null are not; the object casts stop this
            // from calling the operator recursively.
            if ((object)leftValue == null || (object)rightValue == null)
                return (object)leftValue == (object)rightValue;

            if (leftValue.items.Keys.Count != rightValue.items.Keys.Count)
                return false;

            for (int i = 0; i < leftValue.items.Count; i++)
            {
                string leftKey = leftValue.items.Keys[i];
                string rightKey = rightValue.items.Keys[i];
                if (leftKey.Equals(rightKey) == false)
                    return false;

                object leftValueItem = leftValue.items.Values[i];
                object rightValueItem = rightValue.items.Values[i];
                // A null value equals only another null value; otherwise the left value's Equals
                // decides.
                if (leftValueItem == null)
                {
                    if (rightValueItem != null)
                        return false;
                }
                else
                {
                    if (leftValueItem.Equals(rightValueItem) == false)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Different than operator.
        /// </summary>
        /// <param name="leftValue">Value on left side.</param>
        /// <param name="rightValue">Value on right side.</param>
        /// <returns>True if left and right value are different.</returns>
        public static bool operator!= (SourceIdList leftValue, SourceIdList rightValue)
        {
            return !(leftValue == rightValue);
        }

        public override int GetHashCode()
        {
            // Only the first value in key order feeds the hash, so lists equal under == share a
            // hash; an empty list hashes to 0.
            if (items.Count == 0)
                return 0;
            return items.Values[0].GetHashCode();
        }

        public override string ToString()
        {
            // The separator starts empty so no comma comes before the first pair; for example,
            // keys a and b with values 1 and 2 give {(a, 1), (b, 2)}.
            string sep = "";
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            foreach(KeyValuePair<string, object> pair in items)
            {
                sb.Append(sep);
                sep = ", ";
                sb.Append("(");
                sb.Append(pair.Key);
                sb.Append(", ");
                sb.Append(pair.Value.ToString());
                sb.Append(")");
            }
            sb.Append("}");
            return sb.ToString();
        }
        #endregion
    }
}
