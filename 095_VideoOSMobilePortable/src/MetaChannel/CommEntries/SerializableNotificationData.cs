/*
 * Defines notification source bit flags with set and test helpers, and converts NotificationData
 * to and from a Notification-typed SerializableItem. The item carries the event id, the message
 * key and the source types as properties. Each message argument becomes its own child, holding a
 * "loc-args" property. Reading collects those children in order and rebuilds the data.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{

    /// <summary>
    /// helper class for notifications
    /// </summary>
    public class NotificationSourceTypesHelper
    {
		/// <summary>
		/// Each named source takes its own bit. Default is the same value as Alarm, not a new bit.
		/// None is zero, so IsSet with None is always false.
		/// </summary>
		[Flags]
	    public enum NotificationSourceType : uint
	    {
            None = 0,                                   // There will be no notification sent
		    Alarm = (1 << 0),                           // Standard alarm sources
            Event = (1 << 1),                           // Standard event sources
            AlarmAssignment = (1 << 2),                 // Standard alarm assignments
            CustomEvent = (1 << 3),                     // Custom event sources
            AccessRequest = (1 << 4),                   // Standard access request
            Default = Alarm,                            // Reset to default
	    }

        /// <summary>
        /// Ors the bit into the caller's value; for example, starting from 0, setting Alarm and
        /// then Event leaves 3.
        /// </summary>
        public static void SetFlag(ref uint flags, NotificationSourceType notificationSourceType)
        {
            flags |= (uint)notificationSourceType;
        }

        /// <summary>
        /// True when any bit of the argument is set: flags 2 with Event gives true, and flags 2
        /// with Alarm|Event also gives true.
        /// </summary>
        public static bool IsSet(uint flags, NotificationSourceType notificationSourceType)
        {
            return ((flags & (uint)notificationSourceType) != 0);
        }
    }

    /// <summary>
    /// Serializer class for notification (Integration: Remote client is registration for notification)
    /// </summary>
    public class SerializableNotificationData
    {
        /// <summary>
        /// Method for serialization
        /// </summary>
        /// <param name="source">object for serialization</param>
        public static SerializableItem GetItem(NotificationData source)
	    {
            // DeviceId becomes the item Id; GetNotificationData passes item.Id back as the first
            // constructor argument.
            var item = new SerializableItem {Id = source.DeviceId, IsFolder = true};
		    item.SetItemType(SerializableItemTypes.Notification);
            item.Properties.Add("EventId", source.EventId.ToString());
            item.Properties.Add("loc-key", source.Message);
            foreach (var messageArg in source.MessageArgsList)
            {
                var messageArgItem = new SerializableItem
                {
                    Name = "loc-args",
                    IsFolder = false
                };
                messageArgItem.Properties.Add("loc-args", messageArg);
                messageArgItem.SetItemType(SerializableItemTypes.NotificationMessageArgument);
                item.Children.Add(messageArgItem);
            }
            item.Properties.Add("NotificationSourceType", source.SourceTypes.ToString());
		    return item;
	    }

        /// <summary>
        /// Method for deserialization
        /// </summary>
        /// <param name="item">incoming reprezentation object for deserialization</param>
        /// <returns>deserialized object</returns>
        public static NotificationData GetNotificationData(SerializableItem item)
        {
            NotificationData data = null;

            if (item != null && item.GetItemType() == SerializableItemTypes.Notification)
            {
                // Defaults used when a key is missing: an empty Guid and an empty message id.
                var eventId = new Guid();
                var messageId = "";
                var messageArgsList = new List<string>();

                var propertyBag = item.Properties;
                if (propertyBag.ContainsKey("EventId"))
                {
                    // Malformed EventId text throws FormatException from the Guid constructor.
                    eventId = new Guid(propertyBag["EventId"]);
                }
                if (propertyBag.ContainsKey("loc-key"))
                {
                    messageId = propertyBag["loc-key"];
                }
                //find message args
                messageArgsList.AddRange(
                    item.Children.Where(messageArg => messageArg.GetItemType() == SerializableItemTypes.NotificationMessageArgument)
                        .Where(messageArg => messageArg.Properties.ContainsKey("loc-args"))
                        .Select(messageArg => messageArg.Properties["loc-args"]));

                // The whole property bag is passed along, including the EventId, loc-key and
                // NotificationSourceType entries already read or not parsed here.
                data = new NotificationData(item.Id, messageId, messageArgsList, eventId, item.Properties);
            }

            return data;
        }
    }
}
