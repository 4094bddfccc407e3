/*
 * Decides whether a given moment falls inside a time profile defined by calendar XML. The
 * constructor rewrites time-zone offsets in the XML, then loads it into an UltraCalendarInfo.
 * EvaluateTime checks the day's appointments for that moment and keeps the last queried time, its
 * result and the last fetched Day between calls.
 */
using System;
using System.IO;
using System.Reflection.Emit;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Utilities;
using VideoOS.Common.Utilities.Collections;
using Infragistics.Win.UltraWinSchedule;
using Appointment = Infragistics.Win.UltraWinSchedule.Appointment;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
	/// Internal DRARIVEL implementation of the TimeProfile-class.
	/// </summary>
	class TimeProfile : ITimeProfile
    {
        private string name;
        private UltraCalendarInfo calendarInfo;

        private DateTime savedDateTime;
        private bool savedResult;
        private Infragistics.Win.UltraWinSchedule.Day day;

        /// <summary>Constructor used from DRARIVEL.</summary>
        public TimeProfile(string name, string timeXml)
        {
            this.name = name;
            calendarInfo = new UltraCalendarInfo();
            calendarInfo.AllowRecurringAppointments = true;

            // One Control supplies the binding context for both the appointment and the owner data
            // bindings.
            Control c = new Control();
            calendarInfo.DataBindingsForAppointments.BindingContextControl = c;
            calendarInfo.DataBindingsForOwners.BindingContextControl = c;

            // Each offset such as "+02:00" that follows seven zero digits is replaced with the
            // machine's current local offset, so "...0000000+02:00" becomes "...0000000" plus, for
            // example, "+01:00".
            string tmp = Regex.Replace(timeXml, @"0000000(\u002B|-)(\d{2})\u003A00", @"0000000" + String.Format("{0:zzzzz}", DateTime.Now));

            MemoryStream dataStream = new MemoryStream(Encoding.UTF8.GetBytes(tmp));
            calendarInfo.LoadFromXml(dataStream, CalendarInfoCategories.All);
        }

        /// <summary>
        /// Evaluate if the specified DateTime is within this time profile.
        /// </summary>
        /// <param name="dt"></param>
        /// <returns>True if the datetime is within the timo profile, and false if it is not.</returns>
        public bool EvaluateTime(DateTime dt)
        {
            // A repeat query for the same instant returns the cached result. Before the first
            // call, the cache holds DateTime.MinValue and false.
            if (dt != savedDateTime)
            {
                bool result = false;

                // The Day is fetched again only when the calendar date changes.
                if (day == null || day.Date.Date != dt.Date)
                    day = calendarInfo.GetDay(dt, true);
                if (day != null && day.HasActivity)
                {
                    foreach (Appointment appOb in day.Appointments)
                    {
                        // After one match, later appointments are not tested. A match is an
                        // all-day event or an instant inside the inclusive start–end range.
                        if (!result)
                            result = (appOb.AllDayEvent || (appOb.StartDateTime <= dt && dt <= appOb.EndDateTime));
                    }
                }
                savedDateTime = dt;
                savedResult = result;
            }
            return savedResult;
        }
    }
}
