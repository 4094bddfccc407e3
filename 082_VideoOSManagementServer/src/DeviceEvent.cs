/*
 * Holds one event a device can raise and gives it value equality, so instances can be compared or
 * used in hash-based collections. Equals and GetHashCode cover the same eight properties;
 * DriverEventId is in neither, so two events differing only there count as equal.
 */
using System;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Extension;
using VideoOS.Common.Integration.ExtendedConfiguration;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Configuration;
using VideoOS.Management.Server.ConfigurationApi;
using VideoOS.Management.Server.Extensions;
using VideoOS.Management.Server.SecurityApi;
using VideoOS.Management.Server.SQL;

namespace VideoOS.Management.Server
{
    internal class DeviceEvent : IEquatable<DeviceEvent>
    {
        public string EventId { get; set; }
        public string EventName { get; set; }
        public string DeviceId { get; set; }
        public bool IsUsed { get; set; }
        public bool IsEnabled { get; set; }
        public string EventIndex { get; set; }

        public string DriverEventId { get; set; }

        public string EventIndexDisplayName { get; internal set; }
        public EventHwid Hwid { get; internal set; }

        public bool Equals(DeviceEvent other)
        {
            if (other == null)
                return false;

            // The static string.Equals compares ordinally and case-sensitively, and two null
            // strings count as equal.
            if (!string.Equals(EventId, other.EventId) || !string.Equals(EventName, other.EventName))
                return false;

            if (!string.Equals(DeviceId, other.DeviceId))
                return false;
            if (IsUsed != other.IsUsed || IsEnabled != other.IsEnabled)
                return false;
            if (!string.Equals(EventIndex, other.EventIndex) || !string.Equals(EventIndexDisplayName, other.EventIndexDisplayName))
                return false;
            // The static object.Equals treats two nulls as equal and one null as unequal before
            // calling Hwid's own Equals.
            if (!Equals(Hwid, other.Hwid))
                return false;
            return true;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DeviceEvent);
        }

        public override int GetHashCode()
        {
            // The tuple hashes exactly the fields Equals compares, so equal events give equal
            // hashes, and null members hash without throwing.
            return (EventId, EventName, DeviceId, IsUsed, IsEnabled, EventIndex, EventIndexDisplayName, Hwid).GetHashCode();
        }
    }
}
