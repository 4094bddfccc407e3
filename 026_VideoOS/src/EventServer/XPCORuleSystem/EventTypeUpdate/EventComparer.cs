/*
 * Treats two EventTypeData items as equal when their EventType IDs match, so reported types can be
 * de-duplicated by ID. Two nulls are equal, one null is not, and null hashes to 0.
 */
using System.Collections.Generic;
using VideoOS.EventServer.Events.Domain.RuleItems;

namespace VideoOS.EventServer.XPCORuleSystem.EventTypeUpdate
{
    internal class EventComparer : IEqualityComparer<EventTypeData>
    {
        public bool Equals(EventTypeData x, EventTypeData y)
        {
            if (x != null && y != null)
                return x.EventType.ID.Equals(y.EventType.ID);
            if (x == null && y == null)
                return true;
            return false;
        }

        public int GetHashCode(EventTypeData obj)
        {
            if (obj != null)
                return obj.EventType.ID.GetHashCode();

            return 0;
        }
    }
}
