/*
 * Pairs each of these tables of ConfigurationDataSet with an adapter built on TableAdapterBase:
 * each constructor passes the table name and any column names to the base, and GetTable returns
 * the typed table with that same name, so the string and the property must always match. Two
 * adapters, for DeviceTrack and DeviceTrackDefinition, also get a Force subclass whose Update
 * rejects every call. All classes here are stateless apart from what the base constructor keeps.
 */
namespace VideoOS.Common.Integration.Configuration.ConfigurationDataSetTableAdapters {
    using System.Data;
    using VideoOS.Common.Integration.Database;

    // The adapters of the tables that the management server hands to the recorders (see
    // ConfigurationDataSet.RecorderTables.cs), as the other adapters of this namespace.

    public partial class DeviceTrackTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        /// <summary>
        /// Passes one column name, IDTrack, after the table name; the base signature takes a
        /// variable number of column names, as the adapters below with none, two or three show.
        /// </summary>
        public DeviceTrackTableAdapter() : base("DeviceTrack", "IDTrack") {
        }

        /// <summary>
        /// Returns the table that the name passed to the base constructor refers to; both must be
        /// renamed together.
        /// </summary>
        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.DeviceTrack;
        }
    }

    /// <summary>
    /// Replaces Update only; construction and GetTable are inherited unchanged, so this adapter
    /// still names the DeviceTrack table.
    /// </summary>
    public class DeviceTrackTableAdapterForce : DeviceTrackTableAdapter {
        /// <summary>
        /// Throws on every call, whatever dataRows holds, including an empty array or null, and
        /// never calls the base Update, so no row is written through this path.
        /// </summary>
        public override int Update(System.Data.DataRow[] dataRows) {
            // GetType().Name reports the runtime class, here DeviceTrackTableAdapterForce or a
            // further subclass, and InvariantCulture keeps the message the same on every machine.
            throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.", this.GetType().Name));
        }
    }

    public partial class DeviceTrackDefinitionTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        /// <summary>
        /// Passes IDTrackDefinition as its single column name.
        /// </summary>
        public DeviceTrackDefinitionTableAdapter() : base("DeviceTrackDefinition", "IDTrackDefinition") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.DeviceTrackDefinition;
        }
    }

    /// <summary>
    /// Same rejection as DeviceTrackTableAdapterForce: any Update call throws NotSupportedException
    /// and nothing reaches the base Update.
    /// </summary>
    public class DeviceTrackDefinitionTableAdapterForce : DeviceTrackDefinitionTableAdapter {
        public override int Update(System.Data.DataRow[] dataRows) {
            throw new System.NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.", this.GetType().Name));
        }
    }

    public partial class RecordingServerServiceRecorderTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        /// <summary>
        /// Passes only the table name and no column names, as do the DRARIVELObject, ServerGroup,
        /// ServerGroupMembership and FailoverInfo adapters.
        /// </summary>
        public RecordingServerServiceRecorderTableAdapter() : base("RecordingServerServiceRecorder") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.RecordingServerServiceRecorder;
        }
    }

    public partial class RecordingServerServiceTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        /// <summary>
        /// The column name is lowercase pkid here and uppercase PKID in the next adapter; both
        /// strings are passed exactly as written.
        /// </summary>
        public RecordingServerServiceTableAdapter() : base("RecordingServerService", "pkid") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.RecordingServerService;
        }
    }

    public partial class RecordingServerServiceConfigurableTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        /// <summary>
        /// Passes PKID as its single column name.
        /// </summary>
        public RecordingServerServiceConfigurableTableAdapter() : base("RecordingServerServiceConfigurable", "PKID") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.RecordingServerServiceConfigurable;
        }
    }

    public partial class DRARIVELObjectTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        /// <summary>
        /// Passes only the table name, with no column names.
        /// </summary>
        public DRARIVELObjectTableAdapter() : base("DRARIVELObject") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.DRARIVELObject;
        }
    }

    public partial class ServerGroupTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        /// <summary>
        /// Passes only the table name, with no column names.
        /// </summary>
        public ServerGroupTableAdapter() : base("ServerGroup") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.ServerGroup;
        }
    }

    public partial class ServerGroupMembershipTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        /// <summary>
        /// Passes only the table name, with no column names.
        /// </summary>
        public ServerGroupMembershipTableAdapter() : base("ServerGroupMembership") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.ServerGroupMembership;
        }
    }

    public partial class AudioMessageTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        /// <summary>
        /// Passes ID as its single column name.
        /// </summary>
        public AudioMessageTableAdapter() : base("AudioMessage", "ID") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.AudioMessage;
        }
    }

    public partial class RecorderInfoTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        /// <summary>
        /// Passes recorder_id as its single column name.
        /// </summary>
        public RecorderInfoTableAdapter() : base("RecorderInfo", "recorder_id") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.RecorderInfo;
        }
    }

    public partial class FailoverInfoTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        /// <summary>
        /// Passes only the table name, with no column names.
        /// </summary>
        public FailoverInfoTableAdapter() : base("FailoverInfo") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.FailoverInfo;
        }
    }

    public partial class DeviceTrackEvidenceLockTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        /// <summary>
        /// The only adapter here that passes three column names: IDMarkedData, IDDevice and
        /// IDTrack, in that order.
        /// </summary>
        public DeviceTrackEvidenceLockTableAdapter() : base("DeviceTrackEvidenceLock", "IDMarkedData", "IDDevice", "IDTrack") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.DeviceTrackEvidenceLock;
        }
    }

    public partial class DeviceRestrictedMediaTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        /// <summary>
        /// Passes two column names, IDDevice and then StartTime.
        /// </summary>
        public DeviceRestrictedMediaTableAdapter() : base("DeviceRestrictedMedia", "IDDevice", "StartTime") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.DeviceRestrictedMedia;
        }
    }

    public partial class DeviceTrackInfoTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        /// <summary>
        /// Passes two column names, IDRecorder and then IDTrack.
        /// </summary>
        public DeviceTrackInfoTableAdapter() : base("DeviceTrackInfo", "IDRecorder", "IDTrack") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            return dataSet.DeviceTrackInfo;
        }
    }

    public partial class DriverNumbersTableAdapter : TableAdapterBase<global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet>, ITableAdapter {
        /// <summary>
        /// Passes IDDriver as its single column name.
        /// </summary>
        public DriverNumbersTableAdapter() : base("DriverNumbers", "IDDriver") {
        }

        protected override DataTable GetTable(global::VideoOS.Common.Integration.Configuration.ConfigurationDataSet dataSet) {
            // Like every GetTable here, this reads a property of the data set passed in, so the
            // adapter holds no table of its own.
            return dataSet.DriverNumbers;
        }
    }
}

