using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Compare function required for Enumerable.Distinct to allow us to select only unique failover servers (among our custom list of FailoverServers)
    /// </summary>
    public class FailoverServerComparer : IEqualityComparer<FailoverServer>
    {
        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <param name="x">The first object of type FailoverServer to compare.</param>
        /// <param name="y">The second object of type FailoverServer to compare.</param>
        /// <returns>
        /// true if the specified objects are equal; otherwise, false.
        /// </returns>
        public bool Equals(FailoverServer x, FailoverServer y)
        {
            // Two nulls count as equal, matching the zero hash code given to null.
            if (x is null && y is null)
                return true;

            if(x is null || y is null)
                return false;


            // Servers are equal when their ids match, whatever their other properties hold.
            return x.Id.Equals(y.Id);
        }

        /// <summary>
        /// Returns a hash code for the specified object.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object" /> for which a hash code is to be returned.</param>
        /// <returns>A hash code for the specified object.</returns>
        public int GetHashCode(FailoverServer obj)
        {
            // Null gets a fixed hash code, so null entries fall into one group during Distinct.
            if (obj is null)
                return 0;

            // Uses the same id as Equals, so servers that compare equal always hash the same.
            return obj.Id.GetHashCode();
        }
    }
}
