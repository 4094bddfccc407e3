/*
 * Holds one TimeSpan, stored in a section as separate Days, Hours, Minutes, Seconds and
 * MiliSeconds keys. The section name is chosen by the caller so several timeouts can sit side by
 * side. Missing keys count as zero.
 */
using System;
using System.Collections.Specialized;
using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Configuration.Section
{
    public class TimeoutConfig : IConfigSection
    {
        private readonly string _sectionName;

        public TimeoutConfig(TimeSpan value, string sectionName = "Timeout")
        {
            Value = value;
            _sectionName = sectionName;
        }

        public TimeSpan Value { get; private set; }

        public const string NameDays = "Days";

        public const string NameHours = "Hours";

        public const string NameMinutes = "Minutes";

        public const string NameSeconds = "Seconds";

        public const string NameMiliSeconds = "MiliSeconds";

        #region IConfigSection Members

        public string SectionName
        {
            get { return _sectionName; }
        }

        public bool InitFromCollection(NameValueCollection section)
        {
            bool result = true;
            try
            {
                // TimeSpan combines the parts without range checks, so Seconds 90 with the others
                // missing gives 1 minute 30 seconds. A non-numeric part throws, which keeps the
                // old Value and returns false.
                TimeSpan value = new TimeSpan(GetValue(section, NameDays), GetValue(section, NameHours), GetValue(section, NameMinutes), GetValue(section, NameSeconds), GetValue(section, NameMiliSeconds));
                Value = value;
            }
            catch
            {
                result = false;
            }
            return result;
        }

        private int GetValue(NameValueCollection section, string name)
        {
            int result = 0;
            // Get returns null for a missing key. Only a non-null sanitized value is converted;
            // otherwise the part counts as zero.
            string value = CharactersSanitizer.Sanitized(section.Get(name));
            if (value != null)
            {
                result = Convert.ToInt32(value);
            }
            return result;
        }

        public bool ConvToCollection(NameValueCollection serverSection)
        {
            bool result = true;
            try
            {
                // Writes the normalized components, so 90 seconds becomes Minutes 1 and Seconds
                // 30, which read back to the same value.
                serverSection[NameDays] = Value.Days.ToString();
                serverSection[NameHours] = Value.Hours.ToString();
                serverSection[NameMinutes] = Value.Minutes.ToString();
                serverSection[NameSeconds] = Value.Seconds.ToString();
                serverSection[NameMiliSeconds] = Value.Milliseconds.ToString();
            }
            catch
            {
                result = false;
            }
            return result;
        }

        #endregion
    }
}
