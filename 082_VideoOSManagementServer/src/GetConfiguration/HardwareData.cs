/*
 * Loads hardware rows from the configuration database through stored procedures. It returns either
 * full records for a set of ids, or only the id and modification time of rows changed after a
 * given instant. Each static entry point opens a HardwareDataComponent with the request's
 * connection string, runs one query, and disposes the component when the using block ends. The
 * component prepares the procedure, binds parameters, executes, and maps each row through a column
 * class whose SqlColumnBinder fields turn named columns into typed values. A second result set
 * from either procedure raises an error instead of being ignored.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.Management.Server.GetConfiguration
{
    /// <summary>
    /// Immutable snapshot of one hardware row. The private setters are filled by the nested
    /// HardwareColumns.Bind, which can reach them because it is nested inside this type.
    /// </summary>
    internal sealed class HardwareData
    {
        public Guid Id { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public Guid RecorderId { get; private set; }
        /// <summary>
        /// Set by casting an integer column, and C# enum casts do no range check. An unknown number
        /// in the database therefore becomes an undeclared Subtypes value instead of an error.
        /// </summary>
        public Subtypes Subtype { get; private set; }
        public string Uri { get; private set; }
        
        public DateTime LastModified { get; private set; }
        
        internal static HardwareData[] QueryHardwareByIds(IGeminiRequestContext requestContext, Guid[] ids)
        {
            using (HardwareDataComponent component = new HardwareDataComponent(requestContext.GetDatabaseSettings().ConnectionString))
            {
                return component.QueryHardwareByIds(ids);
            }
        }
        
        internal static HardwareModifiedData[] QueryHardwareChangedAfter(IGeminiRequestContext requestContext, DateTime changesFrom)
        {
            using (HardwareDataComponent component = new HardwareDataComponent(requestContext.GetDatabaseSettings().ConnectionString))
            {
                return component.QueryHardwareChangedAfter(changesFrom);
            }
        }

        private sealed class HardwareDataComponent : VmoResourceComponent
        {
            internal HardwareDataComponent(string connectionString) : base(connectionString) { }

            internal HardwareData[] QueryHardwareByIds(Guid[] ids)
            {
                PrepareStoredProcedure("query_hardware_by_ids2");
                BindGuidArrayAsXml("@ids", ids);
                SqlDataReader reader = ExecuteReader();
                List<HardwareData> list = new List<HardwareData>();
                while (reader.Read())
                {
                    list.Add(HardwareColumns.Bind(reader));
                }
                // The loop above has already consumed every row of the first result set.
                // NextResult is true only if the procedure returned a second set, so this guards
                // against an extra result set, not extra rows.
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }
                return list.ToArray();
            }
            public HardwareModifiedData[] QueryHardwareChangedAfter(DateTime changesFrom)
            {
                PrepareStoredProcedure("query_hardware_ids_changed_after");

                BindDateTime("@changedAfter", changesFrom);

                SqlDataReader reader = ExecuteReader();
                List<HardwareModifiedData> objectList = new List<HardwareModifiedData>();
                while (reader.Read())
                {
                    objectList.Add(HardwareModifiedColumns.Bind(reader));
                }
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }
                return objectList.ToArray();
            }

            /// <summary>
            /// The binders here are static, so the column ordinals they cache on first use are
            /// shared by every later call. Every result of query_hardware_by_ids2 must keep the
            /// same column positions.
            /// </summary>
            private static class HardwareColumns
            {
                public static HardwareData Bind(SqlDataReader reader)
                {
                    return new HardwareData
                    {
                        LastModified = LastModified.GetDateTime(reader), 
                        Id = Id.GetStringAsGuid(reader),
                        Name = Name.GetString(reader),
                        Description = Description.GetString(reader, true),
                        RecorderId = IDRecorder.GetStringAsGuid(reader),
                        Subtype = (Subtypes)SubType.GetInt32(reader),
                        Uri = Uri.GetString(reader)
                    };
                }
                private static SqlColumnBinder LastModified = new SqlColumnBinder("LastModified");
                private static SqlColumnBinder Id = new SqlColumnBinder("IDHardware");
                private static SqlColumnBinder Name = new SqlColumnBinder("Name");
                private static SqlColumnBinder Description = new SqlColumnBinder("Description");
                private static SqlColumnBinder IDRecorder = new SqlColumnBinder("IDRecorder");
                private static SqlColumnBinder SubType = new SqlColumnBinder("SubType");
                private static SqlColumnBinder Uri = new SqlColumnBinder("URI");
            }
            /// <summary>
            /// Reads only IDHardware and LastModified. It keeps its own binders, so the ordinals
            /// cached for the changed-after result never mix with those cached by HardwareColumns,
            /// even though the column names overlap.
            /// </summary>
            private static class HardwareModifiedColumns
            {
                public static HardwareModifiedData Bind(SqlDataReader reader)
                {
                    return new HardwareModifiedData
                    {
                        LastModified = LastModified.GetDateTime(reader), 
                        Id = Id.GetStringAsGuid(reader),
                    };
                }
                private static SqlColumnBinder LastModified = new SqlColumnBinder("LastModified");
                private static SqlColumnBinder Id = new SqlColumnBinder("IDHardware");
            }
        }
    }
}
