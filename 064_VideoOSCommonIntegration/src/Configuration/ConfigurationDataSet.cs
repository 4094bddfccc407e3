namespace VideoOS.Common.Integration.Configuration {
    using System;
    using System.Data;

    /// <summary>
    ///Represents a strongly typed in-memory cache of the configuration: recorders, hardware and devices,
    ///groups, rules, profiles, licenses and settings. Each table has the columns, keys, relations and row
    ///properties that the configuration classes use.
    ///</summary>
    [global::System.Serializable]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ConfigurationDataSet : global::System.Data.DataSet {
        private AlertTypeGroupsDataTable tableAlertTypeGroups;
        private AlertTypesDataTable tableAlertTypes;
        private ArchiveDatabasesDataTable tableArchiveDatabases;
        private ClientProfileDataTable tableClientProfile;
        private ClientProfileRoleRelationDataTable tableClientProfileRoleRelation;
        private CompressorsDataTable tableCompressors;
        private CustomSettingsDataTable tableCustomSettings;
        private DeviceDataDistributionDataTable tableDeviceDataDistribution;
        private DeviceGroupMembersDataTable tableDeviceGroupMembers;
        private DeviceGroupsDataTable tableDeviceGroups;
        private DeviceLinksDataTable tableDeviceLinks;
        private DevicePrivacyMaskDataTable tableDevicePrivacyMask;
        private DevicesDataTable tableDevices;
        private EnterpriseServersDataTable tableEnterpriseServers;
        private EventTypesDataTable tableEventTypes;
        private HardwareDataTable tableHardware;
        private HardwareBlockDataTable tableHardwareBlock;
        private HardwareDefinitionDataTable tableHardwareDefinition;
        private HardwareDriverRecorderDataTable tableHardwareDriverRecorder;
        private HostedHardwareDataTable tableHostedHardware;
        private HostingServerDataTable tableHostingServer;
        private LicenseDataTable tableLicense;
        private MatrixDataTable tableMatrix;
        private MediaDatabasesDataTable tableMediaDatabases;
        private NotificationProfilesDataTable tableNotificationProfiles;
        private NotificationSettingsDataTable tableNotificationSettings;
        private NotificationTypesDataTable tableNotificationTypes;
        private PatrollingProfilesDataTable tablePatrollingProfiles;
        private RecorderGroupsDataTable tableRecorderGroups;
        private RecorderPluginDeviceDataTable tableRecorderPluginDevice;
        private RecorderPluginRecorderDataTable tableRecorderPluginRecorder;
        private RecorderPluginsDataTable tableRecorderPlugins;
        private RecordersDataTable tableRecorders;
        private RecordingServerServiceDataTable tableRecordingServerService;
        private RecordingServerServiceConfigurableDataTable tableRecordingServerServiceConfigurable;
        private RecordingServerServiceRecorderDataTable tableRecordingServerServiceRecorder;
        private RecordingStorageDeviceDataTable tableRecordingStorageDevice;
        private RegisteredDeviceTypesDataTable tableRegisteredDeviceTypes;
        private RegisteredServersDataTable tableRegisteredServers;
        private RuleGroupsDataTable tableRuleGroups;
        private RuleVariablesDataTable tableRuleVariables;
        private RulesDataTable tableRules;
        private ServerGroupDataTable tableServerGroup;
        private ServerGroupMembershipDataTable tableServerGroupMembership;
        private SystemSettingsDataTable tableSystemSettings;
        private TimeProfileDataTable tableTimeProfile;
        private ViewGroupDataDataTable tableViewGroupData;
        private ViewGroupsDataTable tableViewGroups;
        private ExternalPluginsDataTable tableExternalPlugins;
        private RuleActionsDataTable tableRuleActions;
        private RuleActionLocationDataTable tableRuleActionLocation;
        private RecordingStorageDataTable tableRecordingStorage;
        private ArchiveStorageDataTable tableArchiveStorage;
        private TimeProfilesDataTable tableTimeProfiles;
        private AlertTypeGroupMembersDataTable tableAlertTypeGroupMembers;
        private EventTypeGroupMembersDataTable tableEventTypeGroupMembers;
        private EventTypeGroupsDataTable tableEventTypeGroups;
        private HardwareGroupMembersDataTable tableHardwareGroupMembers;
        private HardwareGroupsDataTable tableHardwareGroups;
        private NotificationProfileGroupMembersDataTable tableNotificationProfileGroupMembers;
        private NotificationProfileGroupsDataTable tableNotificationProfileGroups;
        private PatrollingProfileGroupMembersDataTable tablePatrollingProfileGroupMembers;
        private PatrollingProfileGroupsDataTable tablePatrollingProfileGroups;
        private RecorderGroupMembersDataTable tableRecorderGroupMembers;
        private RuleGroupMembersDataTable tableRuleGroupMembers;
        private TimeProfileGroupMembersDataTable tableTimeProfileGroupMembers;
        private TimeProfileGroupsDataTable tableTimeProfileGroups;
        private DeviceTrackEvidenceLockDataTable tableDeviceTrackEvidenceLock;
        private DeviceTrackInfoDataTable tableDeviceTrackInfo;
        private DeviceTrackDataTable tableDeviceTrack;
        private DeviceTrackDefinitionDataTable tableDeviceTrackDefinition;
        private DeviceRestrictedMediaDataTable tableDeviceRestrictedMedia;
        private DriverNumbersDataTable tableDriverNumbers;
        private RecorderInfoDataTable tableRecorderInfo;
        private FailoverInfoDataTable tableFailoverInfo;
        private DRARIVELObjectDataTable tableDRARIVELObject;
        private AudioMessageDataTable tableAudioMessage;

        public ConfigurationDataSet() {
            this.DataSetName = "ConfigurationDataSet";
            this.Namespace = "http://www.tempuri.org/ConfigurationDataSet.xsd";
            this.InitTables();
        }

        protected ConfigurationDataSet(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context, false) {
            // The base constructor reads the serialized schema and rows into untyped tables;
            // they are read again into the typed tables.
            DataSet serialized = new DataSet();
            foreach (DataTable table in this.Tables) {
                serialized.Tables.Add(table.Copy());
            }
            this.Tables.Clear();
            this.Relations.Clear();
            this.InitTables();
            this.Merge(serialized, false, MissingSchemaAction.Ignore);
        }

        private void InitTables() {
            base.Tables.Add(this.tableAlertTypeGroups = new AlertTypeGroupsDataTable());
            base.Tables.Add(this.tableAlertTypes = new AlertTypesDataTable());
            base.Tables.Add(this.tableArchiveDatabases = new ArchiveDatabasesDataTable());
            base.Tables.Add(this.tableClientProfile = new ClientProfileDataTable());
            base.Tables.Add(this.tableClientProfileRoleRelation = new ClientProfileRoleRelationDataTable());
            base.Tables.Add(this.tableCompressors = new CompressorsDataTable());
            base.Tables.Add(this.tableCustomSettings = new CustomSettingsDataTable());
            base.Tables.Add(this.tableDeviceDataDistribution = new DeviceDataDistributionDataTable());
            base.Tables.Add(this.tableDeviceGroupMembers = new DeviceGroupMembersDataTable());
            base.Tables.Add(this.tableDeviceGroups = new DeviceGroupsDataTable());
            base.Tables.Add(this.tableDeviceLinks = new DeviceLinksDataTable());
            base.Tables.Add(this.tableDevicePrivacyMask = new DevicePrivacyMaskDataTable());
            base.Tables.Add(this.tableDevices = new DevicesDataTable());
            base.Tables.Add(this.tableEnterpriseServers = new EnterpriseServersDataTable());
            base.Tables.Add(this.tableEventTypes = new EventTypesDataTable());
            base.Tables.Add(this.tableHardware = new HardwareDataTable());
            base.Tables.Add(this.tableHardwareBlock = new HardwareBlockDataTable());
            base.Tables.Add(this.tableHardwareDefinition = new HardwareDefinitionDataTable());
            base.Tables.Add(this.tableHardwareDriverRecorder = new HardwareDriverRecorderDataTable());
            base.Tables.Add(this.tableHostedHardware = new HostedHardwareDataTable());
            base.Tables.Add(this.tableHostingServer = new HostingServerDataTable());
            base.Tables.Add(this.tableLicense = new LicenseDataTable());
            base.Tables.Add(this.tableMatrix = new MatrixDataTable());
            base.Tables.Add(this.tableMediaDatabases = new MediaDatabasesDataTable());
            base.Tables.Add(this.tableNotificationProfiles = new NotificationProfilesDataTable());
            base.Tables.Add(this.tableNotificationSettings = new NotificationSettingsDataTable());
            base.Tables.Add(this.tableNotificationTypes = new NotificationTypesDataTable());
            base.Tables.Add(this.tablePatrollingProfiles = new PatrollingProfilesDataTable());
            base.Tables.Add(this.tableRecorderGroups = new RecorderGroupsDataTable());
            base.Tables.Add(this.tableRecorderPluginDevice = new RecorderPluginDeviceDataTable());
            base.Tables.Add(this.tableRecorderPluginRecorder = new RecorderPluginRecorderDataTable());
            base.Tables.Add(this.tableRecorderPlugins = new RecorderPluginsDataTable());
            base.Tables.Add(this.tableRecorders = new RecordersDataTable());
            base.Tables.Add(this.tableRecordingServerService = new RecordingServerServiceDataTable());
            base.Tables.Add(this.tableRecordingServerServiceConfigurable = new RecordingServerServiceConfigurableDataTable());
            base.Tables.Add(this.tableRecordingServerServiceRecorder = new RecordingServerServiceRecorderDataTable());
            base.Tables.Add(this.tableRecordingStorageDevice = new RecordingStorageDeviceDataTable());
            base.Tables.Add(this.tableRegisteredDeviceTypes = new RegisteredDeviceTypesDataTable());
            base.Tables.Add(this.tableRegisteredServers = new RegisteredServersDataTable());
            base.Tables.Add(this.tableRuleGroups = new RuleGroupsDataTable());
            base.Tables.Add(this.tableRuleVariables = new RuleVariablesDataTable());
            base.Tables.Add(this.tableRules = new RulesDataTable());
            base.Tables.Add(this.tableServerGroup = new ServerGroupDataTable());
            base.Tables.Add(this.tableServerGroupMembership = new ServerGroupMembershipDataTable());
            base.Tables.Add(this.tableSystemSettings = new SystemSettingsDataTable());
            base.Tables.Add(this.tableTimeProfile = new TimeProfileDataTable());
            base.Tables.Add(this.tableViewGroupData = new ViewGroupDataDataTable());
            base.Tables.Add(this.tableViewGroups = new ViewGroupsDataTable());
            base.Tables.Add(this.tableExternalPlugins = new ExternalPluginsDataTable());
            base.Tables.Add(this.tableRuleActions = new RuleActionsDataTable());
            base.Tables.Add(this.tableRuleActionLocation = new RuleActionLocationDataTable());
            base.Tables.Add(this.tableRecordingStorage = new RecordingStorageDataTable());
            base.Tables.Add(this.tableArchiveStorage = new ArchiveStorageDataTable());
            base.Tables.Add(this.tableTimeProfiles = new TimeProfilesDataTable());
            base.Tables.Add(this.tableAlertTypeGroupMembers = new AlertTypeGroupMembersDataTable());
            base.Tables.Add(this.tableEventTypeGroupMembers = new EventTypeGroupMembersDataTable());
            base.Tables.Add(this.tableEventTypeGroups = new EventTypeGroupsDataTable());
            base.Tables.Add(this.tableHardwareGroupMembers = new HardwareGroupMembersDataTable());
            base.Tables.Add(this.tableHardwareGroups = new HardwareGroupsDataTable());
            base.Tables.Add(this.tableNotificationProfileGroupMembers = new NotificationProfileGroupMembersDataTable());
            base.Tables.Add(this.tableNotificationProfileGroups = new NotificationProfileGroupsDataTable());
            base.Tables.Add(this.tablePatrollingProfileGroupMembers = new PatrollingProfileGroupMembersDataTable());
            base.Tables.Add(this.tablePatrollingProfileGroups = new PatrollingProfileGroupsDataTable());
            base.Tables.Add(this.tableRecorderGroupMembers = new RecorderGroupMembersDataTable());
            base.Tables.Add(this.tableRuleGroupMembers = new RuleGroupMembersDataTable());
            base.Tables.Add(this.tableTimeProfileGroupMembers = new TimeProfileGroupMembersDataTable());
            base.Tables.Add(this.tableTimeProfileGroups = new TimeProfileGroupsDataTable());
            base.Tables.Add(this.tableDeviceTrackEvidenceLock = new DeviceTrackEvidenceLockDataTable());
            base.Tables.Add(this.tableDeviceTrackInfo = new DeviceTrackInfoDataTable());
            base.Tables.Add(this.tableDeviceTrack = new DeviceTrackDataTable());
            base.Tables.Add(this.tableDeviceTrackDefinition = new DeviceTrackDefinitionDataTable());
            base.Tables.Add(this.tableDeviceRestrictedMedia = new DeviceRestrictedMediaDataTable());
            base.Tables.Add(this.tableDriverNumbers = new DriverNumbersDataTable());
            base.Tables.Add(this.tableRecorderInfo = new RecorderInfoDataTable());
            base.Tables.Add(this.tableFailoverInfo = new FailoverInfoDataTable());
            base.Tables.Add(this.tableDRARIVELObject = new DRARIVELObjectDataTable());
            base.Tables.Add(this.tableAudioMessage = new AudioMessageDataTable());
        }

        public AlertTypeGroupsDataTable AlertTypeGroups {
            get { return this.tableAlertTypeGroups; }
        }

        public AlertTypesDataTable AlertTypes {
            get { return this.tableAlertTypes; }
        }

        public ArchiveDatabasesDataTable ArchiveDatabases {
            get { return this.tableArchiveDatabases; }
        }

        public ClientProfileDataTable ClientProfile {
            get { return this.tableClientProfile; }
        }

        public ClientProfileRoleRelationDataTable ClientProfileRoleRelation {
            get { return this.tableClientProfileRoleRelation; }
        }

        public CompressorsDataTable Compressors {
            get { return this.tableCompressors; }
        }

        public CustomSettingsDataTable CustomSettings {
            get { return this.tableCustomSettings; }
        }

        public DeviceDataDistributionDataTable DeviceDataDistribution {
            get { return this.tableDeviceDataDistribution; }
        }

        public DeviceGroupMembersDataTable DeviceGroupMembers {
            get { return this.tableDeviceGroupMembers; }
        }

        public DeviceGroupsDataTable DeviceGroups {
            get { return this.tableDeviceGroups; }
        }

        public DeviceLinksDataTable DeviceLinks {
            get { return this.tableDeviceLinks; }
        }

        public DevicePrivacyMaskDataTable DevicePrivacyMask {
            get { return this.tableDevicePrivacyMask; }
        }

        public DevicesDataTable Devices {
            get { return this.tableDevices; }
        }

        public EnterpriseServersDataTable EnterpriseServers {
            get { return this.tableEnterpriseServers; }
        }

        public EventTypesDataTable EventTypes {
            get { return this.tableEventTypes; }
        }

        public HardwareDataTable Hardware {
            get { return this.tableHardware; }
        }

        public HardwareBlockDataTable HardwareBlock {
            get { return this.tableHardwareBlock; }
        }

        public HardwareDefinitionDataTable HardwareDefinition {
            get { return this.tableHardwareDefinition; }
        }

        public HardwareDriverRecorderDataTable HardwareDriverRecorder {
            get { return this.tableHardwareDriverRecorder; }
        }

        public HostedHardwareDataTable HostedHardware {
            get { return this.tableHostedHardware; }
        }

        public HostingServerDataTable HostingServer {
            get { return this.tableHostingServer; }
        }

        public LicenseDataTable License {
            get { return this.tableLicense; }
        }

        public MatrixDataTable Matrix {
            get { return this.tableMatrix; }
        }

        public MediaDatabasesDataTable MediaDatabases {
            get { return this.tableMediaDatabases; }
        }

        public NotificationProfilesDataTable NotificationProfiles {
            get { return this.tableNotificationProfiles; }
        }

        public NotificationSettingsDataTable NotificationSettings {
            get { return this.tableNotificationSettings; }
        }

        public NotificationTypesDataTable NotificationTypes {
            get { return this.tableNotificationTypes; }
        }

        public PatrollingProfilesDataTable PatrollingProfiles {
            get { return this.tablePatrollingProfiles; }
        }

        public RecorderGroupsDataTable RecorderGroups {
            get { return this.tableRecorderGroups; }
        }

        public RecorderPluginDeviceDataTable RecorderPluginDevice {
            get { return this.tableRecorderPluginDevice; }
        }

        public RecorderPluginRecorderDataTable RecorderPluginRecorder {
            get { return this.tableRecorderPluginRecorder; }
        }

        public RecorderPluginsDataTable RecorderPlugins {
            get { return this.tableRecorderPlugins; }
        }

        public RecordersDataTable Recorders {
            get { return this.tableRecorders; }
        }

        public RecordingServerServiceDataTable RecordingServerService {
            get { return this.tableRecordingServerService; }
        }

        public RecordingServerServiceConfigurableDataTable RecordingServerServiceConfigurable {
            get { return this.tableRecordingServerServiceConfigurable; }
        }

        public RecordingServerServiceRecorderDataTable RecordingServerServiceRecorder {
            get { return this.tableRecordingServerServiceRecorder; }
        }

        public RecordingStorageDeviceDataTable RecordingStorageDevice {
            get { return this.tableRecordingStorageDevice; }
        }

        public RegisteredDeviceTypesDataTable RegisteredDeviceTypes {
            get { return this.tableRegisteredDeviceTypes; }
        }

        public RegisteredServersDataTable RegisteredServers {
            get { return this.tableRegisteredServers; }
        }

        public RuleGroupsDataTable RuleGroups {
            get { return this.tableRuleGroups; }
        }

        public RuleVariablesDataTable RuleVariables {
            get { return this.tableRuleVariables; }
        }

        public RulesDataTable Rules {
            get { return this.tableRules; }
        }

        public ServerGroupDataTable ServerGroup {
            get { return this.tableServerGroup; }
        }

        public ServerGroupMembershipDataTable ServerGroupMembership {
            get { return this.tableServerGroupMembership; }
        }

        public SystemSettingsDataTable SystemSettings {
            get { return this.tableSystemSettings; }
        }

        public TimeProfileDataTable TimeProfile {
            get { return this.tableTimeProfile; }
        }

        public ViewGroupDataDataTable ViewGroupData {
            get { return this.tableViewGroupData; }
        }

        public ViewGroupsDataTable ViewGroups {
            get { return this.tableViewGroups; }
        }

        public ExternalPluginsDataTable ExternalPlugins {
            get { return this.tableExternalPlugins; }
        }

        public RuleActionsDataTable RuleActions {
            get { return this.tableRuleActions; }
        }

        public RuleActionLocationDataTable RuleActionLocation {
            get { return this.tableRuleActionLocation; }
        }

        public RecordingStorageDataTable RecordingStorage {
            get { return this.tableRecordingStorage; }
        }

        public ArchiveStorageDataTable ArchiveStorage {
            get { return this.tableArchiveStorage; }
        }

        public TimeProfilesDataTable TimeProfiles {
            get { return this.tableTimeProfiles; }
        }

        public AlertTypeGroupMembersDataTable AlertTypeGroupMembers {
            get { return this.tableAlertTypeGroupMembers; }
        }

        public EventTypeGroupMembersDataTable EventTypeGroupMembers {
            get { return this.tableEventTypeGroupMembers; }
        }

        public EventTypeGroupsDataTable EventTypeGroups {
            get { return this.tableEventTypeGroups; }
        }

        public HardwareGroupMembersDataTable HardwareGroupMembers {
            get { return this.tableHardwareGroupMembers; }
        }

        public HardwareGroupsDataTable HardwareGroups {
            get { return this.tableHardwareGroups; }
        }

        public NotificationProfileGroupMembersDataTable NotificationProfileGroupMembers {
            get { return this.tableNotificationProfileGroupMembers; }
        }

        public NotificationProfileGroupsDataTable NotificationProfileGroups {
            get { return this.tableNotificationProfileGroups; }
        }

        public PatrollingProfileGroupMembersDataTable PatrollingProfileGroupMembers {
            get { return this.tablePatrollingProfileGroupMembers; }
        }

        public PatrollingProfileGroupsDataTable PatrollingProfileGroups {
            get { return this.tablePatrollingProfileGroups; }
        }

        public RecorderGroupMembersDataTable RecorderGroupMembers {
            get { return this.tableRecorderGroupMembers; }
        }

        public RuleGroupMembersDataTable RuleGroupMembers {
            get { return this.tableRuleGroupMembers; }
        }

        public TimeProfileGroupMembersDataTable TimeProfileGroupMembers {
            get { return this.tableTimeProfileGroupMembers; }
        }

        public TimeProfileGroupsDataTable TimeProfileGroups {
            get { return this.tableTimeProfileGroups; }
        }

        public DeviceTrackEvidenceLockDataTable DeviceTrackEvidenceLock {
            get { return this.tableDeviceTrackEvidenceLock; }
        }

        public DeviceTrackInfoDataTable DeviceTrackInfo {
            get { return this.tableDeviceTrackInfo; }
        }

        public DeviceTrackDataTable DeviceTrack {
            get { return this.tableDeviceTrack; }
        }

        public DeviceTrackDefinitionDataTable DeviceTrackDefinition {
            get { return this.tableDeviceTrackDefinition; }
        }

        public DeviceRestrictedMediaDataTable DeviceRestrictedMedia {
            get { return this.tableDeviceRestrictedMedia; }
        }

        public DriverNumbersDataTable DriverNumbers {
            get { return this.tableDriverNumbers; }
        }

        public RecorderInfoDataTable RecorderInfo {
            get { return this.tableRecorderInfo; }
        }

        public FailoverInfoDataTable FailoverInfo {
            get { return this.tableFailoverInfo; }
        }

        public DRARIVELObjectDataTable DRARIVELObject {
            get { return this.tableDRARIVELObject; }
        }

        public AudioMessageDataTable AudioMessage {
            get { return this.tableAudioMessage; }
        }

        /// <summary>The changed rows, as a data set of this type (null when nothing changed).</summary>
        public new ConfigurationDataSet GetChanges() {
            return (ConfigurationDataSet)base.GetChanges();
        }

        /// <summary>The rows in the given states, as a data set of this type (null when there are none).</summary>
        public new ConfigurationDataSet GetChanges(DataRowState rowStates) {
            return (ConfigurationDataSet)base.GetChanges(rowStates);
        }

        public override DataSet Clone() {
            ConfigurationDataSet clone = (ConfigurationDataSet)base.Clone();
            clone.BindTables();
            return clone;
        }

        private void BindTables() {
            this.tableAlertTypeGroups = (AlertTypeGroupsDataTable)base.Tables["AlertTypeGroups"];
            this.tableAlertTypes = (AlertTypesDataTable)base.Tables["AlertTypes"];
            this.tableArchiveDatabases = (ArchiveDatabasesDataTable)base.Tables["ArchiveDatabases"];
            this.tableClientProfile = (ClientProfileDataTable)base.Tables["ClientProfile"];
            this.tableClientProfileRoleRelation = (ClientProfileRoleRelationDataTable)base.Tables["ClientProfileRoleRelation"];
            this.tableCompressors = (CompressorsDataTable)base.Tables["Compressors"];
            this.tableCustomSettings = (CustomSettingsDataTable)base.Tables["CustomSettings"];
            this.tableDeviceDataDistribution = (DeviceDataDistributionDataTable)base.Tables["DeviceDataDistribution"];
            this.tableDeviceGroupMembers = (DeviceGroupMembersDataTable)base.Tables["DeviceGroupMembers"];
            this.tableDeviceGroups = (DeviceGroupsDataTable)base.Tables["DeviceGroups"];
            this.tableDeviceLinks = (DeviceLinksDataTable)base.Tables["DeviceLinks"];
            this.tableDevicePrivacyMask = (DevicePrivacyMaskDataTable)base.Tables["DevicePrivacyMask"];
            this.tableDevices = (DevicesDataTable)base.Tables["Devices"];
            this.tableEnterpriseServers = (EnterpriseServersDataTable)base.Tables["EnterpriseServers"];
            this.tableEventTypes = (EventTypesDataTable)base.Tables["EventTypes"];
            this.tableHardware = (HardwareDataTable)base.Tables["Hardware"];
            this.tableHardwareBlock = (HardwareBlockDataTable)base.Tables["HardwareBlock"];
            this.tableHardwareDefinition = (HardwareDefinitionDataTable)base.Tables["HardwareDefinition"];
            this.tableHardwareDriverRecorder = (HardwareDriverRecorderDataTable)base.Tables["HardwareDriverRecorder"];
            this.tableHostedHardware = (HostedHardwareDataTable)base.Tables["HostedHardware"];
            this.tableHostingServer = (HostingServerDataTable)base.Tables["HostingServer"];
            this.tableLicense = (LicenseDataTable)base.Tables["License"];
            this.tableMatrix = (MatrixDataTable)base.Tables["Matrix"];
            this.tableMediaDatabases = (MediaDatabasesDataTable)base.Tables["MediaDatabases"];
            this.tableNotificationProfiles = (NotificationProfilesDataTable)base.Tables["NotificationProfiles"];
            this.tableNotificationSettings = (NotificationSettingsDataTable)base.Tables["NotificationSettings"];
            this.tableNotificationTypes = (NotificationTypesDataTable)base.Tables["NotificationTypes"];
            this.tablePatrollingProfiles = (PatrollingProfilesDataTable)base.Tables["PatrollingProfiles"];
            this.tableRecorderGroups = (RecorderGroupsDataTable)base.Tables["RecorderGroups"];
            this.tableRecorderPluginDevice = (RecorderPluginDeviceDataTable)base.Tables["RecorderPluginDevice"];
            this.tableRecorderPluginRecorder = (RecorderPluginRecorderDataTable)base.Tables["RecorderPluginRecorder"];
            this.tableRecorderPlugins = (RecorderPluginsDataTable)base.Tables["RecorderPlugins"];
            this.tableRecorders = (RecordersDataTable)base.Tables["Recorders"];
            this.tableRecordingServerService = (RecordingServerServiceDataTable)base.Tables["RecordingServerService"];
            this.tableRecordingServerServiceConfigurable = (RecordingServerServiceConfigurableDataTable)base.Tables["RecordingServerServiceConfigurable"];
            this.tableRecordingServerServiceRecorder = (RecordingServerServiceRecorderDataTable)base.Tables["RecordingServerServiceRecorder"];
            this.tableRecordingStorageDevice = (RecordingStorageDeviceDataTable)base.Tables["RecordingStorageDevice"];
            this.tableRegisteredDeviceTypes = (RegisteredDeviceTypesDataTable)base.Tables["RegisteredDeviceTypes"];
            this.tableRegisteredServers = (RegisteredServersDataTable)base.Tables["RegisteredServers"];
            this.tableRuleGroups = (RuleGroupsDataTable)base.Tables["RuleGroups"];
            this.tableRuleVariables = (RuleVariablesDataTable)base.Tables["RuleVariables"];
            this.tableRules = (RulesDataTable)base.Tables["Rules"];
            this.tableServerGroup = (ServerGroupDataTable)base.Tables["ServerGroup"];
            this.tableServerGroupMembership = (ServerGroupMembershipDataTable)base.Tables["ServerGroupMembership"];
            this.tableSystemSettings = (SystemSettingsDataTable)base.Tables["SystemSettings"];
            this.tableTimeProfile = (TimeProfileDataTable)base.Tables["TimeProfile"];
            this.tableViewGroupData = (ViewGroupDataDataTable)base.Tables["ViewGroupData"];
            this.tableViewGroups = (ViewGroupsDataTable)base.Tables["ViewGroups"];
            this.tableExternalPlugins = (ExternalPluginsDataTable)base.Tables["ExternalPlugins"];
            this.tableRuleActions = (RuleActionsDataTable)base.Tables["RuleActions"];
            this.tableRuleActionLocation = (RuleActionLocationDataTable)base.Tables["RuleActionLocation"];
            this.tableRecordingStorage = (RecordingStorageDataTable)base.Tables["RecordingStorage"];
            this.tableArchiveStorage = (ArchiveStorageDataTable)base.Tables["ArchiveStorage"];
            this.tableTimeProfiles = (TimeProfilesDataTable)base.Tables["TimeProfiles"];
            this.tableAlertTypeGroupMembers = (AlertTypeGroupMembersDataTable)base.Tables["AlertTypeGroupMembers"];
            this.tableEventTypeGroupMembers = (EventTypeGroupMembersDataTable)base.Tables["EventTypeGroupMembers"];
            this.tableEventTypeGroups = (EventTypeGroupsDataTable)base.Tables["EventTypeGroups"];
            this.tableHardwareGroupMembers = (HardwareGroupMembersDataTable)base.Tables["HardwareGroupMembers"];
            this.tableHardwareGroups = (HardwareGroupsDataTable)base.Tables["HardwareGroups"];
            this.tableNotificationProfileGroupMembers = (NotificationProfileGroupMembersDataTable)base.Tables["NotificationProfileGroupMembers"];
            this.tableNotificationProfileGroups = (NotificationProfileGroupsDataTable)base.Tables["NotificationProfileGroups"];
            this.tablePatrollingProfileGroupMembers = (PatrollingProfileGroupMembersDataTable)base.Tables["PatrollingProfileGroupMembers"];
            this.tablePatrollingProfileGroups = (PatrollingProfileGroupsDataTable)base.Tables["PatrollingProfileGroups"];
            this.tableRecorderGroupMembers = (RecorderGroupMembersDataTable)base.Tables["RecorderGroupMembers"];
            this.tableRuleGroupMembers = (RuleGroupMembersDataTable)base.Tables["RuleGroupMembers"];
            this.tableTimeProfileGroupMembers = (TimeProfileGroupMembersDataTable)base.Tables["TimeProfileGroupMembers"];
            this.tableTimeProfileGroups = (TimeProfileGroupsDataTable)base.Tables["TimeProfileGroups"];
            this.tableDeviceTrackEvidenceLock = (DeviceTrackEvidenceLockDataTable)base.Tables["DeviceTrackEvidenceLock"];
            this.tableDeviceTrackInfo = (DeviceTrackInfoDataTable)base.Tables["DeviceTrackInfo"];
            this.tableDeviceTrack = (DeviceTrackDataTable)base.Tables["DeviceTrack"];
            this.tableDeviceTrackDefinition = (DeviceTrackDefinitionDataTable)base.Tables["DeviceTrackDefinition"];
            this.tableDeviceRestrictedMedia = (DeviceRestrictedMediaDataTable)base.Tables["DeviceRestrictedMedia"];
            this.tableDriverNumbers = (DriverNumbersDataTable)base.Tables["DriverNumbers"];
            this.tableRecorderInfo = (RecorderInfoDataTable)base.Tables["RecorderInfo"];
            this.tableFailoverInfo = (FailoverInfoDataTable)base.Tables["FailoverInfo"];
            this.tableDRARIVELObject = (DRARIVELObjectDataTable)base.Tables["DRARIVELObject"];
            this.tableAudioMessage = (AudioMessageDataTable)base.Tables["AudioMessage"];
        }
        /// <summary>
        /// An instance that is only read, for the tables' column names.
        /// </summary>
        public static readonly ConfigurationDataSet ReadOnlyInstance = new ConfigurationDataSet();


        public partial class AlertTypeGroupsDataTable : TypedTableBase<AlertTypeGroupsRow> {
            public AlertTypeGroupsDataTable() {
                this.TableName = "AlertTypeGroups";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDAlertTypeGroup", typeof(string));
                this.Columns.Add("IDParentAlertTypeGroup", typeof(string));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("Description", typeof(string));
                this.Columns.Add("BuiltIn", typeof(bool));
                this.Columns.Add("AutoInsertNew", typeof(bool));
                this.Columns.Add("IsUserControlled", typeof(bool));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDAlertTypeGroup"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDAlertTypeGroupColumn {
                get { return this.Columns["IDAlertTypeGroup"]; }
            }

            public DataColumn IDParentAlertTypeGroupColumn {
                get { return this.Columns["IDParentAlertTypeGroup"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn DescriptionColumn {
                get { return this.Columns["Description"]; }
            }

            public DataColumn BuiltInColumn {
                get { return this.Columns["BuiltIn"]; }
            }

            public DataColumn AutoInsertNewColumn {
                get { return this.Columns["AutoInsertNew"]; }
            }

            public DataColumn IsUserControlledColumn {
                get { return this.Columns["IsUserControlled"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public AlertTypeGroupsRow this[int index] {
                get { return (AlertTypeGroupsRow)this.Rows[index]; }
            }

            public AlertTypeGroupsRow NewAlertTypeGroupsRow() {
                return (AlertTypeGroupsRow)this.NewRow();
            }

            public void AddAlertTypeGroupsRow(AlertTypeGroupsRow row) {
                this.Rows.Add(row);
            }

            public AlertTypeGroupsRow AddAlertTypeGroupsRow(DateTime LastModified, string IDAlertTypeGroup, string IDParentAlertTypeGroup, string Name, string Description, bool BuiltIn, bool AutoInsertNew, bool IsUserControlled) {
                AlertTypeGroupsRow row = this.NewAlertTypeGroupsRow();
                row.ItemArray = new object[] { LastModified, IDAlertTypeGroup, IDParentAlertTypeGroup, Name, Description, BuiltIn, AutoInsertNew, IsUserControlled };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveAlertTypeGroupsRow(AlertTypeGroupsRow row) {
                this.Rows.Remove(row);
            }

            public AlertTypeGroupsRow FindByIDAlertTypeGroup(string IDAlertTypeGroup) {
                return (AlertTypeGroupsRow)this.Rows.Find(IDAlertTypeGroup);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new AlertTypeGroupsRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(AlertTypeGroupsRow);
            }
        }

        public partial class AlertTypeGroupsRow : DataRow {
            internal AlertTypeGroupsRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDAlertTypeGroup {
                get { return this.IsNull("IDAlertTypeGroup") ? null : (string)this["IDAlertTypeGroup"]; }
                set { this["IDAlertTypeGroup"] = value; }
            }

            public string IDParentAlertTypeGroup {
                get { return this.IsNull("IDParentAlertTypeGroup") ? null : (string)this["IDParentAlertTypeGroup"]; }
                set { this["IDParentAlertTypeGroup"] = value; }
            }

            public bool IsIDParentAlertTypeGroupNull() {
                return this.IsNull("IDParentAlertTypeGroup");
            }

            public void SetIDParentAlertTypeGroupNull() {
                this["IDParentAlertTypeGroup"] = Convert.DBNull;
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string Description {
                get { return this.IsNull("Description") ? null : (string)this["Description"]; }
                set { this["Description"] = value; }
            }

            public bool BuiltIn {
                get { return this.Field<bool>("BuiltIn"); }
                set { this["BuiltIn"] = value; }
            }

            public bool AutoInsertNew {
                get { return this.Field<bool>("AutoInsertNew"); }
                set { this["AutoInsertNew"] = value; }
            }

            public bool IsUserControlled {
                get { return this.Field<bool>("IsUserControlled"); }
                set { this["IsUserControlled"] = value; }
            }

        }

        public partial class AlertTypesDataTable : TypedTableBase<AlertTypesRow> {
            public AlertTypesDataTable() {
                this.TableName = "AlertTypes";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDAlertType", typeof(string));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("Description", typeof(string));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDAlertType"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDAlertTypeColumn {
                get { return this.Columns["IDAlertType"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn DescriptionColumn {
                get { return this.Columns["Description"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public AlertTypesRow this[int index] {
                get { return (AlertTypesRow)this.Rows[index]; }
            }

            public AlertTypesRow NewAlertTypesRow() {
                return (AlertTypesRow)this.NewRow();
            }

            public void AddAlertTypesRow(AlertTypesRow row) {
                this.Rows.Add(row);
            }

            public AlertTypesRow AddAlertTypesRow(DateTime LastModified, string IDAlertType, string Name, string Description) {
                AlertTypesRow row = this.NewAlertTypesRow();
                row.ItemArray = new object[] { LastModified, IDAlertType, Name, Description };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveAlertTypesRow(AlertTypesRow row) {
                this.Rows.Remove(row);
            }

            public AlertTypesRow FindByIDAlertType(string IDAlertType) {
                return (AlertTypesRow)this.Rows.Find(IDAlertType);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new AlertTypesRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(AlertTypesRow);
            }
        }

        public partial class AlertTypesRow : DataRow {
            internal AlertTypesRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDAlertType {
                get { return this.IsNull("IDAlertType") ? null : (string)this["IDAlertType"]; }
                set { this["IDAlertType"] = value; }
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string Description {
                get { return this.IsNull("Description") ? null : (string)this["Description"]; }
                set { this["Description"] = value; }
            }

        }

        public partial class ArchiveDatabasesDataTable : TypedTableBase<ArchiveDatabasesRow> {
            public ArchiveDatabasesDataTable() {
                this.TableName = "ArchiveDatabases";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDArchiveDatabase", typeof(string));
                this.Columns.Add("IDRecorder", typeof(string));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("Description", typeof(string));
                this.Columns.Add("Definition", typeof(string));
                this.Columns.Add("IsDefault", typeof(bool));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDArchiveDatabase"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDArchiveDatabaseColumn {
                get { return this.Columns["IDArchiveDatabase"]; }
            }

            public DataColumn IDRecorderColumn {
                get { return this.Columns["IDRecorder"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn DescriptionColumn {
                get { return this.Columns["Description"]; }
            }

            public DataColumn DefinitionColumn {
                get { return this.Columns["Definition"]; }
            }

            public DataColumn IsDefaultColumn {
                get { return this.Columns["IsDefault"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public ArchiveDatabasesRow this[int index] {
                get { return (ArchiveDatabasesRow)this.Rows[index]; }
            }

            public ArchiveDatabasesRow NewArchiveDatabasesRow() {
                return (ArchiveDatabasesRow)this.NewRow();
            }

            public void AddArchiveDatabasesRow(ArchiveDatabasesRow row) {
                this.Rows.Add(row);
            }

            public ArchiveDatabasesRow AddArchiveDatabasesRow(DateTime LastModified, string IDArchiveDatabase, string IDRecorder, string Name, string Description, string Definition, bool IsDefault) {
                ArchiveDatabasesRow row = this.NewArchiveDatabasesRow();
                row.ItemArray = new object[] { LastModified, IDArchiveDatabase, IDRecorder, Name, Description, Definition, IsDefault };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveArchiveDatabasesRow(ArchiveDatabasesRow row) {
                this.Rows.Remove(row);
            }

            public ArchiveDatabasesRow FindByIDArchiveDatabase(string IDArchiveDatabase) {
                return (ArchiveDatabasesRow)this.Rows.Find(IDArchiveDatabase);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new ArchiveDatabasesRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(ArchiveDatabasesRow);
            }
        }

        public partial class ArchiveDatabasesRow : DataRow {
            internal ArchiveDatabasesRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDArchiveDatabase {
                get { return this.IsNull("IDArchiveDatabase") ? null : (string)this["IDArchiveDatabase"]; }
                set { this["IDArchiveDatabase"] = value; }
            }

            public string IDRecorder {
                get { return this.IsNull("IDRecorder") ? null : (string)this["IDRecorder"]; }
                set { this["IDRecorder"] = value; }
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string Description {
                get { return this.IsNull("Description") ? null : (string)this["Description"]; }
                set { this["Description"] = value; }
            }

            public string Definition {
                get { return this.IsNull("Definition") ? null : (string)this["Definition"]; }
                set { this["Definition"] = value; }
            }

            public bool IsDefault {
                get { return this.Field<bool>("IsDefault"); }
                set { this["IsDefault"] = value; }
            }

        }

        public partial class ClientProfileDataTable : TypedTableBase<ClientProfileRow> {
            public ClientProfileDataTable() {
                this.TableName = "ClientProfile";
                this.Columns.Add("IDClientProfile", typeof(string));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("Description", typeof(string));
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("Priority", typeof(int));
                this.Columns.Add("SettingsLastModified", typeof(DateTime));
                this.Columns.Add("Settings", typeof(string));
                this.Columns.Add("DefaultProfile", typeof(bool));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDClientProfile"] };
            }

            public DataColumn IDClientProfileColumn {
                get { return this.Columns["IDClientProfile"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn DescriptionColumn {
                get { return this.Columns["Description"]; }
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn PriorityColumn {
                get { return this.Columns["Priority"]; }
            }

            public DataColumn SettingsLastModifiedColumn {
                get { return this.Columns["SettingsLastModified"]; }
            }

            public DataColumn SettingsColumn {
                get { return this.Columns["Settings"]; }
            }

            public DataColumn DefaultProfileColumn {
                get { return this.Columns["DefaultProfile"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public ClientProfileRow this[int index] {
                get { return (ClientProfileRow)this.Rows[index]; }
            }

            public ClientProfileRow NewClientProfileRow() {
                return (ClientProfileRow)this.NewRow();
            }

            public void AddClientProfileRow(ClientProfileRow row) {
                this.Rows.Add(row);
            }

            public ClientProfileRow AddClientProfileRow(string IDClientProfile, string Name, string Description, DateTime LastModified, int Priority, DateTime SettingsLastModified, string Settings, bool DefaultProfile) {
                ClientProfileRow row = this.NewClientProfileRow();
                row.ItemArray = new object[] { IDClientProfile, Name, Description, LastModified, Priority, SettingsLastModified, Settings, DefaultProfile };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveClientProfileRow(ClientProfileRow row) {
                this.Rows.Remove(row);
            }

            public ClientProfileRow FindByIDClientProfile(string IDClientProfile) {
                return (ClientProfileRow)this.Rows.Find(IDClientProfile);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new ClientProfileRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(ClientProfileRow);
            }
        }

        public partial class ClientProfileRow : DataRow {
            internal ClientProfileRow(DataRowBuilder rb) : base(rb) {
            }

            public string IDClientProfile {
                get { return this.IsNull("IDClientProfile") ? null : (string)this["IDClientProfile"]; }
                set { this["IDClientProfile"] = value; }
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string Description {
                get { return this.IsNull("Description") ? null : (string)this["Description"]; }
                set { this["Description"] = value; }
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public int Priority {
                get { return this.Field<int>("Priority"); }
                set { this["Priority"] = value; }
            }

            public DateTime SettingsLastModified {
                get { return this.Field<DateTime>("SettingsLastModified"); }
                set { this["SettingsLastModified"] = value; }
            }

            public string Settings {
                get { return this.IsNull("Settings") ? null : (string)this["Settings"]; }
                set { this["Settings"] = value; }
            }

            public bool DefaultProfile {
                get { return this.Field<bool>("DefaultProfile"); }
                set { this["DefaultProfile"] = value; }
            }

        }

        public partial class ClientProfileRoleRelationDataTable : TypedTableBase<ClientProfileRoleRelationRow> {
            public ClientProfileRoleRelationDataTable() {
                this.TableName = "ClientProfileRoleRelation";
                this.Columns.Add("IDClientProfile", typeof(string));
                this.Columns.Add("IDRole", typeof(string));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDClientProfile"], this.Columns["IDRole"] };
            }

            public DataColumn IDClientProfileColumn {
                get { return this.Columns["IDClientProfile"]; }
            }

            public DataColumn IDRoleColumn {
                get { return this.Columns["IDRole"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public ClientProfileRoleRelationRow this[int index] {
                get { return (ClientProfileRoleRelationRow)this.Rows[index]; }
            }

            public ClientProfileRoleRelationRow NewClientProfileRoleRelationRow() {
                return (ClientProfileRoleRelationRow)this.NewRow();
            }

            public void AddClientProfileRoleRelationRow(ClientProfileRoleRelationRow row) {
                this.Rows.Add(row);
            }

            public ClientProfileRoleRelationRow AddClientProfileRoleRelationRow(string IDClientProfile, string IDRole) {
                ClientProfileRoleRelationRow row = this.NewClientProfileRoleRelationRow();
                row.ItemArray = new object[] { IDClientProfile, IDRole };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveClientProfileRoleRelationRow(ClientProfileRoleRelationRow row) {
                this.Rows.Remove(row);
            }

            public ClientProfileRoleRelationRow FindByIDClientProfileIDRole(string IDClientProfile, string IDRole) {
                return (ClientProfileRoleRelationRow)this.Rows.Find(new object[] { IDClientProfile, IDRole });
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new ClientProfileRoleRelationRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(ClientProfileRoleRelationRow);
            }
        }

        public partial class ClientProfileRoleRelationRow : DataRow {
            internal ClientProfileRoleRelationRow(DataRowBuilder rb) : base(rb) {
            }

            public string IDClientProfile {
                get { return this.IsNull("IDClientProfile") ? null : (string)this["IDClientProfile"]; }
                set { this["IDClientProfile"] = value; }
            }

            public string IDRole {
                get { return this.IsNull("IDRole") ? null : (string)this["IDRole"]; }
                set { this["IDRole"] = value; }
            }

        }

        public partial class CompressorsDataTable : TypedTableBase<CompressorsRow> {
            public CompressorsDataTable() {
                this.TableName = "Compressors";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDCodec", typeof(string));
                this.Columns.Add("Handler", typeof(int));
                this.Columns.Add("Flags", typeof(int));
                this.Columns.Add("Quality", typeof(int));
                this.Columns.Add("KeyFrames", typeof(int));
                this.Columns.Add("DataRate", typeof(int));
                this.Columns.Add("ConfigData", typeof(byte[]));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDCodec"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDCodecColumn {
                get { return this.Columns["IDCodec"]; }
            }

            public DataColumn HandlerColumn {
                get { return this.Columns["Handler"]; }
            }

            public DataColumn FlagsColumn {
                get { return this.Columns["Flags"]; }
            }

            public DataColumn QualityColumn {
                get { return this.Columns["Quality"]; }
            }

            public DataColumn KeyFramesColumn {
                get { return this.Columns["KeyFrames"]; }
            }

            public DataColumn DataRateColumn {
                get { return this.Columns["DataRate"]; }
            }

            public DataColumn ConfigDataColumn {
                get { return this.Columns["ConfigData"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public CompressorsRow this[int index] {
                get { return (CompressorsRow)this.Rows[index]; }
            }

            public CompressorsRow NewCompressorsRow() {
                return (CompressorsRow)this.NewRow();
            }

            public void AddCompressorsRow(CompressorsRow row) {
                this.Rows.Add(row);
            }

            public CompressorsRow AddCompressorsRow(DateTime LastModified, string IDCodec, int Handler, int Flags, int Quality, int KeyFrames, int DataRate, byte[] ConfigData) {
                CompressorsRow row = this.NewCompressorsRow();
                row.ItemArray = new object[] { LastModified, IDCodec, Handler, Flags, Quality, KeyFrames, DataRate, ConfigData };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveCompressorsRow(CompressorsRow row) {
                this.Rows.Remove(row);
            }

            public CompressorsRow FindByIDCodec(string IDCodec) {
                return (CompressorsRow)this.Rows.Find(IDCodec);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new CompressorsRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(CompressorsRow);
            }
        }

        public partial class CompressorsRow : DataRow {
            internal CompressorsRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDCodec {
                get { return this.IsNull("IDCodec") ? null : (string)this["IDCodec"]; }
                set { this["IDCodec"] = value; }
            }

            public int Handler {
                get { return this.Field<int>("Handler"); }
                set { this["Handler"] = value; }
            }

            public int Flags {
                get { return this.Field<int>("Flags"); }
                set { this["Flags"] = value; }
            }

            public int Quality {
                get { return this.Field<int>("Quality"); }
                set { this["Quality"] = value; }
            }

            public int KeyFrames {
                get { return this.Field<int>("KeyFrames"); }
                set { this["KeyFrames"] = value; }
            }

            public int DataRate {
                get { return this.Field<int>("DataRate"); }
                set { this["DataRate"] = value; }
            }

            public byte[] ConfigData {
                get { return this.IsNull("ConfigData") ? null : (byte[])this["ConfigData"]; }
                set { this["ConfigData"] = value; }
            }

            public bool IsConfigDataNull() {
                return this.IsNull("ConfigData");
            }

            public void SetConfigDataNull() {
                this["ConfigData"] = Convert.DBNull;
            }

        }

        public partial class CustomSettingsDataTable : TypedTableBase<CustomSettingsRow> {
            public CustomSettingsDataTable() {
                this.TableName = "CustomSettings";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDCustomSetting", typeof(string));
                this.Columns.Add("OwnerSID", typeof(string));
                this.Columns.Add("DataVersion", typeof(int));
                this.Columns.Add("SettingDataXml", typeof(string));
                this.Columns.Add("ModifiedDate", typeof(DateTime));
                this.Columns.Add("ModifiedUser", typeof(string));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDCustomSetting"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDCustomSettingColumn {
                get { return this.Columns["IDCustomSetting"]; }
            }

            public DataColumn OwnerSIDColumn {
                get { return this.Columns["OwnerSID"]; }
            }

            public DataColumn DataVersionColumn {
                get { return this.Columns["DataVersion"]; }
            }

            public DataColumn SettingDataXmlColumn {
                get { return this.Columns["SettingDataXml"]; }
            }

            public DataColumn ModifiedDateColumn {
                get { return this.Columns["ModifiedDate"]; }
            }

            public DataColumn ModifiedUserColumn {
                get { return this.Columns["ModifiedUser"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public CustomSettingsRow this[int index] {
                get { return (CustomSettingsRow)this.Rows[index]; }
            }

            public CustomSettingsRow NewCustomSettingsRow() {
                return (CustomSettingsRow)this.NewRow();
            }

            public void AddCustomSettingsRow(CustomSettingsRow row) {
                this.Rows.Add(row);
            }

            public CustomSettingsRow AddCustomSettingsRow(DateTime LastModified, string IDCustomSetting, string OwnerSID, int DataVersion, string SettingDataXml, DateTime ModifiedDate, string ModifiedUser) {
                CustomSettingsRow row = this.NewCustomSettingsRow();
                row.ItemArray = new object[] { LastModified, IDCustomSetting, OwnerSID, DataVersion, SettingDataXml, ModifiedDate, ModifiedUser };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveCustomSettingsRow(CustomSettingsRow row) {
                this.Rows.Remove(row);
            }

            public CustomSettingsRow FindByIDCustomSetting(string IDCustomSetting) {
                return (CustomSettingsRow)this.Rows.Find(IDCustomSetting);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new CustomSettingsRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(CustomSettingsRow);
            }
        }

        public partial class CustomSettingsRow : DataRow {
            internal CustomSettingsRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDCustomSetting {
                get { return this.IsNull("IDCustomSetting") ? null : (string)this["IDCustomSetting"]; }
                set { this["IDCustomSetting"] = value; }
            }

            public string OwnerSID {
                get { return this.IsNull("OwnerSID") ? null : (string)this["OwnerSID"]; }
                set { this["OwnerSID"] = value; }
            }

            public int DataVersion {
                get { return this.Field<int>("DataVersion"); }
                set { this["DataVersion"] = value; }
            }

            public string SettingDataXml {
                get { return this.IsNull("SettingDataXml") ? null : (string)this["SettingDataXml"]; }
                set { this["SettingDataXml"] = value; }
            }

            public DateTime ModifiedDate {
                get { return this.Field<DateTime>("ModifiedDate"); }
                set { this["ModifiedDate"] = value; }
            }

            public string ModifiedUser {
                get { return this.IsNull("ModifiedUser") ? null : (string)this["ModifiedUser"]; }
                set { this["ModifiedUser"] = value; }
            }

        }

        public partial class DeviceDataDistributionDataTable : TypedTableBase<DeviceDataDistributionRow> {
            public DeviceDataDistributionDataTable() {
                this.TableName = "DeviceDataDistribution";
                this.Columns.Add("device_id", typeof(string));
                this.Columns.Add("recorder_id", typeof(string));
                this.Columns.Add("track_id", typeof(Guid));
            }

            public DataColumn device_idColumn {
                get { return this.Columns["device_id"]; }
            }

            public DataColumn recorder_idColumn {
                get { return this.Columns["recorder_id"]; }
            }

            public DataColumn track_idColumn {
                get { return this.Columns["track_id"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public DeviceDataDistributionRow this[int index] {
                get { return (DeviceDataDistributionRow)this.Rows[index]; }
            }

            public DeviceDataDistributionRow NewDeviceDataDistributionRow() {
                return (DeviceDataDistributionRow)this.NewRow();
            }

            public void AddDeviceDataDistributionRow(DeviceDataDistributionRow row) {
                this.Rows.Add(row);
            }

            public void RemoveDeviceDataDistributionRow(DeviceDataDistributionRow row) {
                this.Rows.Remove(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new DeviceDataDistributionRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(DeviceDataDistributionRow);
            }
        }

        public partial class DeviceDataDistributionRow : DataRow {
            internal DeviceDataDistributionRow(DataRowBuilder rb) : base(rb) {
            }

            public string device_id {
                get { return this.IsNull("device_id") ? null : (string)this["device_id"]; }
                set { this["device_id"] = value; }
            }

            public string recorder_id {
                get { return this.IsNull("recorder_id") ? null : (string)this["recorder_id"]; }
                set { this["recorder_id"] = value; }
            }

            public Guid track_id {
                get { return this.Field<Guid>("track_id"); }
                set { this["track_id"] = value; }
            }

        }

        public partial class DeviceGroupMembersDataTable : TypedTableBase<DeviceGroupMembersRow> {
            public DeviceGroupMembersDataTable() {
                this.TableName = "DeviceGroupMembers";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDDeviceGroup", typeof(string));
                this.Columns.Add("IDDevice", typeof(string));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDDeviceGroup"], this.Columns["IDDevice"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDDeviceGroupColumn {
                get { return this.Columns["IDDeviceGroup"]; }
            }

            public DataColumn IDDeviceColumn {
                get { return this.Columns["IDDevice"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public DeviceGroupMembersRow this[int index] {
                get { return (DeviceGroupMembersRow)this.Rows[index]; }
            }

            public DeviceGroupMembersRow NewDeviceGroupMembersRow() {
                return (DeviceGroupMembersRow)this.NewRow();
            }

            public void AddDeviceGroupMembersRow(DeviceGroupMembersRow row) {
                this.Rows.Add(row);
            }

            public DeviceGroupMembersRow AddDeviceGroupMembersRow(DateTime LastModified, string IDDeviceGroup, string IDDevice) {
                DeviceGroupMembersRow row = this.NewDeviceGroupMembersRow();
                row.ItemArray = new object[] { LastModified, IDDeviceGroup, IDDevice };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveDeviceGroupMembersRow(DeviceGroupMembersRow row) {
                this.Rows.Remove(row);
            }

            public DeviceGroupMembersRow FindByIDDeviceGroupIDDevice(string IDDeviceGroup, string IDDevice) {
                return (DeviceGroupMembersRow)this.Rows.Find(new object[] { IDDeviceGroup, IDDevice });
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new DeviceGroupMembersRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(DeviceGroupMembersRow);
            }
        }

        public partial class DeviceGroupMembersRow : DataRow {
            internal DeviceGroupMembersRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDDeviceGroup {
                get { return this.IsNull("IDDeviceGroup") ? null : (string)this["IDDeviceGroup"]; }
                set { this["IDDeviceGroup"] = value; }
            }

            public string GetIDDeviceGroup(DataRowVersion version = DataRowVersion.Default) {
                return (string)this["IDDeviceGroup", version];
            }

            public string IDDevice {
                get { return this.IsNull("IDDevice") ? null : (string)this["IDDevice"]; }
                set { this["IDDevice"] = value; }
            }

            public string GetIDDevice(DataRowVersion version = DataRowVersion.Default) {
                return (string)this["IDDevice", version];
            }

        }

        public partial class DeviceGroupsDataTable : TypedTableBase<DeviceGroupsRow> {
            public DeviceGroupsDataTable() {
                this.TableName = "DeviceGroups";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDDeviceGroup", typeof(string));
                this.Columns.Add("IDParentDeviceGroup", typeof(string));
                this.Columns.Add("DeviceType", typeof(string));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("Description", typeof(string));
                this.Columns.Add("BuiltIn", typeof(bool));
                this.Columns.Add("AutoInsertNew", typeof(bool));
                this.Columns.Add("IsUserControlled", typeof(bool));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDDeviceGroup"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDDeviceGroupColumn {
                get { return this.Columns["IDDeviceGroup"]; }
            }

            public DataColumn IDParentDeviceGroupColumn {
                get { return this.Columns["IDParentDeviceGroup"]; }
            }

            public DataColumn DeviceTypeColumn {
                get { return this.Columns["DeviceType"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn DescriptionColumn {
                get { return this.Columns["Description"]; }
            }

            public DataColumn BuiltInColumn {
                get { return this.Columns["BuiltIn"]; }
            }

            public DataColumn AutoInsertNewColumn {
                get { return this.Columns["AutoInsertNew"]; }
            }

            public DataColumn IsUserControlledColumn {
                get { return this.Columns["IsUserControlled"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public DeviceGroupsRow this[int index] {
                get { return (DeviceGroupsRow)this.Rows[index]; }
            }

            public DeviceGroupsRow NewDeviceGroupsRow() {
                return (DeviceGroupsRow)this.NewRow();
            }

            public void AddDeviceGroupsRow(DeviceGroupsRow row) {
                this.Rows.Add(row);
            }

            public DeviceGroupsRow AddDeviceGroupsRow(DateTime LastModified, string IDDeviceGroup, string IDParentDeviceGroup, string DeviceType, string Name, string Description, bool BuiltIn, bool AutoInsertNew, bool IsUserControlled) {
                DeviceGroupsRow row = this.NewDeviceGroupsRow();
                row.ItemArray = new object[] { LastModified, IDDeviceGroup, IDParentDeviceGroup, DeviceType, Name, Description, BuiltIn, AutoInsertNew, IsUserControlled };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveDeviceGroupsRow(DeviceGroupsRow row) {
                this.Rows.Remove(row);
            }

            public DeviceGroupsRow FindByIDDeviceGroup(string IDDeviceGroup) {
                return (DeviceGroupsRow)this.Rows.Find(IDDeviceGroup);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new DeviceGroupsRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(DeviceGroupsRow);
            }
        }

        public partial class DeviceGroupsRow : DataRow {
            internal DeviceGroupsRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDDeviceGroup {
                get { return this.IsNull("IDDeviceGroup") ? null : (string)this["IDDeviceGroup"]; }
                set { this["IDDeviceGroup"] = value; }
            }

            public string GetIDDeviceGroup(DataRowVersion version = DataRowVersion.Default) {
                return (string)this["IDDeviceGroup", version];
            }

            public string IDParentDeviceGroup {
                get { return this.IsNull("IDParentDeviceGroup") ? null : (string)this["IDParentDeviceGroup"]; }
                set { this["IDParentDeviceGroup"] = value; }
            }

            public bool IsIDParentDeviceGroupNull() {
                return this.IsNull("IDParentDeviceGroup");
            }

            public void SetIDParentDeviceGroupNull() {
                this["IDParentDeviceGroup"] = Convert.DBNull;
            }

            public string DeviceType {
                get { return this.IsNull("DeviceType") ? null : (string)this["DeviceType"]; }
                set { this["DeviceType"] = value; }
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string Description {
                get { return this.IsNull("Description") ? null : (string)this["Description"]; }
                set { this["Description"] = value; }
            }

            public bool BuiltIn {
                get { return this.Field<bool>("BuiltIn"); }
                set { this["BuiltIn"] = value; }
            }

            public bool AutoInsertNew {
                get { return this.Field<bool>("AutoInsertNew"); }
                set { this["AutoInsertNew"] = value; }
            }

            public bool IsUserControlled {
                get { return this.Field<bool>("IsUserControlled"); }
                set { this["IsUserControlled"] = value; }
            }

        }

        public partial class DeviceLinksDataTable : TypedTableBase<DeviceLinksRow> {
            public DeviceLinksDataTable() {
                this.TableName = "DeviceLinks";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDDevice", typeof(string));
                this.Columns.Add("IDDeviceLinked", typeof(string));
                this.Columns.Add("Priority", typeof(int));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDDevice"], this.Columns["IDDeviceLinked"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDDeviceColumn {
                get { return this.Columns["IDDevice"]; }
            }

            public DataColumn IDDeviceLinkedColumn {
                get { return this.Columns["IDDeviceLinked"]; }
            }

            public DataColumn PriorityColumn {
                get { return this.Columns["Priority"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public DeviceLinksRow this[int index] {
                get { return (DeviceLinksRow)this.Rows[index]; }
            }

            public DeviceLinksRow NewDeviceLinksRow() {
                return (DeviceLinksRow)this.NewRow();
            }

            public void AddDeviceLinksRow(DeviceLinksRow row) {
                this.Rows.Add(row);
            }

            public DeviceLinksRow AddDeviceLinksRow(DateTime LastModified, string IDDevice, string IDDeviceLinked, int Priority) {
                DeviceLinksRow row = this.NewDeviceLinksRow();
                row.ItemArray = new object[] { LastModified, IDDevice, IDDeviceLinked, Priority };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveDeviceLinksRow(DeviceLinksRow row) {
                this.Rows.Remove(row);
            }

            public DeviceLinksRow FindByIDDeviceIDDeviceLinked(string IDDevice, string IDDeviceLinked) {
                return (DeviceLinksRow)this.Rows.Find(new object[] { IDDevice, IDDeviceLinked });
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new DeviceLinksRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(DeviceLinksRow);
            }
        }

        public partial class DeviceLinksRow : DataRow {
            internal DeviceLinksRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDDevice {
                get { return this.IsNull("IDDevice") ? null : (string)this["IDDevice"]; }
                set { this["IDDevice"] = value; }
            }

            public string GetIDDevice(DataRowVersion version = DataRowVersion.Default) {
                return (string)this["IDDevice", version];
            }

            public string IDDeviceLinked {
                get { return this.IsNull("IDDeviceLinked") ? null : (string)this["IDDeviceLinked"]; }
                set { this["IDDeviceLinked"] = value; }
            }

            public string GetIDDeviceLinked(DataRowVersion version = DataRowVersion.Default) {
                return (string)this["IDDeviceLinked", version];
            }

            public int Priority {
                get { return this.Field<int>("Priority"); }
                set { this["Priority"] = value; }
            }

        }

        public partial class DevicePrivacyMaskDataTable : TypedTableBase<DevicePrivacyMaskRow> {
            public DevicePrivacyMaskDataTable() {
                this.TableName = "DevicePrivacyMask";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDDevice", typeof(string));
                this.Columns.Add("PrivacyMask", typeof(string));
                this.Columns.Add("Enabled", typeof(bool));
                this.PrimaryKey = new DataColumn[] { this.Columns["LastModified"], this.Columns["IDDevice"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDDeviceColumn {
                get { return this.Columns["IDDevice"]; }
            }

            public DataColumn PrivacyMaskColumn {
                get { return this.Columns["PrivacyMask"]; }
            }

            public DataColumn EnabledColumn {
                get { return this.Columns["Enabled"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public DevicePrivacyMaskRow this[int index] {
                get { return (DevicePrivacyMaskRow)this.Rows[index]; }
            }

            public DevicePrivacyMaskRow NewDevicePrivacyMaskRow() {
                return (DevicePrivacyMaskRow)this.NewRow();
            }

            public void AddDevicePrivacyMaskRow(DevicePrivacyMaskRow row) {
                this.Rows.Add(row);
            }

            public DevicePrivacyMaskRow AddDevicePrivacyMaskRow(DateTime LastModified, string IDDevice, string PrivacyMask, bool Enabled) {
                DevicePrivacyMaskRow row = this.NewDevicePrivacyMaskRow();
                row.ItemArray = new object[] { LastModified, IDDevice, PrivacyMask, Enabled };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveDevicePrivacyMaskRow(DevicePrivacyMaskRow row) {
                this.Rows.Remove(row);
            }

            public DevicePrivacyMaskRow FindByLastModifiedIDDevice(DateTime LastModified, string IDDevice) {
                return (DevicePrivacyMaskRow)this.Rows.Find(new object[] { LastModified, IDDevice });
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new DevicePrivacyMaskRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(DevicePrivacyMaskRow);
            }
        }

        public partial class DevicePrivacyMaskRow : DataRow {
            internal DevicePrivacyMaskRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDDevice {
                get { return this.IsNull("IDDevice") ? null : (string)this["IDDevice"]; }
                set { this["IDDevice"] = value; }
            }

            public string PrivacyMask {
                get { return this.IsNull("PrivacyMask") ? null : (string)this["PrivacyMask"]; }
                set { this["PrivacyMask"] = value; }
            }

            public bool Enabled {
                get { return this.Field<bool>("Enabled"); }
                set { this["Enabled"] = value; }
            }

        }

        public partial class DevicesDataTable : TypedTableBase<DevicesRow> {
            public DevicesDataTable() {
                this.TableName = "Devices";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDDevice", typeof(string));
                this.Columns.Add("IDHardware", typeof(string));
                this.Columns.Add("IDMediaDatabase", typeof(string));
                this.Columns.Add("IDArchiveDatabase", typeof(string));
                this.Columns.Add("ArchiveEnabled", typeof(bool));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("Description", typeof(string));
                this.Columns.Add("Location", typeof(string));
                this.Columns.Add("DeviceType", typeof(string));
                this.Columns.Add("Locked", typeof(bool));
                this.Columns.Add("HasVideo", typeof(bool));
                this.Columns.Add("Settings", typeof(string));
                this.Columns.Add("Presets", typeof(string));
                this.Columns.Add("DbEnabled", typeof(bool));
                this.Columns.Add("DbSettings", typeof(string));
                this.Columns.Add("Shortcut", typeof(string));
                this.Columns.Add("Enabled", typeof(bool));
                this.Columns.Add("MulticastEnabled", typeof(bool));
                this.Columns.Add("Streams", typeof(string));
                this.Columns.Add("DeviceIndex", typeof(int));
                this.Columns.Add("SubType", typeof(int));
                this.Columns.Add("FailoverLiveOnly", typeof(bool));
                this.Columns.Add("DisableOnFailover", typeof(bool));
                this.Columns.Add("PtzManualSessionTimeout", typeof(int));
                this.Columns.Add("PtzReservedSessionTimeout", typeof(int));
                this.Columns.Add("PtzExtendedManualSessionTimeout", typeof(int));
                this.Columns.Add("EdgeTrackId", typeof(string));
                this.Columns.Add("GisPointString", typeof(string));
                this.Columns.Add("ShortName", typeof(string));
                this.Columns.Add("Icon", typeof(string));
                this.Columns.Add("CoverageDirection", typeof(double));
                this.Columns.Add("CoverageDepth", typeof(double));
                this.Columns.Add("CoverageFieldOfView", typeof(double));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDDevice"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDDeviceColumn {
                get { return this.Columns["IDDevice"]; }
            }

            public DataColumn IDHardwareColumn {
                get { return this.Columns["IDHardware"]; }
            }

            public DataColumn IDMediaDatabaseColumn {
                get { return this.Columns["IDMediaDatabase"]; }
            }

            public DataColumn IDArchiveDatabaseColumn {
                get { return this.Columns["IDArchiveDatabase"]; }
            }

            public DataColumn ArchiveEnabledColumn {
                get { return this.Columns["ArchiveEnabled"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn DescriptionColumn {
                get { return this.Columns["Description"]; }
            }

            public DataColumn LocationColumn {
                get { return this.Columns["Location"]; }
            }

            public DataColumn DeviceTypeColumn {
                get { return this.Columns["DeviceType"]; }
            }

            public DataColumn LockedColumn {
                get { return this.Columns["Locked"]; }
            }

            public DataColumn HasVideoColumn {
                get { return this.Columns["HasVideo"]; }
            }

            public DataColumn SettingsColumn {
                get { return this.Columns["Settings"]; }
            }

            public DataColumn PresetsColumn {
                get { return this.Columns["Presets"]; }
            }

            public DataColumn DbEnabledColumn {
                get { return this.Columns["DbEnabled"]; }
            }

            public DataColumn DbSettingsColumn {
                get { return this.Columns["DbSettings"]; }
            }

            public DataColumn ShortcutColumn {
                get { return this.Columns["Shortcut"]; }
            }

            public DataColumn EnabledColumn {
                get { return this.Columns["Enabled"]; }
            }

            public DataColumn MulticastEnabledColumn {
                get { return this.Columns["MulticastEnabled"]; }
            }

            public DataColumn StreamsColumn {
                get { return this.Columns["Streams"]; }
            }

            public DataColumn DeviceIndexColumn {
                get { return this.Columns["DeviceIndex"]; }
            }

            public DataColumn SubTypeColumn {
                get { return this.Columns["SubType"]; }
            }

            public DataColumn FailoverLiveOnlyColumn {
                get { return this.Columns["FailoverLiveOnly"]; }
            }

            public DataColumn DisableOnFailoverColumn {
                get { return this.Columns["DisableOnFailover"]; }
            }

            public DataColumn PtzManualSessionTimeoutColumn {
                get { return this.Columns["PtzManualSessionTimeout"]; }
            }

            public DataColumn PtzReservedSessionTimeoutColumn {
                get { return this.Columns["PtzReservedSessionTimeout"]; }
            }

            public DataColumn PtzExtendedManualSessionTimeoutColumn {
                get { return this.Columns["PtzExtendedManualSessionTimeout"]; }
            }

            public DataColumn EdgeTrackIdColumn {
                get { return this.Columns["EdgeTrackId"]; }
            }

            public DataColumn GisPointStringColumn {
                get { return this.Columns["GisPointString"]; }
            }

            public DataColumn ShortNameColumn {
                get { return this.Columns["ShortName"]; }
            }

            public DataColumn IconColumn {
                get { return this.Columns["Icon"]; }
            }

            public DataColumn CoverageDirectionColumn {
                get { return this.Columns["CoverageDirection"]; }
            }

            public DataColumn CoverageDepthColumn {
                get { return this.Columns["CoverageDepth"]; }
            }

            public DataColumn CoverageFieldOfViewColumn {
                get { return this.Columns["CoverageFieldOfView"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public DevicesRow this[int index] {
                get { return (DevicesRow)this.Rows[index]; }
            }

            public DevicesRow NewDevicesRow() {
                return (DevicesRow)this.NewRow();
            }

            public void AddDevicesRow(DevicesRow row) {
                this.Rows.Add(row);
            }

            public DevicesRow AddDevicesRow(DateTime LastModified, string IDDevice, string IDHardware, string IDMediaDatabase, string IDArchiveDatabase, bool ArchiveEnabled, string Name, string Description, string Location, string DeviceType, bool Locked, bool HasVideo, string Settings, string Presets, bool DbEnabled, string DbSettings, string Shortcut) {
                DevicesRow row = this.NewDevicesRow();
                row.ItemArray = new object[] { LastModified, IDDevice, IDHardware, IDMediaDatabase, IDArchiveDatabase, ArchiveEnabled, Name, Description, Location, DeviceType, Locked, HasVideo, Settings, Presets, DbEnabled, DbSettings, Shortcut };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveDevicesRow(DevicesRow row) {
                this.Rows.Remove(row);
            }

            public DevicesRow FindByIDDevice(string IDDevice) {
                return (DevicesRow)this.Rows.Find(IDDevice);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new DevicesRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(DevicesRow);
            }
        }

        public partial class DevicesRow : DataRow {
            internal DevicesRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDDevice {
                get { return this.IsNull("IDDevice") ? null : (string)this["IDDevice"]; }
                set { this["IDDevice"] = value; }
            }

            public string GetIDDevice(DataRowVersion version = DataRowVersion.Default) {
                return (string)this["IDDevice", version];
            }

            public string IDHardware {
                get { return this.IsNull("IDHardware") ? null : (string)this["IDHardware"]; }
                set { this["IDHardware"] = value; }
            }

            public string IDMediaDatabase {
                get { return this.IsNull("IDMediaDatabase") ? null : (string)this["IDMediaDatabase"]; }
                set { this["IDMediaDatabase"] = value; }
            }

            public string IDArchiveDatabase {
                get { return this.IsNull("IDArchiveDatabase") ? null : (string)this["IDArchiveDatabase"]; }
                set { this["IDArchiveDatabase"] = value; }
            }

            public bool ArchiveEnabled {
                get { return this.Field<bool>("ArchiveEnabled"); }
                set { this["ArchiveEnabled"] = value; }
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string Description {
                get { return this.IsNull("Description") ? null : (string)this["Description"]; }
                set { this["Description"] = value; }
            }

            public string Location {
                get { return this.IsNull("Location") ? null : (string)this["Location"]; }
                set { this["Location"] = value; }
            }

            public string DeviceType {
                get { return this.IsNull("DeviceType") ? null : (string)this["DeviceType"]; }
                set { this["DeviceType"] = value; }
            }

            public bool Locked {
                get { return this.Field<bool>("Locked"); }
                set { this["Locked"] = value; }
            }

            public bool HasVideo {
                get { return this.Field<bool>("HasVideo"); }
                set { this["HasVideo"] = value; }
            }

            public string Settings {
                get { return this.IsNull("Settings") ? null : (string)this["Settings"]; }
                set { this["Settings"] = value; }
            }

            public bool IsSettingsNull() {
                return this.IsNull("Settings");
            }

            public void SetSettingsNull() {
                this["Settings"] = Convert.DBNull;
            }

            public string Presets {
                get { return this.IsNull("Presets") ? null : (string)this["Presets"]; }
                set { this["Presets"] = value; }
            }

            public bool IsPresetsNull() {
                return this.IsNull("Presets");
            }

            public void SetPresetsNull() {
                this["Presets"] = Convert.DBNull;
            }

            public bool DbEnabled {
                get { return this.Field<bool>("DbEnabled"); }
                set { this["DbEnabled"] = value; }
            }

            public string DbSettings {
                get { return this.IsNull("DbSettings") ? null : (string)this["DbSettings"]; }
                set { this["DbSettings"] = value; }
            }

            public string Shortcut {
                get { return this.IsNull("Shortcut") ? null : (string)this["Shortcut"]; }
                set { this["Shortcut"] = value; }
            }

            public bool Enabled {
                get { return this.Field<bool>("Enabled"); }
                set { this["Enabled"] = value; }
            }

            public bool MulticastEnabled {
                get { return this.Field<bool>("MulticastEnabled"); }
                set { this["MulticastEnabled"] = value; }
            }

            public string Streams {
                get { return this.IsNull("Streams") ? null : (string)this["Streams"]; }
                set { this["Streams"] = value; }
            }

            public int DeviceIndex {
                get { return this.Field<int>("DeviceIndex"); }
                set { this["DeviceIndex"] = value; }
            }

            public int SubType {
                get { return this.Field<int>("SubType"); }
                set { this["SubType"] = value; }
            }

            public bool FailoverLiveOnly {
                get { return this.Field<bool>("FailoverLiveOnly"); }
                set { this["FailoverLiveOnly"] = value; }
            }

            public bool DisableOnFailover {
                get { return this.Field<bool>("DisableOnFailover"); }
                set { this["DisableOnFailover"] = value; }
            }

            public int PtzManualSessionTimeout {
                get { return this.Field<int>("PtzManualSessionTimeout"); }
                set { this["PtzManualSessionTimeout"] = value; }
            }

            public int PtzReservedSessionTimeout {
                get { return this.Field<int>("PtzReservedSessionTimeout"); }
                set { this["PtzReservedSessionTimeout"] = value; }
            }

            public int PtzExtendedManualSessionTimeout {
                get { return this.Field<int>("PtzExtendedManualSessionTimeout"); }
                set { this["PtzExtendedManualSessionTimeout"] = value; }
            }

            public string EdgeTrackId {
                get { return this.IsNull("EdgeTrackId") ? null : (string)this["EdgeTrackId"]; }
                set { this["EdgeTrackId"] = value; }
            }

            public string GisPointString {
                get { return this.IsNull("GisPointString") ? null : (string)this["GisPointString"]; }
                set { this["GisPointString"] = value; }
            }

            public string ShortName {
                get { return this.IsNull("ShortName") ? null : (string)this["ShortName"]; }
                set { this["ShortName"] = value; }
            }

            public string Icon {
                get { return this.IsNull("Icon") ? null : (string)this["Icon"]; }
                set { this["Icon"] = value; }
            }

            public double CoverageDirection {
                get { return this.Field<double>("CoverageDirection"); }
                set { this["CoverageDirection"] = value; }
            }

            public double CoverageDepth {
                get { return this.Field<double>("CoverageDepth"); }
                set { this["CoverageDepth"] = value; }
            }

            public double CoverageFieldOfView {
                get { return this.Field<double>("CoverageFieldOfView"); }
                set { this["CoverageFieldOfView"] = value; }
            }

        }

        public partial class EnterpriseServersDataTable : TypedTableBase<EnterpriseServersRow> {
            public EnterpriseServersDataTable() {
                this.TableName = "EnterpriseServers";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDEnterpriseServer", typeof(string));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("Address", typeof(string));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDEnterpriseServer"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDEnterpriseServerColumn {
                get { return this.Columns["IDEnterpriseServer"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn AddressColumn {
                get { return this.Columns["Address"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public EnterpriseServersRow this[int index] {
                get { return (EnterpriseServersRow)this.Rows[index]; }
            }

            public EnterpriseServersRow NewEnterpriseServersRow() {
                return (EnterpriseServersRow)this.NewRow();
            }

            public void AddEnterpriseServersRow(EnterpriseServersRow row) {
                this.Rows.Add(row);
            }

            public EnterpriseServersRow AddEnterpriseServersRow(DateTime LastModified, string IDEnterpriseServer, string Name, string Address) {
                EnterpriseServersRow row = this.NewEnterpriseServersRow();
                row.ItemArray = new object[] { LastModified, IDEnterpriseServer, Name, Address };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveEnterpriseServersRow(EnterpriseServersRow row) {
                this.Rows.Remove(row);
            }

            public EnterpriseServersRow FindByIDEnterpriseServer(string IDEnterpriseServer) {
                return (EnterpriseServersRow)this.Rows.Find(IDEnterpriseServer);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new EnterpriseServersRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(EnterpriseServersRow);
            }
        }

        public partial class EnterpriseServersRow : DataRow {
            internal EnterpriseServersRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDEnterpriseServer {
                get { return this.IsNull("IDEnterpriseServer") ? null : (string)this["IDEnterpriseServer"]; }
                set { this["IDEnterpriseServer"] = value; }
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string Address {
                get { return this.IsNull("Address") ? null : (string)this["Address"]; }
                set { this["Address"] = value; }
            }

        }

        public partial class EventTypesDataTable : TypedTableBase<EventTypesRow> {
            public EventTypesDataTable() {
                this.TableName = "EventTypes";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDEventType", typeof(string));
                this.Columns.Add("Definition", typeof(string));
                this.Columns.Add("GeneratorType", typeof(string));
                this.Columns.Add("GeneratorID", typeof(string));
                this.Columns.Add("BuiltIn", typeof(bool));
                this.Columns.Add("Name", typeof(string));
                // The event type's generator subtype (the EventTypes table's GeneratorSubType, e.g. user defined), as the
                // management server's proxy checks it (082).
                this.Columns.Add("GeneratorSubType", typeof(string));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDEventType"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDEventTypeColumn {
                get { return this.Columns["IDEventType"]; }
            }

            public DataColumn DefinitionColumn {
                get { return this.Columns["Definition"]; }
            }

            public DataColumn GeneratorTypeColumn {
                get { return this.Columns["GeneratorType"]; }
            }

            public DataColumn GeneratorIDColumn {
                get { return this.Columns["GeneratorID"]; }
            }

            public DataColumn BuiltInColumn {
                get { return this.Columns["BuiltIn"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public EventTypesRow this[int index] {
                get { return (EventTypesRow)this.Rows[index]; }
            }

            public EventTypesRow NewEventTypesRow() {
                return (EventTypesRow)this.NewRow();
            }

            public void AddEventTypesRow(EventTypesRow row) {
                this.Rows.Add(row);
            }

            public EventTypesRow AddEventTypesRow(DateTime LastModified, string IDEventType, string Definition, string GeneratorType, string GeneratorID, bool BuiltIn, string Name) {
                EventTypesRow row = this.NewEventTypesRow();
                row.ItemArray = new object[] { LastModified, IDEventType, Definition, GeneratorType, GeneratorID, BuiltIn, Name };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveEventTypesRow(EventTypesRow row) {
                this.Rows.Remove(row);
            }

            public EventTypesRow FindByIDEventType(string IDEventType) {
                return (EventTypesRow)this.Rows.Find(IDEventType);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new EventTypesRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(EventTypesRow);
            }
        }

        public partial class EventTypesRow : DataRow {
            internal EventTypesRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDEventType {
                get { return this.IsNull("IDEventType") ? null : (string)this["IDEventType"]; }
                set { this["IDEventType"] = value; }
            }

            public string Definition {
                get { return this.IsNull("Definition") ? null : (string)this["Definition"]; }
                set { this["Definition"] = value; }
            }

            public string GeneratorType {
                get { return this.IsNull("GeneratorType") ? null : (string)this["GeneratorType"]; }
                set { this["GeneratorType"] = value; }
            }

            public string GeneratorID {
                get { return this.IsNull("GeneratorID") ? null : (string)this["GeneratorID"]; }
                set { this["GeneratorID"] = value; }
            }

            public bool BuiltIn {
                get { return this.Field<bool>("BuiltIn"); }
                set { this["BuiltIn"] = value; }
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string GeneratorSubType {
                get { return this.IsNull("GeneratorSubType") ? null : (string)this["GeneratorSubType"]; }
                set { this["GeneratorSubType"] = value; }
            }

        }

        public partial class HardwareDataTable : TypedTableBase<HardwareRow> {
            public HardwareDataTable() {
                this.TableName = "Hardware";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDHardware", typeof(string));
                this.Columns.Add("IDHardwareDriver", typeof(string));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("Description", typeof(string));
                this.Columns.Add("URI", typeof(string));
                this.Columns.Add("LoginID", typeof(string));
                this.Columns.Add("EncryptedPassword", typeof(string));
                this.Columns.Add("IDRecorder", typeof(string));
                this.Columns.Add("Enabled", typeof(bool));
                this.Columns.Add("Settings", typeof(string));
                this.Columns.Add("EventSettings", typeof(string));
                this.Columns.Add("VendorProductID", typeof(string));
                this.Columns.Add("C18NDigest", typeof(string));
                this.Columns.Add("DriverNumber", typeof(int));
                this.Columns.Add("DriverProxyName", typeof(string));
                this.Columns.Add("HostedHardware_id", typeof(int));
                this.Columns.Add("CameraData", typeof(string));
                this.Columns.Add("EdgeSettings", typeof(string));
                this.Columns.Add("SubType", typeof(int));
                this.Columns.Add("HardwareDataLastUpdated", typeof(DateTime));
                this.Columns.Add("CredentialsLastModified", typeof(DateTime));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDHardware"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDHardwareColumn {
                get { return this.Columns["IDHardware"]; }
            }

            public DataColumn IDHardwareDriverColumn {
                get { return this.Columns["IDHardwareDriver"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn DescriptionColumn {
                get { return this.Columns["Description"]; }
            }

            public DataColumn URIColumn {
                get { return this.Columns["URI"]; }
            }

            public DataColumn LoginIDColumn {
                get { return this.Columns["LoginID"]; }
            }

            public DataColumn EncryptedPasswordColumn {
                get { return this.Columns["EncryptedPassword"]; }
            }

            public DataColumn IDRecorderColumn {
                get { return this.Columns["IDRecorder"]; }
            }

            public DataColumn EnabledColumn {
                get { return this.Columns["Enabled"]; }
            }

            public DataColumn SettingsColumn {
                get { return this.Columns["Settings"]; }
            }

            public DataColumn EventSettingsColumn {
                get { return this.Columns["EventSettings"]; }
            }

            public DataColumn VendorProductIDColumn {
                get { return this.Columns["VendorProductID"]; }
            }

            public DataColumn C18NDigestColumn {
                get { return this.Columns["C18NDigest"]; }
            }

            public DataColumn DriverNumberColumn {
                get { return this.Columns["DriverNumber"]; }
            }

            public DataColumn DriverProxyNameColumn {
                get { return this.Columns["DriverProxyName"]; }
            }

            public DataColumn HostedHardware_idColumn {
                get { return this.Columns["HostedHardware_id"]; }
            }

            public DataColumn CameraDataColumn {
                get { return this.Columns["CameraData"]; }
            }

            public DataColumn EdgeSettingsColumn {
                get { return this.Columns["EdgeSettings"]; }
            }

            public DataColumn SubTypeColumn {
                get { return this.Columns["SubType"]; }
            }

            public DataColumn HardwareDataLastUpdatedColumn {
                get { return this.Columns["HardwareDataLastUpdated"]; }
            }

            public DataColumn CredentialsLastModifiedColumn {
                get { return this.Columns["CredentialsLastModified"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public HardwareRow this[int index] {
                get { return (HardwareRow)this.Rows[index]; }
            }

            public HardwareRow NewHardwareRow() {
                return (HardwareRow)this.NewRow();
            }

            public void AddHardwareRow(HardwareRow row) {
                this.Rows.Add(row);
            }

            public HardwareRow AddHardwareRow(DateTime LastModified, string IDHardware, string IDHardwareDriver, string Name, string Description, string URI, string LoginID, string EncryptedPassword, string IDRecorder, bool Enabled, string Settings, string EventSettings, string VendorProductID, string C18NDigest, int DriverNumber, string DriverProxyName, int HostedHardware_id, string CameraData, string EdgeSettings, int SubType, DateTime HardwareDataLastUpdated, DateTime CredentialsLastModified) {
                HardwareRow row = this.NewHardwareRow();
                row.ItemArray = new object[] { LastModified, IDHardware, IDHardwareDriver, Name, Description, URI, LoginID, EncryptedPassword, IDRecorder, Enabled, Settings, EventSettings, VendorProductID, C18NDigest, DriverNumber, DriverProxyName, HostedHardware_id, CameraData, EdgeSettings, SubType, HardwareDataLastUpdated, CredentialsLastModified };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveHardwareRow(HardwareRow row) {
                this.Rows.Remove(row);
            }

            public HardwareRow FindByIDHardware(string IDHardware) {
                return (HardwareRow)this.Rows.Find(IDHardware);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new HardwareRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(HardwareRow);
            }
        }

        public partial class HardwareRow : DataRow {
            internal HardwareRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDHardware {
                get { return this.IsNull("IDHardware") ? null : (string)this["IDHardware"]; }
                set { this["IDHardware"] = value; }
            }

            public string GetIDHardware(DataRowVersion version = DataRowVersion.Default) {
                return (string)this["IDHardware", version];
            }

            public string IDHardwareDriver {
                get { return this.IsNull("IDHardwareDriver") ? null : (string)this["IDHardwareDriver"]; }
                set { this["IDHardwareDriver"] = value; }
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string Description {
                get { return this.IsNull("Description") ? null : (string)this["Description"]; }
                set { this["Description"] = value; }
            }

            public string URI {
                get { return this.IsNull("URI") ? null : (string)this["URI"]; }
                set { this["URI"] = value; }
            }

            public string LoginID {
                get { return this.IsNull("LoginID") ? null : (string)this["LoginID"]; }
                set { this["LoginID"] = value; }
            }

            public string EncryptedPassword {
                get { return this.IsNull("EncryptedPassword") ? null : (string)this["EncryptedPassword"]; }
                set { this["EncryptedPassword"] = value; }
            }

            public string IDRecorder {
                get { return this.IsNull("IDRecorder") ? null : (string)this["IDRecorder"]; }
                set { this["IDRecorder"] = value; }
            }

            public bool Enabled {
                get { return this.Field<bool>("Enabled"); }
                set { this["Enabled"] = value; }
            }

            public string Settings {
                get { return this.IsNull("Settings") ? null : (string)this["Settings"]; }
                set { this["Settings"] = value; }
            }

            public bool IsSettingsNull() {
                return this.IsNull("Settings");
            }

            public void SetSettingsNull() {
                this["Settings"] = Convert.DBNull;
            }

            public string EventSettings {
                get { return this.IsNull("EventSettings") ? null : (string)this["EventSettings"]; }
                set { this["EventSettings"] = value; }
            }

            public bool IsEventSettingsNull() {
                return this.IsNull("EventSettings");
            }

            public void SetEventSettingsNull() {
                this["EventSettings"] = Convert.DBNull;
            }

            public string VendorProductID {
                get { return this.IsNull("VendorProductID") ? null : (string)this["VendorProductID"]; }
                set { this["VendorProductID"] = value; }
            }

            public bool IsVendorProductIDNull() {
                return this.IsNull("VendorProductID");
            }

            public void SetVendorProductIDNull() {
                this["VendorProductID"] = Convert.DBNull;
            }

            public string C18NDigest {
                get { return this.IsNull("C18NDigest") ? null : (string)this["C18NDigest"]; }
                set { this["C18NDigest"] = value; }
            }

            public int DriverNumber {
                get { return this.Field<int>("DriverNumber"); }
                set { this["DriverNumber"] = value; }
            }

            public string DriverProxyName {
                get { return this.IsNull("DriverProxyName") ? null : (string)this["DriverProxyName"]; }
                set { this["DriverProxyName"] = value; }
            }

            public int HostedHardware_id {
                get { return this.Field<int>("HostedHardware_id"); }
                set { this["HostedHardware_id"] = value; }
            }

            public bool IsHostedHardware_idNull() {
                return this.IsNull("HostedHardware_id");
            }

            public void SetHostedHardware_idNull() {
                this["HostedHardware_id"] = Convert.DBNull;
            }

            public string CameraData {
                get { return this.IsNull("CameraData") ? null : (string)this["CameraData"]; }
                set { this["CameraData"] = value; }
            }

            public bool IsCameraDataNull() {
                return this.IsNull("CameraData");
            }

            public void SetCameraDataNull() {
                this["CameraData"] = Convert.DBNull;
            }

            public string EdgeSettings {
                get { return this.IsNull("EdgeSettings") ? null : (string)this["EdgeSettings"]; }
                set { this["EdgeSettings"] = value; }
            }

            public int SubType {
                get { return this.Field<int>("SubType"); }
                set { this["SubType"] = value; }
            }

            public DateTime HardwareDataLastUpdated {
                get { return this.Field<DateTime>("HardwareDataLastUpdated"); }
                set { this["HardwareDataLastUpdated"] = value; }
            }

            public bool IsHardwareDataLastUpdatedNull() {
                return this.IsNull("HardwareDataLastUpdated");
            }

            public void SetHardwareDataLastUpdatedNull() {
                this["HardwareDataLastUpdated"] = Convert.DBNull;
            }

            public DateTime CredentialsLastModified {
                get { return this.Field<DateTime>("CredentialsLastModified"); }
                set { this["CredentialsLastModified"] = value; }
            }

            public bool IsCredentialsLastModifiedNull() {
                return this.IsNull("CredentialsLastModified");
            }

            public void SetCredentialsLastModifiedNull() {
                this["CredentialsLastModified"] = Convert.DBNull;
            }

        }

        public partial class HardwareBlockDataTable : TypedTableBase<HardwareBlockRow> {
            public HardwareBlockDataTable() {
                this.TableName = "HardwareBlock";
                this.Columns.Add("expires", typeof(DateTime));
                this.Columns.Add("hardware_id", typeof(string));
                this.Columns.Add("pkid", typeof(int));
            }

            public DataColumn expiresColumn {
                get { return this.Columns["expires"]; }
            }

            public DataColumn hardware_idColumn {
                get { return this.Columns["hardware_id"]; }
            }

            public DataColumn pkidColumn {
                get { return this.Columns["pkid"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public HardwareBlockRow this[int index] {
                get { return (HardwareBlockRow)this.Rows[index]; }
            }

            public HardwareBlockRow NewHardwareBlockRow() {
                return (HardwareBlockRow)this.NewRow();
            }

            public void AddHardwareBlockRow(HardwareBlockRow row) {
                this.Rows.Add(row);
            }

            public void RemoveHardwareBlockRow(HardwareBlockRow row) {
                this.Rows.Remove(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new HardwareBlockRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(HardwareBlockRow);
            }
        }

        public partial class HardwareBlockRow : DataRow {
            internal HardwareBlockRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime expires {
                get { return this.Field<DateTime>("expires"); }
                set { this["expires"] = value; }
            }

            public string hardware_id {
                get { return this.IsNull("hardware_id") ? null : (string)this["hardware_id"]; }
                set { this["hardware_id"] = value; }
            }

            public int pkid {
                get { return this.Field<int>("pkid"); }
                set { this["pkid"] = value; }
            }

        }

        public partial class HardwareDefinitionDataTable : TypedTableBase<HardwareDefinitionRow> {
            public HardwareDefinitionDataTable() {
                this.TableName = "HardwareDefinition";
                this.Columns.Add("C18NDigest", typeof(string));
                this.Columns.Add("Definition", typeof(string));
                this.PrimaryKey = new DataColumn[] { this.Columns["C18NDigest"] };
            }

            public DataColumn C18NDigestColumn {
                get { return this.Columns["C18NDigest"]; }
            }

            public DataColumn DefinitionColumn {
                get { return this.Columns["Definition"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public HardwareDefinitionRow this[int index] {
                get { return (HardwareDefinitionRow)this.Rows[index]; }
            }

            public HardwareDefinitionRow NewHardwareDefinitionRow() {
                return (HardwareDefinitionRow)this.NewRow();
            }

            public void AddHardwareDefinitionRow(HardwareDefinitionRow row) {
                this.Rows.Add(row);
            }

            public HardwareDefinitionRow AddHardwareDefinitionRow(string C18NDigest, string Definition) {
                HardwareDefinitionRow row = this.NewHardwareDefinitionRow();
                row.ItemArray = new object[] { C18NDigest, Definition };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveHardwareDefinitionRow(HardwareDefinitionRow row) {
                this.Rows.Remove(row);
            }

            public HardwareDefinitionRow FindByC18NDigest(string C18NDigest) {
                return (HardwareDefinitionRow)this.Rows.Find(C18NDigest);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new HardwareDefinitionRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(HardwareDefinitionRow);
            }
        }

        public partial class HardwareDefinitionRow : DataRow {
            internal HardwareDefinitionRow(DataRowBuilder rb) : base(rb) {
            }

            public string C18NDigest {
                get { return this.IsNull("C18NDigest") ? null : (string)this["C18NDigest"]; }
                set { this["C18NDigest"] = value; }
            }

            public string Definition {
                get { return this.IsNull("Definition") ? null : (string)this["Definition"]; }
                set { this["Definition"] = value; }
            }

        }

        public partial class HardwareDriverRecorderDataTable : TypedTableBase<HardwareDriverRecorderRow> {
            public HardwareDriverRecorderDataTable() {
                this.TableName = "HardwareDriverRecorder";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDHardwareDriver", typeof(string));
                this.Columns.Add("IDRecorder", typeof(string));
                this.Columns.Add("ClassName", typeof(string));
                this.Columns.Add("AssemblyFile", typeof(string));
                this.Columns.Add("Definition", typeof(string));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDHardwareDriver"], this.Columns["IDRecorder"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDHardwareDriverColumn {
                get { return this.Columns["IDHardwareDriver"]; }
            }

            public DataColumn IDRecorderColumn {
                get { return this.Columns["IDRecorder"]; }
            }

            public DataColumn ClassNameColumn {
                get { return this.Columns["ClassName"]; }
            }

            public DataColumn AssemblyFileColumn {
                get { return this.Columns["AssemblyFile"]; }
            }

            public DataColumn DefinitionColumn {
                get { return this.Columns["Definition"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public HardwareDriverRecorderRow this[int index] {
                get { return (HardwareDriverRecorderRow)this.Rows[index]; }
            }

            public HardwareDriverRecorderRow NewHardwareDriverRecorderRow() {
                return (HardwareDriverRecorderRow)this.NewRow();
            }

            public void AddHardwareDriverRecorderRow(HardwareDriverRecorderRow row) {
                this.Rows.Add(row);
            }

            public HardwareDriverRecorderRow AddHardwareDriverRecorderRow(DateTime LastModified, string IDHardwareDriver, string IDRecorder, string ClassName, string AssemblyFile, string Definition) {
                HardwareDriverRecorderRow row = this.NewHardwareDriverRecorderRow();
                row.ItemArray = new object[] { LastModified, IDHardwareDriver, IDRecorder, ClassName, AssemblyFile, Definition };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveHardwareDriverRecorderRow(HardwareDriverRecorderRow row) {
                this.Rows.Remove(row);
            }

            public HardwareDriverRecorderRow FindByIDHardwareDriverIDRecorder(string IDHardwareDriver, string IDRecorder) {
                return (HardwareDriverRecorderRow)this.Rows.Find(new object[] { IDHardwareDriver, IDRecorder });
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new HardwareDriverRecorderRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(HardwareDriverRecorderRow);
            }
        }

        public partial class HardwareDriverRecorderRow : DataRow {
            internal HardwareDriverRecorderRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDHardwareDriver {
                get { return this.IsNull("IDHardwareDriver") ? null : (string)this["IDHardwareDriver"]; }
                set { this["IDHardwareDriver"] = value; }
            }

            public string IDRecorder {
                get { return this.IsNull("IDRecorder") ? null : (string)this["IDRecorder"]; }
                set { this["IDRecorder"] = value; }
            }

            public string ClassName {
                get { return this.IsNull("ClassName") ? null : (string)this["ClassName"]; }
                set { this["ClassName"] = value; }
            }

            public string AssemblyFile {
                get { return this.IsNull("AssemblyFile") ? null : (string)this["AssemblyFile"]; }
                set { this["AssemblyFile"] = value; }
            }

            public string Definition {
                get { return this.IsNull("Definition") ? null : (string)this["Definition"]; }
                set { this["Definition"] = value; }
            }

        }

        public partial class HostedHardwareDataTable : TypedTableBase<HostedHardwareRow> {
            public HostedHardwareDataTable() {
                this.TableName = "HostedHardware";
                this.Columns.Add("custom_data", typeof(string));
                this.Columns.Add("hosting_info", typeof(string));
                this.Columns.Add("hosting_server_id", typeof(int));
                this.Columns.Add("manufacturer_id", typeof(string));
                this.Columns.Add("name", typeof(string));
                this.Columns.Add("password", typeof(string));
                this.Columns.Add("pkid", typeof(int));
                this.Columns.Add("user_name", typeof(string));
                this.PrimaryKey = new DataColumn[] { this.Columns["pkid"] };
            }

            public DataColumn custom_dataColumn {
                get { return this.Columns["custom_data"]; }
            }

            public DataColumn hosting_infoColumn {
                get { return this.Columns["hosting_info"]; }
            }

            public DataColumn hosting_server_idColumn {
                get { return this.Columns["hosting_server_id"]; }
            }

            public DataColumn manufacturer_idColumn {
                get { return this.Columns["manufacturer_id"]; }
            }

            public DataColumn nameColumn {
                get { return this.Columns["name"]; }
            }

            public DataColumn passwordColumn {
                get { return this.Columns["password"]; }
            }

            public DataColumn pkidColumn {
                get { return this.Columns["pkid"]; }
            }

            public DataColumn user_nameColumn {
                get { return this.Columns["user_name"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public HostedHardwareRow this[int index] {
                get { return (HostedHardwareRow)this.Rows[index]; }
            }

            public HostedHardwareRow NewHostedHardwareRow() {
                return (HostedHardwareRow)this.NewRow();
            }

            public void AddHostedHardwareRow(HostedHardwareRow row) {
                this.Rows.Add(row);
            }

            public void RemoveHostedHardwareRow(HostedHardwareRow row) {
                this.Rows.Remove(row);
            }

            public HostedHardwareRow FindBypkid(int pkid) {
                return (HostedHardwareRow)this.Rows.Find(pkid);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new HostedHardwareRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(HostedHardwareRow);
            }
        }

        public partial class HostedHardwareRow : DataRow {
            internal HostedHardwareRow(DataRowBuilder rb) : base(rb) {
            }

            public string custom_data {
                get { return this.IsNull("custom_data") ? null : (string)this["custom_data"]; }
                set { this["custom_data"] = value; }
            }

            public string hosting_info {
                get { return this.IsNull("hosting_info") ? null : (string)this["hosting_info"]; }
                set { this["hosting_info"] = value; }
            }

            public int hosting_server_id {
                get { return this.Field<int>("hosting_server_id"); }
                set { this["hosting_server_id"] = value; }
            }

            public string manufacturer_id {
                get { return this.IsNull("manufacturer_id") ? null : (string)this["manufacturer_id"]; }
                set { this["manufacturer_id"] = value; }
            }

            public string name {
                get { return this.IsNull("name") ? null : (string)this["name"]; }
                set { this["name"] = value; }
            }

            public string password {
                get { return this.IsNull("password") ? null : (string)this["password"]; }
                set { this["password"] = value; }
            }

            public int pkid {
                get { return this.Field<int>("pkid"); }
                set { this["pkid"] = value; }
            }

            public string user_name {
                get { return this.IsNull("user_name") ? null : (string)this["user_name"]; }
                set { this["user_name"] = value; }
            }

        }

        public partial class HostingServerDataTable : TypedTableBase<HostingServerRow> {
            public HostingServerDataTable() {
                this.TableName = "HostingServer";
                this.Columns.Add("internal_address", typeof(string));
                this.Columns.Add("name", typeof(string));
                this.Columns.Add("password", typeof(string));
                this.Columns.Add("pkid", typeof(int));
                this.Columns.Add("type", typeof(string));
                this.Columns.Add("user_name", typeof(string));
                this.PrimaryKey = new DataColumn[] { this.Columns["pkid"] };
            }

            public DataColumn internal_addressColumn {
                get { return this.Columns["internal_address"]; }
            }

            public DataColumn nameColumn {
                get { return this.Columns["name"]; }
            }

            public DataColumn passwordColumn {
                get { return this.Columns["password"]; }
            }

            public DataColumn pkidColumn {
                get { return this.Columns["pkid"]; }
            }

            public DataColumn typeColumn {
                get { return this.Columns["type"]; }
            }

            public DataColumn user_nameColumn {
                get { return this.Columns["user_name"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public HostingServerRow this[int index] {
                get { return (HostingServerRow)this.Rows[index]; }
            }

            public HostingServerRow NewHostingServerRow() {
                return (HostingServerRow)this.NewRow();
            }

            public void AddHostingServerRow(HostingServerRow row) {
                this.Rows.Add(row);
            }

            public void RemoveHostingServerRow(HostingServerRow row) {
                this.Rows.Remove(row);
            }

            public HostingServerRow FindBypkid(int pkid) {
                return (HostingServerRow)this.Rows.Find(pkid);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new HostingServerRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(HostingServerRow);
            }
        }

        public partial class HostingServerRow : DataRow {
            internal HostingServerRow(DataRowBuilder rb) : base(rb) {
            }

            public string internal_address {
                get { return this.IsNull("internal_address") ? null : (string)this["internal_address"]; }
                set { this["internal_address"] = value; }
            }

            public string name {
                get { return this.IsNull("name") ? null : (string)this["name"]; }
                set { this["name"] = value; }
            }

            public string password {
                get { return this.IsNull("password") ? null : (string)this["password"]; }
                set { this["password"] = value; }
            }

            public int pkid {
                get { return this.Field<int>("pkid"); }
                set { this["pkid"] = value; }
            }

            public string type {
                get { return this.IsNull("type") ? null : (string)this["type"]; }
                set { this["type"] = value; }
            }

            public string user_name {
                get { return this.IsNull("user_name") ? null : (string)this["user_name"]; }
                set { this["user_name"] = value; }
            }

        }

        public partial class LicenseDataTable : TypedTableBase<LicenseRow> {
            public LicenseDataTable() {
                this.TableName = "License";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDLicense", typeof(string));
                this.Columns.Add("Data", typeof(string));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDLicense"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDLicenseColumn {
                get { return this.Columns["IDLicense"]; }
            }

            public DataColumn DataColumn {
                get { return this.Columns["Data"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public LicenseRow this[int index] {
                get { return (LicenseRow)this.Rows[index]; }
            }

            public LicenseRow NewLicenseRow() {
                return (LicenseRow)this.NewRow();
            }

            public void AddLicenseRow(LicenseRow row) {
                this.Rows.Add(row);
            }

            public LicenseRow AddLicenseRow(DateTime LastModified, string IDLicense, string Data) {
                LicenseRow row = this.NewLicenseRow();
                row.ItemArray = new object[] { LastModified, IDLicense, Data };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveLicenseRow(LicenseRow row) {
                this.Rows.Remove(row);
            }

            public LicenseRow FindByIDLicense(string IDLicense) {
                return (LicenseRow)this.Rows.Find(IDLicense);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new LicenseRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(LicenseRow);
            }
        }

        public partial class LicenseRow : DataRow {
            internal LicenseRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDLicense {
                get { return this.IsNull("IDLicense") ? null : (string)this["IDLicense"]; }
                set { this["IDLicense"] = value; }
            }

            public string Data {
                get { return this.IsNull("Data") ? null : (string)this["Data"]; }
                set { this["Data"] = value; }
            }

        }

        public partial class MatrixDataTable : TypedTableBase<MatrixRow> {
            public MatrixDataTable() {
                this.TableName = "Matrix";
                this.Columns.Add("IDMatrix", typeof(string));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("Description", typeof(string));
                this.Columns.Add("Address", typeof(string));
                this.Columns.Add("Port", typeof(int));
                this.Columns.Add("Password", typeof(string));
                this.Columns.Add("LastModified", typeof(DateTime));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDMatrix"] };
            }

            public DataColumn IDMatrixColumn {
                get { return this.Columns["IDMatrix"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn DescriptionColumn {
                get { return this.Columns["Description"]; }
            }

            public DataColumn AddressColumn {
                get { return this.Columns["Address"]; }
            }

            public DataColumn PortColumn {
                get { return this.Columns["Port"]; }
            }

            public DataColumn PasswordColumn {
                get { return this.Columns["Password"]; }
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public MatrixRow this[int index] {
                get { return (MatrixRow)this.Rows[index]; }
            }

            public MatrixRow NewMatrixRow() {
                return (MatrixRow)this.NewRow();
            }

            public void AddMatrixRow(MatrixRow row) {
                this.Rows.Add(row);
            }

            public MatrixRow AddMatrixRow(string IDMatrix, string Name, string Description, string Address, int Port, string Password, DateTime LastModified) {
                MatrixRow row = this.NewMatrixRow();
                row.ItemArray = new object[] { IDMatrix, Name, Description, Address, Port, Password, LastModified };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveMatrixRow(MatrixRow row) {
                this.Rows.Remove(row);
            }

            public MatrixRow FindByIDMatrix(string IDMatrix) {
                return (MatrixRow)this.Rows.Find(IDMatrix);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new MatrixRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(MatrixRow);
            }
        }

        public partial class MatrixRow : DataRow {
            internal MatrixRow(DataRowBuilder rb) : base(rb) {
            }

            public string IDMatrix {
                get { return this.IsNull("IDMatrix") ? null : (string)this["IDMatrix"]; }
                set { this["IDMatrix"] = value; }
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string Description {
                get { return this.IsNull("Description") ? null : (string)this["Description"]; }
                set { this["Description"] = value; }
            }

            public string Address {
                get { return this.IsNull("Address") ? null : (string)this["Address"]; }
                set { this["Address"] = value; }
            }

            public int Port {
                get { return this.Field<int>("Port"); }
                set { this["Port"] = value; }
            }

            public string Password {
                get { return this.IsNull("Password") ? null : (string)this["Password"]; }
                set { this["Password"] = value; }
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

        }

        public partial class MediaDatabasesDataTable : TypedTableBase<MediaDatabasesRow> {
            public MediaDatabasesDataTable() {
                this.TableName = "MediaDatabases";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDMediaDatabase", typeof(string));
                this.Columns.Add("IDRecorder", typeof(string));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("Description", typeof(string));
                this.Columns.Add("Path", typeof(string));
                this.Columns.Add("IsDefault", typeof(bool));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDMediaDatabase"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDMediaDatabaseColumn {
                get { return this.Columns["IDMediaDatabase"]; }
            }

            public DataColumn IDRecorderColumn {
                get { return this.Columns["IDRecorder"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn DescriptionColumn {
                get { return this.Columns["Description"]; }
            }

            public DataColumn PathColumn {
                get { return this.Columns["Path"]; }
            }

            public DataColumn IsDefaultColumn {
                get { return this.Columns["IsDefault"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public MediaDatabasesRow this[int index] {
                get { return (MediaDatabasesRow)this.Rows[index]; }
            }

            public MediaDatabasesRow NewMediaDatabasesRow() {
                return (MediaDatabasesRow)this.NewRow();
            }

            public void AddMediaDatabasesRow(MediaDatabasesRow row) {
                this.Rows.Add(row);
            }

            public MediaDatabasesRow AddMediaDatabasesRow(DateTime LastModified, string IDMediaDatabase, string IDRecorder, string Name, string Description, string Path, bool IsDefault) {
                MediaDatabasesRow row = this.NewMediaDatabasesRow();
                row.ItemArray = new object[] { LastModified, IDMediaDatabase, IDRecorder, Name, Description, Path, IsDefault };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveMediaDatabasesRow(MediaDatabasesRow row) {
                this.Rows.Remove(row);
            }

            public MediaDatabasesRow FindByIDMediaDatabase(string IDMediaDatabase) {
                return (MediaDatabasesRow)this.Rows.Find(IDMediaDatabase);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new MediaDatabasesRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(MediaDatabasesRow);
            }
        }

        public partial class MediaDatabasesRow : DataRow {
            internal MediaDatabasesRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDMediaDatabase {
                get { return this.IsNull("IDMediaDatabase") ? null : (string)this["IDMediaDatabase"]; }
                set { this["IDMediaDatabase"] = value; }
            }

            public string IDRecorder {
                get { return this.IsNull("IDRecorder") ? null : (string)this["IDRecorder"]; }
                set { this["IDRecorder"] = value; }
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string Description {
                get { return this.IsNull("Description") ? null : (string)this["Description"]; }
                set { this["Description"] = value; }
            }

            public string Path {
                get { return this.IsNull("Path") ? null : (string)this["Path"]; }
                set { this["Path"] = value; }
            }

            public bool IsDefault {
                get { return this.Field<bool>("IsDefault"); }
                set { this["IsDefault"] = value; }
            }

        }

        public partial class NotificationProfilesDataTable : TypedTableBase<NotificationProfilesRow> {
            public NotificationProfilesDataTable() {
                this.TableName = "NotificationProfiles";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDNotificationProfile", typeof(string));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("Description", typeof(string));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDNotificationProfile"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDNotificationProfileColumn {
                get { return this.Columns["IDNotificationProfile"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn DescriptionColumn {
                get { return this.Columns["Description"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public NotificationProfilesRow this[int index] {
                get { return (NotificationProfilesRow)this.Rows[index]; }
            }

            public NotificationProfilesRow NewNotificationProfilesRow() {
                return (NotificationProfilesRow)this.NewRow();
            }

            public void AddNotificationProfilesRow(NotificationProfilesRow row) {
                this.Rows.Add(row);
            }

            public NotificationProfilesRow AddNotificationProfilesRow(DateTime LastModified, string IDNotificationProfile, string Name, string Description) {
                NotificationProfilesRow row = this.NewNotificationProfilesRow();
                row.ItemArray = new object[] { LastModified, IDNotificationProfile, Name, Description };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveNotificationProfilesRow(NotificationProfilesRow row) {
                this.Rows.Remove(row);
            }

            public NotificationProfilesRow FindByIDNotificationProfile(string IDNotificationProfile) {
                return (NotificationProfilesRow)this.Rows.Find(IDNotificationProfile);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new NotificationProfilesRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(NotificationProfilesRow);
            }
        }

        public partial class NotificationProfilesRow : DataRow {
            internal NotificationProfilesRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDNotificationProfile {
                get { return this.IsNull("IDNotificationProfile") ? null : (string)this["IDNotificationProfile"]; }
                set { this["IDNotificationProfile"] = value; }
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string Description {
                get { return this.IsNull("Description") ? null : (string)this["Description"]; }
                set { this["Description"] = value; }
            }

        }

        public partial class NotificationSettingsDataTable : TypedTableBase<NotificationSettingsRow> {
            public NotificationSettingsDataTable() {
                this.TableName = "NotificationSettings";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDNotificationSetting", typeof(string));
                this.Columns.Add("Settings", typeof(string));
                this.Columns.Add("IDNotificationType", typeof(string));
                this.Columns.Add("IDNotificationProfile", typeof(string));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDNotificationSetting"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDNotificationSettingColumn {
                get { return this.Columns["IDNotificationSetting"]; }
            }

            public DataColumn SettingsColumn {
                get { return this.Columns["Settings"]; }
            }

            public DataColumn IDNotificationTypeColumn {
                get { return this.Columns["IDNotificationType"]; }
            }

            public DataColumn IDNotificationProfileColumn {
                get { return this.Columns["IDNotificationProfile"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public NotificationSettingsRow this[int index] {
                get { return (NotificationSettingsRow)this.Rows[index]; }
            }

            public NotificationSettingsRow NewNotificationSettingsRow() {
                return (NotificationSettingsRow)this.NewRow();
            }

            public void AddNotificationSettingsRow(NotificationSettingsRow row) {
                this.Rows.Add(row);
            }

            public NotificationSettingsRow AddNotificationSettingsRow(DateTime LastModified, string IDNotificationSetting, string Settings, string IDNotificationType, string IDNotificationProfile) {
                NotificationSettingsRow row = this.NewNotificationSettingsRow();
                row.ItemArray = new object[] { LastModified, IDNotificationSetting, Settings, IDNotificationType, IDNotificationProfile };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveNotificationSettingsRow(NotificationSettingsRow row) {
                this.Rows.Remove(row);
            }

            public NotificationSettingsRow FindByIDNotificationSetting(string IDNotificationSetting) {
                return (NotificationSettingsRow)this.Rows.Find(IDNotificationSetting);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new NotificationSettingsRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(NotificationSettingsRow);
            }
        }

        public partial class NotificationSettingsRow : DataRow {
            internal NotificationSettingsRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDNotificationSetting {
                get { return this.IsNull("IDNotificationSetting") ? null : (string)this["IDNotificationSetting"]; }
                set { this["IDNotificationSetting"] = value; }
            }

            public string Settings {
                get { return this.IsNull("Settings") ? null : (string)this["Settings"]; }
                set { this["Settings"] = value; }
            }

            public bool IsSettingsNull() {
                return this.IsNull("Settings");
            }

            public void SetSettingsNull() {
                this["Settings"] = Convert.DBNull;
            }

            public string IDNotificationType {
                get { return this.IsNull("IDNotificationType") ? null : (string)this["IDNotificationType"]; }
                set { this["IDNotificationType"] = value; }
            }

            public string IDNotificationProfile {
                get { return this.IsNull("IDNotificationProfile") ? null : (string)this["IDNotificationProfile"]; }
                set { this["IDNotificationProfile"] = value; }
            }

        }

        public partial class NotificationTypesDataTable : TypedTableBase<NotificationTypesRow> {
            public NotificationTypesDataTable() {
                this.TableName = "NotificationTypes";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDNotificationType", typeof(string));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("PageName", typeof(string));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDNotificationType"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDNotificationTypeColumn {
                get { return this.Columns["IDNotificationType"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn PageNameColumn {
                get { return this.Columns["PageName"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public NotificationTypesRow this[int index] {
                get { return (NotificationTypesRow)this.Rows[index]; }
            }

            public NotificationTypesRow NewNotificationTypesRow() {
                return (NotificationTypesRow)this.NewRow();
            }

            public void AddNotificationTypesRow(NotificationTypesRow row) {
                this.Rows.Add(row);
            }

            public NotificationTypesRow AddNotificationTypesRow(DateTime LastModified, string IDNotificationType, string Name, string PageName) {
                NotificationTypesRow row = this.NewNotificationTypesRow();
                row.ItemArray = new object[] { LastModified, IDNotificationType, Name, PageName };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveNotificationTypesRow(NotificationTypesRow row) {
                this.Rows.Remove(row);
            }

            public NotificationTypesRow FindByIDNotificationType(string IDNotificationType) {
                return (NotificationTypesRow)this.Rows.Find(IDNotificationType);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new NotificationTypesRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(NotificationTypesRow);
            }
        }

        public partial class NotificationTypesRow : DataRow {
            internal NotificationTypesRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDNotificationType {
                get { return this.IsNull("IDNotificationType") ? null : (string)this["IDNotificationType"]; }
                set { this["IDNotificationType"] = value; }
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string PageName {
                get { return this.IsNull("PageName") ? null : (string)this["PageName"]; }
                set { this["PageName"] = value; }
            }

        }

        public partial class PatrollingProfilesDataTable : TypedTableBase<PatrollingProfilesRow> {
            public PatrollingProfilesDataTable() {
                this.TableName = "PatrollingProfiles";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDPatrollingProfile", typeof(string));
                this.Columns.Add("IDDevice", typeof(string));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("Description", typeof(string));
                this.Columns.Add("Definition", typeof(string));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDPatrollingProfile"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDPatrollingProfileColumn {
                get { return this.Columns["IDPatrollingProfile"]; }
            }

            public DataColumn IDDeviceColumn {
                get { return this.Columns["IDDevice"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn DescriptionColumn {
                get { return this.Columns["Description"]; }
            }

            public DataColumn DefinitionColumn {
                get { return this.Columns["Definition"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public PatrollingProfilesRow this[int index] {
                get { return (PatrollingProfilesRow)this.Rows[index]; }
            }

            public PatrollingProfilesRow NewPatrollingProfilesRow() {
                return (PatrollingProfilesRow)this.NewRow();
            }

            public void AddPatrollingProfilesRow(PatrollingProfilesRow row) {
                this.Rows.Add(row);
            }

            public PatrollingProfilesRow AddPatrollingProfilesRow(DateTime LastModified, string IDPatrollingProfile, string IDDevice, string Name, string Description, string Definition) {
                PatrollingProfilesRow row = this.NewPatrollingProfilesRow();
                row.ItemArray = new object[] { LastModified, IDPatrollingProfile, IDDevice, Name, Description, Definition };
                this.Rows.Add(row);
                return row;
            }

            public void RemovePatrollingProfilesRow(PatrollingProfilesRow row) {
                this.Rows.Remove(row);
            }

            public PatrollingProfilesRow FindByIDPatrollingProfile(string IDPatrollingProfile) {
                return (PatrollingProfilesRow)this.Rows.Find(IDPatrollingProfile);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new PatrollingProfilesRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(PatrollingProfilesRow);
            }
        }

        public partial class PatrollingProfilesRow : DataRow {
            internal PatrollingProfilesRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDPatrollingProfile {
                get { return this.IsNull("IDPatrollingProfile") ? null : (string)this["IDPatrollingProfile"]; }
                set { this["IDPatrollingProfile"] = value; }
            }

            public string IDDevice {
                get { return this.IsNull("IDDevice") ? null : (string)this["IDDevice"]; }
                set { this["IDDevice"] = value; }
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string Description {
                get { return this.IsNull("Description") ? null : (string)this["Description"]; }
                set { this["Description"] = value; }
            }

            public string Definition {
                get { return this.IsNull("Definition") ? null : (string)this["Definition"]; }
                set { this["Definition"] = value; }
            }

        }

        public partial class RecorderGroupsDataTable : TypedTableBase<RecorderGroupsRow> {
            public RecorderGroupsDataTable() {
                this.TableName = "RecorderGroups";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDRecorderGroup", typeof(string));
                this.Columns.Add("IDParentRecorderGroup", typeof(string));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("Description", typeof(string));
                this.Columns.Add("BuiltIn", typeof(bool));
                this.Columns.Add("AutoInsertNew", typeof(bool));
                this.Columns.Add("IsUserControlled", typeof(bool));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDRecorderGroup"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDRecorderGroupColumn {
                get { return this.Columns["IDRecorderGroup"]; }
            }

            public DataColumn IDParentRecorderGroupColumn {
                get { return this.Columns["IDParentRecorderGroup"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn DescriptionColumn {
                get { return this.Columns["Description"]; }
            }

            public DataColumn BuiltInColumn {
                get { return this.Columns["BuiltIn"]; }
            }

            public DataColumn AutoInsertNewColumn {
                get { return this.Columns["AutoInsertNew"]; }
            }

            public DataColumn IsUserControlledColumn {
                get { return this.Columns["IsUserControlled"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public RecorderGroupsRow this[int index] {
                get { return (RecorderGroupsRow)this.Rows[index]; }
            }

            public RecorderGroupsRow NewRecorderGroupsRow() {
                return (RecorderGroupsRow)this.NewRow();
            }

            public void AddRecorderGroupsRow(RecorderGroupsRow row) {
                this.Rows.Add(row);
            }

            public RecorderGroupsRow AddRecorderGroupsRow(DateTime LastModified, string IDRecorderGroup, string IDParentRecorderGroup, string Name, string Description, bool BuiltIn, bool AutoInsertNew, bool IsUserControlled) {
                RecorderGroupsRow row = this.NewRecorderGroupsRow();
                row.ItemArray = new object[] { LastModified, IDRecorderGroup, IDParentRecorderGroup, Name, Description, BuiltIn, AutoInsertNew, IsUserControlled };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveRecorderGroupsRow(RecorderGroupsRow row) {
                this.Rows.Remove(row);
            }

            public RecorderGroupsRow FindByIDRecorderGroup(string IDRecorderGroup) {
                return (RecorderGroupsRow)this.Rows.Find(IDRecorderGroup);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new RecorderGroupsRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(RecorderGroupsRow);
            }
        }

        public partial class RecorderGroupsRow : DataRow {
            internal RecorderGroupsRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDRecorderGroup {
                get { return this.IsNull("IDRecorderGroup") ? null : (string)this["IDRecorderGroup"]; }
                set { this["IDRecorderGroup"] = value; }
            }

            public string IDParentRecorderGroup {
                get { return this.IsNull("IDParentRecorderGroup") ? null : (string)this["IDParentRecorderGroup"]; }
                set { this["IDParentRecorderGroup"] = value; }
            }

            public bool IsIDParentRecorderGroupNull() {
                return this.IsNull("IDParentRecorderGroup");
            }

            public void SetIDParentRecorderGroupNull() {
                this["IDParentRecorderGroup"] = Convert.DBNull;
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string Description {
                get { return this.IsNull("Description") ? null : (string)this["Description"]; }
                set { this["Description"] = value; }
            }

            public bool BuiltIn {
                get { return this.Field<bool>("BuiltIn"); }
                set { this["BuiltIn"] = value; }
            }

            public bool AutoInsertNew {
                get { return this.Field<bool>("AutoInsertNew"); }
                set { this["AutoInsertNew"] = value; }
            }

            public bool IsUserControlled {
                get { return this.Field<bool>("IsUserControlled"); }
                set { this["IsUserControlled"] = value; }
            }

        }

        public partial class RecorderPluginDeviceDataTable : TypedTableBase<RecorderPluginDeviceRow> {
            public RecorderPluginDeviceDataTable() {
                this.TableName = "RecorderPluginDevice";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDDevice", typeof(string));
                this.Columns.Add("ProcessOrder", typeof(int));
                this.Columns.Add("IDRecorderPlugin", typeof(string));
                this.Columns.Add("Settings", typeof(string));
                this.Columns.Add("Enabled", typeof(bool));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDDevice"], this.Columns["IDRecorderPlugin"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDDeviceColumn {
                get { return this.Columns["IDDevice"]; }
            }

            public DataColumn ProcessOrderColumn {
                get { return this.Columns["ProcessOrder"]; }
            }

            public DataColumn IDRecorderPluginColumn {
                get { return this.Columns["IDRecorderPlugin"]; }
            }

            public DataColumn SettingsColumn {
                get { return this.Columns["Settings"]; }
            }

            public DataColumn EnabledColumn {
                get { return this.Columns["Enabled"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public RecorderPluginDeviceRow this[int index] {
                get { return (RecorderPluginDeviceRow)this.Rows[index]; }
            }

            public RecorderPluginDeviceRow NewRecorderPluginDeviceRow() {
                return (RecorderPluginDeviceRow)this.NewRow();
            }

            public void AddRecorderPluginDeviceRow(RecorderPluginDeviceRow row) {
                this.Rows.Add(row);
            }

            public RecorderPluginDeviceRow AddRecorderPluginDeviceRow(DateTime LastModified, string IDDevice, int ProcessOrder, string IDRecorderPlugin, string Settings, bool Enabled) {
                RecorderPluginDeviceRow row = this.NewRecorderPluginDeviceRow();
                row.ItemArray = new object[] { LastModified, IDDevice, ProcessOrder, IDRecorderPlugin, Settings, Enabled };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveRecorderPluginDeviceRow(RecorderPluginDeviceRow row) {
                this.Rows.Remove(row);
            }

            public RecorderPluginDeviceRow FindByIDDeviceIDRecorderPlugin(string IDDevice, string IDRecorderPlugin) {
                return (RecorderPluginDeviceRow)this.Rows.Find(new object[] { IDDevice, IDRecorderPlugin });
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new RecorderPluginDeviceRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(RecorderPluginDeviceRow);
            }
        }

        public partial class RecorderPluginDeviceRow : DataRow {
            internal RecorderPluginDeviceRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDDevice {
                get { return this.IsNull("IDDevice") ? null : (string)this["IDDevice"]; }
                set { this["IDDevice"] = value; }
            }

            public string GetIDDevice(DataRowVersion version = DataRowVersion.Default) {
                return (string)this["IDDevice", version];
            }

            public int ProcessOrder {
                get { return this.Field<int>("ProcessOrder"); }
                set { this["ProcessOrder"] = value; }
            }

            public string IDRecorderPlugin {
                get { return this.IsNull("IDRecorderPlugin") ? null : (string)this["IDRecorderPlugin"]; }
                set { this["IDRecorderPlugin"] = value; }
            }

            public string GetIDRecorderPlugin(DataRowVersion version = DataRowVersion.Default) {
                return (string)this["IDRecorderPlugin", version];
            }

            public string Settings {
                get { return this.IsNull("Settings") ? null : (string)this["Settings"]; }
                set { this["Settings"] = value; }
            }

            public bool Enabled {
                get { return this.Field<bool>("Enabled"); }
                set { this["Enabled"] = value; }
            }

        }

        public partial class RecorderPluginRecorderDataTable : TypedTableBase<RecorderPluginRecorderRow> {
            public RecorderPluginRecorderDataTable() {
                this.TableName = "RecorderPluginRecorder";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDRecorderPlugin", typeof(string));
                this.Columns.Add("IDRecorder", typeof(string));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDRecorderPlugin"], this.Columns["IDRecorder"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDRecorderPluginColumn {
                get { return this.Columns["IDRecorderPlugin"]; }
            }

            public DataColumn IDRecorderColumn {
                get { return this.Columns["IDRecorder"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public RecorderPluginRecorderRow this[int index] {
                get { return (RecorderPluginRecorderRow)this.Rows[index]; }
            }

            public RecorderPluginRecorderRow NewRecorderPluginRecorderRow() {
                return (RecorderPluginRecorderRow)this.NewRow();
            }

            public void AddRecorderPluginRecorderRow(RecorderPluginRecorderRow row) {
                this.Rows.Add(row);
            }

            public RecorderPluginRecorderRow AddRecorderPluginRecorderRow(DateTime LastModified, string IDRecorderPlugin, string IDRecorder) {
                RecorderPluginRecorderRow row = this.NewRecorderPluginRecorderRow();
                row.ItemArray = new object[] { LastModified, IDRecorderPlugin, IDRecorder };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveRecorderPluginRecorderRow(RecorderPluginRecorderRow row) {
                this.Rows.Remove(row);
            }

            public RecorderPluginRecorderRow FindByIDRecorderPluginIDRecorder(string IDRecorderPlugin, string IDRecorder) {
                return (RecorderPluginRecorderRow)this.Rows.Find(new object[] { IDRecorderPlugin, IDRecorder });
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new RecorderPluginRecorderRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(RecorderPluginRecorderRow);
            }
        }

        public partial class RecorderPluginRecorderRow : DataRow {
            internal RecorderPluginRecorderRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDRecorderPlugin {
                get { return this.IsNull("IDRecorderPlugin") ? null : (string)this["IDRecorderPlugin"]; }
                set { this["IDRecorderPlugin"] = value; }
            }

            public string IDRecorder {
                get { return this.IsNull("IDRecorder") ? null : (string)this["IDRecorder"]; }
                set { this["IDRecorder"] = value; }
            }

        }

        public partial class RecorderPluginsDataTable : TypedTableBase<RecorderPluginsRow> {
            public RecorderPluginsDataTable() {
                this.TableName = "RecorderPlugins";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDRecorderPlugin", typeof(string));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("Description", typeof(string));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDRecorderPlugin"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDRecorderPluginColumn {
                get { return this.Columns["IDRecorderPlugin"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn DescriptionColumn {
                get { return this.Columns["Description"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public RecorderPluginsRow this[int index] {
                get { return (RecorderPluginsRow)this.Rows[index]; }
            }

            public RecorderPluginsRow NewRecorderPluginsRow() {
                return (RecorderPluginsRow)this.NewRow();
            }

            public void AddRecorderPluginsRow(RecorderPluginsRow row) {
                this.Rows.Add(row);
            }

            public RecorderPluginsRow AddRecorderPluginsRow(DateTime LastModified, string IDRecorderPlugin, string Name, string Description) {
                RecorderPluginsRow row = this.NewRecorderPluginsRow();
                row.ItemArray = new object[] { LastModified, IDRecorderPlugin, Name, Description };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveRecorderPluginsRow(RecorderPluginsRow row) {
                this.Rows.Remove(row);
            }

            public RecorderPluginsRow FindByIDRecorderPlugin(string IDRecorderPlugin) {
                return (RecorderPluginsRow)this.Rows.Find(IDRecorderPlugin);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new RecorderPluginsRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(RecorderPluginsRow);
            }
        }

        public partial class RecorderPluginsRow : DataRow {
            internal RecorderPluginsRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDRecorderPlugin {
                get { return this.IsNull("IDRecorderPlugin") ? null : (string)this["IDRecorderPlugin"]; }
                set { this["IDRecorderPlugin"] = value; }
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string Description {
                get { return this.IsNull("Description") ? null : (string)this["Description"]; }
                set { this["Description"] = value; }
            }

        }

        public partial class RecordersDataTable : TypedTableBase<RecordersRow> {
            public RecordersDataTable() {
                this.TableName = "Recorders";
                this.Columns.Add("Description", typeof(string));
                this.Columns.Add("Enabled", typeof(bool));
                this.Columns.Add("IdRecorder", typeof(string));
                this.Columns.Add("IDFailoverPrimaryGroup", typeof(string));
                this.Columns.Add("IDFailoverSecondaryGroup", typeof(string));
                this.Columns.Add("IDRecorder", typeof(string));
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("MulticastSettings", typeof(string));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("SynchronizationTime", typeof(int));
            }

            public DataColumn DescriptionColumn {
                get { return this.Columns["Description"]; }
            }

            public DataColumn EnabledColumn {
                get { return this.Columns["Enabled"]; }
            }

            public DataColumn IdRecorderColumn {
                get { return this.Columns["IdRecorder"]; }
            }

            public DataColumn IDFailoverPrimaryGroupColumn {
                get { return this.Columns["IDFailoverPrimaryGroup"]; }
            }

            public DataColumn IDFailoverSecondaryGroupColumn {
                get { return this.Columns["IDFailoverSecondaryGroup"]; }
            }

            public DataColumn IDRecorderColumn {
                get { return this.Columns["IDRecorder"]; }
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn MulticastSettingsColumn {
                get { return this.Columns["MulticastSettings"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn SynchronizationTimeColumn {
                get { return this.Columns["SynchronizationTime"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public RecordersRow this[int index] {
                get { return (RecordersRow)this.Rows[index]; }
            }

            public RecordersRow NewRecordersRow() {
                return (RecordersRow)this.NewRow();
            }

            public void AddRecordersRow(RecordersRow row) {
                this.Rows.Add(row);
            }

            public void RemoveRecordersRow(RecordersRow row) {
                this.Rows.Remove(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new RecordersRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(RecordersRow);
            }
        }

        public partial class RecordersRow : DataRow {
            internal RecordersRow(DataRowBuilder rb) : base(rb) {
            }

            public string Description {
                get { return this.IsNull("Description") ? null : (string)this["Description"]; }
                set { this["Description"] = value; }
            }

            public bool Enabled {
                get { return this.Field<bool>("Enabled"); }
                set { this["Enabled"] = value; }
            }

            public string IdRecorder {
                get { return this.IsNull("IdRecorder") ? null : (string)this["IdRecorder"]; }
                set { this["IdRecorder"] = value; }
            }

            public string GetIdRecorder(DataRowVersion version = DataRowVersion.Default) {
                return (string)this["IdRecorder", version];
            }

            public string IDFailoverPrimaryGroup {
                get { return this.IsNull("IDFailoverPrimaryGroup") ? null : (string)this["IDFailoverPrimaryGroup"]; }
                set { this["IDFailoverPrimaryGroup"] = value; }
            }

            public bool IsIDFailoverPrimaryGroupNull() {
                return this.IsNull("IDFailoverPrimaryGroup");
            }

            public void SetIDFailoverPrimaryGroupNull() {
                this["IDFailoverPrimaryGroup"] = Convert.DBNull;
            }

            public string IDFailoverSecondaryGroup {
                get { return this.IsNull("IDFailoverSecondaryGroup") ? null : (string)this["IDFailoverSecondaryGroup"]; }
                set { this["IDFailoverSecondaryGroup"] = value; }
            }

            public bool IsIDFailoverSecondaryGroupNull() {
                return this.IsNull("IDFailoverSecondaryGroup");
            }

            public void SetIDFailoverSecondaryGroupNull() {
                this["IDFailoverSecondaryGroup"] = Convert.DBNull;
            }

            public string IDRecorder {
                get { return this.IsNull("IDRecorder") ? null : (string)this["IDRecorder"]; }
                set { this["IDRecorder"] = value; }
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string MulticastSettings {
                get { return this.IsNull("MulticastSettings") ? null : (string)this["MulticastSettings"]; }
                set { this["MulticastSettings"] = value; }
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public int SynchronizationTime {
                get { return this.Field<int>("SynchronizationTime"); }
                set { this["SynchronizationTime"] = value; }
            }

        }

        public partial class RecordingServerServiceDataTable : TypedTableBase<RecordingServerServiceRow> {
            public RecordingServerServiceDataTable() {
                this.TableName = "RecordingServerService";
                this.Columns.Add("certificate_configured", typeof(bool));
                this.Columns.Add("devicepack_info", typeof(string));
                this.Columns.Add("failover_udp_port", typeof(int));
                this.Columns.Add("host_name", typeof(string));
                this.Columns.Add("last_modified", typeof(DateTime));
                this.Columns.Add("pkid", typeof(string));
                this.Columns.Add("scan_ranges", typeof(string));
                this.Columns.Add("time_zone_name", typeof(string));
                this.Columns.Add("version", typeof(string));
                this.Columns.Add("webserver_hostname", typeof(string));
                this.Columns.Add("webserver_port", typeof(int));
                this.Columns.Add("x64", typeof(bool));
                this.PrimaryKey = new DataColumn[] { this.Columns["pkid"] };
            }

            public DataColumn certificate_configuredColumn {
                get { return this.Columns["certificate_configured"]; }
            }

            public DataColumn devicepack_infoColumn {
                get { return this.Columns["devicepack_info"]; }
            }

            public DataColumn failover_udp_portColumn {
                get { return this.Columns["failover_udp_port"]; }
            }

            public DataColumn host_nameColumn {
                get { return this.Columns["host_name"]; }
            }

            public DataColumn last_modifiedColumn {
                get { return this.Columns["last_modified"]; }
            }

            public DataColumn pkidColumn {
                get { return this.Columns["pkid"]; }
            }

            public DataColumn scan_rangesColumn {
                get { return this.Columns["scan_ranges"]; }
            }

            public DataColumn time_zone_nameColumn {
                get { return this.Columns["time_zone_name"]; }
            }

            public DataColumn webserver_hostnameColumn {
                get { return this.Columns["webserver_hostname"]; }
            }

            public DataColumn webserver_portColumn {
                get { return this.Columns["webserver_port"]; }
            }

            public DataColumn x64Column {
                get { return this.Columns["x64"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public RecordingServerServiceRow this[int index] {
                get { return (RecordingServerServiceRow)this.Rows[index]; }
            }

            public RecordingServerServiceRow NewRecordingServerServiceRow() {
                return (RecordingServerServiceRow)this.NewRow();
            }

            public void AddRecordingServerServiceRow(RecordingServerServiceRow row) {
                this.Rows.Add(row);
            }

            public void RemoveRecordingServerServiceRow(RecordingServerServiceRow row) {
                this.Rows.Remove(row);
            }

            public RecordingServerServiceRow FindBypkid(string pkid) {
                return (RecordingServerServiceRow)this.Rows.Find(pkid);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new RecordingServerServiceRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(RecordingServerServiceRow);
            }
        }

        public partial class RecordingServerServiceRow : DataRow {
            internal RecordingServerServiceRow(DataRowBuilder rb) : base(rb) {
            }

            public bool certificate_configured {
                get { return this.Field<bool>("certificate_configured"); }
                set { this["certificate_configured"] = value; }
            }

            public string devicepack_info {
                get { return this.IsNull("devicepack_info") ? null : (string)this["devicepack_info"]; }
                set { this["devicepack_info"] = value; }
            }

            public int failover_udp_port {
                get { return this.Field<int>("failover_udp_port"); }
                set { this["failover_udp_port"] = value; }
            }

            public string host_name {
                get { return this.IsNull("host_name") ? null : (string)this["host_name"]; }
                set { this["host_name"] = value; }
            }

            public DateTime last_modified {
                get { return this.Field<DateTime>("last_modified"); }
                set { this["last_modified"] = value; }
            }

            public string pkid {
                get { return this.IsNull("pkid") ? null : (string)this["pkid"]; }
                set { this["pkid"] = value; }
            }

            public string scan_ranges {
                get { return this.IsNull("scan_ranges") ? null : (string)this["scan_ranges"]; }
                set { this["scan_ranges"] = value; }
            }

            public string time_zone_name {
                get { return this.IsNull("time_zone_name") ? null : (string)this["time_zone_name"]; }
                set { this["time_zone_name"] = value; }
            }

            public string version {
                get { return this.IsNull("version") ? null : (string)this["version"]; }
                set { this["version"] = value; }
            }

            public string webserver_hostname {
                get { return this.IsNull("webserver_hostname") ? null : (string)this["webserver_hostname"]; }
                set { this["webserver_hostname"] = value; }
            }

            public int webserver_port {
                get { return this.Field<int>("webserver_port"); }
                set { this["webserver_port"] = value; }
            }

            public bool x64 {
                get { return this.Field<bool>("x64"); }
                set { this["x64"] = value; }
            }

        }

        public partial class RecordingServerServiceConfigurableDataTable : TypedTableBase<RecordingServerServiceConfigurableRow> {
            public RecordingServerServiceConfigurableDataTable() {
                this.TableName = "RecordingServerServiceConfigurable";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("MulticastServerAddress", typeof(string));
                this.Columns.Add("PKID", typeof(string));
                this.Columns.Add("PublicAccessEnabled", typeof(bool));
                this.Columns.Add("PublicWebServerHostname", typeof(string));
                this.Columns.Add("PublicWebServerPort", typeof(int));
                this.Columns.Add("ShutdownOnStorageFailure", typeof(bool));
                this.PrimaryKey = new DataColumn[] { this.Columns["PKID"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn MulticastServerAddressColumn {
                get { return this.Columns["MulticastServerAddress"]; }
            }

            public DataColumn PKIDColumn {
                get { return this.Columns["PKID"]; }
            }

            public DataColumn PublicAccessEnabledColumn {
                get { return this.Columns["PublicAccessEnabled"]; }
            }

            public DataColumn PublicWebServerHostnameColumn {
                get { return this.Columns["PublicWebServerHostname"]; }
            }

            public DataColumn PublicWebServerPortColumn {
                get { return this.Columns["PublicWebServerPort"]; }
            }

            public DataColumn ShutdownOnStorageFailureColumn {
                get { return this.Columns["ShutdownOnStorageFailure"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public RecordingServerServiceConfigurableRow this[int index] {
                get { return (RecordingServerServiceConfigurableRow)this.Rows[index]; }
            }

            public RecordingServerServiceConfigurableRow NewRecordingServerServiceConfigurableRow() {
                return (RecordingServerServiceConfigurableRow)this.NewRow();
            }

            public void AddRecordingServerServiceConfigurableRow(RecordingServerServiceConfigurableRow row) {
                this.Rows.Add(row);
            }

            public void RemoveRecordingServerServiceConfigurableRow(RecordingServerServiceConfigurableRow row) {
                this.Rows.Remove(row);
            }

            public RecordingServerServiceConfigurableRow FindByPKID(string PKID) {
                return (RecordingServerServiceConfigurableRow)this.Rows.Find(PKID);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new RecordingServerServiceConfigurableRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(RecordingServerServiceConfigurableRow);
            }
        }

        public partial class RecordingServerServiceConfigurableRow : DataRow {
            internal RecordingServerServiceConfigurableRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string MulticastServerAddress {
                get { return this.IsNull("MulticastServerAddress") ? null : (string)this["MulticastServerAddress"]; }
                set { this["MulticastServerAddress"] = value; }
            }

            public string PKID {
                get { return this.IsNull("PKID") ? null : (string)this["PKID"]; }
                set { this["PKID"] = value; }
            }

            public bool PublicAccessEnabled {
                get { return this.Field<bool>("PublicAccessEnabled"); }
                set { this["PublicAccessEnabled"] = value; }
            }

            public string PublicWebServerHostname {
                get { return this.IsNull("PublicWebServerHostname") ? null : (string)this["PublicWebServerHostname"]; }
                set { this["PublicWebServerHostname"] = value; }
            }

            public int PublicWebServerPort {
                get { return this.Field<int>("PublicWebServerPort"); }
                set { this["PublicWebServerPort"] = value; }
            }

            public bool ShutdownOnStorageFailure {
                get { return this.Field<bool>("ShutdownOnStorageFailure"); }
                set { this["ShutdownOnStorageFailure"] = value; }
            }

        }

        public partial class RecordingServerServiceRecorderDataTable : TypedTableBase<RecordingServerServiceRecorderRow> {
            public RecordingServerServiceRecorderDataTable() {
                this.TableName = "RecordingServerServiceRecorder";
                this.Columns.Add("active", typeof(bool));
                this.Columns.Add("last_modified", typeof(DateTime));
                this.Columns.Add("recorder_id", typeof(string));
                this.Columns.Add("recording_server_service_id", typeof(string));
                this.Columns.Add("type", typeof(int));
            }

            public DataColumn activeColumn {
                get { return this.Columns["active"]; }
            }

            public DataColumn last_modifiedColumn {
                get { return this.Columns["last_modified"]; }
            }

            public DataColumn recorder_idColumn {
                get { return this.Columns["recorder_id"]; }
            }

            public DataColumn recording_server_service_idColumn {
                get { return this.Columns["recording_server_service_id"]; }
            }

            public DataColumn typeColumn {
                get { return this.Columns["type"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public RecordingServerServiceRecorderRow this[int index] {
                get { return (RecordingServerServiceRecorderRow)this.Rows[index]; }
            }

            public RecordingServerServiceRecorderRow NewRecordingServerServiceRecorderRow() {
                return (RecordingServerServiceRecorderRow)this.NewRow();
            }

            public void AddRecordingServerServiceRecorderRow(RecordingServerServiceRecorderRow row) {
                this.Rows.Add(row);
            }

            public void RemoveRecordingServerServiceRecorderRow(RecordingServerServiceRecorderRow row) {
                this.Rows.Remove(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new RecordingServerServiceRecorderRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(RecordingServerServiceRecorderRow);
            }
        }

        public partial class RecordingServerServiceRecorderRow : DataRow {
            internal RecordingServerServiceRecorderRow(DataRowBuilder rb) : base(rb) {
            }

            public bool active {
                get { return this.Field<bool>("active"); }
                set { this["active"] = value; }
            }

            public DateTime last_modified {
                get { return this.Field<DateTime>("last_modified"); }
                set { this["last_modified"] = value; }
            }

            public string recorder_id {
                get { return this.IsNull("recorder_id") ? null : (string)this["recorder_id"]; }
                set { this["recorder_id"] = value; }
            }

            public string recording_server_service_id {
                get { return this.IsNull("recording_server_service_id") ? null : (string)this["recording_server_service_id"]; }
                set { this["recording_server_service_id"] = value; }
            }

            public int type {
                get { return this.Field<int>("type"); }
                set { this["type"] = value; }
            }

        }

        public partial class RecordingStorageDeviceDataTable : TypedTableBase<RecordingStorageDeviceRow> {
            public RecordingStorageDeviceDataTable() {
                this.TableName = "RecordingStorageDevice";
                this.Columns.Add("recordingstorage_id", typeof(string));
                this.Columns.Add("device_id", typeof(string));
                this.Columns.Add("recording_enabled", typeof(bool));
                this.Columns.Add("recording_framerate", typeof(int));
                this.Columns.Add("prebuffer_enabled", typeof(bool));
                this.Columns.Add("prebuffer_seconds", typeof(int));
                this.Columns.Add("prebuffer_in_memory", typeof(bool));
                this.Columns.Add("edgestorage_enabled", typeof(bool));
                this.Columns.Add("edgestorage_playback", typeof(bool));
                this.Columns.Add("record_keyframes", typeof(bool));
                this.Columns.Add("manual_timeout_enabled", typeof(bool));
                this.Columns.Add("manual_timeout", typeof(int));
                this.Columns.Add("record_on_related_devices", typeof(bool));
                this.Columns.Add("LastModified", typeof(DateTime));
                this.PrimaryKey = new DataColumn[] { this.Columns["recordingstorage_id"] };
            }

            public DataColumn recordingstorage_idColumn {
                get { return this.Columns["recordingstorage_id"]; }
            }

            public DataColumn device_idColumn {
                get { return this.Columns["device_id"]; }
            }

            public DataColumn recording_enabledColumn {
                get { return this.Columns["recording_enabled"]; }
            }

            public DataColumn recording_framerateColumn {
                get { return this.Columns["recording_framerate"]; }
            }

            public DataColumn prebuffer_enabledColumn {
                get { return this.Columns["prebuffer_enabled"]; }
            }

            public DataColumn prebuffer_secondsColumn {
                get { return this.Columns["prebuffer_seconds"]; }
            }

            public DataColumn prebuffer_in_memoryColumn {
                get { return this.Columns["prebuffer_in_memory"]; }
            }

            public DataColumn edgestorage_enabledColumn {
                get { return this.Columns["edgestorage_enabled"]; }
            }

            public DataColumn edgestorage_playbackColumn {
                get { return this.Columns["edgestorage_playback"]; }
            }

            public DataColumn record_keyframesColumn {
                get { return this.Columns["record_keyframes"]; }
            }

            public DataColumn manual_timeout_enabledColumn {
                get { return this.Columns["manual_timeout_enabled"]; }
            }

            public DataColumn manual_timeoutColumn {
                get { return this.Columns["manual_timeout"]; }
            }

            public DataColumn record_on_related_devicesColumn {
                get { return this.Columns["record_on_related_devices"]; }
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public RecordingStorageDeviceRow this[int index] {
                get { return (RecordingStorageDeviceRow)this.Rows[index]; }
            }

            public RecordingStorageDeviceRow NewRecordingStorageDeviceRow() {
                return (RecordingStorageDeviceRow)this.NewRow();
            }

            public void AddRecordingStorageDeviceRow(RecordingStorageDeviceRow row) {
                this.Rows.Add(row);
            }

            public void RemoveRecordingStorageDeviceRow(RecordingStorageDeviceRow row) {
                this.Rows.Remove(row);
            }

            public RecordingStorageDeviceRow FindByrecordingstorage_id(string recordingstorage_id) {
                return (RecordingStorageDeviceRow)this.Rows.Find(recordingstorage_id);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new RecordingStorageDeviceRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(RecordingStorageDeviceRow);
            }
        }

        public partial class RecordingStorageDeviceRow : DataRow {
            internal RecordingStorageDeviceRow(DataRowBuilder rb) : base(rb) {
            }

            public string recordingstorage_id {
                get { return this.IsNull("recordingstorage_id") ? null : (string)this["recordingstorage_id"]; }
                set { this["recordingstorage_id"] = value; }
            }

            public string device_id {
                get { return this.IsNull("device_id") ? null : (string)this["device_id"]; }
                set { this["device_id"] = value; }
            }

            public bool recording_enabled {
                get { return this.Field<bool>("recording_enabled"); }
                set { this["recording_enabled"] = value; }
            }

            public int recording_framerate {
                get { return this.Field<int>("recording_framerate"); }
                set { this["recording_framerate"] = value; }
            }

            public bool prebuffer_enabled {
                get { return this.Field<bool>("prebuffer_enabled"); }
                set { this["prebuffer_enabled"] = value; }
            }

            public int prebuffer_seconds {
                get { return this.Field<int>("prebuffer_seconds"); }
                set { this["prebuffer_seconds"] = value; }
            }

            public bool prebuffer_in_memory {
                get { return this.Field<bool>("prebuffer_in_memory"); }
                set { this["prebuffer_in_memory"] = value; }
            }

            public bool edgestorage_enabled {
                get { return this.Field<bool>("edgestorage_enabled"); }
                set { this["edgestorage_enabled"] = value; }
            }

            public bool edgestorage_playback {
                get { return this.Field<bool>("edgestorage_playback"); }
                set { this["edgestorage_playback"] = value; }
            }

            public bool record_keyframes {
                get { return this.Field<bool>("record_keyframes"); }
                set { this["record_keyframes"] = value; }
            }

            public bool manual_timeout_enabled {
                get { return this.Field<bool>("manual_timeout_enabled"); }
                set { this["manual_timeout_enabled"] = value; }
            }

            public int manual_timeout {
                get { return this.Field<int>("manual_timeout"); }
                set { this["manual_timeout"] = value; }
            }

            public bool record_on_related_devices {
                get { return this.Field<bool>("record_on_related_devices"); }
                set { this["record_on_related_devices"] = value; }
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string GetDeviceId(DataRowVersion version = DataRowVersion.Default) {
                return (string)this["device_id", version];
            }

            public string GetRecordingStorageId(DataRowVersion version = DataRowVersion.Default) {
                return (string)this["recordingstorage_id", version];
            }

        }

        public partial class RegisteredDeviceTypesDataTable : TypedTableBase<RegisteredDeviceTypesRow> {
            public RegisteredDeviceTypesDataTable() {
                this.TableName = "RegisteredDeviceTypes";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("DeviceType", typeof(string));
                this.Columns.Add("Description", typeof(string));
                this.Columns.Add("SortOrder", typeof(int));
                this.Columns.Add("PrimaryIconNumber", typeof(int));
                this.Columns.Add("IsRecordingDevice", typeof(bool));
                this.PrimaryKey = new DataColumn[] { this.Columns["DeviceType"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn DeviceTypeColumn {
                get { return this.Columns["DeviceType"]; }
            }

            public DataColumn DescriptionColumn {
                get { return this.Columns["Description"]; }
            }

            public DataColumn SortOrderColumn {
                get { return this.Columns["SortOrder"]; }
            }

            public DataColumn PrimaryIconNumberColumn {
                get { return this.Columns["PrimaryIconNumber"]; }
            }

            public DataColumn IsRecordingDeviceColumn {
                get { return this.Columns["IsRecordingDevice"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public RegisteredDeviceTypesRow this[int index] {
                get { return (RegisteredDeviceTypesRow)this.Rows[index]; }
            }

            public RegisteredDeviceTypesRow NewRegisteredDeviceTypesRow() {
                return (RegisteredDeviceTypesRow)this.NewRow();
            }

            public void AddRegisteredDeviceTypesRow(RegisteredDeviceTypesRow row) {
                this.Rows.Add(row);
            }

            public RegisteredDeviceTypesRow AddRegisteredDeviceTypesRow(DateTime LastModified, string DeviceType, string Description, int SortOrder, int PrimaryIconNumber, bool IsRecordingDevice) {
                RegisteredDeviceTypesRow row = this.NewRegisteredDeviceTypesRow();
                row.ItemArray = new object[] { LastModified, DeviceType, Description, SortOrder, PrimaryIconNumber, IsRecordingDevice };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveRegisteredDeviceTypesRow(RegisteredDeviceTypesRow row) {
                this.Rows.Remove(row);
            }

            public RegisteredDeviceTypesRow FindByDeviceType(string DeviceType) {
                return (RegisteredDeviceTypesRow)this.Rows.Find(DeviceType);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new RegisteredDeviceTypesRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(RegisteredDeviceTypesRow);
            }
        }

        public partial class RegisteredDeviceTypesRow : DataRow {
            internal RegisteredDeviceTypesRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string DeviceType {
                get { return this.IsNull("DeviceType") ? null : (string)this["DeviceType"]; }
                set { this["DeviceType"] = value; }
            }

            public string Description {
                get { return this.IsNull("Description") ? null : (string)this["Description"]; }
                set { this["Description"] = value; }
            }

            public int SortOrder {
                get { return this.Field<int>("SortOrder"); }
                set { this["SortOrder"] = value; }
            }

            public int PrimaryIconNumber {
                get { return this.Field<int>("PrimaryIconNumber"); }
                set { this["PrimaryIconNumber"] = value; }
            }

            public bool IsRecordingDevice {
                get { return this.Field<bool>("IsRecordingDevice"); }
                set { this["IsRecordingDevice"] = value; }
            }

        }

        public partial class RegisteredServersDataTable : TypedTableBase<RegisteredServersRow> {
            public RegisteredServersDataTable() {
                this.TableName = "RegisteredServers";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDServer", typeof(string));
                this.Columns.Add("Type", typeof(string));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("Description", typeof(string));
                this.Columns.Add("Addresses", typeof(string));
                this.Columns.Add("Trusted", typeof(bool));
                this.Columns.Add("CustomData", typeof(string));
                this.Columns.Add("Enabled", typeof(bool));
                this.Columns.Add("EndpointDefinitions", typeof(string));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDServer"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDServerColumn {
                get { return this.Columns["IDServer"]; }
            }

            public DataColumn TypeColumn {
                get { return this.Columns["Type"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn DescriptionColumn {
                get { return this.Columns["Description"]; }
            }

            public DataColumn AddressesColumn {
                get { return this.Columns["Addresses"]; }
            }

            public DataColumn TrustedColumn {
                get { return this.Columns["Trusted"]; }
            }

            public DataColumn CustomDataColumn {
                get { return this.Columns["CustomData"]; }
            }

            public DataColumn EnabledColumn {
                get { return this.Columns["Enabled"]; }
            }

            public DataColumn EndpointDefinitionsColumn {
                get { return this.Columns["EndpointDefinitions"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public RegisteredServersRow this[int index] {
                get { return (RegisteredServersRow)this.Rows[index]; }
            }

            public RegisteredServersRow NewRegisteredServersRow() {
                return (RegisteredServersRow)this.NewRow();
            }

            public void AddRegisteredServersRow(RegisteredServersRow row) {
                this.Rows.Add(row);
            }

            public RegisteredServersRow AddRegisteredServersRow(DateTime LastModified, string IDServer, string Type, string Name, string Description, string Addresses, bool Trusted, string CustomData, bool Enabled, string EndpointDefinitions) {
                RegisteredServersRow row = this.NewRegisteredServersRow();
                row.ItemArray = new object[] { LastModified, IDServer, Type, Name, Description, Addresses, Trusted, CustomData, Enabled, EndpointDefinitions };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveRegisteredServersRow(RegisteredServersRow row) {
                this.Rows.Remove(row);
            }

            public RegisteredServersRow FindByIDServer(string IDServer) {
                return (RegisteredServersRow)this.Rows.Find(IDServer);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new RegisteredServersRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(RegisteredServersRow);
            }
        }

        public partial class RegisteredServersRow : DataRow {
            internal RegisteredServersRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDServer {
                get { return this.IsNull("IDServer") ? null : (string)this["IDServer"]; }
                set { this["IDServer"] = value; }
            }

            public string Type {
                get { return this.IsNull("Type") ? null : (string)this["Type"]; }
                set { this["Type"] = value; }
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string Description {
                get { return this.IsNull("Description") ? null : (string)this["Description"]; }
                set { this["Description"] = value; }
            }

            public string Addresses {
                get { return this.IsNull("Addresses") ? null : (string)this["Addresses"]; }
                set { this["Addresses"] = value; }
            }

            public bool Trusted {
                get { return this.Field<bool>("Trusted"); }
                set { this["Trusted"] = value; }
            }

            public string CustomData {
                get { return this.IsNull("CustomData") ? null : (string)this["CustomData"]; }
                set { this["CustomData"] = value; }
            }

            public bool Enabled {
                get { return this.Field<bool>("Enabled"); }
                set { this["Enabled"] = value; }
            }

            public string EndpointDefinitions {
                get { return this.IsNull("EndpointDefinitions") ? null : (string)this["EndpointDefinitions"]; }
                set { this["EndpointDefinitions"] = value; }
            }

        }

        public partial class RuleGroupsDataTable : TypedTableBase<RuleGroupsRow> {
            public RuleGroupsDataTable() {
                this.TableName = "RuleGroups";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDRuleGroup", typeof(string));
                this.Columns.Add("IDParentRuleGroup", typeof(string));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("Description", typeof(string));
                this.Columns.Add("BuiltIn", typeof(bool));
                this.Columns.Add("AutoInsertNew", typeof(bool));
                this.Columns.Add("IsUserControlled", typeof(bool));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDRuleGroup"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDRuleGroupColumn {
                get { return this.Columns["IDRuleGroup"]; }
            }

            public DataColumn IDParentRuleGroupColumn {
                get { return this.Columns["IDParentRuleGroup"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn DescriptionColumn {
                get { return this.Columns["Description"]; }
            }

            public DataColumn BuiltInColumn {
                get { return this.Columns["BuiltIn"]; }
            }

            public DataColumn AutoInsertNewColumn {
                get { return this.Columns["AutoInsertNew"]; }
            }

            public DataColumn IsUserControlledColumn {
                get { return this.Columns["IsUserControlled"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public RuleGroupsRow this[int index] {
                get { return (RuleGroupsRow)this.Rows[index]; }
            }

            public RuleGroupsRow NewRuleGroupsRow() {
                return (RuleGroupsRow)this.NewRow();
            }

            public void AddRuleGroupsRow(RuleGroupsRow row) {
                this.Rows.Add(row);
            }

            public RuleGroupsRow AddRuleGroupsRow(DateTime LastModified, string IDRuleGroup, string IDParentRuleGroup, string Name, string Description, bool BuiltIn, bool AutoInsertNew, bool IsUserControlled) {
                RuleGroupsRow row = this.NewRuleGroupsRow();
                row.ItemArray = new object[] { LastModified, IDRuleGroup, IDParentRuleGroup, Name, Description, BuiltIn, AutoInsertNew, IsUserControlled };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveRuleGroupsRow(RuleGroupsRow row) {
                this.Rows.Remove(row);
            }

            public RuleGroupsRow FindByIDRuleGroup(string IDRuleGroup) {
                return (RuleGroupsRow)this.Rows.Find(IDRuleGroup);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new RuleGroupsRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(RuleGroupsRow);
            }
        }

        public partial class RuleGroupsRow : DataRow {
            internal RuleGroupsRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDRuleGroup {
                get { return this.IsNull("IDRuleGroup") ? null : (string)this["IDRuleGroup"]; }
                set { this["IDRuleGroup"] = value; }
            }

            public string IDParentRuleGroup {
                get { return this.IsNull("IDParentRuleGroup") ? null : (string)this["IDParentRuleGroup"]; }
                set { this["IDParentRuleGroup"] = value; }
            }

            public bool IsIDParentRuleGroupNull() {
                return this.IsNull("IDParentRuleGroup");
            }

            public void SetIDParentRuleGroupNull() {
                this["IDParentRuleGroup"] = Convert.DBNull;
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string Description {
                get { return this.IsNull("Description") ? null : (string)this["Description"]; }
                set { this["Description"] = value; }
            }

            public bool BuiltIn {
                get { return this.Field<bool>("BuiltIn"); }
                set { this["BuiltIn"] = value; }
            }

            public bool AutoInsertNew {
                get { return this.Field<bool>("AutoInsertNew"); }
                set { this["AutoInsertNew"] = value; }
            }

            public bool IsUserControlled {
                get { return this.Field<bool>("IsUserControlled"); }
                set { this["IsUserControlled"] = value; }
            }

        }

        public partial class RuleVariablesDataTable : TypedTableBase<RuleVariablesRow> {
            public RuleVariablesDataTable() {
                this.TableName = "RuleVariables";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDVariable", typeof(string));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("Description", typeof(string));
                this.Columns.Add("Value", typeof(string));
                this.Columns.Add("Reset", typeof(bool));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDVariable"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDVariableColumn {
                get { return this.Columns["IDVariable"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn DescriptionColumn {
                get { return this.Columns["Description"]; }
            }

            public DataColumn ValueColumn {
                get { return this.Columns["Value"]; }
            }

            public DataColumn ResetColumn {
                get { return this.Columns["Reset"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public RuleVariablesRow this[int index] {
                get { return (RuleVariablesRow)this.Rows[index]; }
            }

            public RuleVariablesRow NewRuleVariablesRow() {
                return (RuleVariablesRow)this.NewRow();
            }

            public void AddRuleVariablesRow(RuleVariablesRow row) {
                this.Rows.Add(row);
            }

            public RuleVariablesRow AddRuleVariablesRow(DateTime LastModified, string IDVariable, string Name, string Description, string Value, bool Reset) {
                RuleVariablesRow row = this.NewRuleVariablesRow();
                row.ItemArray = new object[] { LastModified, IDVariable, Name, Description, Value, Reset };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveRuleVariablesRow(RuleVariablesRow row) {
                this.Rows.Remove(row);
            }

            public RuleVariablesRow FindByIDVariable(string IDVariable) {
                return (RuleVariablesRow)this.Rows.Find(IDVariable);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new RuleVariablesRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(RuleVariablesRow);
            }
        }

        public partial class RuleVariablesRow : DataRow {
            internal RuleVariablesRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDVariable {
                get { return this.IsNull("IDVariable") ? null : (string)this["IDVariable"]; }
                set { this["IDVariable"] = value; }
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string Description {
                get { return this.IsNull("Description") ? null : (string)this["Description"]; }
                set { this["Description"] = value; }
            }

            public string Value {
                get { return this.IsNull("Value") ? null : (string)this["Value"]; }
                set { this["Value"] = value; }
            }

            public bool Reset {
                get { return this.Field<bool>("Reset"); }
                set { this["Reset"] = value; }
            }

        }

        public partial class RulesDataTable : TypedTableBase<RulesRow> {
            public RulesDataTable() {
                this.TableName = "Rules";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDRule", typeof(string));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("Description", typeof(string));
                this.Columns.Add("Definition", typeof(string));
                this.Columns.Add("Enabled", typeof(bool));
                this.Columns.Add("Priority", typeof(int));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDRule"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDRuleColumn {
                get { return this.Columns["IDRule"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn DescriptionColumn {
                get { return this.Columns["Description"]; }
            }

            public DataColumn DefinitionColumn {
                get { return this.Columns["Definition"]; }
            }

            public DataColumn EnabledColumn {
                get { return this.Columns["Enabled"]; }
            }

            public DataColumn PriorityColumn {
                get { return this.Columns["Priority"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public RulesRow this[int index] {
                get { return (RulesRow)this.Rows[index]; }
            }

            public RulesRow NewRulesRow() {
                return (RulesRow)this.NewRow();
            }

            public void AddRulesRow(RulesRow row) {
                this.Rows.Add(row);
            }

            public RulesRow AddRulesRow(DateTime LastModified, string IDRule, string Name, string Description, string Definition, bool Enabled, int Priority) {
                RulesRow row = this.NewRulesRow();
                row.ItemArray = new object[] { LastModified, IDRule, Name, Description, Definition, Enabled, Priority };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveRulesRow(RulesRow row) {
                this.Rows.Remove(row);
            }

            public RulesRow FindByIDRule(string IDRule) {
                return (RulesRow)this.Rows.Find(IDRule);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new RulesRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(RulesRow);
            }
        }

        public partial class RulesRow : DataRow {
            internal RulesRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDRule {
                get { return this.IsNull("IDRule") ? null : (string)this["IDRule"]; }
                set { this["IDRule"] = value; }
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string Description {
                get { return this.IsNull("Description") ? null : (string)this["Description"]; }
                set { this["Description"] = value; }
            }

            public string Definition {
                get { return this.IsNull("Definition") ? null : (string)this["Definition"]; }
                set { this["Definition"] = value; }
            }

            public string GetDefinition(DataRowVersion version = DataRowVersion.Default) {
                return (string)this["Definition", version];
            }

            public bool Enabled {
                get { return this.Field<bool>("Enabled"); }
                set { this["Enabled"] = value; }
            }

            public bool GetEnabled(DataRowVersion version = DataRowVersion.Default) {
                return (bool)this["Enabled", version];
            }

            public int Priority {
                get { return this.Field<int>("Priority"); }
                set { this["Priority"] = value; }
            }

            public int GetPriority(DataRowVersion version = DataRowVersion.Default) {
                return (int)this["Priority", version];
            }

        }

        public partial class ServerGroupDataTable : TypedTableBase<ServerGroupRow> {
            public ServerGroupDataTable() {
                this.TableName = "ServerGroup";
                this.Columns.Add("IDServerGroup", typeof(string));
                this.Columns.Add("IDParentGroup", typeof(string));
            }

            public DataColumn IDServerGroupColumn {
                get { return this.Columns["IDServerGroup"]; }
            }

            public DataColumn IDParentGroupColumn {
                get { return this.Columns["IDParentGroup"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public ServerGroupRow this[int index] {
                get { return (ServerGroupRow)this.Rows[index]; }
            }

            public ServerGroupRow NewServerGroupRow() {
                return (ServerGroupRow)this.NewRow();
            }

            public void AddServerGroupRow(ServerGroupRow row) {
                this.Rows.Add(row);
            }

            public void RemoveServerGroupRow(ServerGroupRow row) {
                this.Rows.Remove(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new ServerGroupRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(ServerGroupRow);
            }
        }

        public partial class ServerGroupRow : DataRow {
            internal ServerGroupRow(DataRowBuilder rb) : base(rb) {
            }

            public string IDServerGroup {
                get { return this.IsNull("IDServerGroup") ? null : (string)this["IDServerGroup"]; }
                set { this["IDServerGroup"] = value; }
            }

            public string GetIDServerGroup(DataRowVersion version = DataRowVersion.Default) {
                return (string)this["IDServerGroup", version];
            }

            public string IDParentGroup {
                get { return this.IsNull("IDParentGroup") ? null : (string)this["IDParentGroup"]; }
                set { this["IDParentGroup"] = value; }
            }

        }

        public partial class ServerGroupMembershipDataTable : TypedTableBase<ServerGroupMembershipRow> {
            public ServerGroupMembershipDataTable() {
                this.TableName = "ServerGroupMembership";
                this.Columns.Add("IDObject", typeof(string));
                this.Columns.Add("IDServerGroup", typeof(string));
            }

            public DataColumn IDObjectColumn {
                get { return this.Columns["IDObject"]; }
            }

            public DataColumn IDServerGroupColumn {
                get { return this.Columns["IDServerGroup"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public ServerGroupMembershipRow this[int index] {
                get { return (ServerGroupMembershipRow)this.Rows[index]; }
            }

            public ServerGroupMembershipRow NewServerGroupMembershipRow() {
                return (ServerGroupMembershipRow)this.NewRow();
            }

            public void AddServerGroupMembershipRow(ServerGroupMembershipRow row) {
                this.Rows.Add(row);
            }

            public void RemoveServerGroupMembershipRow(ServerGroupMembershipRow row) {
                this.Rows.Remove(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new ServerGroupMembershipRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(ServerGroupMembershipRow);
            }
        }

        public partial class ServerGroupMembershipRow : DataRow {
            internal ServerGroupMembershipRow(DataRowBuilder rb) : base(rb) {
            }

            public string IDObject {
                get { return this.IsNull("IDObject") ? null : (string)this["IDObject"]; }
                set { this["IDObject"] = value; }
            }

            public string GetIDObject(DataRowVersion version = DataRowVersion.Default) {
                return (string)this["IDObject", version];
            }

            public string IDServerGroup {
                get { return this.IsNull("IDServerGroup") ? null : (string)this["IDServerGroup"]; }
                set { this["IDServerGroup"] = value; }
            }

            public string GetIDServerGroup(DataRowVersion version = DataRowVersion.Default) {
                return (string)this["IDServerGroup", version];
            }

        }

        public partial class SystemSettingsDataTable : TypedTableBase<SystemSettingsRow> {
            public SystemSettingsDataTable() {
                this.TableName = "SystemSettings";
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("Setting", typeof(string));
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn SettingColumn {
                get { return this.Columns["Setting"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public SystemSettingsRow this[int index] {
                get { return (SystemSettingsRow)this.Rows[index]; }
            }

            public SystemSettingsRow NewSystemSettingsRow() {
                return (SystemSettingsRow)this.NewRow();
            }

            public void AddSystemSettingsRow(SystemSettingsRow row) {
                this.Rows.Add(row);
            }

            public void RemoveSystemSettingsRow(SystemSettingsRow row) {
                this.Rows.Remove(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new SystemSettingsRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(SystemSettingsRow);
            }
        }

        public partial class SystemSettingsRow : DataRow {
            internal SystemSettingsRow(DataRowBuilder rb) : base(rb) {
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string Setting {
                get { return this.IsNull("Setting") ? null : (string)this["Setting"]; }
                set { this["Setting"] = value; }
            }

        }

        public partial class TimeProfileDataTable : TypedTableBase<TimeProfileRow> {
            public TimeProfileDataTable() {
                this.TableName = "TimeProfile";
                this.Columns.Add("name", typeof(string));
                this.Columns.Add("description", typeof(string));
                this.Columns.Add("type", typeof(string));
                this.Columns.Add("pkid", typeof(string));
                this.Columns.Add("xml_data", typeof(string));
                this.Columns.Add("created", typeof(DateTime));
                this.Columns.Add("last_modified", typeof(DateTime));
                this.PrimaryKey = new DataColumn[] { this.Columns["pkid"] };
            }

            public DataColumn nameColumn {
                get { return this.Columns["name"]; }
            }

            public DataColumn descriptionColumn {
                get { return this.Columns["description"]; }
            }

            public DataColumn typeColumn {
                get { return this.Columns["type"]; }
            }

            public DataColumn pkidColumn {
                get { return this.Columns["pkid"]; }
            }

            public DataColumn xml_dataColumn {
                get { return this.Columns["xml_data"]; }
            }

            public DataColumn createdColumn {
                get { return this.Columns["created"]; }
            }

            public DataColumn last_modifiedColumn {
                get { return this.Columns["last_modified"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public TimeProfileRow this[int index] {
                get { return (TimeProfileRow)this.Rows[index]; }
            }

            public TimeProfileRow NewTimeProfileRow() {
                return (TimeProfileRow)this.NewRow();
            }

            public void AddTimeProfileRow(TimeProfileRow row) {
                this.Rows.Add(row);
            }

            public TimeProfileRow AddTimeProfileRow(string name, string description, string type, string pkid, string xml_data, DateTime created, DateTime last_modified) {
                TimeProfileRow row = this.NewTimeProfileRow();
                row.ItemArray = new object[] { name, description, type, pkid, xml_data, created, last_modified };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveTimeProfileRow(TimeProfileRow row) {
                this.Rows.Remove(row);
            }

            public TimeProfileRow FindBypkid(string pkid) {
                return (TimeProfileRow)this.Rows.Find(pkid);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new TimeProfileRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(TimeProfileRow);
            }
        }

        public partial class TimeProfileRow : DataRow {
            internal TimeProfileRow(DataRowBuilder rb) : base(rb) {
            }

            public string name {
                get { return this.IsNull("name") ? null : (string)this["name"]; }
                set { this["name"] = value; }
            }

            public string description {
                get { return this.IsNull("description") ? null : (string)this["description"]; }
                set { this["description"] = value; }
            }

            public string type {
                get { return this.IsNull("type") ? null : (string)this["type"]; }
                set { this["type"] = value; }
            }

            public string pkid {
                get { return this.IsNull("pkid") ? null : (string)this["pkid"]; }
                set { this["pkid"] = value; }
            }

            public string xml_data {
                get { return this.IsNull("xml_data") ? null : (string)this["xml_data"]; }
                set { this["xml_data"] = value; }
            }

            public DateTime created {
                get { return this.Field<DateTime>("created"); }
                set { this["created"] = value; }
            }

            public DateTime last_modified {
                get { return this.Field<DateTime>("last_modified"); }
                set { this["last_modified"] = value; }
            }

            public string GetPkid(DataRowVersion version = DataRowVersion.Default) {
                return (string)this["pkid", version];
            }

        }

        public partial class ViewGroupDataDataTable : TypedTableBase<ViewGroupDataRow> {
            public ViewGroupDataDataTable() {
                this.TableName = "ViewGroupData";
                this.Columns.Add("DataVersion", typeof(int));
                this.Columns.Add("GroupDataXml", typeof(string));
                this.Columns.Add("IDViewGroup", typeof(string));
                this.Columns.Add("IDViewGroupType", typeof(string));
                this.Columns.Add("ModifiedDate", typeof(DateTime));
                this.Columns.Add("ModifiedUser", typeof(string));
                this.Columns.Add("XmlVersion", typeof(int));
            }

            public DataColumn DataVersionColumn {
                get { return this.Columns["DataVersion"]; }
            }

            public DataColumn GroupDataXmlColumn {
                get { return this.Columns["GroupDataXml"]; }
            }

            public DataColumn IDViewGroupColumn {
                get { return this.Columns["IDViewGroup"]; }
            }

            public DataColumn IDViewGroupTypeColumn {
                get { return this.Columns["IDViewGroupType"]; }
            }

            public DataColumn ModifiedDateColumn {
                get { return this.Columns["ModifiedDate"]; }
            }

            public DataColumn ModifiedUserColumn {
                get { return this.Columns["ModifiedUser"]; }
            }

            public DataColumn XmlVersionColumn {
                get { return this.Columns["XmlVersion"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public ViewGroupDataRow this[int index] {
                get { return (ViewGroupDataRow)this.Rows[index]; }
            }

            public ViewGroupDataRow NewViewGroupDataRow() {
                return (ViewGroupDataRow)this.NewRow();
            }

            public void AddViewGroupDataRow(ViewGroupDataRow row) {
                this.Rows.Add(row);
            }

            public void RemoveViewGroupDataRow(ViewGroupDataRow row) {
                this.Rows.Remove(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new ViewGroupDataRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(ViewGroupDataRow);
            }
        }

        public partial class ViewGroupDataRow : DataRow {
            internal ViewGroupDataRow(DataRowBuilder rb) : base(rb) {
            }

            public int DataVersion {
                get { return this.Field<int>("DataVersion"); }
                set { this["DataVersion"] = value; }
            }

            public string GroupDataXml {
                get { return this.IsNull("GroupDataXml") ? null : (string)this["GroupDataXml"]; }
                set { this["GroupDataXml"] = value; }
            }

            public string IDViewGroup {
                get { return this.IsNull("IDViewGroup") ? null : (string)this["IDViewGroup"]; }
                set { this["IDViewGroup"] = value; }
            }

            public string IDViewGroupType {
                get { return this.IsNull("IDViewGroupType") ? null : (string)this["IDViewGroupType"]; }
                set { this["IDViewGroupType"] = value; }
            }

            public DateTime ModifiedDate {
                get { return this.Field<DateTime>("ModifiedDate"); }
                set { this["ModifiedDate"] = value; }
            }

            public string ModifiedUser {
                get { return this.IsNull("ModifiedUser") ? null : (string)this["ModifiedUser"]; }
                set { this["ModifiedUser"] = value; }
            }

            public int XmlVersion {
                get { return this.Field<int>("XmlVersion"); }
                set { this["XmlVersion"] = value; }
            }

        }

        public partial class ViewGroupsDataTable : TypedTableBase<ViewGroupsRow> {
            public ViewGroupsDataTable() {
                this.TableName = "ViewGroups";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDViewGroup", typeof(string));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("Type", typeof(int));
                this.Columns.Add("OwnerSID", typeof(string));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDViewGroup"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDViewGroupColumn {
                get { return this.Columns["IDViewGroup"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn TypeColumn {
                get { return this.Columns["Type"]; }
            }

            public DataColumn OwnerSIDColumn {
                get { return this.Columns["OwnerSID"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public ViewGroupsRow this[int index] {
                get { return (ViewGroupsRow)this.Rows[index]; }
            }

            public ViewGroupsRow NewViewGroupsRow() {
                return (ViewGroupsRow)this.NewRow();
            }

            public void AddViewGroupsRow(ViewGroupsRow row) {
                this.Rows.Add(row);
            }

            public ViewGroupsRow AddViewGroupsRow(DateTime LastModified, string IDViewGroup, string Name, int Type, string OwnerSID) {
                ViewGroupsRow row = this.NewViewGroupsRow();
                row.ItemArray = new object[] { LastModified, IDViewGroup, Name, Type, OwnerSID };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveViewGroupsRow(ViewGroupsRow row) {
                this.Rows.Remove(row);
            }

            public ViewGroupsRow FindByIDViewGroup(string IDViewGroup) {
                return (ViewGroupsRow)this.Rows.Find(IDViewGroup);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new ViewGroupsRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(ViewGroupsRow);
            }
        }

        public partial class ViewGroupsRow : DataRow {
            internal ViewGroupsRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDViewGroup {
                get { return this.IsNull("IDViewGroup") ? null : (string)this["IDViewGroup"]; }
                set { this["IDViewGroup"] = value; }
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public int Type {
                get { return this.Field<int>("Type"); }
                set { this["Type"] = value; }
            }

            public string OwnerSID {
                get { return this.IsNull("OwnerSID") ? null : (string)this["OwnerSID"]; }
                set { this["OwnerSID"] = value; }
            }

        }

        public partial class ExternalPluginsDataTable : TypedTableBase<ExternalPluginsRow> {
            public ExternalPluginsDataTable() {
                this.TableName = "ExternalPlugins";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("PluginID", typeof(string));
                this.Columns.Add("PluginType", typeof(string));
                this.Columns.Add("Data", typeof(string));
                this.PrimaryKey = new DataColumn[] { this.Columns["PluginID"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn PluginIDColumn {
                get { return this.Columns["PluginID"]; }
            }

            public DataColumn PluginTypeColumn {
                get { return this.Columns["PluginType"]; }
            }

            public DataColumn DataColumn {
                get { return this.Columns["Data"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public ExternalPluginsRow this[int index] {
                get { return (ExternalPluginsRow)this.Rows[index]; }
            }

            public ExternalPluginsRow NewExternalPluginsRow() {
                return (ExternalPluginsRow)this.NewRow();
            }

            public void AddExternalPluginsRow(ExternalPluginsRow row) {
                this.Rows.Add(row);
            }

            public ExternalPluginsRow AddExternalPluginsRow(DateTime LastModified, string PluginID, string PluginType, string Data) {
                ExternalPluginsRow row = this.NewExternalPluginsRow();
                row.ItemArray = new object[] { LastModified, PluginID, PluginType, Data };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveExternalPluginsRow(ExternalPluginsRow row) {
                this.Rows.Remove(row);
            }

            public ExternalPluginsRow FindByPluginID(string PluginID) {
                return (ExternalPluginsRow)this.Rows.Find(PluginID);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new ExternalPluginsRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(ExternalPluginsRow);
            }
        }

        public partial class ExternalPluginsRow : DataRow {
            internal ExternalPluginsRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string PluginID {
                get { return this.IsNull("PluginID") ? null : (string)this["PluginID"]; }
                set { this["PluginID"] = value; }
            }

            public string PluginType {
                get { return this.IsNull("PluginType") ? null : (string)this["PluginType"]; }
                set { this["PluginType"] = value; }
            }

            public string Data {
                get { return this.IsNull("Data") ? null : (string)this["Data"]; }
                set { this["Data"] = value; }
            }

        }

        public partial class RuleActionsDataTable : TypedTableBase<RuleActionsRow> {
            public RuleActionsDataTable() {
                this.TableName = "RuleActions";
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public RuleActionsRow this[int index] {
                get { return (RuleActionsRow)this.Rows[index]; }
            }

            public RuleActionsRow NewRuleActionsRow() {
                return (RuleActionsRow)this.NewRow();
            }

            public void AddRuleActionsRow(RuleActionsRow row) {
                this.Rows.Add(row);
            }

            public void RemoveRuleActionsRow(RuleActionsRow row) {
                this.Rows.Remove(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new RuleActionsRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(RuleActionsRow);
            }
        }

        public partial class RuleActionsRow : DataRow {
            internal RuleActionsRow(DataRowBuilder rb) : base(rb) {
            }

        }

        public partial class RuleActionLocationDataTable : TypedTableBase<RuleActionLocationRow> {
            public RuleActionLocationDataTable() {
                this.TableName = "RuleActionLocation";
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public RuleActionLocationRow this[int index] {
                get { return (RuleActionLocationRow)this.Rows[index]; }
            }

            public RuleActionLocationRow NewRuleActionLocationRow() {
                return (RuleActionLocationRow)this.NewRow();
            }

            public void AddRuleActionLocationRow(RuleActionLocationRow row) {
                this.Rows.Add(row);
            }

            public void RemoveRuleActionLocationRow(RuleActionLocationRow row) {
                this.Rows.Remove(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new RuleActionLocationRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(RuleActionLocationRow);
            }
        }

        public partial class RuleActionLocationRow : DataRow {
            internal RuleActionLocationRow(DataRowBuilder rb) : base(rb) {
            }

        }

        public partial class RecordingStorageDataTable : TypedTableBase<RecordingStorageRow> {
            public RecordingStorageDataTable() {
                this.TableName = "RecordingStorage";
                this.Columns.Add("pkid", typeof(string));
                this.Columns.Add("name", typeof(string));
                this.Columns.Add("path", typeof(string));
                this.Columns.Add("retain_minutes", typeof(int));
                this.Columns.Add("max_size_mb", typeof(long));
                this.Columns.Add("signing", typeof(bool));
                this.Columns.Add("encryption_method", typeof(string));
                this.Columns.Add("encryption_password", typeof(string));
                this.Columns.Add("encryption_password_new", typeof(string));
                this.Columns.Add("recordingserver_id", typeof(string));
                this.Columns.Add("bank_id", typeof(Guid));
                this.Columns.Add("is_default", typeof(bool));
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public RecordingStorageRow this[int index] {
                get { return (RecordingStorageRow)this.Rows[index]; }
            }

            public RecordingStorageRow NewRecordingStorageRow() {
                return (RecordingStorageRow)this.NewRow();
            }

            public void AddRecordingStorageRow(RecordingStorageRow row) {
                this.Rows.Add(row);
            }

            public void RemoveRecordingStorageRow(RecordingStorageRow row) {
                this.Rows.Remove(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new RecordingStorageRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(RecordingStorageRow);
            }
        }

        public partial class RecordingStorageRow : DataRow {
            internal RecordingStorageRow(DataRowBuilder rb) : base(rb) {
            }

        }

        public partial class ArchiveStorageDataTable : TypedTableBase<ArchiveStorageRow> {
            public ArchiveStorageDataTable() {
                this.TableName = "ArchiveStorage";
                this.Columns.Add("pkid", typeof(string));
                this.Columns.Add("name", typeof(string));
                this.Columns.Add("path", typeof(string));
                this.Columns.Add("folder", typeof(string));
                this.Columns.Add("retain_minutes", typeof(int));
                this.Columns.Add("max_size_mb", typeof(long));
                this.Columns.Add("schedule", typeof(string));
                this.Columns.Add("framerate_reduction_enabled", typeof(bool));
                this.Columns.Add("target_framerate", typeof(double));
                this.Columns.Add("recordingstorage_id", typeof(string));
                this.Columns.Add("bank_id", typeof(Guid));
                this.Columns.Add("mounted", typeof(bool));
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public ArchiveStorageRow this[int index] {
                get { return (ArchiveStorageRow)this.Rows[index]; }
            }

            public ArchiveStorageRow NewArchiveStorageRow() {
                return (ArchiveStorageRow)this.NewRow();
            }

            public void AddArchiveStorageRow(ArchiveStorageRow row) {
                this.Rows.Add(row);
            }

            public void RemoveArchiveStorageRow(ArchiveStorageRow row) {
                this.Rows.Remove(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new ArchiveStorageRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(ArchiveStorageRow);
            }
        }

        public partial class ArchiveStorageRow : DataRow {
            internal ArchiveStorageRow(DataRowBuilder rb) : base(rb) {
            }

        }

        public partial class TimeProfilesDataTable : TypedTableBase<TimeProfilesRow> {
            public TimeProfilesDataTable() {
                this.TableName = "TimeProfiles";
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public TimeProfilesRow this[int index] {
                get { return (TimeProfilesRow)this.Rows[index]; }
            }

            public TimeProfilesRow NewTimeProfilesRow() {
                return (TimeProfilesRow)this.NewRow();
            }

            public void AddTimeProfilesRow(TimeProfilesRow row) {
                this.Rows.Add(row);
            }

            public void RemoveTimeProfilesRow(TimeProfilesRow row) {
                this.Rows.Remove(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new TimeProfilesRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(TimeProfilesRow);
            }
        }

        public partial class TimeProfilesRow : DataRow {
            internal TimeProfilesRow(DataRowBuilder rb) : base(rb) {
            }

        }

        public partial class AlertTypeGroupMembersDataTable : TypedTableBase<AlertTypeGroupMembersRow> {
            public AlertTypeGroupMembersDataTable() {
                this.TableName = "AlertTypeGroupMembers";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDAlertTypeGroup", typeof(string));
                this.Columns.Add("IDAlertType", typeof(string));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDAlertTypeGroup"], this.Columns["IDAlertType"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDAlertTypeGroupColumn {
                get { return this.Columns["IDAlertTypeGroup"]; }
            }

            public DataColumn IDAlertTypeColumn {
                get { return this.Columns["IDAlertType"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public AlertTypeGroupMembersRow this[int index] {
                get { return (AlertTypeGroupMembersRow)this.Rows[index]; }
            }

            public AlertTypeGroupMembersRow NewAlertTypeGroupMembersRow() {
                return (AlertTypeGroupMembersRow)this.NewRow();
            }

            public void AddAlertTypeGroupMembersRow(AlertTypeGroupMembersRow row) {
                this.Rows.Add(row);
            }

            public AlertTypeGroupMembersRow AddAlertTypeGroupMembersRow(DateTime LastModified, string IDAlertTypeGroup, string IDAlertType) {
                AlertTypeGroupMembersRow row = this.NewAlertTypeGroupMembersRow();
                row.ItemArray = new object[] { LastModified, IDAlertTypeGroup, IDAlertType };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveAlertTypeGroupMembersRow(AlertTypeGroupMembersRow row) {
                this.Rows.Remove(row);
            }

            public AlertTypeGroupMembersRow FindByIDAlertTypeGroupIDAlertType(string IDAlertTypeGroup, string IDAlertType) {
                return (AlertTypeGroupMembersRow)this.Rows.Find(new object[] { IDAlertTypeGroup, IDAlertType });
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new AlertTypeGroupMembersRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(AlertTypeGroupMembersRow);
            }
        }

        public partial class AlertTypeGroupMembersRow : DataRow {
            internal AlertTypeGroupMembersRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDAlertTypeGroup {
                get { return this.IsNull("IDAlertTypeGroup") ? null : (string)this["IDAlertTypeGroup"]; }
                set { this["IDAlertTypeGroup"] = value; }
            }

            public string IDAlertType {
                get { return this.IsNull("IDAlertType") ? null : (string)this["IDAlertType"]; }
                set { this["IDAlertType"] = value; }
            }

        }

        public partial class EventTypeGroupMembersDataTable : TypedTableBase<EventTypeGroupMembersRow> {
            public EventTypeGroupMembersDataTable() {
                this.TableName = "EventTypeGroupMembers";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDEventTypeGroup", typeof(string));
                this.Columns.Add("IDEventType", typeof(string));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDEventTypeGroup"], this.Columns["IDEventType"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDEventTypeGroupColumn {
                get { return this.Columns["IDEventTypeGroup"]; }
            }

            public DataColumn IDEventTypeColumn {
                get { return this.Columns["IDEventType"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public EventTypeGroupMembersRow this[int index] {
                get { return (EventTypeGroupMembersRow)this.Rows[index]; }
            }

            public EventTypeGroupMembersRow NewEventTypeGroupMembersRow() {
                return (EventTypeGroupMembersRow)this.NewRow();
            }

            public void AddEventTypeGroupMembersRow(EventTypeGroupMembersRow row) {
                this.Rows.Add(row);
            }

            public EventTypeGroupMembersRow AddEventTypeGroupMembersRow(DateTime LastModified, string IDEventTypeGroup, string IDEventType) {
                EventTypeGroupMembersRow row = this.NewEventTypeGroupMembersRow();
                row.ItemArray = new object[] { LastModified, IDEventTypeGroup, IDEventType };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveEventTypeGroupMembersRow(EventTypeGroupMembersRow row) {
                this.Rows.Remove(row);
            }

            public EventTypeGroupMembersRow FindByIDEventTypeGroupIDEventType(string IDEventTypeGroup, string IDEventType) {
                return (EventTypeGroupMembersRow)this.Rows.Find(new object[] { IDEventTypeGroup, IDEventType });
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new EventTypeGroupMembersRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(EventTypeGroupMembersRow);
            }
        }

        public partial class EventTypeGroupMembersRow : DataRow {
            internal EventTypeGroupMembersRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDEventTypeGroup {
                get { return this.IsNull("IDEventTypeGroup") ? null : (string)this["IDEventTypeGroup"]; }
                set { this["IDEventTypeGroup"] = value; }
            }

            public string IDEventType {
                get { return this.IsNull("IDEventType") ? null : (string)this["IDEventType"]; }
                set { this["IDEventType"] = value; }
            }

        }

        public partial class EventTypeGroupsDataTable : TypedTableBase<EventTypeGroupsRow> {
            public EventTypeGroupsDataTable() {
                this.TableName = "EventTypeGroups";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDEventTypeGroup", typeof(string));
                this.Columns.Add("IDParentEventTypeGroup", typeof(string));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("Description", typeof(string));
                this.Columns.Add("BuiltIn", typeof(bool));
                this.Columns.Add("AutoInsertNew", typeof(bool));
                this.Columns.Add("IsUserControlled", typeof(bool));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDEventTypeGroup"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDEventTypeGroupColumn {
                get { return this.Columns["IDEventTypeGroup"]; }
            }

            public DataColumn IDParentEventTypeGroupColumn {
                get { return this.Columns["IDParentEventTypeGroup"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn DescriptionColumn {
                get { return this.Columns["Description"]; }
            }

            public DataColumn BuiltInColumn {
                get { return this.Columns["BuiltIn"]; }
            }

            public DataColumn AutoInsertNewColumn {
                get { return this.Columns["AutoInsertNew"]; }
            }

            public DataColumn IsUserControlledColumn {
                get { return this.Columns["IsUserControlled"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public EventTypeGroupsRow this[int index] {
                get { return (EventTypeGroupsRow)this.Rows[index]; }
            }

            public EventTypeGroupsRow NewEventTypeGroupsRow() {
                return (EventTypeGroupsRow)this.NewRow();
            }

            public void AddEventTypeGroupsRow(EventTypeGroupsRow row) {
                this.Rows.Add(row);
            }

            public EventTypeGroupsRow AddEventTypeGroupsRow(DateTime LastModified, string IDEventTypeGroup, string IDParentEventTypeGroup, string Name, string Description, bool BuiltIn, bool AutoInsertNew, bool IsUserControlled) {
                EventTypeGroupsRow row = this.NewEventTypeGroupsRow();
                row.ItemArray = new object[] { LastModified, IDEventTypeGroup, IDParentEventTypeGroup, Name, Description, BuiltIn, AutoInsertNew, IsUserControlled };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveEventTypeGroupsRow(EventTypeGroupsRow row) {
                this.Rows.Remove(row);
            }

            public EventTypeGroupsRow FindByIDEventTypeGroup(string IDEventTypeGroup) {
                return (EventTypeGroupsRow)this.Rows.Find(IDEventTypeGroup);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new EventTypeGroupsRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(EventTypeGroupsRow);
            }
        }

        public partial class EventTypeGroupsRow : DataRow {
            internal EventTypeGroupsRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDEventTypeGroup {
                get { return this.IsNull("IDEventTypeGroup") ? null : (string)this["IDEventTypeGroup"]; }
                set { this["IDEventTypeGroup"] = value; }
            }

            public string IDParentEventTypeGroup {
                get { return this.IsNull("IDParentEventTypeGroup") ? null : (string)this["IDParentEventTypeGroup"]; }
                set { this["IDParentEventTypeGroup"] = value; }
            }

            public bool IsIDParentEventTypeGroupNull() {
                return this.IsNull("IDParentEventTypeGroup");
            }

            public void SetIDParentEventTypeGroupNull() {
                this["IDParentEventTypeGroup"] = Convert.DBNull;
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string Description {
                get { return this.IsNull("Description") ? null : (string)this["Description"]; }
                set { this["Description"] = value; }
            }

            public bool BuiltIn {
                get { return this.Field<bool>("BuiltIn"); }
                set { this["BuiltIn"] = value; }
            }

            public bool AutoInsertNew {
                get { return this.Field<bool>("AutoInsertNew"); }
                set { this["AutoInsertNew"] = value; }
            }

            public bool IsUserControlled {
                get { return this.Field<bool>("IsUserControlled"); }
                set { this["IsUserControlled"] = value; }
            }

        }

        public partial class HardwareGroupMembersDataTable : TypedTableBase<HardwareGroupMembersRow> {
            public HardwareGroupMembersDataTable() {
                this.TableName = "HardwareGroupMembers";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDHardwareGroup", typeof(string));
                this.Columns.Add("IDHardware", typeof(string));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDHardwareGroup"], this.Columns["IDHardware"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDHardwareGroupColumn {
                get { return this.Columns["IDHardwareGroup"]; }
            }

            public DataColumn IDHardwareColumn {
                get { return this.Columns["IDHardware"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public HardwareGroupMembersRow this[int index] {
                get { return (HardwareGroupMembersRow)this.Rows[index]; }
            }

            public HardwareGroupMembersRow NewHardwareGroupMembersRow() {
                return (HardwareGroupMembersRow)this.NewRow();
            }

            public void AddHardwareGroupMembersRow(HardwareGroupMembersRow row) {
                this.Rows.Add(row);
            }

            public HardwareGroupMembersRow AddHardwareGroupMembersRow(DateTime LastModified, string IDHardwareGroup, string IDHardware) {
                HardwareGroupMembersRow row = this.NewHardwareGroupMembersRow();
                row.ItemArray = new object[] { LastModified, IDHardwareGroup, IDHardware };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveHardwareGroupMembersRow(HardwareGroupMembersRow row) {
                this.Rows.Remove(row);
            }

            public HardwareGroupMembersRow FindByIDHardwareGroupIDHardware(string IDHardwareGroup, string IDHardware) {
                return (HardwareGroupMembersRow)this.Rows.Find(new object[] { IDHardwareGroup, IDHardware });
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new HardwareGroupMembersRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(HardwareGroupMembersRow);
            }
        }

        public partial class HardwareGroupMembersRow : DataRow {
            internal HardwareGroupMembersRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDHardwareGroup {
                get { return this.IsNull("IDHardwareGroup") ? null : (string)this["IDHardwareGroup"]; }
                set { this["IDHardwareGroup"] = value; }
            }

            public string IDHardware {
                get { return this.IsNull("IDHardware") ? null : (string)this["IDHardware"]; }
                set { this["IDHardware"] = value; }
            }

        }

        public partial class HardwareGroupsDataTable : TypedTableBase<HardwareGroupsRow> {
            public HardwareGroupsDataTable() {
                this.TableName = "HardwareGroups";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDHardwareGroup", typeof(string));
                this.Columns.Add("IDParentHardwareGroup", typeof(string));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("Description", typeof(string));
                this.Columns.Add("BuiltIn", typeof(bool));
                this.Columns.Add("AutoInsertNew", typeof(bool));
                this.Columns.Add("IsUserControlled", typeof(bool));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDHardwareGroup"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDHardwareGroupColumn {
                get { return this.Columns["IDHardwareGroup"]; }
            }

            public DataColumn IDParentHardwareGroupColumn {
                get { return this.Columns["IDParentHardwareGroup"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn DescriptionColumn {
                get { return this.Columns["Description"]; }
            }

            public DataColumn BuiltInColumn {
                get { return this.Columns["BuiltIn"]; }
            }

            public DataColumn AutoInsertNewColumn {
                get { return this.Columns["AutoInsertNew"]; }
            }

            public DataColumn IsUserControlledColumn {
                get { return this.Columns["IsUserControlled"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public HardwareGroupsRow this[int index] {
                get { return (HardwareGroupsRow)this.Rows[index]; }
            }

            public HardwareGroupsRow NewHardwareGroupsRow() {
                return (HardwareGroupsRow)this.NewRow();
            }

            public void AddHardwareGroupsRow(HardwareGroupsRow row) {
                this.Rows.Add(row);
            }

            public HardwareGroupsRow AddHardwareGroupsRow(DateTime LastModified, string IDHardwareGroup, string IDParentHardwareGroup, string Name, string Description, bool BuiltIn, bool AutoInsertNew, bool IsUserControlled) {
                HardwareGroupsRow row = this.NewHardwareGroupsRow();
                row.ItemArray = new object[] { LastModified, IDHardwareGroup, IDParentHardwareGroup, Name, Description, BuiltIn, AutoInsertNew, IsUserControlled };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveHardwareGroupsRow(HardwareGroupsRow row) {
                this.Rows.Remove(row);
            }

            public HardwareGroupsRow FindByIDHardwareGroup(string IDHardwareGroup) {
                return (HardwareGroupsRow)this.Rows.Find(IDHardwareGroup);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new HardwareGroupsRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(HardwareGroupsRow);
            }
        }

        public partial class HardwareGroupsRow : DataRow {
            internal HardwareGroupsRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDHardwareGroup {
                get { return this.IsNull("IDHardwareGroup") ? null : (string)this["IDHardwareGroup"]; }
                set { this["IDHardwareGroup"] = value; }
            }

            public string IDParentHardwareGroup {
                get { return this.IsNull("IDParentHardwareGroup") ? null : (string)this["IDParentHardwareGroup"]; }
                set { this["IDParentHardwareGroup"] = value; }
            }

            public bool IsIDParentHardwareGroupNull() {
                return this.IsNull("IDParentHardwareGroup");
            }

            public void SetIDParentHardwareGroupNull() {
                this["IDParentHardwareGroup"] = Convert.DBNull;
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string Description {
                get { return this.IsNull("Description") ? null : (string)this["Description"]; }
                set { this["Description"] = value; }
            }

            public bool BuiltIn {
                get { return this.Field<bool>("BuiltIn"); }
                set { this["BuiltIn"] = value; }
            }

            public bool AutoInsertNew {
                get { return this.Field<bool>("AutoInsertNew"); }
                set { this["AutoInsertNew"] = value; }
            }

            public bool IsUserControlled {
                get { return this.Field<bool>("IsUserControlled"); }
                set { this["IsUserControlled"] = value; }
            }

        }

        public partial class NotificationProfileGroupMembersDataTable : TypedTableBase<NotificationProfileGroupMembersRow> {
            public NotificationProfileGroupMembersDataTable() {
                this.TableName = "NotificationProfileGroupMembers";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDNotificationProfileGroup", typeof(string));
                this.Columns.Add("IDNotificationProfile", typeof(string));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDNotificationProfileGroup"], this.Columns["IDNotificationProfile"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDNotificationProfileGroupColumn {
                get { return this.Columns["IDNotificationProfileGroup"]; }
            }

            public DataColumn IDNotificationProfileColumn {
                get { return this.Columns["IDNotificationProfile"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public NotificationProfileGroupMembersRow this[int index] {
                get { return (NotificationProfileGroupMembersRow)this.Rows[index]; }
            }

            public NotificationProfileGroupMembersRow NewNotificationProfileGroupMembersRow() {
                return (NotificationProfileGroupMembersRow)this.NewRow();
            }

            public void AddNotificationProfileGroupMembersRow(NotificationProfileGroupMembersRow row) {
                this.Rows.Add(row);
            }

            public NotificationProfileGroupMembersRow AddNotificationProfileGroupMembersRow(DateTime LastModified, string IDNotificationProfileGroup, string IDNotificationProfile) {
                NotificationProfileGroupMembersRow row = this.NewNotificationProfileGroupMembersRow();
                row.ItemArray = new object[] { LastModified, IDNotificationProfileGroup, IDNotificationProfile };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveNotificationProfileGroupMembersRow(NotificationProfileGroupMembersRow row) {
                this.Rows.Remove(row);
            }

            public NotificationProfileGroupMembersRow FindByIDNotificationProfileGroupIDNotificationProfile(string IDNotificationProfileGroup, string IDNotificationProfile) {
                return (NotificationProfileGroupMembersRow)this.Rows.Find(new object[] { IDNotificationProfileGroup, IDNotificationProfile });
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new NotificationProfileGroupMembersRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(NotificationProfileGroupMembersRow);
            }
        }

        public partial class NotificationProfileGroupMembersRow : DataRow {
            internal NotificationProfileGroupMembersRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDNotificationProfileGroup {
                get { return this.IsNull("IDNotificationProfileGroup") ? null : (string)this["IDNotificationProfileGroup"]; }
                set { this["IDNotificationProfileGroup"] = value; }
            }

            public string IDNotificationProfile {
                get { return this.IsNull("IDNotificationProfile") ? null : (string)this["IDNotificationProfile"]; }
                set { this["IDNotificationProfile"] = value; }
            }

        }

        public partial class NotificationProfileGroupsDataTable : TypedTableBase<NotificationProfileGroupsRow> {
            public NotificationProfileGroupsDataTable() {
                this.TableName = "NotificationProfileGroups";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDNotificationProfileGroup", typeof(string));
                this.Columns.Add("IDParentNotificationProfileGroup", typeof(string));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("Description", typeof(string));
                this.Columns.Add("BuiltIn", typeof(bool));
                this.Columns.Add("AutoInsertNew", typeof(bool));
                this.Columns.Add("IsUserControlled", typeof(bool));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDNotificationProfileGroup"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDNotificationProfileGroupColumn {
                get { return this.Columns["IDNotificationProfileGroup"]; }
            }

            public DataColumn IDParentNotificationProfileGroupColumn {
                get { return this.Columns["IDParentNotificationProfileGroup"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn DescriptionColumn {
                get { return this.Columns["Description"]; }
            }

            public DataColumn BuiltInColumn {
                get { return this.Columns["BuiltIn"]; }
            }

            public DataColumn AutoInsertNewColumn {
                get { return this.Columns["AutoInsertNew"]; }
            }

            public DataColumn IsUserControlledColumn {
                get { return this.Columns["IsUserControlled"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public NotificationProfileGroupsRow this[int index] {
                get { return (NotificationProfileGroupsRow)this.Rows[index]; }
            }

            public NotificationProfileGroupsRow NewNotificationProfileGroupsRow() {
                return (NotificationProfileGroupsRow)this.NewRow();
            }

            public void AddNotificationProfileGroupsRow(NotificationProfileGroupsRow row) {
                this.Rows.Add(row);
            }

            public NotificationProfileGroupsRow AddNotificationProfileGroupsRow(DateTime LastModified, string IDNotificationProfileGroup, string IDParentNotificationProfileGroup, string Name, string Description, bool BuiltIn, bool AutoInsertNew, bool IsUserControlled) {
                NotificationProfileGroupsRow row = this.NewNotificationProfileGroupsRow();
                row.ItemArray = new object[] { LastModified, IDNotificationProfileGroup, IDParentNotificationProfileGroup, Name, Description, BuiltIn, AutoInsertNew, IsUserControlled };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveNotificationProfileGroupsRow(NotificationProfileGroupsRow row) {
                this.Rows.Remove(row);
            }

            public NotificationProfileGroupsRow FindByIDNotificationProfileGroup(string IDNotificationProfileGroup) {
                return (NotificationProfileGroupsRow)this.Rows.Find(IDNotificationProfileGroup);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new NotificationProfileGroupsRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(NotificationProfileGroupsRow);
            }
        }

        public partial class NotificationProfileGroupsRow : DataRow {
            internal NotificationProfileGroupsRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDNotificationProfileGroup {
                get { return this.IsNull("IDNotificationProfileGroup") ? null : (string)this["IDNotificationProfileGroup"]; }
                set { this["IDNotificationProfileGroup"] = value; }
            }

            public string IDParentNotificationProfileGroup {
                get { return this.IsNull("IDParentNotificationProfileGroup") ? null : (string)this["IDParentNotificationProfileGroup"]; }
                set { this["IDParentNotificationProfileGroup"] = value; }
            }

            public bool IsIDParentNotificationProfileGroupNull() {
                return this.IsNull("IDParentNotificationProfileGroup");
            }

            public void SetIDParentNotificationProfileGroupNull() {
                this["IDParentNotificationProfileGroup"] = Convert.DBNull;
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string Description {
                get { return this.IsNull("Description") ? null : (string)this["Description"]; }
                set { this["Description"] = value; }
            }

            public bool BuiltIn {
                get { return this.Field<bool>("BuiltIn"); }
                set { this["BuiltIn"] = value; }
            }

            public bool AutoInsertNew {
                get { return this.Field<bool>("AutoInsertNew"); }
                set { this["AutoInsertNew"] = value; }
            }

            public bool IsUserControlled {
                get { return this.Field<bool>("IsUserControlled"); }
                set { this["IsUserControlled"] = value; }
            }

        }

        public partial class PatrollingProfileGroupMembersDataTable : TypedTableBase<PatrollingProfileGroupMembersRow> {
            public PatrollingProfileGroupMembersDataTable() {
                this.TableName = "PatrollingProfileGroupMembers";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDPatrollingProfileGroup", typeof(string));
                this.Columns.Add("IDPatrollingProfile", typeof(string));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDPatrollingProfileGroup"], this.Columns["IDPatrollingProfile"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDPatrollingProfileGroupColumn {
                get { return this.Columns["IDPatrollingProfileGroup"]; }
            }

            public DataColumn IDPatrollingProfileColumn {
                get { return this.Columns["IDPatrollingProfile"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public PatrollingProfileGroupMembersRow this[int index] {
                get { return (PatrollingProfileGroupMembersRow)this.Rows[index]; }
            }

            public PatrollingProfileGroupMembersRow NewPatrollingProfileGroupMembersRow() {
                return (PatrollingProfileGroupMembersRow)this.NewRow();
            }

            public void AddPatrollingProfileGroupMembersRow(PatrollingProfileGroupMembersRow row) {
                this.Rows.Add(row);
            }

            public PatrollingProfileGroupMembersRow AddPatrollingProfileGroupMembersRow(DateTime LastModified, string IDPatrollingProfileGroup, string IDPatrollingProfile) {
                PatrollingProfileGroupMembersRow row = this.NewPatrollingProfileGroupMembersRow();
                row.ItemArray = new object[] { LastModified, IDPatrollingProfileGroup, IDPatrollingProfile };
                this.Rows.Add(row);
                return row;
            }

            public void RemovePatrollingProfileGroupMembersRow(PatrollingProfileGroupMembersRow row) {
                this.Rows.Remove(row);
            }

            public PatrollingProfileGroupMembersRow FindByIDPatrollingProfileGroupIDPatrollingProfile(string IDPatrollingProfileGroup, string IDPatrollingProfile) {
                return (PatrollingProfileGroupMembersRow)this.Rows.Find(new object[] { IDPatrollingProfileGroup, IDPatrollingProfile });
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new PatrollingProfileGroupMembersRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(PatrollingProfileGroupMembersRow);
            }
        }

        public partial class PatrollingProfileGroupMembersRow : DataRow {
            internal PatrollingProfileGroupMembersRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDPatrollingProfileGroup {
                get { return this.IsNull("IDPatrollingProfileGroup") ? null : (string)this["IDPatrollingProfileGroup"]; }
                set { this["IDPatrollingProfileGroup"] = value; }
            }

            public string IDPatrollingProfile {
                get { return this.IsNull("IDPatrollingProfile") ? null : (string)this["IDPatrollingProfile"]; }
                set { this["IDPatrollingProfile"] = value; }
            }

        }

        public partial class PatrollingProfileGroupsDataTable : TypedTableBase<PatrollingProfileGroupsRow> {
            public PatrollingProfileGroupsDataTable() {
                this.TableName = "PatrollingProfileGroups";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDPatrollingProfileGroup", typeof(string));
                this.Columns.Add("IDParentPatrollingProfileGroup", typeof(string));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("Description", typeof(string));
                this.Columns.Add("BuiltIn", typeof(bool));
                this.Columns.Add("AutoInsertNew", typeof(bool));
                this.Columns.Add("IsUserControlled", typeof(bool));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDPatrollingProfileGroup"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDPatrollingProfileGroupColumn {
                get { return this.Columns["IDPatrollingProfileGroup"]; }
            }

            public DataColumn IDParentPatrollingProfileGroupColumn {
                get { return this.Columns["IDParentPatrollingProfileGroup"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn DescriptionColumn {
                get { return this.Columns["Description"]; }
            }

            public DataColumn BuiltInColumn {
                get { return this.Columns["BuiltIn"]; }
            }

            public DataColumn AutoInsertNewColumn {
                get { return this.Columns["AutoInsertNew"]; }
            }

            public DataColumn IsUserControlledColumn {
                get { return this.Columns["IsUserControlled"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public PatrollingProfileGroupsRow this[int index] {
                get { return (PatrollingProfileGroupsRow)this.Rows[index]; }
            }

            public PatrollingProfileGroupsRow NewPatrollingProfileGroupsRow() {
                return (PatrollingProfileGroupsRow)this.NewRow();
            }

            public void AddPatrollingProfileGroupsRow(PatrollingProfileGroupsRow row) {
                this.Rows.Add(row);
            }

            public PatrollingProfileGroupsRow AddPatrollingProfileGroupsRow(DateTime LastModified, string IDPatrollingProfileGroup, string IDParentPatrollingProfileGroup, string Name, string Description, bool BuiltIn, bool AutoInsertNew, bool IsUserControlled) {
                PatrollingProfileGroupsRow row = this.NewPatrollingProfileGroupsRow();
                row.ItemArray = new object[] { LastModified, IDPatrollingProfileGroup, IDParentPatrollingProfileGroup, Name, Description, BuiltIn, AutoInsertNew, IsUserControlled };
                this.Rows.Add(row);
                return row;
            }

            public void RemovePatrollingProfileGroupsRow(PatrollingProfileGroupsRow row) {
                this.Rows.Remove(row);
            }

            public PatrollingProfileGroupsRow FindByIDPatrollingProfileGroup(string IDPatrollingProfileGroup) {
                return (PatrollingProfileGroupsRow)this.Rows.Find(IDPatrollingProfileGroup);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new PatrollingProfileGroupsRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(PatrollingProfileGroupsRow);
            }
        }

        public partial class PatrollingProfileGroupsRow : DataRow {
            internal PatrollingProfileGroupsRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDPatrollingProfileGroup {
                get { return this.IsNull("IDPatrollingProfileGroup") ? null : (string)this["IDPatrollingProfileGroup"]; }
                set { this["IDPatrollingProfileGroup"] = value; }
            }

            public string IDParentPatrollingProfileGroup {
                get { return this.IsNull("IDParentPatrollingProfileGroup") ? null : (string)this["IDParentPatrollingProfileGroup"]; }
                set { this["IDParentPatrollingProfileGroup"] = value; }
            }

            public bool IsIDParentPatrollingProfileGroupNull() {
                return this.IsNull("IDParentPatrollingProfileGroup");
            }

            public void SetIDParentPatrollingProfileGroupNull() {
                this["IDParentPatrollingProfileGroup"] = Convert.DBNull;
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string Description {
                get { return this.IsNull("Description") ? null : (string)this["Description"]; }
                set { this["Description"] = value; }
            }

            public bool BuiltIn {
                get { return this.Field<bool>("BuiltIn"); }
                set { this["BuiltIn"] = value; }
            }

            public bool AutoInsertNew {
                get { return this.Field<bool>("AutoInsertNew"); }
                set { this["AutoInsertNew"] = value; }
            }

            public bool IsUserControlled {
                get { return this.Field<bool>("IsUserControlled"); }
                set { this["IsUserControlled"] = value; }
            }

        }

        public partial class RecorderGroupMembersDataTable : TypedTableBase<RecorderGroupMembersRow> {
            public RecorderGroupMembersDataTable() {
                this.TableName = "RecorderGroupMembers";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDRecorderGroup", typeof(string));
                this.Columns.Add("IDRecorder", typeof(string));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDRecorderGroup"], this.Columns["IDRecorder"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDRecorderGroupColumn {
                get { return this.Columns["IDRecorderGroup"]; }
            }

            public DataColumn IDRecorderColumn {
                get { return this.Columns["IDRecorder"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public RecorderGroupMembersRow this[int index] {
                get { return (RecorderGroupMembersRow)this.Rows[index]; }
            }

            public RecorderGroupMembersRow NewRecorderGroupMembersRow() {
                return (RecorderGroupMembersRow)this.NewRow();
            }

            public void AddRecorderGroupMembersRow(RecorderGroupMembersRow row) {
                this.Rows.Add(row);
            }

            public RecorderGroupMembersRow AddRecorderGroupMembersRow(DateTime LastModified, string IDRecorderGroup, string IDRecorder) {
                RecorderGroupMembersRow row = this.NewRecorderGroupMembersRow();
                row.ItemArray = new object[] { LastModified, IDRecorderGroup, IDRecorder };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveRecorderGroupMembersRow(RecorderGroupMembersRow row) {
                this.Rows.Remove(row);
            }

            public RecorderGroupMembersRow FindByIDRecorderGroupIDRecorder(string IDRecorderGroup, string IDRecorder) {
                return (RecorderGroupMembersRow)this.Rows.Find(new object[] { IDRecorderGroup, IDRecorder });
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new RecorderGroupMembersRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(RecorderGroupMembersRow);
            }
        }

        public partial class RecorderGroupMembersRow : DataRow {
            internal RecorderGroupMembersRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDRecorderGroup {
                get { return this.IsNull("IDRecorderGroup") ? null : (string)this["IDRecorderGroup"]; }
                set { this["IDRecorderGroup"] = value; }
            }

            public string IDRecorder {
                get { return this.IsNull("IDRecorder") ? null : (string)this["IDRecorder"]; }
                set { this["IDRecorder"] = value; }
            }

        }

        public partial class RuleGroupMembersDataTable : TypedTableBase<RuleGroupMembersRow> {
            public RuleGroupMembersDataTable() {
                this.TableName = "RuleGroupMembers";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDRuleGroup", typeof(string));
                this.Columns.Add("IDRule", typeof(string));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDRuleGroup"], this.Columns["IDRule"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDRuleGroupColumn {
                get { return this.Columns["IDRuleGroup"]; }
            }

            public DataColumn IDRuleColumn {
                get { return this.Columns["IDRule"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public RuleGroupMembersRow this[int index] {
                get { return (RuleGroupMembersRow)this.Rows[index]; }
            }

            public RuleGroupMembersRow NewRuleGroupMembersRow() {
                return (RuleGroupMembersRow)this.NewRow();
            }

            public void AddRuleGroupMembersRow(RuleGroupMembersRow row) {
                this.Rows.Add(row);
            }

            public RuleGroupMembersRow AddRuleGroupMembersRow(DateTime LastModified, string IDRuleGroup, string IDRule) {
                RuleGroupMembersRow row = this.NewRuleGroupMembersRow();
                row.ItemArray = new object[] { LastModified, IDRuleGroup, IDRule };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveRuleGroupMembersRow(RuleGroupMembersRow row) {
                this.Rows.Remove(row);
            }

            public RuleGroupMembersRow FindByIDRuleGroupIDRule(string IDRuleGroup, string IDRule) {
                return (RuleGroupMembersRow)this.Rows.Find(new object[] { IDRuleGroup, IDRule });
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new RuleGroupMembersRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(RuleGroupMembersRow);
            }
        }

        public partial class RuleGroupMembersRow : DataRow {
            internal RuleGroupMembersRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDRuleGroup {
                get { return this.IsNull("IDRuleGroup") ? null : (string)this["IDRuleGroup"]; }
                set { this["IDRuleGroup"] = value; }
            }

            public string IDRule {
                get { return this.IsNull("IDRule") ? null : (string)this["IDRule"]; }
                set { this["IDRule"] = value; }
            }

        }

        public partial class TimeProfileGroupMembersDataTable : TypedTableBase<TimeProfileGroupMembersRow> {
            public TimeProfileGroupMembersDataTable() {
                this.TableName = "TimeProfileGroupMembers";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDTimeProfileGroup", typeof(string));
                this.Columns.Add("IDTimeProfile", typeof(string));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDTimeProfileGroup"], this.Columns["IDTimeProfile"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDTimeProfileGroupColumn {
                get { return this.Columns["IDTimeProfileGroup"]; }
            }

            public DataColumn IDTimeProfileColumn {
                get { return this.Columns["IDTimeProfile"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public TimeProfileGroupMembersRow this[int index] {
                get { return (TimeProfileGroupMembersRow)this.Rows[index]; }
            }

            public TimeProfileGroupMembersRow NewTimeProfileGroupMembersRow() {
                return (TimeProfileGroupMembersRow)this.NewRow();
            }

            public void AddTimeProfileGroupMembersRow(TimeProfileGroupMembersRow row) {
                this.Rows.Add(row);
            }

            public TimeProfileGroupMembersRow AddTimeProfileGroupMembersRow(DateTime LastModified, string IDTimeProfileGroup, string IDTimeProfile) {
                TimeProfileGroupMembersRow row = this.NewTimeProfileGroupMembersRow();
                row.ItemArray = new object[] { LastModified, IDTimeProfileGroup, IDTimeProfile };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveTimeProfileGroupMembersRow(TimeProfileGroupMembersRow row) {
                this.Rows.Remove(row);
            }

            public TimeProfileGroupMembersRow FindByIDTimeProfileGroupIDTimeProfile(string IDTimeProfileGroup, string IDTimeProfile) {
                return (TimeProfileGroupMembersRow)this.Rows.Find(new object[] { IDTimeProfileGroup, IDTimeProfile });
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new TimeProfileGroupMembersRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(TimeProfileGroupMembersRow);
            }
        }

        public partial class TimeProfileGroupMembersRow : DataRow {
            internal TimeProfileGroupMembersRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDTimeProfileGroup {
                get { return this.IsNull("IDTimeProfileGroup") ? null : (string)this["IDTimeProfileGroup"]; }
                set { this["IDTimeProfileGroup"] = value; }
            }

            public string IDTimeProfile {
                get { return this.IsNull("IDTimeProfile") ? null : (string)this["IDTimeProfile"]; }
                set { this["IDTimeProfile"] = value; }
            }

        }

        public partial class TimeProfileGroupsDataTable : TypedTableBase<TimeProfileGroupsRow> {
            public TimeProfileGroupsDataTable() {
                this.TableName = "TimeProfileGroups";
                this.Columns.Add("LastModified", typeof(DateTime));
                this.Columns.Add("IDTimeProfileGroup", typeof(string));
                this.Columns.Add("IDParentTimeProfileGroup", typeof(string));
                this.Columns.Add("Name", typeof(string));
                this.Columns.Add("Description", typeof(string));
                this.Columns.Add("BuiltIn", typeof(bool));
                this.Columns.Add("AutoInsertNew", typeof(bool));
                this.Columns.Add("IsUserControlled", typeof(bool));
                this.PrimaryKey = new DataColumn[] { this.Columns["IDTimeProfileGroup"] };
            }

            public DataColumn LastModifiedColumn {
                get { return this.Columns["LastModified"]; }
            }

            public DataColumn IDTimeProfileGroupColumn {
                get { return this.Columns["IDTimeProfileGroup"]; }
            }

            public DataColumn IDParentTimeProfileGroupColumn {
                get { return this.Columns["IDParentTimeProfileGroup"]; }
            }

            public DataColumn NameColumn {
                get { return this.Columns["Name"]; }
            }

            public DataColumn DescriptionColumn {
                get { return this.Columns["Description"]; }
            }

            public DataColumn BuiltInColumn {
                get { return this.Columns["BuiltIn"]; }
            }

            public DataColumn AutoInsertNewColumn {
                get { return this.Columns["AutoInsertNew"]; }
            }

            public DataColumn IsUserControlledColumn {
                get { return this.Columns["IsUserControlled"]; }
            }

            public int Count {
                get { return this.Rows.Count; }
            }

            public TimeProfileGroupsRow this[int index] {
                get { return (TimeProfileGroupsRow)this.Rows[index]; }
            }

            public TimeProfileGroupsRow NewTimeProfileGroupsRow() {
                return (TimeProfileGroupsRow)this.NewRow();
            }

            public void AddTimeProfileGroupsRow(TimeProfileGroupsRow row) {
                this.Rows.Add(row);
            }

            public TimeProfileGroupsRow AddTimeProfileGroupsRow(DateTime LastModified, string IDTimeProfileGroup, string IDParentTimeProfileGroup, string Name, string Description, bool BuiltIn, bool AutoInsertNew, bool IsUserControlled) {
                TimeProfileGroupsRow row = this.NewTimeProfileGroupsRow();
                row.ItemArray = new object[] { LastModified, IDTimeProfileGroup, IDParentTimeProfileGroup, Name, Description, BuiltIn, AutoInsertNew, IsUserControlled };
                this.Rows.Add(row);
                return row;
            }

            public void RemoveTimeProfileGroupsRow(TimeProfileGroupsRow row) {
                this.Rows.Remove(row);
            }

            public TimeProfileGroupsRow FindByIDTimeProfileGroup(string IDTimeProfileGroup) {
                return (TimeProfileGroupsRow)this.Rows.Find(IDTimeProfileGroup);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new TimeProfileGroupsRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(TimeProfileGroupsRow);
            }
        }

        public partial class TimeProfileGroupsRow : DataRow {
            internal TimeProfileGroupsRow(DataRowBuilder rb) : base(rb) {
            }

            public DateTime LastModified {
                get { return this.Field<DateTime>("LastModified"); }
                set { this["LastModified"] = value; }
            }

            public string IDTimeProfileGroup {
                get { return this.IsNull("IDTimeProfileGroup") ? null : (string)this["IDTimeProfileGroup"]; }
                set { this["IDTimeProfileGroup"] = value; }
            }

            public string IDParentTimeProfileGroup {
                get { return this.IsNull("IDParentTimeProfileGroup") ? null : (string)this["IDParentTimeProfileGroup"]; }
                set { this["IDParentTimeProfileGroup"] = value; }
            }

            public bool IsIDParentTimeProfileGroupNull() {
                return this.IsNull("IDParentTimeProfileGroup");
            }

            public void SetIDParentTimeProfileGroupNull() {
                this["IDParentTimeProfileGroup"] = Convert.DBNull;
            }

            public string Name {
                get { return this.IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string Description {
                get { return this.IsNull("Description") ? null : (string)this["Description"]; }
                set { this["Description"] = value; }
            }

            public bool BuiltIn {
                get { return this.Field<bool>("BuiltIn"); }
                set { this["BuiltIn"] = value; }
            }

            public bool AutoInsertNew {
                get { return this.Field<bool>("AutoInsertNew"); }
                set { this["AutoInsertNew"] = value; }
            }

            public bool IsUserControlled {
                get { return this.Field<bool>("IsUserControlled"); }
                set { this["IsUserControlled"] = value; }
            }

        }

    }
}
