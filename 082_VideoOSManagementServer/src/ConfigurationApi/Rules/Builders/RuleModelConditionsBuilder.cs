/*
 * Rebuilds the start conditions from a rule item. Build calls Add once per condition type, and Add
 * keeps a condition only when its tick property reads "true". The parameters for each condition
 * are read from their own properties before Add decides. The result maps each ticked ConditionType
 * to a ConditionModel whose parameters are keyed by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Utilities.Validation;
using P = VideoOS.Management.Server.ConfigurationApi.Rules.Constants.Properties;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Builders;

/// <summary>
/// Reads the start conditions back from the properties that ConfigurationItemConditionsBuilder writes:
/// a ticked condition property gives the condition, its ".xxx" properties give its parameters (the
/// parameter names ConditionXmlBuilder writes).
/// </summary>
internal class RuleModelConditionsBuilder : RuleModelBuilderBase, IRuleModelConditionsBuilder
{
    public IDictionary<ConditionType, ConditionModel> Build(ConfigurationItem item)
    {
        item.NullCheck();

        var conditions = new Dictionary<ConditionType, ConditionModel>();
        // Arguments are evaluated before each Add call, so parameter properties are read even for
        // conditions that are not ticked.
        Add(conditions, item, P.Always, ConditionType.Always);
        Add(conditions, item, P.WithinTimeProfile, ConditionType.WithinTimeProfile,
            Parameter("WithinTimeProfile", GetTimeProfileId(item, P.WithinTimeProfileParameterPropertyKey)));
        Add(conditions, item, P.OutsideTimeProfile, ConditionType.OutsideTimeProfile,
            Parameter("OutsideTimeProfile", GetTimeProfileId(item, P.OutsideTimeProfileParameterPropertyKey)));
        Add(conditions, item, P.TimeBetween, ConditionType.TimeBetween,
            Parameter("StartTime", GetValue(item, P.TimeBetweenStartParameterPropertyKey)),
            Parameter("EndTime", GetValue(item, P.TimeBetweenStopParameterPropertyKey)));
        // GetValue never returns null, so this Split is safe on a missing property and gives an
        // empty array.
        Add(conditions, item, P.DaysOfWeek, ConditionType.DaysOfWeek,
            new RuleParameter { Name = "DayOfWeekIsOneOf", Values = GetValue(item, P.DaysOfWeekParameterPropertyKey).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray() });
        Add(conditions, item, P.WithinWindow, ConditionType.WithinWindow,
            Parameter("EventIsWithinWindow", GetValue(item, P.WithinWindowParameterPropertyKey)));
        Add(conditions, item, P.FailoverActive, ConditionType.FailoverActive);
        Add(conditions, item, P.FailoverInactive, ConditionType.FailoverInactive);
        return conditions;
    }

    private static void Add(IDictionary<ConditionType, ConditionModel> conditions, ConfigurationItem item, string tickProperty, ConditionType conditionType, params RuleParameter[] parameters)
    {
        // The comparison with bool.TrueString ignores case, so "true" and "TRUE" tick a condition,
        // while "1", "yes" or a missing property leave it out.
        if (!item.TryGetPropertyValue(tickProperty, out string value) || !string.Equals(value, bool.TrueString, StringComparison.OrdinalIgnoreCase))
            return;

        // A ticked condition replaces any earlier entry of its type. ToDictionary throws on two
        // parameters with the same name; each call in Build passes distinct names, and a call with
        // no parameters gives an empty dictionary.
        conditions[conditionType] = new ConditionModel
        {
            ConditionType = conditionType,
            Parameters = parameters.ToDictionary(p => p.Name)
        };
    }

    private static RuleParameter Parameter(string name, string value)
    {
        return new RuleParameter { Name = name, Value = value };
    }

    private static string GetValue(ConfigurationItem item, string propertyName)
    {
        // Missing properties and null values both become the empty string.
        return item.TryGetPropertyValue(propertyName, out string value) && value != null ? value : string.Empty;
    }

    /// <summary>
    /// The time profile's id from its path (TimeProfile[id]); empty when none is selected.
    /// </summary>
    private static string GetTimeProfileId(ConfigurationItem item, string propertyName)
    {
        // Only the first path counts; with none, the result is the empty string.
        return ExtractPaths(GetValue(item, propertyName)).FirstOrDefault()?.Id ?? string.Empty;
    }
}
