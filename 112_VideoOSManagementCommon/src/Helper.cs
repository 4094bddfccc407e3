/*
 * Converts between XML and in-memory values for the management types. Helper holds low-level
 * XmlReader routines, and the Schedule parser in this namespace uses some of them while positioned
 * on an element or attribute. ServerAddresses turns a list of address entries into an Addresses
 * XML string and back. The reader routines advance the reader as they consume content, so each
 * caller relies on where the reader is left. The weekday and relative-day readers write straight
 * into a Schedule's FrequencyInterval, using the same codes Schedule uses when it writes XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace VideoOS.Management.Common
{
    internal static class Helper
    {
        /// <summary>
        /// Reads the text content of the element the reader is on and leaves the reader after that
        /// element's end tag. IsEmptyElement must be captured before Read, because after Read the
        /// reader is on the next node. For &lt;a/&gt;, that single Read already moves past the
        /// element and the result is the empty string.
        /// </summary>
        internal static string StringFromXml(XmlReader reader)
        {
            string value = string.Empty;
            bool isEmpty = reader.IsEmptyElement;

            reader.Read();

            if (!isEmpty)
            {
                // An element with no text, such as <a></a>, goes straight to its end tag and also
                // yields the empty string. Any other content, such as a child element, makes
                // ReadEndElement throw because it expects the end tag next.
                if (reader.NodeType == XmlNodeType.Text)
                {
                    value = reader.Value;
                    reader.Read();
                }

                reader.ReadEndElement();
            }

            return value;
        }

        /// <summary>
        /// Expects the reader to be on an attribute, for example after MoveToNextAttribute, and
        /// returns its value without moving the reader.
        /// </summary>
        internal static string StringFromXmlAttribute(XmlReader reader)
        {
            return reader.Value;
        }

        internal static object EnumFromXmlElement(XmlReader reader, Type type)
        {
            string s = StringFromXml(reader);
            // Enum.Parse with ignoreCase true accepts names in any casing. It throws
            // ArgumentException when the text matches no member, including the empty string from
            // an empty element.
            return Enum.Parse(type, s, true);
        }

        internal static object EnumFromXmlAttribute(XmlReader reader, Type type)
        {
            // Same as the element form but for an attribute value, so the reader is not advanced.
            string s = StringFromXmlAttribute(reader);
            return Enum.Parse(type, s, true);
        }

        /// <summary>
        /// Sets one bit of schedule.FrequencyInterval for a weekday attribute whose content reads
        /// as true: Monday 1, Tuesday 2, Wednesday 4, Thursday 8, Friday 16, Saturday 32, Sunday
        /// 64. Bits are only ORed in, never cleared, so the caller must zero FrequencyInterval
        /// first. For example, monday="true" and friday="true" give 1 | 16 = 17. Attributes with
        /// other names are ignored.
        /// </summary>
        internal static void WeekDayFromAttribute(Schedule schedule, XmlReader reader)
        {
            string name = reader.Name;
            if ("monday".Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                // ReadContentAsBoolean parses XML Schema booleans (true, false, 1, 0) and throws
                // on other text. A false value leaves the mask unchanged.
                if (reader.ReadContentAsBoolean())
                {
                    schedule.FrequencyInterval |= 1;
                    return;
                }
            }
            else if ("tuesday".Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                if (reader.ReadContentAsBoolean())
                {
                    schedule.FrequencyInterval |= 2;
                    return;
                }
            }
            else if ("wednesday".Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                if (reader.ReadContentAsBoolean())
                {
                    schedule.FrequencyInterval |= 4;
                    return;
                }
            }
            else if ("thursday".Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                if (reader.ReadContentAsBoolean())
                {
                    schedule.FrequencyInterval |= 8;
                    return;
                }
            }
            else if ("friday".Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                if (reader.ReadContentAsBoolean())
                {
                    schedule.FrequencyInterval |= 16;
                    return;
                }
            }
            else if ("saturday".Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                if (reader.ReadContentAsBoolean())
                {
                    schedule.FrequencyInterval |= 32;
                    return;
                }
            }
            else if ("sunday".Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                if (reader.ReadContentAsBoolean())
                {
                    schedule.FrequencyInterval |= 64;
                    return;
                }
            }
        }

        /// <summary>
        /// Translates the day attribute of a relativeday element into a FrequencyInterval code from
        /// 0 to 9: Monday to Sunday are 0 to 6, then day is 7, weekday 8 and weekendday 9. This is
        /// the inverse of Schedule.GetRelativeDayText. The attribute name is matched ignoring case,
        /// but the value must be exact lowercase, and any other value leaves FrequencyInterval
        /// unchanged.
        /// </summary>
        internal static void MonthRelativeFromAttribute(Schedule schedule, XmlReader reader)
        {
            if ("day".Equals(reader.Name, StringComparison.OrdinalIgnoreCase))
            {
                switch (Helper.StringFromXmlAttribute(reader))
                {
                    case "monday":
                        {
                            schedule.FrequencyInterval = 0;
                        }
                        break;
                    case "tuesday":
                        {
                            schedule.FrequencyInterval = 1;
                        }
                        break;
                    case "wednesday":
                        {
                            schedule.FrequencyInterval = 2;
                        }
                        break;
                    case "thursday":
                        {
                            schedule.FrequencyInterval = 3;
                        }
                        break;
                    case "friday":
                        {
                            schedule.FrequencyInterval = 4;
                        }
                        break;
                    case "saturday":
                        {
                            schedule.FrequencyInterval = 5;
                        }
                        break;
                    case "sunday":
                        {
                            schedule.FrequencyInterval = 6;
                        }
                        break;
                    case "day":
                        {
                            schedule.FrequencyInterval = 7;
                        }
                        break;
                    case "weekday":
                        {
                            schedule.FrequencyInterval = 8;
                        }
                        break;
                    case "weekendday":
                        {
                            schedule.FrequencyInterval = 9;
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Class for handling server addresses.
    /// 
    /// May be used to extract information from an XML format, or to export it to this format:
    /// <code>
    /// 	&lt;Addresses&gt;
    /// 		&lt;Address url=&quot;http://127.0.0.1:80/Gateway&quot; type=&quot;Local&quot; /&gt;
    /// 		&lt;Address url=&quot;http://203.0.113.15:80/Gateway&quot; type=&quot;External&quot; /&gt;
    /// 	&lt;/Addresses&gt;
    /// </code>
    /// </summary>
    public class ServerAddresses : List<ServerAddress>
    {
        /// <summary>
        /// Create XML string from supplied array of server addresses.
        /// </summary>
        /// <param name="serverAddress">list of MasterSettingsServer addresses</param>
        /// <returns>XML String</returns>
        public static string GetAsXml(ServerAddresses serverAddress)
        {
            // Only this overload rejects null; the array overload treats null as an empty list.
            if (serverAddress == null)
                throw new ArgumentNullException("serverAddress");

            return GetAsXml(serverAddress.ToArray());
        }

        /// <summary>
        /// Create XML string from supplied array of server addresses.
        /// </summary>
        /// <param name="serverAddress">array of MasterSettingsServer addresses</param>
        /// <returns>XML String</returns>
        public static string GetAsXml(ServerAddress[] serverAddress)
        {
            // Loading an empty root first gives an Addresses element to append to, so a null or
            // empty input still produces an Addresses root with no children.
            XmlDocument xml = new XmlDocument();
            xml.LoadXml("<Addresses></Addresses>");

            if (serverAddress != null)
                foreach (ServerAddress sa in serverAddress)
                {
                    // Each entry becomes an Address element with url and type attributes. The type
                    // is written as the enum's ToString name, which GetFromXml parses back.
                    // XmlDocument escapes attribute values when OuterXml is built.
                    XmlNode newNode = xml.CreateNode(XmlNodeType.Element, "Address", null);
                    XmlNode attrib = xml.CreateNode(XmlNodeType.Attribute, "url", null);
                    attrib.Value = sa.URL;
                    newNode.Attributes.SetNamedItem(attrib);

                    attrib = xml.CreateNode(XmlNodeType.Attribute, "type", null);
                    attrib.Value = sa.Type.ToString();
                    newNode.Attributes.SetNamedItem(attrib);

                    xml.DocumentElement.AppendChild(newNode);
                }

            return xml.OuterXml;
        }

        /// <summary>
        /// Create array of ServerAddress from supplied input XML string. 
        /// </summary>
        /// <param name="serverAddressXml">XML string reflecting the format used by the MS GetAllServerAddress output parameter.</param>
        /// <returns>Returns an empty array of ServerAddress, if unable to create server address information from the input XML string. If everything is OK, the list of server addresses is returned.</returns>
        public static ServerAddresses GetFromXml(string serverAddressXml)
        {
            // The list is created before the try, so a null, empty or malformed input returns it
            // with no entries rather than returning null.
            ServerAddresses serList = new ServerAddresses();
            try
            {
                if (!string.IsNullOrEmpty(serverAddressXml))
                {
                    XmlDocument xml = new XmlDocument();
                    xml.LoadXml(serverAddressXml);
                    XmlElement root = xml.DocumentElement;

                    // Root and child names are compared case-sensitively. A different root yields
                    // an empty list, and children other than Address, including comments, are
                    // skipped.
                    if (root.Name == "Addresses")
                        foreach (XmlNode xn in root.ChildNodes)
                        {
                            if (xn.Name == "Address")
                            {
                                XmlNode url = xn.Attributes.GetNamedItem("url");
                                // An Address without a url attribute is dropped entirely. A
                                // missing or unrecognized type leaves ser.Type at its initial
                                // value rather than failing the whole parse.
                                if (url != null)
                                {
                                    ServerAddress ser = new ServerAddress();
                                    ser.URL = url.Value;

                                    XmlNode type = xn.Attributes.GetNamedItem("type");
                                    // Checking the name first avoids Enum.Parse throwing on an
                                    // unknown name. It also stops Enum.Parse from accepting
                                    // numeric strings that match no member.
                                    if (type != null && EnumIsDefined(typeof(ServerAddressType), type.Value))
                                        ser.Type = (ServerAddressType)Enum.Parse(typeof(ServerAddressType), type.Value, true);

                                    serList.Add(ser);
                                }
                            }
                        }
                }
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException is rethrown so the catch-all below does not hide it.
                throw;
            }
            catch
            {
                // Just swallow all exceptions - if there is a problem at any point, just return an empty ServerAddress list
            }

            return serList;
        }

        /// <summary>
        /// Case-insensitive check that value is one of enumType's member names, matching the
        /// ignoreCase parse used afterwards. Numeric text never passes, and a non-enum type throws.
        /// </summary>
        private static bool EnumIsDefined(Type enumType, string value)
        {
            if (!enumType.IsEnum)
                throw new Exception("Input parameter 'enumType' does not represent an enum.");
            if (new List<string>(Enum.GetNames(enumType)).Contains(value, StringComparer.OrdinalIgnoreCase))
                return true;
            return false;
        }
    }
}
