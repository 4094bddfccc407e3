/*
 * Reads metadata type entries for the enabled devices of one recorder. One path is keyed only by
 * recorder id; the other also sends the caller's role ids. Both static methods open a
 * MetadataTypeDataComponent on the request's connection string, run one stored procedure, and
 * dispose the component afterwards. Both procedures are mapped by the same
 * MetadataInfoColumns.Bind, so they must return the same columns at the same positions. A second
 * result set from either procedure raises DatabaseConfigExtraRowsException.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace VideoOS.Management.Server.GetConfiguration
{
    internal sealed class MetadataTypeData
    {
        /// <summary>
        /// DeviceId is parsed from a string column, while Id and DisplayId are read as native
        /// uniqueidentifier values. Changing a column's SQL type means switching between
        /// GetStringAsGuid and GetGuid2 in MetadataInfoColumns.
        /// </summary>
        public Guid DeviceId { get; private set; } // IDDevice
        public int ItemIndex { get; private set; }  // ItemIndex
        public Guid Id { get; private set; } // IDReference
        public string Name { get; private set; } // Name
        public Guid DisplayId { get; private set; } // IDDisplayReference
        public string DisplayName { get; private set; } // DisplayName

        internal static MetadataTypeData[] QueryMetadataInfoForEnabledDevicesByRecorderAdmin(IGeminiRequestContext requestContext, Guid id)
        {
            using (MetadataTypeDataComponent component = new MetadataTypeDataComponent(requestContext.GetDatabaseSettings().ConnectionString))
            {
                return component.QueryMetadataInfoForEnabledDevicesByRecorderAdmin(id);
            }
        }

        internal static MetadataTypeData[] QueryMetadataInfoForEnabledDevicesByRecorder(IGeminiRequestContext requestContext, Guid id, string[] roleIds)
        {
            using (MetadataTypeDataComponent component = new MetadataTypeDataComponent(requestContext.GetDatabaseSettings().ConnectionString))
            {
                return component.QueryMetadataInfoEnabledDevicesByRecorder(id, roleIds);
            }
        }

        private sealed class MetadataTypeDataComponent : VmoResourceComponent
        {
            internal MetadataTypeDataComponent(string connectionString) : base(connectionString) { }

            internal MetadataTypeData[] QueryMetadataInfoForEnabledDevicesByRecorderAdmin(Guid id)
            {
                PrepareStoredProcedure("query_metadatainfo_for_devices_enabled_by_recorder");
                BindGuidType("@IDRecorder", id);
                SqlDataReader reader = ExecuteReader();
                List<MetadataTypeData> list = new List<MetadataTypeData>();
                while (reader.Read())
                {
                    list.Add(MetadataInfoColumns.Bind(reader));
                }
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }
                return list.ToArray();
            }

            internal MetadataTypeData[] QueryMetadataInfoEnabledDevicesByRecorder(Guid id, string[] roleIds)
            {
                PrepareStoredProcedure("query_metadatainfo_for_devices_enabled_by_recorder_and_roleids");
                BindGuidType("@IDRecorder", id);
                // The role ids are bound after the recorder id and before ExecuteReader. This is
                // the only difference from the admin variant; the row mapping is identical.
                BindArrayAsXml("@RoleIds", roleIds);
                SqlDataReader reader = ExecuteReader();
                List<MetadataTypeData> list = new List<MetadataTypeData>();
                while (reader.Read())
                {
                    list.Add(MetadataInfoColumns.Bind(reader));
                }
                // Every row was already read by the loop, so this fires only when the procedure
                // returns a second result set.
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }
                return list.ToArray();
            }

            /// <summary>
            /// Shared by both queries. The static binders cache ordinals from whichever procedure
            /// runs first, so both procedures must place each column at the same position, not
            /// merely use the same names.
            /// </summary>
            private static class MetadataInfoColumns
            {
                internal static MetadataTypeData Bind(SqlDataReader reader)
                {
                    return new MetadataTypeData
                    {
                        DeviceId = IDDevice.GetStringAsGuid(reader),
                        ItemIndex = ItemIndex.GetInt32(reader),
                        Id = IDReference.GetGuid2(reader),
                        Name = Name.GetString(reader),
                        DisplayId = IDDisplayReference.GetGuid2(reader),
                        DisplayName = DisplayName.GetString(reader)
                    };
                }
                private static SqlColumnBinder IDDevice = new SqlColumnBinder("IDDevice");
                private static SqlColumnBinder ItemIndex = new SqlColumnBinder("ItemIndex");
                private static SqlColumnBinder IDReference = new SqlColumnBinder("IDReference");
                private static SqlColumnBinder Name = new SqlColumnBinder("Name");
                private static SqlColumnBinder IDDisplayReference = new SqlColumnBinder("IDDisplayReference");
                private static SqlColumnBinder DisplayName = new SqlColumnBinder("DisplayName");
            }
        }
    }
}
