using System;
using System.Data;
using System.Linq;

namespace VideoOS.Common.Integration.Configuration
{
    public partial class ConfigurationDataSet
    {
        /// <summary>
        /// Applies a recorder's event type definitions to the configuration's event types. The
        /// format of the definitions (which the recorder's driver engine writes) stands nowhere in
        /// the tree, so definitions are refused; none (null or empty) change nothing.
        /// </summary>
        public static void UpdateEventTypes(ConfigurationManager configurationManager, string eventDefinitions)
        {
            if (string.IsNullOrEmpty(eventDefinitions))
                return;
            throw new NotSupportedException("The event type definitions cannot be read: their format is not known here.");
        }

        /// <summary>
        /// Stamps the added and changed rows of every table that has a LastModified column with
        /// the current UTC time, so the changes taken afterwards carry it.
        /// </summary>
        public void UpdateLastModified()
        {
            DateTime now = DateTime.UtcNow;
            foreach (System.Data.DataTable table in Tables)
            {
                if (!table.Columns.Contains("LastModified") || table.Columns["LastModified"].DataType != typeof(DateTime))
                    continue;
                foreach (System.Data.DataRow row in table.Rows)
                {
                    if (row.RowState == System.Data.DataRowState.Added || row.RowState == System.Data.DataRowState.Modified)
                        row["LastModified"] = now;
                }
            }
        }

        public partial class HardwareRow
        {
            /// <summary>
            /// The camera data with the %username% and %password% placeholders replaced by the given
            /// login, as the hardware setup fills in a hosted hardware's custom driver data.
            /// </summary>
            public string ResolveCameraData(string userName, string password)
            {
                if (IsCameraDataNull())
                {
                    return null;
                }
                return CameraData.Replace("%username%", userName).Replace("%password%", password);
            }
        }

        public partial class RecordingStorageDeviceDataTable
        {
            /// <summary>
            /// The storage row of a device, or null.
            /// </summary>
            public RecordingStorageDeviceRow FindByIDDevice(Guid deviceId)
            {
                return this.FirstOrDefault(row => row.RowState != System.Data.DataRowState.Deleted && string.Equals(row.device_id, deviceId.ToString(), StringComparison.OrdinalIgnoreCase));
            }
        }

        public partial class RecorderPluginRecorderDataTable
        {
            /// <summary>
            /// The recorder plug-in rows of one recorder.
            /// </summary>
            public RecorderPluginRecorderRow[] FindByRecorder(Guid recorderId)
            {
                string id = recorderId.ToString();
                return this.Where(r => r.RowState != System.Data.DataRowState.Deleted && string.Equals(r.IDRecorder, id, StringComparison.OrdinalIgnoreCase)).ToArray();
            }
        }

        public partial class DeviceTrackEvidenceLockRow
        {
            // The getters read a deleted row's original values, so a diffgram's removed locks can
            // be sent on as deletions.
            private object Value(string column)
            {
                return this[column, RowState == System.Data.DataRowState.Deleted ? System.Data.DataRowVersion.Original : System.Data.DataRowVersion.Default];
            }

            public Guid GetIDMarkedData()
            {
                return (Guid)Value("IDMarkedData");
            }

            public string GetIDDevice()
            {
                return (string)Value("IDDevice");
            }

            /// <summary>The track id as text, as the device id is.</summary>
            public string GetIDTrack()
            {
                return ((Guid)Value("IDTrack")).ToString();
            }

            /// <summary>The start of the lock (UTC) from its ticks.</summary>
            public DateTime GetStartTime()
            {
                return new DateTime((long)Value("StartTime"), DateTimeKind.Utc);
            }

            /// <summary>The end of the lock (UTC) from its ticks.</summary>
            public DateTime GetEndTime()
            {
                return new DateTime((long)Value("EndTime"), DateTimeKind.Utc);
            }
        }

        public partial class DeviceRestrictedMediaRow
        {
            /// <summary>The start of the restricted span (UTC) from its ticks.</summary>
            public DateTime GetStartTime()
            {
                return new DateTime(StartTime, DateTimeKind.Utc);
            }

            /// <summary>The end of the restricted span (UTC) from its ticks.</summary>
            public DateTime GetEndTime()
            {
                return new DateTime(EndTime, DateTimeKind.Utc);
            }
        }

