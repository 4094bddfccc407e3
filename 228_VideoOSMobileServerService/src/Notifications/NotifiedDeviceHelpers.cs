/*
 * Equality comparers for notification collections. Devices match by DeviceId alone, and event
 * types match by Message, ignoring letter case.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.Server.Service.Notifications
{
    /// <summary>
    /// Compares two NotifiedDevice by Id.
    /// </summary>
    class NotifiedDeviceComparerById : IEqualityComparer<NotifiedDevice>
    {
        public bool Equals(NotifiedDevice x, NotifiedDevice y)
        {
            // The same reference, including both arguments being null, counts as equal before any
            // DeviceId is read.
            if (Object.ReferenceEquals(x, y))
                return true;

            // Exactly one null argument cannot match anything.
            if (x == null || y == null)
                return false;

            if (x.DeviceId.Equals(y.DeviceId))
                return true;
            return false;
        }

        public int GetHashCode(NotifiedDevice obj)
        {
            return obj.DeviceId.GetHashCode();
        }
    }
    /// <summary>
    /// Compares two events by message.
    /// </summary>
    class EventTypeComparer : IEqualityComparer<EventType>
    {
        public bool Equals(EventType x, EventType y)
        {
            // Case is ignored, so "Motion" and "MOTION" match. Two null events, or two events
            // whose Message is null, also compare equal, because both sides become null.
            return x?.Message?.ToLowerInvariant() == y?.Message?.ToLowerInvariant();
        }

        public int GetHashCode(EventType obj)
        {
            // The message is lowercased the same way as in Equals, so messages that differ only in
            // case get the same hash.
            return obj.Message.ToLowerInvariant().GetHashCode();
        }
    }
}
