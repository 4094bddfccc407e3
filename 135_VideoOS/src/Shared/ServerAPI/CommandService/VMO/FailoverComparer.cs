/*
 * Compares failover server entries by Id alone, so hashed collections treat entries with the same
 * Id as duplicates. Two nulls are equal, and a null never equals a non-null entry.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Shared.ServerAPI.CommandService.VMO
{
    internal class FailoverComparer : IEqualityComparer<FailoverServerInfo>
    {
        public bool Equals(FailoverServerInfo x, FailoverServerInfo y)
        {
            if (x == null)
            {
                return y == null;
            }

            if (y == null)
            {
                return false;
            }

            return x.Id.Equals(y.Id);
        }

        public int GetHashCode(FailoverServerInfo obj)
        {
            if (obj == null)
            {
                // Null is rejected here, although Equals accepts it.
                throw new ArgumentNullException(nameof(obj));
            }

            return obj.Id.GetHashCode();
        }
    }
}
