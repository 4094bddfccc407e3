using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This database component handles the internal state pertaining to hardware
    /// </summary>
    internal sealed class HardwareDataComponent : GeminiResourceComponent, IHardwareDataComponent
    {
        /// <summary>
        /// Query hardware by ids
        /// </summary>
        public IEnumerable<HardwareData> QueryHardwareByIds(Guid[] ids)
        {
            // The whole lambda may run more than once, so it prepares and binds from scratch and
            // builds a fresh list each time rather than adding to shared state.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_hardware_by_ids2");
                // A null ids array is passed on as null rather than as an empty table; what the
                // procedure does with that is decided in the database.
                BindIdTable("@ids", ids?.Select(f => f.ToString()).ToArray());

                var reader = ExecuteReader();
                var result = new List<HardwareData>();

                while (reader.Read())
                {
                    result.Add(HardwareColumns.Bind(reader));
                }

                // The procedure must return exactly one result set; a second one means the stored
                // procedure and this binder have drifted apart, so it fails loudly instead of
                // dropping data.
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return result;
            });
        }

        /// <summary>
        /// Query the information about hardware that have changed after timestamp based on the record return of query_hardware_ids_changed_after
        /// </summary>
        public IEnumerable<HardwareModifiedData> QueryHardwareChangedAfter(DateTime changesFrom)
        {
            // Returns the id and change time of each hardware row the procedure reports as changed
            // after the given time, for callers that only need to know what to reload.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_hardware_ids_changed_after");
                BindDateTime("@changedAfter", changesFrom);

                var reader = ExecuteReader();
                var result = new List<HardwareModifiedData>();

                while (reader.Read())
                {
                    result.Add(HardwareModifiedColumns.Bind(reader));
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
        private static class HardwareColumns
        {
            /// <summary>
            /// Each binder names a column in the procedure's result set; renaming a column in the
            /// procedure without changing the string here breaks the read.
            /// </summary>
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
            private static DatabaseColumnBinder Id = new DatabaseColumnBinder("IDHardware");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
            private static DatabaseColumnBinder IDRecorder = new DatabaseColumnBinder("IDRecorder");
            private static DatabaseColumnBinder SubType = new DatabaseColumnBinder("SubType");
            private static DatabaseColumnBinder Uri = new DatabaseColumnBinder("URI");

            public static HardwareData Bind(DatabaseDataReader reader)
            {
                return new HardwareData
                {
                    // last modified is not allowed to be null.
                    LastModified = LastModified.GetDateTime(reader),
                    Id = new Guid(Id.GetGuid(reader)),
                    Name = Name.GetString(reader),
                    Description = Description.GetString(reader, true),
                    RecorderId = new Guid(IDRecorder.GetGuid(reader)),
                    Subtype = (VideoOS.Common.Integration.Definition.Subtypes)SubType.GetInt32(reader),
                    Uri = Uri.GetString(reader),
                };
            }
        }

        /// <summary>
        /// This class defines the columns that will be selected from the database
        /// and the logic used to convert them into C# types.
        /// </summary>
        private static class HardwareModifiedColumns
        {
            /// <summary>
            /// Only the id and time are bound here, so this procedure need not return the full
            /// hardware columns.
            /// </summary>
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
            private static DatabaseColumnBinder Id = new DatabaseColumnBinder("IDHardware");

            public static HardwareModifiedData Bind(DatabaseDataReader reader)
            {
                return new HardwareModifiedData
                {
                    // last modified is not allowed to be null.
                    LastModified = LastModified.GetDateTime(reader),
                    Id = new Guid(Id.GetGuid(reader))
                };
            }
        }
    }
}
