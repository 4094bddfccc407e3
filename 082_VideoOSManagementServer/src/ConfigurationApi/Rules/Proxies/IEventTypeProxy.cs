/*
 * Resolves facts about an event type from its Guid: the type itself, its event group type, its
 * source data and source item types, and the plugin event group it belongs to. It also lists event
 * types for a set of generator types, an id generator and a group id, returns all event groups as
 * a string-to-string map, and gives the id generator Guid of a plugin event group.
 * GetHandlerEventGroupType takes both an EventGroupType and an event type Guid.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Server.BusinessObjects.EventTypes;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    interface IEventTypeProxy
    {
        EventTypeInfo GetEventType(IGeminiRequestContext requestContext, Guid eventTypeId);
        IEnumerable<EventTypeInfo> GetEventTypes(IGeminiRequestContext requestContext, string[] generatorTypes,
            string idGenerator, Guid eventGroupId);
        EventGroupType GetEventGroupType(IGeminiRequestContext requestContext, Guid eventType);
        EventSourceData[] GetEventSourceData(IGeminiRequestContext requestContext, Guid eventType);
        string[] GetEventSourceItemTypes(IGeminiRequestContext requestContext, Guid eventType);
        Dictionary<string, string> GetEventGroups(IGeminiRequestContext requestContext);
        Guid GetPluginEventTypeIdGenerator(IGeminiRequestContext requestContext, Guid eventGroupId);
        Guid GetPluginEventGroupId(IGeminiRequestContext requestContext, Guid eventType);
        EventGroupType GetHandlerEventGroupType(IGeminiRequestContext requestContext, EventGroupType eventGroupType,
            Guid eventType);
    }
}
