using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// TimeProfile represents a configured time profile in the VMS system.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class TimeProfile : IConfigurationItem
    {
        /// <summary>
        /// Create a TimeProfile based on a ConfigurationItem
        /// </summary>
        /// <param name="serverId">The server the item bedongs to</param>
        /// <param name="timeProfile">The ConfigurationItem containing information about the item </param>
        public TimeProfile(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem timeProfile) : base(serverId, timeProfile)
        {
        }

        /// <summary>
        /// Create a TimeProfile based on a path
        /// </summary>
        /// <param name="serverId">The server the item bedongs to</param>
        /// <param name="path">Path to where the information for the item can be found</param>
        public TimeProfile(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Create a TimeProfile based on a FQID
        /// </summary>
        /// <param name="fqid">FQID for the item</param>
        public TimeProfile(FQID fqid) : base(fqid)
        {
        }

        /// <summary>
        /// AppointmentRecur child items
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<TimeProfileAppointmentRecurChildItem> TimeProfileAppointmentRecurChildItems
        {
            get
            {
                // Every child of the profile is fetched on each read, and only recurring
                // appointments are kept, so each access costs a fresh query and returns a new
                // list.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] configurationItems = Wrapper.Children();
                var items = new List<TimeProfileAppointmentRecurChildItem>();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem child in configurationItems)
                {
                    // The item type has to match exactly and is case-sensitive; children of other
                    // types are skipped and do not raise an error.
                    if (child.ItemType == "TimeProfileAppointmentRecur")
                    {
                        items.Add(new TimeProfileAppointmentRecurChildItem(ServerId, child, Wrapper));
                    }
                }
                return items;
            }
        }

        /// <summary>
        /// AppointmentRoot child items
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<TimeProfileAppointmentRootChildItem> TimeProfileAppointmentRootChildItems
        {
            get
            {
                // This draws on the same set of children as the recurring list, so each read again
                // fetches everything and keeps only one-off appointments.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] configurationItems = Wrapper.Children();
                var items = new List<TimeProfileAppointmentRootChildItem>();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem child in configurationItems)
                {
                    if (child.ItemType == "TimeProfileAppointmentRoot")
                    {
                        items.Add(new TimeProfileAppointmentRootChildItem(ServerId, child, Wrapper));
                    }
                }
                return items;
            }
        }

        /// <summary>
        /// ID. String representation of a unique id
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id => Wrapper.GetPropertyValue("Id");

        /// <summary>
        /// LastModified. 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime LastModified
        {
            get
            {
                DateTime dateTime;
                // An empty or unparsable value reads back as DateTime.MinValue rather than
                // throwing, so callers should treat MinValue as unknown.
                return DateTime.TryParse(Wrapper.GetPropertyValue("LastModified"), out dateTime) ? dateTime : DateTime.MinValue;
            }
        }

        /// <summary>
        /// String enumeration of TimeProfileType options and possible translations
        /// </summary>
        public Dictionary<string, string> TimeProfileTypeValues => Wrapper.GetEnumValues("TimeProfileType");

        /// <summary>
        /// TimeProfileType. 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string TimeProfileType => Wrapper.GetPropertyValue("TimeProfileType");

        /// <summary>
        /// Adds an appointment in TimeProfile with the specified start, end time and subject.
        /// </summary>
        /// <param name="allDayEvent">allDayEvent (Boolean). True if the whole day is reserved for the appointment. (For example: holiday) Default: False</param>
        /// <param name="startDateTime">StartDateTime (Date). Appointment start time and date (in UTC time)</param>
        /// <param name="endDateTime">EndDateTime (Date). Appointment end time and date (in UTC time)</param>
        /// <param name="subject">Subject (String). Required</param>
        /// <returns>Returns a ServerTask indicating what task that has been started (can be null)</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddAppointment(bool allDayEvent, DateTime startDateTime, DateTime endDateTime, string subject)
        {
            try
            {
                // The first call returns a method wrapper holding the parameters, and the second
                // call on that wrapper runs the method, so the properties must be set between the
                // two calls.
                var wrap = Wrapper.ExecuteMethod("AddAppointment", null);
                // bool.ToString gives "True" or "False", which bool.TryParse on the child items
                // reads back.
                wrap.SetProperty("AllDayEvent", allDayEvent.ToString());
                // Both times go through ToGmtString, matching the UTC meaning given in the
                // parameter docs.
                wrap.SetProperty("StartDateTime", VideoOS.Platform.Util.TimeConvert.ToGmtString(startDateTime));
                wrap.SetProperty("EndDateTime", VideoOS.Platform.Util.TimeConvert.ToGmtString(endDateTime));
                wrap.SetProperty("Subject", subject);
                return new ServerTask(wrap.ExecuteMethod("AddAppointment", null));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "TimeProfile", "Unable to call method 'AddAppointment':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Adds an appointment in TimeProfile with the specified start, end time and subject.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddAppointmentServerTask AddAppointment()
        {
            try
            {
                // The returned task wraps an unexecuted method, so the caller fills in its
                // properties and runs it; null means the call raised ArgumentException.
                return new AddAppointmentServerTask(Wrapper.ExecuteMethod("AddAppointment", null));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "TimeProfile", "Unable to call method 'AddAppointment':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Removes the appointment in the time profile
        /// </summary>
        /// <param name="itemSelection">ItemSelection (String). Required</param>
        /// <returns>Returns a ServerTask indicating what task that has been started (can be null)</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveAppointment(string itemSelection)
        {
            try
            {
                // As in AddAppointment, the parameters are set on the returned method wrapper
                // before it is run.
                var wrap = Wrapper.ExecuteMethod("RemoveAppointment", null);
                wrap.SetProperty("ItemSelection", itemSelection);
                return new ServerTask(wrap.ExecuteMethod("RemoveAppointment", null));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "TimeProfile", "Unable to call method 'RemoveAppointment':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Removes the appointment in the time profile
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveAppointmentServerTask RemoveAppointment()
        {
            try
            {
                // This returns an unexecuted task for the caller to fill in; null means
                // ArgumentException was caught and logged.
                return new RemoveAppointmentServerTask(Wrapper.ExecuteMethod("RemoveAppointment", null));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "TimeProfile", "Unable to call method 'RemoveAppointment':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Adds a recurring appointment to a TimeProfile with the specified start, end time, recurrence pattern and subject.
        /// </summary>
        /// <param name="subject">String describing the appointment</param>
        /// <param name="recurrenceOccurrenceStartTime">Start time in 24 hour format (hh:mm) of the first occurrene</param>
        /// <param name="recurrenceOccurrenceDuration">Duration of each occurrence (format: hh:mm:ss)</param>
        /// <param name="recurrencePatternFrequency">Recurrence pattern frequency: "Monthly", "Weekly", "Daily", "Yearly"</param>
        /// <param name="recurrencePatternInterval">Number of frequencies between occurrences</param>
        /// <param name="recurrencePatternDaysOfWeek">Days of week as a bit mask, starting from Sunday (0) to Saturday (127).</param>
        /// <param name="recurrencePatternDayOfMonth">Day of month (1-31), used if recurrence pattern frequency is "Monthly" or "Yearly"</param>
        /// <param name="recurrencePatternMonthOfYear">Month of year (1-12), used if recurrence pattern frequency is "Yearly"</param>
        /// <param name="recurrencePatternOccurrenceOfDayInMonth">"First", "Second", "Third", "Fourth" or "Last" of the specified DaysOfWeek. Only applicable to Yearly patterns</param>
        /// <param name="recurrencePatternType">"Normal" or "Relative". Normal = fixed day within interval, Relative = 'second Monday in every month'</param>
        /// <param name="recurrenceRangeStartDate">First start date of the recurring appointment</param>
        /// <param name="recurrenceRangeEndDate">Last possible start date of the recurring appointment</param>
        /// <param name="recurrenceRangeLimit">"Unlimited", "EndByDate", "EndAfterOccurrences". Only applicable to Yearly patterns</param>
        /// <param name="recurrenceRangeMaxOccurrences">Number of occurrences, only used when recurrenceRangeLimit="EndAfterOccurrences"</param>
        /// <returns>Returns a ServerTask indicating what task that has been started (can be null)</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddRecurringAppointment(string subject, string recurrenceOccurrenceStartTime, string recurrenceOccurrenceDuration, string recurrencePatternFrequency, 
                                                  int recurrencePatternInterval, int recurrencePatternDaysOfWeek, int recurrencePatternDayOfMonth, int recurrencePatternMonthOfYear, 
                                                  string recurrencePatternOccurrenceOfDayInMonth, string recurrencePatternType, DateTime recurrenceRangeStartDate, DateTime recurrenceRangeEndDate, 
                                                  string recurrenceRangeLimit, int recurrenceRangeMaxOccurrences)
        {
            try
            {
                // Fourteen parameters are copied onto the method wrapper before it runs, and none
                // are checked here, so out-of-range values go to the server unchanged.
                var wrap = Wrapper.ExecuteMethod("AddRecurringAppointment", null);
                wrap.SetProperty("Subject", subject);
                wrap.SetProperty("RecurrenceOccurrenceStartTime", recurrenceOccurrenceStartTime);
                wrap.SetProperty("RecurrenceOccurrenceDuration", recurrenceOccurrenceDuration);
                wrap.SetProperty("RecurrencePatternFrequency", recurrencePatternFrequency);
                // Integers are written in invariant culture so the server gets plain digits, for
                // example an interval of 2 as "2".
                wrap.SetProperty("RecurrencePatternInterval", recurrencePatternInterval.ToString(System.Globalization.CultureInfo.InvariantCulture));
                // The days of week are passed as one integer bit mask and are not split up here.
                wrap.SetProperty("RecurrencePatternDaysOfWeek", recurrencePatternDaysOfWeek.ToString(System.Globalization.CultureInfo.InvariantCulture));
                wrap.SetProperty("RecurrencePatternDayOfMonth", recurrencePatternDayOfMonth.ToString(System.Globalization.CultureInfo.InvariantCulture));
                wrap.SetProperty("RecurrencePatternMonthOfYear", recurrencePatternMonthOfYear.ToString(System.Globalization.CultureInfo.InvariantCulture));
                wrap.SetProperty("RecurrencePatternOccurrenceOfDayInMonth", recurrencePatternOccurrenceOfDayInMonth);
                wrap.SetProperty("RecurrencePatternType", recurrencePatternType);
                // The range dates are converted to GMT strings, like appointment start and end
                // times.
                wrap.SetProperty("RecurrenceRangeStartDate", VideoOS.Platform.Util.TimeConvert.ToGmtString(recurrenceRangeStartDate));
                wrap.SetProperty("RecurrenceRangeEndDate", VideoOS.Platform.Util.TimeConvert.ToGmtString(recurrenceRangeEndDate));
                wrap.SetProperty("RecurrenceRangeLimit", recurrenceRangeLimit);
                wrap.SetProperty("RecurrenceRangeMaxOccurrences", recurrenceRangeMaxOccurrences.ToString(System.Globalization.CultureInfo.InvariantCulture));

                return new ServerTask(wrap.ExecuteMethod("AddRecurringAppointment", null));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "TimeProfile", "Unable to call method 'AddRecurringAppointment':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Adds a recurring appointment to a TimeProfile with the specified start, end time, recurrence pattern and subject.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddRecurringAppointmentServerTask AddRecurringAppointment()
        {
            try
            {
                // The caller fills in the returned task's properties and runs it; null means
                // ArgumentException was caught and logged.
                return new AddRecurringAppointmentServerTask(Wrapper.ExecuteMethod("AddRecurringAppointment", null));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "TimeProfile", "Unable to call method 'AddRecurringAppointment':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Removes the appointment in the time profile
        /// </summary>
        /// <param name="itemSelection">ItemSelection (String). Required</param>
        /// <returns>Returns a ServerTask indicating what task that has been started (can be null)</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveRecurringAppointment(string itemSelection)
        {
            try
            {
                // The ItemSelection string is passed on unchanged and is not checked here.
                var wrap = Wrapper.ExecuteMethod("RemoveRecurringAppointment", null);
                wrap.SetProperty("ItemSelection", itemSelection);
                return new ServerTask(wrap.ExecuteMethod("RemoveRecurringAppointment", null));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "TimeProfile", "Unable to call method 'RemoveRecurringAppointment':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Removes the appointment in the time profile
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveRecurringAppointmentServerTask RemoveRecurringAppointment()
        {
            try
            {
                // This returns an unexecuted task for the caller to fill in; null means
                // ArgumentException was caught and logged.
                return new RemoveRecurringAppointmentServerTask(Wrapper.ExecuteMethod("RemoveRecurringAppointment", null));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "TimeProfile", "Unable to call method 'RemoveRecurringAppointment':" + e.Message);
            }
            return null;
        }
    }
}