        public partial class DeviceRestrictedMediaDataTable
        {
            /// <summary>The restricted spans of one device.</summary>
            public DeviceRestrictedMediaRow[] FindByIDDevice(Guid deviceId)
            {
                return FindByIDDevice(deviceId.ToString());
            }

            /// <summary>The restricted spans of one device.</summary>
            public DeviceRestrictedMediaRow[] FindByIDDevice(string deviceId)
            {
                return this.Where(r => r.RowState != System.Data.DataRowState.Deleted && string.Equals(r.IDDevice, deviceId, StringComparison.OrdinalIgnoreCase)).ToArray();
            }
        }

        public partial class DeviceTrackDataTable
        {
            /// <summary>The tracks of one device.</summary>
            public DeviceTrackRow[] FindByIDDevice(Guid deviceId)
            {
                return FindByIDDevice(deviceId.ToString());
            }

            /// <summary>The tracks of one device.</summary>
            public DeviceTrackRow[] FindByIDDevice(string deviceId)
            {
                return this.Where(r => r.RowState != System.Data.DataRowState.Deleted && string.Equals(r.IDDevice, deviceId, StringComparison.OrdinalIgnoreCase)).ToArray();
            }
        }

        public partial class DriverNumbersDataTable
        {
            /// <summary>Adds the row of a driver id; its number is set on the row.</summary>
            public DriverNumbersRow AddDriverNumbersRow(Guid IDDriver)
            {
                DriverNumbersRow row = NewDriverNumbersRow();
                row.IDDriver = IDDriver;
                Rows.Add(row);
                return row;
            }
        }

        public partial class RecorderInfoDataTable
        {
            /// <summary>The row of a recorder, or null.</summary>
            public RecorderInfoRow FindByRecorderId(Guid recorderId)
            {
                string id = recorderId.ToString();
                return this.FirstOrDefault(r => r.RowState != System.Data.DataRowState.Deleted && string.Equals(r.recorder_id, id, StringComparison.OrdinalIgnoreCase));
            }
        }

        public partial class DeviceDataDistributionRow
        {
            // A deleted row's ids are read from its original values.
            private string Value(string column)
            {
                return (string)this[column, RowState == System.Data.DataRowState.Deleted ? System.Data.DataRowVersion.Original : System.Data.DataRowVersion.Default];
            }

            public string GetRecorderId()
            {
                return Value("recorder_id");
            }

            public string GetDeviceId()
            {
                return Value("device_id");
            }
        }

        public partial class DeviceDataDistributionDataTable
        {
            public DeviceDataDistributionRow AddDeviceDataDistributionRow(string device_id, string recorder_id, Guid track_id)
            {
                DeviceDataDistributionRow row = NewDeviceDataDistributionRow();
                row.ItemArray = new object[] { device_id, recorder_id, track_id };
                Rows.Add(row);
                return row;
            }

            /// <summary>The row of a track on a recorder, or null.</summary>
            public DeviceDataDistributionRow FindByrecorder_idtrack_id(string recorder_id, Guid track_id)
            {
                return this.FirstOrDefault(r => r.RowState != System.Data.DataRowState.Deleted && r.track_id == track_id && string.Equals(r.recorder_id, recorder_id, StringComparison.OrdinalIgnoreCase));
            }

            /// <summary>The rows of a track: the recorders that hold its data.</summary>
            public DeviceDataDistributionRow[] FindByTrack(Guid track_id)
            {
                return this.Where(r => r.RowState != System.Data.DataRowState.Deleted && r.track_id == track_id).ToArray();
            }
        }

        public partial class RecordingStorageRow
        {
            public string pkid {
                get { return this.IsNull("pkid") ? null : (string)this["pkid"]; }
                set { this["pkid"] = value; }
            }

            public string name {
                get { return this.IsNull("name") ? null : (string)this["name"]; }
                set { this["name"] = value; }
            }

            public string path {
                get { return this.IsNull("path") ? null : (string)this["path"]; }
                set { this["path"] = value; }
            }

            public int retain_minutes {
                get { return this.Field<int>("retain_minutes"); }
                set { this["retain_minutes"] = value; }
            }

            public long max_size_mb {
                get { return this.Field<long>("max_size_mb"); }
                set { this["max_size_mb"] = value; }
            }

            public bool signing {
                get { return this.Field<bool>("signing"); }
                set { this["signing"] = value; }
            }

            public string encryption_method {
                get { return this.IsNull("encryption_method") ? null : (string)this["encryption_method"]; }
                set { this["encryption_method"] = value; }
            }

