/*
 * Holds the content of a heartbeat: server identity, a validation string, timing values, flags, a
 * list of notifications and a table of device ids grouped by state. NotificationData records one
 * device's notification for one event. NotifiedDevicesConfiguration groups device ids by
 * DeviceState. HeartbeatContent creates one notification list and one configuration in its
 * constructor and keeps them for its lifetime. All three types override Equals and GetHashCode by
 * content, so two separately built heartbeats with the same values compare equal and hash alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    /// <summary>
    /// One notification for one device and one event; every field is assigned only in the
    /// constructors.
    /// </summary>
    public class NotificationData
    {
        public readonly Guid EventId;
        public readonly Guid DeviceId;
        public readonly string Message;
        public readonly List<string> MessageArgsList;

        public uint SourceTypes { get; private set; }

        public NotificationData(Guid deviceId, string message, List<string> messageArgs, Guid eventId, uint sourceTypes)
        {
            DeviceId = deviceId;
            Message = message;
            EventId = eventId;
            // Copies the caller's list so later changes to it don't reach this object; a null
            // argument becomes an empty list, so Equals and GetHashCode can enumerate it without
            // null checks.
            MessageArgsList = messageArgs != null ? new List<string>(messageArgs) : new List<string>();
            SourceTypes = sourceTypes;
        }

        /// <summary>
        /// Starts from a source type of 1 through the other constructor and replaces it only when
        /// properties holds a NotificationSourceType entry that parses as uint: "4" gives 4, while
        /// a missing key, null properties or "x" keep 1.
        /// </summary>
        public NotificationData(Guid deviceId, string message, List<string> messageArgs, Guid eventId, Dictionary<string, string> properties)
            : this(deviceId, message, messageArgs, eventId, 1)
        {
            string value;
            uint sourceTypes;
            if (properties != null && properties.TryGetValue("NotificationSourceType", out value) && uint.TryParse(value, out sourceTypes))
            {
                this.SourceTypes = sourceTypes;
            }
        }

        public override bool Equals(object other)
        {
            var notificationData = other as NotificationData;
            if (notificationData == null)
            {
                return false;
            }
            // Argument lists are compared element by element in order, so ["a","b"] and ["b","a"]
            // make the notifications unequal.
            return DeviceId == notificationData.DeviceId && Message == notificationData.Message &&
                   EventId == notificationData.EventId && MessageArgsList.SequenceEqual(notificationData.MessageArgsList) && SourceTypes == notificationData.SourceTypes;
        }

        public override int GetHashCode()
        {
            // Overflow in the multiply-and-xor chain wraps around instead of throwing.
            unchecked
            {
                var hashCode = EventId.GetHashCode();
                hashCode = (hashCode*397) ^ DeviceId.GetHashCode();
                hashCode = (hashCode*397) ^ (Message != null ? Message.GetHashCode() : 0);
                // Hashes the list's contents in order, matching the comparison done in Equals.
                foreach (var arg in MessageArgsList)
                {
                    hashCode = (hashCode*397) ^ (arg != null ? arg.GetHashCode() : 0);
                }
                hashCode = (hashCode*397) ^ SourceTypes.GetHashCode();
                return hashCode;
            }
        }
    }

    /// <summary>
    /// Maps each DeviceState to the device ids in that state; a state with no devices has no key
    /// unless an empty list is added directly through Devices.
    /// </summary>
    public class NotifiedDevicesConfiguration
    {
        public override int GetHashCode()
        {
            if (Devices == null)
            {
                return 0;
            }
            // Hashes only the states present, which stays consistent with the content
            // comparison done in Equals.
            var hashCode = 0;
            foreach (var state in Devices.Keys)
            {
                hashCode ^= state.GetHashCode();
            }
            return hashCode;
        }

        public NotifiedDevicesConfiguration()
        {
            Devices = new Dictionary<DeviceState, List<Guid>>();
        }

        public Dictionary<DeviceState, List<Guid>> Devices { get; }

        /// <summary>
        /// Creates the list for a state on first use, then appends; an id added twice appears
        /// twice, and adding it under one state leaves it in any other state's list.
        /// </summary>
        public void AddDeviceConfiguration(Guid deviceId, DeviceState state)
        {
            if (!Devices.ContainsKey(state))
            {
                Devices.Add(state, new List<Guid>());
            }
            Devices[state].Add(deviceId);
        }

        public override bool Equals(object other)
        {
            var notifiedDevicesConfiguration = other as NotifiedDevicesConfiguration;
            if (notifiedDevicesConfiguration == null)
            {
                return false;
            }

            // Walks the DeviceState values given by EnumsHelper; a state matches when both sides
            // lack it, and the objects are unequal when only one side has a list for it, even an
            // empty one.
            foreach (var state in EnumsHelper.GetEnumValues<DeviceState>())
            {
                List<Guid> devicesStatesOld;
                Devices.TryGetValue(state, out devicesStatesOld);
                List<Guid> deviceStatesNew;
                notifiedDevicesConfiguration.Devices.TryGetValue(state, out deviceStatesNew);
                if (devicesStatesOld == null && deviceStatesNew == null)
                {
                    continue;
                }
                if (devicesStatesOld == null || deviceStatesNew == null)
                {
                    return false;
                }
                if (!EqualityHelper.Equals<Guid>(devicesStatesOld, deviceStatesNew, null))
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Configuration and Notifications expose collections created once in the constructor, so
    /// callers fill them in place rather than replacing them.
    /// </summary>
    public class HeartbeatContent
    {
        public Guid ServerId { get; set; }
        public string ValidationSLC { get; set; }
        public DateTime Timestamp { get; set; }
        public int Timeout { get; set; }
        public bool NotificationsEnabled { get; set; }
        public bool SyncState { get; set; }

        private readonly NotifiedDevicesConfiguration _configuration;
        public NotifiedDevicesConfiguration Configuration => _configuration;

        private readonly List<NotificationData> _notifications;
        public List<NotificationData> Notifications => _notifications;

        public HeartbeatContent()
        {
            _notifications = new List<NotificationData>();
            _configuration = new NotifiedDevicesConfiguration();
        }

        public override bool Equals(object other)
        {
            var obj = other as HeartbeatContent;
            if (obj == null)
            {
                return false;
            }

            // SyncState takes no part in this comparison or in GetHashCode, so heartbeats
            // differing only in SyncState are equal; notifications must match in list order.
            return ServerId == obj.ServerId && ValidationSLC == obj.ValidationSLC && Timestamp == obj.Timestamp && Timeout == obj.Timeout && NotificationsEnabled == obj.NotificationsEnabled && _notifications.SequenceEqual(obj._notifications) && _configuration.Equals(obj._configuration);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = _configuration != null ? _configuration.GetHashCode() : 0;
                // Hashes the list's contents in order, matching the comparison done in Equals.
                foreach (var notification in _notifications)
                {
                    hashCode = (hashCode*397) ^ (notification != null ? notification.GetHashCode() : 0);
                }
                hashCode = (hashCode*397) ^ ServerId.GetHashCode();
                hashCode = (hashCode*397) ^ (ValidationSLC != null ? ValidationSLC.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ Timestamp.GetHashCode();
                hashCode = (hashCode*397) ^ Timeout;
                hashCode = (hashCode*397) ^ NotificationsEnabled.GetHashCode();
                return hashCode;
            }
        }
    }
}
