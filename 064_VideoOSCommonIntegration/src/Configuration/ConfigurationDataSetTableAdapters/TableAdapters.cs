/*
 * Binds each table of the ConfigurationDataSet to an adapter class derived from TableAdapterBase,
 * which receives the database table name and, for some tables, the key column names through its
 * constructor. Every adapter overrides GetTable to hand back the typed DataTable of a given data
 * set; for most adapters, that and the constructor arguments are all they add. Devices,
 * DeviceGroups, DeviceGroupMembers, Hardware, RecorderPluginDevice, DeviceLinks and
 * RecordingStorageDevice also expose typed ForceUpdate and ForceDelete, and HardwareDefinition a
 * ForceInsert. Each packs its parameters into dictionaries keyed by column name for the base's
 * ForceUpdateValues, ForceDeleteValues or ForceInsertValues. Callers reach Fill and Update through
 * ITableAdapter.
 */
namespace VideoOS.Common.Integration.Configuration.ConfigurationDataSetTableAdapters {
    using System;
    using System.Data;
    using VideoOS.Common.Integration.Database;

    /// <summary>
    /// Connection and commands of the table adapters of the ConfigurationDataSet: one adapter a table,
    /// reading and writing the database table of the same name (see <see cref="TableAdapterBase{TDataSet}"/>).
    /// </summary>
    public interface ITableAdapter {
        /// <summary>
        /// Readable and writable through the interface, so a caller that holds adapters only as
        /// ITableAdapter can still give them all the same connection before calling Fill or Update.
        /// </summary>
        global::System.Data.SqlClient.SqlConnection SqlConnection { get; set; }

        /// <summary>
        /// Takes the whole data set rather than one table. Each adapter below names its own table
        /// through GetTable, so one ConfigurationDataSet instance can be handed to every adapter in
        /// turn.
        /// </summary>
        void Fill(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet ds);

        /// <summary>
        /// Takes the caller's SqlTransaction, so the updates of several adapters can share one
        /// transaction that the caller commits or rolls back as a unit.
        /// </summary>
        void Update(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet ds, global::System.Data.SqlClient.SqlTransaction transaction);
    }

    public partial class AlertTypesTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        /// <summary>
        /// Passes only the table name and no key columns, and this class defines no Force methods,
        /// so the only access it offers is Fill and Update.
        /// </summary>
        public AlertTypesTableAdapter() : base("AlertTypes") {
        }

