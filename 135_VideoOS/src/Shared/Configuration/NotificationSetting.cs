using System;
using System.ComponentModel;
using System.Data;
using VideoOS.Common;
using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Configuration
{
    /// <summary>
    /// Represents a notification setting.
    /// </summary>
    public class NotificationSetting : ICollectionSort
    {
        /// <summary>
        /// Settings are loaded lazily from the row and written back to it whenever they change.
        /// </summary>
        ConfigurationManager _configurationManager;
        ConfigurationDataSet.NotificationSettingsRow _datarow;
        VideoOS.Common.Settings _settings;

        /// <summary>
        /// Specifies the data row in the dataset where this <see cref="VideoOS.Shared.Configuration.NotificationSetting"/> is stored.
        /// </summary>
        [Browsable(false)]
        public ConfigurationDataSet.NotificationSettingsRow DataRow
        {
            get { return _datarow; }
        }

        /// <summary>
        /// Gets or sets the settings in xml
        /// </summary>
        public string SettingsAsXml
        {
            get 
            { 
                // Serialises the cached Settings object, not the raw row value, so it reflects
                // edits not yet in the row.
                return Settings.SaveAsXml(); 
            }
            set 
            { 
                // The row is written first; LoadXml may then raise SettingsChanged, which writes
                // the serialised settings over it.
                _datarow.Settings = value;
                Settings.LoadXml(value, SettingsLoadMethod.AddOrClear);
            }
        }

        private void SettingsChanged(object sender, SettingsEventArgs eventarg)
        {
            _datarow.Settings = Settings.SaveAsXml(); 
        } 

        /// <summary>
        /// Specifies the id of this <see cref="VideoOS.Shared.Configuration.NotificationSetting"/>.
        /// </summary>
        [Browsable(false)]
        public Guid IDNotificationSetting
        {
            // Throws if the stored id is not a valid Guid string.
            get { return new Guid(_datarow.IDNotificationSetting); }
            set { _datarow.IDNotificationSetting = value.ToString(); }
        }

        /// <summary>
        /// Specifies the settings of this <see cref="VideoOS.Shared.Configuration.NotificationSetting"/>.
        /// </summary>
        public Settings Settings
        {
            get { 
                if (_settings == null)
                {
                    _settings = new Settings();
                    // A null Settings column leaves an empty Settings object rather than throwing.
                    if (!_datarow.IsSettingsNull())
                    {
                        _settings.LoadXml(_datarow.Settings);
                    }
                    // Subscribed after loading, so the initial load does not write back into the
                    // row.
                    _settings.SettingsChanged += SettingsChanged;
                }
                return _settings; }
        }

        /// <summary>
        /// Specifies the notificationtype id of this <see cref="VideoOS.Shared.Configuration.NotificationSetting"/>.
        /// </summary>
        [Browsable(false)]
        public Guid IDNotificationType
        {
            get { return new Guid(_datarow.IDNotificationType); }
            set { _datarow.IDNotificationType = value.ToString(); }
        }

        /// <summary>
        /// Specifies the notificationprofile id of this <see cref="VideoOS.Shared.Configuration.NotificationSetting"/>.
        /// </summary>
        [Browsable(false)]
        public Guid IDNotificationProfile
        {
            get { return new Guid(_datarow.IDNotificationProfile); }
            set { _datarow.IDNotificationProfile = value.ToString(); }
        }

        /// <summary>
        /// Specifies the sort key when the NotificationSetting is being shown in list controls.
        /// </summary>
        [Browsable(false)]
        public string DisplaySortKey
        {
            get 
            {
                // Throws if there is no "Subject" setting to call ToString on.
                return Settings.Get("Subject").ToString();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotificationSetting"/> class.
        /// </summary>
        /// <param name="row">The data row where the information of this notificationsetting should be stored.</param>
        public NotificationSetting(ConfigurationDataSet.NotificationSettingsRow row)
        {
            // This constructor leaves the manager null; no member shown here uses it.
            _configurationManager = null;
            _datarow = row;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotificationSetting"/> class.
        /// </summary>
        /// <param name="manager">The <see cref="VideoOS.Shared.Configuration.ConfigurationManager"/> manager.</param>
        /// <param name="row">The data row where the information of this notificationsetting should be stored.</param>
        public NotificationSetting(ConfigurationManager manager, ConfigurationDataSet.NotificationSettingsRow row)
        {
            _configurationManager = manager;
            _datarow = row;
        }
    }
}
