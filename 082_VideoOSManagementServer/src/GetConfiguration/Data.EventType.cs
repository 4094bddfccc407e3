/*
 * Reads every row of the EventTypes table into EventTypeData objects using an inline SQL
 * statement. The static QueryEventTypes opens an EventTypeDataComponent from the request's
 * connection string, runs the query, and disposes the component. Rows are mapped by column name
 * through EventTypeColumns, so the SELECT aliases and the binder names must stay in step.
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
    /// Information on Event Types
    /// </summary>
    internal sealed class EventTypeData
    {
        #region Dtstore helpers

        private sealed class EventTypeDataComponent : VmoResourceComponent
        {


            internal EventTypeDataComponent(string connectionString) : base(connectionString)
            {
            }

            private static class EventTypeColumns
            {
                // dtstore columns in select order
                private static SqlColumnBinder IDEventType = new SqlColumnBinder("IDEventType");
                private static SqlColumnBinder Name = new SqlColumnBinder("Name");
                private static SqlColumnBinder GeneratorType = new SqlColumnBinder("GeneratorType");
                private static SqlColumnBinder GeneratorSubType = new SqlColumnBinder("GeneratorSubType");
                /// <summary>
                /// Binds the column named Builtin, spelled as in the SELECT, and reads it with
                /// GetBoolean.
                /// </summary>
                private static SqlColumnBinder BuiltIn = new SqlColumnBinder("Builtin");

                internal static EventTypeData Bind(SqlDataReader reader)
                {
                    // IDEventType is cast to UNIQUEIDENTIFIER in the SQL and read here with
                    // GetGuid2.
                    return new EventTypeData
                    {
                        Id = IDEventType.GetGuid2(reader),
                        Name = Name.GetString(reader),
                        GeneratorType = GeneratorType.GetString(reader),
                        GeneratorSubType = GeneratorSubType.GetString(reader),
                        BuiltIn = BuiltIn.GetBoolean(reader),
                    };
                }
            }

            /// <summary>
            /// Applies no filter, so all event types are returned whether built in or not; an empty
            /// table gives an empty array.
            /// </summary>
            internal EventTypeData[] QueryEventTypes()
            {
                //query_event_types

                var sqlString = @"SELECT CAST([IDEventType] AS UNIQUEIDENTIFIER) AS [IDEventType], [Name], [GeneratorType], [GeneratorSubType], [Builtin] FROM [EventTypes]";
                PrepareSqlBatch(sqlString.Length);
                AddStatement(sqlString);

                SqlDataReader reader = ExecuteReader();

                // Data exist: start building response
                var dataList = new List<EventTypeData>();
                while (reader.Read())
                {
                    dataList.Add(EventTypeColumns.Bind(reader));
                }
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return dataList.ToArray();
            }
        }

        #endregion

        public Guid Id { get; private set; }
        public string Name { get; private set; }
        /// <summary>
        /// Always returns an empty string, because the query selects no description column and
        /// there is no stored value to return.
        /// </summary>
        public string Description { get { return string.Empty; } }
        public string GeneratorType { get; private set; }
        public string GeneratorSubType { get; private set; }
        public bool BuiltIn { get; private set; }

        internal static EventTypeData[] QueryEventTypes(IGeminiRequestContext requestContext)
        {
            using (EventTypeDataComponent component = new EventTypeDataComponent(requestContext.GetDatabaseSettings().ConnectionString))
            {
                return component.QueryEventTypes();
            }
        }
    }
}