        /// <summary>
        /// Returns the AlertTypes table of the data set it is given, not a copy. The string passed
        /// to the base constructor and the typed table returned here are the only table-specific
        /// parts of this adapter.
        /// </summary>
        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.AlertTypes;
        }
    }

    public partial class ArchiveDatabasesTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public ArchiveDatabasesTableAdapter() : base("ArchiveDatabases") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.ArchiveDatabases;
        }
    }

    public partial class CompressorsTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        /// <summary>
        /// Only the table name goes to the base. The manager has a slot for this adapter, but it
        /// offers no Force methods.
        /// </summary>
        public CompressorsTableAdapter() : base("Compressors") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.Compressors;
        }
    }

    public partial class CustomSettingsTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public CustomSettingsTableAdapter() : base("CustomSettings") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.CustomSettings;
        }
    }

    public partial class DevicesTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        /// <summary>
        /// Passes IDDevice as the single key column, the same column that ForceUpdate and
        /// ForceDelete below use as their key dictionary.
        /// </summary>
        public DevicesTableAdapter() : base("Devices", "IDDevice") {
        }

        /// <summary>
        /// Every GetTable override follows this shape: it takes the data set and returns the
        /// matching typed table, here Devices.
        /// </summary>
        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.Devices;
        }

        /// <summary>
        /// Each parameter becomes one entry in the values dictionary, under the column of the same
        /// name. IDDevice also forms the key dictionary, so the row is matched on IDDevice and that
        /// column is written back with the same value. For example, a call ending in "cam1" builds
        /// the key {IDDevice: "cam1"}, and "cam1" also appears among the values. The int result is
        /// whatever ForceUpdateValues returns.
        /// </summary>
        public virtual int ForceUpdate(DateTime LastModified, string IDHardware, string Name, string Description, string Location, string DeviceType, bool Enabled, string Settings, string Presets, string Shortcut, bool MulticastEnabled, string Streams, int DeviceIndex, int SubType, bool FailoverLiveOnly, bool DisableOnFailover, int PtzManualSessionTimeout, int PtzReservedSessionTimeout, int PtzExtendedManualSessionTimeout, string EdgeTrackId, string GisPointString, string ShortName, string Icon, double CoverageDirection, double CoverageDepth, double CoverageFieldOfView, string IDDevice) {
            // A collection initializer calls Dictionary.Add, so listing a column name twice throws
            // ArgumentException before anything reaches the database. A new column must therefore
            // be added exactly once to each dictionary. Value-type arguments such as bool, int and
            // double are boxed into the object values.
            return ForceUpdateValues(new global::System.Collections.Generic.Dictionary<string, object> { { "LastModified", LastModified }, { "IDHardware", IDHardware }, { "Name", Name }, { "Description", Description }, { "Location", Location }, { "DeviceType", DeviceType }, { "Enabled", Enabled }, { "Settings", Settings }, { "Presets", Presets }, { "Shortcut", Shortcut }, { "MulticastEnabled", MulticastEnabled }, { "Streams", Streams }, { "DeviceIndex", DeviceIndex }, { "SubType", SubType }, { "FailoverLiveOnly", FailoverLiveOnly }, { "DisableOnFailover", DisableOnFailover }, { "PtzManualSessionTimeout", PtzManualSessionTimeout }, { "PtzReservedSessionTimeout", PtzReservedSessionTimeout }, { "PtzExtendedManualSessionTimeout", PtzExtendedManualSessionTimeout }, { "EdgeTrackId", EdgeTrackId }, { "GisPointString", GisPointString }, { "ShortName", ShortName }, { "Icon", Icon }, { "CoverageDirection", CoverageDirection }, { "CoverageDepth", CoverageDepth }, { "CoverageFieldOfView", CoverageFieldOfView }, { "IDDevice", IDDevice } },
                new global::System.Collections.Generic.Dictionary<string, object> { { "IDDevice", IDDevice } });
        }

        /// <summary>
        /// Builds only a key dictionary, {IDDevice: value}, and hands it to ForceDeleteValues. No
        /// other column takes part in the match.
        /// </summary>
        public virtual int ForceDelete(string IDDevice) {
            return ForceDeleteValues(new global::System.Collections.Generic.Dictionary<string, object> { { "IDDevice", IDDevice } });
        }
    }

    public partial class DeviceGroupsTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        /// <summary>
        /// Keyed on IDDeviceGroup alone; ForceUpdate and ForceDelete below use the same single
        /// column.
        /// </summary>
        public DeviceGroupsTableAdapter() : base("DeviceGroups", "IDDeviceGroup") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.DeviceGroups;
        }

        /// <summary>
        /// The key IDDeviceGroup comes last among the parameters and is also placed among the
        /// values. IDParentDeviceGroup travels as an ordinary value, not as part of the key.
        /// </summary>
        public virtual int ForceUpdate(DateTime LastModified, string IDParentDeviceGroup, string DeviceType, string Name, string Description, bool BuiltIn, bool AutoInsertNew, bool IsUserControlled, string IDDeviceGroup) {
            return ForceUpdateValues(new global::System.Collections.Generic.Dictionary<string, object> { { "LastModified", LastModified }, { "IDParentDeviceGroup", IDParentDeviceGroup }, { "DeviceType", DeviceType }, { "Name", Name }, { "Description", Description }, { "BuiltIn", BuiltIn }, { "AutoInsertNew", AutoInsertNew }, { "IsUserControlled", IsUserControlled }, { "IDDeviceGroup", IDDeviceGroup } },
                new global::System.Collections.Generic.Dictionary<string, object> { { "IDDeviceGroup", IDDeviceGroup } });
        }

        public virtual int ForceDelete(string IDDeviceGroup) {
            return ForceDeleteValues(new global::System.Collections.Generic.Dictionary<string, object> { { "IDDeviceGroup", IDDeviceGroup } });
        }
    }

    public partial class DeviceGroupMembersTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        /// <summary>
        /// Passes two key columns, IDDeviceGroup then IDDevice, so a row of this table is
        /// identified only by the pair.
        /// </summary>
        public DeviceGroupMembersTableAdapter() : base("DeviceGroupMembers", "IDDeviceGroup", "IDDevice") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.DeviceGroupMembers;
        }

        /// <summary>
        /// Both key columns appear in the values and in the key dictionary with the same arguments.
        /// This method therefore never moves a membership to another group or device. Of the three
        /// columns, only LastModified can actually change.
        /// </summary>
        public virtual int ForceUpdate(DateTime LastModified, string IDDeviceGroup, string IDDevice) {
            return ForceUpdateValues(new global::System.Collections.Generic.Dictionary<string, object> { { "LastModified", LastModified }, { "IDDeviceGroup", IDDeviceGroup }, { "IDDevice", IDDevice } },
                new global::System.Collections.Generic.Dictionary<string, object> { { "IDDeviceGroup", IDDeviceGroup }, { "IDDevice", IDDevice } });
        }

        /// <summary>
        /// Both parts of the key are required. ForceDelete("g1", "d1") builds {IDDeviceGroup: "g1",
        /// IDDevice: "d1"}, which names only the row that links d1 to g1.
        /// </summary>
        public virtual int ForceDelete(string IDDeviceGroup, string IDDevice) {
            return ForceDeleteValues(new global::System.Collections.Generic.Dictionary<string, object> { { "IDDeviceGroup", IDDeviceGroup }, { "IDDevice", IDDevice } });
        }
    }

    public partial class EnterpriseServersTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        /// <summary>
        /// Constructed with the table name only; no key columns and no Force methods.
        /// </summary>
        public EnterpriseServersTableAdapter() : base("EnterpriseServers") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.EnterpriseServers;
        }
    }

    public partial class EventTypesTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public EventTypesTableAdapter() : base("EventTypes") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.EventTypes;
        }
    }

    public partial class ExternalPluginsTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public ExternalPluginsTableAdapter() : base("ExternalPlugins") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.ExternalPlugins;
        }
    }

    public partial class HardwareDriverRecorderTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public HardwareDriverRecorderTableAdapter() : base("HardwareDriverRecorder") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.HardwareDriverRecorder;
        }
    }

    public partial class HardwareTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        /// <summary>
        /// Keyed on IDHardware alone, which ForceUpdate and ForceDelete below both use.
        /// </summary>
        public HardwareTableAdapter() : base("Hardware", "IDHardware") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.Hardware;
        }

        /// <summary>
        /// HostedHardware_id is an int?. When it has no value, the boxed entry is null rather than
        /// absent, so the column is still listed in the values dictionary. Like every other
        /// parameter here, EncryptedPassword is passed on exactly as given.
        /// </summary>
        public virtual int ForceUpdate(DateTime LastModified, string IDHardwareDriver, string Name, string Description, string URI, string LoginID, string EncryptedPassword, string IDRecorder, bool Enabled, string C18NDigest, string Settings, string EventSettings, string VendorProductID, int DriverNumber, string DriverProxyName, int? HostedHardware_id, string CameraData, string EdgeSettings, int SubType, string IDHardware) {
            return ForceUpdateValues(new global::System.Collections.Generic.Dictionary<string, object> { { "LastModified", LastModified }, { "IDHardwareDriver", IDHardwareDriver }, { "Name", Name }, { "Description", Description }, { "URI", URI }, { "LoginID", LoginID }, { "EncryptedPassword", EncryptedPassword }, { "IDRecorder", IDRecorder }, { "Enabled", Enabled }, { "C18NDigest", C18NDigest }, { "Settings", Settings }, { "EventSettings", EventSettings }, { "VendorProductID", VendorProductID }, { "DriverNumber", DriverNumber }, { "DriverProxyName", DriverProxyName }, { "HostedHardware_id", HostedHardware_id }, { "CameraData", CameraData }, { "EdgeSettings", EdgeSettings }, { "SubType", SubType }, { "IDHardware", IDHardware } },
                new global::System.Collections.Generic.Dictionary<string, object> { { "IDHardware", IDHardware } });
        }

        /// <summary>
        /// Builds the single-entry key {IDHardware: value} for ForceDeleteValues.
        /// </summary>
        public virtual int ForceDelete(string IDHardware) {
            return ForceDeleteValues(new global::System.Collections.Generic.Dictionary<string, object> { { "IDHardware", IDHardware } });
        }
    }

    public partial class LicenseTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public LicenseTableAdapter() : base("License") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.License;
        }
    }

    public partial class MatrixTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public MatrixTableAdapter() : base("Matrix") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.Matrix;
        }
    }

    public partial class MediaDatabasesTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public MediaDatabasesTableAdapter() : base("MediaDatabases") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.MediaDatabases;
        }
    }

    public partial class NotificationProfilesTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public NotificationProfilesTableAdapter() : base("NotificationProfiles") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.NotificationProfiles;
        }
    }

    public partial class NotificationSettingsTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public NotificationSettingsTableAdapter() : base("NotificationSettings") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.NotificationSettings;
        }
    }

    public partial class NotificationTypesTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public NotificationTypesTableAdapter() : base("NotificationTypes") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.NotificationTypes;
        }
    }

    public partial class PatrollingProfilesTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public PatrollingProfilesTableAdapter() : base("PatrollingProfiles") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.PatrollingProfiles;
        }
    }

    public partial class RecordersTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        /// <summary>
        /// The manager has a slot for this adapter, but it passes no key columns and adds nothing
        /// beyond GetTable.
        /// </summary>
        public RecordersTableAdapter() : base("Recorders") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.Recorders;
        }
    }

    public partial class RecorderPluginDeviceTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        /// <summary>
        /// The two key columns, IDDevice then IDRecorderPlugin, together identify one row of this
        /// table.
        /// </summary>
        public RecorderPluginDeviceTableAdapter() : base("RecorderPluginDevice", "IDDevice", "IDRecorderPlugin") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.RecorderPluginDevice;
        }

        /// <summary>
        /// ProcessOrder, Settings and Enabled are the values this method can actually change. The
        /// two key columns are repeated among the values with the same arguments, so they stay as
        /// they are.
        /// </summary>
        public virtual int ForceUpdate(DateTime LastModified, int ProcessOrder, string Settings, bool Enabled, string IDDevice, string IDRecorderPlugin) {
            return ForceUpdateValues(new global::System.Collections.Generic.Dictionary<string, object> { { "LastModified", LastModified }, { "ProcessOrder", ProcessOrder }, { "Settings", Settings }, { "Enabled", Enabled }, { "IDDevice", IDDevice }, { "IDRecorderPlugin", IDRecorderPlugin } },
                new global::System.Collections.Generic.Dictionary<string, object> { { "IDDevice", IDDevice }, { "IDRecorderPlugin", IDRecorderPlugin } });
        }

        /// <summary>
        /// Needs the device and the plugin id together; the key dictionary holds exactly those two
        /// entries.
        /// </summary>
        public virtual int ForceDelete(string IDDevice, string IDRecorderPlugin) {
            return ForceDeleteValues(new global::System.Collections.Generic.Dictionary<string, object> { { "IDDevice", IDDevice }, { "IDRecorderPlugin", IDRecorderPlugin } });
        }
    }

    public partial class RecorderPluginRecorderTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public RecorderPluginRecorderTableAdapter() : base("RecorderPluginRecorder") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.RecorderPluginRecorder;
        }
    }

    public partial class RecorderPluginsTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public RecorderPluginsTableAdapter() : base("RecorderPlugins") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.RecorderPlugins;
        }
    }

    public partial class RegisteredDeviceTypesTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public RegisteredDeviceTypesTableAdapter() : base("RegisteredDeviceTypes") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.RegisteredDeviceTypes;
        }
    }

    public partial class RulesTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        /// <summary>
        /// Constructed with only the table name, like most adapters in this file.
        /// </summary>
        public RulesTableAdapter() : base("Rules") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.Rules;
        }
    }

    public partial class RuleActionsTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public RuleActionsTableAdapter() : base("RuleActions") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.RuleActions;
        }
    }

    public partial class RuleActionLocationTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public RuleActionLocationTableAdapter() : base("RuleActionLocation") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.RuleActionLocation;
        }
    }

    public partial class SystemSettingsTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public SystemSettingsTableAdapter() : base("SystemSettings") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.SystemSettings;
        }
    }

    public partial class TimeProfilesTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public TimeProfilesTableAdapter() : base("TimeProfiles") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.TimeProfiles;
        }
    }

    public partial class ViewGroupDataTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public ViewGroupDataTableAdapter() : base("ViewGroupData") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.ViewGroupData;
        }
    }

    public partial class ViewGroupsTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public ViewGroupsTableAdapter() : base("ViewGroups") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.ViewGroups;
        }
    }

    public partial class DeviceLinksTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        /// <summary>
        /// Keyed on IDDevice and IDDeviceLinked, in that order.
        /// </summary>
        public DeviceLinksTableAdapter() : base("DeviceLinks", "IDDevice", "IDDeviceLinked") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.DeviceLinks;
        }

        /// <summary>
        /// Priority is the only value apart from LastModified that this method can change. Both ids
        /// are written back with the same values they are matched on.
        /// </summary>
        public virtual int ForceUpdate(DateTime LastModified, int Priority, string IDDevice, string IDDeviceLinked) {
            return ForceUpdateValues(new global::System.Collections.Generic.Dictionary<string, object> { { "LastModified", LastModified }, { "Priority", Priority }, { "IDDevice", IDDevice }, { "IDDeviceLinked", IDDeviceLinked } },
                new global::System.Collections.Generic.Dictionary<string, object> { { "IDDevice", IDDevice }, { "IDDeviceLinked", IDDeviceLinked } });
        }

        /// <summary>
        /// ForceDelete("a", "b") matches only the row whose IDDevice is "a" and whose
        /// IDDeviceLinked is "b". A row with the two ids swapped has a different key.
        /// </summary>
        public virtual int ForceDelete(string IDDevice, string IDDeviceLinked) {
            return ForceDeleteValues(new global::System.Collections.Generic.Dictionary<string, object> { { "IDDevice", IDDevice }, { "IDDeviceLinked", IDDeviceLinked } });
        }
    }

    public partial class HardwareBlockTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public HardwareBlockTableAdapter() : base("HardwareBlock") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.HardwareBlock;
        }
    }

    public partial class HardwareDefinitionTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        /// <summary>
        /// Passes no key columns, and the class offers ForceInsert but no ForceUpdate or
        /// ForceDelete.
        /// </summary>
        public HardwareDefinitionTableAdapter() : base("HardwareDefinition") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.HardwareDefinition;
        }

        /// <summary>
        /// Builds only a values dictionary, with C18NDigest and Definition, because an insert has
        /// no row to match. Whatever ForceInsertValues returns comes straight back.
        /// </summary>
        public virtual int ForceInsert(string C18NDigest, string Definition) {
            return ForceInsertValues(new global::System.Collections.Generic.Dictionary<string, object> { { "C18NDigest", C18NDigest }, { "Definition", Definition } });
        }
    }

    public partial class DevicePrivacyMaskTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public DevicePrivacyMaskTableAdapter() : base("DevicePrivacyMask") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.DevicePrivacyMask;
        }
    }

    public partial class RegisteredServersTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public RegisteredServersTableAdapter() : base("RegisteredServers") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.RegisteredServers;
        }
    }

    public partial class RecordingStorageDeviceTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        /// <summary>
        /// Passes recordingstorage_id as the key column. ForceUpdate below does not match on it but
        /// on device_id.
        /// </summary>
        public RecordingStorageDeviceTableAdapter() : base("RecordingStorageDevice", "recordingstorage_id") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.RecordingStorageDevice;
        }

        /// <summary>
        /// Column names here are lower snake case, and LastModified comes near the end rather than
        /// first. The values carry the new device_id, while the key dictionary matches on device_id
        /// = Original_device_id. For example, Original_device_id "d1" with device_id "d2" selects
        /// the row whose device_id is d1 and writes d2 into it. recordingstorage_id is only a value
        /// here, not part of the key.
        /// </summary>
        public virtual int ForceUpdate(string recordingstorage_id, string device_id, bool recording_enabled, int recording_framerate, bool prebuffer_enabled, int prebuffer_seconds, bool prebuffer_in_memory, bool edgestorage_enabled, bool edgestorage_playback, bool record_keyframes, bool manual_timeout_enabled, int manual_timeout, bool record_on_related_devices, DateTime LastModified, string Original_device_id) {
            // The two dictionaries get device_id from different parameters: the values from
            // device_id, the key from Original_device_id.
            return ForceUpdateValues(new global::System.Collections.Generic.Dictionary<string, object> { { "recordingstorage_id", recordingstorage_id }, { "device_id", device_id }, { "recording_enabled", recording_enabled }, { "recording_framerate", recording_framerate }, { "prebuffer_enabled", prebuffer_enabled }, { "prebuffer_seconds", prebuffer_seconds }, { "prebuffer_in_memory", prebuffer_in_memory }, { "edgestorage_enabled", edgestorage_enabled }, { "edgestorage_playback", edgestorage_playback }, { "record_keyframes", record_keyframes }, { "manual_timeout_enabled", manual_timeout_enabled }, { "manual_timeout", manual_timeout }, { "record_on_related_devices", record_on_related_devices }, { "LastModified", LastModified } },
                new global::System.Collections.Generic.Dictionary<string, object> { { "device_id", Original_device_id } });
        }

        /// <summary>
        /// Keyed on recordingstorage_id alone, the column given to the base constructor, unlike
        /// ForceUpdate above.
        /// </summary>
        public virtual int ForceDelete(string recordingstorage_id) {
            return ForceDeleteValues(new global::System.Collections.Generic.Dictionary<string, object> { { "recordingstorage_id", recordingstorage_id } });
        }
    }

    public partial class RecordingStorageTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public RecordingStorageTableAdapter() : base("RecordingStorage") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.RecordingStorage;
        }
    }

    public partial class ArchiveStorageTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public ArchiveStorageTableAdapter() : base("ArchiveStorage") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.ArchiveStorage;
        }
    }

    public partial class ClientProfileTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public ClientProfileTableAdapter() : base("ClientProfile") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.ClientProfile;
        }
    }

    public partial class ClientProfileRoleRelationTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public ClientProfileRoleRelationTableAdapter() : base("ClientProfileRoleRelation") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.ClientProfileRoleRelation;
        }
    }

    public partial class DeviceDataDistributionTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public DeviceDataDistributionTableAdapter() : base("DeviceDataDistribution") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.DeviceDataDistribution;
        }
    }

    public partial class HostingServerTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public HostingServerTableAdapter() : base("HostingServer") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.HostingServer;
        }
    }

    public partial class HostedHardwareTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public HostedHardwareTableAdapter() : base("HostedHardware") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.HostedHardware;
        }
    }

    public partial class RuleVariablesTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        public RuleVariablesTableAdapter() : base("RuleVariables") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.RuleVariables;
        }
    }

    public partial class TimeProfileTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        /// <summary>
        /// Reads the TimeProfile table. The separate TimeProfilesTableAdapter above reads
        /// TimeProfiles, and the two classes differ only by one letter in their names.
        /// </summary>
        public TimeProfileTableAdapter() : base("TimeProfile") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            // Returns dataSet.TimeProfile, not dataSet.TimeProfiles, matching the "TimeProfile"
            // string passed to the base constructor.
            return dataSet.TimeProfile;
        }
    }

}
