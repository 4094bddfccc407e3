/*
 * Treats two event source filters as equal when both FilterType and Value match. A null filter
 * equals only another null, and null hashes to 0.
 */
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.EventServer.XPCORuleSystem.EventTypeUpdate
{
    internal class EventSourceFilterComparer : IEqualityComparer<EventSourceFilter>
    {
        public bool Equals(EventSourceFilter x, EventSourceFilter y)
        {
            if (x == null)
            {
                if (y == null)
                    return true;

                return false;
            }
            if (y == null)
                return false;

            return x.FilterType == y.FilterType
                && x.Value == y.Value;
        }

        public int GetHashCode(EventSourceFilter obj)
        {
            if (obj != null)
                return obj.FilterType.GetHashCode() ^ obj.Value.GetHashCode();
            
            return 0;
        }
    }
}
