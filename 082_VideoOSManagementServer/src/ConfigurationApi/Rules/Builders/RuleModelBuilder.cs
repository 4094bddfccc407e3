/*
 * Turns a stored rule item back into a RuleModel. Build reads the rule's id, name, description and
 * enabled flag, then assembles a start part and a stop part with BuildRulePart. Each part gets its
 * actions from a RuleModelActionsBuilder that this class creates from the injected proxies. By its
 * trigger type, each part then gets an event from BuildEvent, a delay, or a recurring schedule
 * from BuildRecurringTime. Only the start part receives conditions, from the injected conditions
 * builder, and small static helpers read single properties and turn times of day into seconds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Utilities.Validation;
using P = VideoOS.Management.Server.ConfigurationApi.Rules.Constants.Properties;
using SubdayType = VideoOS.Rules.Interfaces.ScheduleTypes.SubdayType;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Builders;

/// <summary>
/// Reads a rule back from the properties that ConfigurationItemBuilder writes: id, name,
/// description and enabled state, the start and stop rule types (event, timer or schedule), the
/// start conditions and the start and stop actions.
/// </summary>
internal class RuleModelBuilder : RuleModelBuilderBase, IRuleModelBuilder
{
    private readonly IRuleModelConditionsBuilder _conditionsBuilder;
    private readonly IServerInformationProxy _serverInformationProxy;
    private readonly IRuleModelActionsBuilder _actionsBuilder;

    /// <summary>
    /// Only the conditions builder and the server information proxy go through NullCheck here. The
    /// other five proxies go straight into the actions builder created below, so this class owns
    /// that builder rather than receiving it.
    /// </summary>
    public RuleModelBuilder(IRuleModelConditionsBuilder conditionsBuilder,
        IServerInformationProxy serverInformationProxy,
        IMIPActionProxy drarivelActionProxy,
        IMIPKindProxy drarivelKindProxy,
        IRecorderPluginProxy recorderPluginProxy,
        ISiteProxy siteProxy,
        IGeminiApplicationCoreProxy geminiApplicationCoreProxy)
    {
        conditionsBuilder.NullCheck();
        serverInformationProxy.NullCheck();
        _conditionsBuilder = conditionsBuilder;
        _serverInformationProxy = serverInformationProxy;
        _actionsBuilder = new RuleModelActionsBuilder(drarivelActionProxy, drarivelKindProxy, recorderPluginProxy, siteProxy, geminiApplicationCoreProxy);
    }

    public RuleModel Build(IGeminiRequestContext requestContext, ConfigurationItem item)
    {
        item.NullCheck();

        // The results of these Try calls are not checked, so a missing property leaves whatever
        // the out value holds on failure in the model.
        item.TryGetPropertyValue(P.Id, out Guid id);
        item.TryGetProperty(P.Name, out string name);
        item.TryGetProperty(GeneralPropertyDefinitions.DescriptionPropertyKey, out string description);

        // Start is built before stop, and only the start part is given conditions; the stop part
        // keeps the empty dictionary that BuildRulePart creates.
        var ruleStart = BuildRulePart(requestContext, item, true);
        ruleStart.Conditions = _conditionsBuilder.Build(item);
        var ruleStop = BuildRulePart(requestContext, item, false);

        // A missing enable property reads as disabled.
        return new RuleModel
        {
            Id = id,
            Name = name,
            Description = description,
            Enabled = item.EnableProperty?.Enabled ?? false,
            RuleStart = ruleStart,
            RuleStop = ruleStop
        };
    }

    private RulePartModel BuildRulePart(IGeminiRequestContext requestContext, ConfigurationItem item, bool isStart)
    {
        // The switch below fills only the member that this trigger type needs; any other trigger
        // leaves EventModel, Delay and RecurringTime at their defaults.
        item.TryGetPropertyValue(isStart ? P.StartRuleType : P.StopRuleType, out TriggerType triggerType);
        // Actions are built for every part whatever its trigger, and the actions builder gets the
        // part both as the text "Start" or "Stop" and as the flag.
        var rulePart = new RulePartModel
        {
            IsStart = isStart,
            TriggerType = triggerType,
            Conditions = new Dictionary<ConditionType, ConditionModel>(),
            Actions = _actionsBuilder.Build(requestContext, item, isStart ? "Start" : "Stop", isStart)
        };

        switch (triggerType)
        {
            case TriggerType.Event:
                rulePart.EventModel = BuildEvent(requestContext, item, isStart);
                break;
            case TriggerType.Timer:
                // The start part and the stop part both read their delay from
                // DelayedStopTriggerTime.
                item.TryGetPropertyValue(P.DelayedStopTriggerTime, out int delay);
                rulePart.Delay = delay;
                break;
            case TriggerType.RecurringTime:
                rulePart.RecurringTime = BuildRecurringTime(item);
                break;
        }

        return rulePart;
    }

    private EventModel BuildEvent(IGeminiRequestContext requestContext, ConfigurationItem item, bool isStart)
    {
        item.TryGetPropertyValue(isStart ? P.StartEventType : P.StopEventType, out Guid eventType);
        item.TryGetProperty(isStart ? P.StartEventGroup : P.StopEventGroup, out string group);
        // Sources are one string of item paths that ExtractPaths turns into paths, and new
        // Guid(path.Id) throws FormatException for an id that is not a Guid. Server information is
        // fetched once per System path, when ToArray runs the Select.
        item.TryGetProperty(isStart ? P.StartEventSources : P.StopEventSources, out string sources);

        var eventModel = new EventModel { EventType = eventType };
        // A plug-in's event group is written as its id, the other groups by name.
        if (Guid.TryParse(group, out Guid pluginEventGroupId))
        {
            eventModel.EventGroupType = EventGroupType.PluginEvent;
            eventModel.PluginEventGroupId = pluginEventGroupId;
        }
        else
        {
            // Any group that is not a Guid goes through Enum.TryParse, which is case-sensitive
            // here and also accepts numeric text; a null, empty or unknown name falls back to
            // EventGroupType.None.
            eventModel.EventGroupType = Enum.TryParse(group, out EventGroupType groupType) ? groupType : EventGroupType.None;
        }

        // The System path stands for the management server itself.
        eventModel.EventSources = ExtractPaths(sources).Select(path => new EventSource
        {
            Id = path.ItemType == ConfigurationItemPath.ItemTypes.System
                ? new Guid(_serverInformationProxy.GetServerInformation(requestContext).Id)
                : new Guid(path.Id),
            ItemType = path.ItemType,
            IsGroup = IsGroup(path.ItemType)
        }).ToArray();
        return eventModel;
    }

    private static RecurringTimeModel BuildRecurringTime(ConfigurationItem item)
    {
        // The model is filled in place through its Frequency and SubDay members, so the
        // constructor must already have created both.
        var recurringTime = new RecurringTimeModel();
        var frequency = recurringTime.Frequency;
        item.TryGetPropertyValue(P.Frequency.Type, out FrequencyType frequencyType);
        frequency.FrequencyType = frequencyType;
        // Only the four frequency types below set a frequency and parameters.
        switch (frequencyType)
        {
            case FrequencyType.Daily:
                frequency.Frequency = GetInt(item, P.Frequency.Daily.Every);
                break;
            case FrequencyType.Weekly:
                frequency.Frequency = GetInt(item, P.Frequency.Weekly.Every);
                item.TryGetProperty(P.Frequency.Weekly.Days, out string days);
                // Days are split on ';' with empty entries dropped and each entry trimmed, so "a;
                // b;;c" gives [a, b, c]; a missing property gives an empty array.
                frequency.Parameters.Add("DayOfWeekIsOneOf", new RuleParameter { Name = "DayOfWeekIsOneOf", Values = (days ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray() });
                break;
            case FrequencyType.Monthly:
                frequency.Frequency = GetInt(item, P.Frequency.Monthly.Every);
                // Monthly parameters keep the raw property text, and nothing here parses or checks
                // it.
                AddParameter(frequency, "AbsoluteDay", item, P.Frequency.Monthly.Day);
                break;
            case FrequencyType.MonthlyRelative:
                frequency.Frequency = GetInt(item, P.Frequency.MonthlyRelative.Every);
                AddParameter(frequency, "Offset", item, P.Frequency.MonthlyRelative.Offset);
                AddParameter(frequency, "RelativeDay", item, P.Frequency.MonthlyRelative.Day);
                break;
        }

        var subDay = recurringTime.SubDay;
        item.TryGetPropertyValue(P.DailyFrequency.Type, out SubdayType subDayType);
        subDay.SubDayType = subDayType;
        switch (subDayType)
        {
            case SubdayType.Once:
                subDay.StartTimeOfDay = GetSeconds(item, P.DailyFrequency.Once.StartTime);
                break;
            // Example: Every = 2 gives TimeSpan.FromHours(2).TotalSeconds = 7200, and the int cast
            // is exact for whole hours.
            case SubdayType.Recurring:
                // The item gives the recurrence in hours, the schedule in seconds.
                subDay.Frequency = (int)TimeSpan.FromHours(GetInt(item, P.DailyFrequency.Recurring.Every)).TotalSeconds;
                subDay.StartTimeOfDay = GetSeconds(item, P.DailyFrequency.Recurring.StartTime);
                subDay.EndTimeOfDay = GetSeconds(item, P.DailyFrequency.Recurring.EndTime);
                break;
        }

        return recurringTime;
    }

    private static void AddParameter(FrequencyModel frequency, string name, ConfigurationItem item, string propertyName)
    {
        item.TryGetProperty(propertyName, out string value);
        // Parameters.Add throws on a key that is already present, and BuildRecurringTime adds each
        // name only once per frequency.
        frequency.Parameters.Add(name, new RuleParameter { Name = name, Value = value });
    }

    private static int GetInt(ConfigurationItem item, string propertyName)
    {
        item.TryGetPropertyValue(propertyName, out int value);
        return value;
    }

    /// <summary>
    /// A time of day (hh:mm:ss) as seconds from midnight.
    /// </summary>
    private static int GetSeconds(ConfigurationItem item, string propertyName)
    {
        item.TryGetProperty(propertyName, out string value);
        // The time is parsed with the invariant culture, so "08:30:00" gives 30600. Unparsable
        // text and a missing property give 0, the same as midnight.
        return TimeSpan.TryParse(value, CultureInfo.InvariantCulture, out TimeSpan time) ? (int)time.TotalSeconds : 0;
    }
}
