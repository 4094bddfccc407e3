/*
 * Wraps one notification-setting row whose Settings column holds XML, and exposes that XML as a
 * Settings object built lazily. A SettingsChanged handler writes the object back to the row as XML
 * after each change. Writes that come from the row side reload the object with the handler
 * detached, so a reload is not written straight back. The row thus remains the holder of the XML,
 * and the object follows it.
 */
using System;
using System.ComponentModel;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
    public class NotificationSetting : IConfigurationItem, IConfigurationItemRow
    {
        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.NotificationSettingsRow _datarow;
        private Settings _settings;

        public DataRow DataRow
        {
            get { return _datarow; }
        }

        public Guid ID
        {
            get { return new Guid(_datarow.IDNotificationSetting); }
            set { _datarow.IDNotificationSetting = value.ToString(); }
        }

        public string SettingsAsXml
        {
            // Reading goes through Settings, so the row is reloaded into the object and serialized
            // again rather than returned verbatim.
            get { return Settings.SaveAsXml(); }
            set
            {
                // The row is written first. The object is updated only if it already exists;
                // otherwise the next Settings read builds it from this value.
                _datarow.Settings = value;
                if (_settings != null)
                {
                    // The handler is detached around the load so the update does not fire
                    // SettingsChanged and overwrite the row with a re-serialized copy.
                    _settings.SettingsChanged -= new System.EventHandler<SettingsEventArgs>(SettingsChanged);
                    _settings.LoadXml(value, SettingsLoadMethod.Update);
                    _settings.SettingsChanged += new System.EventHandler<SettingsEventArgs>(SettingsChanged);
                }
            }
        }

        private void SettingsChanged(object sender, SettingsEventArgs eventarg)
        {
            // Keeps the row in step with every change made through the Settings object.
            _datarow.Settings = _settings.SaveAsXml();
        }

        [Browsable(false)]
        public Guid IDNotificationSetting
        {
            get { return new Guid(_datarow.IDNotificationSetting); }
            set { _datarow.IDNotificationSetting = value.ToString(); }
        }

        public Settings Settings
        {
            get
            {
                // The object is created on first access, and a null Settings column leaves it
                // empty. The handler is attached only after loading, so the initial load is not
                // written back.
                if (_settings == null)
                {
                    _settings = new Settings();
                    if (!_datarow.IsSettingsNull())
                    {
                        _settings.LoadXml(_datarow.Settings, SettingsLoadMethod.Reload);
                    }
                    _settings.SettingsChanged += new System.EventHandler<SettingsEventArgs>(SettingsChanged);
                }
                else if (!_datarow.IsSettingsNull())
                {
                    _settings.SettingsChanged -= new System.EventHandler<SettingsEventArgs>(SettingsChanged);
                    _settings.LoadXml(_datarow.Settings, SettingsLoadMethod.Update);
                    _settings.SettingsChanged += new System.EventHandler<SettingsEventArgs>(SettingsChanged);
                }
                return _settings;
            }
        }

        [Browsable(false)]
        public Guid IDNotificationType
        {
            get { return new Guid(_datarow.IDNotificationType); }
            set { _datarow.IDNotificationType = value.ToString(); }
        }

        [Browsable(false)]
        public Guid IDNotificationProfile
        {
            get { return new Guid(_datarow.IDNotificationProfile); }
            set { _datarow.IDNotificationProfile = value.ToString(); }
        }

        [Browsable(false)]
        public string DisplaySortKey
        {
            // Settings sort by the value stored under "Subject" in their own settings.
            get { return Settings.Get("Subject").ToString(); }
        }

        public NotificationSetting(ConfigurationDataSet.NotificationSettingsRow row)
            : this(null, row)
        {
        }

        public NotificationSetting(ConfigurationManager manager, ConfigurationDataSet.NotificationSettingsRow row)
        {
            _configurationManager = manager;
            _datarow = row;
        }

        /// <summary>
        /// A notification setting is named by its subject, as it is sorted.
        /// </summary>
        string IConfigurationItem.Name
        {
            get { return DisplaySortKey; }
        }
    }
}
