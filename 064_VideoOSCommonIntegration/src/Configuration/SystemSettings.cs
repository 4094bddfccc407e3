using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using VideoOS.Vms.Utilities.SystemSettings;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Collection of SystemSetting objects
    /// </summary>
    public class SystemSettings
    {
        private ConfigurationManager _manager;
        private ConfigurationDataSet.SystemSettingsDataTable _table;

        private readonly Dictionary<string, SystemSetting> _settings;

        /// <summary>
        /// Create a list of SystemSetting from list of definitions
        /// </summary>
        /// <param name="manager">Instance of the ConfigurationManager in charge</param>
        /// <exception cref="System.ArgumentNullException">if manager is null</exception>
        public SystemSettings(ConfigurationManager manager)
        {
            if (manager == null)
            {
                throw new ArgumentNullException("manager");
            }

            _manager = manager;
            _table = _manager.Dataset.SystemSettings;
            // Lookups ignore case, so "Foo" and "foo" are the same setting. Two rows whose names
            // differ only in case make Add throw and stop construction.
            _settings = new Dictionary<string, SystemSetting>(StringComparer.OrdinalIgnoreCase);
            // Load the rows before iterating, or the table may still be empty and the collection
            // would stay empty.
            _manager.EnsureTableDataLoaded(_table);

            foreach (DataRow row in _table)
            {
                Add((ConfigurationDataSet.SystemSettingsRow)row);
            }
        }

        /// <summary>
        /// Checks if a SystemSetting is known
        /// </summary>
        /// <remarks>
        /// Checks against <see cref="VideoOS.Vms.Utilities.SystemSettings.SettingList"/>
        /// </remarks>
        /// <param name="setting">Element of known enum</param>
        /// <returns>True if found</returns>
        public bool HasSetting(SettingList setting)
        {
            // Enum.GetName returns null for a value not defined in SettingList, so that case
            // throws ArgumentNullException instead of returning false.
            return HasSetting(Enum.GetName(typeof(SettingList), setting));
        }

        /// <summary>
        /// Checks if a SystemSetting by that name known
        /// </summary>
        /// <param name="settingName">setting name - <see cref="VideoOS.Vms.Utilities.SystemSettings.SettingList"/></param>
        /// <returns>True if found</returns>
        public bool HasSetting(string settingName)
        {
            if (settingName == null)
            {
                throw new ArgumentNullException("settingName");
            }

            // Only HasSetting trims. TryGetSetting and the indexers match the name exactly as
            // given, so " Foo" can pass here and still fail there.
            settingName = settingName.Trim();
            return _settings.ContainsKey(settingName);
        }

        /// <summary>
        /// SystemSetting setting
        /// </summary>
        /// <param name="settingName">setting name - <see cref="VideoOS.Vms.Utilities.SystemSettings.SettingList"/></param>
        /// <returns>Desired SystemSetting</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">if no setting exist by that name</exception>
        public SystemSetting this[SettingList settingName]
        {
            get
            {
                // A value not defined in SettingList gives a null name. TryGetSetting then throws
                // ArgumentNullException, not the ArgumentOutOfRangeException below.
                string settingString = Enum.GetName(typeof(SettingList), settingName);
                SystemSetting setting;
                if (!TryGetSetting(settingString, out setting))
                {
                    throw new ArgumentOutOfRangeException("settingName", string.Format(CultureInfo.InvariantCulture, "The setting '{0}' does not exist",  settingString));
                }
                return setting;
            }
        }

        /// <summary>
        /// The setting of a name of the settings list that the settings are stored under
        /// (VideoOS.Vms.Utilities.SystemSettings.SettingList, as the administration add-in names them).
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">if no setting exist by that name</exception>
        public SystemSetting this[VideoOS.Vms.Utilities.SystemSettings.SettingList settingName]
        {
            get { return this[Enum.GetName(typeof(VideoOS.Vms.Utilities.SystemSettings.SettingList), settingName)]; }
        }

        /// <summary>
        /// SystemSetting setting
        /// </summary>
        /// <param name="name">SystemSetting name</param>
        /// <returns>Desired SystemSetting</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">if no setting exist by that name</exception>
        public SystemSetting this[string name]
        {
            get
            {
                SystemSetting setting;
                if (!TryGetSetting(name, out setting))
                {
                    throw new ArgumentOutOfRangeException("name", string.Format(CultureInfo.InvariantCulture, "The setting '{0}' does not exist", name));
                }
                return setting;
            }
        }

        /// <summary>
        /// Attempts to get setting by name
        /// </summary>
        /// <param name="settingName">setting name - <see cref="VideoOS.Vms.Utilities.SystemSettings.SettingList"/></param>
        /// <param name="setting">returns SystemSetting if found</param>
        /// <returns>True if found</returns>
        public bool TryGetSetting(SettingList settingName, out SystemSetting setting)
        {
            string settingString = Enum.GetName(typeof(SettingList), settingName);
            return TryGetSetting(settingString, out setting);
        }

        /// <summary>
        /// Attempts to get setting by name
        /// </summary>
        /// <param name="name">system setting name</param>
        /// <param name="setting">returns SystemSetting if found</param>
        /// <returns>True if found</returns>
        public bool TryGetSetting(string name, out SystemSetting setting)
        {
            // A null name throws ArgumentNullException from the dictionary; it does not return
            // false.
            return _settings.TryGetValue(name, out setting);
        }

        private SystemSetting Add(ConfigurationDataSet.SystemSettingsRow row)
        {
            SystemSetting s = new SystemSetting(_manager, row);
            // The key is the setting's Name, not the row. A duplicate name throws
            // ArgumentException.
            _settings.Add(s.Name, s);
            return s;
        }
    }
}
