using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Represents an item of type 'ArchiveScheduleChildItem' in the configuration.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ArchiveScheduleChildItem : IConfigurationChildItem
    {
        /// <summary>
        /// Used when a parent archive storage enumerates its children; the parent's wrapper is
        /// passed so this child stays tied to the parent item it was read from.
        /// </summary>
        internal ArchiveScheduleChildItem(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem archiveScheduleChildItem, Proxy.ConfigApi.ConfigurationApiItemWrapper parentWrapper)
            : base(serverId, archiveScheduleChildItem, parentWrapper)
        {
        }
        /// <summary>
        /// ArchiveScheduleChildItem constructor
        /// </summary>
        /// <param name="serverId">serverId for item</param>
        /// <param name="path">See <see cref="ArchiveScheduleChildItem"/> for valid paths</param>
        public ArchiveScheduleChildItem(ServerId serverId, string path) : base (serverId, path)
        {
        }
        /// <summary>
        /// ArchiveScheduleChildItem constructor
        /// </summary>
        /// <param name="fqid">fqid for ArchiveScheduleChildItem</param>
        public ArchiveScheduleChildItem(FQID fqid) : base (fqid)
        {
        }

        /// <summary>
        /// The possible names and values of key FrequencyType. Returned dictionary has the values as keys and names as values
        /// </summary>
        public Dictionary<string, string> FrequencyTypeValues
        {
            get
            {
                // Keys are the raw values the server stores and values are the display names, so
                // assign a key, not a name, to FrequencyType.
                return Wrapper.GetEnumValues("FrequencyType");
            }
        }
        /// <summary>
        /// Type of frequency.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string FrequencyType
        {
            get
            {
                // The string is returned as the server stores it, with no check against
                // FrequencyTypeValues.
                string prop = Wrapper.GetPropertyValue("FrequencyType");
                return prop;
            }
            set
            {
                Wrapper.SetPropertyValue("FrequencyType", value);
                // Marking the wrapper dirty is what lets a later save send the change; setting the
                // value alone leaves the item looking unchanged.
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// Weekly recurrance factor.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int FrequencyRecurrenceFactor
        {
            get
            {
                // A missing, empty or non-numeric value reads as 0, so 0 cannot be told apart from
                // an unset factor.
                string prop = Wrapper.GetPropertyValue("FrequencyRecurrenceFactor");
                int i = 0;
                if (int.TryParse(prop, out i))
                    return i;
                return 0;
            }
            set
            {
                // Written with the invariant culture so the server always receives plain digits,
                // for example "-5" and not a culture-specific form.
                Wrapper.SetPropertyValue("FrequencyRecurrenceFactor", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// Dayly interval
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int FrequencyInterval
        {
            get
            {
                // Parsed with the current culture, unlike the invariant-culture write below;
                // anything that does not parse reads as 0.
                string prop = Wrapper.GetPropertyValue("FrequencyInterval");
                int i = 0;
                if (int.TryParse(prop, out i))
                    return i;
                return 0;
            }
            set
            {
                Wrapper.SetPropertyValue("FrequencyInterval", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// The possible names and values of key FrequencyRelativeInterval. Returned dictionary has the values as keys and names as values
        /// </summary>
        public Dictionary<string, string> FrequencyRelativeIntervalValues
        {
            get
            {
                return Wrapper.GetEnumValues("FrequencyRelativeInterval");
            }
        }
        /// <summary>
        /// Which day in month to start archiving on.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string FrequencyRelativeInterval
        {
            get
            {
                string prop = Wrapper.GetPropertyValue("FrequencyRelativeInterval");
                return prop;
            }
            set
            {
                Wrapper.SetPropertyValue("FrequencyRelativeInterval", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// The possible names and values of key FrequencySubDayType. Returned dictionary has the values as keys and names as values
        /// </summary>
        public Dictionary<string, string> FrequencySubDayTypeValues
        {
            get
            {
                // Keys are stored values and values are display names, matching
                // FrequencyTypeValues.
                return Wrapper.GetEnumValues("FrequencySubDayType");
            }
        }
        /// <summary>
        /// What to archive in AbsoluteTime(start of schedule, ie 04:00) or relatively to midnight(01:00)
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string FrequencySubDayType
        {
            get
            {
                string prop = Wrapper.GetPropertyValue("FrequencySubDayType");
                return prop;
            }
            set
            {
                Wrapper.SetPropertyValue("FrequencySubDayType", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// How early/late in the middle of the day to archive if FrequencySubDayType is absolutetime(2), given in hours.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int FrequencySubDayInterval
        {
            get
            {
                // An unparsable or empty value reads as 0.
                string prop = Wrapper.GetPropertyValue("FrequencySubDayInterval");
                int i = 0;
                if (int.TryParse(prop, out i))
                    return i;
                return 0;
            }
            set
            {
                Wrapper.SetPropertyValue("FrequencySubDayInterval", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// Start of ActiveTime given in hours (0...24).
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public System.Double ActiveStartTimeOfDay
        {
            get
            {
                // NumberStyles.Any with the invariant culture accepts "4.5" as 4.5 hours (04:30)
                // whatever the client locale; a failed parse reads as 0, the same as midnight.
                string prop = Wrapper.GetPropertyValue("ActiveStartTimeOfDay");
                double i = 0;
                if (double.TryParse(prop, NumberStyles.Any, CultureInfo.InvariantCulture, out i))
                    return i;
                return 0;
            }
            set
            {
                // Invariant culture keeps the dot separator, so 4.5 is sent as "4.5" and not "4,5"
                // on a comma locale.
                Wrapper.SetPropertyValue("ActiveStartTimeOfDay", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// End of ActiveTime given in hours (0...24).
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public System.Double ActiveEndTimeOfDay
        {
            get
            {
                string prop = Wrapper.GetPropertyValue("ActiveEndTimeOfDay");
                double i = 0;
                // A failed parse reads as 0, so an end of 0 may also mean the value could not be
                // read.
                if (double.TryParse(prop, NumberStyles.Any, CultureInfo.InvariantCulture, out i))
                    return i;
                return 0;
            }
            set
            {
                Wrapper.SetPropertyValue("ActiveEndTimeOfDay", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
    }
}
