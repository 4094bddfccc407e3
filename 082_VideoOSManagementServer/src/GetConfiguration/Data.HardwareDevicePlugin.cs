/*
 * Loads external plugin entries, each a plugin id with its data text, from one of two stored
 * procedures: one for server plugins and one for Smart Client plugins. The static methods create
 * an ExternalPluginsDataComponent for each call. Each instance method prepares its procedure and
 * then hands off to the shared QueryPlugins, which executes the procedure and maps the rows by
 * name.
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
    /// Information on External Plugin Hardware Devices
    /// </summary>
    internal sealed class ExternalPluginsData
    {
        #region Dtstore helpers

        private sealed class ExternalPluginsDataComponent : VmoResourceComponent
        {


            internal ExternalPluginsDataComponent(string connectionString) : base(connectionString)
            {
            }

            private static class ExternalPluginColumns
            {
                // dtstore columns in select order
                private static SqlColumnBinder PluginID = new SqlColumnBinder("PluginID");
                private static SqlColumnBinder Data = new SqlColumnBinder("Data"); // xml

                /// <summary>
                /// Reads PluginID with GetStringAsGuid and keeps Data as text without parsing it.
                /// </summary>
                internal static ExternalPluginsData Bind(SqlDataReader reader)
                {
                    return new ExternalPluginsData
                    {
                        PluginId = PluginID.GetStringAsGuid(reader),
                        Data = Data.GetString(reader),
                    };
                }
            }

            /// <summary>
            /// PrepareStoredProcedure must run before QueryPlugins, which only executes whatever
            /// was prepared; no parameters are bound.
            /// </summary>
            internal ExternalPluginsData[] QueryExternalServerPlugins()
            {
                PrepareStoredProcedure("query_external_server_plugins");

                return QueryPlugins();
            }

            internal ExternalPluginsData[] QueryExternalSmartClientPlugins()
            {
                PrepareStoredProcedure("query_external_smart_client_plugins");

                return QueryPlugins();
            }

            /// <summary>
            /// A shared read loop that returns an empty array when there are no plugin rows and
            /// throws DatabaseConfigExtraRowsException on a second result set.
            /// </summary>
            private ExternalPluginsData[] QueryPlugins()
            {
                // Read
                SqlDataReader reader = ExecuteReader();
                var dataList = new List<ExternalPluginsData>();
                while (reader.Read())
                {
                    dataList.Add(ExternalPluginColumns.Bind(reader));
                }
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return dataList.ToArray();
            }
        }


        #endregion

        public Guid PluginId { get; private set; }
        public string Data { get; private set; }

        /// <summary>
        /// The server and Smart Client entry points differ only in which instance method selects
        /// the procedure.
        /// </summary>
        internal static ExternalPluginsData[] QueryExternalServerPlugins(IGeminiRequestContext requestContext)
        {
            using (ExternalPluginsDataComponent component = new ExternalPluginsDataComponent(requestContext.GetDatabaseSettings().ConnectionString))
            {
                return component.QueryExternalServerPlugins();
            }
        }

        internal static ExternalPluginsData[] QueryExternalSmartClientPlugins(IGeminiRequestContext requestContext)
        {
            using (ExternalPluginsDataComponent component = new ExternalPluginsDataComponent(requestContext.GetDatabaseSettings().ConnectionString))
            {
                return component.QueryExternalSmartClientPlugins();
            }
        }
    }
}
