/*
 * Converts HeartbeatContent to and from a SerializableItem tree. GetItem puts the scalar members
 * in properties of a Heartbeat-typed root whose Id is the server id. It nests notifications as
 * Notification, then FirstEventId, then Device children, and writes each configured DeviceState as
 * a Configuration child holding Device children. GetHeartbeat walks the root's children by item
 * type, rebuilds one NotificationData per device under each event item, rebuilds the configuration
 * table and then reads the root properties. GetSerializationValue and GetDeviceState translate a
 * DeviceState to and from the string kept under the Enabled key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    public class SerializableHeartbeat
    {
        public static SerializableItem GetItem(HeartbeatContent source)
        {
            // Each entry's key supplies a message and an argument list, and its value yields
            // event-id keys paired with device entries; the loop below writes one Notification
            // item per entry.
            var notificationDataGroups = new NotificationMapping(source.Notifications);

            var result = new SerializableItem
            {
                Id = source.ServerId,
                Name = "ServerId",
                IsFolder = true
            };

            result.SetItemType(SerializableItemTypes.Heartbeat);
            result.Properties.Add("Timestamp", source.Timestamp.ToMilisecString());
            result.Properties.Add("Timeout", source.Timeout.ToString());
            // The validation string is stored under the short key S, the same key GetHeartbeat
            // reads it from.
            result.Properties.Add("S", source.ValidationSLC);
            // Flags are written as Yes or No; reading treats only the exact string Yes as true.
            result.Properties.Add("NotificationsEnabled", source.NotificationsEnabled ? "Yes" : "No");
            result.Properties.Add("SyncState", source.SyncState ? "Yes" : "No");

            foreach (var keyValuePair in notificationDataGroups)
            {
                var notificationItem = new SerializableItem
                {
                    Name = "loc-key",
                    IsFolder = true,
                };
                notificationItem.SetItemType(SerializableItemTypes.Notification);
                notificationItem.Properties.Add("loc-key", keyValuePair.Key.Message);
                // Arguments become separate loc-args children in list order, and GetHeartbeat
                // collects them back in child order.
                foreach (var messageArg in keyValuePair.Key.ArgumentsList)
                {
                    var messageArgItem = new SerializableItem
                    {
                        Name = "loc-args",
                        IsFolder = false
                    };
                    messageArgItem.Properties.Add("loc-args", messageArg);
                    messageArgItem.SetItemType(SerializableItemTypes.NotificationMessageArgument);
                    notificationItem.Children.Add(messageArgItem);
                }
                foreach (var data in keyValuePair.Value)
                {
                    var eventItem = new SerializableItem
                    {
                        Id = data.Key,
                        Name = "FirstEventId",
                        IsFolder = true
                    };

                    eventItem.SetItemType(SerializableItemTypes.FirstEventId);

                    // Each device child carries its own source type as a property, so devices
                    // under the same event can have different source types.
                    foreach (SerializableItem deviceIdItem in data.Value.Select(deviceMappingData => new SerializableItem
                    {
                        Id = deviceMappingData.DeviceId,
                        Name = "DeviceId",
                        IsFolder = false,
                        Properties = {{"NotificationSourceType", deviceMappingData.SourceTypes.ToString()}}
                    }))
                    {
                        deviceIdItem.SetItemType(SerializableItemTypes.Device);
                        eventItem.Children.Add(deviceIdItem);
                    }
                    notificationItem.Children.Add(eventItem);
                }

                result.Children.Add(notificationItem);
            }

            // Only states present as keys are written, one Configuration item each; a state with
            // an empty list still yields an item with no device children.
            foreach (var keyValuePair in source.Configuration.Devices)
            {
                var configurationItem = new SerializableItem
                {
                    Name = "Enabled",
                    IsFolder = true,
                };
                // A state outside the three named ones is written as No, so it reads back as
                // Disabled.
                var value = GetSerializationValue(keyValuePair.Key);
                configurationItem.Properties.Add("Enabled", value);
                configurationItem.SetItemType(SerializableItemTypes.Configuration);

                foreach (SerializableItem item in keyValuePair.Value.Select(deviceId => new SerializableItem
                {
                    Id = deviceId,
                    Name = "DeviceId",
                    IsFolder = false
                }))
                {
                    item.SetItemType(SerializableItemTypes.Device);
                    configurationItem.Children.Add(item);
                }

                result.Children.Add(configurationItem);
            }

            return result;
        }

        /// <summary>
        /// Event items may be typed Alarm or FirstEventId; GetItem writes only FirstEventId, but
        /// reading accepts both.
        /// </summary>
        private static bool IsNotificationEventType(SerializableItem item)
        {
            return SerializableItemTypes.Alarm == item.GetItemType() ||
                   SerializableItemTypes.FirstEventId == item.GetItemType();
        }

        public static HeartbeatContent GetHeartbeat(SerializableItem source)
        {
            if (source == null || SerializableItemTypes.Heartbeat != source.GetItemType())
            {
                return null;
            }

            var result = new HeartbeatContent { ServerId = source.Id };
            var notificationData = new List<NotificationData>();

            // Children of item types other than Notification and Configuration match no case and
            // are ignored.
            foreach (var notification in source.Children)
            {
                switch (notification.GetItemType())
                {
                    case SerializableItemTypes.Notification:

                        var properties = notification.Properties;

                        // A notification without loc-key gets an empty message rather than being
                        // skipped.
                        var message = "";
                        if (properties.ContainsKey("loc-key"))
                        {
                            message = properties["loc-key"];
                        }

                        var messageArguments = notification.Children.Where(guid => SerializableItemTypes.NotificationMessageArgument == guid.GetItemType()).Select(messageArgItem => messageArgItem.Properties["loc-args"]).ToList();
                        // Flattens the tree: each Device grandchild of each event child becomes
                        // one NotificationData with that device's Id, the shared message and
                        // arguments, the event's Id, and the device's properties for the source
                        // type. An event with two devices therefore yields two entries. The
                        // constructor copies messageArguments, so the entries don't share one
                        // list.
                        notificationData.AddRange(notification.Children.Where(IsNotificationEventType).SelectMany(eventItem => eventItem.Children, (eventItem, deviceItems) => new {eventItem, deviceItems}).Where(t => SerializableItemTypes.Device == t.deviceItems.GetItemType()).Select(t => new NotificationData(t.deviceItems.Id, message, messageArguments, t.eventItem.Id, t.deviceItems.Properties)));
                        break;
                    case SerializableItemTypes.Configuration:
                        // A Configuration item with no Enabled key files its devices under
                        // Disabled.
                        var configuration = DeviceState.Disabled;
                        var serializableProperties = notification.Properties;
                        if (serializableProperties.ContainsKey("Enabled"))
                        {
                            configuration = GetDeviceState(serializableProperties["Enabled"]);
                        }
                        foreach (var child in notification.Children.Where(child => SerializableItemTypes.Device == child.GetItemType()))
                        {
                            result.Configuration.AddDeviceConfiguration(child.Id, configuration);
                        }
                        break;
                }
            }

            var p = source.Properties;
            if (p.ContainsKey("Timestamp"))
            {
                result.Timestamp = TimeConverter.FromString(p["Timestamp"]);
            }

            if (p.ContainsKey("Timeout"))
            {
                // Convert.ToUInt16 throws FormatException for non-numeric text and
                // OverflowException for values outside 0 to 65535; a valid result is widened to
                // int.
                result.Timeout = Convert.ToUInt16(p["Timeout"]);
            }

            if (p.ContainsKey("S"))
            {
                result.ValidationSLC = p["S"];
            }

            if (p.ContainsKey("NotificationsEnabled"))
            {
                result.NotificationsEnabled = "Yes".Equals(p["NotificationsEnabled"]);
            }
            if (p.ContainsKey("SyncState"))
            {
                result.SyncState = "Yes".Equals(p["SyncState"]);
            }
            // Notifications are added after all children are read, in child order, then event
            // order, then device order.
            result.Notifications.AddRange(notificationData);

            return result;
        }

        /// <summary>
        /// Maps Disabled to No, Enabled to Yes and MarkedForDeletion to its own name;
        /// GetDeviceState reverses each, so Enabled becomes Yes and reads back as Enabled.
        /// </summary>
        public static string GetSerializationValue(DeviceState state)
        {
            string value;
            switch (state)
            {
                case DeviceState.Disabled:
                    value = "No";
                    break;
                case DeviceState.Enabled:
                    value = "Yes";
                    break;
                case DeviceState.MarkedForDeletion:
                    value = "MarkedForDeletion";
                    break;
                default:
                    value = "No";
                    break;
            }
            return value;
        }

        /// <summary>
        /// The match is case-sensitive, so any other string, including "yes" and null, gives
        /// Disabled.
        /// </summary>
        public static DeviceState GetDeviceState(string selializationValue)
        {
            var state = DeviceState.Disabled;
            switch (selializationValue)
            {
                case "No":
                    state = DeviceState.Disabled;
                    break;
                case "Yes":
                    state = DeviceState.Enabled;
                    break;
                case "MarkedForDeletion":
                    state = DeviceState.MarkedForDeletion;
                    break;
            }
            return state;
        }
    }
}
