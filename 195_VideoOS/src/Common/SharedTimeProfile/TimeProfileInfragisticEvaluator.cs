using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Infragistics.Win.UltraWinSchedule;


namespace VideoOS.Common.SharedTimeProfile
{
    /// <summary>
    /// Helper class that encapsulate <see cref="UltraCalendarInfo"/>
    /// </summary>
    public class TimeProfileInfragisticEvaluator : IAppointmentDay
    {
        private UltraCalendarInfo calendarInfo;

        /// <summary>
        /// Initialize a TimeProfileInfragisticEvaluator from definition
        /// </summary>
        /// <param name="definitionXml">TimeProfile definition</param>
        /// <exception cref="System.ArgumentException">If null, empty or invalid definitionXml passed</exception>
        public TimeProfileInfragisticEvaluator(string definitionXml)
        {
            if (definitionXml == null) throw new ArgumentNullException("definitionXml");

            calendarInfo = new UltraCalendarInfo();
            calendarInfo.AllowRecurringAppointments = true;
            // The control only supplies a binding context for the appointment and owner data
            // bindings.
            System.Windows.Forms.Control control = new System.Windows.Forms.Control();

            //DataBinding with DataBindingsContextControl and DataBindingsCollection
            calendarInfo.DataBindingsForAppointments.BindingContextControl = control;
            calendarInfo.DataBindingsForOwners.BindingContextControl = control;

            // Time zone suffixes are removed before loading, so the stored times are read as local
            // wall-clock times.
            string xml = TimeProfileDefinitionUtilities.StripTimeZone(definitionXml);

            MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xml));
            try
            {
                calendarInfo.LoadFromXml(stream, Infragistics.Win.UltraWinSchedule.CalendarInfoCategories.All);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                throw new ArgumentException("Invalid definitionXml");
            }
        }
        /// <summary>
        /// Return appointments for a given day
        /// </summary>
        /// <param name="time">Day</param>
        /// <returns>Apointments</returns>
        public TimeProfileAppointmentDay GetAppointments(DateTime time)
        {
            List<TimeProfileAppointment> result = new List<TimeProfileAppointment>();

            // The range ends one millisecond before the next midnight so an appointment starting
            // exactly at the next midnight is not picked up for this day.
            foreach (Appointment a in calendarInfo.GetAppointmentsInRange(time.Date, time.Date.AddDays(1).AddMilliseconds(-1)))
            {
                TimeProfileAppointment app = null;
                if (a.AllDayEvent)
                {
                    app = new TimeProfileAppointment(time.Date, time.Date.AddDays(1).AddMilliseconds(-1));
                }
                else
                {
                    app = new TimeProfileAppointment(a.StartDateTime, a.EndDateTime);
                }
                // Zero-length entries are skipped, so an empty appointment never adds an interval.
                if (app.StartDateTime == app.EndDateTime)
                    continue;

                //should not overlap to the right
                if (app.StartDateTime.Date == time.Date && a.EndDateTime.Date == time.Date)
                {
                    result.Add(app);
                    continue;
                }
                if (app.StartDateTime.Date == time.Date)
                {
                    result.Add(new TimeProfileAppointment(app.StartDateTime, time.Date.AddDays(1).AddMilliseconds(-1)));
                }
                else if (app.EndDateTime.Date == time.Date)
                {
                    result.Add(new TimeProfileAppointment(time.Date, app.EndDateTime));
                }
                else if (app.StartDateTime.Date < time.Date && app.EndDateTime.Date > time.Date)
                {
                    result.Add(new TimeProfileAppointment(time.Date, time.Date.AddDays(1).AddMilliseconds(-1)));
                }
            }

            return new TimeProfileAppointmentDay(result.ToArray(), time.Date);
        }

    
    
        internal static class TimeProfileDefinitionUtilities
        {
            /// <summary>
            /// Strip timezone marker from given ISO8601 formatted DateTime string
            /// Such as "2013-01-14T10:30:00-07:00"
            /// </summary>
            public static string StripTimeZone(string definitionXml)
            {
                // Removes a "+hh:mm" or "-hh:mm" suffix only when it directly follows seven zero
                // digits (the fractional-seconds field), e.g. "10:30:00.0000000-07:00" becomes
                // "10:30:00.0000000"; offsets written any other way are left as they are.
                return System.Text.RegularExpressions.Regex.Replace(definitionXml, @"0000000(\u002B|-)(\d{2})\u003A(\d{2})", "0000000");
            }
        }
    }
}
