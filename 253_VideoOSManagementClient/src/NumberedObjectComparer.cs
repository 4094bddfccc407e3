using System.Collections.Generic;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Compares two object keys by their position. A key that is not a NumberedObjectKey sorts
    /// before every numbered key, and two such keys compare as equal.
    /// </summary>
    internal class NumberedObjectComparer<T> : IComparer<T> where T : ObjectKeyBase
    {
        public int Compare(T x, T y)
        {
            var keyX = x as NumberedObjectKey;
            var keyY = y as NumberedObjectKey;

            if (keyX == null || keyY == null)
            {
                return (keyX == null ? 0 : 1) - (keyY == null ? 0 : 1);
            }
            return keyX.Position.CompareTo(keyY.Position);
        }
    }
}
