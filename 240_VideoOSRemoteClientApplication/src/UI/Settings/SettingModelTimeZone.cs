/*
 * Shows the system's available time zones by display name and writes the chosen zone's id to the
 * option. The current and server values are matched by id. Picking a zone by hand switches
 * follow-server off.
 */
using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Data.Options;


namespace VideoOS.RemoteClient.Application.UI.Settings
{
    public class SettingModelTimeZone : SettingModelBase
    {
        string _selectedValue = "";
        private IList<string> _outcome;
        private CustomTimeZoneOption TimeZoneOption => OptionBase as CustomTimeZoneOption;

        /// <summary>
        /// Display names of CustomTimeZoneOption.AvailableTimeZones, in that list's order.
        /// </summary>
        public IList<string> Outcome => _outcome;

        public string SelectedValue
        {
            get
            {
                return _selectedValue;
            }
            set
            {
                if (!_selectedValue.Equals(value))
                {
                    _selectedValue = value;
                    // Changed by hand, so follow-server is switched off unless the base class is
                    // resetting.
                    FollowServer = false;
                    FirePropertyChanged(nameof(SelectedValue));
                    // The loop does not stop at the first match, so when display names repeat, the
                    // last matching zone's id is the one kept; with no match the option is
                    // unchanged.
                    foreach (TimeZoneInfo timeZoneInfo in CustomTimeZoneOption.AvailableTimeZones)
                    {
                        if (timeZoneInfo.DisplayName.Equals(value))
                        {
                            TimeZoneOption.SetValueFromId(timeZoneInfo.Id);
                        }
                    }
                }
            }
        }

        public SettingModelTimeZone(CustomTimeZoneOption timeZoneOption) : base(timeZoneOption)
        {
            _outcome = new List<string>();

            foreach (TimeZoneInfo enumValue in CustomTimeZoneOption.AvailableTimeZones)
            {
                Outcome.Add(enumValue.DisplayName);
                // Matched by id, while the list shows display names.
                if (enumValue.Id == TimeZoneOption.Value.Id)
                    _selectedValue = enumValue.DisplayName;
            }
        }
        protected override void ResetSelectedValue()
        {
            // Finds the server zone by id and selects its display name; if no zone matches, the
            // selection stays as it is.
            foreach (TimeZoneInfo enumValue in CustomTimeZoneOption.AvailableTimeZones)
            {
                if (enumValue.Id == TimeZoneOption.ServerValue.Id)
                    SelectedValue = enumValue.DisplayName;
            }
        }
    }
}
