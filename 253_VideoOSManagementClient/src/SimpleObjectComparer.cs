using System;
using System.Collections;
using System.Collections.Generic;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Compare two objects key by their object identifier.
    /// </summary>
    /// <typeparam name="T">Typeof object to compare</typeparam>
    internal class SimpleObjectComparer<T> : IComparer<T> where T : ObjectKeyBase
    {
        /// <summary>
        /// Compares the two specified objects.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>0 if they are equals and a negative/positive number if they are different.</returns>
        public int Compare(T x, T y)
        {
            // A key that is not a SimpleObjectKey is treated the same as null, so any other
            // ObjectKeyBase subtype sorts before every SimpleObjectKey.
            var keyX = x as SimpleObjectKey;
            var keyY = y as SimpleObjectKey;

            if (keyX == null && keyY == null)
            {
                return 0;
            }
            if (keyX != null && keyY == null)
            {
                return 1;
            }
            if (keyX == null && keyY != null)
            {
                return -1;
            }
            // Keys with a null or empty Id compare as equal to everything, so this comparer does
            // not give a total order when such keys are present.
            if (!string.IsNullOrEmpty(keyX.Id) && !string.IsNullOrEmpty(keyY.Id) && !string.IsNullOrEmpty(keyY.Id))
            {
                // Ordinal, case-insensitive comparison: "abc" and "ABC" compare as 0, and "a"
                // sorts before "B".
                return string.Compare(keyX.Id, keyY.Id, StringComparison.OrdinalIgnoreCase);
            }

            return 0;
        }
    }
}
