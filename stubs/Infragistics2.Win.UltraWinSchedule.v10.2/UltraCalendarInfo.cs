// Stand-in for Infragistics UltraWinSchedule's UltraCalendarInfo: loads the appointments of the
// calendar XML (a SOAP envelope whose first body element holds the calendar's properties and refers
// with href="#id" to an array of appointments, each of which may refer to its recurrence) and lists
// the appointments and recurrence occurrences in a range. SaveAsXml writes the same form; the
// calendar raises the events of the appointment dialog and of changes to its appointments and
// selection, and holds the active day and the selected date ranges that its views set.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace Infragistics.Win.UltraWinSchedule
{
    public class UltraCalendarInfo : Component
    {
        private const string SoapEnvelopeNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string SoapEncodingNamespace = "http://schemas.xmlsoap.org/soap/encoding/";
        private const string CalendarNamespace = "http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinSchedule/Infragistics2.Win.UltraWinSchedule.v10.2";
        private static readonly string[] PatternTypeNames = { "Explicit", "Calculated" };
        private static readonly string[] RangeLimitNames = { "NoLimit", "LimitByNumberOfOccurrences", "LimitByDate" };

        private readonly AppointmentsCollection appointments;
        private Day activeDay;

        public UltraCalendarInfo()
        {
            appointments = new AppointmentsCollection(this);
            SelectedAppointments = new SelectedAppointmentsCollection(this);
        }

        public UltraCalendarInfo(IContainer container) : this()
        {
            container?.Add(this);
        }

        public event EventHandler AfterAppointmentRemoved;
        public event AfterRecurringAppointmentDeletedEventHandler AfterRecurringAppointmentDeleted;
        public event EventHandler AfterSelectedAppointmentsChange;
        public event DisplayAppointmentDialogEventHandler BeforeDisplayAppointmentDialog;
        /// <summary>
        /// Nothing in this stub ever raises this event, whereas the library raises it before it
        /// shows its recurrence dialog.
        /// </summary>
        public event DisplayAppointmentRecurrenceDialogEventHandler BeforeDisplayAppointmentRecurrenceDialog;
        /// <summary>
        /// Nothing in this stub ever raises this event, whereas the library raises it before it
        /// shows a reminder dialog for an appointment.
        /// </summary>
        public event CancelableAppointmentEventHandler BeforeDisplayReminderDialog;
        public event CalendarInfoChangedEventHandler CalendarInfoChanged;

        public AppointmentsCollection Appointments
        {
            get { return appointments; }
        }

        public SelectedAppointmentsCollection SelectedAppointments { get; }

        public List<DateRange> SelectedDateRanges { get; } = new List<DateRange>();

        public bool AppointmentActionsEnabled { get; set; }

        public Day ActiveDay
        {
            get { return activeDay ?? (activeDay = GetDay(DateTime.Today, true)); }
            set { activeDay = value; }
        }

        public void ResetActiveDay()
        {
            activeDay = null;
        }

        public void ResetAppointments()
        {
            appointments.ClearAll();
            SelectedAppointments.Clear();
        }

        /// <summary>
        /// Raises BeforeDisplayAppointmentDialog for the appointment; the stand-in has no dialog of
        /// its own, so the handlers show one.
        /// </summary>
        public void DisplayAppointmentDialog(Appointment appointment)
        {
            BeforeDisplayAppointmentDialog?.Invoke(this, new DisplayAppointmentDialogEventArgs(appointment, appointments.Contains(appointment)));
        }

        internal void OnAppointmentRemoved(Appointment appointment)
        {
            AfterAppointmentRemoved?.Invoke(this, EventArgs.Empty);
            if (appointment.IsRecurringAppointmentRoot)
                AfterRecurringAppointmentDeleted?.Invoke(this, new AfterRecurringAppointmentDeletedEventArgs(appointment));
            OnCalendarInfoChanged();
        }

        internal void OnCalendarInfoChanged()
        {
            CalendarInfoChanged?.Invoke(this, new CalendarInfoChangedEventArgs());
        }

        internal void OnSelectedAppointmentsChanged()
        {
            AfterSelectedAppointmentsChange?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The appointments, each with its recurrence, as LoadFromXml reads them.
        /// </summary>
        public void SaveAsXml(Stream stream, CalendarInfoCategories categories)
        {
            // The categories argument is ignored here, while the library saves the categories
            // passed to it. Only the AllowRecurringAppointments flag and each appointment's dates,
            // all-day flag, subject and recurrence are written, so any other appointment property
            // is left out of the saved XML.
            var settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), OmitXmlDeclaration = true };
            using (var writer = XmlWriter.Create(stream, settings))
            {
                writer.WriteStartElement("SOAP-ENV", "Envelope", SoapEnvelopeNamespace);
                writer.WriteAttributeString("xmlns", "SOAP-ENC", null, SoapEncodingNamespace);
                writer.WriteStartElement("SOAP-ENV", "Body", SoapEnvelopeNamespace);
                writer.WriteStartElement("a1", "CalendarInfoStreamerAllProps", CalendarNamespace);
                writer.WriteAttributeString("id", "ref-1");
                writer.WriteElementString("AllowRecurringAppointments", XmlConvert.ToString(AllowRecurringAppointments));
                WriteReference(writer, "Appointments", 2);
                writer.WriteEndElement();
                writer.WriteStartElement("SOAP-ENC", "Array", SoapEncodingNamespace);
                writer.WriteAttributeString("id", "ref-2");
                for (int i = 0; i < appointments.Count; i++)
                    WriteReference(writer, "item", 3 + 2 * i);
                writer.WriteEndElement();
                for (int i = 0; i < appointments.Count; i++)
                {
                    var appointment = appointments[i];
                    writer.WriteStartElement("a1", "Appointment", CalendarNamespace);
                    writer.WriteAttributeString("id", "ref-" + (3 + 2 * i).ToString(CultureInfo.InvariantCulture));
                    WriteDate(writer, "StartDateTime", appointment.StartDateTime);
                    WriteDate(writer, "EndDateTime", appointment.EndDateTime);
                    writer.WriteElementString("AllDayEvent", XmlConvert.ToString(appointment.AllDayEvent));
                    if (appointment.Subject != null)
                        writer.WriteElementString("Subject", appointment.Subject);
                    if (appointment.IsRecurringAppointmentRoot)
                        WriteReference(writer, "Recurrence", 4 + 2 * i);
                    writer.WriteEndElement();
                    if (appointment.IsRecurringAppointmentRoot)
                        WriteRecurrence(writer, appointment.Recurrence, 4 + 2 * i);
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }

        private static void WriteRecurrence(XmlWriter writer, AppointmentRecurrence recurrence, int id)
        {
            writer.WriteStartElement("a1", "AppointmentRecurrence", CalendarNamespace);
            writer.WriteAttributeString("id", "ref-" + id.ToString(CultureInfo.InvariantCulture));
            WriteDate(writer, "OccurrenceStartTime", recurrence.OccurrenceStartTime);
            writer.WriteElementString("OccurrenceDuration", XmlConvert.ToString(recurrence.OccurrenceDuration));
            writer.WriteElementString("PatternFrequency", recurrence.PatternFrequency.ToString());
            writer.WriteElementString("PatternInterval", XmlConvert.ToString(recurrence.PatternInterval));
            var days = new List<string>();
            for (int bit = 0; bit < 7; bit++)
                if (((int)recurrence.PatternDaysOfWeek & (1 << bit)) != 0)
                    days.Add(((DayOfWeek)bit).ToString());
            writer.WriteElementString("PatternDaysOfWeek", days.Count == 0 ? "None" : string.Join(", ", days));
            writer.WriteElementString("PatternDayOfMonth", XmlConvert.ToString(recurrence.PatternDayOfMonth));
            writer.WriteElementString("PatternMonthOfYear", XmlConvert.ToString(recurrence.PatternMonthOfYear));
            writer.WriteElementString("PatternOccurrenceOfDayInMonth", recurrence.PatternOccurrenceOfDayInMonth.ToString());
            writer.WriteElementString("PatternType", PatternTypeNames[(int)recurrence.PatternType]);
            writer.WriteElementString("RangeLimit", RangeLimitNames[(int)recurrence.RangeLimit]);
            writer.WriteElementString("RangeMaxOccurrences", XmlConvert.ToString(recurrence.RangeMaxOccurrences));
            WriteDate(writer, "RangeStartDate", recurrence.RangeStartDate);
            WriteDate(writer, "RangeEndDate", recurrence.RangeEndDate);
            writer.WriteEndElement();
        }

        /// <summary>
        /// The recurrence as the calendar XML gives it (week days as a list of day names or All,
        /// AllWeekdays).
        /// </summary>
        private static AppointmentRecurrence ReadRecurrence(XmlElement element)
        {
            var days = RecurrencePatternDaysOfWeek.None;
            foreach (var name in element["PatternDaysOfWeek"].InnerText.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                days |= name == "AllWeekdays" ? RecurrencePatternDaysOfWeek.Weekdays : (RecurrencePatternDaysOfWeek)Enum.Parse(typeof(RecurrencePatternDaysOfWeek), name);
            }
            return new AppointmentRecurrence
            {
                OccurrenceStartTime = ReadDate(element["OccurrenceStartTime"]),
                OccurrenceDuration = XmlConvert.ToTimeSpan(element["OccurrenceDuration"].InnerText),
                PatternFrequency = (RecurrencePatternFrequency)Enum.Parse(typeof(RecurrencePatternFrequency), element["PatternFrequency"].InnerText),
                PatternInterval = XmlConvert.ToInt32(element["PatternInterval"].InnerText),
                PatternDaysOfWeek = days,
                PatternDayOfMonth = XmlConvert.ToInt32(element["PatternDayOfMonth"].InnerText),
                PatternMonthOfYear = XmlConvert.ToInt32(element["PatternMonthOfYear"].InnerText),
                PatternOccurrenceOfDayInMonth = (RecurrencePatternOccurrenceOfDayInMonth)Enum.Parse(typeof(RecurrencePatternOccurrenceOfDayInMonth), element["PatternOccurrenceOfDayInMonth"].InnerText),
                PatternType = element["PatternType"].InnerText == "Calculated" ? RecurrencePatternType.CalculatedDayOfMonth : RecurrencePatternType.ExplicitDayOfMonth,
                RangeLimit = (RecurrenceRangeLimit)Math.Max(0, Array.IndexOf(RangeLimitNames, element["RangeLimit"].InnerText)),
                RangeMaxOccurrences = XmlConvert.ToInt32(element["RangeMaxOccurrences"].InnerText),
                RangeStartDate = element["RangeStartDate"] == null ? DateTime.MinValue : ReadDate(element["RangeStartDate"]),
                RangeEndDate = ReadDate(element["RangeEndDate"])
            };
        }

        private static void WriteReference(XmlWriter writer, string name, int id)
        {
            writer.WriteStartElement(name);
            writer.WriteAttributeString("href", "#ref-" + id.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }

        private static void WriteDate(XmlWriter writer, string name, DateTime value)
        {
            var local = value.Kind == DateTimeKind.Utc ? value.ToLocalTime() : value;
            writer.WriteElementString(name, local.ToString("yyyy-MM-dd'T'HH:mm:ss.fffffffzzz", CultureInfo.InvariantCulture));
        }

        public bool AllowRecurringAppointments { get; set; }
        /// <summary>
        /// The stub only holds these bindings. Setting a data source on them fills no appointments
        /// or owners, whereas the library loads them from the bound data.
        /// </summary>
        public CalendarInfoDataBindings DataBindingsForAppointments { get; } = new CalendarInfoDataBindings();
        public CalendarInfoDataBindings DataBindingsForOwners { get; } = new CalendarInfoDataBindings();

        /// <summary>
        /// The categories argument is ignored, and only the dates, all-day flag, subject and
        /// recurrence of each appointment are read back. The library, by contrast, loads the
        /// categories that are passed to it.
        /// </summary>
        public void LoadFromXml(Stream stream, CalendarInfoCategories categories)
        {
            var document = new XmlDocument { XmlResolver = null };
            using (var reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }))
            {
                document.Load(reader);
            }
            var body = document.DocumentElement["Body", "http://schemas.xmlsoap.org/soap/envelope/"];
            var objects = body.ChildNodes.OfType<XmlElement>().Where(e => e.HasAttribute("id")).ToDictionary(e => e.GetAttribute("id"));
            Func<XmlElement, XmlElement> resolve = field =>
                field == null || !field.HasAttribute("href") ? field : objects[field.GetAttribute("href").TrimStart('#')];

            var calendar = body.ChildNodes.OfType<XmlElement>().First();
            appointments.ClearAll();
            var array = resolve(calendar["Appointments"]);
            if (array == null)
            {
                return;
            }
            foreach (var item in array.ChildNodes.OfType<XmlElement>())
            {
                var element = resolve(item);
                var appointment = new Appointment(ReadDate(element["StartDateTime"]), ReadDate(element["EndDateTime"]),
                    XmlConvert.ToBoolean(element["AllDayEvent"].InnerText));
                appointment.Subject = element["Subject"]?.InnerText;
                var recurrence = resolve(element["Recurrence"]);
                if (recurrence != null)
                {
                    appointment.Recurrence = ReadRecurrence(recurrence);
                }
                appointment.CalendarInfo = this;
                appointments.AddLoaded(appointment);
            }
        }

        public IEnumerable<Appointment> GetAppointmentsInRange(DateTime rangeStart, DateTime rangeEnd)
        {
            var result = new List<Appointment>();
            foreach (var appointment in appointments)
            {
                if (appointment.Recurrence != null)
                {
                    result.AddRange(appointment.Recurrence.GetOccurrences(rangeStart, rangeEnd, appointment));
                }
                else if (appointment.StartDateTime <= rangeEnd && appointment.EndDateTime >= rangeStart)
                {
                    result.Add(appointment);
                }
            }
            return result;
        }

        /// <summary>
        /// The day of the given date; the stand-in holds every day, so create has no effect.
        /// </summary>
        public Day GetDay(DateTime date, bool create)
        {
            var start = date.Date;
            return new Day(start, GetAppointmentsInRange(start, start.AddDays(1).AddTicks(-1)));
        }

        /// <summary>
        /// A date with an offset is converted to local time; one without is read as local time.
        /// </summary>
        internal static DateTime ReadDate(XmlElement element)
        {
            return XmlConvert.ToDateTime(element.InnerText, XmlDateTimeSerializationMode.Local);
        }
    }
}
