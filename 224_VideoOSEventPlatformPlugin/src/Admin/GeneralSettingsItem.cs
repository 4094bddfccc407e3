/*
 * Holds the general alarm settings as an Item. The constructor copies a GeneralSettings into typed
 * fields through setters that also write string copies into Properties, and ToGeneralSettings
 * builds a new GeneralSettings from those fields. Edits therefore flow from settings to item and
 * back to settings, with Properties only mirroring the fields.
 */
using System;
using VideoOS.Event.PlatformPlugin.ConfigurationClient;
using VideoOS.Platform;


namespace VideoOS.Event.PlatformPlugin.Admin
{
    internal class GeneralSettingsItem : Item
    {
        private int _daysToKeepClosed;
        private int _daysToKeepOther;
        private int _daysToKeepEvents;
        private int _daysToKeepLogs;
        private bool _trace;
        
        public int DaysToKeepClosed
        {
            get { return _daysToKeepClosed; }
            set
            {
                _daysToKeepClosed = value;
                // The Properties key is "DaysToKeepClosedAlarms", not the property name, so code
                // reading Properties must use this key.
                Properties["DaysToKeepClosedAlarms"] = value.ToString();
            }
        }

        public int DaysToKeepOther
        {
            get { return _daysToKeepOther; }
            set
            {
                _daysToKeepOther = value;
                Properties["DaysToKeepOther"] = value.ToString();
            }
        }

        public int DaysToKeepEvents
        {
            get { return _daysToKeepEvents; }
            set
            {
                _daysToKeepEvents = value;
                Properties["DaysToKeepEvents"] = value.ToString();
            }
        }

        public int DaysToKeepLogs
        {
            get { return _daysToKeepLogs; }
            set
            {
                _daysToKeepLogs = value;
                Properties["DaysToKeepLogs"] = value.ToString();
            }
        }

        public bool Trace
        {
            get { return _trace; }
            set
            {
                _trace = value;
                Properties["Trace"] = value.ToString();
            }
        }


        /// <summary>
        /// SettingsKind serves as both object id and kind in the FQID, so every instance on a
        /// server has the same identity; the caption comes from the resource strings rather than
        /// from the settings.
        /// </summary>
        public GeneralSettingsItem(GeneralSettings settings)
            : base(new FQID(Configuration.Instance.ServerFQID.ServerId, 
                Guid.Empty, AlarmPluginDefinition.SettingsKind, FolderType.No, AlarmPluginDefinition.SettingsKind),
                    Resources.Strings.StringResources.GeneralSettingsCaption)
        {
            HasChildren = HasChildren.Yes;

            this.DaysToKeepClosed = settings.DaysToKeepClosed;
            this.DaysToKeepOther = settings.DaysToKeepOther;
            this.DaysToKeepEvents = settings.DaysToKeepEvents;
            this.DaysToKeepLogs = settings.DaysToKeepLogs;
            this.Trace = settings.Trace;
        }

        public GeneralSettings ToGeneralSettings()
        {
            // Reads the typed fields, not Properties, so a change written only into Properties is
            // not carried back.
            return new GeneralSettings()
            {
                DaysToKeepClosed = this.DaysToKeepClosed,
                DaysToKeepOther = this.DaysToKeepOther,
                DaysToKeepEvents = this.DaysToKeepEvents,
                DaysToKeepLogs = this.DaysToKeepLogs,
                Trace = this.Trace
            };
        }
    }
}
