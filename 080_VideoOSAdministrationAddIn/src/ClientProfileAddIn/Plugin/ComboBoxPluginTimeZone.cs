using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Common.SharedComponent.ClientProfile;

namespace VideoOS.Administration.AddIn.ClientProfileAddIn.Plugin
{
    /// <summary>
    /// Plugin implementation for IClientProfileComboBoxPlugin.
    /// This plugin will be used when the setting grid needs to create ComboBox for available options.
    /// </summary>
    public class ComboBoxPluginTimeZone : IClientProfileComboBoxPlugin
    {
        /// <summary>
        /// Return the desired settings value
        /// DisplayName MUST NOT be empty.  It will be displayed in Combobox list.
        /// Key MUST NOT be empty, it will be the settings value.
        /// </summary>
        public ValueItem[] GetValues()
        {
            List<ValueItem> keyStrings = new List<ValueItem>();
            // Keys are TimeZoneInfo.Id values, so a stored setting can be turned back into a zone
            // with TimeZoneInfo.FindSystemTimeZoneById. Display names are only for the list.
            TimeZoneInfo[] tzArray = TimeZoneInfo.GetSystemTimeZones().ToArray();
            foreach (TimeZoneInfo tf in tzArray)
            {
                ValueItem stringItem = new ValueItem();
                stringItem.DisplayName = tf.DisplayName;
                stringItem.Key = tf.Id;
                keyStrings.Add(stringItem);
            }
            return keyStrings.ToArray();
        }

        /// <summary>
        /// This value Key will be choose as the default value in combobox
        /// </summary>
        public string GetDefaultValueKey()
        {
            // The default is the time zone of the machine running this code.
            return TimeZoneInfo.Local.Id;
        }
    }
}
