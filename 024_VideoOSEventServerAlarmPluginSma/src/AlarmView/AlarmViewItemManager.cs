using VideoOS.Platform.Client;

using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.Notify;
using VideoOS.EventServer.Communication.AlarmSecurity;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// The alarm view item manager.
    /// </summary>
    public class AlarmViewItemManager : ViewItemManager
    {
        private readonly AlarmSecurityClientManager _securityClientManager;
        private readonly AlarmNotifyManager _alarmNotifyManager;
        /// <summary>
        /// Keys under which the settings are stored. Renaming one orphans the values already saved
        /// under the old key.
        /// </summary>
        private string SHOWNAVTREE = "ShowTreeView";
        private string MAXROWS = "MaxRows";
        private string EVENTMODE = "EventMode";
        private string FILTERCONFIGURATION = "FilterConfiguration";
        private string EVENTFILTERCONFIGURATION = "EventFilterConfiguration";
        private string COLUMNCONFIGURATION = "ColumnConfiguration";
        private string EVENTCOLUMNCONFIGURATION = "EventColumnConfiguration";

        /// <summary>
        /// Create new instance of <see cref="AlarmViewItemManager"/>
        /// </summary>
        public AlarmViewItemManager(AlarmSecurityClientManager securityClientManager, AlarmNotifyManager alarmNotifyManager) : base("AlarmViewItemManager")
        {
            _securityClientManager = securityClientManager;
            _alarmNotifyManager = alarmNotifyManager;
        }

        /// <summary>
        /// Generate a user control for a view item (a view item in display mode).
        /// </summary>
        /// <returns></returns>
        public override ViewItemUserControl GenerateViewItemUserControl()
        {
            // Performance is essential here. Only do what is needed to get a proper user control.
            return new AlarmViewItemUserControl(this, _securityClientManager, _alarmNotifyManager);
        }

        /// <summary>
        /// Generates the properties WPF user control.
        /// </summary>
        public override PropertiesWpfUserControl GeneratePropertiesWpfUserControl()
        {
            // Builds a new view and view model for each call. Both wrap this manager, so edits in
            // the panel are written straight to its properties.
            return new PropertiesWpfUserControl { Content = new AlarmViewPropertiesUserControlView { DataContext = new AlarmViewPropertiesUserControlViewModel(this) } };
        }

        /// <summary>
        /// Show Tree view
        /// </summary>
        public bool ShowTreeView
        {
            get
            {
                // A missing or unparseable value falls back to true, so the tree is shown by
                // default.
                if (bool.TryParse(GetProperty(SHOWNAVTREE), out var result))
                {
                    return result;
                }
                return true;
            }
            set
            {
                var val = value.ToString();
                if (!val.Equals(ShowTreeView))
                {
                    SetProperty(SHOWNAVTREE, val);
                    // Every accepted change is saved immediately.
                    SaveProperties();
                }
            }
        }

        /// <summary>
        /// Maximum number of rows to show
        /// </summary>
        public int MaxRows
        {
            get
            {
                // Returns 100 when the value is unset or not an integer. A stored value is
                // returned as-is, without clamping.
                if (int.TryParse(GetProperty(MAXROWS), out var result))
                {
                    return result;
                }
                return 100; // default to 100 rows
            }
            set
            {
                var val = value;
                // Clamped to the range 1..999, e.g. 0 gives 1 and 1500 gives 999. This is the same
                // range the properties view model uses.
                if (val < 1) val = 1;
                if (val > 999) val = 999;
                var sval = val.ToString();
                if (!sval.Equals(MaxRows))
                {
                    SetProperty(MAXROWS, sval);
                    SaveProperties();
                }
            }
        }

        /// <summary>
        /// Whether or not to start up in Event mode as opposed to normal View mode.
        /// </summary>
        public bool EventMode
        {
            get
            {
                if (bool.TryParse(GetProperty(EVENTMODE), out var result))
                {
                    return result;
                }
                // Defaults to alarm mode when the value is unset or unparseable.
                return false;
            }
            set
            {
                var val = value.ToString();
                if (!val.Equals(EventMode))
                {
                    SetProperty(EVENTMODE, val);
                    SaveProperties();
                }
            }
        }

        /// <summary>
        /// Main alarm filtering configuration
        /// </summary>
        public string FilterConfiguration
        {
            get
            {
                return GetProperty(FILTERCONFIGURATION);
            }
            set
            {
                // The value must not be null, because calling Equals on null throws
                // NullReferenceException.
                if (!value.Equals(FilterConfiguration))
                {
                    SetProperty(FILTERCONFIGURATION, value);
                    SaveProperties();
                }
            }
        }

        /// <summary>
        /// Event mode filtering configuration
        /// </summary>
        public string EventFilterConfiguration
        {
            get
            {
                return GetProperty(EVENTFILTERCONFIGURATION);
            }
            set
            {
                if (!value.Equals(EventFilterConfiguration))
                {
                    SetProperty(EVENTFILTERCONFIGURATION, value);
                    SaveProperties();
                }
            }
        }

        /// <summary>
        /// Main column config
        /// </summary>
        public string ColumnConfiguration
        {
            get
            {
                return GetProperty(COLUMNCONFIGURATION);
            }
            set
            {
                if (!value.Equals(ColumnConfiguration))
                {
                    SetProperty(COLUMNCONFIGURATION, value);
                    SaveProperties();
                }
            }
        }

        /// <summary>
        /// Event mode column config
        /// </summary>
        public string EventColumnConfiguration
        {
            get
            {
                return GetProperty(EVENTCOLUMNCONFIGURATION);
            }
            set
            {
                if (!value.Equals(EventColumnConfiguration))
                {
                    SetProperty(EVENTCOLUMNCONFIGURATION, value);
                    SaveProperties();
                }
            }
        }
    }
}
