using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    /// <summary>
    /// Class that is used as ID for unique pairs of MessageId + a list of message arguments.
    /// This class is an internal part of the NotificationMapping class, and should not be used alone.
    /// </summary>
    public class NotificationKey<T>
    {
        /// <summary>
        /// Both fields are read-only, and the constructor copies the argument list. Keeping the
        /// key's parts fixed keeps its hash stable while it sits in a dictionary.
        /// </summary>
        private readonly T _message;
        private readonly List<T> _argsList;

        /// <summary>
        /// Constructor for a NotificationKey.
        /// </summary>
        /// <param name="message">The Id or String that identifies the notification message without arguments values</param>
        /// <param name="argsList">The list of message arguments</param>
        public NotificationKey(T message, List<T> argsList)
        {
            _message = message;
            // Copying the list means later changes to the caller's list do not alter this key. A
            // null list is treated the same as an empty one.
            _argsList = new List<T>();
            if (argsList != null)
            {
                _argsList.AddRange(argsList);
            }
        }
        /// <summary>
        /// The Message Id or String that identifies the notification message without arguments values.
        /// </summary>
        public T Message
        {
            get { return _message; }
        }
        /// <summary>
        /// A List with the message arguments.
        /// </summary>
        public List<T> ArgumentsList
        {
            get { return _argsList; }
        }
        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Example: message hash 1 and one argument with hash 2 give (397 * 31) ^ 2 = 12307 ^ 2
            // = 12305. Argument order changes the hash.
            unchecked //overflow is fine, just wrap
            {
                // _message must not be null, or GetHashCode and Equals throw a
                // NullReferenceException.
                var hash = _message.GetHashCode() * 397;
                foreach (var arg in _argsList)
                {
                    // Null arguments hash as 0, so a null argument and an argument whose hash is 0
                    // collide. Equals still tells them apart.
                    hash = (hash * 31) ^ (arg != null ? arg.GetHashCode() : 0);
                }
                return hash;
            }
        }
        /// <inheritdoc />
        public override bool Equals(object other)
        {
            // Keys are equal only when the messages are equal and the argument lists have the same
            // items in the same order.
            if (other is NotificationKey<T> that)
            {
                if (that._message.Equals(_message))
                {
                    // SequenceEqual uses the default equality of T, which for strings is an
                    // ordinal, case-sensitive comparison.
                    return _argsList.SequenceEqual(that._argsList);
                }
            }

            return false;
        }
    }

    /// <summary>
    /// One device taking part in a notification. The timestamp is optional and is null when not
    /// supplied.
    /// </summary>
    public class DeviceMappingData
    {
        public Guid DeviceId;
        public uint SourceTypes;
        public DateTime? Timestamp;
        public DeviceMappingData(Guid deviceId, uint sourceTypes, DateTime? timestamp = null)
        {
            DeviceId = deviceId;
            SourceTypes = sourceTypes;
            Timestamp = timestamp;
        }
    }

    /// <summary>
    /// This class is used for a mapping between pending notification entries on the server, and relevant devices and EventIds.
    /// 
    /// This is a Dictionary with:
    /// Key: NotificationKey&lt;string&gt;: with a unqiue pair of message + unique message parameters (tool-tip and message)
    /// Value: a Dictionary per NotificationKey.
    /// The sub Dictionary has one Key per EventId (this is to cover the option of having duplicates of the same notification, 
    ///     but coming from different sources - this code can help filter away duplicates explicitly) 
    /// containing a List of Device entries for each unique combination of NotificationMessage + NotificationEventId combinations.
    /// </summary>
    public class NotificationMapping : Dictionary<NotificationKey<string>, Dictionary<Guid, List<DeviceMappingData>>>
    {
        /// <summary>
        /// Creates a mapping between pending notification entries on the server,
        /// relevant devices and EventIds.
        /// </summary>
        /// <remarks>
        /// The constructor parameter somewhat mirrors the data structure its itself.
        /// This is due to how the server delivers entries, the required filtering
        /// pass required to manual resolve and the (current) end results.
        /// </remarks>     
        /// <param name="notifications">list of server responses on available, pending notifications</param>
        /// <returns>
        /// Dictionary:
        /// Key: Combination of MessageId + (optional) single key parameter, containing a Dictionary as value.
        /// Value: Nested Dictionary:
        ///     Key: Combination of unique EventId, and value:
        ///     Value: list of device data.
        /// </returns>
        /// 
        public NotificationMapping(List<NotificationData> notifications)
        {
            if (notifications != null)
            {
                // A null list leaves the mapping empty instead of throwing.
                AddNotifications(notifications);
            }
        }

        public void AddNotifications(List<NotificationData> notifications)
        {
            // The first failing entry stops the loop. Entries added before it stay in the mapping,
            // and the error is only logged.
            try
            {
                foreach (var data in notifications)
                {
                    AddNotificationData(data);
                }
            }
            catch (Exception e)
            {
                Logger.Instance.Log(LogContent.Error, "NotificationMapping.AddNotifications", e.Message);
            }
        }

        public void AddNotificationData(NotificationData data)
        {
            // Notifications that have the same message and arguments in the same order share one
            // key.
            var msgKey = new NotificationKey<string>(data.Message, data.MessageArgsList);
            if (!ContainsKey(msgKey))
            {
                // Each key and EventId gets its entry on first sight, so the device-list indexer
                // below cannot miss.
                Add(msgKey, new Dictionary<Guid, List<DeviceMappingData>>());
            }
            // A combination of MessageId + MessageArg, with data on what device id and source guid pairs are related to this combination.
            if (!this[msgKey].ContainsKey(data.EventId))
            {
                this[msgKey].Add(data.EventId, new List<DeviceMappingData>());   // Add this Eventkey entry
            }

            // Duplicate devices are not filtered out here. The same device under the same EventId
            // is added again, and no timestamp is stored.
            this[msgKey][data.EventId].Add(new DeviceMappingData(data.DeviceId, data.SourceTypes));
        }

        /// <summary>
        /// Flattens the mapping back into one NotificationData per stored device. Notifications
        /// that shared a key come out with the same argument-list instance, and order follows the
        /// dictionary enumeration.
        /// </summary>
        public List<NotificationData> ToNotificationDataList()
        {
            var result = new List<NotificationData>();
            foreach (var messageKey in Keys)
            {
                foreach (var eventIdKey in this[messageKey].Keys)
                {
                    result.AddRange(this[messageKey][eventIdKey].Select(entry => new NotificationData(entry.DeviceId, messageKey.Message, messageKey.ArgumentsList, eventIdKey, entry.SourceTypes)).ToList());
                }
            }
            return result;
        }
    }
}
