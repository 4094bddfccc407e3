/*
 * Turns calendar definition XML into the appointments that fall on one local day. The string
 * constructor removes time-zone suffixes from the XML and loads it into a CalendarInfo with
 * recurring appointments enabled. GetAppointments then queries that calendar for the requested day
 * and clips each hit to the day's bounds. TimeProfileEvaluator calls it through IAppointmentDay
 * and caches the returned day.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using VideoOS.Common.SharedTimeProfile.AppointmentCalendar;
using VideoOS.Management.Common;

namespace VideoOS.Common.SharedTimeProfile
{
    public class TimeProfileAppointmentEvaluator : IAppointmentDay
    {
        private CalendarInfo calendarInfo;

        internal TimeProfileAppointmentEvaluator(CalendarInfo calendarInfo)
        {
            this.calendarInfo = calendarInfo;
        }

        public TimeProfileAppointmentEvaluator(string definitionXml)
        {
            if (definitionXml == null)
                throw new ArgumentNullException("definitionXml");
            calendarInfo = new CalendarInfo();
            calendarInfo.AllowRecurringAppointments = true;
            // Loading times without their offsets keeps them as wall-clock values, so the built-in
            // time-zone adjustment is never applied to them.
            string str = TimeProfileDefinitionUtilities.StripTimeZone(definitionXml);
            MemoryStream memStream = new MemoryStream(Encoding.UTF8.GetBytes(str));
            try
            {
                calendarInfo.LoadFromXml(memStream, CalendarInfoCategories.All);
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

        public TimeProfileAppointmentDay GetAppointments(DateTime day)
        {
            List<TimeProfileAppointment> result = new List<TimeProfileAppointment>();

            // We try not to use the built-in timezone adjustments, because lots of bugs seem to occur, especially around daylights savings times.
            foreach (var appointment in calendarInfo.GetAppointmentsInRange(day.Date, day.Date.AddDays(1).AddMilliseconds(-1)))
            {
                // The range passed to the calendar query ends one millisecond before the next
                // midnight, so 23:59:59.999 is the day's last included instant.
                TimeProfileAppointment addition = null;
                if (appointment.AllDayEvent)
                {
                    // All-day events are widened to cover the whole requested day, whatever their
                    // stored times are.
                    addition = new TimeProfileAppointment(day.Date, day.Date.AddDays(1).AddMilliseconds(-1));
                }
                else
                {
                    addition = new TimeProfileAppointment(appointment.StartDateTime, appointment.EndDateTime);
                }

                // After zero-length appointments are dropped, the branches clip each one to the
                // day. For example, an appointment from 22:00 to 02:00 the next day gives
                // 22:00–23:59:59.999 when the first day is requested and 00:00–02:00 for the
                // second. One covering the whole day becomes the full day, and anything matching
                // no branch is skipped.
                if (addition.StartDateTime == addition.EndDateTime)
                {
                    // throw it out.
                }
                else if (addition.StartDateTime.Date == day.Date && appointment.EndDateTime.Date == day.Date)
                {
                    // clearly within the day.
                    result.Add(addition);
                }
                else if (addition.StartDateTime.Date == day.Date)
                {
                    // Starts on the day we care about, but goes over midnight.
                    result.Add(new TimeProfileAppointment(addition.StartDateTime, day.Date.AddDays(1).AddMilliseconds(-1)));
                }
                else if (addition.EndDateTime.Date == day.Date)
                {
                    // Starts on another day, but ends on the day we care about.
                    result.Add(new TimeProfileAppointment(day.Date, addition.EndDateTime));
                }
                else if (addition.StartDateTime.Date < day.Date && addition.EndDateTime.Date > day.Date)
                {
                    // Spans the entire day, but keep within the bounds defined by day.
                    result.Add(new TimeProfileAppointment(day.Date, day.Date.AddDays(1).AddMilliseconds(-1)));
                }
            }

            // The returned day carries the date with its time part removed, which the cache
            // compares against.
            return new TimeProfileAppointmentDay(result.ToArray(), day.Date);
        }

        internal static class TimeProfileDefinitionUtilities
        {
            public static string StripTimeZone(string definitionXml)
            {
                // Matches seven fractional-second digits followed by an offset, so
                // "T08:00:00.0000000+02:00" becomes "T08:00:00.0000000"; times without seven
                // digits keep their offset.
                return Regex.Replace(definitionXml, @"0000000(\u002B|-)(\d{2})\u003A(\d{2})", "0000000");
            }
        }
    }
}
