/*
 * Loads device rows for a recorder, or device ids for a hardware unit, by calling stored
 * procedures in the configuration database. Each static method creates a DeviceDataComponent from
 * the request's connection string, runs one procedure, and disposes the component afterwards.
 * DeviceColumns.Bind turns each row into a DeviceData object by reading every column by name, so
 * each procedure that feeds it must return all of those columns. The three recorder queries differ
 * only in the procedure they call and in whether role ids are bound. All of them return an empty
 * array when there are no rows and throw DatabaseConfigExtraRowsException if the procedure returns
 * a second result set.
 */
#region

using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

#endregion

namespace VideoOS.Management.Server.GetConfiguration
{
    /// <summary>
    /// Information on Devices
    /// </summary>
    internal sealed class DeviceData
    {
        #region Dtstore helpers

        /// <summary>
        /// Each instance serves one query before the static wrappers dispose it.
        /// </summary>
        private sealed class DeviceDataComponent : VmoResourceComponent
        {

            internal DeviceDataComponent(string connectionString) : base(connectionString)
            {
            }

            /// <summary>
            /// Static binders shared by all calls, one per column name; the names must match what
            /// the procedures return, including the lowercase underscore names and the
            /// GisPointString alias.
            /// </summary>
            private static class DeviceColumns
            {
                // dtstore columns in select order
                private static SqlColumnBinder IDDevice = new SqlColumnBinder("IDDevice");
                private static SqlColumnBinder IDHardware = new SqlColumnBinder("IDHardware");
                private static SqlColumnBinder DeviceType = new SqlColumnBinder("DeviceType");
                private static SqlColumnBinder Name = new SqlColumnBinder("Name");
                private static SqlColumnBinder Description = new SqlColumnBinder("Description");
                private static SqlColumnBinder Streams = new SqlColumnBinder("Streams"); // nchar(1) as string
                private static SqlColumnBinder Shortcut = new SqlColumnBinder("Shortcut");
                private static SqlColumnBinder Settings = new SqlColumnBinder("Settings"); // xml
                private static SqlColumnBinder Presets = new SqlColumnBinder("Presets"); // nchar(1) as string
                private static SqlColumnBinder MulticastSettings = new SqlColumnBinder("MulticastSettings");
                private static SqlColumnBinder DeviceIndex = new SqlColumnBinder("DeviceIndex");

                private static SqlColumnBinder EdgeTrackId = new SqlColumnBinder("EdgeTrackId");
                private static SqlColumnBinder EdgestoragePlayback = new SqlColumnBinder("edgestorage_playback");
                private static SqlColumnBinder ManualTimeoutEnabled = new SqlColumnBinder("manual_timeout_enabled");
                private static SqlColumnBinder ManualTimeoutMinutes = new SqlColumnBinder("manual_timeout");
                private static SqlColumnBinder GisPoint = new SqlColumnBinder("GisPointString");
                private static SqlColumnBinder ShortName = new SqlColumnBinder("ShortName");
                private static SqlColumnBinder Icon = new SqlColumnBinder("Icon");
                private static SqlColumnBinder CoverageDirection = new SqlColumnBinder("CoverageDirection");
                private static SqlColumnBinder CoverageDepth = new SqlColumnBinder("CoverageDepth");
                private static SqlColumnBinder CoverageFieldOfView = new SqlColumnBinder("CoverageFieldOfView");

                /// <summary>
                /// Builds one DeviceData from the reader's current row, so it should be called only
                /// after reader.Read() has returned true.
                /// </summary>
                internal static DeviceData Bind(SqlDataReader reader)
                {
                    // Id and HardwareId are read with GetStringAsGuid and EdgeTrackId with
                    // GetGuid2; the edge storage and manual timeout reads pass extra arguments
                    // (true, false and true, 0) that the other boolean and integer reads do not.
                    return new DeviceData
                    {
                        Id = IDDevice.GetStringAsGuid(reader),
                        DeviceType = DeviceType.GetString(reader),
                        Name = Name.GetString(reader),
                        Description = Description.GetString(reader),
                        Streams = Streams.GetString(reader, true), // nchar(1)
                        Shortcut = Shortcut.GetString(reader),
                        Settings = Settings.GetString(reader),
                        Presets = Presets.GetString(reader, true), // nchar(1)
                        MulticastSettings = MulticastSettings.GetString(reader),
                        HardwareId = IDHardware.GetStringAsGuid(reader),
                        DeviceIndex = DeviceIndex.GetInt32(reader),
                        EdgeTrackId = EdgeTrackId.GetGuid2(reader),
                        EdgestoragePlaybackEnabled = EdgestoragePlayback.GetBoolean(reader, true, false),
                        ManualTimeoutEnabled = ManualTimeoutEnabled.GetBoolean(reader, true, false),
                        ManualTimeoutMinutes = ManualTimeoutMinutes.GetInt32(reader, true, 0),
                        GisPoint = GisPoint.GetGeographyString(reader),
                        ShortName = ShortName.GetString(reader),
                        Icon = Icon.GetInt32(reader),
                        CoverageDirection = CoverageDirection.GetDouble(reader),
                        CoverageDepth = CoverageDepth.GetDouble(reader),
                        CoverageFieldOfView = CoverageFieldOfView.GetDouble(reader),
                    };
                }
            }


