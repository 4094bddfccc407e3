/*
 * Gives the Configuration API the alarm definitions and the event server data they refer to: alarm
 * data settings, event type groups, culture-specific event types and maps keyed by string.
 * Definitions are listed, read by Guid, created from a name, saved and deleted.
 * FireConfigurationChanged announces a change to an item by its type, id, action and display name.
 */
using System.Collections.Generic;
using System.Globalization;
using VideoOS.EventServer.Communication.Configuration;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal interface IAlarmDefinitionModel
    {
        /// <summary>
        /// Call this before any member that depends on the DRARIVEL factory.
        /// </summary>
        void CheckAndInitializeDRARIVELFactory(IGeminiRequestContext requestContext);
        AlarmDataSettings GetAlarmDataSettings(IGeminiRequestContext requestContext);
        List<EventTypeGroup> GetEventTypeGroups(IGeminiRequestContext requestContext);
        /// <summary>
        /// Takes a CultureInfo, so the event types returned can differ with the caller's culture.
        /// </summary>
        List<EventType> GetEventTypes(IGeminiRequestContext requestContext, CultureInfo culture);
        Dictionary<string, MapUpdateData> GetMapList(IGeminiRequestContext requestContext);
        AlarmDefinition[] GetAlarmDefinitions(IGeminiRequestContext requestContext);
        AlarmDefinition GetAlarmDefinition(IGeminiRequestContext requestContext, System.Guid guid);
        AlarmDefinition CreateAlarmDefinition(IGeminiRequestContext requestContext, string name);
        void SaveAlarmDefinition(IGeminiRequestContext requestContext, AlarmDefinition alarmDefinition);
        /// <summary>
        /// Reports success as a bool rather than returning the removed definition.
        /// </summary>
        bool DeleteAlarmDefinition(IGeminiRequestContext requestContext, System.Guid guid);
        void FireConfigurationChanged(IGeminiRequestContext requestContext, string itemType, string id, EventAction action,
            string objectDisplayName);
    }
}
