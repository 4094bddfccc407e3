/*
 * Reads values from an XmlReader for the schedule parser: element text, attribute values,
 * case-insensitive enum values, and day names that Schedule's readers turn into FrequencyInterval
 * numbers. The two day methods are called once per attribute while Schedule walks an element's
 * attributes, so each one looks only at the current attribute's name and ignores the others.
 */
using System;
using System.Xml;

namespace VideoOS.Management.Client
{
    internal static class Helper
    {
        /// <summary>
        /// Expects the reader on a start tag and leaves it just past the element. An empty element
        /// such as &lt;a/&gt; yields String.Empty after a single Read. &lt;a&gt;x&lt;/a&gt; yields
        /// "x" after moving past the text and the end tag. &lt;a&gt;&lt;/a&gt; also yields
        /// String.Empty. Any content other than one text node makes ReadEndElement throw.
        /// </summary>
        internal static string StringFromXml(XmlReader reader)
        {
            string returnValue = String.Empty;
            bool emptyElement = reader.IsEmptyElement;
            reader.Read();
            if (!emptyElement)
            {
                if (reader.NodeType == XmlNodeType.Text)
                {
                    returnValue = reader.Value;
                    reader.Read();
                }
                reader.ReadEndElement();
            }
            return returnValue;
        }

        /// <summary>
        /// Expects the reader on an attribute, as after MoveToNextAttribute, and returns its value
        /// without moving the reader.
        /// </summary>
        internal static string StringFromXmlAttribute(XmlReader reader)
        {
            return reader.Value;
        }

        /// <summary>
        /// Enum.Parse ignores case here, so "daily" and "Daily" give the same member; an empty or
        /// unmatched text throws ArgumentException.
        /// </summary>
        internal static object EnumFromXmlElement(XmlReader reader, Type type)
        {
            string text = Helper.StringFromXml(reader);
            return Enum.Parse(type, text, true);
        }

        internal static object EnumFromXmlAttribute(XmlReader reader, Type type)
        {
            string text = Helper.StringFromXmlAttribute(reader);
            return Enum.Parse(type, text, true);
        }

        /// <summary>
        /// Sets one bit of FrequencyInterval for each day attribute that reads true: monday=1,
        /// tuesday=2, wednesday=4, thursday=8, friday=16, saturday=32, sunday=64. Bits are only
        /// added and never cleared, so the caller resets the value first. For monday="true" and
        /// friday="true" the result is 1|16 = 17. Names that are not days, such as "every", change
        /// nothing.
        /// </summary>
        internal static void WeekDayFromAttribute(Schedule schedule, XmlReader reader)
        {
            string name = reader.Name;
            if ("monday".Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                if (reader.ReadContentAsBoolean())
                {
                    schedule.FrequencyInterval |= 1;
                }
            } 
            else if ("tuesday".Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                if (reader.ReadContentAsBoolean())
                {
                    schedule.FrequencyInterval |= 2;
                }
            } 
            else if ("wednesday".Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                if (reader.ReadContentAsBoolean())
                {
                    schedule.FrequencyInterval |= 4;
                }
            }
            else if ("thursday".Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                if (reader.ReadContentAsBoolean())
                {
                    schedule.FrequencyInterval |= 8;
                }
            }
            else if ("friday".Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                if (reader.ReadContentAsBoolean())
                {
                    schedule.FrequencyInterval |= 16;
                }
            }
            else if ("saturday".Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                if (reader.ReadContentAsBoolean())
                {
                    schedule.FrequencyInterval |= 32;
                }
            }
            else if ("sunday".Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                if (reader.ReadContentAsBoolean())
                {
                    schedule.FrequencyInterval |= 64;
                }
            }
        }

        /// <summary>
        /// Acts only on an attribute named "day". Its value, matched case-sensitively, maps to 0..6
        /// for monday..sunday, 7 for "day", 8 for "weekday" and 9 for "weekendday", the inverse of
        /// Schedule.GetRelativeDayText. An unmatched value leaves FrequencyInterval unchanged.
        /// </summary>
        internal static void MonthRelativeFromAttribute(Schedule schedule, XmlReader reader)
        {
            string name = reader.Name;
            if ("day".Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                string d = Helper.StringFromXmlAttribute(reader);
                switch (d)
                {
                    case "monday":
                        schedule.FrequencyInterval = 0;
                        break;
                    case "tuesday":
                        schedule.FrequencyInterval = 1;
                        break;
                    case "wednesday":
                        schedule.FrequencyInterval = 2;
                        break;
                    case "thursday":
                        schedule.FrequencyInterval = 3;
                        break;
                    case "friday":
                        schedule.FrequencyInterval = 4;
                        break;
                    case "saturday":
                        schedule.FrequencyInterval = 5;
                        break;
                    case "sunday":
                        schedule.FrequencyInterval = 6;
                        break;
                    case "day":
                        schedule.FrequencyInterval = 7;
                        break;
                    case "weekday":
                        schedule.FrequencyInterval = 8;
                        break;
                    case "weekendday":
                        schedule.FrequencyInterval = 9;
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
