using System.Collections.Generic;

namespace VideoOS.Mobile.Management
{
    /// <summary>
    /// Implementation to comperare two versions. Conforms to the <see cref="IComparer{T}">IComparer interface</see> 
    /// </summary>
    public class VersionComparer: IComparer<Version>
    {
        /// <summary>
        /// Implementation of the Compare method in the IComparer interface.
        /// </summary>
        /// <param name="x">Left version</param>
        /// <param name="y">Right version</param>
        /// <returns>value &lt;0 it means that <em>x</em> is smaller than <em>y</em>, value &gt;0 means x is greater than y, 0 means versions are equal.</returns>
        public int Compare(Version x, Version y)
        {
            return CompareS(x, y);
        }

        /// <summary>
        /// Comparison of two versions. If one is null, the other is considered greater.
        /// </summary>
        /// <param name="x">First version</param>
        /// <param name="y">Second version</param>
        /// <returns>value &lt;0 it means that <em>x</em> is smaller than <em>y</em>, value &gt;0 means x is greater than y, 0 means versions are equal.</returns>
        public static int CompareS(Version x, Version y)
        {
            // A null version sorts before any other version, and two nulls are equal.
            if (x == null && y == null)
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;

            // The unsigned subtraction wraps and is then cast to int. For example, 1 - 2 becomes
            // uint 4294967295, and the cast gives -1. Values that differ by more than int.MaxValue
            // can compare the wrong way round.
            var ret = (int)(x.Major - y.Major);
            if (ret != 0)
                return ret;
            ret = (int)(x.Minor - y.Minor);
            if (ret != 0)
                return ret;
            ret = (int)(x.Build - y.Build);
            if (ret != 0)
                return ret;
            ret = (int) (x.Revision - y.Revision);
            return ret;
        }
    }
}
