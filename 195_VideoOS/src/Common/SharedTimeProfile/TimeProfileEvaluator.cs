using System;
using System.Linq;
using System.Threading;
using VideoOS.Common.SharedTimeProfile.AppointmentCalendar;

namespace VideoOS.Common.SharedTimeProfile
{
    /// <summary>
    /// Encapsulates the Time Profile Logic 
    /// </summary>
    public class TimeProfileEvaluator
    {
        #region Public Methods
        /// <summary>
        /// Constructs a TimeProfileEvaluator with a default day cache.
        /// </summary>
        internal TimeProfileEvaluator(Guid id, string definitionXml, TimeProfileType timeProfileType)
            : this(id, definitionXml, timeProfileType, new TimeProfileAppointmentDayCache(10))
        { }

        /// <summary>
        /// Picks the day source once from the profile type; any type other than calendar or
        /// sunclock throws ArgumentException, so no evaluator exists without a day source.
        /// </summary>
        internal TimeProfileEvaluator(Guid id, string definitionXml, TimeProfileType timeProfileType, ITimeProfileAppointmentDayCache dayCache)
        {
            this.dayCache = dayCache;
            Id = id;
            this.TimeProfileType = timeProfileType;

            switch (timeProfileType)
            {
                case TimeProfileType.CalendarProfile:
                    timeProfileEvaluator = new TimeProfileAppointmentEvaluator(definitionXml);
                    break;
                case TimeProfileType.SunclockProfile:
                    timeProfileEvaluator = new TimeProfileSunClockEvaluator(definitionXml);
                    break;
                default:
                    throw new ArgumentException("Invalid Time Profile Type");
            }
        }

        /// <summary>
        /// Gets Id of Time Profile for which this Evaluator evaluates
        /// </summary>
        public Guid Id { get; private set; }

        public TimeProfileType TimeProfileType { get; private set; }

