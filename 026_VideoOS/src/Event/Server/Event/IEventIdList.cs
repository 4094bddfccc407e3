extern alias Integration;
using System;
using System.Collections.Generic;
using VideoOS.Shared.ServerAPI;
using Integration::VideoOS.Shared.ServerAPI;

namespace VideoOS.Event.Server.Event
{
    /// <summary>
    /// Event id lookups kept in separate dictionaries for all events, recorder events and web
    /// service events.
    /// </summary>
    public interface IEventIdList
    {
        /// <summary>
        /// The dictionary of Event Ids
        /// </summary>
        Dictionary<Guid,string> EventIds { get; }
        /// <summary>
        /// The dictionary of Event Ids for the recoder
        /// </summary>
        Dictionary<Guid,string> RecorderEventIds { get; }
        /// <summary>
        /// The dictionary containing the eventids for the system. Is dynamically updated.
        /// </summary>
        Dictionary<Guid,string> WebServiceEventIds { get; }
        /// <summary>
        /// At what time the last event list update was made from the recorder.
        /// </summary>
        DateTime LastEventIdsUpdate { get; }
        /// <summary>
        /// build the event ids from a configuration.
        /// </summary>
        void BuildEventIds(ISystemEventTypesProvider config);
    }

}
