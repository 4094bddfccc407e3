/*
 * Reads and writes dashboard tile configuration rows through stored procedures. Each call is
 * wrapped in Connection.ExecuteRetryable, so the whole prepare, bind and execute sequence runs
 * again on a retry. The nested binder class turns each result row into a
 * SystemDashboardConfiguration and decodes the event type list from an XML string.
 * QuerySystemDashboardConfigIds returns integer ids as invariant-culture strings, the form
 * QuerySystemDashboardConfigurationByIds takes back. Create and update bind the same seven
 * parameters, so a new column usually has to be added to both of them and to Bind.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    internal class SystemDashboardConfigurationComponent : GeminiResourceComponent
    {
        #region Columns binding

        /// <summary>
        /// Bind reads all six columns from the current row, so every procedure whose rows go
        /// through it must return them under these names.
        /// </summary>
        private static class SystemDashboardConfigColumns
        {
            private static readonly DatabaseColumnBinder Id = new DatabaseColumnBinder("id");
            private static readonly DatabaseColumnBinder Name = new DatabaseColumnBinder("name");
            private static readonly DatabaseColumnBinder StateSourceType = new DatabaseColumnBinder("state_source_type");
            private static readonly DatabaseColumnBinder SingleStateSourceId = new DatabaseColumnBinder("single_state_source_id");
            private static readonly DatabaseColumnBinder EventTypes = new DatabaseColumnBinder("event_types");
            private static readonly DatabaseColumnBinder Position = new DatabaseColumnBinder("position");

            internal static SystemDashboardConfiguration Bind(DatabaseDataReader reader)
            {
                // Only single_state_source_id and event_types are read with a null fallback: the
                // id becomes an empty string, and a NULL or empty event list becomes an empty
                // array through GetEventTypesFromXml.
                SystemDashboardConfiguration sysDash = new SystemDashboardConfiguration
                {
                    DashboardTileId = Id.GetInt32(reader),
                    DashboardTileName = Name.GetString(reader),
                    StateSourceType = StateSourceType.GetString(reader),
                    SingleStateSourceId = SingleStateSourceId.GetGuid(reader, true, string.Empty),
                    EventTypes = GetEventTypesFromXml(EventTypes.GetString(reader, true)),
                    Position = Position.GetInt32(reader)
                };
                return sysDash;
            }

            /// <summary>
            /// The root element must be named Ids, and the text of each child node that parses as
            /// an Int32 is kept in order, whatever the child's name. For example,
            /// &lt;Ids&gt;&lt;a&gt;4&lt;/a&gt;&lt;b&gt;x&lt;/b&gt;&lt;c&gt;9&lt;/c&gt;&lt;/Ids&gt;
            /// gives [4, 9]: the non-numeric node is skipped, but malformed XML makes LoadXml throw
            /// XmlException.
            /// </summary>
            private static IList<int> GetEventTypesFromXml(string types)
            {
                IList<int> eventTypeIds = new List<int>();
                if (string.IsNullOrEmpty(types))
                {
                    // The result is an int[] exposed as IList<int>, so callers get a fixed-size
                    // list on which Add or Remove throws NotSupportedException; the non-empty path
                    // below returns the same kind of list.
                    return eventTypeIds.ToArray();
                }

                XmlDocument xml = new XmlDocument();
                xml.LoadXml(types);

                // SelectNodes on the document is evaluated from the document node, so "Ids"
                // matches only a root element with that name; any other root yields an empty list.
                XmlNodeList ids = xml.SelectNodes("Ids");
                if (ids != null)
                {
                    foreach (object id in ids)
                    {
                        foreach (XmlNode childNode in ((XmlNode)id).ChildNodes)
                        {
                            int eventTypeId;
                            // TryParse also rejects values outside the Int32 range, such as
                            // 3000000000, so these are dropped instead of failing the whole row.
                            if (!string.IsNullOrEmpty(childNode.InnerText) && Int32.TryParse(childNode.InnerText, out eventTypeId))
                            {
                                eventTypeIds.Add(eventTypeId);
                            }
                        }
                    }
                }
                return eventTypeIds.ToArray();
            }
        }

        #endregion

        /// <summary>
        /// Return all matching dashboard configuration records
        /// </summary>
        /// <param name="ids">An array of unique identifiers of dashoard configuration records</param>
        /// <returns>dashboard configuration data objects</returns>
        internal SystemDashboardConfiguration[] QuerySystemDashboardConfigurationByIds(string[] ids)
        {
            // The id strings are passed as a table parameter. Ids with no matching row are simply
            // absent from the result, and the array keeps the order in which the procedure returns
            // rows.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_system_dashboard_config_by_ids");
                BindIdTable("@Ids", ids);

                using (var reader = ExecuteReader())
                {
                    var dashBoards = new List<SystemDashboardConfiguration>();
                    while (reader.Read())
                        dashBoards.Add(SystemDashboardConfigColumns.Bind(reader));

                    // A second result set fails the call instead of being silently ignored.
                    if (reader.NextResult())
                        throw new SecurityDatabaseConfigExtraRowsException();

                    return dashBoards.ToArray();
                }
            });
        }

        /// <summary>
        /// Return all matching dashboard configuration identifiers
        /// </summary>
        /// <returns>dashboard configuration identifiers</returns>
        internal string[] QuerySystemDashboardConfigIds()
        {
            // Each integer id is formatted with the invariant culture, so the strings can be
            // passed straight back to QuerySystemDashboardConfigurationByIds; no rows yields an
            // empty array.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_system_dashboard_config_ids");

                using (var reader = ExecuteReader())
                {
                    var ids = new List<string>();
                    var idColumn = new DatabaseColumnBinder("id");
                    while (reader.Read())
                        ids.Add(idColumn.GetInt32(reader).ToString(CultureInfo.InvariantCulture));

                    if (reader.NextResult())
                        throw new DatabaseConfigExtraRowsException();

                    return ids.ToArray();
                }
            });
        }

        /// <summary>
        /// Create dashboard configuration object in the system configuration
        /// </summary>
        /// <param name="config">Dashboard configuration object to create</param>
        /// <param name="sessionId">Requesting known API management server login session id; used to detect concurrency violations</param>
        internal void CreateSystemDashboardConfiguration(SystemDashboardConfiguration config, Guid sessionId)
        {
            // EventTypes must not be null, because Select is called on it directly. An empty list
            // binds an empty array, and each integer, such as 12, is sent as the invariant-culture
            // string "12".
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("create_system_dashboard_config");
                BindInt("@Id", config.DashboardTileId);
                BindString("@Name", config.DashboardTileName, 100, false, SqlDbType.NVarChar);
                BindString("@StateSourceType", config.StateSourceType, 100, false, SqlDbType.Text);
                BindString("@SingleStateSourceId", config.SingleStateSourceId, 50, true, SqlDbType.Text);
                BindArrayAsXml("@EventTypes", config.EventTypes.Select(i => i.ToString(CultureInfo.InvariantCulture)).ToArray());
                BindInt("@Position", config.Position);
                BindGuidType("@session_id", sessionId.ToString());
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Update dashboard configuration object in the system configuration
        /// </summary>
        /// <param name="config">Dashboard configuration objects to update</param>
        /// <param name="sessionId">Requesting known API management server login session id; used to detect concurrency violations</param>
        internal void UpdateSystemDashboardConfigurationData(SystemDashboardConfiguration config, Guid sessionId)
        {
            // Binds the same parameters as CreateSystemDashboardConfiguration, with
            // DashboardTileId naming the row; keep the two parameter lists in step.
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("update_system_dashboard_config");
                BindInt("@Id", config.DashboardTileId);
                BindString("@Name", config.DashboardTileName, 100, false, SqlDbType.NVarChar);
                BindString("@StateSourceType", config.StateSourceType, 100, false, SqlDbType.Text);
                BindString("@SingleStateSourceId", config.SingleStateSourceId, 50, true, SqlDbType.Text);
                BindArrayAsXml("@EventTypes", config.EventTypes.Select(i => i.ToString(CultureInfo.InvariantCulture)).ToArray());
                BindInt("@Position", config.Position);
                BindGuidType("@session_id", sessionId.ToString());
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Deletes data for dashboard configuration objects.
        /// </summary>
        /// <param name="configId">Dashboard configuration to delete</param>
        /// <param name="sessionId">Requesting known API management server login session id; used to detect concurrency violations</param>
        internal void DeleteSystemDashboardConfig(int configId, Guid sessionId)
        {
            // The row count from ExecuteNonQuery is discarded, so this method does not report
            // whether a row existed.
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("delete_system_dashboard_config");
                BindInt("@Id", configId);
                BindGuidType("@session_id", sessionId.ToString());
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Return the data for the matching dashboard configuration record
        /// </summary>
        /// <param name="configId">Unique identifier of the dashoard configuration record</param>
        /// <returns>dashboard configuration data object</returns>
        internal SystemDashboardConfiguration QueryCountersStateRulesDataById(int configId)
        {
            // Reads one dashboard tile by id. The loop returns on its first row, so at most one
            // row is bound, and the extra-result check runs only when no row came back; in that
            // case null is returned rather than an exception.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_system_dashboard_config_by_id");
                BindInt("@Id", configId);

                using (var reader = ExecuteReader())
                {
                    while (reader.Read())
                        return SystemDashboardConfigColumns.Bind(reader);

                    if (reader.NextResult())
                        throw new SecurityDatabaseConfigExtraRowsException();

                    return null;
                }
            });
        }
    }
}
