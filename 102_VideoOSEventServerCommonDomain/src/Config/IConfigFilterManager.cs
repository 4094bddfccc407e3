using System.Collections.Generic;
using VideoOS.EventServer.Common.Domain.RestResources;

namespace VideoOS.EventServer.Common.Domain.Config
{
    /// <summary>
    /// Interface defining event type and event type group lookup methods.
    /// </summary>
    public interface IConfigFilterManager : Configuration.IConfigFilterMessageManager
    {
        /// <summary>
        /// Method to lookup the EventTypeGroup from the EventType
        /// </summary>
        /// <param name="eventTypeId">e.g. "VideoOS.RemoteClient.Event.StorageBelowLimit"</param>
        /// <returns>GUID for the EventTypeGroup that contains the EventType</returns>
        System.Guid LookupGroupId(System.Guid eventTypeId);

        /// <summary>
        /// Method to get all eventTypeGroups
        /// </summary>
        /// <param name="cultureStr">e.g. "en-us"</param>
        EventTypeGroup[] GetEventTypeGroups(string cultureStr);

        /// <summary>
        /// Method to get all eventTypes
        /// </summary>
        /// <param name="cultureStr">e.g. "en-us"</param>
         EventType[] GetEventTypes(string cultureStr);

        /// <summary>
        /// This Property is a Dictionary of eventTypeGroup GUIDs with a collection of child eventType GUIDs
        /// e.g. Analytics, TamperDetectionds,VMDs unit avaialm ManualUserEvents,NativeUserEvents
        /// </summary>
        Dictionary<System.Guid, System.Guid> AllEventTypeGroups { get; }

        /// <summary>
        /// Get a specific EventType.
        /// </summary>
        /// <param name="eventId">Guid</param>
        /// <returns>event type</returns>
        EventType GetEventType(System.Guid eventId);

        /// <summary>
        /// If plugin is added or modified reload the configuration for the plugin LIVE
        /// </summary>
        /// <param name="pluginId">Guid</param>
        /// <param name="itemKind">Guid</param>
        void ReloadPluginEventTypes(System.Guid pluginId, System.Guid itemKind);

    }
}
