/*
 * Holds one settable slot for each configuration table adapter, so a caller can keep a whole set
 * of adapters together and pass it around as one object. Every slot is a plain auto-property: it
 * starts null, accepts any instance of its adapter type or of a subclass (the Force methods on
 * several adapters are virtual), and does no checking or other work when it is set or read.
 * Nothing here fills, updates or orders the adapters. Callers read the slots and drive each
 * adapter themselves.
 */
namespace VideoOS.Common.Integration.Configuration.ConfigurationDataSetTableAdapters {

    /// <summary>
    /// The table adapters of the configuration tables, one property a table; the server's data layer
    /// sets them (the plain or the forcing adapters) and hands them the connection.
    /// </summary>
    public partial class TableAdapterManager {
        /// <summary>
        /// Null until a caller assigns it, as is every slot here, so code reading a slot must
        /// expect null.
        /// </summary>
        public ArchiveStorageTableAdapter ArchiveStorageTableAdapter { get; set; }

        public AudioMessageTableAdapter AudioMessageTableAdapter { get; set; }

        public CompressorsTableAdapter CompressorsTableAdapter { get; set; }

        public DRARIVELObjectTableAdapter DRARIVELObjectTableAdapter { get; set; }

        public DeviceDataDistributionTableAdapter DeviceDataDistributionTableAdapter { get; set; }

        /// <summary>
        /// This type's key is the pair IDDeviceGroup and IDDevice, so its ForceUpdate and
        /// ForceDelete always need both.
        /// </summary>
        public DeviceGroupMembersTableAdapter DeviceGroupMembersTableAdapter { get; set; }

        public DeviceGroupsTableAdapter DeviceGroupsTableAdapter { get; set; }

        /// <summary>
        /// This type is keyed on IDDevice and IDDeviceLinked together, in that order.
        /// </summary>
        public DeviceLinksTableAdapter DeviceLinksTableAdapter { get; set; }

        public DevicePrivacyMaskTableAdapter DevicePrivacyMaskTableAdapter { get; set; }

        public DeviceTrackDefinitionTableAdapter DeviceTrackDefinitionTableAdapter { get; set; }

        public DeviceTrackTableAdapter DeviceTrackTableAdapter { get; set; }

        /// <summary>
        /// Through this slot a caller reaches the Devices adapter's ForceUpdate and ForceDelete,
        /// both matched on IDDevice.
        /// </summary>
        public DevicesTableAdapter DevicesTableAdapter { get; set; }

        public EventTypesTableAdapter EventTypesTableAdapter { get; set; }

        public ExternalPluginsTableAdapter ExternalPluginsTableAdapter { get; set; }

        public HardwareBlockTableAdapter HardwareBlockTableAdapter { get; set; }

        /// <summary>
        /// This type offers ForceInsert only: no key columns and no ForceUpdate or ForceDelete.
        /// </summary>
        public HardwareDefinitionTableAdapter HardwareDefinitionTableAdapter { get; set; }

        public HardwareDriverRecorderTableAdapter HardwareDriverRecorderTableAdapter { get; set; }

        /// <summary>
        /// The Hardware adapter here matches ForceUpdate and ForceDelete on IDHardware.
        /// </summary>
        public HardwareTableAdapter HardwareTableAdapter { get; set; }

        public HostedHardwareTableAdapter HostedHardwareTableAdapter { get; set; }

        public HostingServerTableAdapter HostingServerTableAdapter { get; set; }

        public LicenseTableAdapter LicenseTableAdapter { get; set; }

        public MatrixTableAdapter MatrixTableAdapter { get; set; }

        public NotificationProfilesTableAdapter NotificationProfilesTableAdapter { get; set; }

        public NotificationSettingsTableAdapter NotificationSettingsTableAdapter { get; set; }

        public NotificationTypesTableAdapter NotificationTypesTableAdapter { get; set; }

        public PatrollingProfilesTableAdapter PatrollingProfilesTableAdapter { get; set; }

        public RecorderPluginDeviceTableAdapter RecorderPluginDeviceTableAdapter { get; set; }

        public RecorderPluginsTableAdapter RecorderPluginsTableAdapter { get; set; }

        public RecordersTableAdapter RecordersTableAdapter { get; set; }

        public RecordingServerServiceConfigurableTableAdapter RecordingServerServiceConfigurableTableAdapter { get; set; }

        public RecordingServerServiceRecorderTableAdapter RecordingServerServiceRecorderTableAdapter { get; set; }

        public RecordingServerServiceTableAdapter RecordingServerServiceTableAdapter { get; set; }

        /// <summary>
        /// This type's ForceUpdate matches rows by the old device_id, while its ForceDelete matches
        /// on recordingstorage_id.
        /// </summary>
        public RecordingStorageDeviceTableAdapter RecordingStorageDeviceTableAdapter { get; set; }

        public RecordingStorageTableAdapter RecordingStorageTableAdapter { get; set; }

        public RegisteredDeviceTypesTableAdapter RegisteredDeviceTypesTableAdapter { get; set; }

        public RegisteredServersTableAdapter RegisteredServersTableAdapter { get; set; }

        public RuleVariablesTableAdapter RuleVariablesTableAdapter { get; set; }

        public RulesTableAdapter RulesTableAdapter { get; set; }

        public ServerGroupMembershipTableAdapter ServerGroupMembershipTableAdapter { get; set; }

        public ServerGroupTableAdapter ServerGroupTableAdapter { get; set; }

        public SystemSettingsTableAdapter SystemSettingsTableAdapter { get; set; }

        /// <summary>
        /// Typed to TimeProfileTableAdapter, which reads the TimeProfile table.
        /// TimeProfilesTableAdapter, for the TimeProfiles table, is an unrelated class and can't be
        /// assigned to this slot.
        /// </summary>
        public TimeProfileTableAdapter TimeProfileTableAdapter { get; set; }
    }
}