            internal DeviceData[] QueryEnabledDevicesByRecorderAdmin(Guid id)
            {
                PrepareStoredProcedure("query_devices_enabled_by_recorder");
                BindGuidType("@IDRecorder", id);

                SqlDataReader reader = ExecuteReader();

                // Devices exist for this recorder: start building response
                var dataList = new List<DeviceData>();
                // Reads every row of the first result set; the array keeps the order the procedure
                // returns.
                while (reader.Read())
                {
                    dataList.Add(DeviceColumns.Bind(reader));
                }
                // NextResult advances to a second result set if the procedure produced one, and
                // any such set is treated as an error rather than ignored.
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return dataList.ToArray();
            }

            internal DeviceData[] QueryEnabledDevicesByRecorder(Guid id, string[] roleIds)
            {
                PrepareStoredProcedure("query_devices_enabled_by_recorder_and_roleids");
                BindGuidType("@IDRecorder", id);
                BindArrayAsXml("@RoleIds", roleIds);

                SqlDataReader reader = ExecuteReader();

                // Devices exist for this recorder: start building response
                var dataList = new List<DeviceData>();
                while (reader.Read())
                {
                    dataList.Add(DeviceColumns.Bind(reader));
                }
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return dataList.ToArray();
            }

            /// <summary>
            /// Follows the same pattern with query_camera_and_output_devices_enabled_by_recorder;
            /// its rows must carry every column that DeviceColumns.Bind reads.
            /// </summary>
            internal DeviceData[] QueryEnabledCameraAndOutputDevicesByRecorder(Guid id, string[] roleIds)
            {
                PrepareStoredProcedure("query_camera_and_output_devices_enabled_by_recorder");
                BindGuidType("@IDRecorder", id);
                BindArrayAsXml("@RoleIds", roleIds);

                SqlDataReader reader = ExecuteReader();

                // Devices exist for this recorder: start building response
                var dataList = new List<DeviceData>();
                while (reader.Read())
                {
                    dataList.Add(DeviceColumns.Bind(reader));
                }
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return dataList.ToArray();
            }

            /// <summary>
            /// Returns only the device ids, read by position rather than through a binder.
            /// </summary>
            internal Guid[] QueryDeviceIdsByHardware(Guid id)
            {
                PrepareStoredProcedure("query_device_ids_by_hardware");
                BindGuidType("@IDHardware", id);

                SqlDataReader reader = ExecuteReader();
                var idList = new List<Guid>();
                while (reader.Read())
                {
                    // Column 0 must be a non-null string in Guid format: GetString throws on a
                    // database null and new Guid throws FormatException on text it cannot parse,
                    // either of which aborts the whole call.
                    idList.Add(new Guid(reader.GetString(0)));
                }
                if (reader.NextResult())
                {
                    // More results than expected
                    throw new DatabaseConfigExtraRowsException();
                }
                return idList.ToArray();
            }
        }

        #endregion

        /// <summary>
        /// Set only by DeviceColumns.Bind; the private setters make every instance read-only to
        /// callers.
        /// </summary>
        public Guid Id { get; private set; }
        public Guid HardwareId { get; private set; }
        public string DeviceType { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public string Streams { get; private set; }
        public string Shortcut { get; private set; }
        public string Settings { get; private set; }
        public string Presets { get; private set; }
        public string MulticastSettings { get; private set; }
        public int DeviceIndex { get; private set; }
        /// <summary>
        /// Read with GetGuid2, unlike Id and HardwareId.
        /// </summary>
        public Guid EdgeTrackId { get; private set; }
        public bool EdgestoragePlaybackEnabled { get; private set; }
        public bool ManualTimeoutEnabled { get; private set; }
        public int ManualTimeoutMinutes { get; private set; }
        public string GisPoint { get; private set; }
        public string ShortName { get; private set; }
        public int Icon { get; private set; }
        public double CoverageDirection { get; private set; }
        public double CoverageDepth { get; private set; }
        public double CoverageFieldOfView { get; private set; }

        /// <summary>
        /// Each static entry point opens a component for one call and disposes it when the using
        /// block exits, including when an exception is thrown.
        /// </summary>
        internal static DeviceData[] QueryEnabledDevicesByRecorderAdmin(IGeminiRequestContext requestContext, Guid id)
        {
            using (DeviceDataComponent component = new DeviceDataComponent(requestContext.GetDatabaseSettings().ConnectionString))
            {
                return component.QueryEnabledDevicesByRecorderAdmin(id);
            }
        }

        /// <summary>
        /// roleIds is passed through unchanged to be serialized by BindArrayAsXml.
        /// </summary>
        internal static DeviceData[] QueryEnabledDevicesByRecorder(IGeminiRequestContext requestContext, Guid id, string[] roleIds)
        {
            using (DeviceDataComponent component = new DeviceDataComponent(requestContext.GetDatabaseSettings().ConnectionString))
            {
                return component.QueryEnabledDevicesByRecorder(id, roleIds);
            }
        }

        internal static DeviceData[] QueryEnabledCameraAndOutputDevicesByRecorder(IGeminiRequestContext requestContext, Guid id, string[] roleIds)
        {
            using (DeviceDataComponent component = new DeviceDataComponent(requestContext.GetDatabaseSettings().ConnectionString))
            {
                return component.QueryEnabledCameraAndOutputDevicesByRecorder(id, roleIds);
            }
        }

        internal static Guid[] QueryDeviceIdsByHardware(IGeminiRequestContext requestContext, Guid id)
        {
            using (DeviceDataComponent component = new DeviceDataComponent(requestContext.GetDatabaseSettings().ConnectionString))
            {
                return component.QueryDeviceIdsByHardware(id);
            }
        }
    }
}
