/*
 * Treats two event groups as equal when their IDs match, ignoring every other property. Two nulls
 * are equal, a single null is not, and null hashes to 0.
 */
using System.Collections.Generic;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.XPCORuleSystem.EventTypeUpdate
{
    internal class EventGroupComparer : IEqualityComparer<EventGroup>
    {
        public bool Equals(EventGroup x, EventGroup y)
        {
            if (x != null && y != null)
                return x.ID.Equals(y.ID);
            if (x == null && y == null)
                return true;
            return false;
        }

        public int GetHashCode(EventGroup obj)
        {
            if (obj != null)
                return obj.ID.GetHashCode();

            return 0;
        }
    }
}
