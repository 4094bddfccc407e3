/*
 * Loads device configuration through stored procedures and turns the rows into DeviceData objects
 * or device Guids. Each public method runs inside Connection.ExecuteRetryable: it prepares a named
 * procedure, binds one parameter, and reads every row of the first result set through a static
 * binder. If the procedure then returns a further result set, the method throws
 * DatabaseConfigExtraRowsException. The role-based query also groups the devices under the
 * recorder Guid read from the same row. DeviceLinkInfo is a plain record of a device, its linked
 * device, a priority and a modification time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VideoOS.Utilities.Database;

using VideoOS.Common.Integration;

namespace VideoOS.Management.Server
{
    internal class DeviceLinkInfo
    {
        public Guid IdDevice;
        public Guid IdDeviceLink;
        public int Priority;
        public DateTime LastModified;
    }

    internal sealed class DeviceDataComponent : GeminiResourceComponent, IDeviceDataComponent
    {
        #region Private class ColumnBinding
        /// <summary>
        /// Each binder reads the column of that exact name, so these strings, including lower-case
        /// ones such as edgestorage_playback and manual_timeout, must match the names the
        /// procedures return.
        /// </summary>
        private static class DeviceColumns
        {
            private static DatabaseColumnBinder IDDevice = new DatabaseColumnBinder("IDDevice");
            private static DatabaseColumnBinder IDHardware = new DatabaseColumnBinder("IDHardware");
            private static DatabaseColumnBinder DeviceType = new DatabaseColumnBinder("DeviceType");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
            private static DatabaseColumnBinder Streams = new DatabaseColumnBinder("Streams");
            private static DatabaseColumnBinder Shortcut = new DatabaseColumnBinder("Shortcut");
            private static DatabaseColumnBinder Settings = new DatabaseColumnBinder("Settings");
            private static DatabaseColumnBinder Presets = new DatabaseColumnBinder("Presets");
            private static DatabaseColumnBinder MulticastEnabled = new DatabaseColumnBinder("MulticastEnabled");
            private static DatabaseColumnBinder DeviceIndex = new DatabaseColumnBinder("DeviceIndex");
            private static DatabaseColumnBinder EdgestoragePlayback = new DatabaseColumnBinder("edgestorage_playback");
            private static DatabaseColumnBinder ManualTimeoutEnabled  = new DatabaseColumnBinder("manual_timeout_enabled");
            private static DatabaseColumnBinder ManualTimeoutMinutes = new DatabaseColumnBinder("manual_timeout");
            private static DatabaseColumnBinder GisPoint = new DatabaseColumnBinder("GisPointString");
            private static DatabaseColumnBinder ShortName = new DatabaseColumnBinder("ShortName");
            private static DatabaseColumnBinder Icon = new DatabaseColumnBinder("Icon");
            private static DatabaseColumnBinder CoverageDirection = new DatabaseColumnBinder("CoverageDirection");
            private static DatabaseColumnBinder CoverageDepth = new DatabaseColumnBinder("CoverageDepth");
            private static DatabaseColumnBinder CoverageFieldOfView = new DatabaseColumnBinder("CoverageFieldOfView");

            /// <summary>
            /// Builds the result in one object initializer. Guid columns are wrapped in new Guid
            /// around the value GetGuid returns. The edge storage flag, the manual timeout flag and
            /// the timeout minutes are read through overloads with extra arguments (true, false and
            /// true, 0), unlike the other columns.
            /// </summary>
            internal static DeviceData Bind(DatabaseDataReader reader)
            {
                return new DeviceData
                {
                    Id = new Guid(IDDevice.GetGuid(reader)),
                    DeviceType = DeviceType.GetString(reader),
                    Name = Name.GetString(reader),
                    Description = Description.GetString(reader),
                    Streams = Streams.GetString(reader, true),
                    Shortcut = Shortcut.GetString(reader),
                    Settings = Settings.GetString(reader, false),
                    Presets = Presets.GetString(reader, true),
                    MulticastEnabled = MulticastEnabled.GetBoolean(reader),
                    HardwareId = new Guid(IDHardware.GetGuid(reader)),
                    DeviceIndex = DeviceIndex.GetInt32(reader),
                    EdgestoragePlaybackEnabled = EdgestoragePlayback.GetBoolean(reader, true, false),
                    ManualTimeoutEnabled = ManualTimeoutEnabled.GetBoolean(reader, true, false),
                    ManualTimeoutMinutes = ManualTimeoutMinutes.GetInt32(reader, true, 0),
                    GisPoint = GisPoint.GetGeographyString(reader),
                    ShortName = ShortName.GetString(reader),
                    Icon = Icon.GetInt32(reader),
                    CoverageDirection = CoverageDirection.GetDouble(reader),
                    CoverageDepth = CoverageDepth.GetDouble(reader),
                    CoverageFieldOfView = CoverageFieldOfView.GetDouble(reader)
                };
            }
        }

        /// <summary>
        /// Reads only IDRecorder, which the role query uses to key devices by recorder.
        /// </summary>
        private static class RecorderColumns
        {
            private static DatabaseColumnBinder IDRecorder = new DatabaseColumnBinder("IDRecorder");

            internal static Guid Bind(DatabaseDataReader reader)
            {
                return new Guid(IDRecorder.GetGuid(reader));
            }
        }
        #endregion

        #region IDeviceDataComponent Members
        public IEnumerable<DeviceData> QueryEnabledDevicesByRecorderAdmin(Guid id)
        {
            return Connection.ExecuteRetryable(() =>
            {
                // The recorder id is bound in its string form through BindGuidType.
                PrepareStoredProcedure("query_devices_enabled_by_recorder");
                BindGuidType("@IDRecorder", id.ToString());
                var reader = ExecuteReader();
                List<DeviceData> streamInfoCollection = new List<DeviceData>();
                while (reader.Read())
                {
                    streamInfoCollection.Add(DeviceColumns.Bind(reader));
                }

                // All rows are consumed first; a second result set from the procedure is treated
                // as an error rather than ignored.
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return streamInfoCollection;
            });
        }

        /// <summary>
        /// Groups devices by recorder in row order: rows (R1, D1), (R2, D2), (R1, D3) produce {R1:
        /// [D1, D3], R2: [D2]}. When no rows come back, the result is an empty dictionary.
        /// </summary>
        public Dictionary<Guid, IEnumerable<DeviceData>> QueryEnabledDevicesByRoleId(string[] roleIds)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_devices_enabled_by_roleids");
                BindIdTable("@RoleIds", roleIds);
                var reader = ExecuteReader();
                Dictionary<Guid, IEnumerable<DeviceData>> result = new Dictionary<Guid, IEnumerable<DeviceData>>();
                while (reader.Read())
                {
                    // The recorder and the device are both bound from the same row, so each row
                    // carries IDRecorder alongside the device columns.
                    Guid recorder = RecorderColumns.Bind(reader);
                    DeviceData data = DeviceColumns.Bind(reader);
                    IEnumerable<DeviceData> deviceResult;
                    // The cast back to List is valid because only List instances are ever stored
                    // as values in this dictionary.
                    if (result.TryGetValue(recorder, out deviceResult))
                    {
                        ((List<DeviceData>)deviceResult).Add(data);
                    }
                    else
                    {
                        var list = new List<DeviceData>();
                        list.Add(data);
                        result.Add(recorder, list);
                    }
                    
                }

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return result;
            });
        }

        public IEnumerable<Guid> QueryDeviceIdsByHardware(Guid id)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_device_ids_by_hardware");
                BindGuidType("@IDHardware", id.ToString());
                var reader = ExecuteReader();
                List<Guid> deviceIds = new List<Guid>();
                while(reader.Read())                
                {
                    // Column 0 is read as a string and parsed into a Guid; a value that is not in
                    // a Guid format makes new Guid throw FormatException, which propagates out of
                    // the delegate.
                    deviceIds.Add(new Guid(reader.GetString(0)));
                }

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return deviceIds;
            });
        }

        #endregion
    }
}
