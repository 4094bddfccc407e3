using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace VideoOS.Platform.AccessControl.Internal.Util
{
    /// <summary>
    /// Collection comparison util
    /// </summary>
    internal class CollectionComparisonUtil
    {
        /// <summary>
        /// Perform multiset compare on first and second input collections
        /// </summary>
        /// <typeparam name="T">Item type of collections</typeparam>
        /// <param name="first">First collection</param>
        /// <param name="second">Second collection</param>
        /// <returns>whether we are multiset equivalent</returns>
        internal static bool MultisetCompare<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            // This also covers two null arguments. A single null argument reaches the foreach
            // loops and throws.
            if (ReferenceEquals(first, second))
                return true;

            // Build a dictionary of values in "first", with the associated number
            // of occurrences.
            IDictionary<T, int> occurrences = new Dictionary<T, int>();
            // This builds occurrence counts. For example, first {x, x, y} gives x:2, y:1. A null
            // item makes the dictionary lookup throw.
            foreach (T value in first)
            {
                int count;
                if (!occurrences.TryGetValue(value, out count))
                {
                    count = 0;
                }

                occurrences[value] = count + 1;
            }


            // "Remove" the values in the second sequence from our dictionary
            // by decrementing (and possible strip out entries) as we go.
            foreach (T value in second)
            {
                int count;
                // Each item in second decrements its count. With second {y, x, x} the dictionary
                // empties, so the collections are equal. An extra x finds no entry and returns
                // false at once.
                if (!occurrences.TryGetValue(value, out count))
                {
                    // No such element: not equal
                    return false;
                }
                else if (count == 1)
                {
                    // Entries that reach zero are removed, so the final empty check means every
                    // count matched exactly.
                    occurrences.Remove(value);
                }
                else
                {
                    occurrences[value] = count - 1;
                }
            }

            // If there are any elements left in the dictionary, first had extra
            // elements - not equal. Otherwise, they're equal!
            return occurrences.Count == 0;
        }
    }
}
