/*
 * Shared reading helpers for the XML deserializers. StringFromXml reads the text of a simple
 * element and steps past its end tag. The enum helpers parse element or attribute text
 * case-insensitively. Two ScheduleData helpers turn weekly day attributes into a bitmask, and a
 * relative-day attribute into a code from 0 to 9. The ScheduleData readers call them while
 * positioned on the relevant element or attribute.
 */
using System;
using System.Xml;
using VideoOS.Common.Integration;

namespace VideoOS.Common.Integration
{
    internal static class Helper
    {
        /// <summary>
        /// Precondition: the reader is on the element's start tag. Afterwards it sits on the node
        /// after the element's end tag. Both &lt;x/&gt; and &lt;x&gt;&lt;/x&gt; return an empty
        /// string.
        /// </summary>
        internal static string StringFromXml(XmlReader reader)
        {
            string value = String.Empty;

            // Read before the check would move off the element, and IsEmptyElement would then
            // describe the wrong node.
            bool isEmptyElement = reader.IsEmptyElement;

            reader.Read();

            if (!isEmptyElement)
            {
                // Only a Text node counts as content; any other node here is left for
                // ReadEndElement.
                if (reader.NodeType == XmlNodeType.Text)
                {
                    value = reader.Value;
                    reader.Read();
                }

                // ReadEndElement throws an XmlException if the current node is not the matching
                // end tag.
                reader.ReadEndElement();
            }

            return value;
        }

        /// <summary>
        /// Precondition: the reader is positioned on an attribute node. The value is returned
        /// exactly as written.
        /// </summary>
        internal static string StringFromXmlAttribute(XmlReader reader)
        {
            return reader.Value;
        }

        internal static object EnumFromXmlElement(XmlReader reader, Type type)
        {
            var value = StringFromXml(reader);

            // Enum.Parse ignores case here. An empty string or an unknown name throws
            // ArgumentException, and a numeric string is accepted as the underlying value.
            return Enum.Parse(type, value, true);
        }

        internal static object EnumFromXmlAttribute(XmlReader reader, Type type)
        {
            var value = StringFromXmlAttribute(reader);

            return Enum.Parse(type, value, true);
        }

        internal static void WeekDayFromAttribute(ScheduleData schedule, XmlReader reader)
        {

            // The attribute name picks the bit: monday 1, tuesday 2, wednesday 4, thursday 8,
            // friday 16, saturday 32, sunday 64. A true value ORs the bit in and a false value
            // leaves it untouched, so the caller must zero the mask first. With monday="true" and
            // friday="true", a zeroed mask becomes 17. Names that are not days change nothing.
            var value = reader.Name;

            if (value.Equals("monday", StringComparison.OrdinalIgnoreCase))  // Monday
            {
                // ReadContentAsBoolean reads the attribute value as an XML boolean, so "true" and
                // "1" both set the bit. A value that is not an XML boolean throws.
                if (reader.ReadContentAsBoolean()) schedule.FrequencyInterval |= 1;
            }
            else if (value.Equals("tuesday", StringComparison.OrdinalIgnoreCase))  // Tuesday
            {
                if (reader.ReadContentAsBoolean()) schedule.FrequencyInterval |= 2;
            }
            else if (value.Equals("wednesday", StringComparison.OrdinalIgnoreCase))  // Wednesday
            {
                if (reader.ReadContentAsBoolean()) schedule.FrequencyInterval |= 4;
            }
            else if (value.Equals("thursday", StringComparison.OrdinalIgnoreCase))  // Thursday
            {
                if (reader.ReadContentAsBoolean()) schedule.FrequencyInterval |= 8;
            }
            else if (value.Equals("friday", StringComparison.OrdinalIgnoreCase))  // Friday
            {
                if (reader.ReadContentAsBoolean()) schedule.FrequencyInterval |= 16;
            }
            else if (value.Equals("saturday", StringComparison.OrdinalIgnoreCase))  // Saturday
            {
                if (reader.ReadContentAsBoolean()) schedule.FrequencyInterval |= 32;
            }
            else if (value.Equals("sunday", StringComparison.OrdinalIgnoreCase))  // Sunday
            {
                if (reader.ReadContentAsBoolean()) schedule.FrequencyInterval |= 64;
            }
        }

        internal static void MonthRelativeFromAttribute(ScheduleData schedule, XmlReader reader)
        {
            var reader_Name = reader.Name;
            // Only an attribute named day, matched case-insensitively, is handled. Any other
            // attribute passes through unchanged.
            if (reader_Name.Equals("day", StringComparison.OrdinalIgnoreCase))  // Relative day
            {
                // Matching on the value is case-sensitive, unlike the name check. The codes 0 to 9
                // are the ones ScheduleData.GetRelativeDayText turns back into text. For example,
                // "weekendday" gives 9, while "Monday" or an unlisted value leaves
                // FrequencyInterval as it was.
                switch (StringFromXmlAttribute(reader))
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
                }
            }
        }
    }
}
