/*
 * Serialises one rule part into a RuleType XML string. GetXml opens the root with the trigger type
 * and writes a body that depends on it: WriteEvent for event triggers, a TimerValue element for
 * timer triggers, and WriteSchedule for recurring-time triggers. Any other trigger type leaves the
 * root empty. WriteSchedule writes a frequency element from the model's type, every-count and
 * named parameter values, which it reads through GetValues, and then a sub-day element.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Rules.Interfaces;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Builders
{
    /// <summary>
    /// Writes a start or stop rule part as the RuleType XML that RuleTypeParser and ScheduleParser
    /// read: the trigger type, and the event type with its sources, the timer value or the schedule.
    /// </summary>
    public class RuleTypeXmlBuilder : IRuleTypeXmlBuilder
    {
        public string GetXml(RulePartModel rulePart)
        {
            rulePart.NullCheck();

            var sb = new StringBuilder();
            // The StringWriter uses the invariant culture. No XML declaration is written, because
            // WriteStartDocument is never called.
            using (var sw = new StringWriter(sb, CultureInfo.InvariantCulture))
            {
                var wr = new XmlTextWriter(sw);
                wr.WriteStartElement("RuleType");
                // The attribute is the enum name, for example type="Event".
                wr.WriteAttributeString("type", rulePart.TriggerType.ToString());

                switch (rulePart.TriggerType)
                {
                    case TriggerType.Event:
                        WriteEvent(wr, rulePart.EventModel);
                        break;
                    case TriggerType.Timer:
                        // A Delay of 30 is written as a TimerValue element holding 30, with no
                        // unit.
                        wr.WriteElementString("TimerValue", rulePart.Delay.ToString(CultureInfo.InvariantCulture));
                        break;
                    case TriggerType.RecurringTime:
                        WriteSchedule(wr, rulePart.RecurringTime);
                        break;
                }

                wr.WriteEndElement();
                // Closing the writer flushes the pending output into sb before it is read.
                wr.Close();
            }

            return sb.ToString();
        }

        private static void WriteEvent(XmlTextWriter wr, EventModel eventModel)
        {
            // A missing model or an empty GUID still writes an EventType element, just an empty
            // one.
            wr.WriteElementString("EventType", eventModel == null || eventModel.EventType == Guid.Empty ? string.Empty : eventModel.EventType.ToString());

            // The sources are materialised once so that both filters below walk the same sequence.
            var sources = eventModel?.EventSources?.ToArray() ?? new EventSource[0];
            wr.WriteStartElement("Sources");
            wr.WriteStartElement("SourceList");
            // Sources are split by IsGroup: a camera A and a group G give a SourceList holding A
            // and a GroupList holding G. Both lists are written even when empty.
            foreach (var source in sources.Where(s => !s.IsGroup))
                wr.WriteElementString("SourceId", source.Id.ToString());
            wr.WriteEndElement();
            wr.WriteStartElement("GroupList");
            foreach (var source in sources.Where(s => s.IsGroup))
                wr.WriteElementString("GroupId", source.Id.ToString());
            wr.WriteEndElement();
            wr.WriteEndElement();
        }

        private static void WriteSchedule(XmlTextWriter wr, RecurringTimeModel recurringTime)
        {
            recurringTime.NullCheck();
            var frequency = recurringTime.Frequency;

            wr.WriteStartElement("Schedule");
            wr.WriteStartElement(ScheduleXmlConstants.FrequencyElementName);
            // Both monthly kinds share the monthly type name, and MonthlyRelative is told apart
            // only by the inner type attribute set below. Other kinds use their lower-cased enum
            // name, so Weekly gives "weekly".
            wr.WriteAttributeString(ScheduleXmlConstants.TypeAttributeName, frequency.FrequencyType == FrequencyType.MonthlyRelative
                ? ScheduleXmlConstants.MonthlyElementName
                : frequency.FrequencyType.ToString().ToLowerInvariant());
            switch (frequency.FrequencyType)
            {
                case FrequencyType.Daily:
                    wr.WriteStartElement(ScheduleXmlConstants.DailyElementName);
                    WriteEvery(wr, frequency);
                    wr.WriteEndElement();
                    break;
                case FrequencyType.Weekly:
                    wr.WriteStartElement(ScheduleXmlConstants.WeeklyElementName);
                    WriteEvery(wr, frequency);
                    // Every weekday gets an attribute, true if it is named in DayOfWeekIsOneOf,
                    // ignoring case. The values "Monday" and "friday" give monday="true" and
                    // friday="true", and the other five "false".
                    var days = GetValues(frequency, "DayOfWeekIsOneOf");
                    foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
                        wr.WriteAttributeString(day.ToString().ToLowerInvariant(), days.Contains(day.ToString(), StringComparer.OrdinalIgnoreCase) ? "true" : "false");
                    wr.WriteEndElement();
                    break;
                case FrequencyType.Monthly:
                    wr.WriteStartElement(ScheduleXmlConstants.MonthlyElementName);
                    wr.WriteAttributeString(ScheduleXmlConstants.TypeAttributeName, ScheduleXmlConstants.AbsoluteDayElementName);
                    WriteEvery(wr, frequency);
                    wr.WriteStartElement(ScheduleXmlConstants.AbsoluteDayElementName);
                    // Only the first AbsoluteDay value is written; further values are ignored.
                    wr.WriteAttributeString(ScheduleXmlConstants.DayAttributeName, GetValues(frequency, "AbsoluteDay").FirstOrDefault());
                    wr.WriteEndElement();
                    wr.WriteEndElement();
                    break;
                case FrequencyType.MonthlyRelative:
                    wr.WriteStartElement(ScheduleXmlConstants.MonthlyElementName);
                    wr.WriteAttributeString(ScheduleXmlConstants.TypeAttributeName, ScheduleXmlConstants.RelativeDayElementName);
                    WriteEvery(wr, frequency);
                    wr.WriteStartElement(ScheduleXmlConstants.RelativeDayElementName);
                    // The first Offset and first RelativeDay values become attributes of one
                    // element.
                    wr.WriteAttributeString(ScheduleXmlConstants.OffsetAttributeName, GetValues(frequency, "Offset").FirstOrDefault());
                    wr.WriteAttributeString(ScheduleXmlConstants.DayAttributeName, GetValues(frequency, "RelativeDay").FirstOrDefault());
                    wr.WriteEndElement();
                    wr.WriteEndElement();
                    break;
            }
            wr.WriteEndElement();

            var subDay = recurringTime.SubDay;
            wr.WriteStartElement(ScheduleXmlConstants.SubDayElementName);
            // The sub-day type is also written as its lower-cased enum name.
            wr.WriteAttributeString(ScheduleXmlConstants.TypeAttributeName, subDay.SubDayType.ToString().ToLowerInvariant());
            switch (subDay.SubDayType)
            {
                // A single run writes only its start time of day, while the recurring form writes
                // its frequency with start and end times.
                case ScheduleTypes.SubdayType.Once:
                    wr.WriteStartElement(ScheduleXmlConstants.OnceElementName);
                    wr.WriteAttributeString(ScheduleXmlConstants.TimeOfDayAttributeName, subDay.StartTimeOfDay.ToString(CultureInfo.InvariantCulture));
                    wr.WriteEndElement();
                    break;
                case ScheduleTypes.SubdayType.Recurring:
                    wr.WriteStartElement(ScheduleXmlConstants.RecurringElementName);
                    wr.WriteAttributeString(ScheduleXmlConstants.FrequencyAttributeName, subDay.Frequency.ToString(CultureInfo.InvariantCulture));
                    wr.WriteAttributeString(ScheduleXmlConstants.StartTimeOfDayAttributeName, subDay.StartTimeOfDay.ToString(CultureInfo.InvariantCulture));
                    wr.WriteAttributeString(ScheduleXmlConstants.EndTimeOfDayAttributeName, subDay.EndTimeOfDay.ToString(CultureInfo.InvariantCulture));
                    wr.WriteEndElement();
                    break;
            }
            wr.WriteEndElement();
            // This end closes the Schedule element opened at the start of the method.
            wr.WriteEndElement();
        }

        private static void WriteEvery(XmlTextWriter wr, FrequencyModel frequency)
        {
            // A Frequency of 2 gives the every attribute the value "2" in invariant digits.
            wr.WriteAttributeString(ScheduleXmlConstants.EveryAttributeName, frequency.Frequency.ToString(CultureInfo.InvariantCulture));
        }

        private static string[] GetValues(FrequencyModel frequency, string parameterName)
        {
            // A missing parameter gives an empty array. A weekly schedule without DayOfWeekIsOneOf
            // therefore writes all seven days as false, and the monthly writers pass null as the
            // day value.
            return frequency.Parameters.TryGetValue(parameterName, out var parameter) ? parameter.Values : new string[0];
        }
    }
}
