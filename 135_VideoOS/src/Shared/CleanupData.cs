/*
 * Stores two integer cleanup limits and converts them to and from XML, where they appear as the
 * child elements max_mb and max_hours under a caller-chosen element name. FromXml walks the
 * children with an XmlReader and hands each recognised one to Helper.StringFromXml, which consumes
 * the whole child element. Helper also parses enums from element text or attribute values. It sets
 * bits or an index on a ScheduleData's FrequencyInterval from weekday or month-relative
 * attributes.
 */
using System;
using System.Xml;

namespace VideoOS.Shared
{
	/// <summary>
	/// Cleanup settings
	/// </summary>
	[Serializable]
	public sealed class CleanupData
	{
		private int _maxSize;
		private int _maxHours;

		/// <summary>
		/// Gets/Sets the Max size.
		/// Value is in Mb.
		/// use zero to indicate disabled.
		/// </summary>
		public int MaxSize
		{
			get { return _maxSize; }
			set { _maxSize = value; }
		}

		/// <summary>
		/// Gets/Sets the max size in hours.
		/// Use zero to indicate disabled.
		/// </summary>
		public int MaxHours
		{
			get { return _maxHours; }
			set { _maxHours = value; }
		}

		internal CleanupData()
		{
		}

		internal void ToXml( XmlWriter writer, string element )
		{
			writer.WriteStartElement( element );
			// FromXml compares these child names ignoring case, so a hand-edited MAX_MB is still
			// read back.
			writer.WriteElementString( "max_mb", XmlConvert.ToString(_maxSize) );
			writer.WriteElementString( "max_hours", XmlConvert.ToString(_maxHours) );
			writer.WriteEndElement();
		}

		internal static CleanupData FromXml( XmlReader reader )
		{
			CleanupData	ret = new CleanupData();

			// IsEmptyElement must be read before Read(), because afterwards the reader sits on the
			// next node; for a self-closing element there are no children and no end tag, so
			// ReadEndElement is skipped.
			bool empty = reader.IsEmptyElement;
			reader.Read();
			if( !empty )
			{
				// Each recognised child is fully consumed by StringFromXml, leaving the reader on
				// the following node; any other element only advances one node. The loop stops at
				// the first non-element node, normally the end tag.
				while (reader.NodeType == XmlNodeType.Element)
				{
					string name = reader.Name;
					if (name != null && name.Equals("max_mb", StringComparison.CurrentCultureIgnoreCase))
					{
						// A self-closing <max_mb/> yields string.Empty, which XmlConvert.ToInt32
						// rejects with a FormatException.
						ret.MaxSize = XmlConvert.ToInt32(Helper.StringFromXml( reader)); 
					}
					else if (name != null && name.Equals("max_hours", StringComparison.CurrentCultureIgnoreCase))
					{
						ret.MaxHours = XmlConvert.ToInt32(Helper.StringFromXml( reader) ); 
					}
					else
					{
						reader.Read();
					}
				}
				reader.ReadEndElement();
			}

			return ret;
		}
	}

	internal static class Helper
	{
		internal static string StringFromXml( XmlReader reader )
		{
			// Returned unchanged for an empty element or one whose first child is not a text node.
			string	ret = string.Empty;
			bool empty = reader.IsEmptyElement;
			reader.Read();
			if( !empty )
			{
				if (reader.NodeType == XmlNodeType.Text)
				{
					ret = reader.Value;
					reader.Read();
				}
				reader.ReadEndElement();
			}

			return ret;
		}

		internal static string StringFromXmlAttribute( XmlReader reader )
		{
			return reader.Value;
		}

		internal static object EnumFromXmlElement( XmlReader reader, Type type )
		{
			string str = StringFromXml(reader);
			// The match ignores case, so "Friday" and "FRIDAY" parse alike; an empty string makes
			// Enum.Parse throw.
			return Enum.Parse( type, str, true );
		}

		internal static object EnumFromXmlAttribute( XmlReader reader, Type type )
		{
			string str = StringFromXmlAttribute(reader);
			return Enum.Parse( type, str, true );
		}

		internal static void WeekDayFromAttribute(ScheduleData schedule, XmlReader reader)
		{
			// The reader is expected to sit on an attribute whose name is a weekday; a true value
			// ORs in that day's bit. For example, monday="true" and friday="true" give 0x01 | 0x10
			// = 0x11. False values and unknown names leave existing bits untouched.
			string str = reader.Name;
			if (str.Equals("monday", StringComparison.CurrentCultureIgnoreCase))
			{
				if ( reader.ReadContentAsBoolean() ) schedule.FrequencyInterval |= 0x00000001;
			}
			else if (str.Equals("tuesday", StringComparison.CurrentCultureIgnoreCase))
			{
				if ( reader.ReadContentAsBoolean() ) schedule.FrequencyInterval |= 0x00000002;
			}
			else if (str.Equals("wednesday", StringComparison.CurrentCultureIgnoreCase))
			{
				if ( reader.ReadContentAsBoolean() ) schedule.FrequencyInterval |= 0x00000004;
			}
			else if (str.Equals("thursday", StringComparison.CurrentCultureIgnoreCase))
			{
				if ( reader.ReadContentAsBoolean() ) schedule.FrequencyInterval |= 0x00000008;
			}
			else if (str.Equals("friday", StringComparison.CurrentCultureIgnoreCase))
			{
				if ( reader.ReadContentAsBoolean() ) schedule.FrequencyInterval |= 0x00000010;
			}
			else if (str.Equals("saturday", StringComparison.CurrentCultureIgnoreCase))
			{
				if ( reader.ReadContentAsBoolean() ) schedule.FrequencyInterval |= 0x00000020;
			}
			else if (str.Equals("sunday", StringComparison.CurrentCultureIgnoreCase))
			{
				if ( reader.ReadContentAsBoolean() ) schedule.FrequencyInterval |= 0x00000040;
			}
		}

		internal static void MonthRelativeFromAttribute(ScheduleData schedule, XmlReader reader)
		{
			string str = reader.Name;
			if (str.Equals("day", StringComparison.CurrentCultureIgnoreCase))
			{
				// Unlike the attribute name, the value is matched case-sensitively; an unlisted
				// value leaves FrequencyInterval unchanged. Values 0 to 6 are individual weekdays,
				// and 7 to 9 map to day, weekday and weekendday.
				string str2 = StringFromXmlAttribute( reader );
				switch (str2)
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

	/// <summary>
	/// Thrown when schedule data fails validation.
	/// </summary>
	public class ValidateScheduleDataException : ApplicationException
	{
		/// <summary>
		/// Create a new ValidateScheduleDataException with the specified message.
		/// </summary>
		/// <param name="message">Description of the validation problem.</param>
		public ValidateScheduleDataException(string message) : base(message)
		{
		}
	}
}
