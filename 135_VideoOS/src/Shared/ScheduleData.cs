/*
 * Describes when something recurs (daily, weekly, monthly on a day number or monthly on a relative
 * day, either once or repeatedly inside a daily time window) and converts it to and from a
 * schedule XML element. _frequencyInterval changes meaning with the type: the every value for
 * daily, a weekday bitmask for weekly, a day number for monthly and a 0–9 day index for relative
 * monthly. ToXml writes a frequency child and a subday child. FromXml starts from the defaults and
 * hands each child to a Read helper that consumes it. Sub-day intervals are written in seconds and
 * read back as hours or minutes.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;
using VideoOS.Shared.Properties;

namespace VideoOS.Shared
{
	public sealed class ScheduleData
	{
		#region private data
		private DateTime _creationTime;
		private FrequencyType _frequencyType;
		private int _frequencyInterval;
		private FrequencyRelativeInterval _frequencyRelativeInterval;
		/// <summary>
		/// The every value of weekly and monthly schedules; daily schedules keep theirs in
		/// _frequencyInterval instead.
		/// </summary>
		private int _frequencyRecurrenceFactor;

		private FrequencySubDayType _frequencySubDayType;
		/// <summary>
		/// A count of hours or of minutes according to _frequencySubDayType; ToXml converts it to
		/// seconds.
		/// </summary>
		private int _frequencySubDayInterval;

		/// <summary>
		/// Serves as the single time of day for a Once schedule and as the window start for a
		/// recurring one.
		/// </summary>
		private TimeSpan _startTime;
		private TimeSpan _endTime;

		/// <summary>
		/// 23:59:59, that is 86399 seconds, the largest end time kept.
		/// </summary>
		private static TimeSpan MaxTimeSpan
		{
			get { return new TimeSpan(0, 23, 59, 59); }
		}
		#endregion

		#region public access

		public DateTime CreationTime
		{
			get { return _creationTime; }
			set { _creationTime = value; }
		}

		public FrequencyType FrequencyType
		{
			get { return _frequencyType; }
			set { _frequencyType = value; }
		}

		public int FrequencyInterval
		{
			get { return _frequencyInterval; }
			set { _frequencyInterval = value; }
		}

		public FrequencyRelativeInterval FrequencyRelativeInterval
		{
			get { return _frequencyRelativeInterval; }
			set { _frequencyRelativeInterval = value; }
		}

		public int FrequencyRecurrenceFactor
		{
			get { return _frequencyRecurrenceFactor; }
			set { _frequencyRecurrenceFactor = value; }
		}

		public FrequencySubDayType FrequencySubDayType
		{
			get { return _frequencySubDayType; }
			set { _frequencySubDayType = value; }
		}

		public int FrequencySubDayInterval
		{
			get { return _frequencySubDayInterval; }
			set { _frequencySubDayInterval = value; }
		}

		public TimeSpan ActiveStartTime
		{
			get { return _startTime; }
			set { _startTime = value; }
		}

		/// <summary>
		/// the max is 23:59:59
		/// </summary>
		public TimeSpan ActiveEndTime
		{
			get { return _endTime; }
			// Larger values are clamped, so 24:00:00, or 86400 seconds read from XML, is stored as
			// 23:59:59; ActiveStartTime has no such limit.
			set { _endTime = value > MaxTimeSpan ? MaxTimeSpan : value; }
		}
		#endregion

		public ScheduleData()
		{
			SetDefaults();
		}

		/// <summary>
		/// The defaults are weekly, every week, with bitmask 64 (0x40), which ToXml writes as
		/// Sunday only, plus no sub-day repetition and a window covering the whole day.
		/// </summary>
		private void SetDefaults()
		{
			_creationTime = DateTime.UtcNow;
			_frequencyType = FrequencyType.Weekly;

			_frequencyRecurrenceFactor = 1;
			_frequencyInterval = 64;

			_frequencySubDayType = FrequencySubDayType.Unknown;
			_frequencySubDayInterval = 0;

			_startTime = TimeSpan.Zero;
			_endTime = MaxTimeSpan;
		}

        /// <summary>
        /// Collects the errors found into one message, one line each, and throws
        /// ValidateScheduleDataException only when that message is non-empty; its one check is the
        /// weekly day mask.
        /// </summary>
        public void Validate()
        {
            StringBuilder errorsList = new StringBuilder();

            // A weekly schedule needs at least one weekday.
            if ((FrequencyType == FrequencyType.Weekly) && (FrequencyInterval == 0))
            {
                errorsList.AppendLine(Resources.InvalidWeeklySchedule);
            }

            // Is there errors?
            if (errorsList.Length > 0)
            {
                throw new ValidateScheduleDataException(errorsList.ToString());
            }
        }

		/// <summary>
		/// Maps 0–6 to monday through sunday and 7–9 to day, weekday and weekendday, reading
		/// _frequencyInterval; any other value throws ArgumentException, which aborts ToXml partway
		/// through a MonthlyRelative write.
		/// </summary>
		private string GetRelativeDayText(int frequencyInterval)
		{
			// compare with Helper.MonthRelativeFromAttribute
			switch (_frequencyInterval)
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
		/// <summary>
		/// Writes the element with a creationtime attribute, a frequency child and a subday child.
		/// Unknown types still produce their wrapper elements, left empty, and the readers detect
		/// these and step over them.
		/// </summary>
		internal void ToXml(XmlWriter writer, string element)
		{
			writer.WriteStartElement(element);
			// schedule
			writer.WriteAttributeString("creationtime", _creationTime.ToString("o", CultureInfo.InvariantCulture));
			writer.WriteStartElement("frequency");
			// MonthlyRelative is also written as monthly; the monthly element's type attribute
			// tells the two apart on reading.
			writer.WriteAttributeString("type", GetFrequencyTypeText(_frequencyType));
			switch (_frequencyType)
			{
				case FrequencyType.Daily:
					writer.WriteStartElement("daily");
					writer.WriteAttributeString("every", XmlConvert.ToString(_frequencyInterval));
					writer.WriteEndElement();
					break;
				case FrequencyType.Weekly:
					writer.WriteStartElement("weekly");
					writer.WriteAttributeString("every", XmlConvert.ToString(_frequencyRecurrenceFactor));
					// Each weekday is the lower-case text of one bit; for example, a mask of 65
					// (0x41) gives monday and sunday "true" and the other five "false".
					writer.WriteAttributeString("monday", Convert.ToString((_frequencyInterval & 0x01) > 0).ToLowerInvariant());
					writer.WriteAttributeString("tuesday", Convert.ToString((_frequencyInterval & 0x02) > 0).ToLowerInvariant());
					writer.WriteAttributeString("wednesday", Convert.ToString((_frequencyInterval & 0x04) > 0).ToLowerInvariant());
					writer.WriteAttributeString("thursday", Convert.ToString((_frequencyInterval & 0x08) > 0).ToLowerInvariant());
					writer.WriteAttributeString("friday", Convert.ToString((_frequencyInterval & 0x10) > 0).ToLowerInvariant());
					writer.WriteAttributeString("saturday", Convert.ToString((_frequencyInterval & 0x20) > 0).ToLowerInvariant());
					writer.WriteAttributeString("sunday", Convert.ToString((_frequencyInterval & 0x40) > 0).ToLowerInvariant());
					writer.WriteEndElement();
					break;
				case FrequencyType.Monthly:
					writer.WriteStartElement("monthly");
					writer.WriteAttributeString("type", "absoluteday");
					writer.WriteAttributeString("every", XmlConvert.ToString(_frequencyRecurrenceFactor));
					writer.WriteStartElement("absoluteday");
					writer.WriteAttributeString("day", XmlConvert.ToString(_frequencyInterval));
					writer.WriteEndElement();
					writer.WriteEndElement();
					break;
				case FrequencyType.MonthlyRelative:
					writer.WriteStartElement("monthly");
					writer.WriteAttributeString("type", "relativeday");
					writer.WriteAttributeString("every", XmlConvert.ToString(_frequencyRecurrenceFactor));
					writer.WriteStartElement("relativeday");
					writer.WriteAttributeString("offset", GetFrequencyRelativeIntervalText(_frequencyRelativeInterval));
					writer.WriteAttributeString("day", GetRelativeDayText(_frequencyInterval));
					writer.WriteEndElement();
					writer.WriteEndElement();
					break;
				case FrequencyType.Unknown:
					break;
			}
			writer.WriteEndElement();

			writer.WriteStartElement("subday");
			switch (_frequencySubDayType)
			{
				case FrequencySubDayType.Once:
					writer.WriteAttributeString("type", "once");
					writer.WriteStartElement("once");
					// Seconds since midnight, rounded to whole seconds; 01:30:00 is written as
					// 5400.
					writer.WriteAttributeString("timeofday", XmlConvert.ToString(Math.Round(_startTime.TotalSeconds)));
					writer.WriteEndElement();
					break;
				case FrequencySubDayType.Hour:
				case FrequencySubDayType.Minute:
					writer.WriteAttributeString("type", "recurring");
					writer.WriteStartElement("recurring");
					// Converted to seconds: Hour 2 becomes 2 × 60 × 60 = 7200, and Minute 15
					// becomes 15 × 60 = 900.
					int seconds = _frequencySubDayInterval;
					if (_frequencySubDayType == FrequencySubDayType.Hour)
					{
						seconds *= 60;
					}
					writer.WriteAttributeString("frequency", XmlConvert.ToString(seconds * 60));
					writer.WriteAttributeString("starttimeofday", XmlConvert.ToString(Math.Round(_startTime.TotalSeconds)));
					writer.WriteAttributeString("endtimeofday", XmlConvert.ToString(Math.Round(_endTime.TotalSeconds)));
					writer.WriteEndElement();
					break;
				case FrequencySubDayType.Unknown:
					break;
			}
			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		/// <summary>
		/// Expects the reader on the schedule element. Fields without a matching element keep the
		/// constructor defaults, including a CreationTime of the current UTC time. Children may
		/// come in any order. An unrecognized node is stepped into with Read rather than skipped.
		/// The loop ends at the first non-element, which ReadEndElement must find to be the
		/// schedule end tag.
		/// </summary>
		internal static ScheduleData FromXml(XmlReader reader)
		{
			ScheduleData schedule = new ScheduleData();
			bool isEmpty = reader.IsEmptyElement;
			if (!isEmpty)
			{
				//restore schedule
				if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals("schedule", StringComparison.CurrentCultureIgnoreCase))
				{
					ReadScheduleAttributes(schedule, reader);
				}
				while (reader.NodeType == XmlNodeType.Element)
				{
					if (reader.Name.Equals("frequency", StringComparison.CurrentCultureIgnoreCase))
					{
						ReadFrequencyElement(schedule, reader);
						continue;
					}
					if (reader.Name.Equals("subday", StringComparison.CurrentCultureIgnoreCase))
					{
						ReadSubdayElement(schedule, reader);
						continue;
					}
					reader.Read();
				}
				reader.ReadEndElement();//skip the schedule node
			}
			return schedule;
		}

		/// <summary>
		/// Only creationtime is taken from the attributes; the final Read moves from the attribute
		/// or element position to the first child of schedule.
		/// </summary>
		private static void ReadScheduleAttributes(ScheduleData schedule, XmlReader reader)
		{
			// attributes
			if (reader.HasAttributes)
			{
				while (reader.MoveToNextAttribute())//enumerate properties
				{
					if (reader.Name.Equals("creationtime", StringComparison.CurrentCultureIgnoreCase))
					{
						// DateTime.Parse throws FormatException on text it cannot read, ending the
						// load.
						schedule.CreationTime = DateTime.Parse(Helper.StringFromXmlAttribute(reader));
					}
				}
			}
			reader.Read();
		}
		/// <summary>
		/// Reads the type, then the one child that matches it; "monthly" always yields Monthly
		/// here, and ReadMonthlyElement may change it to MonthlyRelative.
		/// </summary>
		private static void ReadFrequencyElement(ScheduleData schedule, XmlReader reader)
		{
			// attribute
			if (reader.HasAttributes)
			{
				while (reader.MoveToNextAttribute())//enumerate properties
				{
					if (reader.Name.Equals("type", StringComparison.CurrentCultureIgnoreCase))
					{
						schedule.FrequencyType = GetFrequencyTypeEnum(Helper.StringFromXmlAttribute(reader));
					}
				}
			}
			// An empty frequency element (an unknown type) has no child to read.
			reader.MoveToElement();
			// The MoveToElement above is needed because after the attribute loop the reader sits
			// on an attribute, where IsEmptyElement is always false.
			if (reader.IsEmptyElement)
			{
				reader.Read();
				return;
			}
			reader.Read();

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
			reader.ReadEndElement();//skip the frequency node
		}
		/// <summary>
		/// For a daily schedule the every value goes to FrequencyInterval, matching what ToXml
		/// writes; the daily element is written with no content, so one Read moves past it.
		/// </summary>
		private static void ReadDailyElement(ScheduleData schedule, XmlReader reader)
		{
			if (reader.HasAttributes)
			{
				while (reader.MoveToNextAttribute())//enumerate properties
				{
					if (reader.Name.Equals("every", StringComparison.CurrentCultureIgnoreCase))
					{
						schedule.FrequencyInterval = XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader));
					}
				}
			}
			reader.Read();//skip the daily node
		}
		/// <summary>
		/// The mask is cleared only when the element has attributes, so the resulting value comes
		/// solely from the attribute loop; a weekly element without attributes keeps the previous
		/// mask. Every attribute, including every, is also handed to Helper.WeekDayFromAttribute.
		/// </summary>
		private static void ReadWeeklyElement(ScheduleData schedule, XmlReader reader)
		{
			if (reader.HasAttributes)
			{
				schedule.FrequencyInterval = 0;
				while (reader.MoveToNextAttribute())//enumerate properties
				{
					if (reader.Name.Equals("every", StringComparison.CurrentCultureIgnoreCase))
					{
						schedule.FrequencyRecurrenceFactor = XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader));
					}
					Helper.WeekDayFromAttribute(schedule, reader);
				}
			}
			reader.Read();//skip the weekly node
		}
		/// <summary>
		/// The type attribute picks Monthly for absoluteday or MonthlyRelative for relativeday; any
		/// other value leaves the type unchanged. The every attribute sets the recurrence factor.
		/// The child is then read according to the resulting type, and ReadEndElement consumes the
		/// monthly end tag.
		/// </summary>
		private static void ReadMonthlyElement(ScheduleData schedule, XmlReader reader)
		{
			if (reader.HasAttributes)
			{
				while (reader.MoveToNextAttribute())//enumerate properties
				{
					if (reader.Name.Equals("type", StringComparison.CurrentCultureIgnoreCase))
					{
						string val = Helper.StringFromXmlAttribute(reader);
						if (val.Equals("absoluteday", StringComparison.CurrentCultureIgnoreCase))
						{
							schedule.FrequencyType = FrequencyType.Monthly;
						}
						if (val.Equals("relativeday", StringComparison.CurrentCultureIgnoreCase))
						{
							schedule.FrequencyType = FrequencyType.MonthlyRelative;
						}
					}
					if (reader.Name.Equals("every", StringComparison.CurrentCultureIgnoreCase))
					{
						schedule.FrequencyRecurrenceFactor = XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader));
					}
				}
			}
			// From the attribute position this Read lands on the absoluteday or relativeday child.
			reader.Read();//skip the monthly node

			if (schedule.FrequencyType == FrequencyType.Monthly)
			{
				ReadMonthlyAbsoluteElement(schedule, reader);
			}
			else if (schedule.FrequencyType == FrequencyType.MonthlyRelative)
			{
				ReadMonthlyRelativeElement(schedule, reader);
			}
			reader.ReadEndElement();//skip the monthly node
		}
		/// <summary>
		/// The day attribute becomes FrequencyInterval; ToXml writes this element empty, so one
		/// Read passes it.
		/// </summary>
		private static void ReadMonthlyAbsoluteElement(ScheduleData schedule, XmlReader reader)
		{
			if (reader.HasAttributes)
			{
				while (reader.MoveToNextAttribute())//enumerate properties
				{
					if (reader.Name.Equals("day", StringComparison.CurrentCultureIgnoreCase))
					{
						schedule.FrequencyInterval = XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader));
					}
				}
			}
			reader.Read();//skip the absoluteday node
		}
		/// <summary>
		/// offset is mapped case-sensitively through GetFrequencyRelativeIntervalEnum, and each
		/// attribute, offset included, is also passed to Helper.MonthRelativeFromAttribute.
		/// </summary>
		private static void ReadMonthlyRelativeElement(ScheduleData schedule, XmlReader reader)
		{
			if (reader.HasAttributes)
			{
				while (reader.MoveToNextAttribute())//enumerate properties
				{
					if (reader.Name.Equals("offset", StringComparison.CurrentCultureIgnoreCase))
					{
						schedule.FrequencyRelativeInterval = GetFrequencyRelativeIntervalEnum(Helper.StringFromXmlAttribute(reader));
					}
					Helper.MonthRelativeFromAttribute(schedule, reader);
				}
			}
			reader.Read();//skip the relativeday node
		}

		/// <summary>
		/// Only the type attribute is read here. Any value other than once or recurring leaves the
		/// type as it was (Unknown in a fresh schedule), so a non-empty subday with such a type is
		/// read as recurring.
		/// </summary>
		private static void ReadSubdayElement(ScheduleData schedule, XmlReader reader)
		{
			if (reader.HasAttributes)
			{
				while (reader.MoveToNextAttribute())//enumerate properties
				{
					if (reader.Name.Equals("type", StringComparison.CurrentCultureIgnoreCase))
					{
						string val = Helper.StringFromXmlAttribute(reader);
						if (val.Equals("once", StringComparison.CurrentCultureIgnoreCase))
						{
							schedule.FrequencySubDayType = FrequencySubDayType.Once;
						}
						if (val.Equals("recurring", StringComparison.CurrentCultureIgnoreCase))
						{
							// "recurring" is held as Unknown until the frequency attribute sets
							// Hour or Minute.
							schedule.FrequencySubDayType = FrequencySubDayType.Unknown;
						}
					}
				}
			}
			// An empty subday element has no child to read.
			reader.MoveToElement();
			// As in ReadFrequencyElement, the reader must be back on the element before
			// IsEmptyElement is meaningful; ToXml writes an Unknown subday as an empty element.
			if (reader.IsEmptyElement)
			{
				reader.Read();
				return;
			}
			reader.Read();//skip the subday node

			if (schedule.FrequencySubDayType == FrequencySubDayType.Once)
			{
				ReadSubTypeOnceElement(schedule, reader);
			}
			else if (schedule.FrequencySubDayType == FrequencySubDayType.Unknown)
			{
				ReadSubTypeRecurringElement(schedule, reader);
			}
			reader.ReadEndElement();//skip the subday node
		}
		/// <summary>
		/// timeofday is whole seconds since midnight, so 3600 becomes an ActiveStartTime of
		/// 01:00:00, while ActiveEndTime keeps its value.
		/// </summary>
		private static void ReadSubTypeOnceElement(ScheduleData schedule, XmlReader reader)
		{
			if (reader.HasAttributes)
			{
				while (reader.MoveToNextAttribute())//enumerate properties
				{
					if (reader.Name.Equals("timeofday", StringComparison.CurrentCultureIgnoreCase))
					{
						schedule.ActiveStartTime = TimeSpan.FromSeconds(XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader)));
					}
				}
			}
			reader.Read();//skip the once node
		}
		/// <summary>
		/// The three attributes are independent, so their order does not matter. A round trip of
		/// ToXml output gives back the same interval: Hour 2 is written as 7200 and read as Hour 2,
		/// while Minute 60 is written as 3600 and comes back as Hour 1.
		/// </summary>
		private static void ReadSubTypeRecurringElement(ScheduleData schedule, XmlReader reader)
		{
			if (reader.HasAttributes)
			{
				while (reader.MoveToNextAttribute())//enumerate properties
				{
					if (reader.Name.Equals("frequency", StringComparison.CurrentCultureIgnoreCase))
					{
						int time = XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader));
						// Intervals of whole hours are kept in hours and others in minutes,
						// with remainders dropped. Example: 5400 becomes Minute 90, and 90
						// becomes Minute 1.
						if (time >= 3600 && time % 3600 == 0)
						{
							schedule.FrequencySubDayType = FrequencySubDayType.Hour;
							schedule.FrequencySubDayInterval = time / 60 / 60;
						}
						else
						{
							// Values below 60 give Minute 0.
							schedule.FrequencySubDayType = FrequencySubDayType.Minute;
							schedule.FrequencySubDayInterval = time / 60;
						}
					}
					if (reader.Name.Equals("starttimeofday", StringComparison.CurrentCultureIgnoreCase))
					{
						schedule.ActiveStartTime = TimeSpan.FromSeconds(XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader)));
					}
					if (reader.Name.Equals("endtimeofday", StringComparison.CurrentCultureIgnoreCase))
					{
						// An end time beyond 86399 seconds is clamped by the ActiveEndTime setter.
						schedule.ActiveEndTime = TimeSpan.FromSeconds(XmlConvert.ToInt32(Helper.StringFromXmlAttribute(reader)));
					}
				}
			}
			reader.Read();//skip the recurring node
		}

		/// <summary>
		/// Both monthly types share the text monthly; Unknown and any other value become unknown.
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
				case FrequencyType.MonthlyRelative:
					return "monthly";
				default:
					return "unknown";
			}
		}
		/// <summary>
		/// Matches exact lower-case text only, unlike the case-ignoring name checks in the readers;
		/// "Daily" or "unknown" yields Unknown.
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
		/// Gives the offset text for relative monthly schedules; Unknown is written as unknown,
		/// which GetFrequencyRelativeIntervalEnum maps back to Unknown.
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
		/// Case-sensitive like GetFrequencyTypeEnum; any text outside the five names yields
		/// Unknown.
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
					return FrequencyRelativeInterval.Unknown;
			}
		}
	}
}