        /// <summary>
        /// Checks if specified Time is included in given Time Profile
        /// </summary>
        /// <param name="utcTime">UTC time to evaluate</param>
        /// <returns>True if Time included, otherwise False</returns>
        public bool EvaluateTime(DateTime utcTime)
        {
            // Appointments are built in local time, so the UTC input must be converted before
            // comparing; both ends are inclusive.
            DateTime time = utcTime.ToLocalTime();
            TimeProfileAppointmentDay appointmentDay = GetDailyAppointments(time);
            if (appointmentDay != null)
            {
                foreach (TimeProfileAppointment appointment in appointmentDay.Appointments)
                {
                    if (appointment.StartDateTime <= time && time <= appointment.EndDateTime)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the duration of appointment with specified time
        /// </summary>
        /// <param name="utcStartTime">UTC appointmet start time</param>
        /// <param name="searchInterval">Maximum duration of appointment</param>
        /// <returns>If specified time is in appointment, returns appointment's duration, otherwise returns zero </returns>
        public TimeSpan GetAppointmentDuration(DateTime utcStartTime, TimeSpan searchInterval)
        {
            // Walks day by day from the start, adding the covered part of each day, and stops at
            // the first day where the start moment is not covered or coverage ends before
            // midnight. The result is clamped to searchInterval.
            TimeSpan value = new TimeSpan(0);
            DateTime localStartTime = utcStartTime.ToLocalTime();
            DateTime date = localStartTime; // date for evaluation
            DateTime appointmentStart = date;
            DateTime appointmentEnd = localStartTime.Add(searchInterval);

            while (date < appointmentEnd)
            {
                DateTime start = date;

                TimeProfileAppointmentDay appointmentDay = GetDailyAppointments(date);                
                // A day with no appointments ends the search; a start outside every appointment on
                // its first day yields zero.
                if (appointmentDay == null || appointmentDay.Appointments.Length == 0)
                {
                    //Appointment doesn't exist
                    if (value > searchInterval)
                    {
                        value = searchInterval;
                    }
                    return value;
                }

                // Starts at date so that an uncovered moment leaves zero length; the furthest
                // covering end is kept, capped at next midnight.
                DateTime appointmentEndOnCurrentDate = date; 
                foreach (TimeProfileAppointment appointment in appointmentDay.Appointments)
                {
                    if (date >= appointment.StartDateTime && date <= appointment.EndDateTime)
                    {
                        if (appointmentEndOnCurrentDate < appointment.EndDateTime)
                        {
                            if (appointment.EndDateTime < date.Date.AddDays(1))
                            {
                                appointmentEndOnCurrentDate = appointment.EndDateTime;
                            }
                            else
                            {
                                appointmentEndOnCurrentDate = date.Date.AddDays(1);
                            }
                        }
                    }
                }
                // After the first day, date is midnight, so the next day is checked from its
                // start. Example: start 22:00 with coverage to midnight adds 2 h and continues.
                date = date.Date.AddDays(1);
                // Reaching midnight exactly means the coverage runs on; day ends at 23:59:59.999
                // from calendar days never equal midnight and so stop here.
                if (appointmentEndOnCurrentDate == date)
                {
                    //appointment continues in next day
                    value += date - start;
                }
                else
                {
                    //appointment ends this day
                    value += appointmentEndOnCurrentDate - start;
                    if (value > searchInterval)
                    {
                        value = searchInterval;
                    }
                    return value;
                }
            }

            // All days are identified t be "search" days
            if (value > searchInterval)
            {
                value = searchInterval;
            }
            return value;
        }
        #endregion

        internal class TestAccessor
        {
            public static TimeProfileAppointmentDay GetDailyAppointments(TimeProfileEvaluator evaluator, DateTime date)
            {
                return evaluator.GetDailyAppointments(date);
            }
        }

        #region Private methods
        private readonly ITimeProfileAppointmentDayCache dayCache;
        private readonly IAppointmentDay timeProfileEvaluator;

        /// <summary>
        /// Reads run in parallel; a cache miss takes the write lock to compute and store the day.
        /// </summary>
        private ReaderWriterLockSlim rwLock = new ReaderWriterLockSlim();

        public void ClearAppointmentCache()
        {
            rwLock.EnterWriteLock();
            try
            {
                dayCache.Clear();
            }
            finally
            {
                rwLock.ExitWriteLock();
            }
        }

        private TimeProfileAppointmentDay GetDailyAppointments(DateTime date)
        {
            //try to find required day appointments in cache
            rwLock.EnterReadLock();
            try
            {
                foreach (var cachedAppointment in dayCache)
                {
                    // Read path compares ActiveDate directly; ActiveDate is already a date with no
                    // time part.
                    if (cachedAppointment.ActiveDate == date.Date)
                        return cachedAppointment;
                }
            }
            finally
            {
                rwLock.ExitReadLock();
            }

            //not found in cache, obtain from evaluator
            rwLock.EnterWriteLock();
            try
            {
                //sometimes two requests may end up here at approximately the same time
                //second request should be able to read cache entry added by first one 
                foreach (var cachedAppointment in dayCache)
                {
                    if (cachedAppointment.ActiveDate.Date == date.Date)
                        return cachedAppointment;
                }

                TimeProfileAppointmentDay daykAppointment = timeProfileEvaluator.GetAppointments(date);

                //add to cache or replace the eldest entry (increase chances of cache hit), keep most recently calculated entry
                if (dayCache.Count() == 0)
                    dayCache.Add(daykAppointment);
                else
                {
                    // Evicts the oldest entry at index 0 once full, so the count stays at
                    // MaxCacheEntries.
                    if (dayCache.Count() == dayCache.MaxCacheEntries)
                        dayCache.RemoveAt(0);
                    // If the last entry is today's, the new day goes just before it so today's
                    // entry stays last and is not the next one evicted.
                    if (dayCache[dayCache.Count() - 1].ActiveDate == DateTime.Now.Date)
                        //avoid replacing today"s, because likely there are more calls for today's date
                        dayCache.Insert(dayCache.Count() - 1, daykAppointment);
                    else
                        dayCache.Add(daykAppointment);
                }

                return daykAppointment;
            }
            finally
            {
                rwLock.ExitWriteLock();
            }
        }
        #endregion
    }
}
