/*
 * Shows a time zone option as a list of display names (Outcome) and a selected name. Choosing a
 * name finds the matching zone among the available time zones and writes its id to the option.
 */
using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Data.Options;

namespace VideoOS.RemoteClient.Application.UI.Options
{
    public class SettingModelTimeZone : SettingModelBase
    {
        private CustomTimeZoneOption TimeZoneOption { get { return OptionBase as CustomTimeZoneOption; } }

        /// <summary>
        /// One list instance for the model's lifetime: filled in available zone order, then cleared
        /// and refilled on reset.
        /// </summary>
        private IList<string> _outcome;
        public IList<string> Outcome { get { return _outcome; } }

        private string _selectedValue = "";
        public string SelectedValue
        {
            get { return _selectedValue; }
            set
            {
                if (!_selectedValue.Equals(value))
                {
                    _selectedValue = value;
                    FollowServer = false;
                    FirePropertyChanged("SelectedValue");
                    // Matches by display name; each zone with an equal name calls SetValueFromId,
                    // so the last one wins, and a name found in no zone leaves the option
                    // unchanged.
                    foreach (TimeZoneInfo tzInfo in CustomTimeZoneOption.AvailableTimeZones)
                    {
                        if (tzInfo.DisplayName.Equals(value))
                        {
                            TimeZoneOption.SetValueFromId(tzInfo.Id);
                        }
                    }
                }
            }
        }

        public SettingModelTimeZone(CustomTimeZoneOption timeZoneOption)
            : base(timeZoneOption)
        {
            // If the option's current id is not among the available zones, _selectedValue stays an
            // empty string.
            _outcome = new List<string>();
            foreach (TimeZoneInfo tzInfo in CustomTimeZoneOption.AvailableTimeZones)
            {
                Outcome.Add(tzInfo.DisplayName);
                if (tzInfo.Id == TimeZoneOption.Value.Id)
                {
                    _selectedValue = tzInfo.DisplayName;
                }
            }
        }

        /// <summary>
        /// Refills Outcome and picks the server zone's name by writing the field directly, so no
        /// SelectedValue notification is raised, FollowServer is untouched and the option is not
        /// set.
        /// </summary>
        protected override void ResetSelectedValue()
        {
            Outcome.Clear();
            foreach (TimeZoneInfo tzInfo in CustomTimeZoneOption.AvailableTimeZones)
            {
                // Loading the outcomes again, perhaps the timezones may have changed.
                Outcome.Add(tzInfo.DisplayName);
                if (tzInfo.Id == TimeZoneOption.ServerValue.Id)
                {
                    _selectedValue = tzInfo.DisplayName;
                }
            }
        }
    }
}
