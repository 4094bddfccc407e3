/*
 * Holds a recording schedule as a small set of frequency fields and converts it to and from an XML
 * schedule element. Every property setter raises the internal ScheduleChanged event, so
 * subscribers see each individual assignment, including those made by ApplyValues and by the
 * parser. ToXml chooses a child element layout from FrequencyType and FrequencySubDayType. FromXml
 * walks the same layout through a chain of Read methods, each of which consumes one element and
 * leaves the reader on the next node. FrequencyInterval's meaning depends on FrequencyType, and
 * IsFrequencyIntervalValid gives the accepted range for each type.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Defaults: <br></br>
    /// daily, <br></br>
    /// recurrence factor: 1 <br></br>
    /// frequency interval: 1 <br></br>
    /// frequency sub day type: occurs once at <br></br>
    /// frequency sub day interval: 0 (if occurs once at) <br></br>
    /// active start time: 00:00:00 <br></br>
    /// active end time: 23:59:59<br></br>
    /// </summary>
    public sealed class Schedule
    {
        /// <summary>
        /// Each backing field is assigned only through its property, so every change passes through
        /// RaiseScheduleChanged.
        /// </summary>
        private FrequencyType _frequencyType;

        /// <summary>
        /// Repeat count used by Weekly and both monthly forms, written as the every attribute.
        /// Daily keeps its interval in FrequencyInterval instead.
        /// </summary>
        private int _frequencyRecurrenceFactor;

        /// <summary>
        /// Meaning depends on FrequencyType: every N days for Daily, a weekday bit mask (Monday 1
        /// to Sunday 64) for Weekly, the day of month for Monthly, and a relative day code 0 to 9
        /// for MonthlyRelative.
        /// </summary>
        private int _frequencyInterval;

        private FrequencyRelativeInterval _frequencyRelativeInterval;

        private FrequencySubDayType _frequencySubDayType;

        /// <summary>
        /// Hours between recurrences when FrequencySubDayType is Hour. It is stored in hours but
        /// serialized in seconds.
        /// </summary>
        private int _frequencySubDayInterval;

        /// <summary>
        /// Time of day for a Once schedule, or the start of the active window for an hourly one. It
        /// is serialized as whole seconds since midnight.
        /// </summary>
        private TimeSpan _activeStartTimeOfDay;

        private TimeSpan _activeEndTimeOfDay;

        /// <summary>
        /// Raised with null EventArgs after every property assignment, whether or not the value
        /// changed.
        /// </summary>
        internal event EventHandler ScheduleChanged;

        private void RaiseScheduleChanged()
        {
            if (ScheduleChanged != null) ScheduleChanged(this, null);
        }

        public FrequencyType FrequencyType
        {
            get { return _frequencyType; }
            set
            {
                _frequencyType = value;
                RaiseScheduleChanged();
            }
        }

        public int FrequencyRecurrenceFactor
        {
            get { return _frequencyRecurrenceFactor; }
            set
            {
                _frequencyRecurrenceFactor = value;
                RaiseScheduleChanged();
            }
        }

        public int FrequencyInterval
        {
            get { return _frequencyInterval; }
            set
            {
                _frequencyInterval = value;
                RaiseScheduleChanged();
            }
        }

        public FrequencyRelativeInterval FrequencyRelativeInterval
        {
            get { return _frequencyRelativeInterval; }
            set
            {
                _frequencyRelativeInterval = value;
                RaiseScheduleChanged();
            }
        }

        public FrequencySubDayType FrequencySubDayType
        {
            get { return _frequencySubDayType; }
            set
            {
                _frequencySubDayType = value;
                RaiseScheduleChanged();
            }
        }

        public int FrequencySubDayInterval
        {
            get { return _frequencySubDayInterval; }
            set
            {
                _frequencySubDayInterval = value;
                RaiseScheduleChanged();
            }
        }

        public TimeSpan ActiveStartTimeOfDay
        {
            get { return _activeStartTimeOfDay; }
            set
            {
                _activeStartTimeOfDay = value;
                RaiseScheduleChanged();
            }
        }

        public TimeSpan ActiveEndTimeOfDay
        {
            get { return _activeEndTimeOfDay; }
            set
            {
                _activeEndTimeOfDay = value;
                RaiseScheduleChanged();
            }
        }

        /// <summary>
        /// Constructor just sets recording schedule defaults. Any fields that should be defaults, can be 
        /// initialized in the variable declaration.
        /// </summary>
        public Schedule()
        {
            // SetDefaults goes through the property setters, but no handler can be attached during
            // construction, so those assignments notify nobody.
            SetDefaults();
        }

        /// <summary>
        /// Apply all the settings from the given input schedule.
        /// </summary>
        public void ApplyValues(Schedule schedule)
        {
            // Copies all eight values through the setters, so each subscriber receives eight
            // ScheduleChanged calls. Between those calls the object mixes old and new values, and
            // FrequencyType is assigned last.
            if (schedule == null)
            {
                throw new ArgumentNullException("schedule");
            }
            ActiveEndTimeOfDay = schedule.ActiveEndTimeOfDay;
            ActiveStartTimeOfDay = schedule.ActiveStartTimeOfDay;
            FrequencyInterval = schedule.FrequencyInterval;
            FrequencyRecurrenceFactor = schedule.FrequencyRecurrenceFactor;
            FrequencyRelativeInterval = schedule.FrequencyRelativeInterval;
            FrequencySubDayInterval = schedule.FrequencySubDayInterval;
            FrequencySubDayType = schedule.FrequencySubDayType;
            FrequencyType = schedule.FrequencyType;
        }

        /// <summary>
        /// Parses a schedule element starting from an unread reader. The first Read moves onto the
        /// root, and a reader with no content yields the defaults. Values absent from the XML keep
        /// the constructor defaults.
        /// </summary>
        internal static Schedule FromXml(XmlReader reader)
        {
            Schedule recordingSchedule = new Schedule();
            if (!reader.Read()) return recordingSchedule;

            // A self-closing root has no children, so the defaults are returned and the end-tag
            // read below is skipped.
            if (!reader.IsEmptyElement)
            {
                if (reader.NodeType == XmlNodeType.Element && "schedule".Equals(reader.Name, StringComparison.OrdinalIgnoreCase))
                {
                    // Moves past the start tag without keeping creationtime, leaving the reader on
                    // the first child.
                    ReadScheduleAttributes(reader);
                }
                // Loops while the current node is a child element and stops at the schedule end
                // tag, which relies on whitespace nodes being absent. Each Read method consumes a
                // whole child. An unrecognized element advances only one node, so this same loop
                // then visits that element's children.
                while (reader.NodeType == XmlNodeType.Element)
                {
                    if ("frequency".Equals(reader.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        ReadFrequencyElement(recordingSchedule, reader);
                    }
                    else if ("subday".Equals(reader.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        ReadSubdayElement(recordingSchedule, reader);
                    }
                    else
                    {
                        reader.Read();
                    }
                }
                // Consumes the schedule end tag; any other node here makes ReadEndElement throw.
                reader.ReadEndElement();
            }

            return recordingSchedule;
        }

        internal static Schedule FromXml(string scheduleXml)
        {
            // Null or empty text gives a default schedule rather than an error.
            if (string.IsNullOrEmpty(scheduleXml))
            {
                return new Schedule();
            }
            using (StringReader stringReader = new StringReader(scheduleXml))
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                // Ignoring whitespace and comments matters because the element loop ends at the
                // first non-element node. Indentation text between children would otherwise stop
                // parsing early.
                settings.IgnoreWhitespace = true;
                settings.IgnoreComments = true;
                return FromXml(XmlReader.Create(stringReader, settings));
            }
        }

        /// <summary>
        /// Sets daily every 1 day, once at midnight, active until 23:59:59 (86399 seconds).
        /// FrequencyRelativeInterval is not touched and keeps its field default.
        /// </summary>
        private void SetDefaults()
        {
            FrequencyType = FrequencyType.Daily;
            FrequencyRecurrenceFactor = 1;
            FrequencyInterval = 1;
            FrequencySubDayType = FrequencySubDayType.Once;
            FrequencySubDayInterval = 0;
            ActiveStartTimeOfDay = TimeSpan.Zero;
            ActiveEndTimeOfDay = new TimeSpan(0, 23, 59, 59);
        }

        /// <summary>
        /// Write input data to xml. We use this design/format:
        /// <code>
        /// &lt;schedule creationtime="2005-09-29T15:46:56.2635013+02:00"&gt;
        /// 	&lt;frequency type="daily"&gt;
        /// 		&lt;daily every="1" /&gt;
        /// 	&lt;/frequency&gt;
        /// 	&lt;subday type="once"&gt;
        /// 		&lt;once timeofday="57600" /&gt;
        /// 	&lt;/subday&gt;
        /// &lt;/schedule&gt;
        /// <br></br><span>
        /// &lt;schedule creationtime=&quot;2005-09-29T15:46:56.2635013+02:00&quot;&gt;
        /// 	&lt;frequency type=&quot;daily&quot;&gt;
        /// 		&lt;daily every=&quot;1&quot; /&gt;
        /// 	&lt;/frequency&gt;
        /// 	&lt;subday type=&quot;once&quot;&gt;
        /// 		&lt;once timeofday=&quot;57600&quot; /&gt;
        /// 	&lt;/subday&gt;
        /// &lt;/schedule&gt;
        /// </span>
        /// </code>
        /// </summary>
        internal void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("schedule");
            // The creation time is the current local time in round-trip "o" format; the parser
            // skips it.
            writer.WriteAttributeString("creationtime", DateTime.Now.ToString("o", CultureInfo.InvariantCulture));
            writer.WriteStartElement("frequency");
            // Both Monthly and MonthlyRelative write type="monthly". The nested monthly element's
            // own type attribute, absoluteday or relativeday, tells them apart when read back.
            // Other frequency types write no child element.
            writer.WriteAttributeString("type", GetFrequencyTypeText(FrequencyType));

            switch (FrequencyType)
            {
                case FrequencyType.Daily:
                    writer.WriteStartElement("daily");
                    // Daily stores its every-N-days count in FrequencyInterval, not in
                    // FrequencyRecurrenceFactor.
                    writer.WriteAttributeString("every", XmlConvert.ToString(FrequencyInterval));
                    writer.WriteEndElement();
                    break;
                case FrequencyType.Weekly:
                    writer.WriteStartElement("weekly");
                    writer.WriteAttributeString("every", XmlConvert.ToString(FrequencyRecurrenceFactor));
                    // Each weekday attribute is the matching bit of FrequencyInterval.
                    // Convert.ToString(bool) gives True or False, which is lowercased so the XML
                    // boolean parsing on read accepts it. For a mask of 17, only monday and friday
                    // are true.
                    writer.WriteAttributeString("monday", Convert.ToString((FrequencyInterval & 1) > 0, CultureInfo.InvariantCulture).ToLowerInvariant());
                    writer.WriteAttributeString("tuesday", Convert.ToString((FrequencyInterval & 2) > 0, CultureInfo.InvariantCulture).ToLowerInvariant());
                    writer.WriteAttributeString("wednesday", Convert.ToString((FrequencyInterval & 4) > 0, CultureInfo.InvariantCulture).ToLowerInvariant());
                    writer.WriteAttributeString("thursday", Convert.ToString((FrequencyInterval & 8) > 0, CultureInfo.InvariantCulture).ToLowerInvariant());
                    writer.WriteAttributeString("friday", Convert.ToString((FrequencyInterval & 16) > 0, CultureInfo.InvariantCulture).ToLowerInvariant());
                    writer.WriteAttributeString("saturday", Convert.ToString((FrequencyInterval & 32) > 0, CultureInfo.InvariantCulture).ToLowerInvariant());
                    writer.WriteAttributeString("sunday", Convert.ToString((FrequencyInterval & 64) > 0, CultureInfo.InvariantCulture).ToLowerInvariant());
                    writer.WriteEndElement();
                    break;
                case FrequencyType.Monthly:
                    writer.WriteStartElement("monthly");
                    writer.WriteAttributeString("type", "absoluteday");
                    writer.WriteAttributeString("every", XmlConvert.ToString(FrequencyRecurrenceFactor));
                    writer.WriteStartElement("absoluteday");
                    // The day of month, for example 15, is written as is.
                    writer.WriteAttributeString("day", XmlConvert.ToString(FrequencyInterval));
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    break;
                case FrequencyType.MonthlyRelative:
                    writer.WriteStartElement("monthly");
                    writer.WriteAttributeString("type", "relativeday");
                    writer.WriteAttributeString("every", XmlConvert.ToString(FrequencyRecurrenceFactor));
                    writer.WriteStartElement("relativeday");
                    writer.WriteAttributeString("offset", GetFrequencyRelativeIntervalText(FrequencyRelativeInterval));
                    // GetRelativeDayText throws ArgumentException for codes outside 0 to 9, so an
                    // out-of-range interval fails the whole write here.
                    writer.WriteAttributeString("day", GetRelativeDayText(FrequencyInterval));
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    break;
            }

            writer.WriteEndElement(); //end frequency

            writer.WriteStartElement("subday");
            switch (FrequencySubDayType)
            {
                case FrequencySubDayType.Once:
                    writer.WriteAttributeString("type", "once");
                    writer.WriteStartElement("once");
                    // Once writes only ActiveStartTimeOfDay, as seconds since midnight, and 16:00
                    // becomes 57600. The value is rounded because the parser reads it with
                    // XmlConvert.ToInt32. The end time is not written.
                    writer.WriteAttributeString("timeofday", XmlConvert.ToString(Math.Round(ActiveStartTimeOfDay.TotalSeconds)));
                    writer.WriteEndElement();
                    break;
                case FrequencySubDayType.Hour:
                    writer.WriteAttributeString("type", "recurring");
                    writer.WriteStartElement("recurring");

                    // Hours become seconds, so an interval of 2 writes frequency="7200" and the
                    // reader divides by 3600 again.
                    int frequency = FrequencySubDayInterval * 60 * 60;
                    writer.WriteAttributeString("frequency", XmlConvert.ToString(frequency));
                    writer.WriteAttributeString("starttimeofday", XmlConvert.ToString(Math.Round(ActiveStartTimeOfDay.TotalSeconds)));
                    // The default end of 23:59:59 is written as 86399.
                    writer.WriteAttributeString("endtimeofday", XmlConvert.ToString(Math.Round(ActiveEndTimeOfDay.TotalSeconds)));
                    writer.WriteEndElement();
                    break;
                // Any other sub-day type writes a subday element with no type and no child, which
                // the reader consumes as an empty element.
                default: break;
            }
            writer.WriteEndElement(); //end subday

            writer.WriteEndElement(); //end schedule
        }

        /// <summary>
        /// Returns the schedule element as a string without an XML declaration. The writer is
        /// disposed inside the using block, which flushes its buffered output into the
        /// StringBuilder before the builder is read.
        /// </summary>
        internal string ToXml()
        {
            StringBuilder stringBuilder = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            using (XmlWriter recordingXmlWriter = XmlWriter.Create(stringBuilder, settings))
            {
                ToXml(recordingXmlWriter);
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Called with the reader on the schedule start tag. Attributes are visited, but none is
        /// stored. Read from an attribute position advances past the start tag to the first child
        /// node.
        /// </summary>
        private static void ReadScheduleAttributes(XmlReader reader)
        {
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    switch (reader.Name)
                    {
                        case "creationtime":
                            break;
                        default: break;
                    }
                }
            }
            reader.Read(); // skip element completely
        }

        /// <summary>
        /// Reads the type attribute, moves onto the single child element and passes it to the
        /// reader for that type. Type text other than the exact lowercase daily, weekly or monthly
        /// gives FrequencyType.Unknown. In that case no child is read, and ReadEndElement expects
        /// the frequency end tag next.
        /// </summary>
        private static void ReadFrequencyElement(Schedule schedule, XmlReader reader)
        {
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    if ("type".Equals(reader.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        schedule.FrequencyType = GetFrequencyTypeEnum(Helper.StringFromXmlAttribute(reader));
                    }
                }
            }
            reader.Read();

            // The text monthly maps to Monthly here. ReadMonthlyElement may switch it to
            // MonthlyRelative from the nested type attribute, which is why both types are routed
            // there.
            if (schedule.FrequencyType == FrequencyType.Daily)
            {
                ReadDailyElement(schedule, reader);
            }
            else if (schedule.FrequencyType == FrequencyType.Weekly)
            {
                ReadWeeklyElement(schedule, reader);
            }
            else if (schedule.FrequencyType == FrequencyType.Monthly || schedule.FrequencyType == FrequencyType.MonthlyRelative)
            {
                ReadMonthlyElement(schedule, reader);
            }
            // Consumes the frequency end tag after the child has been fully read.
            reader.ReadEndElement();
        }

        /// <summary>
        /// The every value becomes FrequencyInterval, mirroring how ToXml writes Daily. A
        /// non-integer value makes XmlConvert.ToInt32 throw.
        /// </summary>
        private static void ReadDailyElement(Schedule schedule, XmlReader reader)
        {
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    if ("every".Equals(reader.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        schedule.FrequencyInterval = XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader));
                    }
                }
            }
            reader.Read(); //skip element 'daily' completely as no 'inner' value 
        }

        private static void ReadWeeklyElement(Schedule schedule, XmlReader reader)
        {
            if (reader.HasAttributes)
            {
                // The mask is cleared before weekday bits are ORed in; otherwise the default of 1
                // would leave Monday set even with monday="false". It is cleared only when
                // attributes exist, so a bare weekly element keeps the previous mask.
                schedule.FrequencyInterval = 0;
                while (reader.MoveToNextAttribute())
                {
                    if ("every".Equals(reader.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        schedule.FrequencyRecurrenceFactor = XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader));
                    }
                    else
                    {
                        // Every attribute other than every goes to WeekDayFromAttribute, which
                        // ignores names that are not weekdays.
                        Helper.WeekDayFromAttribute(schedule, reader);
                    }
                }
            }
            reader.Read(); // skip element 'weekly' completely as no 'inner' value 
        }

        /// <summary>
        /// Reads the monthly element's type and every attributes, moves onto its absoluteday or
        /// relativeday child and reads it, then consumes the monthly end tag. Unrecognized type
        /// text leaves FrequencyType as the frequency element set it.
        /// </summary>
        private static void ReadMonthlyElement(Schedule schedule, XmlReader reader)
        {
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    if ("type".Equals(reader.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        string text = Helper.StringFromXmlAttribute(reader);
                        if (text.Equals("absoluteday", StringComparison.OrdinalIgnoreCase))
                        {
                            schedule.FrequencyType = FrequencyType.Monthly;
                        }
                        else if (text.Equals("relativeday", StringComparison.OrdinalIgnoreCase))
                        {
                            schedule.FrequencyType = FrequencyType.MonthlyRelative;
                        }
                    }
                    else if ("every".Equals(reader.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        schedule.FrequencyRecurrenceFactor = XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader));
                    }
                }
            }
            reader.Read();

            if (schedule.FrequencyType == FrequencyType.Monthly)
            {
                ReadMonthlyAbsoluteElement(schedule, reader);
            }
            else if (schedule.FrequencyType == FrequencyType.MonthlyRelative)
            {
                ReadMonthlyRelativeElement(schedule, reader);
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// The day attribute becomes the day of month in FrequencyInterval.
        /// </summary>
        private static void ReadMonthlyAbsoluteElement(Schedule schedule, XmlReader reader)
        {
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    if ("day".Equals(reader.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        schedule.FrequencyInterval = XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader));
                    }
                }
            }
            reader.Read();
        }

        /// <summary>
        /// offset becomes FrequencyRelativeInterval and throws ArgumentOutOfRangeException for any
        /// text other than the five lowercase names, which aborts the whole parse. Other attributes
        /// go to MonthRelativeFromAttribute, which handles only day.
        /// </summary>
        private static void ReadMonthlyRelativeElement(Schedule schedule, XmlReader reader)
        {
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    if ("offset".Equals(reader.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        schedule.FrequencyRelativeInterval = GetFrequencyRelativeIntervalEnum(Helper.StringFromXmlAttribute(reader));
                    }
                    else
                    {
                        Helper.MonthRelativeFromAttribute(schedule, reader);
                    }
                }
            }
            reader.Read(); // skip element 'relativeday' completely as no 'inner' value
        }

        /// <summary>
        /// A self-closing subday, as ToXml writes for sub-day types other than Once and Hour, is
        /// consumed and the sub-day settings keep their current values.
        /// </summary>
        private static void ReadSubdayElement(Schedule schedule, XmlReader reader)
        {
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    if ("type".Equals(reader.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        string text = Helper.StringFromXmlAttribute(reader);
                        if (text.Equals("once", StringComparison.OrdinalIgnoreCase))
                        {
                            schedule.FrequencySubDayType = FrequencySubDayType.Once;
                        }
                        else if (text.Equals("recurring", StringComparison.OrdinalIgnoreCase))
                        {
                            // recurring is mapped to Unknown as a marker so the dispatch below
                            // picks the recurring reader. That reader changes it to Hour only when
                            // a frequency attribute is present.
                            schedule.FrequencySubDayType = FrequencySubDayType.Unknown;
                        }
                    }
                }
            }
            reader.Read();

            
            if (schedule.FrequencySubDayType == FrequencySubDayType.Once)
            {
                ReadSubTypeOnceElement(schedule, reader);
            }
            else if (schedule.FrequencySubDayType == FrequencySubDayType.Unknown)
            {
                ReadSubTypeRecurringElement(schedule, reader);
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// timeofday seconds become ActiveStartTimeOfDay, so 57600 gives 16:00. The end time is
        /// left as it was.
        /// </summary>
        private static void ReadSubTypeOnceElement(Schedule schedule, XmlReader reader)
        {
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    if ("timeofday".Equals(reader.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        schedule.ActiveStartTimeOfDay = TimeSpan.FromSeconds(XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader)));
                    }
                }
            }
            reader.Read();
        }

        /// <summary>
        /// Reads the hourly window. frequency is in seconds and is reduced to whole hours with
        /// integer division, so 7200 gives 2 and 5400 gives 1.
        /// </summary>
        private static void ReadSubTypeRecurringElement(Schedule schedule, XmlReader reader)
        {
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    if ("frequency".Equals(reader.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        int frequency = XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader));
                        schedule.FrequencySubDayType = FrequencySubDayType.Hour;
                        schedule.FrequencySubDayInterval = frequency / 60 / 60;
                    }
                    else if ("starttimeofday".Equals(reader.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        schedule.ActiveStartTimeOfDay = TimeSpan.FromSeconds(XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader)));
                    }
                    else if ("endtimeofday".Equals(reader.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        schedule.ActiveEndTimeOfDay = TimeSpan.FromSeconds(XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader)));
                    }
                }
            }
            reader.Read();
        }

        /// <summary>
        /// Both monthly forms map to monthly; the nested element written in ToXml carries the
        /// distinction. Anything else, including Unknown, becomes unknown.
        /// </summary>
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
                    return "monthly";
                default:
                    return "unknown";
            }
        }

        /// <summary>
        /// Matches exact lowercase text, unlike the case-insensitive attribute names. monthly
        /// always maps to Monthly, and unknown text falls back to FrequencyType.Unknown instead of
        /// throwing.
        /// </summary>
        private static FrequencyType GetFrequencyTypeEnum(string text)
        {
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

        /// <summary>
        /// Unlisted values are written as unknown, which GetFrequencyRelativeIntervalEnum rejects
        /// when the XML is read back.
        /// </summary>
        private static string GetFrequencyRelativeIntervalText(FrequencyRelativeInterval frequencyRelativeInterval)
        {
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

        /// <summary>
        /// Inverse of the text mapping above for the five known offsets. Unlike
        /// GetFrequencyTypeEnum, it throws rather than falling back.
        /// </summary>
        private static FrequencyRelativeInterval GetFrequencyRelativeIntervalEnum(string text)
        {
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
                    throw new ArgumentOutOfRangeException("text", "Invalid FrequencyRelativeInterval");
            }
        }

        /// <summary>
        /// Turns the MonthlyRelative day code into the day attribute text, the inverse of
        /// Helper.MonthRelativeFromAttribute; for example, 8 gives weekday.
        /// </summary>
        private static string GetRelativeDayText(int frequencyInterval)
        {
            switch (frequencyInterval)
            {
                // monday..sunday: as they are used as interval-index, they are valid range 0..6
                case 0:
                    {
                        return "monday";
                    }
                case 1:
                    {
                        return "tuesday";
                    }
                case 2:
                    {
                        return "wednesday";
                    }
                case 3:
                    {
                        return "thursday";
                    }
                case 4:
                    {
                        return "friday";
                    }
                case 5:
                    {
                        return "saturday";
                    }
                case 6:
                    {
                        return "sunday";
                    }
                default: break;
            }

            // for all ints outside 0-6, see specification
            switch (frequencyInterval)
            {
                case 7:
                    {
                        return "day";
                    }
                case 8:
                    {
                        return "weekday";
                    }
                case 9:
                    {
                        return "weekendday";
                    }
                default: throw new ArgumentException("Invalid frequency interval", "frequencyInterval");
            }
        }

        /// <summary>
        /// Checks FrequencyInterval against the range its frequency type uses: Daily 1 to 100 days,
        /// Monthly days 1 to 31, and MonthlyRelative codes 0 to 9 as GetRelativeDayText accepts.
        /// Weekly masks must be 1 to 127, where 127 is all seven weekday bits and 0, meaning no
        /// day, is rejected. Any other type, such as Unknown, passes without a check.
        /// </summary>
        internal static bool IsFrequencyIntervalValid(FrequencyType frequencyType, int frequencyInterval)
        {
            switch (frequencyType)
            {
                case FrequencyType.Daily:
                    return 1 <= frequencyInterval
                        && frequencyInterval <= 100;
                case FrequencyType.Monthly:
                    return 1 <= frequencyInterval
                        && frequencyInterval <= 31;
                case FrequencyType.MonthlyRelative:
                    return 0 <= frequencyInterval
                        && frequencyInterval <= 9;
                case FrequencyType.Weekly:
                    return 1 <= frequencyInterval
                        && frequencyInterval <= 127;
                default:
                    break;
            }
            return true;
        }

    }
}
