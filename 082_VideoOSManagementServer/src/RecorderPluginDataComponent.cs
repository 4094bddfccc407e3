/*
 * Reads recorder plugin records, either one by id or all of them, mapping each row through
 * RecorderPluginColumns into RecorderPluginData. Both queries run their prepare, bind and read
 * steps inside Connection.ExecuteRetryable and throw DatabaseConfigExtraRowsException if the
 * procedure returns a second result set.
 */
using System;
using System.Collections.Generic;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    internal sealed class RecorderPluginDataComponent : GeminiResourceComponent, IRecorderPluginDataComponent
    {
        /// <summary>
        /// Query RecorderPlugin by Id
        /// </summary>
        public RecorderPluginData QueryPluginById(string id)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_recorder_plugin_by_id");
                BindGuidType("@IDRecorderPlugin", id);
                var reader = ExecuteReader();
                // No row yields null instead of an exception, so callers must handle a missing
                // plugin; only the first row of the set is bound.
                if (!reader.Read())
                {
                    return null;
                }

                var result = RecorderPluginColumns.Bind(reader);

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return result;
            });
        }

        /// <summary>
        /// Query recorderplugins
        /// </summary>
        public IEnumerable<RecorderPluginData> QueryPlugins()
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_recorder_plugins");

                var reader = ExecuteReader();
                var result = new List<RecorderPluginData>();

                // A procedure that returns no rows gives an empty list, not null.
                while (reader.Read())
                {
                    result.Add(RecorderPluginColumns.Bind(reader));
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
        private static class RecorderPluginColumns
        {
            private static DatabaseColumnBinder IDRecorderPlugin = new DatabaseColumnBinder("IDRecorderPlugin");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");

            /// <summary>
            /// Description is read with GetString(reader) alone, without the true argument the
            /// other components pass for their Description columns, and the plugin id is rebuilt as
            /// a Guid from GetGuid.
            /// </summary>
            internal static RecorderPluginData Bind(DatabaseDataReader reader)
            {
                return new RecorderPluginData
                {
                    RecorderPluginId = new Guid(IDRecorderPlugin.GetGuid(reader)),
                    Name = Name.GetString(reader),
                    Description = Description.GetString(reader)
                };
            }
        }
    }

}
