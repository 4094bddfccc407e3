/*
 * Compares event sources by Type, Filter and their filter lists, matching each filter through
 * EventSourceFilterComparer. A null source equals only another null.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Common;

namespace VideoOS.EventServer.XPCORuleSystem.EventTypeUpdate
{
    internal class EventSourceComparer : IEqualityComparer<EventSource>
    {
        private EventSourceFilterComparer _eventSourceFilterComparer = new EventSourceFilterComparer();

        public bool Equals(EventSource x, EventSource y)
        {

            if (x == null)
            {
                if (y == null)
                    return true;
                
                return false;
            }
            if (y == null)
                return false;

            return x.Type == y.Type
                && x.Filter == y.Filter
                && x.Filters.Count == y.Filters.Count
                && !x.Filters.Except(y.Filters, _eventSourceFilterComparer).Any();
        }

        public int GetHashCode(EventSource obj)
        {
            if (obj != null)
                return obj.Type.GetHashCode() ^ obj.Filter.GetHashCode();

            return 0;
        }
    }
}
