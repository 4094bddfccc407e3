/*
 * Reads and writes a calendar's appointments as SOAP-encoded XML and expands them into concrete
 * occurrences for a time range. LoadFromXml indexes every body element that carries an id, follows
 * href references to them through Resolve, and rebuilds Appointments from the array that the
 * calendar element points to. SaveAsXml writes the same shape back, numbering the ids by list
 * position, so a saved calendar loads back with the same appointments. Both methods rely on pairs
 * of Read and Write helpers for dates, GUIDs, enums and numbers, and each pair must stay
 * symmetric.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace VideoOS.Common.SharedTimeProfile.AppointmentCalendar
{
    /// <summary>
    /// Calendar part of Shared Time Profile framework: the appointments of a calendar time profile,
    /// read from and written to the calendar XML that the profile definitions are stored in.
    /// </summary>
    /// <remarks>
    /// The calendar XML is a SOAP envelope. Its body holds the calendar's properties as its first
    /// element, which refers to an array of appointments; each appointment and each recurrence is an
    /// element of its own, and references are written as href="#id". A Guid is written as its fields
    /// _a to _k, and a date as local time with its offset.
    /// </remarks>
    /// This is an internal data structure.
    internal class CalendarInfo
    {
        private const string SoapEnvelopeNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string SoapEncodingNamespace = "http://schemas.xmlsoap.org/soap/encoding/";
        private const string CalendarNamespace = "http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinSchedule/Infragistics2.Win.UltraWinSchedule.v10.2";

        internal bool AllowRecurringAppointments { get; set; }
        internal bool AllowAllDayEvents { get; set; }
        internal FirstDayOfWeek FirstDayOfWeek { get; set; }
        /// <summary>
        /// A get-only list. LoadFromXml clears and refills it, and SaveAsXml writes it in list
        /// order, which fixes each appointment's ref id.
        /// </summary>
        internal List<Appointment> Appointments { get; } = new List<Appointment>();

        /// <summary>
        /// Returns the single appointments and the occurrences of the recurring ones that overlap
        /// the range. An occurrence that a variance replaces is left out; the variance is listed
        /// as an appointment of its own.
        /// </summary>
        internal IEnumerable<Appointment> GetAppointmentsInRange(DateTime rangeStart, DateTime rangeEnd)
        {
            var result = new List<Appointment>();
            foreach (var appointment in Appointments)
            {
                // A recurring root is expanded by its recurrence instead of being matched by its
                // own start and end.
                if (appointment.IsRecurringAppointmentRoot)
                {
                    var recurrenceId = appointment.Recurrence.Id;
                    // For each occurrence, the variance check scans the whole list, so the cost
                    // grows with appointments times occurrences. A Monday 9:00 occurrence is
                    // dropped when some variance has the same RecurrenceId and
                    // OriginalStartDateTime 9:00 Monday; that variance reaches the result through
                    // the else branch if it overlaps the range.
                    result.AddRange(appointment.Recurrence.GetAppointmentsInRange(rangeStart, rangeEnd, appointment)
                        .Where(occurrence => !Appointments.Any(variance => variance.IsVariance && variance.RecurrenceId == recurrenceId
                                                                           && variance.OriginalStartDateTime == occurrence.StartDateTime)));
                }
                else if (appointment.StartDateTime <= rangeEnd && appointment.EndDateTime >= rangeStart)
                {
                    result.Add(appointment);
                }
            }
            return result;
        }

        internal void LoadFromXml(Stream stream, CalendarInfoCategories categories)
        {
            // With no resolver and DTDs prohibited, a document that contains a DTD makes Load
            // throw, and no external entity is fetched.
            var document = new XmlDocument { XmlResolver = null };
            using (var reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }))
            {
                document.Load(reader);
            }
            // If the envelope has no Body in the SOAP namespace, body is null and the next line
            // throws.
            var body = document.DocumentElement["Body", SoapEnvelopeNamespace];
            // Every identified object becomes reachable by its id. A duplicate id makes
            // ToDictionary throw.
            var objects = body.ChildNodes.OfType<XmlElement>().Where(e => e.HasAttribute("id")).ToDictionary(e => e.GetAttribute("id"));
            // The first element is taken as the calendar whatever its name, which is why SaveAsXml
            // writes it first. An empty body throws here.
            var calendar = body.ChildNodes.OfType<XmlElement>().First();

            // A missing flag defaults to false. A present value must be an XmlConvert boolean such
            // as "true" or "1".
            AllowRecurringAppointments = XmlConvert.ToBoolean(ReadText(calendar, "AllowRecurringAppointments") ?? "false");
            AllowAllDayEvents = XmlConvert.ToBoolean(ReadText(calendar, "AllowAllDayEvents") ?? "false");
            // Clearing makes a load replace the list instead of appending to it. If parsing then
            // fails, the list keeps the appointments read so far.
            Appointments.Clear();
            // A missing Appointments element leaves the list empty. An inline element is used as
            // it stands.
            var array = Resolve(calendar["Appointments"], objects);
            if (array == null)
            {
                return;
            }
            foreach (var item in array.ChildNodes.OfType<XmlElement>())
            {
                // Each item may be an href reference or the appointment written inline.
                var element = Resolve(item, objects);
                // AllDayEvent and both dates are required, and a missing one makes the conversion
                // throw. Subject stays null when absent, matching SaveAsXml, which omits a null
                // subject.
                var appointment = new Appointment(ReadDate(element, "StartDateTime"), ReadDate(element, "EndDateTime"))
                {
                    AllDayEvent = XmlConvert.ToBoolean(ReadText(element, "AllDayEvent")),
                    Subject = ReadText(element, "Subject")
                };
                // A RecurrenceId element marks a variance, which then must also carry
                // OriginalStartDateTime.
                if (element["RecurrenceId"] != null)
                {
                    appointment.RecurrenceId = ReadGuid(element["RecurrenceId"]);
                    appointment.OriginalStartDateTime = ReadDate(element, "OriginalStartDateTime");
                }
                var recurrence = Resolve(element["Recurrence"], objects);
                if (recurrence != null)
                {
                    appointment.Recurrence = ReadRecurrence(recurrence);
                }
                Appointments.Add(appointment);
            }
        }

        internal void SaveAsXml(Stream stream, CalendarInfoCategories categories)
        {
            // Writes UTF-8 without a byte order mark and with no XML declaration.
            var settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), OmitXmlDeclaration = true };
            using (var writer = XmlWriter.Create(stream, settings))
            {
                writer.WriteStartElement("SOAP-ENV", "Envelope", SoapEnvelopeNamespace);
                writer.WriteAttributeString("xmlns", "SOAP-ENC", null, SoapEncodingNamespace);
                // The encodingStyle attribute goes on the envelope in the SOAP-ENV namespace and
                // names the SOAP encoding namespace.
                writer.WriteAttributeString("SOAP-ENV", "encodingStyle", SoapEnvelopeNamespace, SoapEncodingNamespace);
                writer.WriteStartElement("SOAP-ENV", "Body", SoapEnvelopeNamespace);

                // The calendar is ref-1 and points to the array, ref-2, so it resolves on load
                // like any other reference.
                writer.WriteStartElement("a1", "CalendarInfoStreamerAllProps", CalendarNamespace);
                writer.WriteAttributeString("id", "ref-1");
                writer.WriteElementString("AllowRecurringAppointments", XmlConvert.ToString(AllowRecurringAppointments));
                writer.WriteElementString("AllowAllDayEvents", XmlConvert.ToString(AllowAllDayEvents));
                WriteReference(writer, "Appointments", 2);
                writer.WriteEndElement();

                // Appointment i is written as ref-(3 + 2i) and its recurrence as ref-(4 + 2i).
                writer.WriteStartElement("SOAP-ENC", "Array", SoapEncodingNamespace);
                writer.WriteAttributeString("id", "ref-2");
                for (int i = 0; i < Appointments.Count; i++)
                {
                    // A recurrence id is used only by recurring roots, so there are gaps. With
                    // [single, recurring], the items are ref-3 and ref-5, the recurrence is ref-6,
                    // and ref-4 is never written.
                    WriteReference(writer, "item", 3 + 2 * i);
                }
                writer.WriteEndElement();

                for (int i = 0; i < Appointments.Count; i++)
                {
                    var appointment = Appointments[i];
                    writer.WriteStartElement("a1", "Appointment", CalendarNamespace);
                    writer.WriteAttributeString("id", "ref-" + (3 + 2 * i).ToString(CultureInfo.InvariantCulture));
                    WriteDate(writer, "StartDateTime", appointment.StartDateTime);
                    WriteDate(writer, "EndDateTime", appointment.EndDateTime);
                    writer.WriteElementString("AllDayEvent", XmlConvert.ToString(appointment.AllDayEvent));
                    if (appointment.Subject != null)
                    {
                        writer.WriteElementString("Subject", appointment.Subject);
                    }
                    // These two values are what GetAppointmentsInRange matches to hide the
                    // occurrence that this variance replaces.
                    if (appointment.IsVariance)
                    {
                        WriteGuid(writer, "RecurrenceId", appointment.RecurrenceId);
                        WriteDate(writer, "OriginalStartDateTime", appointment.OriginalStartDateTime);
                    }
                    if (appointment.IsRecurringAppointmentRoot)
                    {
                        WriteReference(writer, "Recurrence", 4 + 2 * i);
                    }
                    writer.WriteEndElement();

                    // The recurrence is written after its appointment closes, because every object
                    // is a sibling directly under Body.
                    if (appointment.IsRecurringAppointmentRoot)
                    {
                        WriteRecurrence(writer, appointment.Recurrence, 4 + 2 * i);
                    }
                }

                // Closes Body, then Envelope.
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }

        private static AppointmentRecurrence ReadRecurrence(XmlElement element)
        {
            // Every field is required. A missing element makes ReadGuid, XmlConvert or Enum.Parse
            // throw.
            return new AppointmentRecurrence(ReadGuid(element["Id"]))
            {
                OccurrenceStartTime = ReadDate(element, "OccurrenceStartTime"),
                OccurrenceDuration = XmlConvert.ToTimeSpan(ReadText(element, "OccurrenceDuration")),
                PatternFrequency = ReadEnum<RecurrencePatternFrequency>(element, "PatternFrequency"),
                PatternInterval = ReadInt(element, "PatternInterval"),
                PatternDaysOfWeek = ReadEnum<RecurrencePatternDaysOfWeek>(element, "PatternDaysOfWeek"),
                PatternDayOfMonth = ReadInt(element, "PatternDayOfMonth"),
                PatternMonthOfYear = ReadInt(element, "PatternMonthOfYear"),
                PatternOccurrenceOfDayInMonth = ReadEnum<RecurrencePatternOccurrenceOfDayInMonth>(element, "PatternOccurrenceOfDayInMonth"),
                PatternType = ReadEnum<RecurrencePatternType>(element, "PatternType"),
                RangeLimit = ReadEnum<RecurrenceRangeLimit>(element, "RangeLimit"),
                RangeMaxOccurrences = ReadInt(element, "RangeMaxOccurrences"),
                RangeStartDate = ReadDate(element, "RangeStartDate"),
                RangeEndDate = ReadDate(element, "RangeEndDate")
            };
        }

        private static void WriteRecurrence(XmlWriter writer, AppointmentRecurrence recurrence, int id)
        {
            writer.WriteStartElement("a1", "AppointmentRecurrence", CalendarNamespace);
            writer.WriteAttributeString("id", "ref-" + id.ToString(CultureInfo.InvariantCulture));
            WriteGuid(writer, "Id", recurrence.Id);
            WriteDate(writer, "OccurrenceStartTime", recurrence.OccurrenceStartTime);
            writer.WriteElementString("OccurrenceDuration", XmlConvert.ToString(recurrence.OccurrenceDuration));
            // Enums are written by member name for ReadEnum to parse back, so renaming a member
            // stops saved calendars from loading.
            writer.WriteElementString("PatternFrequency", recurrence.PatternFrequency.ToString());
            writer.WriteElementString("PatternInterval", XmlConvert.ToString(recurrence.PatternInterval));
            writer.WriteElementString("PatternDaysOfWeek", recurrence.PatternDaysOfWeek.ToString());
            writer.WriteElementString("PatternDayOfMonth", XmlConvert.ToString(recurrence.PatternDayOfMonth));
            writer.WriteElementString("PatternMonthOfYear", XmlConvert.ToString(recurrence.PatternMonthOfYear));
            writer.WriteElementString("PatternOccurrenceOfDayInMonth", recurrence.PatternOccurrenceOfDayInMonth.ToString());
            writer.WriteElementString("PatternType", recurrence.PatternType.ToString());
            writer.WriteElementString("RangeLimit", recurrence.RangeLimit.ToString());
            writer.WriteElementString("RangeMaxOccurrences", XmlConvert.ToString(recurrence.RangeMaxOccurrences));
            WriteDate(writer, "RangeStartDate", recurrence.RangeStartDate);
            WriteDate(writer, "RangeEndDate", recurrence.RangeEndDate);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Follows one reference. An href of "#ref-5" looks up key "ref-5". A null or inline field
        /// is returned unchanged, and an unknown id throws KeyNotFoundException.
        /// </summary>
        private static XmlElement Resolve(XmlElement field, Dictionary<string, XmlElement> objects)
        {
            if (field == null || !field.HasAttribute("href"))
            {
                return field;
            }
            return objects[field.GetAttribute("href").TrimStart('#')];
        }

        private static void WriteReference(XmlWriter writer, string name, int id)
        {
            writer.WriteStartElement(name);
            // Writes an empty element such as <Appointments href="#ref-2"/>.
            writer.WriteAttributeString("href", "#ref-" + id.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }

        private static string ReadText(XmlElement element, string name)
        {
            // Returns null for a missing child, so each caller chooses a default or fails on
            // conversion.
            return element[name]?.InnerText;
        }

        private static int ReadInt(XmlElement element, string name)
        {
            return XmlConvert.ToInt32(ReadText(element, name));
        }

        private static T ReadEnum<T>(XmlElement element, string name)
        {
            // Enum.Parse is case-sensitive here and accepts a member name or a numeric string.
            return (T)Enum.Parse(typeof(T), ReadText(element, name));
        }

        /// <summary>
        /// A date with an offset is converted to local time; one without is read as local time as
        /// it stands.
        /// </summary>
        private static DateTime ReadDate(XmlElement element, string name)
        {
            return XmlConvert.ToDateTime(ReadText(element, name), XmlDateTimeSerializationMode.Local);
        }

        private static void WriteDate(XmlWriter writer, string name, DateTime value)
        {
            // A UTC value is shifted to local time. Local and Unspecified values are written as
            // they stand, and zzz adds the machine's offset, so 10:00 on a +01:00 machine becomes
            // 10:00:00.0000000+01:00.
            var local = value.Kind == DateTimeKind.Utc ? value.ToLocalTime() : value;
            writer.WriteElementString(name, local.ToString("yyyy-MM-dd'T'HH:mm:ss.fffffffzzz", CultureInfo.InvariantCulture));
        }

        private static Guid ReadGuid(XmlElement element)
        {
            // Each field is parsed as Int32 and then narrowed. Under the default unchecked
            // context, the negative values that WriteGuid writes keep their bits: _b = -1 becomes
            // (ushort)65535.
            Func<string, int> field = name => XmlConvert.ToInt32(element[name].InnerText);
            return new Guid((uint)field("_a"), (ushort)field("_b"), (ushort)field("_c"), (byte)field("_d"), (byte)field("_e"),
                (byte)field("_f"), (byte)field("_g"), (byte)field("_h"), (byte)field("_i"), (byte)field("_j"), (byte)field("_k"));
        }

        private static void WriteGuid(XmlWriter writer, string name, Guid value)
        {
            // Bytes 0, 4 and 6 give _a, _b and _c as signed numbers.
            var bytes = value.ToByteArray();
            writer.WriteStartElement(name);
            writer.WriteElementString("_a", XmlConvert.ToString(BitConverter.ToInt32(bytes, 0)));
            writer.WriteElementString("_b", XmlConvert.ToString(BitConverter.ToInt16(bytes, 4)));
            writer.WriteElementString("_c", XmlConvert.ToString(BitConverter.ToInt16(bytes, 6)));
            for (int i = 8; i < 16; i++)
            {
                // The character arithmetic names bytes 8 to 15 as _d to _k: i = 8 gives 'd' and i
                // = 15 gives 'k'.
                writer.WriteElementString("_" + (char)('d' + i - 8), XmlConvert.ToString(bytes[i]));
            }
            writer.WriteEndElement();
        }
    }
}
