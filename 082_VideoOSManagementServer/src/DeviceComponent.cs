/*
 * Reads and writes device configuration in the management database. Most calls go through named
 * stored procedures, while two filtered id lookups build their SQL text at run time. Each public
 * method puts its whole prepare, bind, execute and read sequence inside the delegate it hands to
 * Connection.ExecuteRetryable. Result rows become contract objects through private static
 * column-binder classes, each holding the column names for one result shape. Methods that expect
 * one result set throw DatabaseConfigExtraRowsException when the reader reports another. The
 * streams read and write group several procedure calls in one transaction, which is rolled back
 * and rethrown on DatabaseException or VmoServerException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// None of the Prepare, Bind and Execute calls takes a command object, so they all act on
    /// command state held by the GeminiResourceComponent base. Inside every delegate the order is
    /// therefore fixed: prepare the procedure or batch first, then bind its parameters, then
    /// execute and read. Binding before preparing would attach parameters to the wrong command.
    /// </summary>
    internal sealed class DeviceComponent : GeminiResourceComponent, IDeviceComponent
    {
        /// <summary>
        /// Relies on the base class's parameterless constructor to provide the connection manager.
        /// </summary>
        public DeviceComponent()
        {
        }

        /// <summary>
        /// Hands the given connection manager straight to the base constructor and sets nothing
        /// else.
        /// </summary>
        internal DeviceComponent(ISqlConnectionManager sqlConnectinManager) : base(sqlConnectinManager)
        {
        }

        #region Resources
        /// <summary>
        /// Maps one complete row from the device procedures to a Device. IDDevice and Name are
        /// internal because QueryDeviceNamesByIds reads only those two columns without binding a
        /// whole Device. Every other binder is private and is used only by Bind.
        /// </summary>
        private static class DeviceColumns
        {
            internal static DatabaseColumnBinder IDDevice = new DatabaseColumnBinder("IDDevice");
            internal static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
            private static DatabaseColumnBinder DeviceType = new DatabaseColumnBinder("DeviceType");
            private static DatabaseColumnBinder Enabled = new DatabaseColumnBinder("Enabled");
            private static DatabaseColumnBinder DeviceIndex = new DatabaseColumnBinder("DeviceIndex");
            private static DatabaseColumnBinder Settings = new DatabaseColumnBinder("Settings");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
            /// <summary>
            /// The string given to each binder is the result-set column name, and the field name
            /// need not match it. For example, RecordingStorageId reads recordingstorage_id,
            /// GisPoint reads GisPointString, and RecorderId reads IDRecorder.
            /// </summary>
            private static DatabaseColumnBinder RecordingStorageId = new DatabaseColumnBinder("recordingstorage_id");
            private static DatabaseColumnBinder RecordingEnabled = new DatabaseColumnBinder("recording_enabled");
            private static DatabaseColumnBinder RecordingFramerate = new DatabaseColumnBinder("recording_framerate");
            private static DatabaseColumnBinder PrebufferEnabled = new DatabaseColumnBinder("prebuffer_enabled");
            private static DatabaseColumnBinder PrebufferInMemory = new DatabaseColumnBinder("prebuffer_in_memory");
            private static DatabaseColumnBinder PrebufferSeconds = new DatabaseColumnBinder("prebuffer_seconds");
            private static DatabaseColumnBinder EdgeStorageEnabled = new DatabaseColumnBinder("edgestorage_enabled");
            private static DatabaseColumnBinder EdgeStoragePlayback = new DatabaseColumnBinder("edgestorage_playback");
            private static DatabaseColumnBinder RecordKeyframes = new DatabaseColumnBinder("record_keyframes");
            private static DatabaseColumnBinder ManualTimeoutEnabled = new DatabaseColumnBinder("manual_timeout_enabled");
            private static DatabaseColumnBinder ManualTimeout = new DatabaseColumnBinder("manual_timeout");
            private static DatabaseColumnBinder RecordOnRelatedDevices = new DatabaseColumnBinder("record_on_related_devices");
            private static DatabaseColumnBinder GisPoint = new DatabaseColumnBinder("GisPointString");
            private static DatabaseColumnBinder ShortName = new DatabaseColumnBinder("ShortName");
            private static DatabaseColumnBinder Shortcut = new DatabaseColumnBinder("Shortcut");
            private static DatabaseColumnBinder Icon = new DatabaseColumnBinder("Icon");
            private static DatabaseColumnBinder CoverageDirection = new DatabaseColumnBinder("CoverageDirection");
            private static DatabaseColumnBinder CoverageDepth = new DatabaseColumnBinder("CoverageDepth");
            private static DatabaseColumnBinder CoverageFieldOfView = new DatabaseColumnBinder("CoverageFieldOfView");
            private static DatabaseColumnBinder HardwareId = new DatabaseColumnBinder("IDHardware");
            private static DatabaseColumnBinder RecorderId = new DatabaseColumnBinder("IDRecorder");
            private static DatabaseColumnBinder MulticastEnabledBinder = new DatabaseColumnBinder("MulticastEnabled");

            private static DatabaseColumnBinder PtzManualSessionTimeoutBinder =
                new DatabaseColumnBinder("PtzManualSessionTimeout");

            private static DatabaseColumnBinder PtzReservedSessionTimeoutBinder =
                new DatabaseColumnBinder("PtzReservedSessionTimeout");

            private static DatabaseColumnBinder PtzExtendedManualSessionTimeoutBinder =
                new DatabaseColumnBinder("PtzExtendedManualSessionTimeout");

            private static DatabaseColumnBinder PtzEnabledBinder =
                new DatabaseColumnBinder("PtzEnabled");
            
            private static DatabaseColumnBinder FailoverLiveOnly =
                new DatabaseColumnBinder("FailoverLiveOnly");

            private static DatabaseColumnBinder DisableOnFailover =
                new DatabaseColumnBinder("DisableOnFailover");


            /// <summary>
            /// Binds the reader's current row only, so the caller must already have called
            /// reader.Read() and received true. CreatedDate is never read from the row and is
            /// always DateTime.MinValue. PtzEnabled is the one flag read as a string and converted
            /// by ToBool; every other flag goes through GetBoolean.
            /// </summary>
            public static Device Bind(DatabaseDataReader reader)
            {
                SqlColumnBinderExtensions.GetGeographyString(GisPoint, reader);

                // Some property names differ from their columns. RecordKeyframesOnly comes from
                // record_keyframes, ManualTimeoutMinutes from manual_timeout, and
                // RecordingServerId from IDRecorder. Keep these pairs in step when a column is
                // renamed.
                return new Device
                {
                    Id = IDDevice.GetGuid(reader),
                    Name = Name.GetString(reader),
                    Description = Description.GetString(reader, true),
                    CreatedDate = DateTime.MinValue,
                    LastModified = LastModified.GetDateTime(reader),
                    DeviceType = DatabaseDeviceTypeStrings.GetDeviceTypeEnum(DeviceType.GetString(reader)),
                    SettingsXml = Settings.GetString(reader),
                    Enabled = Enabled.GetBoolean(reader),
                    DeviceIndex = DeviceIndex.GetInt32(reader),
                    RecordingStorageId = RecordingStorageId.GetGuid(reader),
                    RecordingEnabled = RecordingEnabled.GetBoolean(reader),
                    RecordingFramerate = RecordingFramerate.GetDouble(reader),
                    PrebufferEnabled = PrebufferEnabled.GetBoolean(reader),
                    PrebufferInMemory = PrebufferInMemory.GetBoolean(reader),
                    PrebufferSeconds = PrebufferSeconds.GetInt32(reader),
                    EdgeStorageEnabled = EdgeStorageEnabled.GetBoolean(reader),
                    EdgeStoragePlayback = EdgeStoragePlayback.GetBoolean(reader),
                    RecordKeyframesOnly = RecordKeyframes.GetBoolean(reader),
                    ManualTimeoutEnabled = ManualTimeoutEnabled.GetBoolean(reader),
                    ManualTimeoutMinutes = ManualTimeout.GetInt32(reader),
                    RecordOnRelatedDevices = RecordOnRelatedDevices.GetBoolean(reader),
                    GisPoint = GisPoint.GetGeographyString(reader),
                    ShortName = ShortName.GetString(reader),
                    Shortcut = Shortcut.GetString(reader),
                    Icon = Icon.GetInt32(reader),
                    CoverageDirection = CoverageDirection.GetDouble(reader),
                    CoverageDepth = CoverageDepth.GetDouble(reader),
                    CoverageFieldOfView = CoverageFieldOfView.GetDouble(reader),
                    HardwareId = HardwareId.GetGuid(reader),
                    RecordingServerId = RecorderId.GetGuid(reader),
                    MulticastEnabled = MulticastEnabledBinder.GetBoolean(reader),
                    PtzManualSessionTimeout = PtzManualSessionTimeoutBinder.GetInt32(reader),
                    PtzReservedSessionTimeout = PtzReservedSessionTimeoutBinder.GetInt32(reader),
                    PtzExtendedManualSessionTimeout = PtzExtendedManualSessionTimeoutBinder.GetInt32(reader),
                    PtzEnabled = ToBool(PtzEnabledBinder.GetString(reader, true)),
                    FailoverLiveOnly = FailoverLiveOnly.GetBoolean(reader),
                    DisableOnFailover = DisableOnFailover.GetBoolean(reader)
                };
            }

            /// <summary>
            /// Converts the stored PtzEnabled text to a bool and never throws. bool.TryParse
            /// accepts "True" or "false" in any letter case, with surrounding whitespace. Anything
            /// else gives false, including null, an empty string and "1".
            /// </summary>
            private static bool ToBool(string val)
            {
                if (bool.TryParse(val, out var ret))
                    return ret;
                return false;
            }
        }

        /// <summary>
        /// Maps the four-column rows of device_info_query_by_ids. Only the id, name, device type
        /// and hardware id are read, so callers get no settings XML or recording fields from this
        /// shape.
        /// </summary>
        private static class DeviceBasicInfoColumns
        {
            private static DatabaseColumnBinder IDDevice = new DatabaseColumnBinder("IDDevice");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder DeviceType = new DatabaseColumnBinder("DeviceType");
            private static DatabaseColumnBinder HardwareId = new DatabaseColumnBinder("IDHardware");

            /// <summary>
            /// DeviceType is translated from its stored string to the enum by
            /// DatabaseDeviceTypeStrings, the same mapping that DeviceColumns.Bind and
            /// DeviceStreamsDataColumns.Bind use.
            /// </summary>
            public static DeviceBasicInfoContract Bind(DatabaseDataReader reader)
            {
                return new DeviceBasicInfoContract
                {
                    Id = IDDevice.GetGuid(reader),
                    Name = Name.GetString(reader),
                    DeviceType = DatabaseDeviceTypeStrings.GetDeviceTypeEnum(DeviceType.GetString(reader)),
                    HardwareId = HardwareId.GetGuid(reader)
                };
            }
        }

        /// <summary>
        /// Maps a row of query_device_presets. The presets and settings XML are copied as plain
        /// strings and are not parsed here.
        /// </summary>
        private static class DevicePresetsColumns
        {
            private static DatabaseColumnBinder IDDevice = new DatabaseColumnBinder("IDDevice");
            private static DatabaseColumnBinder Presets = new DatabaseColumnBinder("Presets");
            private static DatabaseColumnBinder Settings = new DatabaseColumnBinder("Settings");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
            private static DatabaseColumnBinder HardwareId = new DatabaseColumnBinder("IDHardware");
            private static DatabaseColumnBinder RecorderId = new DatabaseColumnBinder("IDRecorder");

            public static DevicePtzPresets Bind(DatabaseDataReader reader)
            {
                return new DevicePtzPresets
                {
                    Id = IDDevice.GetGuid(reader),
                    PresetsXml = Presets.GetString(reader),
                    SettingsXml = Settings.GetString(reader),
                    LastModified = LastModified.GetDateTime(reader),
                    HardwareId = HardwareId.GetGuid(reader),
                    RecordingServerId = RecorderId.GetGuid(reader)
                };
            }
        }

        /// <summary>
        /// Id is the patrolling profile's own id from IDPatrollingProfile, and DeviceId names the
        /// device the profile belongs to. These two columns must not be swapped when the shape
        /// changes.
        /// </summary>
        private static class DevicePatrollingProfileColumns
        {
            private static DatabaseColumnBinder IDPatrollingProfile = new DatabaseColumnBinder("IDPatrollingProfile");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
            private static DatabaseColumnBinder Definition = new DatabaseColumnBinder("Definition");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
            private static DatabaseColumnBinder IDDevice = new DatabaseColumnBinder("IDDevice");
            private static DatabaseColumnBinder HardwareId = new DatabaseColumnBinder("IDHardware");
            private static DatabaseColumnBinder RecorderId = new DatabaseColumnBinder("IDRecorder");

            public static DevicePatrollingProfile Bind(DatabaseDataReader reader)
            {
                return new DevicePatrollingProfile
                {
                    Id = IDPatrollingProfile.GetGuid(reader),
                    Name = Name.GetString(reader),
                    Description = Description.GetString(reader),
                    DefinitionXml = Definition.GetString(reader),
                    LastModified = LastModified.GetDateTime(reader),
                    DeviceId = IDDevice.GetGuid(reader),
                    HardwareId = HardwareId.GetGuid(reader),
                    RecordingServerId = RecorderId.GetGuid(reader)
                };
            }
        }

        /// <summary>
        /// Maps a row from device_tracks_query_by_device into a DeviceTrackContract.
        /// QueryDeviceStreams appends the result to the streams contract.
        /// </summary>
        private static class DeviceTrackDataContractColumns
        {
            private static DatabaseColumnBinder DeviceId = new DatabaseColumnBinder("IDDevice");
            private static DatabaseColumnBinder TrackId = new DatabaseColumnBinder("IdTrack");
            private static DatabaseColumnBinder TrackDefinitionId = new DatabaseColumnBinder("IdTrackDefinition");
            private static DatabaseColumnBinder MergeEdge = new DatabaseColumnBinder("MergeEdge");
            private static DatabaseColumnBinder PlaybackDefault = new DatabaseColumnBinder("DefaultPlayback");
            private static DatabaseColumnBinder InUse = new DatabaseColumnBinder("InUse");

            /// <summary>
            /// The constructor arguments are positional: device id, track id, track definition id,
            /// then DefaultPlayback, MergeEdge and InUse. That boolean order differs from the order
            /// the fields are declared above. Swapping two of them still compiles, but it quietly
            /// swaps the flags.
            /// </summary>
            public static DeviceTrackContract Bind(DatabaseDataReader reader)
            {
                return new DeviceTrackContract(DeviceId.GetGuid(reader), TrackId.GetGuid2(reader),
                    TrackDefinitionId.GetGuid2(reader), PlaybackDefault.GetBoolean(reader),
                    MergeEdge.GetBoolean(reader), InUse.GetBoolean(reader));
            }
        }

        /// <summary>
        /// Maps the single streams row. DeviceTracks is not filled here; QueryDeviceStreams adds
        /// the track rows from a second procedure call afterwards.
        /// </summary>
        private static class DeviceStreamsDataColumns
        {
            private static DatabaseColumnBinder IDDevice = new DatabaseColumnBinder("IDDevice");
            private static DatabaseColumnBinder DeviceType = new DatabaseColumnBinder("DeviceType");
            private static DatabaseColumnBinder DeviceIndex = new DatabaseColumnBinder("DeviceIndex");
            private static DatabaseColumnBinder StreamsXml = new DatabaseColumnBinder("Streams");
            private static DatabaseColumnBinder HardwareDefinitionDigest = new DatabaseColumnBinder("HardwareDefinitionDigest");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
            private static DatabaseColumnBinder HardwareId = new DatabaseColumnBinder("IDHardware");
            private static DatabaseColumnBinder RecorderId = new DatabaseColumnBinder("IDRecorder");

            public static DeviceStreamsContract Bind(DatabaseDataReader reader)
            {
                return new DeviceStreamsContract
                {
                    Id = IDDevice.GetGuid(reader),
                    DeviceType = DatabaseDeviceTypeStrings.GetDeviceTypeEnum(DeviceType.GetString(reader)),
                    DeviceIndex = DeviceIndex.GetInt32(reader),
                    StreamsXml = StreamsXml.GetString(reader),
                    HardwareDefinitionDigest = HardwareDefinitionDigest.GetString(reader),
                    LastModified = LastModified.GetDateTime(reader),
                    HardwareId = HardwareId.GetGuid(reader),
                    RecordingServerId = RecorderId.GetGuid(reader)
                };
            }
        }

        /// <summary>
        /// Maps the events row found for a device. It carries the hardware id and the hardware
        /// definition text with its digest, but no recording server id, unlike the other per-device
        /// shapes.
        /// </summary>
        private static class DeviceEventsColumns
        {
            private static DatabaseColumnBinder IDDevice = new DatabaseColumnBinder("IDDevice");
            private static DatabaseColumnBinder DeviceIndex = new DatabaseColumnBinder("DeviceIndex");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
            private static DatabaseColumnBinder HardwareId = new DatabaseColumnBinder("IDHardware");
            private static DatabaseColumnBinder HardwareDefinitionDigest = new DatabaseColumnBinder("HardwareDefinitionDigest");
            private static DatabaseColumnBinder EventSettings = new DatabaseColumnBinder("EventSettings");
            private static DatabaseColumnBinder HardwareDefinition = new DatabaseColumnBinder("HardwareDefinition");

            public static DeviceEvents Bind(DatabaseDataReader reader)
            {
                return new DeviceEvents
                {
                    Id = IDDevice.GetGuid(reader),
                    DeviceIndex = DeviceIndex.GetInt32(reader),
                    LastModified = LastModified.GetDateTime(reader),
                    HardwareId = HardwareId.GetGuid(reader),
                    HardwareDefinitionDigest = HardwareDefinitionDigest.GetString(reader),
                    EventSettings = EventSettings.GetString(reader),
                    HardwareDefinition = HardwareDefinition.GetString(reader)
                };
            }
        }

        /// <summary>
        /// Maps the motion detection row, which holds the enabled flag and the settings XML.
        /// </summary>
        private static class DeviceMotionDetectionColumns
        {
            private static DatabaseColumnBinder IDDevice = new DatabaseColumnBinder("IDDevice");
            private static DatabaseColumnBinder Enabled = new DatabaseColumnBinder("Enabled");
            /// <summary>
            /// MotionDetectionXml reads the generic Settings column of the result set. No column is
            /// named after motion detection.
            /// </summary>
            private static DatabaseColumnBinder MotionDetectionXml = new DatabaseColumnBinder("Settings");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
            private static DatabaseColumnBinder HardwareId = new DatabaseColumnBinder("IDHardware");
            private static DatabaseColumnBinder RecorderId = new DatabaseColumnBinder("IDRecorder");

            public static DeviceMotionDetectionDataContract Bind(DatabaseDataReader reader)
            {
                return new DeviceMotionDetectionDataContract
                {
                    Id = IDDevice.GetGuid(reader),
                    MotionDetectionEnabled = Enabled.GetBoolean(reader),
                    MotionDetectionXml = MotionDetectionXml.GetString(reader),
                    LastModified = LastModified.GetDateTime(reader),
                    HardwareId = HardwareId.GetGuid(reader),
                    RecordingServerId = RecorderId.GetGuid(reader)
                };
            }
        }

        /// <summary>
        /// Maps the privacy mask row. PrivacyMaskXml is read with the extra true argument, the same
        /// way DeviceColumns reads Description.
        /// </summary>
        private static class DevicePrivacyMaskColumns
        {
            private static DatabaseColumnBinder LastModified =
                new DatabaseColumnBinder("LastModified");
            private static DatabaseColumnBinder IDDevice = new DatabaseColumnBinder("IDDevice");
            private static DatabaseColumnBinder PrivacyMaskXml = new DatabaseColumnBinder("PrivacyMask");
            private static DatabaseColumnBinder Enabled = new DatabaseColumnBinder("Enabled");
            private static DatabaseColumnBinder HardwareId = new DatabaseColumnBinder("IDHardware");
            private static DatabaseColumnBinder RecorderId = new DatabaseColumnBinder("IDRecorder");

            public static DevicePrivacyMaskDataContract Bind(DatabaseDataReader reader)
            {
                return new DevicePrivacyMaskDataContract
                {
                    LastModified = LastModified.GetDateTime(reader),
                    Id = IDDevice.GetGuid(reader),
                    PrivacyMaskXml = PrivacyMaskXml.GetString(reader, true),
                    Enabled = Enabled.GetBoolean(reader),
                    HardwareId = HardwareId.GetGuid(reader),
                    RecordingServerId = RecorderId.GetGuid(reader)
                };
            }
        }
        #endregion

        /// <summary>
        /// Returns null when the procedure yields no row. Only the first row is bound; the check
        /// below looks for a second result set, not for more rows in the first.
        /// </summary>
        public Device QueryDeviceById(string deviceId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_device");

                BindGuidType("@IDDevice", deviceId);

                DatabaseDataReader reader = ExecuteReader();
                if (!reader.Read())
                {
                    return null;
                }

                // The row is bound before NextResult is called, because moving to the next result
                // set leaves the current row unreadable.
                Device result = DeviceColumns.Bind(reader);

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return result;
            });
        }

        /// <summary>
        /// Ids with no matching device are simply missing from the result. The array keeps the
        /// order in which the reader returns rows.
        /// </summary>
        public Device[] QueryDevicesByIds(IEnumerable<string> ids)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_device_by_ids");

                // Distinct is deferred, so the ids are enumerated only when BindIdTable consumes
                // them. It uses the default case-sensitive string comparison. For example, ["a1",
                // "a1", "A1"] sends "a1" and "A1".
                BindIdTable("@ids", ids.Distinct());

                DatabaseDataReader reader = ExecuteReader();
                List<Device> result = new List<Device>();
                while (reader.Read())
                {
                    result.Add(DeviceColumns.Bind(reader));
                }

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return result.ToArray();
            });
        }

        /// <summary>
        /// Builds an id-to-name map for the requested devices. Requested ids that have no device
        /// get no entry.
        /// </summary>
        public Dictionary<string, string> QueryDeviceNamesByIds(IEnumerable<string> ids)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_device_names_by_ids");

                BindIdTable("@ids", ids.Distinct());

                DatabaseDataReader reader = ExecuteReader();
                Dictionary<string, string> result = new Dictionary<string, string>();
                while (reader.Read())
                {
                    // Dictionary.Add throws ArgumentException if two rows carry the same IDDevice
                    // string. Keys use the default case-sensitive comparer, so a lookup must use
                    // the same casing as the stored id.
                    result.Add(DeviceColumns.IDDevice.GetString(reader), DeviceColumns.Name.GetString(reader));
                }

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return result;
            });
        }

        /// <summary>
        /// Binds the same Device shape as QueryDevicesByIds, through a different procedure. The
        /// list keeps the reader's row order, so any sorting done by the procedure survives in the
        /// returned array.
        /// </summary>
        public Device[] QueryDevicesByIdsSorted(IEnumerable<string> ids)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_device_by_ids_sorted");

                BindIdTable("@ids", ids.Distinct());

                DatabaseDataReader reader = ExecuteReader();
                List<Device> result = new List<Device>();
                while (reader.Read())
                {
                    result.Add(DeviceColumns.Bind(reader));
                }

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return result.ToArray();
            });
        }

        /// <summary>
        /// Queries basic device info (without settings, track definitions etc.) for the devices specified
        /// </summary>
        /// <param name="ids">List of Guid</param>
        /// <returns></returns>
        public DeviceBasicInfoContract[] QueryDeviceInfoByIds(IEnumerable<string> ids)
        {
            // Unlike the other id-list queries, this one passes ids to the procedure exactly as
            // given, duplicates included.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("device_info_query_by_ids");

                BindIdTable("@ids", ids);

                DatabaseDataReader reader = ExecuteReader();
                List<DeviceBasicInfoContract> result = new List<DeviceBasicInfoContract>();
                while (reader.Read())
                {
                    result.Add(DeviceBasicInfoColumns.Bind(reader));
                }

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return result.ToArray();
            });
        }

        /// <summary>
        /// Returns device ids as strings, narrowed by recorder, hardware and device-type search.
        /// The recorder and hardware ids are bound with the extra true flag, while the type is
        /// bound as an enum together with its type.
        /// </summary>
        public string[] QueryDeviceIdsGeneric(string recorderId, string hardwareId, DeviceTypeSearch deviceTypeSearch)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_device_ids_generic");

                BindGuidType("@IDRecorder", recorderId, true);
                BindGuidType("@IDHardware", hardwareId, true);
                BindEnumType("@DeviceTypeSearch", typeof(DeviceTypeSearch), deviceTypeSearch);

                DatabaseDataReader reader = ExecuteReader();
                List<string> result = new List<string>();
                // A local binder for the single IDDevice column; rows from this procedure are read
                // for nothing else.
                DatabaseColumnBinder IDDevice = new DatabaseColumnBinder("IDDevice");

                while (reader.Read())
                {
                    result.Add(IDDevice.GetString(reader));
                }

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return result.ToArray();
            });
        }

        /// <summary>
        /// Takes one recorder id and returns the matching device ids in reader order, reading a
        /// single column.
        /// </summary>
        public string[] QueryDeviceIdsWithMediaOnRecorder(string recorderId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_device_ids_with_media_on_recorder");

                BindGuidType("@IDRecorder", recorderId);

                DatabaseDataReader reader = ExecuteReader();
                List<string> result = new List<string>();
                DatabaseColumnBinder IDDevice = new DatabaseColumnBinder("IDDevice");

                while (reader.Read())
                {
                    result.Add(IDDevice.GetString(reader));
                }

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return result.ToArray();
            });
        }

        /// <summary>
        /// Returns the ids of devices that belong to one device group, narrowed by the device-type
        /// search value bound as an enum.
        /// </summary>
        public string[] QueryDevicesIdsByGroup(string deviceGroupId, DeviceTypeSearch deviceType)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_device_ids_by_device_group");

                BindGuidType("@IDDeviceGroup", deviceGroupId);
                BindEnumType("@DeviceTypeSearch", typeof(DeviceTypeSearch), deviceType);

                DatabaseDataReader reader = ExecuteReader();
                List<string> result = new List<string>();

                DatabaseColumnBinder deviceIdBinder = new DatabaseColumnBinder("IDDevice");

                while (reader.Read())
                {
                    result.Add(deviceIdBinder.GetString(reader));
                }

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return result.ToArray();
            });
        }

        /// <summary>
        /// Builds a paged SQL batch at run time instead of calling a stored procedure. The role ids
        /// choose how access is restricted, the group id and device type narrow the set, rows are
        /// ordered by device name, and startIndex and maxResults select one page.
        /// </summary>
        public string[] QueryDeviceIdsByFilter(string[] roleIds, string deviceGroupId, DeviceTypeSearch searchDeviceType,
            string filter, int maxResults, int startIndex, bool checkDevicesEnabled)
        {
            // The device type becomes a string that is later placed inside the quoted '{0}'
            // literal of the WHERE clause.
            string deviceTypeString = DatabaseDeviceTypeStrings.GetDeviceTypeString(searchDeviceType);

            string adminRoleId = "1f30d14b-ba91-4e8a-8838-eda17931f8fc";

            // The admin check is case-insensitive, so a role id in upper case still matches
            // adminRoleId. A null roleIds makes Enumerable.Contains throw ArgumentNullException.
            bool isAdmin = roleIds.Contains(adminRoleId, StringComparer.OrdinalIgnoreCase);
            string securityJoin = string.Empty;
            string enabledJoin = string.Empty;
            string deviceenabled = string.Empty;
            // There are three outcomes. A non-admin gets an inner join on
            // SecurityAvailableDevicesTable, with checkDevicesEnabled passed in as 1 or 0. An
            // admin with checkDevicesEnabled gets an enabled-hardware join plus an enabled-device
            // condition. An admin without it gets neither, so every device in the group and of the
            // type qualifies.
            if (!isAdmin)
            {
                securityJoin =
                    $" INNER JOIN [SecurityAvailableDevicesTable](@RoleIds, 'GENERIC_READ', {(checkDevicesEnabled ? 1 : 0)}, null) ad ON d.IDDevice = ad.IDDevice ";
            }
            else if (checkDevicesEnabled)
            {
                enabledJoin = " JOIN [Hardware] hw on hw.[IDHardware] = d.[IDHardware] AND hw.[Enabled] = 1";
                deviceenabled = " AND d.[Enabled] = 1";
            }

            string statement;
            // The two templates differ only by the extra AND condition, so the paging placeholders
            // move up by one. The empty-filter form uses OFFSET {2} and FETCH NEXT {1}. The filter
            // form uses {3} and {2}, because the filter itself takes {1}.
            if (string.IsNullOrEmpty(filter))
            {
                // Paging worked example with startIndex 40 and maxResults 20: the batch skips the
                // first 40 devices by name and returns the next 20, the 41st to 60th.
                // InvariantCulture keeps the numbers free of group separators.
                statement = string.Format(CultureInfo.InvariantCulture, "SELECT d.[IDDevice],d.[Name] " +
                                                                        "FROM dbo.Devices d" + securityJoin +
                                                                        " LEFT JOIN [RecordingStorageDevice] rs ON rs.[device_id] = d.[IDDevice] " +
                                                                        "JOIN [DeviceGroupMembers] dg on dg.[IDDeviceGroup] = @IDDeviceGroup AND dg.IDDevice = d.[IDDevice] " +
                                                                        enabledJoin +
                                                                        " WHERE d.[DeviceType] = '{0}'" + deviceenabled +
                                                                        " ORDER BY d.[Name]" +
                                                                        " OFFSET {2}" +
                                                                        " ROWS FETCH NEXT {1}" +
                                                                        " ROWS ONLY",
                    deviceTypeString, maxResults, startIndex);
            }
            else
            {
                statement = string.Format(CultureInfo.InvariantCulture, "SELECT d.[IDDevice],d.[Name] " +
                                                                        "FROM dbo.Devices d" + securityJoin +
                                                                        " LEFT JOIN [RecordingStorageDevice] rs ON rs.[device_id] = d.[IDDevice] " +
                                                                        "JOIN [DeviceGroupMembers] dg on dg.[IDDeviceGroup] = @IDDeviceGroup AND dg.IDDevice = d.[IDDevice] " +
                                                                        enabledJoin +
                                                                        " WHERE d.[DeviceType] = '{0}'" + deviceenabled +
                                                                        " AND {1}" +
                                                                        " ORDER BY d.[Name]" +
                                                                        " OFFSET {3}" +
                                                                        " ROWS FETCH NEXT {2}" +
                                                                        " ROWS ONLY",
                    deviceTypeString, filter, maxResults, startIndex);
            }

            // The statement is built once, outside the delegate. Each run of the delegate only
            // prepares, binds and executes that same text.
            return Connection.ExecuteRetryable(() =>
            {
                // The batch is prepared with the statement's length before AddStatement supplies
                // the text itself.
                PrepareSqlBatch(statement.Length);

                // @RoleIds is bound in every branch, including the admin ones whose statement
                // never refers to it. @IDDeviceGroup is always referenced by the
                // DeviceGroupMembers join.
                BindIdTable("@RoleIds", roleIds);
                BindGuidType("@IDDeviceGroup", deviceGroupId);

                AddStatement(statement);

                DatabaseDataReader reader = ExecuteReader();
                List<string> result = new List<string>();
                DatabaseColumnBinder IDDevice = new DatabaseColumnBinder("IDDevice");

                while (reader.Read())
                {
                    result.Add(IDDevice.GetString(reader));
                }

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return result.ToArray();
            });
        }

        /// <summary>
        /// Builds the same kind of role-dependent statement as QueryDeviceIdsByFilter, but without
        /// the group join, ordering or paging. It returns every matching device id in whatever
        /// order the server produces.
        /// </summary>
        public string[] QueryDeviceIdsByTypeAndFilter(string[] roleIds, DeviceTypeSearch searchDeviceType,
            string filter, bool checkDevicesEnabled)
        {
            string deviceTypeString = DatabaseDeviceTypeStrings.GetDeviceTypeString(searchDeviceType);

            string adminRoleId = "1f30d14b-ba91-4e8a-8838-eda17931f8fc";

            bool isAdmin = roleIds.Contains(adminRoleId, StringComparer.OrdinalIgnoreCase);
            string securityJoin = string.Empty;
            string deviceenabled = string.Empty;

            if (!isAdmin)
            {
                securityJoin =
                    $" INNER JOIN [SecurityAvailableDevicesTable](@RoleIds, 'GENERIC_READ', {(checkDevicesEnabled ? 1 : 0)}, null) ad ON d.IDDevice = ad.IDDevice ";
            }
            else if (checkDevicesEnabled)
            {
                // For admins, the enabled-hardware join is stored in securityJoin, because this
                // method has no separate join variable.
                securityJoin = " JOIN [Hardware] hw on hw.[IDHardware] = d.[IDHardware] AND hw.[Enabled] = 1";
                // Unlike its counterpart in QueryDeviceIdsByFilter, this fragment has no leading
                // space. It relies on the trailing space after '{0}' (or after {1}) in the WHERE
                // templates below.
                deviceenabled = "AND d.[Enabled] = 1 ";
            }

            string statement;
            if (string.IsNullOrEmpty(filter))
            {
                // Worked example for an admin with checkDevicesEnabled and no filter: the text
                // ends with "WHERE d.[DeviceType] = '<type>' AND d.[Enabled] = 1 ". Removing the
                // space after '{0}' would glue the quote to AND.
                statement = string.Format(CultureInfo.InvariantCulture, "SELECT d.[IDDevice],d.[Name] " +
                                                                        "FROM dbo.Devices d" + securityJoin +
                                                                        " WHERE d.[DeviceType] = '{0}' " + deviceenabled,
                    deviceTypeString);
            }
            else
            {
                statement = string.Format(CultureInfo.InvariantCulture, "SELECT d.[IDDevice],d.[Name] " +
                                                                        "FROM dbo.Devices d" + securityJoin +
                                                                        " WHERE d.[DeviceType] = '{0}' AND {1} " + deviceenabled,
                    deviceTypeString, filter);
            }
            return Connection.ExecuteRetryable(() =>
            {
                PrepareSqlBatch(statement.Length);

                BindIdTable("@RoleIds", roleIds);

                AddStatement(statement);

                DatabaseDataReader reader = ExecuteReader();
                List<string> result = new List<string>();
                DatabaseColumnBinder IDDevice = new DatabaseColumnBinder("IDDevice");

                while (reader.Read())
                {
                    result.Add(IDDevice.GetString(reader));
                }

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return result.ToArray();
            });
        }

        /// <summary>
        /// Escapes the T-SQL LIKE wildcards by wrapping each in brackets. "[" must be replaced
        /// first; otherwise the brackets added for "%" and "_" would be escaped again. For example,
        /// "a_b%" becomes "a[_]b[%]" and "x[1]" becomes "x[[]1]". A null value throws
        /// NullReferenceException.
        /// </summary>
        internal static String bft(String value)
        {
            return value.Replace("[", "[[]").Replace("%", "[%]").Replace("_", "[_]");
        }

        /// <summary>
        /// Searches device ids through device_ids_search. The four contains arguments are matched
        /// as text fragments, the two equals arguments as exact ids, and the result is limited to
        /// the given device types. includeDisabledDevices controls whether disabled devices are
        /// returned.
        /// </summary>
        public string[] QueryDeviceIdsBySearch(
            string deviceNameContains, string deviceShortNameContains, string deviceDescriptionContains,
            string hardwareAddressContains, IEnumerable<DeviceType> deviceTypes, string deviceIdEquals,
            string hardwareIdEquals,
            bool includeDisabledDevices)
        {
            return Connection.ExecuteRetryable(() =>
            {
                // The type strings are produced lazily and are enumerated when BindResultTable
                // consumes them. A null deviceTypes makes Select throw ArgumentNullException.
                IEnumerable<string> deviceTypeStrings = deviceTypes.Select(t => DatabaseDeviceTypeStrings.GetDeviceTypeString(t));

                PrepareStoredProcedure("device_ids_search");

                // Every contains argument passes through bft, so a literal "%" or "_" typed by a
                // user is matched as itself. Each of these arguments must therefore be non-null.
                BindString("@DeviceNameContains", bft(deviceNameContains), 100, false, SqlDbType.NVarChar);
                BindString("@DeviceShortNameContains", bft(deviceShortNameContains), 100, false, SqlDbType.NVarChar);
                BindString("@DeviceDescriptionContains", bft(deviceDescriptionContains), 100, false, SqlDbType.NVarChar);
                BindString("@HardwareAddressContains", bft(hardwareAddressContains), 100, false, SqlDbType.NVarChar);
                // The equals arguments skip bft and are bound as VarChar rather than NVarChar.
                BindString("@IDDeviceEquals", deviceIdEquals, 37, false, SqlDbType.VarChar);
                BindString("@IDHardwareEquals", hardwareIdEquals, 37, false, SqlDbType.VarChar);
                BindResultTable("@DeviceTypes", deviceTypeStrings);
                BindBoolean("@IncludeDisabledDevices", includeDisabledDevices);

                DatabaseDataReader reader = ExecuteReader();
                List<string> result = new List<string>();
                DatabaseColumnBinder IDDevice = new DatabaseColumnBinder("IDDevice");

                while (reader.Read())
                {
                    result.Add(IDDevice.GetString(reader));
                }

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return result.ToArray();
            });
        }

        /// <summary>
        /// Returns the ids of devices linked to one recording storage, narrowed by the device-type
        /// search value.
        /// </summary>
        public string[] QueryDevicesIdsByRecordingStorage(string recordingStorageId, DeviceTypeSearch deviceType)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_device_ids_by_recording_storage");

                BindGuidType("@IDRecordingStorage", recordingStorageId);
                BindEnumType("@DeviceTypeSearch", typeof(DeviceTypeSearch), deviceType);

                DatabaseDataReader reader = ExecuteReader();
                List<string> result = new List<string>();

                DatabaseColumnBinder deviceIdBinder = new DatabaseColumnBinder("IDDevice");

                while (reader.Read())
                {
                    result.Add(deviceIdBinder.GetString(reader));
                }

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return result.ToArray();
            });
        }

        /// <summary>
        /// Writes one device's settings through update_device. Every argument maps to exactly one
        /// procedure parameter. Nullable arguments are passed to their binders as they are, null
        /// included, and name, description, GIS point, short name and shortcut are bound with the
        /// true flag.
        /// </summary>
        public void UpdateDevice(string id, string name, string description, bool? enabled,
            bool? prebufferEnabled, bool? prebufferInMemory, int? prebufferSeconds,
            bool? recordingEnabled, double? recordingFramerate,
            bool? edgeStorageEnabled, bool? edgestoragePlaybackEnabled,
            bool? recordKeyframesOnly,
            bool? manualTimeoutEnabled, int? manualTimeoutMinutes, bool? recordOnRelatedDevices,
            string gisPoint, string shortName, int? icon,
            double? coverageDirection, double? coverageDepth, double? coverageFieldOfView,
            CustomProperty[] customProperties, string shortcut,
            Guid sessionId, bool? multicastEnabled, int? ptzManualSessionTimeout,
            int? ptzReservedSessionTimeout, int? ptzExtendedManualSessionTimeout, 
            bool? failoverLiveOnly, bool? failoverDisabled)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("update_device");

                BindGuidType("@IDDevice", id);
                BindNameType("@name", name, true);
                BindDescription("@description", description, true);
                BindBoolean("@enabled", enabled);
                BindBoolean("@prebuffer_enabled", prebufferEnabled);
                BindBoolean("@prebuffer_in_memory", prebufferInMemory);
                BindInt("@prebuffer_seconds", prebufferSeconds);

                BindBoolean("@recording_enabled", recordingEnabled);
                BindFloat("@recording_framerate", recordingFramerate);

                BindBoolean("@edgestorage_enabled", edgeStorageEnabled);
                BindBoolean("@edgestorage_playback_enabled", edgestoragePlaybackEnabled);
                BindBoolean("@record_keyframes", recordKeyframesOnly);
                BindBoolean("@manual_timeout_enabled", manualTimeoutEnabled);
                BindInt("@manual_timeout", manualTimeoutMinutes);

                BindBoolean("@record_on_related_devices", recordOnRelatedDevices);

                BindText("@gis_point_string", gisPoint, true);
                BindShortNameType("@short_name", shortName, true);
                BindInt("@icon", icon);
                BindFloat("@coverage_direction", coverageDirection);
                BindFloat("@coverage_depth", coverageDepth);
                BindFloat("@coverage_field_of_view", coverageFieldOfView);
                BindShortcutType("@shortcut", shortcut, true);
                BindCustomProperties("@custom_properties", customProperties);
                // The session id goes to the GUID binder in its string form, as in the other
                // update methods.
                BindGuidType("@session_id", sessionId.ToString());

                BindBoolean("@multicastEnabled", multicastEnabled);

                BindInt("@ptzManualSessionTimeout", ptzManualSessionTimeout);
                BindInt("@ptzReservedSessionTimeout", ptzReservedSessionTimeout);
                BindInt("@ptzExtendedManualSessionTimeout", ptzExtendedManualSessionTimeout);

                BindBoolean("@failoverLiveOnly", failoverLiveOnly);
                // The failoverDisabled argument feeds @failoverDisabled. The read side maps the
                // DisableOnFailover column to the matching Device property.
                BindBoolean("@failoverDisabled", failoverDisabled);

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Loads device presets of a device with id &lt;deviceId&gt;.
        /// </summary>
        /// <param name="deviceId">Unique device ID</param>
        /// <returns>null if device is not found</returns>
        public DevicePtzPresets QueryPtzPresets(string deviceId)
        {
            // Binds only the first row. Further rows or result sets are not examined here, unlike
            // QueryDeviceById.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_device_presets");

                BindGuidType("@IDDevice", deviceId);

                DatabaseDataReader reader = ExecuteReader();
                if (!reader.Read())
                {
                    return null;
                }

                return DevicePresetsColumns.Bind(reader);
            });
        }

        /// <summary>
        /// Loads device patrolling profiles that reference the preset specified.
        /// </summary>
        /// <param name="deviceId">Unique device ID</param>
        /// <param name="presetId">Unique preset ID</param>
        /// <returns>Patrolling profiles referring to the preset specified.</returns>
        public DevicePatrollingProfile[] QueryPatrollingProfilesByPreset(string deviceId, string presetId)
        {
            // Every row the procedure returns becomes one profile. An empty array means no profile
            // refers to the preset; no extra result-set check is made.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_device_patrolling_profiles_by_preset");

                BindGuidType("@device_id", deviceId);
                BindGuidType("@preset_id", presetId);

                DatabaseDataReader reader = ExecuteReader();
                List<DevicePatrollingProfile> result = new List<DevicePatrollingProfile>();
                while (reader.Read())
                {
                    result.Add(DevicePatrollingProfileColumns.Bind(reader));
                }

                return result.ToArray();
            });
        }

        /// <summary>
        /// Stores a device's presets XML together with the caller's timestamp, session, preset id
        /// and createPreset flag, in one procedure call.
        /// </summary>
        public void UpdatePtzPresets(string deviceId, DateTime dateTime, string presetsXml, Guid sessionId, string presetId, bool createPreset)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("update_device_presets");

                BindGuidType("@device_id", deviceId);
                BindDateTime("@last_modified", dateTime);
                BindXml("@presets_xml", presetsXml);
                BindGuidType("@session_id", sessionId.ToString());
                BindGuidType("@preset_id", presetId);
                BindBoolean("@create_preset", createPreset);

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Returns the procedure's scalar result cast to string; a non-string value makes the cast
        /// throw InvalidCastException.
        /// </summary>
        public string DeletePtzPreset(string deviceId, string presetId, Guid sessionId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("delete_device_preset");

                BindGuidType("@device_id", deviceId);
                BindGuidType("@preset_id", presetId);
                BindGuidType("@session_id", sessionId.ToString());

                return (string)ExecuteScalar();
            });
        }

        /// <summary>
        /// The preset ids are sent as a single XML parameter built from the array, in the order the
        /// caller supplies them.
        /// </summary>
        public void UpdatePtzPresetsOrder(string deviceId, string[] presetIds, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("update_device_preset_order");
                
                BindGuidType("@device_id", deviceId);
                BindArrayAsXml("@ids", presetIds);
                BindGuidType("@session_id", sessionId.ToString());
                
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Binds the track's identity and its three flags. OnlyUseMediaAfter is not sent here; only
        /// UpdateStreams binds it, through device_track_update.
        /// </summary>
        public void CreateDeviceTrack(DeviceTrackContract deviceTrackContract)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("device_track_create");
                BindGuidType("@IDDevice", deviceTrackContract.DeviceId);
                BindGuidType("@IDTrackDefinition", deviceTrackContract.TrackDefinitionId);
                BindGuidType("@IDTrack", deviceTrackContract.TrackId);
                BindBoolean("@MergeEdge", deviceTrackContract.MergeEdge);
                BindBoolean("@DefaultPlayback", deviceTrackContract.DefaultPlayback);
                BindBoolean("@InUse", deviceTrackContract.InUse);
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Reads the streams row and then the device's track rows inside one snapshot transaction,
        /// so both reads see the same committed state. The method returns null when the device has
        /// no streams row.
        /// </summary>
        public DeviceStreamsContract QueryDeviceStreams(string deviceId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                try
                {
                    BeginTransaction(IsolationLevel.Snapshot);

                    PrepareStoredProcedure("query_device_streams");

                    BindGuidType("@IDDevice", deviceId);

                    DatabaseDataReader reader = ExecuteReader();
                    // The transaction is committed before the early return, so it is closed on the
                    // null path as well.
                    if (!reader.Read())
                    {
                        // This usually means that the device does not have a streams, which is OK for many devices
                        CommitTransaction();
                        return null;
                    }

                    DeviceStreamsContract result = DeviceStreamsDataColumns.Bind(reader);
                    if (reader.NextResult())
                    {
                        throw new DatabaseConfigExtraRowsException();
                    }

                    // The second procedure runs inside the same transaction, and the reader
                    // variable is reused for its rows.
                    PrepareStoredProcedure("device_tracks_query_by_device");
                    BindGuidType("@IDDevice", deviceId);
                    reader = ExecuteReader();
                    while (reader.Read())
                    {
                        // Each track row is appended to the list on the contract bound just above,
                        // in reader order.
                        result.DeviceTracks.Add(DeviceTrackDataContractColumns.Bind(reader));
                    }

                    if (reader.NextResult())
                    {
                        throw new DatabaseConfigExtraRowsException();
                    }

                    CommitTransaction();
                    return result;
                }
                catch (DatabaseException)
                {
                    // Rolls back and then rethrows with a bare throw, which keeps the original
                    // stack trace for the caller.
                    RollbackTransaction();
                    throw;
                }
                catch (VmoServerException)
                {
                    RollbackTransaction();
                    throw;
                }
            });
        }

        /// <summary>
        /// Writes the streams XML and then updates each track, all inside one read-committed
        /// transaction. Either the streams row and every track update are committed together, or
        /// the whole set is rolled back.
        /// </summary>
        public void UpdateStreams(DeviceStreamsContract deviceStreamsContract, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
            {
                try
                {
                    BeginTransaction(IsolationLevel.ReadCommitted);

                    PrepareStoredProcedure("update_device_streams");

                    BindGuidType("@device_id", deviceStreamsContract.Id);
                    BindDateTime("@last_modified", deviceStreamsContract.LastModified);
                    BindXml("@streams_xml", deviceStreamsContract.StreamsXml);
                    BindGuidType("@session_id", sessionId);

                    ExecuteNonQuery();

                    // An empty DeviceTracks collection updates only the streams row. Otherwise
                    // each track is sent through its own procedure call, in collection order.
                    foreach (DeviceTrackContract dtc in deviceStreamsContract.DeviceTracks)
                    {
                        PrepareStoredProcedure("device_track_update");
                        BindGuidType("@IDTrack", dtc.TrackId);
                        BindBoolean("@MergeEdge", dtc.MergeEdge);
                        BindBoolean("@DefaultPlayback", dtc.DefaultPlayback);
                        BindBoolean("@InUse", dtc.InUse);
                        // OnlyUseMediaAfter goes through BindDateTime2, while the streams
                        // timestamp above uses BindDateTime.
                        BindDateTime2("@OnlyUseMediaAfter", dtc.OnlyUseMediaAfter);
                        ExecuteNonQuery();
                    }

                    CommitTransaction();
                }
                catch (DatabaseException)
                {
                    RollbackTransaction();
                    throw;
                }
                catch (VmoServerException)
                {
                    // The same rollback-and-rethrow as the DatabaseException handler, applied to
                    // VmoServerException.
                    RollbackTransaction();
                    throw;
                }
            });
        }

        /// <summary>
        /// Looks up events by device id, but the result carries the hardware's event settings and
        /// hardware definition. It returns null when no row is found.
        /// </summary>
        public DeviceEvents QueryDeviceEvents(string deviceId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_hardware_events_and_definition_by_device_id");

                BindGuidType("@IDDevice", deviceId);

                DatabaseDataReader reader = ExecuteReader();
                if (!reader.Read())
                {
                    return null;
                }

                return DeviceEventsColumns.Bind(reader);
            });
        }

        /// <summary>
        /// Keyed by hardware id, not device id, so the caller passes the HardwareId taken from a
        /// DeviceEvents result.
        /// </summary>
        public void UpdateEvents(string hardwareId, DateTime lastModified, string eventsXml, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("update_hardware_events");

                BindGuidType("@hardware_id", hardwareId);
                BindDateTime("@last_modified", lastModified);
                BindXml("@events_xml", eventsXml);
                BindGuidType("@session_id", sessionId);

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Returns null when the device has no motion detection row; otherwise only the first row
        /// is bound.
        /// </summary>
        public DeviceMotionDetectionDataContract QueryDeviceMotionDetection(string deviceId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_device_motion_detection");

                BindGuidType("@IDDevice", deviceId);

                DatabaseDataReader reader = ExecuteReader();
                if (!reader.Read())
                {
                    return null;
                }

                return DeviceMotionDetectionColumns.Bind(reader);
            });
        }

        /// <summary>
        /// Load motion detection of deviceIds.
        /// </summary>
        /// <param name="deviceIds">Ordinary Id string arrary</param>
        /// <returns>Motion detection settings of the devices found.</returns>
        public DeviceMotionDetectionDataContract[] QueryDeviceMotionDetections(string[] deviceIds)
        {
            // Devices with no row are left out, so the result may be shorter than deviceIds. The
            // ids are passed as given, without removing duplicates.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_device_motion_detection_by_ids");

                BindIdTable("@IDDevices", deviceIds);

                DatabaseDataReader reader = ExecuteReader();
                var result = new List<DeviceMotionDetectionDataContract>();
                while (reader.Read())
                {
                    result.Add(DeviceMotionDetectionColumns.Bind(reader));
                }

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return result.ToArray();
            });
        }

        /// <summary>
        /// Stores the motion detection XML and enabled flag with the caller's timestamp and
        /// session, in one procedure call.
        /// </summary>
        public void UpdateDeviceMotionDetection(string deviceId, DateTime lastModified, string motionDetectionXml, bool enabled, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("update_device_motion_detection");

                BindGuidType("@device_id", deviceId);
                BindDateTime("@last_modified", lastModified);
                BindXml("@motion_detection_xml", motionDetectionXml);
                BindBoolean("@enabled", enabled);
                BindGuidType("@session_id", sessionId.ToString());

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Returns null when no privacy mask row exists; otherwise the first row is bound.
        /// </summary>
        public DevicePrivacyMaskDataContract QueryDevicePrivacyMask(string deviceId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_device_privacy_mask");

                BindGuidType("@IDDevice", deviceId);

                DatabaseDataReader reader = ExecuteReader();
                if (!reader.Read())
                {
                    return null;
                }

                return DevicePrivacyMaskColumns.Bind(reader);
            });
        }

        /// <summary>
        /// The XML is bound with the true flag and enabled as a nullable bool, so either may be
        /// passed through as null to the procedure.
        /// </summary>
        public void UpdateDevicePrivacyMask(string deviceId, string privacyMaskXml, bool? enabled, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("update_device_privacy_mask");

                BindGuidType("@device_id", deviceId);
                BindXml("@privacy_mask_xml", privacyMaskXml, true);
                BindBoolean("@enabled", enabled);
                BindGuidType("@session_id", sessionId.ToString());

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Reads recorder_id values for one device from query_device_data_distribution.
        /// </summary>
        public string[] QueryOtherRecordingServersWithMedia(string deviceId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("[query_device_data_distribution]");

                BindGuidType("@device_id", deviceId);

                DatabaseDataReader reader = ExecuteReader();
                // The case-insensitive set removes duplicates. If two rows give the same recorder
                // id in different letter cases, only the first survives.
                var result = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                var columnBinder = new DatabaseColumnBinder("recorder_id");

                while (reader.Read())
                {
                    result.Add(columnBinder.GetString(reader));
                }

                return result.ToArray();
            });
        }

        public string[] QueryOtherDevicesWithMediaOnRecorder(string recorderId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("[query_device_data_distribution]");

                BindGuidType("@recorder_id", recorderId);

                DatabaseDataReader reader = ExecuteReader();
                var result = new List<string>();
                var columnBinder = new DatabaseColumnBinder("device_id");

                while (reader.Read())
                {
                    result.Add(columnBinder.GetString(reader));
                }

                return result.ToArray();
            });
        }

        public List<string> FilterOnEnabledDevices(HashSet<Guid> deviceList)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("[filter_on_enabled_devices]");

                // The HashSet makes the ids distinct before binding. Each Guid is turned into a
                // string with ToString(), giving the lower-case, hyphenated form.
                BindIdTable("@object_ids", deviceList.Select(id => id.ToString()));

                DatabaseDataReader reader = ExecuteReader();
                var result = new List<string>();
                var columnBinder = new DatabaseColumnBinder("device_id");

                // Returns a List rather than an array, holding the device ids in reader order.
                while (reader.Read())
                {
                    result.Add(columnBinder.GetString(reader));
                }

                return result;
            });
        }

        /// <summary>
        /// Asks the database whether a GIS point string is valid, using the procedure's return
        /// value rather than a result set.
        /// </summary>
        public bool QueryValidPoint(string gisPoint)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_valid_point");
                BindStringMax("@valid_point", gisPoint);
                // The return-value parameter must be bound before execution for the procedure's
                // return code to be captured.
                DatabaseParameter returnValueParameter = BindReturnValue();
                ExecuteNonQuery();
                string result = returnValueParameter.Value.ToString();
                // The comparison is on the value's string form, so only "1" yields true. Both 0
                // and -1 yield false, and the caller cannot tell them apart.
                return result.Equals("1", StringComparison.Ordinal); // 1 - valid. 0 - not valid, -1 - error. 
            });
        }
    }
}
