/*
 * Reads a Schedule element into the RecurringTime of a RulePartModel in two steps: a frequency
 * that says on which days the rule fires, and a sub-day part that says at what times within those
 * days. Each step checks the element name, parses its type attribute into an enum and dispatches
 * on it to a parser that reads the first child element's attributes. Frequency parsers create a
 * fresh RecurringTimeModel and add named RuleParameters for weekday or monthly day choices;
 * sub-day parsers fill in that same model. Any missing element, wrong name or unparsable attribute
 * makes the whole parse return false.
 */
using System;
using System.Xml;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Rules.Interfaces;
using SubdayType = VideoOS.Rules.Interfaces.ScheduleTypes.SubdayType;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Builders
{
    internal class ScheduleParser
    {
        /// <summary>
        /// Schedule, frequency and sub-day elements are found as first descendants by tag name, so
        /// they need not be direct children.
        /// </summary>
        public static bool TryParse(XmlNode ruleTypeNode, RulePartModel theRule)
        {
            var schedule = ruleTypeNode.GetNodeByTagName("Schedule");
            if (schedule == null)
            {
                return false;
            }

            var frequency = schedule.GetNodeByTagName(ScheduleXmlConstants.FrequencyElementName);
            if (frequency == null)
            {
                return false;
            }

            var subDay = schedule.GetNodeByTagName(ScheduleXmlConstants.SubDayElementName);
            if (subDay == null)
            {
                return false;
            }

            // Frequency must run first: it creates theRule.RecurringTime, which the sub-day
            // parsers write into without creating it.
            return TryParseFrequency(frequency, theRule) && TryParseSubDay(subDay, theRule);
        }

        private static bool TryParseFrequency(XmlNode node, RulePartModel theRule)
        {
            // The frequency node must carry the expected name and at least one child; the type
            // attribute is capitalised before parsing, so type="weekly" is passed on as "Weekly".
            if (!node.IsValid(ScheduleXmlConstants.FrequencyElementName, true) || !node.HasAttribute("type", out FrequencyType type, true) || type == FrequencyType.None)
            {
                return false;
            }

            // Only the first child is examined; the per-type parser checks that its name matches
            // the chosen type.
            var childNode = node.FirstChild;

            switch (type)
            {
                case FrequencyType.Daily:
                    return TryParseFrequencyDaily(childNode, theRule);
                case FrequencyType.Weekly:
                    return TryParseFrequencyWeekly(childNode, theRule);
                case FrequencyType.Monthly:
                    return TryParseFrequencyMonthly(childNode, theRule);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Daily needs only an integer every attribute, stored as the frequency.
        /// </summary>
        private static bool TryParseFrequencyDaily(XmlNode node, RulePartModel theRule)
        {
            if (!node.IsValid(ScheduleXmlConstants.DailyElementName) || !node.HasAttribute(ScheduleXmlConstants.EveryAttributeName, out int frequency))
            {
                return false;
            }

            theRule.RecurringTime = new RecurringTimeModel();
            theRule.RecurringTime.Frequency.FrequencyType = FrequencyType.Daily;
            theRule.RecurringTime.Frequency.Frequency = frequency;

            return true;
        }

        private static bool TryParseFrequencyWeekly(XmlNode node, RulePartModel theRule)
        {
            if (!node.IsValid(ScheduleXmlConstants.WeeklyElementName) || !node.HasAttribute(ScheduleXmlConstants.EveryAttributeName, out int frequency))
            {
                return false;
            }

            // Day names collected here are DayOfWeek names, Sunday to Saturday, kept in that
            // order.
            var newList = new System.Collections.Generic.List<string>();

            foreach (var day in Enum.GetValues(typeof(DayOfWeek)))
            {
                // Each day is looked up by its lower-case name with the value capitalised before
                // parsing, so monday="true" adds "Monday"; a missing or unparsable attribute skips
                // the day.
                if (node.HasAttribute(day.ToString().ToLowerInvariant(), out bool shouldAdd, true) && shouldAdd)
                {
                    newList.Add(day.ToString());
                }
            }

            // A weekly schedule with no selected day is rejected.
            if (newList.Count == 0)
            {
                return false;
            }

            theRule.RecurringTime = new RecurringTimeModel();
            theRule.RecurringTime.Frequency.FrequencyType = FrequencyType.Weekly;
            theRule.RecurringTime.Frequency.Frequency = frequency;
            theRule.RecurringTime.Frequency.Parameters.Add("DayOfWeekIsOneOf", new RuleParameter { Name = "DayOfWeekIsOneOf", Values = newList.ToArray() });

            return true;
        }

        private static bool TryParseFrequencyMonthly(XmlNode node, RulePartModel theRule)
        {
            // Unlike daily and weekly, the monthly node must also have a child, which holds the
            // day choice.
            if (!node.IsValid(ScheduleXmlConstants.MonthlyElementName, true) || !node.HasAttribute(ScheduleXmlConstants.TypeAttributeName, out string type) || !node.HasAttribute(ScheduleXmlConstants.EveryAttributeName, out int frequency))
            {
                return false;
            }

            var childNode = node.FirstChild;

            // The type attribute must equal one of the two child element names exactly, with
            // ordinal case-sensitive comparison; any other value fails.
            if (type.Equals(ScheduleXmlConstants.AbsoluteDayElementName))
            {
                return TryParseFrequencyMonthlyAbsolute(childNode, theRule, frequency);
            }

            return type.Equals(ScheduleXmlConstants.RelativeDayElementName) && TryParseFrequencyMonthlyRelative(childNode, theRule, frequency);
        }

        /// <summary>
        /// The day is kept as raw text in the AbsoluteDay parameter; no range check is made here.
        /// </summary>
        private static bool TryParseFrequencyMonthlyAbsolute(XmlNode node, RulePartModel theRule, int frequency)
        {
            if (!node.IsValid(ScheduleXmlConstants.AbsoluteDayElementName) || !node.HasAttribute(ScheduleXmlConstants.DayAttributeName, out string day))
            {
                return false;
            }

            theRule.RecurringTime = new RecurringTimeModel();
            theRule.RecurringTime.Frequency.FrequencyType = FrequencyType.Monthly;
            theRule.RecurringTime.Frequency.Frequency = frequency;
            theRule.RecurringTime.Frequency.Parameters.Add("AbsoluteDay", new RuleParameter { Name = "AbsoluteDay", Value = day });

            return true;
        }

        /// <summary>
        /// Relative months store FrequencyType.MonthlyRelative rather than Monthly, with offset and
        /// day kept as raw text parameters.
        /// </summary>
        private static bool TryParseFrequencyMonthlyRelative(XmlNode node, RulePartModel theRule, int frequency)
        {
            if (!node.IsValid(ScheduleXmlConstants.RelativeDayElementName) || !node.HasAttribute(ScheduleXmlConstants.OffsetAttributeName, out string offset) || !node.HasAttribute(ScheduleXmlConstants.DayAttributeName, out string day))
            {
                return false;
            }

            theRule.RecurringTime = new RecurringTimeModel();
            theRule.RecurringTime.Frequency.FrequencyType = FrequencyType.MonthlyRelative;
            theRule.RecurringTime.Frequency.Frequency = frequency;
            theRule.RecurringTime.Frequency.Parameters.Add("Offset", new RuleParameter { Name = "Offset", Value = offset });
            theRule.RecurringTime.Frequency.Parameters.Add("RelativeDay", new RuleParameter { Name = "RelativeDay", Value = day });

            return true;
        }

        private static bool TryParseSubDay(XmlNode node, RulePartModel theRule)
        {
            // Unlike the frequency type, the sub-day type attribute is parsed without
            // capitalising, so its text must already match a spelling the converter accepts.
            if (!node.IsValid(ScheduleXmlConstants.SubDayElementName, true) || !node.HasAttribute("type", out SubdayType type))
            {
                return false;
            }

            var childNode = node.FirstChild;

            switch (type)
            {
                // Undefined parses successfully but is not a usable schedule, so it is rejected
                // like unknown values.
                case SubdayType.Undefined:
                    return false;
                case SubdayType.Once:
                    return TryParseSubDayTypeOnce(childNode, theRule);
                case SubdayType.Recurring:
                    return TryParseSubDayTypeRecurring(childNode, theRule);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Stores the timeOfDay integer as StartTimeOfDay and leaves the sub-day end time and
        /// frequency as the new model set them.
        /// </summary>
        private static bool TryParseSubDayTypeOnce(XmlNode node, RulePartModel theRule)
        {
            if (!node.IsValid(ScheduleXmlConstants.OnceElementName) || !node.HasAttribute(ScheduleXmlConstants.TimeOfDayAttributeName, out int timeOfDay))
            {
                return false;
            }

            theRule.RecurringTime.SubDay.SubDayType = SubdayType.Once;
            theRule.RecurringTime.SubDay.StartTimeOfDay = timeOfDay;

            return true;
        }

        /// <summary>
        /// All three integers are required and stored as given.
        /// </summary>
        private static bool TryParseSubDayTypeRecurring(XmlNode node, RulePartModel theRule)
        {
            if (!node.IsValid(ScheduleXmlConstants.RecurringElementName) || !node.HasAttribute(ScheduleXmlConstants.FrequencyAttributeName, out int frequency) || !node.HasAttribute(ScheduleXmlConstants.StartTimeOfDayAttributeName, out int startTimeOfDay) || !node.HasAttribute(ScheduleXmlConstants.EndTimeOfDayAttributeName, out int endTimeOfDay))
            {
                return false;
            }

            theRule.RecurringTime.SubDay.SubDayType = SubdayType.Recurring;
            theRule.RecurringTime.SubDay.Frequency = frequency;
            theRule.RecurringTime.SubDay.StartTimeOfDay = startTimeOfDay;
            theRule.RecurringTime.SubDay.EndTimeOfDay = endTimeOfDay;

            return true;
        }
    }
}
