/*
 * Compares failover server entries by their Id alone, so hash-based collections treat two entries
 * with the same Id as one server.
 */
using System;
using System.Collections.Generic;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.Common.CommandApi
{
    internal class FailoverComparer : IEqualityComparer<FailoverServerInfo>
    {
        /// <summary>
        /// Two nulls are equal, and a null is never equal to a non-null entry.
        /// </summary>
        public bool Equals(FailoverServerInfo x, FailoverServerInfo y)
        {
            if (x == null)
            {
                if (y == null)
                {
                    return true;
                }

                return false;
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
                throw new ArgumentNullException(nameof(obj));
            }

            // Hashes only the Id, which matches Equals.
            return obj.Id.GetHashCode();
        }
    }
}
