using System;
using System.Data;
using System.Collections;
using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Configuration
{

	/// <summary>
	/// Management system for the ConfigurationDataSet.
	/// </summary>
	public class ConfigurationManager
	{
		#region Private fields

		/// <summary>
		/// Dataset with all configuration data. This object is shared between all manager objects.
		/// The data must therefore not be modified for one manager object if it is shared.
		/// </summary>
        protected ConfigurationDataSet _configurationDataSet;

		// Management objects (are created on demand)
		private AlertTypes _alertTypes;
		private AlertTypeGroups _alertTypeGroups;
        private EventTypeGroups _eventTypeGroups;
		private RuleGroups _RuleGroups;
        private NotificationProfileGroups _notificationProfileGroups;
		private TimeProfileGroups _timeProfileGroups;
		private PatrollingProfileGroups _patrollingProfileGroups;
		private IPHardwareGroups _hardwareGroups;
		private Recorders _recorders;
		private IPHardwareCollection _IPHardwareCollection;
		private Devices _devices;
		private DeviceGroups _deviceGroups;
		private RecorderPlugins _recorderPlugins;
		private Rules _Rules;
		private RecorderGroups _recorderGroups;
		private EventTypes _eventTypes;
		private TimeProfiles _timeProfiles;
		private NotificationProfiles _notificationProfiles;
		private NotificationSettings _notificationSettings;
		private NotificationTypes _notificationTypes;
		private SystemSettings _systemSettings;
		private RegisteredDeviceTypes _registeredDeviceTypes;
		private PatrollingProfiles _patrollingProfiles;
		private Compressors _compressors;
		private Licenses _licenses;
		private ExternalPlugins _externalPlugins;
		private ViewGroups _viewGroups;
		private CustomSettings _customSettings;
		private EnterpriseServers _enterpriseServers;
		#endregion
		#region Public events

		/// <summary>
		/// Event that is called when all data have been saved to the server.
		/// </summary>
		public event EventHandler<EventArgs> DataSavedEvent;
		/// <summary>
		/// Event that is fired when any of the datatables in the dataset have been changed/removed/added.
		/// This event can only be subscribed to on the server. The event is fired after the data have been
		/// saved/committed to the database.
		/// The DataRowAction can have one of the following values:
		///		Add, Change, Delete, Rollback(=reject changes), Commit.
		/// If DataRowChangedEvent it is also fired when the data are saved to file, after a subscriber has just been attached and when the user has logged out (Sent with an empty DataRowAction).
		/// </summary>
		private event EventHandler<DataRowChangeEventArgs> _dataChangedEvent;

		/// <summary>
		/// Event that is fired when any of the datatables in the dataset have been changed/removed/added.
		/// This event can only be subscribed to on the server.
		/// </summary>
		public event EventHandler<DataRowChangeEventArgs> DataChangedEvent
		{
			// Every manager shares this one lock for adding, removing and raising the change
			// event, so the table hooks stay in step with the subscriber list.
			add
			{
				lock(_dataChangedEventLock)
				{
					// Only the first subscriber hooks RowChanged and RowDeleted on every table.
					// Later subscribers join the delegate and add no second table hook.
					if (_dataChangedEvent == null)
					{
						foreach (DataTable dataTable in _configurationDataSet.Tables)
						{
							dataTable.RowChanged += DataChanged;
							dataTable.RowDeleted += DataChanged;
						}
					}
					_dataChangedEvent += value;
				}
			}
			remove
			{
				lock(_dataChangedEventLock)
				{
					// Removing a handler when there are no subscribers does nothing, so the tables
					// are never unhooked twice.
					if (_dataChangedEvent == null)
						return;
					_dataChangedEvent -= value;
					// When the last subscriber is removed, the tables are unhooked, so no row
					// events reach this manager while nobody listens.
					if (_dataChangedEvent == null)
					{
						foreach (DataTable dataTable in _configurationDataSet.Tables)
						{
							dataTable.RowChanged -= DataChanged;
							dataTable.RowDeleted -= DataChanged;
						}
					}
				}
			}
		}
		#endregion


		#region Internal events

		/// <summary>
		/// This lock is created by a field initializer, so it exists before the constructor body
		/// runs and before any subscriber can be added.
		/// </summary>
		private object _dataChangedEventLock = new object();

		// flag to indicate that the dataset has changed since references to objects were generated
		// used by methods that returns collections cross reference fields witin data tables.
		// flag is only here in the configuration manager - so all objects obtained from the same
		// configuration manager must use same data set.
		private bool isDirty = false;

		/// <summary>
		/// Callback function used when the dataset row has changed. The configuration
		/// manager passes the callback to the dataset that handles the details regarding the data.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void DataChanged(object sender, DataRowChangeEventArgs e)
		{
			// A Rollback action sets the flag to false. Add, Change, Delete and Commit set it to
			// true. Each event overwrites the flag set by the one before.
			isDirty = e.Action != DataRowAction.Rollback;
			EventHandler<DataRowChangeEventArgs> tmpEvent;
			lock (_dataChangedEventLock)
			{
				// The delegate is copied under the lock and invoked outside it. A handler that
				// subscribes or unsubscribes then does not run while the lock is held.
				tmpEvent = _dataChangedEvent;
			}
			if (tmpEvent != null)
				tmpEvent(sender, e);
		}

		/// <summary>
		/// Callback function used when the data in the dataset has been saved. The configuration
		/// manager passes the callback to the dataset that handles the details regarding the data.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void DataSaved(object sender, EventArgs e)
		{
			// everything is saved now.
			isDirty = false;

			if (DataSavedEvent != null)
				DataSavedEvent(sender, e);
		}

		/// <summary>
		/// Returns true if objects from the last query represent the actual data in the dataset.
		/// False if cross referenced fields may not have correct values and a new query should be made.
		/// </summary>
		public bool IsDirty
		{
			get { return isDirty; }
		}
		#endregion

		#region Types for DataChangedEvent

		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the Recorders DataTable.
		/// </summary>
		public static readonly Type RecordersDataTable = typeof(ConfigurationDataSet.RecordersDataTable);
		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the RecorderGroups DataTable.
		/// </summary>
		public static readonly Type RecorderGroupsDataTable = typeof(ConfigurationDataSet.RecorderGroupsDataTable);
		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the RecorderGroupMembers DataTable.
		/// </summary>
		public static readonly Type RecorderGroupMembersDataTable = typeof(ConfigurationDataSet.RecorderGroupMembersDataTable);
		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the Hardware DataTable.
		/// </summary>
		public static readonly Type HardwareDataTable = typeof(ConfigurationDataSet.HardwareDataTable);
		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the HardwareGroups DataTable.
		/// </summary>
		public static readonly Type HardwareGroupsDataTable = typeof(ConfigurationDataSet.HardwareGroupsDataTable);
		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the HardwareGroupMembers DataTable.
		/// </summary>
		public static readonly Type HardwareGroupMembersDataTable = typeof(ConfigurationDataSet.HardwareGroupMembersDataTable);
		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the Devices DataTable.
		/// </summary>
		public static readonly Type DevicesDataTable = typeof(ConfigurationDataSet.DevicesDataTable);
		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the DeviceGroups DataTable.
		/// </summary>
		public static readonly Type DeviceGroupsDataTable = typeof(ConfigurationDataSet.DeviceGroupsDataTable);
		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the DeviceGroupMembers DataTable.
		/// </summary>
		public static readonly Type DeviceGroupMembersDataTable = typeof(ConfigurationDataSet.DeviceGroupMembersDataTable);
		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the EventTypes DataTable.
		/// </summary>
		public static readonly Type EventTypesDataTable = typeof(ConfigurationDataSet.EventTypesDataTable);
		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the EventTypeGroups DataTable.
		/// </summary>
        public static readonly Type EventTypeGroupsDataTable = typeof(ConfigurationDataSet.EventTypeGroupsDataTable);
		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the EventTypeGroupMembers DataTable.
		/// </summary>
        public static readonly Type EventTypeGroupMembersDataTable = typeof(ConfigurationDataSet.EventTypeGroupMembersDataTable);
		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the Rules DataTable.
		/// </summary>
        public static readonly Type RulesDataTable = typeof(ConfigurationDataSet.RulesDataTable);
		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the RuleGroups DataTable.
		/// </summary>
        public static readonly Type RuleGroupsDataTable = typeof(ConfigurationDataSet.RuleGroupsDataTable);
		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the RuleGroupMembers DataTable.
		/// </summary>
        public static readonly Type RuleGroupMembersDataTable = typeof(ConfigurationDataSet.RuleGroupMembersDataTable);
		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the TimeProfiles DataTable.
		/// </summary>
        public static readonly Type TimeProfilesDataTable = typeof(ConfigurationDataSet.TimeProfilesDataTable);
		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the TimeProfileGroups DataTable.
		/// </summary>
        public static readonly Type TimeProfileGroupsDataTable = typeof(ConfigurationDataSet.TimeProfileGroupsDataTable);
		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the TimeProfileGroupMembers DataTable.
		/// </summary>
        public static readonly Type TimeProfileGroupMembersDataTable = typeof(ConfigurationDataSet.TimeProfileGroupMembersDataTable);
		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the NotificationProfiles DataTable.
		/// </summary>
		public static readonly Type NotificationProfilesDataTable = typeof(ConfigurationDataSet.NotificationProfilesDataTable);
		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the NotificationProfileGroups DataTable.
		/// </summary>
        public static readonly Type NotificationProfileGroupsDataTable = typeof(ConfigurationDataSet.NotificationProfileGroupsDataTable);
		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the NotificationProfileGroupMembers DataTable.
		/// </summary>
        public static readonly Type NotificationProfileGroupMembersDataTable = typeof(ConfigurationDataSet.NotificationProfileGroupMembersDataTable);
		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the AlertTypes DataTable.
		/// </summary>
		public static readonly Type AlertTypesDataTable = typeof(ConfigurationDataSet.AlertTypesDataTable);
		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the AlertTypeGroups DataTable.
		/// </summary>
        public static readonly Type AlertTypesGroupsDataTable = typeof(ConfigurationDataSet.AlertTypeGroupsDataTable);
		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the AlertTypeGroupMembers DataTable.
		/// </summary>
        public static readonly Type AlertTypeGroupMembersDataTable = typeof(ConfigurationDataSet.AlertTypeGroupMembersDataTable);
		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the PatrollingProfiles DataTable.
		/// </summary>
        public static readonly Type PatrollingProfilesDataTable = typeof(ConfigurationDataSet.PatrollingProfilesDataTable);
		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the PatrollingProfileGroups DataTable.
		/// </summary>
        public static readonly Type PatrollingProfileGroupsDataTable = typeof(ConfigurationDataSet.PatrollingProfileGroupsDataTable);
		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the PatrollingProfileGroupMembers DataTable.
		/// </summary>
        public static readonly Type PatrollingProfileGroupMembersDataTable = typeof(ConfigurationDataSet.PatrollingProfileGroupMembersDataTable);
		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the RecorderPluginDevice DataTable.
		/// </summary>
		public static readonly Type RecorderPluginDeviceDataTable = typeof(ConfigurationDataSet.RecorderPluginDeviceDataTable);
		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the ViewGroup DataTable.
		/// </summary>
		public static readonly Type ViewGroupsDataTable = typeof(ConfigurationDataSet.ViewGroupsDataTable);
		/// <summary>
		/// The type of the EventArgs argument to subscribers of the DataChangedEvent event
		/// for the EnterpriseServers DataTable.
		/// </summary>
		public static readonly Type EnterpriseServersDataTable = typeof(ConfigurationDataSet.EnterpriseServersDataTable);
		#endregion

		#region Constructors

		/// <summary>
		/// Constructor setting up the ConfigurationManager instance.
		/// </summary>
		/// <param name="configurationDataSet">The dataset to be managed. (The parameter can be null to indicate
		///  a new empty configurationdataset, or the parameter can contain a configuration dataset, or a filtered
		///  configuration dataset containing parts of the original.
		///    These 3 instances of the dataset corresponds to how the ConfigurationManager is used for
		///  Network commands, or manager running on the server, or as a configurable part of the system.
		/// </param>
		public ConfigurationManager(ConfigurationDataSet configurationDataSet)
		{
			// The given dataset is stored as is, not copied. Only DeviceGroups is created here;
			// the other collections are created when first read.
			_configurationDataSet = configurationDataSet ?? new ConfigurationDataSet();
			ConfigurationManager_Init();
		}
		#endregion

		#region Public functions
		/// <summary>
		/// The filtered resulting configuration data set for the manager.
		/// </summary>
		public ConfigurationDataSet Dataset
		{
			get { return _configurationDataSet; }
		}

		/// <summary>
		/// Refreshes the references of the ConfigurationDataSet. Necessary if the Dataset has been cleared
		/// like in ClearConfiguration or any disconnect
		/// </summary>
		public void Refresh()
		{
			// Refresh rebuilds only DeviceGroups. Collections already created through the lazy
			// properties keep their existing instances.
			ConfigurationManager_Init();
		}

		/// <summary>
		/// Initializing the different configuration part of the manager
		/// </summary>
		protected void ConfigurationManager_Init()
		{
			_deviceGroups = new DeviceGroups(this);
		}

		/// <summary>
		/// Construct a Filtered DataSet from the recorder component
		/// </summary>
		/// <param name="IDRecorder">ID to keep in the new dataset</param>
		/// <param name="configurationDataSet">Original DataSet</param>
		/// <returns>A new ConfigurationManager with a filtered Dataset</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "ID is Guid")]
		public static ConfigurationManager Filter(Guid IDRecorder, ConfigurationDataSet configurationDataSet)
		{
			// The filter deletes rows from the dataset passed in. It is not copied here, so the
			// caller's dataset itself ends up filtered.
			ConfigurationManager cM = new ConfigurationManager(configurationDataSet);
			ArrayList IDRemoveRecorders = new ArrayList();
			ArrayList IDRemoveHardware = new ArrayList();

			// IDs are collected first and removed afterwards, because removing while enumerating
			// Values would break the enumeration.
			foreach (Recorder R in cM.Recorders.Values)
			{
				if (R.ID != IDRecorder)
				{
					IDRemoveRecorders.Add(R.ID);
					// Hardware is collected only for the recorders being removed, so hardware of
					// the kept recorder stays.
					foreach (IPHardware H in R.IPHardwareMembers)
					{
						IDRemoveHardware.Add(H.ID);
					}
				}
			}
			foreach (Guid ID in IDRemoveRecorders)
				cM.Recorders.Remove(ID);

			foreach (Guid ID in IDRemoveHardware)
				cM.IPHardwareCollection.Remove(ID);

			// Pending changes to the two device group tables are rolled back first. AcceptChanges
			// then commits the recorder and hardware removals, so the filtered set reports no
			// changes.
			cM.Dataset.DeviceGroups.RejectChanges();
			cM.Dataset.DeviceGroupMembers.RejectChanges();
			cM.Dataset.AcceptChanges();
			return cM;
		}

		/// <summary>
		/// Check to see if there are modifications in the underlying configuration DataSet. For example
		/// when the configuration of the clients are modified by an administrator connected to the system.
		/// </summary>
		public bool HasChanges
		{
			get { return _configurationDataSet.HasChanges(); }
		}

		/// <summary>
		/// Collection of all recorders
		/// </summary>
		public Recorders Recorders
		{
			get
			{
				// Each collection is created on first access and then cached for the life of this
				// manager.
				if (_recorders == null)
					_recorders = new Recorders(this);
				return _recorders;
			}
		}
		/// <summary>
		/// Collection of all recorder groups
		/// </summary>
		public RecorderGroups RecorderGroups
		{
			get
			{
				if (_recorderGroups == null)
					_recorderGroups = new RecorderGroups(this);
				return _recorderGroups;
			}
		}
		/// <summary>
		/// Collection of all ip hardware
		/// </summary>
		public IPHardwareCollection IPHardwareCollection
		{
			get
			{
				if (_IPHardwareCollection == null)
					_IPHardwareCollection = new IPHardwareCollection(this);
				return _IPHardwareCollection;
			}
		}
		/// <summary>
		/// Collection of all ip hardware groups
		/// </summary>
		public IPHardwareGroups IPHardwareGroups
		{
			get
			{
				if (_hardwareGroups == null)
					_hardwareGroups = new IPHardwareGroups(this);
				return _hardwareGroups;
			}
		}
		/// <summary>
		/// Collection of all devices
		/// </summary>
		public Devices Devices
		{
			get
			{
				if (_devices == null)
					_devices = new Devices(this);
				return _devices;
			}
		}
		/// <summary>
		/// Collection of all device groups
		/// </summary>
		public DeviceGroups DeviceGroups
		{
			get
			{
				// This collection has no null check here because ConfigurationManager_Init always
				// creates it.
				return _deviceGroups;
			}
		}

		/// <summary>
		/// Collection of all event types
		/// </summary>
		public EventTypes EventTypes
		{
			get
			{
				if (_eventTypes == null)
					_eventTypes = new EventTypes(this);
				return _eventTypes;
			}
		}
		/// <summary>
		/// Collection of all event type groups
		/// </summary>
        public EventTypeGroups EventTypeGroups
		{
			get
			{
				if (_eventTypeGroups == null)
					_eventTypeGroups = new EventTypeGroups(this);
				return _eventTypeGroups;
			}
		}

		/// <summary>
		/// Collection of all rules
		/// </summary>
        public Rules Rules
		{
			get
			{
				if (_Rules == null)
					_Rules = new Rules(this);
				return _Rules;
			}
		}
		/// <summary>
		/// Collection of all rule groups
		/// </summary>
        public RuleGroups RuleGroups
		{
			get
			{
				if (_RuleGroups == null)
					_RuleGroups = new RuleGroups(this);
				return _RuleGroups;
			}
		}

		/// <summary>
		/// Collection of all time profiles
		/// </summary>
		public TimeProfiles TimeProfiles
		{
			get
			{
				if (_timeProfiles == null)
					_timeProfiles = new TimeProfiles(this);
				return _timeProfiles;
			}
		}
		/// <summary>
		/// Collection of all time profile groups
		/// </summary>
		public TimeProfileGroups TimeProfileGroups
		{
			get
			{
				if (_timeProfileGroups == null)
					_timeProfileGroups = new TimeProfileGroups(this);
				return _timeProfileGroups;
			}
		}

		/// <summary>
		/// Collection of all notification profiles
		/// </summary>
		public NotificationProfiles NotificationProfiles
		{
			get
			{
				if (_notificationProfiles == null)
					_notificationProfiles = new NotificationProfiles(this);
				return _notificationProfiles;
			}
		}
		/// <summary>
		/// Collection of all notification profile groups
		/// </summary>
		public NotificationProfileGroups NotificationProfileGroups
		{
			get
			{
				if (_notificationProfileGroups == null)
					_notificationProfileGroups = new NotificationProfileGroups(this);
				return _notificationProfileGroups;
			}
		}
		/// <summary>
		/// Collection of all notification settings
		/// </summary>
		public NotificationSettings NotificationSettings
		{
			get
			{
				if (_notificationSettings == null)
					_notificationSettings = new NotificationSettings(this);
				return _notificationSettings;
			}
		}
		/// <summary>
		/// Collection of all notification types
		/// </summary>
		public NotificationTypes NotificationTypes
		{
			get
			{
				if (_notificationTypes == null)
					_notificationTypes = new NotificationTypes(this);
				return _notificationTypes;
			}
		}

		/// <summary>
		/// Collection of all alert types
		/// </summary>
		public AlertTypes AlertTypes
		{
			get
			{
				if (_alertTypes == null)
					_alertTypes = new AlertTypes(this);
				return _alertTypes;
			}
		}
		/// <summary>
		/// Collection of all alert type groups
		/// </summary>
		public AlertTypeGroups AlertTypeGroups
		{
			get
			{
				if (_alertTypeGroups == null)
					_alertTypeGroups = new AlertTypeGroups(this);
				return _alertTypeGroups;
			}
		}

		/// <summary>
		/// Collection of all patrolling profiles
		/// </summary>
		public PatrollingProfiles PatrollingProfiles
		{
			get
			{
				if (_patrollingProfiles == null)
					_patrollingProfiles = new PatrollingProfiles(this);
				return _patrollingProfiles;
			}
		}
		/// <summary>
		/// Collection of all patrolling profile groups
		/// </summary>
		public PatrollingProfileGroups PatrollingProfileGroups
		{
			get
			{
				if (_patrollingProfileGroups == null)
					_patrollingProfileGroups = new PatrollingProfileGroups(this);
				return _patrollingProfileGroups;
			}
		}
		/// <summary>
		/// Collection of all recorder plugins
		/// </summary>
		public RecorderPlugins RecorderPlugins
		{
			get
			{
				if (_recorderPlugins == null)
					_recorderPlugins = new RecorderPlugins(this);
				return _recorderPlugins;
			}
		}

		/// <summary>
		/// Collection of all system settings
		/// </summary>
		public SystemSettings SystemSettings
		{
			get
			{
				if (_systemSettings == null)
					_systemSettings = new SystemSettings(this);
				return _systemSettings;
			}
		}

		/// <summary>
		/// Collection of all device types which can be configured via the MeltaLio software.
		/// </summary>
		public RegisteredDeviceTypes RegisteredDeviceTypes
		{
			get
			{
				if (_registeredDeviceTypes == null)
					_registeredDeviceTypes = new RegisteredDeviceTypes(this);
				return _registeredDeviceTypes;
			}
		}

		/// <summary>
		/// Collection of all compressors
		/// </summary>
		public Compressors Compressors
		{
			get
			{
				if (_compressors == null)
					_compressors = new Compressors(this);
				return _compressors;
			}
		}
		/// <summary>
		/// Collection of all licenses
		/// </summary>
		public Licenses Licenses
		{
			get
			{
				if (_licenses == null)
					_licenses = new Licenses(this);
				return _licenses;
			}
		}
		/// <summary>
		/// Collection of all external plugins
		/// </summary>
		public ExternalPlugins ExternalPlugins
		{
			get
			{
				if (_externalPlugins == null)
					_externalPlugins = new ExternalPlugins(this);
				return _externalPlugins;
			}
		}

		/// <summary>
		/// Collection of all view groups
		/// </summary>
		public ViewGroups ViewGroups
		{
			get
			{
				if (_viewGroups == null)
					_viewGroups = new ViewGroups(this);
				return _viewGroups;
			}
		}

		/// <summary>
		/// Collection of all custom settings
		/// </summary>
		public CustomSettings CustomSettings
		{
			get
			{
				if (_customSettings == null)
					_customSettings = new CustomSettings(this);
				return _customSettings;
			}
		}

		/// <summary>
		/// Collection of all enterprise servers
		/// </summary>
		public EnterpriseServers EnterpriseServers
		{
			get
			{
				if (_enterpriseServers == null)
					_enterpriseServers = new EnterpriseServers(this);
				return _enterpriseServers;
			}
		}
		#endregion
	}
}
