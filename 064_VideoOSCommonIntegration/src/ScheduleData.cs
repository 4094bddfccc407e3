/*
 * A recording schedule made of a frequency kind, an interval, a recurrence factor, a sub-day kind,
 * and an active time window. It is converted to and from Management.Common.Schedule by mapping
 * each enum case by case, and to and from XML. Reading goes FromXml(string) to FromXml(reader),
 * then ReadScheduleAttributes, then ReadFrequencyElement and ReadSubdayElement, which hand off to
 * per-type readers. Each reader starts on its element's start tag and ends on the node after it,
 * so the calling loop can test NodeType again. Values missing from the input keep the
 * constructor's defaults, and Validate checks two consistency rules.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

using VideoOS.Common.Integration.Exceptions;
using VideoOS.Common.Integration.Properties;
using VideoOS.Management.Common;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Represents all recording schedule data (frequency/duration). 
    /// </summary>
    public sealed class ScheduleData
    {
        /// <summary>
        /// Backing field for ActiveEndTime. The property setter clamps values into it, while
        /// SetDefaults writes to it directly.
        /// </summary>
        private TimeSpan _endTime;
        /// <summary>
        /// 23:59:59, built fresh on each get. It serves as both the ceiling for ActiveEndTime and
        /// its default.
        /// </summary>
        private static TimeSpan MaxTimeSpan
        {
            get { return new TimeSpan(23, 59, 59); }
        }

        #region Public Properties

        /// <summary>
        /// Gets creation date and time.
        /// </summary>
        public DateTime CreationTime { get; set; }

        /// <summary>
        /// Gets or sets schedule recording frequency.
        /// </summary>
        public FrequencyType FrequencyType { get; set; }
        /// <summary>
        /// Days of the week encoded (sunday = bit 7, saturday= bit 6, friday = bit 5, thursday = bit 4, wednesday = bit 3, tuesday = bit 2, manday = bit 1).
        /// Day of month.
        /// </summary>
        public int FrequencyInterval { get; set; }
        /// <summary>
        /// Occurrency of month.
        /// </summary>
        public FrequencyRelativeInterval FrequencyRelativeInterval { get; set; }

        /// <summary>
        /// Weeks between recurrence.
        /// Months between recurrence.
        /// </summary>
        public int FrequencyRecurrenceFactor { get; set; }
        /// <summary>
        /// Once means a single time of day held in ActiveStartTime. Hour means recurring every
        /// FrequencySubDayInterval hours between ActiveStartTime and ActiveEndTime. Unknown is
        /// written as an empty subday element.
        /// </summary>
        public FrequencySubDayType FrequencySubDayType { get; set; }
        /// <summary>
        /// Hours between recordings.
        /// </summary>
        public int FrequencySubDayInterval { get; set; }

        /// <summary>
        /// Absolute time of day when recording should start (in seconds). Default: 00:00.
        /// </summary>
        public TimeSpan ActiveStartTime { get; set; }

        /// <summary>
        /// Gets or sets absolute time of day when recording should end (in seconds). Maximum: 23:59:59. Default: 23:59:59.
        /// </summary>
        public TimeSpan ActiveEndTime
        {
            // Holds the value after clamping by the setter below.
            get { return _endTime; }
            // Values above 23:59:59 are cut down to it, so a full day of 1.00:00:00 becomes
            // 23:59:59. Values at or below the ceiling, including negative ones, are stored
            // unchanged.
            set { _endTime = value > MaxTimeSpan ? MaxTimeSpan : value; }
        }
        #endregion

        /// <summary>
        /// Creates an instance of the ScheduleData class.
        /// </summary>
        public ScheduleData()
        {
            // A new instance is therefore weekly, Sunday only, every one week, with a window from
            // 00:00 to 23:59:59.
            SetDefaults();
        }

        /// <summary>
        /// Convert to a ScheduleData from ManagementCommon.Schedule
        /// </summary>
        /// <param name="schedule"></param>
        /// <returns></returns>
        public static ScheduleData FromManagementCommonSchedule(Management.Common.Schedule schedule)
        {
            // Throws before any mapping starts, so no partial object is ever returned.
            if (schedule == null)
                throw new ArgumentNullException("schedule");

            ScheduleData scheduleData = new ScheduleData();

            // Stamped with the current UTC time; nothing from the source schedule is copied into
            // CreationTime.
            scheduleData.CreationTime = DateTime.UtcNow;

            // Each source value maps to the local enum member of the same name. A value not listed
            // here leaves the constructor default of Weekly.
            switch (schedule.FrequencyType)
            {
                case Management.Common.FrequencyType.Unknown:
                    scheduleData.FrequencyType = FrequencyType.Unknown;
                    break;
                case Management.Common.FrequencyType.Daily:
                    scheduleData.FrequencyType = FrequencyType.Daily;
                    break;
                case Management.Common.FrequencyType.Weekly:
                    scheduleData.FrequencyType = FrequencyType.Weekly;
                    break;
                case Management.Common.FrequencyType.Monthly:
                    scheduleData.FrequencyType = FrequencyType.Monthly;
                    break;
                case Management.Common.FrequencyType.MonthlyRelative:
                    scheduleData.FrequencyType = FrequencyType.MonthlyRelative;
                    break;
            }
            // Copied as-is. Its meaning depends on FrequencyType: a day bitmask for weekly, a day
            // of the month for monthly, a relative-day code from 0 to 9 for monthly relative, and
            // the every count for daily.
            scheduleData.FrequencyInterval = schedule.FrequencyInterval;
            // A source value not listed leaves FrequencyRelativeInterval at whatever the
            // constructor left, since SetDefaults does not assign it.
            switch (schedule.FrequencyRelativeInterval)
            {
                case Management.Common.FrequencyRelativeInterval.First:
                    scheduleData.FrequencyRelativeInterval = FrequencyRelativeInterval.First;
                    break;
                case Management.Common.FrequencyRelativeInterval.Second:
                    scheduleData.FrequencyRelativeInterval = FrequencyRelativeInterval.Second;
                    break;
                case Management.Common.FrequencyRelativeInterval.Third:
                    scheduleData.FrequencyRelativeInterval = FrequencyRelativeInterval.Third;
                    break;
                case Management.Common.FrequencyRelativeInterval.Fourth:
                    scheduleData.FrequencyRelativeInterval = FrequencyRelativeInterval.Fourth;
                    break;
                case Management.Common.FrequencyRelativeInterval.Last:
                    scheduleData.FrequencyRelativeInterval = FrequencyRelativeInterval.Last;
                    break;
            }
            scheduleData.FrequencyRecurrenceFactor = schedule.FrequencyRecurrenceFactor;
            // An unlisted source value leaves the default of Unknown.
            switch (schedule.FrequencySubDayType)
            {
                case Management.Common.FrequencySubDayType.Unknown:
                    scheduleData.FrequencySubDayType = FrequencySubDayType.Unknown;
                    break;
                case Management.Common.FrequencySubDayType.Once:
                    scheduleData.FrequencySubDayType = FrequencySubDayType.Once;
                    break;
                case Management.Common.FrequencySubDayType.Hour:
                    scheduleData.FrequencySubDayType = FrequencySubDayType.Hour;
                    break;
            }
            scheduleData.FrequencySubDayInterval = schedule.FrequencySubDayInterval;
            scheduleData.ActiveStartTime = schedule.ActiveStartTimeOfDay;
            // Goes through the clamping setter, so a source end time past 23:59:59 is stored as
            // 23:59:59.
            scheduleData.ActiveEndTime = schedule.ActiveEndTimeOfDay;

            return scheduleData;
        }
        /// <summary>
        /// Reset the data types to defaults.
        /// </summary>
        /// <remarks> Schedule frequency type defaults to weekly and Schedule frequency interval defaults to sunday (bit 7, value 64)</remarks>
        private void SetDefaults()
        {
            // Each new instance gets the current UTC time. FromXml overwrites it when the
            // creationtime attribute is present.
            CreationTime = DateTime.UtcNow;
            FrequencyType = FrequencyType.Weekly;
            FrequencyRecurrenceFactor = 1;
            // 64 is the Sunday bit in the weekly mask that ToXml writes and
            // Helper.WeekDayFromAttribute builds.
            FrequencyInterval = 64;
            FrequencySubDayType = FrequencySubDayType.Unknown;
            FrequencySubDayInterval = 0;
            ActiveStartTime = TimeSpan.Zero;
            // Written straight to the field. This has the same effect as the setter here, since
            // the value is the ceiling itself.
            _endTime = MaxTimeSpan;
        }
        /// <summary>
        /// Validates the schdule frequency type interval for weekly type
        /// </summary>
        /// <exception cref="ValidateScheduleDataException">Thrown if the schedule frequency type weekly day(s) interval is not set.</exception>
        public void Validate()
        {
            // All failures are collected into one message, so a schedule breaking both rules
            // reports both at once.
            var validationError = new StringBuilder();

            // A weekly schedule whose day mask is 0 would select no day at all.
            if (FrequencyType == FrequencyType.Weekly && FrequencyInterval == 0)
            {
                validationError.AppendLine(Resources.InvalidWeeklySchedule);
            }

            // The defaults of 00:00 and 23:59:59 pass this check, while, for example, 08:00 for
            // both start and end fails it.
            if (ActiveStartTime == ActiveEndTime)
            {
                validationError.AppendLine(Resources.EndTimeEqualToStartTime);
            }

            if (validationError.Length > 0)
            {
                // The exception text holds one line per failed rule, joined by AppendLine.
                throw new ValidateScheduleDataException(validationError.ToString());
            }
        }
        #region Private Methods
        /// <summary>
        /// Gets relative day text according to frequency interval.
        /// </summary>
        /// <param name="frequencyInterval"></param>
        /// <returns></returns>
        private string GetRelativeDayText(int frequencyInterval)
        {
            // Switches on the FrequencyInterval property. These codes are the inverse of
            // Helper.MonthRelativeFromAttribute; for example, 8 gives "weekday". Any other value
            // throws ArgumentException, which then escapes ToXml for a monthly relative schedule.
            switch (FrequencyInterval)
            {
                case 0: // Monday
                    return "monday";
                case 1: // Tuesday
                    return "tuesday";
                case 2: // Wednesday
                    return "wednesday";
                case 3: // Thursday
                    return "thursday";
                case 4: // Friday
                    return "friday";
                case 5: // Saturday
                    return "saturday";
                case 6: // Sunday
                    return "sunday";
                case 7: // Day
                    return "day";
                case 8: // Weekday
                    return "weekday";
                case 9: // Weekend day
                    return "weekendday";
                default:
                    throw new ArgumentException("Invalid frequency interval");
            }
        }
        #endregion

        #region XML Serialization/Deserialization
        /// <summary>
        /// Serializes the object to an XML representation.
        /// </summary>
        /// <param name="writer">XmlWriter instance.</param>
        /// <param name="element">The element name to write.</param>
        public void ToXml(XmlWriter writer, string element)
        {
            // The element argument names the root element. FromXml(reader) reads root attributes
            // only when that name is "schedule".
            if (writer == null)
                throw new ArgumentNullException("writer");

            writer.WriteStartElement(element);
            // The "o" round-trip format with the invariant culture is what ReadScheduleAttributes
            // parses back with DateTime.Parse.
            writer.WriteAttributeString("creationtime", CreationTime.ToString("o", CultureInfo.InvariantCulture));
            writer.WriteStartElement("frequency");
            // Monthly and MonthlyRelative both write "monthly" here. The monthly element's own
            // type attribute, absoluteday or relativeday, tells them apart on reading. Unknown
            // writes "unknown" and no child element.
            writer.WriteAttributeString("type", GetFrequencyTypeText(FrequencyType));
            switch (FrequencyType)
            {
                case FrequencyType.Daily:
                    writer.WriteStartElement("daily");
                    // Daily stores its count in FrequencyInterval, while the other kinds write
                    // FrequencyRecurrenceFactor as every. ReadDailyElement mirrors this.
                    writer.WriteAttributeString("every", XmlConvert.ToString(FrequencyInterval));
                    writer.WriteEndElement();
                    break;
                case FrequencyType.Weekly:
                    writer.WriteStartElement("weekly");
                    writer.WriteAttributeString("every", XmlConvert.ToString(FrequencyRecurrenceFactor));
                    // Each day attribute tests one bit of the mask, so a mask of 17 writes monday
                    // and friday as "true" and the rest as "false".
                    writer.WriteAttributeString("monday", ((FrequencyInterval & 1) > 0 ? "true" : "false"));
                    writer.WriteAttributeString("tuesday", ((FrequencyInterval & 2) > 0 ? "true" : "false"));
                    writer.WriteAttributeString("wednesday", ((FrequencyInterval & 4) > 0 ? "true" : "false"));
                    writer.WriteAttributeString("thursday", ((FrequencyInterval & 8) > 0 ? "true" : "false"));
                    writer.WriteAttributeString("friday", ((FrequencyInterval & 16) > 0 ? "true" : "false"));
                    writer.WriteAttributeString("saturday", ((FrequencyInterval & 32) > 0 ? "true" : "false"));
                    writer.WriteAttributeString("sunday", ((FrequencyInterval & 64) > 0 ? "true" : "false"));
                    writer.WriteEndElement();
                    break;
                case FrequencyType.Monthly:
                    writer.WriteStartElement("monthly");
                    // The day of the month goes into a nested absoluteday element, not onto
                    // monthly itself.
                    writer.WriteAttributeString("type", "absoluteday");
                    writer.WriteAttributeString("every", XmlConvert.ToString(FrequencyRecurrenceFactor));
                    writer.WriteStartElement("absoluteday");
                    writer.WriteAttributeString("day", XmlConvert.ToString(FrequencyInterval));
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    break;
                case FrequencyType.MonthlyRelative:
                    writer.WriteStartElement("monthly");
                    writer.WriteAttributeString("type", "relativeday");
                    writer.WriteAttributeString("every", XmlConvert.ToString(FrequencyRecurrenceFactor));
                    writer.WriteStartElement("relativeday");
                    // A relative interval outside the five named values is written as "unknown",
                    // which GetFrequencyRelativeIntervalEnum reads back as Unknown.
                    writer.WriteAttributeString("offset", GetFrequencyRelativeIntervalText(FrequencyRelativeInterval));
                    // Throws ArgumentException unless FrequencyInterval is between 0 and 9,
                    // leaving the writer with open elements.
                    writer.WriteAttributeString("day", GetRelativeDayText(FrequencyInterval));
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    break;
            }
            // Closes frequency; the subday element follows as its sibling.
            writer.WriteEndElement();
            writer.WriteStartElement("subday");
            // For Unknown, no case matches, so an empty subday element with no type is written.
            // ReadSubdayElement steps over it.
            switch (FrequencySubDayType)
            {
                case FrequencySubDayType.Once:
                    writer.WriteAttributeString("type", "once");
                    writer.WriteStartElement("once");
                    // The time is written as whole seconds rounded to the nearest second, with
                    // midpoints going to even. For example, 08:30:00 becomes 30600.
                    writer.WriteAttributeString("timeofday", XmlConvert.ToString(Math.Round(ActiveStartTime.TotalSeconds)));
                    writer.WriteEndElement();
                    break;
                case FrequencySubDayType.Hour:
                    writer.WriteAttributeString("type", "recurring");
                    writer.WriteStartElement("recurring");
                    // The interval is stored in hours but written in seconds, so 2 hours becomes
                    // 7200. ReadSubTypeRecurringElement divides it back.
                    int seconds = FrequencySubDayInterval * 60 * 60;
                    writer.WriteAttributeString("frequency", XmlConvert.ToString(seconds));
                    writer.WriteAttributeString("starttimeofday", XmlConvert.ToString(Math.Round(ActiveStartTime.TotalSeconds)));
                    writer.WriteAttributeString("endtimeofday", XmlConvert.ToString(Math.Round(ActiveEndTime.TotalSeconds)));
                    writer.WriteEndElement();
                    break;
            }
            writer.WriteEndElement();
            // Closes the root element opened at the start.
            writer.WriteEndElement();
        }
        /// <summary>
        /// Converts ScheduleData into ManagementCommon.Schedule.
        /// </summary>
        /// <param name="schedule"></param>
        public void ToVmoSchedule(Management.Common.Schedule schedule)
        {
            // Fills a caller-owned object in place rather than creating one, so the caller keeps
            // any properties not set here.
            if (null == schedule)
                throw new ArgumentNullException("schedule");

            // A value not listed, for example a cast integer, leaves the target's FrequencyType as
            // it was.
            switch (FrequencyType)
            {
                case FrequencyType.Unknown:
                    schedule.FrequencyType = Management.Common.FrequencyType.Unknown;
                    break;
                case FrequencyType.Daily:
                    schedule.FrequencyType = Management.Common.FrequencyType.Daily;
                    break;
                case FrequencyType.Weekly:
                    schedule.FrequencyType = Management.Common.FrequencyType.Weekly;
                    break;
                case FrequencyType.Monthly:
                    schedule.FrequencyType = Management.Common.FrequencyType.Monthly;
                    break;
                case FrequencyType.MonthlyRelative:
                    schedule.FrequencyType = Management.Common.FrequencyType.MonthlyRelative;
                    break;
            }
            schedule.FrequencyInterval = FrequencyInterval;
            // FrequencyRelativeInterval.Unknown has no case here, so the target's relative
            // interval stays unchanged for it.
            switch (FrequencyRelativeInterval)
            {
                case FrequencyRelativeInterval.First:
                    schedule.FrequencyRelativeInterval = Management.Common.FrequencyRelativeInterval.First;
                    break;
                case FrequencyRelativeInterval.Second:
                    schedule.FrequencyRelativeInterval = Management.Common.FrequencyRelativeInterval.Second;
                    break;
                case FrequencyRelativeInterval.Third:
                    schedule.FrequencyRelativeInterval = Management.Common.FrequencyRelativeInterval.Third;
                    break;
                case FrequencyRelativeInterval.Fourth:
                    schedule.FrequencyRelativeInterval = Management.Common.FrequencyRelativeInterval.Fourth;
                    break;
                case FrequencyRelativeInterval.Last:
                    schedule.FrequencyRelativeInterval = Management.Common.FrequencyRelativeInterval.Last;
                    break;
            }
            schedule.FrequencyRecurrenceFactor = FrequencyRecurrenceFactor;
            // Every value listed in this switch has a matching case, and any other value leaves
            // the target unchanged.
            switch (FrequencySubDayType)
            {
                case FrequencySubDayType.Unknown:
                    schedule.FrequencySubDayType = Management.Common.FrequencySubDayType.Unknown;
                    break;
                case FrequencySubDayType.Once:
                    schedule.FrequencySubDayType = Management.Common.FrequencySubDayType.Once;
                    break;
                case FrequencySubDayType.Hour:
                    schedule.FrequencySubDayType = Management.Common.FrequencySubDayType.Hour;
                    break;
            }
            schedule.FrequencySubDayInterval = FrequencySubDayInterval;
            schedule.ActiveStartTimeOfDay = ActiveStartTime;
            // ActiveEndTime is already clamped to 23:59:59 by its setter.
            schedule.ActiveEndTimeOfDay = ActiveEndTime;
        }
        /// <summary>
        /// Deserializes the XML representation into a scheduleData object.
        /// </summary>
        /// <param name="scheduleXml">XML representation.</param>
        /// <returns>ScheduleData instance.</returns>
        public static ScheduleData FromXml(string scheduleXml)
        {
            // Fragment conformance accepts input without an XML declaration. IgnoreWhitespace
            // keeps indentation from becoming nodes, which the NodeType == Element loops in the
            // readers depend on.
            XmlReaderSettings settings = new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment, IgnoreWhitespace = true, IgnoreComments = true };

            // A null string makes the StringReader constructor throw ArgumentNullException before
            // any parsing.
            using (StringReader theReader = new StringReader(scheduleXml))
            using (XmlReader reader = XmlReader.Create(theReader, settings))
            {
                // IsStartElement skips a declaration or comments and checks that the content is a
                // start tag. It also leaves the reader on that element, where FromXml(reader)
                // expects to begin.
                if (!reader.IsStartElement())
                    throw new ArgumentException("Data is not valid schedule xml", "scheduleXml");

                // Returning inside the using blocks disposes both readers only after the whole
                // schedule has been read.
                return FromXml(reader);
            }
        }
        /// <summary>
        /// Deserializes the XML representation into a scheduleData object.
        /// </summary>
        /// <param name="reader">XmlReader instance.</param>
        /// <returns>ScheduleData instance.</returns>
        internal static ScheduleData FromXml(XmlReader reader)
        {
            // Starts from the defaults, so any element or attribute absent from the XML keeps its
            // default value.
            ScheduleData schedule = new ScheduleData();

            // An empty root such as <schedule/> returns the defaults and leaves the reader on that
            // element.
            if (!reader.IsEmptyElement)
            {
                //
                // Root
                //
                if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals("schedule", StringComparison.OrdinalIgnoreCase))
                {
                    // Reads creationtime and steps onto the first child. If the root has another
                    // name, this is skipped and the loop's Read steps into the root instead.
                    ReadScheduleAttributes(schedule, reader);
                }

                // Each handler consumes its whole element and lands on the next sibling, so
                // continue re-tests the new node. Unrecognized elements are passed with a single
                // Read, and the loop ends at the first non-element node, normally the root's end
                // tag.
                while (reader.NodeType == XmlNodeType.Element)
                {
                    //
                    // Frequency
                    //
                    if (reader.Name.Equals("frequency", StringComparison.OrdinalIgnoreCase))
                    {
                        ReadFrequencyElement(schedule, reader);
                        continue;
                    }
                    //
                    // Subday
                    //
                    if (reader.Name.Equals("subday", StringComparison.OrdinalIgnoreCase))
                    {
                        ReadSubdayElement(schedule, reader);
                        continue;
                    }
                    reader.Read();
                }

                // Throws an XmlException if the current node is not an end tag, for example
                // leftover text.
                reader.ReadEndElement();
            }

            return schedule;
        }

        private static void ReadScheduleAttributes(ScheduleData schedule, XmlReader reader)
        {
            // attributes
            if (reader.HasAttributes)
            {

                // Walks the root's attributes in document order; names other than creationtime are
                // ignored.
                while (reader.MoveToNextAttribute())
                {
                    //
                    // Root attributes
                    //
                    if (reader.Name.Equals("creationtime", StringComparison.OrdinalIgnoreCase))
                    {
                        // A creationtime that DateTime.Parse cannot read throws a FormatException,
                        // and the rest of the schedule is not read.
                        schedule.CreationTime = DateTime.Parse(Helper.StringFromXmlAttribute(reader), CultureInfo.InvariantCulture);
                        continue;
                    }
                }
            }

            // Read from an attribute or from the element moves past the start tag onto the first
            // child.
            reader.Read();
        }

        private static void ReadFrequencyElement(ScheduleData schedule, XmlReader reader)
        {
            // attributes
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    //
                    // Frequency attributes
                    //
                    if (reader.Name.Equals("type", StringComparison.OrdinalIgnoreCase))
                    {
                        // The text match is case-sensitive, so "Daily" gives Unknown. "monthly"
                        // always gives Monthly here, and ReadMonthlyElement can later refine it to
                        // MonthlyRelative.
                        schedule.FrequencyType = GetFrequencyTypeEnum(Helper.StringFromXmlAttribute(reader));
                        continue;
                    }
                }
            }

            // An empty frequency element has no child to read.
            reader.MoveToElement();
            // The MoveToElement call above brings the reader back from the last attribute, since
            // IsEmptyElement is only meaningful on the element node. An empty element is stepped
            // over here because the ReadEndElement below would find no end tag.
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }

            // Moves onto the daily, weekly or monthly child.
            reader.Read();

            //
            // Daily
            //
            if (schedule.FrequencyType == FrequencyType.Daily)
            {
                ReadDailyElement(schedule, reader);
            }
            //
            // Weekly
            //
            else if (schedule.FrequencyType == FrequencyType.Weekly)
            {
                ReadWeeklyElement(schedule, reader);
            }
            //
            // Monthly
            //
            else if (schedule.FrequencyType == FrequencyType.Monthly || schedule.FrequencyType == FrequencyType.MonthlyRelative)
            {
                ReadMonthlyElement(schedule, reader);
            }

            // Consumes the frequency end tag, leaving the reader on the next sibling, usually
            // subday.
            reader.ReadEndElement();
        }

        private static void ReadDailyElement(ScheduleData schedule, XmlReader reader)
        {
            // attributes
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    //
                    // Daily attributes
                    //
                    if (reader.Name.Equals("every", StringComparison.OrdinalIgnoreCase))
                    {
                        // Stored in FrequencyInterval to mirror ToXml. A value that is not an
                        // integer makes XmlConvert.ToInt32 throw a FormatException.
                        schedule.FrequencyInterval = XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader));
                        continue;
                    }
                }
            }

            // The child readers assume their element has no content, so this single Read lands on
            // the parent's end tag or the next child.
            reader.Read();
        }

        private static void ReadWeeklyElement(ScheduleData schedule, XmlReader reader)
        {
            // attributes
            if (reader.HasAttributes)
            {
                // Clears the default Sunday bit, so that only days marked true end up set. A
                // weekly element with no attributes keeps the previous mask.
                schedule.FrequencyInterval = 0;

                while (reader.MoveToNextAttribute())
                {
                    if (reader.Name.Equals("every", StringComparison.OrdinalIgnoreCase))
                    {
                        schedule.FrequencyRecurrenceFactor = XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader));
                        continue;
                    }
                    // Every other attribute goes to WeekDayFromAttribute, which ignores names that
                    // are not days. For example, monday="true" friday="true" sunday="false" gives
                    // a mask of 17.
                    Helper.WeekDayFromAttribute(schedule, reader);
                }
            }

            reader.Read();
        }

        private static void ReadMonthlyElement(ScheduleData schedule, XmlReader reader)
        {
            // attributes
            if (reader.HasAttributes)
            {

                while (reader.MoveToNextAttribute())
                {
                    // absoluteday sets Monthly and relativeday sets MonthlyRelative; any other
                    // value keeps the type set from the frequency attribute. Falling through to
                    // the every check is harmless, since the name is type.
                    if (reader.Name.Equals("type", StringComparison.OrdinalIgnoreCase))
                    {
                        var value = Helper.StringFromXmlAttribute(reader);
                        if (value.Equals("absoluteday", StringComparison.OrdinalIgnoreCase))
                            schedule.FrequencyType = FrequencyType.Monthly;
                        if (value.Equals("relativeday", StringComparison.OrdinalIgnoreCase))
                            schedule.FrequencyType = FrequencyType.MonthlyRelative;
                    }


                    if (reader.Name.Equals("every", StringComparison.OrdinalIgnoreCase))
                    {
                        schedule.FrequencyRecurrenceFactor = XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader));
                        continue;
                    }
                }
            }

            // Moves onto the nested absoluteday or relativeday element.
            reader.Read();

            //
            // Monthly (absolute)
            //
            if (schedule.FrequencyType == FrequencyType.Monthly)
            {
                ReadMonthlyAbsoluteElement(schedule, reader);
            }
            //
            // Monthly (relative)
            //
            else if (schedule.FrequencyType == FrequencyType.MonthlyRelative)
            {
                ReadMonthlyRelativeElement(schedule, reader);
            }

            // Consumes the monthly end tag, so the caller's ReadEndElement then meets the
            // frequency end tag.
            reader.ReadEndElement();
        }

        private static void ReadMonthlyAbsoluteElement(ScheduleData schedule, XmlReader reader)
        {
            // attributes
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    //
                    // Day attribute
                    //
                    if (reader.Name.Equals("day", StringComparison.OrdinalIgnoreCase))
                    {
                        // The day of the month is stored as read, so day="15" gives 15 with no
                        // range check.
                        schedule.FrequencyInterval = XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader));
                        continue;
                    }
                }
            }

            reader.Read();
        }

        private static void ReadMonthlyRelativeElement(ScheduleData schedule, XmlReader reader)
        {
            // attributes
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    if (reader.Name.Equals("offset", StringComparison.OrdinalIgnoreCase))
                    {
                        // Case-sensitive, so "Last" gives Unknown while "last" gives Last.
                        schedule.FrequencyRelativeInterval = GetFrequencyRelativeIntervalEnum(Helper.StringFromXmlAttribute(reader));
                        continue;
                    }
                    // Other attributes go to MonthRelativeFromAttribute, which acts only on day.
                    // For example, offset="last" day="weekendday" gives Last with a
                    // FrequencyInterval of 9.
                    Helper.MonthRelativeFromAttribute(schedule, reader);
                }
            }

            reader.Read();
        }

        private static void ReadSubdayElement(ScheduleData schedule, XmlReader reader)
        {
            if (reader.HasAttributes)
            {

                while (reader.MoveToNextAttribute())
                {
                    if (reader.Name.Equals("type", StringComparison.OrdinalIgnoreCase))
                    {
                        var value = Helper.StringFromXmlAttribute(reader);
                        // "once" selects the single-time reader below.
                        if (value.Equals("once", StringComparison.OrdinalIgnoreCase))
                            schedule.FrequencySubDayType = FrequencySubDayType.Once;
                        // "recurring" maps to Unknown here. Hour is set only when the recurring
                        // element carries a frequency attribute. A missing or unrecognized type
                        // also leaves Unknown and so takes the recurring path.
                        if (value.Equals("recurring", StringComparison.OrdinalIgnoreCase))
                            schedule.FrequencySubDayType = FrequencySubDayType.Unknown;
                    }
                }
            }

            // An empty subday element has no child to read.
            reader.MoveToElement();
            // The same return to the element as for frequency applies here. An empty subday, which
            // ToXml writes for Unknown, has no end tag to consume.
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }

            // Moves onto the once or recurring child element.
            reader.Read();

            //
            // Once
            //
            if (schedule.FrequencySubDayType == FrequencySubDayType.Once)
            {
                ReadSubTypeOnceElement(schedule, reader);
            }
            //
            // Recurring
            //
            else if (schedule.FrequencySubDayType == FrequencySubDayType.Unknown)
            {
                ReadSubTypeRecurringElement(schedule, reader);
            }

            // Consumes the subday end tag, after which the root loop sees the root's end tag.
            reader.ReadEndElement();
        }

        private static void ReadSubTypeOnceElement(ScheduleData schedule, XmlReader reader)
        {
            // attributes
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    if (reader.Name.Equals("timeofday", StringComparison.OrdinalIgnoreCase))
                    {

                        // Seconds are turned into a time of day, so 30600 becomes 08:30:00.
                        // ActiveEndTime keeps its default. A decimal value such as "30600.5" makes
                        // XmlConvert.ToInt32 throw.
                        schedule.ActiveStartTime = TimeSpan.FromSeconds(XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader)));
                        continue;
                    }
                }
            }

            reader.Read();
        }

        private static void ReadSubTypeRecurringElement(ScheduleData schedule, XmlReader reader)
        {
            // attributes
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    if (reader.Name.Equals("frequency", StringComparison.OrdinalIgnoreCase))
                    {
                        // The sub-day type only becomes Hour when this attribute is present;
                        // otherwise it stays Unknown.
                        var seconds = XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader));
                        schedule.FrequencySubDayType = FrequencySubDayType.Hour;
                        // Integer division truncates to whole hours, so 7200 gives 2 and 5400
                        // gives 1.
                        schedule.FrequencySubDayInterval = seconds / 60 / 60;
                    }
                    if (reader.Name.Equals("starttimeofday", StringComparison.OrdinalIgnoreCase))
                    {
                        schedule.ActiveStartTime = TimeSpan.FromSeconds(XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader)));
                        continue;
                    }
                    if (reader.Name.Equals("endtimeofday", StringComparison.OrdinalIgnoreCase))
                    {
                        // Goes through the clamping setter, so 86400 is stored as 23:59:59.
                        schedule.ActiveEndTime = TimeSpan.FromSeconds(XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader)));
                        continue;
                    }
                }
            }

            // Steps past the recurring element onto the subday end tag.
            reader.Read();
        }

        private static string GetFrequencyTypeText(FrequencyType frequencyType)
        {
            switch (frequencyType)
            {
                case FrequencyType.Daily:
                    return "daily";
                case FrequencyType.Weekly:
                    return "weekly";
                case FrequencyType.Monthly:
                    return "monthly";
                case FrequencyType.MonthlyRelative:
                    // Both monthly kinds share one text. ReadMonthlyElement separates them using
                    // the monthly element's type attribute.
                    return "monthly";
                default:
                    // Unknown and any unlisted value both give "unknown", which
                    // GetFrequencyTypeEnum maps back to Unknown.
                    return "unknown";
            }
        }

        private static FrequencyType GetFrequencyTypeEnum(string text)
        {
            // An exact, case-sensitive match. It never returns MonthlyRelative, which only
            // ReadMonthlyElement can set.
            switch (text)
            {
                case "daily":
                    return FrequencyType.Daily;
                case "weekly":
                    return FrequencyType.Weekly;
                case "monthly":
                    return FrequencyType.Monthly;
                default:
                    return FrequencyType.Unknown;
            }
        }

        private static string GetFrequencyRelativeIntervalText(FrequencyRelativeInterval frequencyRelativeInterval)
        {
            // The inverse of GetFrequencyRelativeIntervalEnum for the five named values.
            switch (frequencyRelativeInterval)
            {
                case FrequencyRelativeInterval.First:
                    return "first";
                case FrequencyRelativeInterval.Second:
                    return "second";
                case FrequencyRelativeInterval.Third:
                    return "third";
                case FrequencyRelativeInterval.Fourth:
                    return "fourth";
                case FrequencyRelativeInterval.Last:
                    return "last";
                default:
                    return "unknown";
            }
        }

        private static FrequencyRelativeInterval GetFrequencyRelativeIntervalEnum(string text)
        {
            // An exact, case-sensitive match; any other text, including "unknown", returns
            // Unknown.
            switch (text)
            {
                case "first":
                    return FrequencyRelativeInterval.First;
                case "second":
                    return FrequencyRelativeInterval.Second;
                case "third":
                    return FrequencyRelativeInterval.Third;
                case "fourth":
                    return FrequencyRelativeInterval.Fourth;
                case "last":
                    return FrequencyRelativeInterval.Last;
                default:
                    return FrequencyRelativeInterval.Unknown;
            }
        }
        #endregion
    }
}