            public string encryption_password {
                get { return this.IsNull("encryption_password") ? null : (string)this["encryption_password"]; }
                set { this["encryption_password"] = value; }
            }

            public string encryption_password_new {
                get { return this.IsNull("encryption_password_new") ? null : (string)this["encryption_password_new"]; }
                set { this["encryption_password_new"] = value; }
            }

            public string recordingserver_id {
                get { return this.IsNull("recordingserver_id") ? null : (string)this["recordingserver_id"]; }
                set { this["recordingserver_id"] = value; }
            }

            public Guid bank_id {
                get { return this.Field<Guid>("bank_id"); }
                set { this["bank_id"] = value; }
            }

            public bool is_default {
                get { return this.Field<bool>("is_default"); }
                set { this["is_default"] = value; }
            }
        }

        public partial class RecordingStorageDataTable
        {
            /// <summary>The storage row of an id, or null.</summary>
            public RecordingStorageRow FindBypkid(string pkid)
            {
                return this.FirstOrDefault(r => r.RowState != System.Data.DataRowState.Deleted && string.Equals(r.pkid, pkid, StringComparison.OrdinalIgnoreCase));
            }
        }

        public partial class ArchiveStorageRow
        {
            public string pkid {
                get { return this.IsNull("pkid") ? null : (string)this["pkid"]; }
                set { this["pkid"] = value; }
            }

            public string name {
                get { return this.IsNull("name") ? null : (string)this["name"]; }
                set { this["name"] = value; }
            }

            public string path {
                get { return this.IsNull("path") ? null : (string)this["path"]; }
                set { this["path"] = value; }
            }

            public string folder {
                get { return this.IsNull("folder") ? null : (string)this["folder"]; }
                set { this["folder"] = value; }
            }

            public int retain_minutes {
                get { return this.Field<int>("retain_minutes"); }
                set { this["retain_minutes"] = value; }
            }

            public long max_size_mb {
                get { return this.Field<long>("max_size_mb"); }
                set { this["max_size_mb"] = value; }
            }

            public string schedule {
                get { return this.IsNull("schedule") ? null : (string)this["schedule"]; }
                set { this["schedule"] = value; }
            }

            public bool framerate_reduction_enabled {
                get { return this.Field<bool>("framerate_reduction_enabled"); }
                set { this["framerate_reduction_enabled"] = value; }
            }

            public double target_framerate {
                get { return this.Field<double>("target_framerate"); }
                set { this["target_framerate"] = value; }
            }

            public string recordingstorage_id {
                get { return this.IsNull("recordingstorage_id") ? null : (string)this["recordingstorage_id"]; }
                set { this["recordingstorage_id"] = value; }
            }

            public Guid bank_id {
                get { return this.Field<Guid>("bank_id"); }
                set { this["bank_id"] = value; }
            }

            public bool mounted {
                get { return this.Field<bool>("mounted"); }
                set { this["mounted"] = value; }
            }
        }

        public partial class ArchiveStorageDataTable
        {
            /// <summary>The archive row of an id, or null.</summary>
            public ArchiveStorageRow FindBypkid(string pkid)
            {
                return this.FirstOrDefault(r => r.RowState != System.Data.DataRowState.Deleted && string.Equals(r.pkid, pkid, StringComparison.OrdinalIgnoreCase));
            }

            /// <summary>The archives of one recording storage, in table order.</summary>
            public ArchiveStorageRow[] FindByRecordingStorageId(string recordingStorageId)
            {
                return this.Where(r => r.RowState != System.Data.DataRowState.Deleted && string.Equals(r.recordingstorage_id, recordingStorageId, StringComparison.OrdinalIgnoreCase)).ToArray();
            }
        }

        public partial class RecordingStorageDeviceDataTable
        {
            /// <summary>The device rows of one recording storage.</summary>
            public RecordingStorageDeviceRow[] FindByRecordingStorageId(Guid recordingStorageId)
            {
                string id = recordingStorageId.ToString();
                return this.Where(r => r.RowState != System.Data.DataRowState.Deleted && string.Equals(r.recordingstorage_id, id, StringComparison.OrdinalIgnoreCase)).ToArray();
            }
        }

        public partial class RecordersDataTable
        {
            /// <summary>The row of a recorder, or null.</summary>
            public RecordersRow FindByIDRecorder(string IDRecorder)
            {
                return this.FirstOrDefault(r => r.RowState != System.Data.DataRowState.Deleted && string.Equals(r.IDRecorder, IDRecorder, StringComparison.OrdinalIgnoreCase));
            }
        }

