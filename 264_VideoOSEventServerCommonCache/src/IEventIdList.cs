extern alias Integration;
using System.Collections.Generic;

namespace VideoOS.EventServer.Common.Cache
{
    /// <summary>
    /// Contains Event IDs for Events from the building module of the MeltaLio framework.<br />
    /// The list can be refreshed by calling BuildEventIds.
    /// </summary>
    public interface IEventIdList
    {
        /// <summary>
        /// Event Ids for all Events. Event Ids are the same as the GUID part of the FQID for the ServerCommandDefinition. 
        /// The Event Id is the key and the EventMessage is the Value. The Value contains NO prefix string if any exists.
        /// </summary>
        Dictionary<System.Guid, string> EventIds { get; }

        /// <summary>
        /// Event Ids for Recorder Events that does not have an Event object connected to Items. These must be sent in an XEvent message.
        /// </summary>
        Dictionary<System.Guid, string> RecorderEventIds { get; }

        /// <summary>
        /// Event IDs for Web Service Events that does not have an Event object connected to Items. These must be sent in an XEvent message.
        /// </summary>
        Dictionary<System.Guid, string> WebServiceEventIds { get; }

        /// <summary>
        /// LastEventIdsUpdate returns the DateTime in UTC when event ids were last updated 
        /// </summary>
        System.DateTime LastEventIdsUpdate { get; }

        /// <summary>
        /// Build Event Ids list<br />
        /// Event Ids are the same as the GUID part of the FQID for the ServerCommandDefinition.
        /// </summary>
        void BuildEventIds(Integration::VideoOS.Shared.ServerAPI.ISystemEventTypesProvider config);
    }
}
