// Stand-in for Infragistics UltraWinSchedule's UltraCalendarInfo: loads the appointments of the
// calendar XML (a SOAP envelope whose first body element holds the calendar's properties and refers
// with href="#id" to an array of appointments, each of which may refer to its recurrence) and lists
// the appointments and recurrence occurrences in a range.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace Infragistics.Win.UltraWinSchedule
{
    public class UltraCalendarInfo
    {
        private readonly List<Appointment> appointments = new List<Appointment>();

        public bool AllowRecurringAppointments { get; set; }
        public CalendarInfoDataBindings DataBindingsForAppointments { get; } = new CalendarInfoDataBindings();
        public CalendarInfoDataBindings DataBindingsForOwners { get; } = new CalendarInfoDataBindings();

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
            appointments.Clear();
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
                var recurrence = resolve(element["Recurrence"]);
                if (recurrence != null)
                {
                    appointment.Recurrence = new AppointmentRecurrence(recurrence);
                }
                appointments.Add(appointment);
            }
        }

        public IEnumerable<Appointment> GetAppointmentsInRange(DateTime rangeStart, DateTime rangeEnd)
        {
            var result = new List<Appointment>();
            foreach (var appointment in appointments)
            {
                if (appointment.Recurrence != null)
                {
                    result.AddRange(appointment.Recurrence.GetOccurrences(rangeStart, rangeEnd));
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
