/*
 * Loads metadata type details for enabled devices, either for one recorder or grouped by recorder
 * for a set of role ids. Both queries run inside Connection.ExecuteRetryable and map each row
 * through MetadataInfoColumns; the grouped query also reads the row's IDRecorder column through
 * the nested RecorderColumns to pick its dictionary key. A second result set makes either query
 * throw DatabaseConfigExtraRowsException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    internal sealed class MetadataTypeDataComponent : GeminiResourceComponent, IMetadataTypeDataComponent
    {


        /// <summary>
        /// Query the metadata information for enabled devices by recorder id
        /// </summary>
        public IEnumerable<MetadataTypeData> QueryMetadataInfoForEnabledDevicesByRecorderAdmin(Guid id)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_metadatainfo_for_devices_enabled_by_recorder");
                // The Guid is converted to its string form because BindGuidType is called with a
                // string id here, as elsewhere in these components.
                BindGuidType("@IDRecorder", id.ToString());
                var reader = ExecuteReader();
                var result = new List<MetadataTypeData>();

                while (reader.Read())
                {
                    result.Add(MetadataInfoColumns.Bind(reader));
                }

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                // The list is copied into an array before being returned, so the caller receives
                // an array instead of the List built above.
                return result.ToArray();
            });
        }

        /// <summary>
        /// Query the metadata information for enabled devices on this server from multiple resource roleIds
        /// </summary>
        public Dictionary<Guid, IEnumerable<MetadataTypeData>> QueryMetadataInfoEnabledDevicesByRoleId(string[] roleIds)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_metadatainfo_for_devices_enabled_by_roleids");
                BindIdTable("@RoleIds", roleIds);

                var reader = ExecuteReader();
                // Rows are grouped by recorder: for rows whose IDRecorder values are A, A, B the
                // result is {A: [row1, row2], B: [row3]}. Role ids that match no rows get no key,
                // and an empty result gives an empty dictionary.
                var result = new Dictionary<Guid, IEnumerable<MetadataTypeData>>();

                while (reader.Read())
                {
                    var roleId = RecorderColumns.Bind(reader).Id;
                    // Every value put into the dictionary is a List, so the cast on the next line
                    // holds for any key already present.
                    if (result.ContainsKey(roleId))
                    {
                        ((List<MetadataTypeData>)result[roleId]).Add(MetadataInfoColumns.Bind(reader));
                    }
                    else
                    {
                        var list = new List<MetadataTypeData>();
                        list.Add(MetadataInfoColumns.Bind(reader));
                        result.Add(roleId, list);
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
        /// This class defines the columns that will be selected from the database 
        /// and the logic used to convert them into C# types.
        /// </summary>
        private static class MetadataInfoColumns
        {
            private static DatabaseColumnBinder IDDevice = new DatabaseColumnBinder("IDDevice");
            private static DatabaseColumnBinder ItemIndex = new DatabaseColumnBinder("ItemIndex");
            private static DatabaseColumnBinder IDReference = new DatabaseColumnBinder("IDReference");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder IDDisplayReference = new DatabaseColumnBinder("IDDisplayReference");
            private static DatabaseColumnBinder DisplayName = new DatabaseColumnBinder("DisplayName");

            /// <summary>
            /// DeviceId is built with new Guid over GetGuid, while Id and DisplayId come from
            /// GetGuid2; Name and DisplayName are read with no second argument.
            /// </summary>
            internal static MetadataTypeData Bind(DatabaseDataReader reader)
            {
                return new MetadataTypeData
                {
                    DeviceId = new Guid(IDDevice.GetGuid(reader)),
                    ItemIndex = ItemIndex.GetInt32(reader),
                    Id = IDReference.GetGuid2(reader),
                    Name = Name.GetString(reader),
                    DisplayId = IDDisplayReference.GetGuid2(reader),
                    DisplayName = DisplayName.GetString(reader)
                };
            }
        }


        /// <summary>
        /// This class defines the columns that will be selected from the database 
        /// and the logic used to convert them into C# types.
        /// </summary>
        private static class RecorderColumns
        {
            private static DatabaseColumnBinder IDRecorder = new DatabaseColumnBinder("IDRecorder");

            /// <summary>
            /// Only the IDRecorder column is read, so the RecorderData returned carries just its
            /// Id; it serves as the grouping key in the role id query.
            /// </summary>
            internal static RecorderData Bind(DatabaseDataReader reader)
            {
                return new RecorderData
                {
                    Id = new Guid(IDRecorder.GetGuid(reader))
                };
            }

        }
    }

}