        public partial class RecordingServerServiceRecorderDataTable
        {
            /// <summary>The service rows of one recorder.</summary>
            public RecordingServerServiceRecorderRow[] FindByRecorderId(Guid recorderId)
            {
                string id = recorderId.ToString();
                return this.Where(r => r.RowState != System.Data.DataRowState.Deleted && string.Equals(r.recorder_id, id, StringComparison.OrdinalIgnoreCase)).ToArray();
            }
        }

        public partial class RecordingServerServiceDataTable
        {
            /// <summary>The row of a service, or null.</summary>
            public RecordingServerServiceRow FindById(Guid id)
            {
                return FindBypkid(id.ToString());
            }
        }

        public partial class RecordingServerServiceConfigurableRow
        {
            /// <summary>The setting in one version of the row (a diffgram's current or original); unset reads as off.</summary>
            public bool GetShutdownOnStorageFailure(System.Data.DataRowVersion version)
            {
                object value = this["ShutdownOnStorageFailure", version];
                return value != DBNull.Value && (bool)value;
            }
        }

        public partial class SystemSettingsDataTable
        {
            /// <summary>The setting of a name, or null.</summary>
            public SystemSettingsRow FindByName(string name)
            {
                return this.FirstOrDefault(r => r.RowState != System.Data.DataRowState.Deleted && r.Name == name);
            }

            /// <summary>As FindByName; a changes table's deleted rows are passed over.</summary>
            public SystemSettingsRow FindByNameSafe(string name)
            {
                return FindByName(name);
            }
        }

        public partial class HardwareDataTable
        {
            public HardwareRow FindByIDHardware(Guid IDHardware)
            {
                return FindByIDHardware(IDHardware.ToString());
            }
        }

        public partial class HardwareRow
        {
            /// <summary>The hardware definition's key (its C18N digest) in one version of the row.</summary>
            public string GetDefinitionId(System.Data.DataRowVersion version)
            {
                return (string)this["C18NDigest", version];
            }
        }

        public partial class LicenseDataTable
        {
            public LicenseRow FindByIDLicense(Guid IDLicense)
            {
                return FindByIDLicense(IDLicense.ToString());
            }
        }

        public partial class DevicesDataTable
        {
            public DevicesRow FindByIDDevice(Guid IDDevice)
            {
                return FindByIDDevice(IDDevice.ToString());
            }

            /// <summary>The devices of one hardware.</summary>
            public DevicesRow[] FindByIDHardware(Guid IDHardware)
            {
                string id = IDHardware.ToString();
                return this.Where(r => r.RowState != System.Data.DataRowState.Deleted && string.Equals(r.IDHardware, id, StringComparison.OrdinalIgnoreCase)).ToArray();
            }
        }

        public partial class DeviceLinksDataTable
        {
            /// <summary>The links of one device.</summary>
            public DeviceLinksRow[] FindByDeviceId(Guid deviceId)
            {
                string id = deviceId.ToString();
                return this.Where(r => r.RowState != System.Data.DataRowState.Deleted && string.Equals(r.IDDevice, id, StringComparison.OrdinalIgnoreCase)).ToArray();
            }
        }

        public partial class DevicePrivacyMaskDataTable
        {
            /// <summary>The privacy masks of one device.</summary>
            public DevicePrivacyMaskRow[] FindByIDDevice(Guid deviceId)
            {
                string id = deviceId.ToString();
                return this.Where(r => r.RowState != System.Data.DataRowState.Deleted && string.Equals(r.IDDevice, id, StringComparison.OrdinalIgnoreCase)).ToArray();
            }
        }

        public partial class AudioMessageRow
        {
            /// <summary>The id, read from the original values of a deleted row.</summary>
            public string GetID()
            {
                return (string)this["ID", RowState == System.Data.DataRowState.Deleted ? System.Data.DataRowVersion.Original : System.Data.DataRowVersion.Default];
            }
        }

        /// <summary>The data set and its changes as diffgram XML, as it is logged.</summary>
        public string ToDiffGramXml()
        {
            using (var writer = new System.IO.StringWriter(System.Globalization.CultureInfo.InvariantCulture))
            {
                WriteXml(writer, System.Data.XmlWriteMode.DiffGram);
                return writer.ToString();
            }
        }
    }
}
