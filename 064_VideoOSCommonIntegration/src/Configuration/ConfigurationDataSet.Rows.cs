using System;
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
    }
}
