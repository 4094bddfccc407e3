using VideoOS.Platform.Proxy.ConfigApi;
using System.Diagnostics.CodeAnalysis;
using System;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// TimeProfileAppointmentRootChildItem represents a configured appointment in a time profile in the VMS system.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class TimeProfileAppointmentRootChildItem : IConfigurationChildItem
    {
        /// <summary>
        /// Create a TimeProfileAppointmentRootChildItem based on a ConfigurationItem
        /// </summary>
        /// <param name="serverId">The server the item bedongs to</param>
        /// <param name="timeProfileAppointmentRootChildItem">The ConfigurationItem containing information about the item </param>
        /// <param name="parentWrapper">The method wrapper that returned the information for this item </param>
        internal TimeProfileAppointmentRootChildItem(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem timeProfileAppointmentRootChildItem, ConfigurationApiItemWrapper parentWrapper) : base(serverId, timeProfileAppointmentRootChildItem, parentWrapper)
        {
        }

        /// <summary>
        /// Create a TimeProfileAppointmentRootChildItem based on a path
        /// </summary>
        /// <param name="serverId">The server the item bedongs to</param>
        /// <param name="path">Path to where the information for the item can be found</param>
        public TimeProfileAppointmentRootChildItem(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Create a TimeProfileAppointmentRootChildItem based on a FQID
        /// </summary>
        /// <param name="fqid">FQID for the item</param>
        public TimeProfileAppointmentRootChildItem(FQID fqid) : base(fqid)
        {
        }

        /// <summary>
        /// AllDayEvent (Boolean). True if the whole day is reserved for the appointment. (For example: holiday) Default: False
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool AllDayEvent
        {
            set
            {
                // bool.ToString writes "True" or "False", which the getter's bool.TryParse reads
                // back.
                Wrapper.SetPropertyValue("AllDayEvent", value.ToString());
                Wrapper.IsDirty = true;
            }
            get
            {
                string propertyValue = Wrapper.GetPropertyValue("AllDayEvent");
                bool value;
                // A missing or unparsable value reads as false, which matches the documented
                // default.
                return bool.TryParse(propertyValue, out value) ? value : false;
            }
        }

        /// <summary>
        /// OriginalStartDateTime (Date). Original appointment start time and date (in UTC time)
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime OriginalStartDateTime
        {
            get
            {
                DateTime dateTime;
                // OriginalStartDateTime is read-only here; an unparsable value gives
                // DateTime.MinValue.
                return DateTime.TryParse(Wrapper.GetPropertyValue("OriginalStartDateTime"), out dateTime) ? dateTime : DateTime.MinValue;
            }
        }

        /// <summary>
        /// StartDateTime (Date). Appointment start time and date (in UTC time)
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime StartDateTime
        {
            set
            {
                // The value is converted to a GMT string before it is stored, in line with the UTC
                // meaning in the docs.
                Wrapper.SetPropertyValue("StartDateTime", VideoOS.Platform.Util.TimeConvert.ToGmtString(value));
                Wrapper.IsDirty = true;
            }
            get
            {
                DateTime dateTime;
                return DateTime.TryParse(Wrapper.GetPropertyValue("StartDateTime"), out dateTime) ? dateTime : DateTime.MinValue;
            }
        }

        /// <summary>
        /// EndDateTime (Date). Appointment end time and date (in UTC time)
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime EndDateTime
        {
            set
            {
                // EndDateTime is converted to GMT like StartDateTime; nothing here checks that it
                // falls after the start.
                Wrapper.SetPropertyValue("EndDateTime", VideoOS.Platform.Util.TimeConvert.ToGmtString(value));
                Wrapper.IsDirty = true;
            }
            get
            {
                DateTime dateTime;
                return DateTime.TryParse(Wrapper.GetPropertyValue("EndDateTime"), out dateTime) ? dateTime : DateTime.MinValue;
            }
        }

        /// <summary>
        /// Subject (String). Required
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Subject
        {
            set
            {
                Wrapper.SetPropertyValue("Subject", value);
                Wrapper.IsDirty = true;
            }
            get { return Wrapper.GetPropertyValue("Subject"); }
        }
    }
}
