using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// The configuration object model over one <see cref="ConfigurationDataSet"/>: the recorders,
	/// hardware, devices, groups, rules, profiles and settings as objects whose edits change the rows
	/// of the dataset. With a loader that loads dynamically, a table is filled from the loader the
	/// first time a collection needs it; otherwise the dataset is used as given.
	/// </summary>
	public class ConfigurationManager : IDisposable
	{
		protected ConfigurationDataSet _configurationDataSet;
		private readonly IConfigurationDataSetLoader _configurationDataSetLoader;
		private readonly HashSet<string> _loadedTables = new HashSet<string>();
		private bool _isDirty;

		/// <summary>
		/// Raised when the changes of the dataset are accepted, so that the collections forget the
		/// items they keep for a rollback.
		/// </summary>
		public event EventHandler ChangesAccepted;

		/// <summary>
		/// Raised when the changes of the dataset are rejected, so that the collections restore
		/// their items.
		/// </summary>
		public event EventHandler ChangesRejected;

		/// <summary>
		/// Raised when a row of the configuration is added, changed or deleted (not while a table
		/// loads).
		/// </summary>
		public event DataRowChangeEventHandler DataChanged;

		/// <summary>
		/// Raised when saved changes are accepted.
		/// </summary>
		public event EventHandler DataSaved;

		public ConfigurationManager(ConfigurationDataSet configurationDataSet)
			: this(configurationDataSet, new NoDynamicLoadDatasetLoader())
		{
		}

		/// <summary>
		/// An empty configuration that the loader fills table by table.
		/// </summary>
		public ConfigurationManager(IConfigurationDataSetLoader configurationDataSetLoader)
			: this(new ConfigurationDataSet(), configurationDataSetLoader)
		{
		}

		public ConfigurationManager(ConfigurationDataSet configurationDataSet, IConfigurationDataSetLoader configurationDataSetLoader)
		{
			_configurationDataSet = configurationDataSet ?? throw new ArgumentNullException(nameof(configurationDataSet));
			_configurationDataSetLoader = configurationDataSetLoader ?? throw new ArgumentNullException(nameof(configurationDataSetLoader));
			foreach (DataTable table in _configurationDataSet.Tables)
			{
				table.RowChanged += OnRowChanged;
				table.RowDeleted += OnRowChanged;
			}
		}

		public ConfigurationDataSet Dataset
		{
			get { return _configurationDataSet; }
		}

		/// <summary>
		/// The loader of the configuration's tables and items.
		/// </summary>
		internal IConfigurationDataSetLoader dataLoader
		{
			get { return _configurationDataSetLoader; }
		}

		private bool _dynamicLoadSuspended;

		/// <summary>
		/// Whether tables and items are loaded from the loader when they are first needed. The admin client sets it
		/// false while it drops items and accepts the changes, and true again afterwards.
		/// </summary>
		public bool UseDynamicLoad
		{
			get { return !(_configurationDataSetLoader is NoDynamicLoadDatasetLoader) && !_dynamicLoadSuspended; }
			set { _dynamicLoadSuspended = !value; }
		}

		/// <summary>
		/// While set, rows that the collections load into the dataset do not mark the
		/// configuration as changed.
		/// </summary>
		public bool DisableEventHandling { get; set; }

		/// <summary>
		/// Whether the configuration was changed since it was loaded or its changes were accepted.
		/// </summary>
		public bool IsDirty
		{
			get { return _isDirty; }
		}

		public bool HasChanges
		{
			get { return _configurationDataSet.HasChanges(); }
		}

		private void OnRowChanged(object sender, DataRowChangeEventArgs e)
		{
			if (!DisableEventHandling && e.Action != DataRowAction.Commit && e.Action != DataRowAction.Rollback)
			{
				_isDirty = true;
			}
			if (!DisableEventHandling)
			{
				DataChanged?.Invoke(sender, e);
			}
		}

		public void BeginLoadData(DataTable table)
		{
			table.BeginLoadData();
		}

		public void EndLoadData(DataTable table)
		{
			table.EndLoadData();
		}

		/// <summary>
		/// Suspends notifications, index maintenance and constraints of every table while rows are
		/// loaded or removed in bulk.
		/// </summary>
		public void BeginLoadData()
		{
			foreach (DataTable table in _configurationDataSet.Tables)
			{
				table.BeginLoadData();
			}
		}

		public void EndLoadData()
		{
			foreach (DataTable table in _configurationDataSet.Tables)
			{
				table.EndLoadData();
			}
		}

		/// <summary>
		/// The kinds of configuration item that a delete names by table type.
		/// </summary>
		public static readonly Type HardwareDataTable = typeof(ConfigurationDataSet.HardwareDataTable);
		public static readonly Type RecordersDataTable = typeof(ConfigurationDataSet.RecordersDataTable);
		public static readonly Type DeviceGroupsDataTable = typeof(ConfigurationDataSet.DeviceGroupsDataTable);

		/// <summary>
		/// The tables whose changes the administration screens listen to.
		/// </summary>
		public static readonly Type DevicesDataTable = typeof(ConfigurationDataSet.DevicesDataTable);
		public static readonly Type DeviceLinksDataTable = typeof(ConfigurationDataSet.DeviceLinksDataTable);
		public static readonly Type DeviceGroupMembersDataTable = typeof(ConfigurationDataSet.DeviceGroupMembersDataTable);
		public static readonly Type MatrixDataTable = typeof(ConfigurationDataSet.MatrixDataTable);
		public static readonly Type NotificationProfilesDataTable = typeof(ConfigurationDataSet.NotificationProfilesDataTable);
		public static readonly Type RulesDataTable = typeof(ConfigurationDataSet.RulesDataTable);
		public static readonly Type RuleVariablesDataTable = typeof(ConfigurationDataSet.RuleVariablesDataTable);
		public static readonly Type EventTypesDataTable = typeof(ConfigurationDataSet.EventTypesDataTable);
		public static readonly Type TimeProfileDataTable = typeof(ConfigurationDataSet.TimeProfileDataTable);
		public static readonly Type SystemSettingsDataTable = typeof(ConfigurationDataSet.SystemSettingsDataTable);

		/// <summary>
		/// The rows related to the given items that a delete must see; the loader gives whole tables,
		/// so each loads its table once.
		/// </summary>
		public void EnsureHardwareDefinitionLoadedByHardware(IEnumerable<Guid> hardwareIds)
		{
			EnsureTableDataLoaded(Dataset.HardwareDefinition);
		}

		public void EnsureHardwareDefinitionLoadedByDevices(IEnumerable<Device> devices)
		{
			EnsureTableDataLoaded(Dataset.HardwareDefinition);
		}

		public void EnsureRecorderPluginDeviceLoadedByRecorderPluginIdAndDeviceIds(Guid recorderPluginId, IEnumerable<Guid> deviceIds)
		{
			EnsureTableDataLoaded(Dataset.RecorderPluginDevice);
		}

		public void EnsureDevicePrivacyMaskItemsLoaded(IEnumerable<Guid> deviceIds)
		{
			EnsureTableDataLoaded(Dataset.DevicePrivacyMask);
		}

		public void EnsureDeviceTrackItemsLoaded(IEnumerable<Guid> deviceIds)
		{
			EnsureTableDataLoaded(Dataset.DeviceTrack);
		}

		public void EnsureRecordingStorageDeviceLoadedByRecorderId(Guid recorderId)
		{
			EnsureTableDataLoaded(Dataset.RecordingStorageDevice);
		}

		/// <summary>
		/// Loads a table from the loader the first time it is needed, when the configuration loads
		/// dynamically; the loaded rows count as unchanged.
		/// </summary>
		public void EnsureTableDataLoaded(DataTable table)
		{
			if (!UseDynamicLoad || !_loadedTables.Add(table.TableName))
			{
				return;
			}
			using (ConfigurationDataSet loaded = dataLoader.GetConfigurationDataSetTables(new string[] { table.TableName }))
			{
				DisableEventHandling = true;
				try
				{
					table.BeginLoadData();
					table.Merge(loaded.Tables[table.TableName], true, MissingSchemaAction.Ignore);
					table.EndLoadData();
					table.AcceptChanges();
				}
				finally
				{
					DisableEventHandling = false;
				}
			}
		}

		public void AcceptChanges()
		{
			_configurationDataSet.AcceptChanges();
			_isDirty = false;
			ChangesAccepted?.Invoke(this, EventArgs.Empty);
			DataSaved?.Invoke(this, EventArgs.Empty);
		}

		public void RejectChanges()
		{
			_configurationDataSet.RejectChanges();
			_isDirty = false;
			ChangesRejected?.Invoke(this, EventArgs.Empty);
		}

		public DeviceGroup FindDeviceGroupByDeviceGroupId(Guid deviceGroupId)
		{
			return DeviceGroupItems.GetDeviceGroupByDeviceGroupId(deviceGroupId);
		}

		/// <summary>
		/// The device of the id, loaded when the configuration loads dynamically; null when none.
		/// </summary>
		public Device FindDeviceByDeviceId(Guid deviceId)
		{
			return DeviceItems.GetDevicesByDeviceIds(new[] { deviceId }, false).FirstOrDefault();
		}

		public IPHardware FindHardwareByHardwareId(Guid hardwareId)
		{
			return HardwareItems.GetHardwareByHardwareId(hardwareId);
		}

		public HostedHardware FindHostedHardwareById(int hostedHardwareId)
		{
			return HostedHardwareItems.GetHostedHardwareById(hostedHardwareId);
		}

		public HostedHardware[] FindHostedHardwareByIds(int[] hostedHardwareIds)
		{
			return HostedHardwareItems.GetHostedHardwareByIds(hostedHardwareIds);
		}

		public HostingServer FindHostingServerById(int hostingServerId)
		{
			return HostingServers.GetHostingServerById(hostingServerId);
		}

		public IPHardware FindHardwareByHostedHardwareId(int hostedHardwareId)
		{
			return HardwareItems.GetHardwareByHostedHardwareId(hostedHardwareId);
		}

		/// <summary>
		/// The devices of the ids, loaded when the configuration loads dynamically; with throwIfMissing
		/// an id that has no device throws, else it is left out.
		/// </summary>
		public Device[] FindDevicesByDeviceIds(Guid[] deviceIds, bool throwIfMissing)
		{
			return DeviceItems.GetDevicesByDeviceIds(deviceIds, throwIfMissing).ToArray();
		}

		private Recorders _recorders;
		public Recorders Recorders
		{
			get { return _recorders ?? (_recorders = new Recorders(this)); }
		}

		private RecorderGroups _recorderGroups;
		public RecorderGroups RecorderGroups
		{
			get { return _recorderGroups ?? (_recorderGroups = new RecorderGroups(this)); }
		}

		private RecordingServerServices _recordingServerServices;
		public RecordingServerServices RecordingServerServices
		{
			get { return _recordingServerServices ?? (_recordingServerServices = new RecordingServerServices(this)); }
		}

		private RecordingServerServiceConfigurableCollection _recordingServerServiceConfigurable;
		public RecordingServerServiceConfigurableCollection RecordingServerServiceConfigurable
		{
			get { return _recordingServerServiceConfigurable ?? (_recordingServerServiceConfigurable = new RecordingServerServiceConfigurableCollection(this)); }
		}

		private RecordingServerServiceRecorders _recordingServerServiceRecorders;
		public RecordingServerServiceRecorders RecordingServerServiceRecorders
		{
			get { return _recordingServerServiceRecorders ?? (_recordingServerServiceRecorders = new RecordingServerServiceRecorders(this)); }
		}

		private IPHardwareGroups _iPHardwareGroups;
		public IPHardwareGroups IPHardwareGroups
		{
			get { return _iPHardwareGroups ?? (_iPHardwareGroups = new IPHardwareGroups(this)); }
		}

		private IPHardwareCollection _iPHardwareCollection;
		public IPHardwareCollection IPHardwareCollection
		{
			get { return _iPHardwareCollection ?? (_iPHardwareCollection = new IPHardwareCollection(this)); }
		}

		private DeviceGroups _deviceGroups;
		public DeviceGroups DeviceGroups
		{
			get { return _deviceGroups ?? (_deviceGroups = new DeviceGroups(this, null)); }
		}

		private MatrixViews _matrixViews;
		public MatrixViews MatrixViews
		{
			get { return _matrixViews ?? (_matrixViews = new MatrixViews(this)); }
		}

		private RegisteredServers _registeredServers;
		public RegisteredServers RegisteredServers
		{
			get { return _registeredServers ?? (_registeredServers = new RegisteredServers(this)); }
		}

		private SystemSettings _systemSettings;
		public SystemSettings SystemSettings
		{
			get { return _systemSettings ?? (_systemSettings = new SystemSettings(this)); }
		}

		private EnterpriseServers _enterpriseServers;
		public EnterpriseServers EnterpriseServers
		{
			get { return _enterpriseServers ?? (_enterpriseServers = new EnterpriseServers(this)); }
		}

		private Compressors _compressors;
		public Compressors Compressors
		{
			get { return _compressors ?? (_compressors = new Compressors(this)); }
		}

		private Devices _devices;
		public Devices Devices
		{
			get { return _devices ?? (_devices = new Devices(this)); }
		}

		private DeviceLinks _deviceLinks;
		public DeviceLinks DeviceLinks
		{
			get { return _deviceLinks ?? (_deviceLinks = new DeviceLinks(this)); }
		}

		private RegisteredDeviceTypes _registeredDeviceTypes;
		public RegisteredDeviceTypes RegisteredDeviceTypes
		{
			get { return _registeredDeviceTypes ?? (_registeredDeviceTypes = new RegisteredDeviceTypes(this)); }
		}

		private EventTypeGroups _eventTypeGroups;
		public EventTypeGroups EventTypeGroups
		{
			get { return _eventTypeGroups ?? (_eventTypeGroups = new EventTypeGroups(this)); }
		}

		private EventTypes _eventTypes;
		public EventTypes EventTypes
		{
			get { return _eventTypes ?? (_eventTypes = new EventTypes(this)); }
		}

		private AlertTypeGroups _alertTypeGroups;
		public AlertTypeGroups AlertTypeGroups
		{
			get { return _alertTypeGroups ?? (_alertTypeGroups = new AlertTypeGroups(this)); }
		}

		private AlertTypes _alertTypes;
		public AlertTypes AlertTypes
		{
			get { return _alertTypes ?? (_alertTypes = new AlertTypes(this)); }
		}

		private Rules _rules;
		public Rules Rules
		{
			get { return _rules ?? (_rules = new Rules(this)); }
		}

		private RuleVariables _ruleVariables;
		public RuleVariables RuleVariables
		{
			get { return _ruleVariables ?? (_ruleVariables = new RuleVariables(this)); }
		}

		private RuleGroups _ruleGroups;
		public RuleGroups RuleGroups
		{
			get { return _ruleGroups ?? (_ruleGroups = new RuleGroups(this)); }
		}

		private TimeProfiles _timeProfiles;
		public TimeProfiles TimeProfiles
		{
			get { return _timeProfiles ?? (_timeProfiles = new TimeProfiles(this)); }
		}

		private TimeProfileGroups _timeProfileGroups;
		public TimeProfileGroups TimeProfileGroups
		{
			get { return _timeProfileGroups ?? (_timeProfileGroups = new TimeProfileGroups(this)); }
		}

		private NotificationProfiles _notificationProfiles;
		public NotificationProfiles NotificationProfiles
		{
			get { return _notificationProfiles ?? (_notificationProfiles = new NotificationProfiles(this)); }
		}

		private NotificationProfileGroups _notificationProfileGroups;
		public NotificationProfileGroups NotificationProfileGroups
		{
			get { return _notificationProfileGroups ?? (_notificationProfileGroups = new NotificationProfileGroups(this)); }
		}

		private NotificationSettings _notificationSettings;
		public NotificationSettings NotificationSettings
		{
			get { return _notificationSettings ?? (_notificationSettings = new NotificationSettings(this)); }
		}

		private NotificationTypes _notificationTypes;
		public NotificationTypes NotificationTypes
		{
			get { return _notificationTypes ?? (_notificationTypes = new NotificationTypes(this)); }
		}

		private PatrollingProfiles _patrollingProfiles;
		public PatrollingProfiles PatrollingProfiles
		{
			get { return _patrollingProfiles ?? (_patrollingProfiles = new PatrollingProfiles(this)); }
		}

		private PatrollingProfileGroups _patrollingProfileGroups;
		public PatrollingProfileGroups PatrollingProfileGroups
		{
			get { return _patrollingProfileGroups ?? (_patrollingProfileGroups = new PatrollingProfileGroups(this)); }
		}

		private RecorderPlugins _recorderPlugins;
		public RecorderPlugins RecorderPlugins
		{
			get { return _recorderPlugins ?? (_recorderPlugins = new RecorderPlugins(this)); }
		}

		private ExternalPlugins _externalPlugins;
		public ExternalPlugins ExternalPlugins
		{
			get { return _externalPlugins ?? (_externalPlugins = new ExternalPlugins(this)); }
		}

		private DeviceItems _deviceItems;
		internal DeviceItems DeviceItems
		{
			get { return _deviceItems ?? (_deviceItems = new DeviceItems(this)); }
		}

		private DeviceGroupItems _deviceGroupItems;
		internal DeviceGroupItems DeviceGroupItems
		{
			get { return _deviceGroupItems ?? (_deviceGroupItems = new DeviceGroupItems(this)); }
		}

		private DeviceGroupMemberItems _deviceGroupMemberItems;
		internal DeviceGroupMemberItems DeviceGroupMemberItems
		{
			get { return _deviceGroupMemberItems ?? (_deviceGroupMemberItems = new DeviceGroupMemberItems(this)); }
		}

		private DeviceRecorderPluginItems _deviceRecorderPluginItems;
		internal DeviceRecorderPluginItems DeviceRecorderPluginItems
		{
			get { return _deviceRecorderPluginItems ?? (_deviceRecorderPluginItems = new DeviceRecorderPluginItems(this)); }
		}

		private DeviceDataDistributionCollection _deviceDataDistributionEntries;
		internal DeviceDataDistributionCollection DeviceDataDistributionEntries
		{
			get { return _deviceDataDistributionEntries ?? (_deviceDataDistributionEntries = new DeviceDataDistributionCollection(this)); }
		}

		private IPHardwareItems _hardwareItems;
		internal IPHardwareItems HardwareItems
		{
			get { return _hardwareItems ?? (_hardwareItems = new IPHardwareItems(this)); }
		}

		private IPHardwareDefinitionItems _hardwareDefinitionItems;
		internal IPHardwareDefinitionItems HardwareDefinitionItems
		{
			get { return _hardwareDefinitionItems ?? (_hardwareDefinitionItems = new IPHardwareDefinitionItems(this)); }
		}

		private IPHardwareBlockCollection _hardwareBlocks;
		internal IPHardwareBlockCollection HardwareBlocks
		{
			get { return _hardwareBlocks ?? (_hardwareBlocks = new IPHardwareBlockCollection(this)); }
		}

		private HostedHardwareItems _hostedHardwareItems;
		internal HostedHardwareItems HostedHardwareItems
		{
			get { return _hostedHardwareItems ?? (_hostedHardwareItems = new HostedHardwareItems(this)); }
		}

		private HostingServerItems _hostingServers;
		internal HostingServerItems HostingServers
		{
			get { return _hostingServers ?? (_hostingServers = new HostingServerItems(this)); }
		}

		/// <summary>
		/// The site's licence as the configuration stores it (the licence text of the first
		/// licence row that holds one), or null when the configuration holds no licence.
		/// </summary>
		public VideoOS.Common.Interfaces.Licensing.ILicenseDocument LicenseDocument
		{
			get
			{
				EnsureTableDataLoaded(Dataset.License);
				ConfigurationDataSet.LicenseRow row = Dataset.License.Rows.Cast<ConfigurationDataSet.LicenseRow>()
					.FirstOrDefault(r => r.RowState != DataRowState.Deleted && !string.IsNullOrEmpty(r.Data));
				return row == null ? null : LicenseInfo.LicenseFactory.CreateLicenseLoader().CreateLicenseDocument(row.Data);
			}
		}

		private LicenseItems _licenseItems;
		internal LicenseItems LicenseItems
		{
			get { return _licenseItems ?? (_licenseItems = new LicenseItems(this)); }
		}

		private Licenses _licenses;
		public Licenses Licenses
		{
			get { return _licenses ?? (_licenses = new Licenses(this)); }
		}

		public void Dispose()
		{
			foreach (DataTable table in _configurationDataSet.Tables)
			{
				table.RowChanged -= DataChanged;
				table.RowDeleted -= DataChanged;
			}
		}
	}
}
