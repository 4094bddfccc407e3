/*
 * Holds a recurrence rule (frequency, interval, sub-day timing and active hours) and converts it
 * to and from a <schedule> XML element with a <frequency> child and a <subday> child. ToXml writes
 * the whole tree in one pass. FromXml walks it with a chain of private readers; each expects the
 * reader on its element's start tag and leaves it just past that element, so the caller can go on
 * or consume its own end tag. Helper reads text and attribute values and turns weekday names into
 * FrequencyInterval numbers. Anything missing from the XML keeps the constructor's defaults.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Globalization;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Class that holds a schedule
    /// </summary>
    public sealed class Schedule
    {
        /// <summary>
        /// Gets or sets the type of the frequency.
        /// </summary>
        /// <value>The type of the frequency.</value>
        public FrequencyType FrequencyType { set; get; }

        /// <summary>
        /// Gets or sets the frequency recurrence factor.
        /// </summary>
        /// <value>1..n - number of specific days, weeks or months between recurrence of schedule.</value>
        public int FrequencyRecurrenceFactor { set; get; }

        /// <summary>
        /// Gets or sets the frequency interval.
        /// </summary>
        /// <value>For Weekly FrequencyType (value is a bitmask of week days [1=monday,2=tuesday,4=wednesday,8=thursday,16=friday,32=saturday,64=sunday]).
        /// For Monthly FrequencyType value is 1..n - specific day in month.
        /// For MonthlyRelative FrequencyType value is weekday (0-6 or 7="day", 8="weekday", 9=weekendday.</value>
        public int FrequencyInterval { set; get; }

        /// <summary>
        /// Gets or sets the frequency relative interval.
        /// Used for MonthlyRelative FrequencyType value.
        /// </summary>
        /// <value>The frequency relative interval.</value>
        public FrequencyRelativeInterval FrequencyRelativeInterval { set; get; }

        /// <summary>
        /// Gets or sets the type of the once a day type.
        /// </summary>
        /// <value>The type of the once a day type.</value>
        public FrequencySubDayType FrequencySubDayType { set; get; }

        /// <summary>
        /// Gets or sets the frequency interval within the active time period.
        /// </summary>
        /// <value>The frequency interval.</value>
        public int FrequencySubDayInterval { set; get; }

        /// <summary>
        /// Gets or sets the active start time of day.
        /// </summary>
        /// <value>The active start time of day.</value>
        public TimeSpan ActiveStartTimeOfDay { set; get; }

        /// <summary>
        /// Gets or sets the active end time of day.
        /// </summary>
        /// <value>The active end time of day.</value>
        public TimeSpan ActiveEndTimeOfDay { set; get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Schedule"/> class.
        /// Default value is once daily at 00:00:00
        /// </summary>
        public Schedule()
        {
            // FromXml also starts from these values, so any attribute or element absent from the
            // XML keeps them.
            SetDefaults();
        }

        /// <summary>
        /// Expects a reader that has not been read yet, so the first Read moves onto the root
        /// element. An empty input or an empty root returns the defaults. Inside the root the loop
        /// dispatches each child element and stops at the first non-element node, normally the
        /// root's end tag, which ReadEndElement then consumes.
        /// </summary>
        internal static Schedule FromXml(XmlReader reader)
        {
            Schedule schedule = new Schedule();
            if (!reader.Read())
            {
                return schedule;
            }
            
            if (!reader.IsEmptyElement)
            {
                // Only a root named schedule has its attributes stepped over, and
                // ReadScheduleAttributes also moves the reader onto the first child.
                if (reader.NodeType == XmlNodeType.Element && "schedule".Equals(reader.Name, StringComparison.OrdinalIgnoreCase))
                {
                    ReadScheduleAttributes(schedule, reader);
                }

                while (reader.NodeType == XmlNodeType.Element)
                {
                    string elementName = reader.Name;
                    // Frequence specific stuff
                    if ("frequency".Equals(elementName, StringComparison.OrdinalIgnoreCase))
                    {
                        Schedule.ReadFrequencyElement(schedule, reader);
                    } 
                    else if ("subday".Equals(elementName, StringComparison.OrdinalIgnoreCase))
                    {
                        Schedule.ReadSubdayElement(schedule, reader);
                    }
                    else
                    {
                        // Any other element is passed by moving one node forward.
                        reader.Read();
                    }
                }
                reader.ReadEndElement();
            }

            return schedule;
        }

        /// <summary>
        /// Whitespace and comments are dropped because FromXml's loop runs only while the current
        /// node is an element. Indentation between &lt;frequency&gt; and &lt;subday&gt; would
        /// otherwise end the loop early.
        /// </summary>
        internal static Schedule FromXml(string scheduleXml)
        {
            using (StringReader stringReader = new StringReader(scheduleXml))
            {
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                readerSettings.IgnoreWhitespace = true;
                readerSettings.IgnoreComments = true;
                
                using(XmlReader reader = XmlReader.Create(stringReader, readerSettings))
                {
                    return FromXml(reader);
                }
            }
        }

        /// <summary>
        /// ActiveEndTimeOfDay is one second before midnight, 23:59:59 or 86399 seconds. Under
        /// Daily, a FrequencyInterval of 1 means every day, because the daily element's every
        /// attribute maps to FrequencyInterval.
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
        /// Writes the schedule as one element. The creationtime attribute holds the current local
        /// time in round-trip "o" format and is not read back by FromXml.
        /// </summary>
        internal void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("schedule");
            writer.WriteAttributeString("creationtime", DateTime.Now.ToString("o", CultureInfo.InvariantCulture));

            // Frequency element
            writer.WriteStartElement("frequency");
            // Monthly and MonthlyRelative both write "monthly". When ReadMonthlyElement reads the
            // XML back, the nested monthly element's type attribute, absoluteday or relativeday,
            // is what tells them apart.
            writer.WriteAttributeString("type", GetFrequencyTypeText(FrequencyType));

            switch (FrequencyType)
            {
                // Daily keeps its day count in FrequencyInterval, not FrequencyRecurrenceFactor,
                // and ReadDailyElement reads it back the same way.
                case FrequencyType.Daily:
                    {
                        writer.WriteStartElement("daily");
                        writer.WriteAttributeString("every", XmlConvert.ToString(FrequencyInterval));
                        writer.WriteEndElement();
                        break;
                    }

                case FrequencyType.Weekly:
                    {
                        writer.WriteStartElement("weekly");
                        writer.WriteAttributeString("every", XmlConvert.ToString(FrequencyRecurrenceFactor));
                        // Each day is tested against its bit and written as "true" or "false",
                        // lowercased from Convert's "True"/"False". A FrequencyInterval of 17
                        // makes monday and friday true and all the other days false.
                        writer.WriteAttributeString("monday", Convert.ToString((FrequencyInterval & 1) > 0).ToLowerInvariant());
                        writer.WriteAttributeString("tuesday", Convert.ToString((FrequencyInterval & 2) > 0).ToLowerInvariant());
                        writer.WriteAttributeString("wednesday", Convert.ToString((FrequencyInterval & 4) > 0).ToLowerInvariant());
                        writer.WriteAttributeString("thursday", Convert.ToString((FrequencyInterval & 8) > 0).ToLowerInvariant());
                        writer.WriteAttributeString("friday", Convert.ToString((FrequencyInterval & 16) > 0).ToLowerInvariant());
                        writer.WriteAttributeString("saturday", Convert.ToString((FrequencyInterval & 32) > 0).ToLowerInvariant());
                        writer.WriteAttributeString("sunday", Convert.ToString((FrequencyInterval & 64) > 0).ToLowerInvariant());
                        writer.WriteEndElement();
                        break;
                    }

                case FrequencyType.Monthly:
                    {
                        writer.WriteStartElement("monthly");
                        writer.WriteAttributeString("type", "absoluteday");
                        writer.WriteAttributeString("every", XmlConvert.ToString(FrequencyRecurrenceFactor));
                        writer.WriteStartElement("absoluteday");
                        writer.WriteAttributeString("day", XmlConvert.ToString(FrequencyInterval));
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                        break;
                    }

                case FrequencyType.MonthlyRelative:
                    {
                        writer.WriteStartElement("monthly");
                        writer.WriteAttributeString("type", "relativeday");
                        writer.WriteAttributeString("every", XmlConvert.ToString(FrequencyRecurrenceFactor));
                        writer.WriteStartElement("relativeday");
                        // GetRelativeDayText throws for a FrequencyInterval outside 0..9, which
                        // leaves the writer inside the relativeday element.
                        writer.WriteAttributeString("offset", GetFrequencyRelativeIntervalText(FrequencyRelativeInterval));
                        writer.WriteAttributeString("day", GetRelativeDayText(FrequencyInterval));
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                        break;
                    }
            }
            writer.WriteEndElement();

            // Subday element
            writer.WriteStartElement("subday");
            // Sub-day types other than Once and Hour write an empty subday element with no type
            // attribute, which ReadSubdayElement accepts and skips.
            switch (FrequencySubDayType)
            {
                case FrequencySubDayType.Once:
                    { // event will happen once each day at a specified time
                        writer.WriteAttributeString("type", "once");
                        writer.WriteStartElement("once");
                        // Times are written as whole seconds since midnight, rounded, so 08:30:00
                        // becomes 30600.
                        writer.WriteAttributeString("timeofday", XmlConvert.ToString(Math.Round(ActiveStartTimeOfDay.TotalSeconds)));
                        writer.WriteEndElement();
                        break;
                    }

                case FrequencySubDayType.Hour:
                    { // event recurs within an active time period
                        writer.WriteAttributeString("type", "recurring");
                        writer.WriteStartElement("recurring");
                        // Hours become seconds, so an interval of 2 gives 7200.
                        // ReadSubTypeRecurringElement divides by 3600 again when reading it back.
                        int secondsFrequency = FrequencySubDayInterval * 60 * 60;
                        writer.WriteAttributeString("frequency", XmlConvert.ToString(secondsFrequency));
                        writer.WriteAttributeString("starttimeofday", XmlConvert.ToString(Math.Round(ActiveStartTimeOfDay.TotalSeconds)));
                        writer.WriteAttributeString("endtimeofday", XmlConvert.ToString(Math.Round(ActiveEndTimeOfDay.TotalSeconds)));
                        writer.WriteEndElement();
                        break;
                    }
            }
            writer.WriteEndElement();

            writer.WriteEndElement(); // schedule element
        }

        /// <summary>
        /// The declaration is omitted so the string starts at &lt;schedule&gt;. The builder is read
        /// only after the using block disposes the writer, which flushes its buffered output;
        /// reading it inside the block could miss the closing tags.
        /// </summary>
        internal string ToXml()
        {
            StringBuilder builder = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            
            using (XmlWriter writer = XmlWriter.Create(builder, settings))
            {
                ToXml(writer);
            }

            return builder.ToString();
        }

        // Reads schedule attributes
        private static void ReadScheduleAttributes(Schedule schedule, XmlReader reader)
        {
            // The loop only moves across the root's attributes and stores none of them, so
            // creationtime is dropped. The final Read goes from the last attribute, or from the
            // element itself, to the first child.
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                }
            }

            reader.Read();
        }

        /// <summary>
        /// Sets FrequencyType from the type attribute, steps onto the child element, lets the
        /// matching reader consume it, and then consumes &lt;/frequency&gt;. Here "monthly" maps to
        /// Monthly, which ReadMonthlyElement may change to MonthlyRelative. Without a type
        /// attribute the current FrequencyType, Daily by default, decides which child reader runs.
        /// For Unknown no child reader runs at all.
        /// </summary>
        private static void ReadFrequencyElement(Schedule schedule, XmlReader reader)
        {
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    string attributeName = reader.Name;
                    if ("type".Equals(attributeName, StringComparison.OrdinalIgnoreCase))
                    {
                        schedule.FrequencyType = Schedule.GetFrequencyTypeEnum(Helper.StringFromXmlAttribute(reader));
                    }
                }
            }

            reader.Read();

            // Frequence specific stuff
            if (schedule.FrequencyType == FrequencyType.Daily) // Daily / repeats every xx days
            {
                ReadDailyElement(schedule, reader);
            }
            else if (schedule.FrequencyType == FrequencyType.Weekly) // Weekly
            {
                ReadWeeklyElement(schedule, reader);
            }
            else if (schedule.FrequencyType == FrequencyType.Monthly || schedule.FrequencyType == FrequencyType.MonthlyRelative) // Monthly
            {
                ReadMonthlyElement(schedule, reader);
            }

            reader.ReadEndElement();
        }

        // Reads schedule daily element
        private static void ReadDailyElement(Schedule schedule, XmlReader reader)
        {
            // Only every is used, and it goes to FrequencyInterval, so every="3" gives 3.
            // XmlConvert.ToInt32 throws FormatException on a non-integer value. The Read then
            // moves past the daily element, which ToXml writes as an empty element.
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    string attributeName = reader.Name;
                    if ("every".Equals(attributeName, StringComparison.OrdinalIgnoreCase))
                    {
                        schedule.FrequencyInterval = XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader));
                    }
                }
            }

            reader.Read();
        }

        // Reads schedule weekly element
        private static void ReadWeeklyElement(Schedule schedule, XmlReader reader)
        {
            if (reader.HasAttributes)
            {
                // Cleared first because day bits are only ORed in, and the default
                // FrequencyInterval of 1 would otherwise leave Monday set whatever the XML says.
                schedule.FrequencyInterval = 0;
                while (reader.MoveToNextAttribute())
                {
                    string attributeName = reader.Name;
                    if ("every".Equals(attributeName, StringComparison.OrdinalIgnoreCase))
                    {
                        schedule.FrequencyRecurrenceFactor = XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader));
                    }

                    // Every attribute, including every, is passed to WeekDayFromAttribute, which
                    // acts only on the seven day names.
                    Helper.WeekDayFromAttribute(schedule, reader);
                }
            }
            reader.Read();
        }

        // Reads schedule monthly element
        private static void ReadMonthlyElement(Schedule schedule, XmlReader reader)
        {
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    string attributeName = reader.Name;
                    // The type attribute refines the Monthly value set from the frequency element.
                    // absoluteday keeps Monthly, relativeday switches to MonthlyRelative, and any
                    // other value leaves FrequencyType as it was.
                    if ("type".Equals(attributeName, StringComparison.OrdinalIgnoreCase))
                    {
                        string val = Helper.StringFromXmlAttribute(reader);
                        if ("absoluteday".Equals(val, StringComparison.OrdinalIgnoreCase)) // OnTheDayEveryMonths
                        {
                            schedule.FrequencyType = FrequencyType.Monthly;
                        }
                        if ("relativeday".Equals(val, StringComparison.OrdinalIgnoreCase)) // OnTheRelativeDayEveryMonths
                        {
                            schedule.FrequencyType = FrequencyType.MonthlyRelative;
                        }
                    }

                    // every is the number of months between runs and goes to
                    // FrequencyRecurrenceFactor.
                    if ("every".Equals(attributeName, StringComparison.OrdinalIgnoreCase))
                    {
                        schedule.FrequencyRecurrenceFactor = XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader));
                    }
                }
            }

            // Moves onto the absoluteday or relativeday child. The matching reader consumes that
            // child, and ReadEndElement then closes monthly.
            reader.Read();

            // Frequence specific stuff
            if (schedule.FrequencyType == FrequencyType.Monthly) // Monthly / OnTheDayEveryMonths
            {
                ReadMonthlyAbsoluteElement(schedule, reader);
            }
            else if (schedule.FrequencyType == FrequencyType.MonthlyRelative) // OnTheRelativeDayEveryMonths
            {
                ReadMonthlyRelativeElement(schedule, reader);
            }

            reader.ReadEndElement(); // child
        }

        // Reads schedule absoluteday element
        private static void ReadMonthlyAbsoluteElement(Schedule schedule, XmlReader reader)
        {
            // The day attribute is the day of the month, so day="15" sets FrequencyInterval to 15.
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    string attributeName = reader.Name;
                    if ("day".Equals(attributeName, StringComparison.OrdinalIgnoreCase))
                    {
                        schedule.FrequencyInterval = XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader));
                    }
                }
            }

            reader.Read();
        }

        // Reads schedule relativeday element
        private static void ReadMonthlyRelativeElement(Schedule schedule, XmlReader reader)
        {
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    string attributeName = reader.Name;
                    if ("offset".Equals(attributeName, StringComparison.OrdinalIgnoreCase))
                    {
                        // An offset other than first, second, third, fourth or last, matched
                        // case-sensitively, throws ArgumentOutOfRangeException and ends the whole
                        // parse.
                        schedule.FrequencyRelativeInterval = 
                            Schedule.GetFrequencyRelativeIntervalEnum(Helper.StringFromXmlAttribute(reader));
                    }
                    // Called for every attribute, but only day changes FrequencyInterval. For
                    // example, offset="last" day="friday" gives Last and 4.
                    Helper.MonthRelativeFromAttribute(schedule, reader);
                }
            }

            reader.Read();
        }

        // Reads schedule subday element
        private static void ReadSubdayElement(Schedule schedule, XmlReader reader)
        {
            // An empty subday, as ToXml writes for sub-day types other than Once and Hour, is
            // skipped and the sub-day defaults stay.
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    string attributeName = reader.Name;
                    if ("type".Equals(attributeName, StringComparison.OrdinalIgnoreCase))
                    {
                        string val = Helper.StringFromXmlAttribute(reader);
                        if ("once".Equals(val, StringComparison.OrdinalIgnoreCase))
                        {
                            schedule.FrequencySubDayType = FrequencySubDayType.Once;
                        }
                        if ("recurring".Equals(val, StringComparison.OrdinalIgnoreCase))
                        {
                            // recurring is held as Unknown until ReadSubTypeRecurringElement finds
                            // a frequency attribute and sets Hour. Without that attribute it stays
                            // Unknown.
                            schedule.FrequencySubDayType = FrequencySubDayType.Unknown;
                        }
                    }
                }
            }

            // Without a type attribute the current FrequencySubDayType, Once by default, decides
            // which child reader runs. For any other type no child reader runs.
            reader.Read();

            //Type specific stuff
            if (schedule.FrequencySubDayType == FrequencySubDayType.Once) // Subday once
            {
                ReadSubTypeOnceElement(schedule, reader);
            }
            else if (schedule.FrequencySubDayType == FrequencySubDayType.Unknown) // Recurring
            {
                ReadSubTypeRecurringElement(schedule, reader);
            }

            reader.ReadEndElement();
        }

        // Reads schedule subday once element
        private static void ReadSubTypeOnceElement(Schedule schedule, XmlReader reader)
        {
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    string attributeName = reader.Name;
                    if ("timeofday".Equals(attributeName, StringComparison.OrdinalIgnoreCase))
                    {
                        // timeofday is whole seconds since midnight, so 30600 gives 08:30:00. Only
                        // ActiveStartTimeOfDay is set, and the end time keeps its value.
                        schedule.ActiveStartTimeOfDay = TimeSpan.FromSeconds(XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader)));
                    }
                }
            }

            reader.Read();
        }

        // Reads schedule subday recurring element
        private static void ReadSubTypeRecurringElement(Schedule schedule, XmlReader reader)
        {
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    string attributeName = reader.Name;
                    if ("frequency".Equals(attributeName, StringComparison.OrdinalIgnoreCase))
                    {
                        // Seconds become whole hours by integer division, so 7200 gives 2, and
                        // 5400 gives 1 because the half hour is cut off.
                        int freq = XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader));
                        schedule.FrequencySubDayType = FrequencySubDayType.Hour;
                        schedule.FrequencySubDayInterval = freq / 60 / 60;
                    }
                    if ("starttimeofday".Equals(attributeName, StringComparison.OrdinalIgnoreCase))
                    {
                        schedule.ActiveStartTimeOfDay = TimeSpan.FromSeconds(XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader)));
                    }
                    if ("endtimeofday".Equals(attributeName, StringComparison.OrdinalIgnoreCase))
                    {
                        // endtimeofday="86399" gives 23:59:59, which is the same as the default
                        // end time.
                        schedule.ActiveEndTimeOfDay = TimeSpan.FromSeconds(XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader)));
                    }
                }
            }
            reader.Read();
        }

        /// <summary>
        /// Monthly and MonthlyRelative share "monthly". Unknown or any other value writes
        /// "unknown", which GetFrequencyTypeEnum reads back as Unknown.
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
            }

            return "unknown";
        }

        /// <summary>
        /// Matches case-sensitively, unlike the element and attribute names, so "Daily" or
        /// "unknown" gives Unknown. "monthly" always gives Monthly, which ReadMonthlyElement may
        /// then refine.
        /// </summary>
        private static FrequencyType GetFrequencyTypeEnum(string text)
        {
            switch (text)
            {
                case "daily":
                    return FrequencyType.Daily;
                case "monthly":
                    return FrequencyType.Monthly;
                case "weekly":
                    return FrequencyType.Weekly;
            }

            return FrequencyType.Unknown;
        }

        /// <summary>
        /// Values outside the five named offsets write "unknown", which
        /// GetFrequencyRelativeIntervalEnum rejects when the XML is read back.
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
            }

            return "unknown";
        }

        /// <summary>
        /// Inverse of GetFrequencyRelativeIntervalText for the five named offsets; any other text,
        /// including a different case, throws.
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
            }

            throw new ArgumentOutOfRangeException("Invalid FrequencyRelativeInterval");
        }

        /// <summary>
        /// Inverse of Helper.MonthRelativeFromAttribute: 0..6 name monday..sunday, and 7..9 name
        /// day, weekday and weekendday. The switch reads the FrequencyInterval property, and any
        /// value outside 0..9 throws ArgumentException.
        /// </summary>
        private string GetRelativeDayText(int frequencyInterval)
        {
            switch (FrequencyInterval)
            {
                case 0:
                    return "monday";
                case 1:
                    return "tuesday";
                case 2:
                    return "wednesday";
                case 3:
                    return "thursday";
                case 4:
                    return "friday";
                case 5:
                    return "saturday";
                case 6:
                    return "sunday";
                case 7:
                    return "day";
                case 8:
                    return "weekday";
                case 9:
                    return "weekendday";
                default:
                    throw new ArgumentException("Invalid frequency interval");
            }
        }
    }
}
