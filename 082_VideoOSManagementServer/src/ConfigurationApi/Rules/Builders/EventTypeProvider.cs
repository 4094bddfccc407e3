/*
 * Builds the list of event types for one event group as a map from event type id string to display
 * name. A per-instance table links each group type to a filter object, which supplies three
 * things: the generator types to query, the id generator string to pass to the event type proxy,
 * and a predicate over the returned event types. GetEventTypes looks up the filter, calls the
 * proxy once, keeps the matching results and reads each display name from its XML definition.
 * Group types missing from the table throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.Server.BusinessObjects.EventTypes;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Rules.Interfaces;
namespace VideoOS.Management.Server.ConfigurationApi.Rules.Builders;

internal class EventTypeProvider
{
    private readonly IEventTypeProxy _eventTypeProxy;
    /// <summary>
    /// Several groups share a generator type and are told apart only by their Filter override:
    /// "SystemDashboard" serves four groups and "External" serves three. Plain BaseEventTypeFilter
    /// entries keep every result and pass a null id generator, because nothing sets _idGenerator
    /// for them.
    /// </summary>
    private readonly Dictionary<EventGroupType, BaseEventTypeFilter> _eventTypeFilters = new()
    {
        { EventGroupType.DeviceConfigurable, new BaseEventTypeFilter(new[] { "DriverDevice" }) },
        { EventGroupType.DevicePredefined, new BaseEventTypeFilter(new[] { "Device", "RecorderPlugin" }) },
        { EventGroupType.AccessControlEvent, new AccessControlEventTypeFilter(new[] { "DRARIVEL" }, EventGroupType.AccessControlEvent) },
        { EventGroupType.AccessControlCategory, new AccessControlEventTypeFilter(new[] { "DRARIVEL" }, EventGroupType.AccessControlCategory) },
        { EventGroupType.AnalyticsEvent, new BaseEventTypeFilter(new[] { "DRARIVELDevice" }) },
        { EventGroupType.HardwarePredefined, new BaseEventTypeFilter(new[] { "Hardware" }) },
        { EventGroupType.HardwareConfigurable, new BaseEventTypeFilter(new[] { "DriverHardware" }) },
        { EventGroupType.RecordingServers, new BaseEventTypeFilter(new[] { "Recorder" }) },
        { EventGroupType.Other, new BaseEventTypeFilter(new[] { "Server" }) },
        { EventGroupType.SystemDashboardServer, new SystemDashboardEventTypeFilter(SystemDashboardEventGeneratorSubtypeName.Server) },
        { EventGroupType.SystemDashboardStorage, new SystemDashboardEventTypeFilter(SystemDashboardEventGeneratorSubtypeName.Storage) },
        { EventGroupType.SystemDashboardCamera, new SystemDashboardEventTypeFilter(SystemDashboardEventGeneratorSubtypeName.Device) },
        { EventGroupType.SystemDashboardDisk, new SystemDashboardEventTypeFilter(SystemDashboardEventGeneratorSubtypeName.Disk) },
        { EventGroupType.PredefinedEvents, new ExternalEventTypeFilter(EventGeneratorSubtypeName.System) },
        { EventGroupType.UserDefinedEvents, new ExternalEventTypeFilter(EventGeneratorSubtypeName.UserDefined) },
        { EventGroupType.GenericEvents, new ExternalEventTypeFilter(EventGeneratorSubtypeName.Generic) },
        { EventGroupType.None, new BaseEventTypeFilter(Array.Empty<string>()) }
    };

    public EventTypeProvider(IEventTypeProxy eventTypeProxy)
    {
        _eventTypeProxy = eventTypeProxy;
        // The plugin entry is added here rather than in the initializer because its filter needs
        // the injected proxy. The field initializer has already run at this point.
        _eventTypeFilters.Add(EventGroupType.PluginEvent, new PluginEventTypeFilter(eventTypeProxy));
    }

    public Dictionary<string, string> GetEventTypes(IGeminiRequestContext requestContext, EventGroupType eventGroupType, Guid eventGroupId)
    {
        // Covers any enum value absent from the table, including values added to EventGroupType
        // later.
        if (!_eventTypeFilters.TryGetValue(eventGroupType, out var eventTypeFilter))
        {
            throw new NotSupportedException(eventGroupType.ToString());
        }

        // Only the None group has no generator types, so it returns an empty map without calling
        // the proxy.
        if (!eventTypeFilter.GeneratorTypes.Any())
        {
            return new Dictionary<string, string>();
        }

        // Filtering happens after the proxy returns. For example, AccessControlCategory fetches
        // every "DRARIVEL" type with the AccessControl id generator and keeps only those whose
        // definition reads as a category. ToDictionary throws ArgumentException if two results
        // share an IDEventType.
        return _eventTypeProxy
            .GetEventTypes(requestContext, eventTypeFilter.GeneratorTypes.ToArray(), eventTypeFilter.GetIdGenerator(requestContext, eventGroupId), eventGroupId)
            .Where(et => eventTypeFilter.Filter(et))
            .ToDictionary(et => et.IDEventType.ToString(),
                et => GetEventTypeDisplayName(et.Definition));
    }

    /// <summary>
    /// Returns the inner text of the DisplayName child of the EventType root. LoadXml throws
    /// XmlException when the definition is not well-formed XML.
    /// </summary>
    private static string GetEventTypeDisplayName(string xmlDefinition)
    {
        var xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(xmlDefinition);
        var root = xmlDoc.SelectSingleNode("EventType");
        return root.SelectSingleNode("DisplayName").InnerText;
    }
}

/// <summary>
/// Both access control groups query the same DRARIVEL generator type and are told apart only by the
/// group type read from each definition.
/// </summary>
internal class AccessControlEventTypeFilter : BaseEventTypeFilter
{
    /// <summary>
    /// This is the group that a definition must report for Filter to keep it.
    /// </summary>
    private EventGroupType _eventGroupType;

    public AccessControlEventTypeFilter(IEnumerable<string> generatorTypes, EventGroupType eventGroupType) : base(generatorTypes)
    {
        _eventGroupType = eventGroupType;
        // Both access control filters pass the AccessControl source guid, in string form, as the
        // id generator.
        _idGenerator = SourceGuid.AccessControl.ToString();
    }

    public override bool Filter(EventTypeInfo eventTypeInfo)
    {
        // The group is parsed from the definition XML on each call, once for every returned event
        // type.
        var eventGroupType = EventTypeProxy.GetDrarivelEventGroupTypeFromDefinition(eventTypeInfo.Definition);
        return eventGroupType == _eventGroupType;
    }
}

internal class BaseEventTypeFilter
{
    /// <summary>
    /// This stays null unless a subclass constructor assigns it.
    /// </summary>
    protected string _idGenerator;

    public IEnumerable<string> GeneratorTypes { get; }

    public BaseEventTypeFilter(IEnumerable<string> generatorTypes)
    {
        GeneratorTypes = generatorTypes;
    }

    /// <summary>
    /// By default every event type returned by the proxy is kept.
    /// </summary>
    public virtual bool Filter(EventTypeInfo eventTypeInfo)
    {
        return true;
    }

    /// <summary>
    /// The default returns the same fixed value for every request and group id.
    /// </summary>
    public virtual string GetIdGenerator(IGeminiRequestContext requestContext, Guid eventGroupId)
    {
        return _idGenerator;
    }
}

internal class ExternalEventTypeFilter : BaseEventTypeFilter
{
    private string _generatorSubType;

    /// <summary>
    /// All external groups query "External" and are split by generator subtype (System, UserDefined
    /// or Generic).
    /// </summary>
    public ExternalEventTypeFilter(string generatorSubType) : base(new[] { "External" })
    {
        _generatorSubType = generatorSubType;
    }

    public override bool Filter(EventTypeInfo eventTypeInfo)
    {
        // The comparison is an ordinal, case-sensitive string equality.
        return eventTypeInfo.GeneratorSubType == _generatorSubType;
    }
}

internal class PluginEventTypeFilter : BaseEventTypeFilter
{
    private IEventTypeProxy _eventTypeProxy;

    /// <summary>
    /// This filter queries both generator types and keeps every result; only the id generator
    /// varies, depending on the group.
    /// </summary>
    public PluginEventTypeFilter(IEventTypeProxy eventTypeProxy) : base(new[] { "DRARIVEL", "DRARIVELDevice" })
    {
        _eventTypeProxy = eventTypeProxy;
    }

    public override string GetIdGenerator(IGeminiRequestContext requestContext, Guid eventGroupId)
    {
        // The id generator is resolved through the proxy for each request from the event group id,
        // instead of being read from the field.
        return _eventTypeProxy.GetPluginEventTypeIdGenerator(requestContext, eventGroupId).ToString();
    }
}

internal class SystemDashboardEventTypeFilter : BaseEventTypeFilter
{
    private string _generatorSubType;

    /// <summary>
    /// The subtype selects which dashboard group (Server, Storage, Device or Disk) this instance
    /// serves.
    /// </summary>
    public SystemDashboardEventTypeFilter(string generatorSubType) : base(new[] { "SystemDashboard" })
    {
        _generatorSubType = generatorSubType;
    }

    public override bool Filter(EventTypeInfo eventTypeInfo)
    {
        return eventTypeInfo.GeneratorSubType == _generatorSubType;
    }
}
