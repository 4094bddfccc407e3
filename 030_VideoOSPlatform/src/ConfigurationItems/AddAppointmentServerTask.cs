/*
 * Collects the parameters for a server task that adds an appointment, holding each one as a string
 * in the shared configuration wrapper. Each setter writes a text form into the wrapper and sets
 * IsDirty. Each getter reads that text back and converts it, returning a default when conversion
 * fails. Set the properties before calling Execute: it invokes "AddAppointment" on the same
 * wrapper with a null extra argument and returns a new ServerTask built from the result.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Server task that adds an appointment
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AddAppointmentServerTask : ServerTask
    {
        /// <summary>
        /// The wrapper passed here is the store that every property reads and writes, and the
        /// object Execute calls on.
        /// </summary>
        internal AddAppointmentServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Start the Add Appointment Server Task
        /// </summary>
        public ServerTask Execute()
        {
            return new ServerTask(Wrapper.ExecuteMethod("AddAppointment", null));
        }

        /// <summary>
        /// The value of the AllDayEvent property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool AllDayEvent
        {
            get
            {
                var res = Wrapper.GetPropertyValue("AllDayEvent");
                var convertOk = false;
                // bool.TryParse accepts "True" or "false" in any letter case. A missing or other
                // value also returns false, so false cannot be told apart from unset.
                if (bool.TryParse(res, out convertOk))
                    return convertOk;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("AllDayEvent", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// The value of the StartDateTime property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime StartDateTime
        {
            get
            {
                DateTime res;
                // Parsed with the current culture. An empty or unparseable value yields
                // DateTime.MinValue rather than an exception.
                if (DateTime.TryParse(Wrapper.GetPropertyValue("StartDateTime"), out res))
                    return res;
                return DateTime.MinValue;
            }
            set
            {
                // Stored as the string TimeConvert.ToGmtString produces, not as value.ToString().
                // Reading it back therefore depends on DateTime.TryParse understanding that
                // format.
                Wrapper.SetPropertyValue("StartDateTime", TimeConvert.ToGmtString(value));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// The value of the EndDateTime property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime EndDateTime
        {
            get
            {
                DateTime res;
                if (DateTime.TryParse(Wrapper.GetPropertyValue("EndDateTime"), out res))
                    return res;
                return DateTime.MinValue;
            }
            set
            {
                Wrapper.SetPropertyValue("EndDateTime", TimeConvert.ToGmtString(value));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// The value of the Subject property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Subject
        {
            get
            {
                return Wrapper.GetPropertyValue("Subject");
            }
            set
            {
                Wrapper.SetPropertyValue("Subject", value);
                Wrapper.IsDirty = true;
            }
        }
    }
}
