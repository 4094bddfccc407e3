/*
 * Reads and writes device-group, device-link, recorder-plugin, device-track, event-type and
 * external-plugin records in the configuration database through a set of sealed data components.
 * Every public method passes a delegate to Connection.ExecuteRetryable. Inside that delegate the
 * component prepares either an inline SQL batch or a stored procedure, binds its parameters, and
 * then executes a reader or a non-query. Reader results are read row by row, and each row is
 * mapped by a private static column class made of DatabaseColumnBinder fields. After the rows, a
 * query method throws DatabaseConfigExtraRowsException if a further result set follows. Some
 * queries group their rows into dictionaries keyed by group ID or device ID.
 */
namespace VideoOS.Management.Server
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using VideoOS.Management.Common;
    using VideoOS.Utilities.Database;

    /// <summary>
    /// Loads device groups and their membership. The class is not partial, so the command helpers
    /// it calls unqualified (PrepareSqlBatch, AddStatement, PrepareStoredProcedure, the Bind
    /// methods, ExecuteReader) are inherited from GeminiResourceComponent. Each query prepares its
    /// command, binds parameters and executes, all within one delegate.
    /// </summary>
    internal sealed class DeviceGroupDataComponent : GeminiResourceComponent, IDeviceGroupDataComponent, System.IDisposable
    {
        /// <summary>
        /// Returns every non-built-in group as a list in reader order. An empty table gives an
        /// empty list, not null.
        /// </summary>
        public System.Collections.Generic.IEnumerable<DeviceGroupData> QueryDeviceGroupsAll()
        {
            // The [BuiltIn] = '0' filter drops built-in groups. The CAST makes the ID column
            // arrive as UNIQUEIDENTIFIER whatever type it is stored as, before DeviceGroupColumns
            // reads it.
            string sql = $@"SELECT CAST([IDDeviceGroup] AS UNIQUEIDENTIFIER) AS [IDDeviceGroup], [Name], [Description], [DeviceType], [IDParentDeviceGroup]
                                   FROM   [DeviceGroups]
                                   WHERE [BuiltIn] = '0'";
            // The list is created inside the delegate, so if ExecuteRetryable runs the delegate
            // more than once, rows from an earlier run are not carried into the result.
            return Connection.ExecuteRetryable(() =>
                                                   {
                                                       // The batch is prepared with the statement's length
                                                       // before the statement is added. Both calls must
                                                       // come before ExecuteReader.
                                                       PrepareSqlBatch(sql.Length);
                                                       AddStatement(sql);
                                                       DatabaseDataReader reader = ExecuteReader();
                                                       var list = new List<DeviceGroupData>();
                                                       while (reader.Read())
                                                       {
                                                           // Each row goes through DeviceGroupColumns.Bind,
                                                           // which reads every column this SELECT names,
                                                           // including the parent ID and the device type.
                                                           list.Add(DeviceGroupColumns.Bind(reader));
                                                       }
                                                       // NextResult moves to a following result set. The
                                                       // batch holds one SELECT, so any further set raises
                                                       // DatabaseConfigExtraRowsException and no list is
                                                       // returned.
                                                       if (reader.NextResult())
                                                       {
                                                           throw new DatabaseConfigExtraRowsException();
                                                       }
                                                       return list;
                                                   });
        }

        /// <summary>
        /// Maps each group ID to the device IDs stored for it in DeviceGroupMembers, across all
        /// device types. For rows (G1,D1), (G1,D2), (G2,D1) the result is {G1: [D1, D2], G2: [D1]}.
        /// A group with no member rows gets no key. A repeated pair appears twice in its list,
        /// because plain lists are used here.
        /// </summary>
        public System.Collections.Generic.Dictionary<System.Guid, System.Collections.Generic.IEnumerable<System.Guid>> QueryDeviceGroupMembersAll()
        {
            string sql = $@"SELECT CAST([IDDeviceGroup] AS UNIQUEIDENTIFIER) AS [IDDeviceGroup],  CAST([IDDevice] AS UNIQUEIDENTIFIER) AS [IDDevice]
                               FROM   [DeviceGroupMembers]";
            return Connection.ExecuteRetryable(() =>
                                                   {
                                                       PrepareSqlBatch(sql.Length);
                                                       AddStatement(sql);
                                                       DatabaseDataReader reader = ExecuteReader();
                                                       var result = new System.Collections.Generic.Dictionary<System.Guid, IEnumerable<System.Guid>>();
                                                       while (reader.Read())
                                                       {
                                                           // Key is the group ID and Value is the device ID, as
                                                           // DeviceIdColumn.Bind builds the pair.
                                                           System.Collections.Generic.KeyValuePair<System.Guid, System.Guid> batch = DeviceIdColumn.Bind(reader);
                                                           IEnumerable<System.Guid> existing;
                                                           // The cast holds because the only values ever stored
                                                           // in this dictionary are the List<Guid> instances
                                                           // created below, even though the declared value type
                                                           // is IEnumerable<Guid>.
                                                           if (result.TryGetValue(batch.Key, out existing))
                                                           {
                                                               ((List<System.Guid>)existing).Add(batch.Value);
                                                           }
                                                           else
                                                           {
                                                               // The first row seen for a group creates that
                                                               // group's list, with this device as its only entry.
                                                               var ids = new List<System.Guid>();
                                                               ids.Add(batch.Value);
                                                               result.Add(batch.Key, ids);
                                                           }
                                                       }
                                                       if (reader.NextResult())
                                                       {
                                                           throw new DatabaseConfigExtraRowsException();
                                                       }
                                                       return result;
                                                   });
        }

        /// <summary>
        /// Works like QueryDeviceGroupMembersAll, but the query_device_group_members procedure
        /// limits rows to one device type, and devices are collected in HashSets. A device listed
        /// twice under a group is therefore stored once: rows (G1,D1), (G1,D1), (G1,D2) give {G1:
        /// {D1, D2}}.
        /// </summary>
        public System.Collections.Generic.Dictionary<System.Guid, System.Collections.Generic.HashSet<System.Guid>> QueryDeviceGroupMembersAllForType(DeviceType deviceType)
        {
            return Connection.ExecuteRetryable(() =>
                                                   {
                                                       DatabaseDeviceTypeStrings.GetDeviceTypeString(deviceType);
                                                       PrepareStoredProcedure("query_device_group_members");
                                                       // DatabaseDeviceTypeStrings turns the device type
                                                       // into its database string, which is bound as
                                                       // VarChar of size 100 under the name @DeviceDBType.
                                                       BindString("@DeviceDBType", DatabaseDeviceTypeStrings.GetDeviceTypeString(deviceType), 100,
                                                           false, SqlDbType.VarChar);
                                                       DatabaseDataReader reader = ExecuteReader();
                                                       var result = new System.Collections.Generic.Dictionary<System.Guid, HashSet<System.Guid>>();
                                                       // These binders are created on each run and read
                                                       // both columns as strings, which are parsed into
                                                       // GUIDs below.
                                                       var groupBinder = new DatabaseColumnBinder("IDDeviceGroup");
                                                       var deviceBinder = new DatabaseColumnBinder("IDDevice");
                                                       while (reader.Read())
                                                       {
                                                           string groupSrting = groupBinder.GetString(reader, true);
                                                           string deviceSrting = deviceBinder.GetString(reader);
                                                           // The Guid(string) constructor throws on a null or
                                                           // malformed value. A row with an unparsable ID
                                                           // therefore stops the whole query rather than being
                                                           // skipped.
                                                           var group = new System.Guid(groupSrting);
                                                           var device = new System.Guid(deviceSrting);
                                                           HashSet<System.Guid> devices;
                                                           // For a group already present, HashSet.Add leaves
                                                           // the set unchanged when the device is already in
                                                           // it.
                                                           if (result.TryGetValue(group, out devices))
                                                           {
                                                               devices.Add(device);
                                                           }
                                                           else
                                                           {
                                                               var newdevices = new HashSet<System.Guid>();
                                                               newdevices.Add(device);
                                                               result.Add(group, newdevices);
                                                           }
                                                       }
                                                       if (reader.NextResult())
                                                       {
                                                           throw new DatabaseConfigExtraRowsException();
                                                       }
                                                       return result;
                                                   });
        }

        /// <summary>
        /// Uses the same grouping into HashSets as QueryDeviceGroupMembersAllForType. The rows come
        /// from query_device_group_members_non_admin, which receives both the device type and the
        /// SID of the request's authenticated user.
        /// </summary>
        public System.Collections.Generic.Dictionary<System.Guid, System.Collections.Generic.HashSet<System.Guid>> QueryDeviceGroupMembersAllNonAdmin(DeviceType deviceType)
        {
            return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("query_device_group_members_non_admin");
                    BindString("@DeviceType", DatabaseDeviceTypeStrings.GetDeviceTypeString(deviceType), 100, false, SqlDbType.VarChar);
                    // RequestContext.AuthenticatedUserSid is read when the delegate runs and is
                    // bound as NVarChar of size 100. The device type above is bound as VarChar.
                    BindString("@MemberSid", RequestContext.AuthenticatedUserSid, 100, false, SqlDbType.NVarChar);
                    DatabaseDataReader reader = ExecuteReader();
                    var result = new System.Collections.Generic.Dictionary<System.Guid, System.Collections.Generic.HashSet<System.Guid>>();
                    var groupBinder = new DatabaseColumnBinder("IDDeviceGroup");
                    var deviceBinder = new DatabaseColumnBinder("IDDevice");
                    while (reader.Read())
                    {
                        string groupSrting = groupBinder.GetString(reader, true);
                        string deviceSrting = deviceBinder.GetString(reader);
                        var group = new System.Guid(groupSrting);
                        var device = new System.Guid(deviceSrting);
                        if (result.TryGetValue(group, out var existing))
                        {
                            existing.Add(device);
                        }
                        else
                        {
                            // For a new group key, the set is created already holding the current
                            // device.
                            result[group] = new System.Collections.Generic.HashSet<System.Guid> { device };
                        }
                    }
                    if (reader.NextResult())
                    {
                        throw new DatabaseConfigExtraRowsException();
                    }
                    return result;
                }
            );
        }

        /// <summary>
        /// Maps one row of the QueryDeviceGroupsAll result to a DeviceGroupData. Every call shares
        /// these static binders, and they name the columns selected in that SQL, so renaming a
        /// column there needs the same change here.
        /// </summary>
        private static class DeviceGroupColumns
        {
            internal static DeviceGroupData Bind(DatabaseDataReader reader)
            {
                // The parent ID is read as a string. Guid.TryParse returns false for a null, empty
                // or malformed value, and in those cases ParentDeviceGroupId stays Guid.Empty. For
                // example, a null IDParentDeviceGroup gives Guid.Empty, while a valid GUID string
                // is copied through unchanged.
                string parentString = IDParentDeviceGroup.GetString(reader, true);
                string deviceType = DeviceType.GetString(reader);
                System.Guid parentGroupId = System.Guid.Empty;
                System.Guid parentId;
                if (System.Guid.TryParse(parentString, out parentId))
                {
                    parentGroupId = parentId;
                }
                // The parsed parent ID and the device type string are passed to the second
                // overload, which reads the remaining columns.
                return Bind(reader, parentGroupId, deviceType);
            }

            /// <summary>
            /// Builds the data object from the current row. The ID, name and description are read
            /// here, while the parent ID and device type come from the caller.
            /// </summary>
            internal static DeviceGroupData Bind(DatabaseDataReader reader, System.Guid parentGroupId, string deviceType)
            {
                return new DeviceGroupData { Id = IDDeviceGroup.GetGuid2(reader), Name = Name.GetString(reader), Description = Description.GetString(reader), ParentDeviceGroupId = parentGroupId, DeviceType = deviceType };
            }

            static DatabaseColumnBinder IDDeviceGroup = new DatabaseColumnBinder("IDDeviceGroup");
            static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
            static DatabaseColumnBinder IDParentDeviceGroup = new DatabaseColumnBinder("IDParentDeviceGroup");
            static DatabaseColumnBinder DeviceType = new DatabaseColumnBinder("DeviceType");

        }

        /// <summary>
        /// Reads one DeviceGroupMembers row as a group/device pair for QueryDeviceGroupMembersAll.
        /// </summary>
        private static class DeviceIdColumn
        {
            internal static System.Collections.Generic.KeyValuePair<System.Guid, System.Guid> Bind(DatabaseDataReader reader)
            {
                System.Guid deviceId = IDDevice.GetGuid2(reader);
                // The pair is keyed by group ID, so the caller can gather devices under their
                // group.
                return new System.Collections.Generic.KeyValuePair<System.Guid, System.Guid>(IDDeviceGroup.GetGuid2(reader), deviceId);
            }

            static DatabaseColumnBinder IDDevice = new DatabaseColumnBinder("IDDevice");
            static DatabaseColumnBinder IDDeviceGroup = new DatabaseColumnBinder("IDDeviceGroup");
        }
    }
    internal sealed class DeviceLinkDataComponent : GeminiResourceComponent, IDeviceLinkDataComponent, System.IDisposable
    {
        /// <summary>
        /// Returns every link from query_device_links. The rows are copied into an array, so
        /// callers get a fixed-size result; no rows gives an empty array.
        /// </summary>
        public System.Collections.Generic.IEnumerable<DeviceLinkData> QueryDeviceLinks()
        {
            return Connection.ExecuteRetryable(() =>
                                                   {
                                                       PrepareStoredProcedure("query_device_links");
                                                       DatabaseDataReader reader = ExecuteReader();
                                                       List<DeviceLinkData> batch = new List<DeviceLinkData>();
                                                       while (reader.Read())
                                                       {
                                                           batch.Add(DeviceLinkColumns.Bind(reader));
                                                       }
                                                       if (reader.NextResult())
                                                       {
                                                           throw new DatabaseConfigExtraRowsException();
                                                       }
                                                       return batch.ToArray();
                                                   });
        }

        public System.Collections.Generic.IEnumerable<DeviceLinkData> QueryDeviceLinksFromId(string deviceId)
        {
            return Connection.ExecuteRetryable(() =>
                                                   {
                                                       PrepareStoredProcedure("query_device_links_from_id");
                                                       BindGuidType("@IDDevice", deviceId);
                                                       DatabaseDataReader reader = ExecuteReader();
                                                       List<DeviceLinkData> batch = new List<DeviceLinkData>();
                                                       while (reader.Read())
                                                       {
                                                           batch.Add(DeviceLinkColumns.Bind(reader));
                                                       }
                                                       if (reader.NextResult())
                                                       {
                                                           throw new DatabaseConfigExtraRowsException();
                                                       }
                                                       return batch.ToArray();
                                                   });
        }

        public System.Collections.Generic.IEnumerable<DeviceLinkData> QueryDeviceLinksFromLinkedId(string linkedDeviceId)
        {
            return Connection.ExecuteRetryable(() =>
                                                   {
                                                       PrepareStoredProcedure("query_device_links_from_linkedid");
                                                       BindGuidType("@IDDeviceLinked", linkedDeviceId);
                                                       DatabaseDataReader reader = ExecuteReader();
                                                       List<DeviceLinkData> batch = new List<DeviceLinkData>();
                                                       while (reader.Read())
                                                       {
                                                           batch.Add(DeviceLinkColumns.Bind(reader));
                                                       }
                                                       if (reader.NextResult())
                                                       {
                                                           throw new DatabaseConfigExtraRowsException();
                                                       }
                                                       return batch.ToArray();
                                                   });
        }

        public void AddDeviceLink(string deviceId, string relatedDeviceId)
        {
            Connection.ExecuteRetryable(() =>
                                            {
                                                PrepareStoredProcedure("insert_devicelink");
                                                BindGuidType("@IDDevice", deviceId);
                                                BindGuidType("@IDDeviceLinked", relatedDeviceId);
                                                // Every link added here gets priority 0; no method
                                                // in this class sets another value.
                                                BindInt("@Priority", 0);
                                                ExecuteNonQuery();
                                            });
        }

        /// <summary>
        /// Deletes through remove_devicelink, pairing the parameters the same way as AddDeviceLink.
        /// The arguments must therefore come in the order used when the link was added.
        /// </summary>
        public void RemoveDeviceLink(string deviceId, string relatedDeviceId)
        {
            Connection.ExecuteRetryable(() =>
                                            {
                                                PrepareStoredProcedure("remove_devicelink");
                                                BindGuidType("@IDDevice", deviceId);
                                                BindGuidType("@IDDeviceLinked", relatedDeviceId);
                                                ExecuteNonQuery();
                                            });
        }

        /// <summary>
        /// Maps one link row. All three link queries share this mapper, so each of their procedures
        /// must return the IDDevice, IDDeviceLinked, Priority and LastModified columns.
        /// </summary>
        static class DeviceLinkColumns
        {
            internal static DeviceLinkData Bind(DatabaseDataReader reader)
            {
                var data = new DeviceLinkData();
                string idDevice = IDDevice.GetString(reader);
                // Both device IDs are read as strings and parsed by the Guid constructor. It
                // throws on null or malformed text, which fails the whole query.
                data.IdDevice = new System.Guid(idDevice);
                string idLink = IDDeviceLinked.GetString(reader);
                data.IdDeviceLink = new System.Guid(idLink);
                data.Priority = Priority.GetInt32(reader);
                data.LastModified = LastModified.GetDateTime(reader);
                return data;
            }

            static DatabaseColumnBinder IDDevice = new DatabaseColumnBinder("IDDevice");
            static DatabaseColumnBinder IDDeviceLinked = new DatabaseColumnBinder("IDDeviceLinked");
            static DatabaseColumnBinder Priority = new DatabaseColumnBinder("Priority");
            static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
        }
    }
    /// <summary>
    /// Reads recorder-plugin settings for each device and writes fisheye settings for a device.
    /// </summary>
    internal sealed class DeviceRecorderPluginDataComponent : GeminiResourceComponent, IDeviceRecorderPluginDataComponent, System.IDisposable
    {
        /// <summary>
        /// Returns all rows that query_recorder_plugin_device_enabled_by_type yields for the plugin
        /// type, in reader order. No matches gives an empty list.
        /// </summary>
        public System.Collections.Generic.IEnumerable<DeviceRecorderPlugin> QueryEnabledPluginsByType(System.Guid pluginTypeId)
        {
            return Connection.ExecuteRetryable(() =>
                                                   {
                                                       PrepareStoredProcedure("query_recorder_plugin_device_enabled_by_type");
                                                       // The GUID is bound in its string form here, while
                                                       // QueryEnabledPluginsByTypeAndId passes the Guid
                                                       // itself, so BindGuidType accepts both forms.
                                                       BindGuidType("@IDRecorderPlugin", pluginTypeId.ToString());
                                                       DatabaseDataReader reader = ExecuteReader();
                                                       List<DeviceRecorderPlugin> batch = new List<DeviceRecorderPlugin>();
                                                       while (reader.Read())
                                                       {
                                                           batch.Add(RecorderColumns.Bind(reader));
                                                       }
                                                       if (reader.NextResult())
                                                       {
                                                           throw new DatabaseConfigExtraRowsException();
                                                       }
                                                       return batch;
                                                   }
            );
        }

        /// <summary>
        /// Returns the single DeviceRecorderPlugin for a plugin type and device, or null when the
        /// procedure yields no row.
        /// </summary>
        public DeviceRecorderPlugin QueryEnabledPluginsByTypeAndId(System.Guid pluginTypeId, System.Guid deviceId)
        {
            return Connection.ExecuteRetryable(() =>
                                                   {
                                                       PrepareStoredProcedure("query_recorder_plugin_device_by_type_and_id");
                                                       BindGuidType("@IDRecorderPlugin", pluginTypeId);
                                                       BindGuidType("@IDDevice", deviceId);
                                                       DatabaseDataReader reader = ExecuteReader();
                                                       // An empty result returns null at once, before the
                                                       // check for a further result set.
                                                       if (!reader.Read())
                                                       {
                                                           return null;
                                                       }
                                                       var result = RecorderColumns.Bind(reader);
                                                       // Only the first row is mapped. NextResult then
                                                       // checks for a further result set and throws if one
                                                       // exists.
                                                       if (reader.NextResult())
                                                       {
                                                           throw new DatabaseConfigExtraRowsException();
                                                       }
                                                       return result;
                                                   }
            );
        }

        /// <summary>
        /// Saves a device's fisheye settings string through update_device_fisheye_settings,
        /// together with an enabled flag and a session ID.
        /// </summary>
        public void UpdateDeviceFisheyeSettings(System.Guid deviceId, string settings, bool enabled, System.Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
                                            {
                                                PrepareStoredProcedure("update_device_fisheye_settings");
                                                BindGuidType("@IDDevice", deviceId);
                                                // @order is always bound as 1.
                                                BindInt("@order", 1);
                                                // The settings are bound as Text, with a size of
                                                // 32000 passed to BindString.
                                                BindString("@settings", settings, 32000, false, SqlDbType.Text);
                                                BindBoolean("@enabled", enabled);
                                                // The session ID is bound through its string form,
                                                // the same way as the plugin type in
                                                // QueryEnabledPluginsByType.
                                                BindGuidType("@session_id", sessionId.ToString());
                                                ExecuteNonQuery();
                                            });
        }

        /// <summary>
        /// Maps a recorder-plugin row. Both query methods above use it, so their procedures must
        /// return IDDevice, IDRecorderPlugin and Settings.
        /// </summary>
        static class RecorderColumns
        {
            internal static DeviceRecorderPlugin Bind(DatabaseDataReader reader)
            {
                // The value from GetGuid goes through the Guid constructor for both IDs. A value
                // the constructor cannot convert throws and stops the query.
                return new DeviceRecorderPlugin { DeviceId = new System.Guid(IDDevice.GetGuid(reader)), RecorderPluginId = new System.Guid(IDRecorderPlugin.GetGuid(reader)), Settings = Settings.GetString(reader) };
            }

            static DatabaseColumnBinder IDDevice = new DatabaseColumnBinder("IDDevice");
            static DatabaseColumnBinder IDRecorderPlugin = new DatabaseColumnBinder("IDRecorderPlugin");
            static DatabaseColumnBinder Settings = new DatabaseColumnBinder("Settings");

        }
    }
    /// <summary>
    /// Loads the track records for a set of devices in one call.
    /// </summary>
    internal sealed class DeviceTrackDataComponent : GeminiResourceComponent, IDeviceTrackDataComponent, System.IDisposable
    {
        /// <summary>
        /// Groups the tracks of the requested devices by device ID. For ids [A, B], where A has
        /// tracks T1 and T2 and B has none, the result is {A: [T1, T2]}, with no key for B. A null
        /// ids array makes Select throw.
        /// </summary>
        public System.Collections.Generic.Dictionary<System.Guid, System.Collections.Generic.IEnumerable<DeviceTrackData>> QueryDeviceTracksByDeviceIds(System.Guid[] ids)
        {
            return Connection.ExecuteRetryable(() =>
                                                   {
                                                       PrepareStoredProcedure("query_device_tracks_by_device_ids");
                                                       // The GUIDs are turned into strings and passed
                                                       // together as @ids by BindIdTable, so the whole
                                                       // array is looked up in a single procedure call.
                                                       BindIdTable("@ids", ids.Select(i => i.ToString()));
                                                       DatabaseDataReader reader = ExecuteReader();
                                                       var result = new System.Collections.Generic.Dictionary<System.Guid, System.Collections.Generic.IEnumerable<DeviceTrackData>>();
                                                       while (reader.Read())
                                                       {
                                                           DeviceTrackData batch = DeviceTrackColumns.Bind(reader);
                                                           IEnumerable<DeviceTrackData> existing;
                                                           // batch.Id holds the device ID. The cast to List
                                                           // holds because only List instances are ever stored
                                                           // in this dictionary, below.
                                                           if (result.TryGetValue(batch.Id, out existing))
                                                           {
                                                               ((List<DeviceTrackData>)existing).Add(batch);
                                                           }
                                                           else
                                                           {
                                                               // The first track seen for a device starts that
                                                               // device's list.
                                                               var list = new List<DeviceTrackData>();
                                                               list.Add(batch);
                                                               result.Add(batch.Id, list);
                                                           }
                                                       }
                                                       if (reader.NextResult())
                                                       {
                                                           throw new DatabaseConfigExtraRowsException();
                                                       }
                                                       return result;
                                                   });
        }

        /// <summary>
        /// Maps one track row to DeviceTrackData. The six binders must match the columns that
        /// query_device_tracks_by_device_ids returns.
        /// </summary>
        static class DeviceTrackColumns
        {
            internal static DeviceTrackData Bind(DatabaseDataReader reader)
            {
                // Id receives the device ID, and the track's own ID goes to TrackId.
                // QueryDeviceTracksByDeviceIds groups on Id, so swapping the two would group by
                // track instead.
                return new DeviceTrackData
                {
                    Id = new System.Guid(IDDevice.GetGuid(reader)),
                    TrackId = IDTrack.GetGuid2(reader),
                    DefaultPlayback = DefaultPlayback.GetBoolean(reader),
                    MergeEdge = MergeEdge.GetBoolean(reader),
                    IsPrimary = IsPrimary.GetBoolean(reader),
                    IsEdge = IsEdge.GetBoolean(reader)
                };
            }

            static DatabaseColumnBinder IDDevice = new DatabaseColumnBinder("IDDevice");
            static DatabaseColumnBinder IDTrack = new DatabaseColumnBinder("IDTrack");
            static DatabaseColumnBinder DefaultPlayback = new DatabaseColumnBinder("DefaultPlayback");
            static DatabaseColumnBinder MergeEdge = new DatabaseColumnBinder("MergeEdge");
            static DatabaseColumnBinder IsPrimary = new DatabaseColumnBinder("IsPrimary");
            static DatabaseColumnBinder IsEdge = new DatabaseColumnBinder("IsEdge");
        }
    }
    /// <summary>
    /// Reads every event type definition with a plain SQL batch.
    /// </summary>
    internal sealed class EventTypeDataComponent : GeminiResourceComponent, IEventTypeDataComponent, System.IDisposable
    {
        /// <summary>
        /// Unlike QueryDeviceGroupsAll, this query has no BuiltIn filter. Built-in and other event
        /// types are all returned, with BuiltIn set on each row.
        /// </summary>
        public System.Collections.Generic.IEnumerable<EventTypeData> QueryEventTypes()
        {
            // The CAST returns IDEventType as UNIQUEIDENTIFIER, whatever type it is stored as,
            // before EventTypeColumns reads it with GetGuid2.
            string sql = $@"SELECT CAST([IDEventType] AS UNIQUEIDENTIFIER) AS [IDEventType], [Name], [GeneratorType], [GeneratorSubType], [Builtin] FROM [EventTypes]";
            return Connection.ExecuteRetryable(() =>
                                                   {
                                                       PrepareSqlBatch(sql.Length);
                                                       AddStatement(sql);
                                                       DatabaseDataReader reader = ExecuteReader();
                                                       var list = new List<EventTypeData>();
                                                       while (reader.Read())
                                                       {
                                                           list.Add(EventTypeColumns.Bind(reader));
                                                       }
                                                       if (reader.NextResult())
                                                       {
                                                           throw new DatabaseConfigExtraRowsException();
                                                       }
                                                       return list;
                                                   }
            );
        }

        /// <summary>
        /// These binders name the columns of the SELECT in QueryEventTypes. The BuiltIn binder
        /// reads the column spelled Builtin, which is how that SELECT names it.
        /// </summary>
        static class EventTypeColumns
        {
            internal static EventTypeData Bind(DatabaseDataReader reader)
            {
                return new EventTypeData { Id = IDEventType.GetGuid2(reader), Name = Name.GetString(reader), GeneratorType = GeneratorType.GetString(reader), GeneratorSubType = GeneratorSubType.GetString(reader), BuiltIn = BuiltIn.GetBoolean(reader) };
            }

            static DatabaseColumnBinder IDEventType = new DatabaseColumnBinder("IDEventType");
            static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            static DatabaseColumnBinder GeneratorType = new DatabaseColumnBinder("GeneratorType");
            static DatabaseColumnBinder GeneratorSubType = new DatabaseColumnBinder("GeneratorSubType");
            static DatabaseColumnBinder BuiltIn = new DatabaseColumnBinder("Builtin");
        }
    }
    /// <summary>
    /// Reads plugin records, each held as an ID and a data string, for server plugins and for
    /// smart-client plugins.
    /// </summary>
    internal sealed class ExternalPluginsDataComponent : GeminiResourceComponent, IExternalPluginsDataComponent, System.IDisposable
    {
        /// <summary>
        /// Returns all rows of query_external_server_plugins in reader order. An empty result gives
        /// an empty list.
        /// </summary>
        public System.Collections.Generic.IEnumerable<ExternalPluginsData> QueryExternalServerPlugins()
        {
            return Connection.ExecuteRetryable(() =>
                                                   {
                                                       PrepareStoredProcedure("query_external_server_plugins");
                                                       DatabaseDataReader reader = ExecuteReader();
                                                       var list = new List<ExternalPluginsData>();
                                                       while (reader.Read())
                                                       {
                                                           list.Add(ExternalPluginColumns.Bind(reader));
                                                       }
                                                       if (reader.NextResult())
                                                       {
                                                           throw new DatabaseConfigExtraRowsException();
                                                       }
                                                       return list;
                                                   }
            );
        }

        /// <summary>
        /// Has the same shape as QueryExternalServerPlugins but reads
        /// query_external_smart_client_plugins. Both use ExternalPluginColumns, so both procedures
        /// must return the PluginID and Data columns.
        /// </summary>
        public System.Collections.Generic.IEnumerable<ExternalPluginsData> QueryExternalSmartClientPlugins()
        {
            return Connection.ExecuteRetryable(() =>
                                                   {
                                                       PrepareStoredProcedure("query_external_smart_client_plugins");
                                                       DatabaseDataReader reader = ExecuteReader();
                                                       var list = new List<ExternalPluginsData>();
                                                       while (reader.Read())
                                                       {
                                                           list.Add(ExternalPluginColumns.Bind(reader));
                                                       }
                                                       if (reader.NextResult())
                                                       {
                                                           throw new DatabaseConfigExtraRowsException();
                                                       }
                                                       return list;
                                                   }
            );
        }

        /// <summary>
        /// Looks up one smart-client plugin by ID and returns null when no row comes back. Only the
        /// first row is mapped before the check for a further result set.
        /// </summary>
        public ExternalPluginsData QueryExternalSmartClientPlugin(System.Guid pluginId)
        {
            return Connection.ExecuteRetryable(() =>
                                                   {
                                                       PrepareStoredProcedure("query_external_smart_client_plugin_by_id");
                                                       BindGuidType("@IDPlugin", pluginId);
                                                       DatabaseDataReader reader = ExecuteReader();
                                                       if (!reader.Read())
                                                       {
                                                           return null;
                                                       }
                                                       var result = ExternalPluginColumns.Bind(reader);
                                                       if (reader.NextResult())
                                                       {
                                                           throw new DatabaseConfigExtraRowsException();
                                                       }
                                                       return result;
                                                   }
            );
        }

        /// <summary>
        /// Maps PluginID and Data into ExternalPluginsData for all three plugin queries.
        /// </summary>
        static class ExternalPluginColumns
        {
            internal static ExternalPluginsData Bind(DatabaseDataReader reader)
            {
                // The PluginID value goes through the Guid constructor, which throws on a value it
                // cannot convert. Data is copied as a string.
                return new ExternalPluginsData { PluginId = new System.Guid(PluginID.GetGuid(reader)), Data = Data.GetString(reader) };
            }

            static DatabaseColumnBinder PluginID = new DatabaseColumnBinder("PluginID");
            static DatabaseColumnBinder Data = new DatabaseColumnBinder("Data");
        }
    }
}
