/*
 * Wraps one server-supplied event type group record, adding its subgroups and member event types
 * to the id, name and description that the Group base provides. Each collection getter rebuilds
 * its list from the stored record on every call, without caching. New wrappers still compare equal
 * to earlier ones through Group's GroupId-based equality. Subgroups come from nested records
 * directly, while event types are stored as ids and resolved through the shared
 * ServerConfiguration.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// EventTypeGroup - For more information see <see href="../../understanding_videoos_platform/drarivel_server_custom_device_properties.htm" />.
    /// </summary>
    public sealed class EventTypeGroup : Group
    {
        #region Private fields

        private VideoOS.WebService.Common.ServerCommandService.EventTypeGroupInfo _eventTypeGroupInfo;

        #endregion

        #region Public properties

        /// <summary>
        /// Subgroups contained by this EventTypeGroup as defined by the GroupId of this group
        /// </summary>
        public ReadOnlyCollection<EventTypeGroup> EventTypeGroups
        {
            get
            {
                List<EventTypeGroup> groups = new List<EventTypeGroup>();
                // Nested records keep their listed order and are each wrapped with the same
                // ServerConfiguration, which allows recursive traversal of the hierarchy.
                foreach (VideoOS.WebService.Common.ServerCommandService.EventTypeGroupInfo groupInfo in _eventTypeGroupInfo.EventTypeGroups)
                {
                    groups.Add(new EventTypeGroup(ServerConfig, groupInfo));
                }
                return new ReadOnlyCollection<EventTypeGroup>(groups);
            }
        }

        /// <summary>
        /// EventTypes contained by this EventTypeGroup as defined by the GroupId of this group
        /// </summary>
        public ReadOnlyCollection<EventType> EventTypes
        {
            get
            {
                List<EventType> events = new List<EventType>();
                foreach (Guid eventTypeId in _eventTypeGroupInfo.EventTypes)
                {
                    // The result of GetEventType is added unchanged, so the returned collection
                    // has one entry per listed id, in the same order.
                    EventType eventType = ServerConfig.GetEventType(eventTypeId);
                    events.Add(eventType);
                }
                return new ReadOnlyCollection<EventType>(events);
            }
        }
        #endregion

        #region Internal constructor

        internal EventTypeGroup(ServerConfiguration serverConfiguration, VideoOS.WebService.Common.ServerCommandService.EventTypeGroupInfo eventTypeGroupInfo)
            : base(serverConfiguration, eventTypeGroupInfo)
        {
            _eventTypeGroupInfo = eventTypeGroupInfo;
        }

        #endregion
    }
}
