/*
 * Reads and writes video-wall monitors and their monitor presets, mostly through stored procedures
 * and in a few places through inline SQL batches, using command helpers inherited from
 * GeminiResourceComponent. Each public method puts one unit of work in a lambda passed to
 * Connection.ExecuteRetryable. Inside that lambda a command is prepared, its parameters are bound
 * by name, and it is executed, so those calls must keep that order within one lambda. Reader-based
 * queries turn each row into an object through the nested MonitorColumns or MonitorPresetColumns
 * binders, and they reject a reply that carries a second result set. Enum settings are stored as
 * their names and parsed back ignoring case. CreateMonitor is the only method that opens a
 * transaction, which it uses to lock a view layout row while it builds the monitor's default view
 * from it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using VideoOS.Common.SharedComponent;
using VideoOS.Management.Common;
using VideoOS.Platform;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Methods build their command through base-class calls such as PrepareStoredProcedure,
    /// BindGuidType and ExecuteReader, with no command object passed between them. So each Prepare
    /// call must come before the Bind and Execute calls that belong to it.
    /// </summary>
    internal sealed class MonitorComponent : GeminiResourceComponent, IMonitorComponent, IDisposable
    {
        /// <summary>
        /// Upper bound, in characters, on the monitor state text. UpdateMonitorState checks against
        /// it and also passes the same number as the parameter size, so the guard and the bound
        /// size stay equal. For example, a 2001-character state throws ArgumentOutOfRangeException,
        /// while a 2000-character state is sent whole.
        /// </summary>
        public const int MonitorStateMaxLength = 2000;

        #region Monitor

        /// <summary>
        /// Query data for the specified monitor.
        /// </summary>
        /// <param name="monitorId">The monitor to query for.</param>
        /// <returns>The monitor.</returns>
        public Monitor QueryMonitor(string monitorId)
        {
            // The value returned by the lambda becomes the result of the method. Each run of the
            // lambda prepares and binds its own command from the start.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_video_wall_monitor_by_id");
                BindGuidType("@pkid", monitorId);

                DatabaseDataReader reader = ExecuteReader();
                // If no row comes back, the id matched nothing. This is reported as
                // MonitorNotFoundException rather than as a null return, so callers must catch it.
                if (!reader.Read())
                {
                    throw new MonitorNotFoundException();
                }

                // Read the monitor
                Monitor monitorDefinition = MonitorColumns.Bind(reader);

                // Only one statement allowed. Check that this is the case.
                if (reader.NextResult())
                {
                    // NextResult returns true only when the procedure produced a further result
                    // set after the monitor rows. That reply shape is treated as a configuration
                    // error.
                    throw new DatabaseConfigExtraRowsException();
                }

                return monitorDefinition;
            });
        }

        /// <summary>
        /// Query data for all monitors in the video wall.
        /// </summary>
        /// <param name="videoWallId">The video wall id.</param>
        /// <returns>The monitors.</returns>
        public Monitor[] QueryMonitors(string videoWallId)
        {
            // Returns every monitor of one video wall. A wall with no monitors yields an empty
            // array, not null.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_video_wall_monitors");
                BindGuidType("@videoWallId", videoWallId);

                DatabaseDataReader reader = ExecuteReader();
                List<Monitor> monitorDefinitions = new List<Monitor>();

                // Each Read moves to the next row, and Bind copies that row's columns into a new
                // Monitor, so one object is created per returned row.
                while (reader.Read())
                {
                    monitorDefinitions.Add(MonitorColumns.Bind(reader));
                }

                // Only one statement allowed. Check that this is the case.
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return monitorDefinitions.ToArray();
            });
        }

        /// <summary>
        /// Query ids for all monitors in a video wall.
        /// </summary>
        /// <param name="videoWallId">The video wall id.</param>
        /// <returns>The array of monitor ids.</returns>
        public string[] QueryMonitorIds(string videoWallId)
        {
            // Reads only the pkid column, which is cheaper than binding full monitors when callers
            // need just the ids.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_video_wall_monitor_ids");
                BindGuidType("@videoWallId", videoWallId);

                DatabaseDataReader reader = ExecuteReader();
                List<string> monitorIds = new List<string>();

                // The binder is created once per run and reused for every row. It finds the column
                // by the name "pkid" in whatever result set the procedure returns.
                DatabaseColumnBinder columnBinder = new DatabaseColumnBinder("pkid");
                while (reader.Read())
                {
                    monitorIds.Add(columnBinder.GetString(reader));
                }

                // Only one statement allowed. Check that this is the case.
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return monitorIds.ToArray();
            });
        }

        /// <summary>
        /// Query data for the specified monitors.
        /// </summary>
        /// <param name="monitorIds">The monitors to query for.</param>
        /// <returns>The monitors.</returns>
        public Monitor[] QueryMonitorsByIds(string[] monitorIds)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_video_wall_monitors_by_ids");
                // The whole id array goes to the procedure as one table parameter, so any number
                // of ids is fetched with a single ExecuteReader. The result has one monitor per
                // returned row, in the procedure's order, so its length and order need not match
                // monitorIds.
                BindIdTable("@monitorIds", monitorIds);
                DatabaseDataReader reader = ExecuteReader();
                List<Monitor> monitorDefinitions = new List<Monitor>();

                while (reader.Read())
                {
                    monitorDefinitions.Add(MonitorColumns.Bind(reader));
                }

                // Only one statement allowed. Check that this is the case.
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return monitorDefinitions.ToArray();
            });
        }

        /// <summary>
        /// Query data for the monitors in the video walls
        /// </summary>
        /// <param name="videoWallIds">The video walls to query for.</param>
        /// <returns>The monitors.</returns>
        public IEnumerable<Monitor> QueryMonitorsByVideoWallIds(Guid[] videoWallIds)
        {
            // Takes Guid ids instead of strings. It returns the List itself as an IEnumerable. The
            // list is filled completely before the lambda returns, so enumerating the result later
            // does not touch the reader.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_video_wall_monitors_by_video_wall_ids");
                BindIdTable("@videoWallIds", videoWallIds);
                DatabaseDataReader reader = ExecuteReader();
                List<Monitor> monitorDefinitions = new List<Monitor>();

                while (reader.Read())
                {
                    monitorDefinitions.Add(MonitorColumns.Bind(reader));
                }

                // Only one statement allowed. Check that this is the case.
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return monitorDefinitions;
            });
        }

        /// <summary>
        /// Create a new monitor
        /// </summary>
        /// <param name="videoWallId">The video wall id.</param>
        /// <param name="monitor">The monitor.</param>
        /// <param name="sessionId">The session id.</param>
        public void CreateMonitor(string videoWallId, Monitor monitor, Guid sessionId)
        {
            // The transaction is begun, used and committed or rolled back inside the lambda. Each
            // run of the lambda therefore starts a new transaction.
            Connection.ExecuteRetryable(() =>
                                            {
                                                try
                                                {
                                                    // Use a read committed transaction to prevent dirty read of the layout.
                                                    // A forced lock is applied on the layout to prevent concurrent deletion.
                                                    BeginTransaction(IsolationLevel.ReadCommitted);

                                                    // Read the view layout and set as the current layout for the monitor.

                                                    PrepareSqlBatch();
                                                    // UPDLOCK keeps an update lock on the layout row
                                                    // until the transaction ends. The read and the
                                                    // insert below then work on the same layout
                                                    // definition.
                                                    AddStatement("SELECT definition_xml FROM VideoWallViewLayout WITH(UPDLOCK) WHERE pkid = @layoutId", 1);
                                                    // The layout id is a fixed literal rather than a
                                                    // value taken from the monitor, so every new monitor
                                                    // gets its default view from this one layout row.
                                                    BindGuidType("@layoutId", "b7c02ce1-5f66-4886-b0c8-018224a59621");
                                                    // The scalar result is the definition_xml of the
                                                    // first matching row, cast to string and used as the
                                                    // source for the view data.
                                                    string layoutDefinition = (string)ExecuteScalar();
                                                    // Builds the view data from the layout XML and the
                                                    // monitor's name. Only the partial XML of the view
                                                    // and of its first item are kept for the insert.
                                                    ViewData viewData = ViewHandling.CreateViewDataFromViewLayout(layoutDefinition, monitor.Name);
                                                    string viewDefinitionXml = viewData.PartialXML;
                                                    // Index 0 requires the layout to produce at least
                                                    // one view item. A layout with none makes this line
                                                    // throw before anything is written.
                                                    string viewItemDefinitionXml = viewData.ViewItemsInfo[0].ViewItemData.PartialXML;

                                                    // Runs after the layout read and before
                                                    // CommitTransaction, while the layout lock is still
                                                    // held.
                                                    PrepareStoredProcedure("create_video_wall_monitor");
                                                    BindGuidType("@pkid", monitor.Id);
                                                    BindGuidType("@videowall_id", videoWallId);
                                                    BindNameType("@name", monitor.Name);
                                                    BindDescription("@description", monitor.Description);
                                                    // Each enum is stored as its member name in a
                                                    // 50-character VarChar. MonitorColumns.Bind later
                                                    // parses that name back with ignoreCase set.
                                                    // Enum.GetName returns null for a value that is not
                                                    // a named member.
                                                    BindString("@aspect_ratio", Enum.GetName(typeof(AspectRatio), monitor.AspectRatio), 50, false, SqlDbType.VarChar);
                                                    BindString("@insertion_method", Enum.GetName(typeof(ElementInsertionMethod), monitor.InsertionMethod), 50, false, SqlDbType.VarChar);
                                                    BindString("@no_layout_method", Enum.GetName(typeof(PresetLayoutMethod), monitor.NoLayout), 50, false, SqlDbType.VarChar);
                                                    BindString("@empty_viewitems_method", Enum.GetName(typeof(PresetLayoutMethod), monitor.EmptyViewItems), 50, false, SqlDbType.VarChar);
                                                    // MonitorSize, LocationX and LocationY are all bound
                                                    // with BindFloat. MonitorColumns.Bind reads
                                                    // MonitorSize back as a float but the two locations
                                                    // as doubles.
                                                    BindFloat("@monitor_size", monitor.MonitorSize);
                                                    BindFloat("@location_x", monitor.LocationX);
                                                    BindFloat("@location_y", monitor.LocationY);
                                                    // These two XML fragments come from the layout read
                                                    // above, not from the Monitor object passed in.
                                                    BindXml("@default_view_definition_xml", viewDefinitionXml);
                                                    BindXml("@default_view_item_definition_xml", viewItemDefinitionXml);
                                                    // Guid.ToString gives the hyphenated 36-character
                                                    // form, for example
                                                    // 00000000-0000-0000-0000-000000000000, which
                                                    // BindGuidType then takes as a string.
                                                    BindGuidType("@session_id", sessionId.ToString());
                                                    BindCustomProperties("@custom_properties", monitor.CustomProperties);

                                                    ExecuteNonQuery();
                                                    // The commit runs only after ExecuteNonQuery
                                                    // succeeds. If the insert fails, control jumps to
                                                    // the catch blocks instead.
                                                    CommitTransaction();
                                                }
                                                catch (DatabaseException)
                                                {
                                                    // Rolls back the insert and releases the layout
                                                    // lock, then rethrows with "throw;" so the original
                                                    // exception and its stack reach ExecuteRetryable
                                                    // unchanged.
                                                    RollbackTransaction();
                                                    throw;
                                                }
                                                catch (VmoServerException)
                                                {
                                                    // The same rollback and rethrow for server-side
                                                    // exceptions, such as one raised while the view data
                                                    // is built.
                                                    RollbackTransaction();
                                                    throw;
                                                }
                                            });
        }

        /// <summary>
        /// Update the specified monitor
        /// </summary>
        /// <param name="monitor">The monitor.</param>
        /// <param name="sessionId">The session id.</param>
        public void UpdateMonitor(Monitor monitor, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
                                            {
                                                // Binds the same editable settings as CreateMonitor
                                                // but no video wall id and no view XML. This call
                                                // therefore cannot move a monitor to another wall or
                                                // replace its default view.
                                                PrepareStoredProcedure("update_video_wall_monitor");
                                                BindGuidType("@pkid", monitor.Id);
                                                BindNameType("@name", monitor.Name);
                                                BindDescription("@description", monitor.Description);
                                                BindString("@aspect_ratio", Enum.GetName(typeof(AspectRatio), monitor.AspectRatio), 50, false, SqlDbType.VarChar);
                                                BindString("@insertion_method", Enum.GetName(typeof(ElementInsertionMethod), monitor.InsertionMethod), 50, false, SqlDbType.VarChar);
                                                BindString("@no_layout_method", Enum.GetName(typeof(PresetLayoutMethod), monitor.NoLayout), 50, false, SqlDbType.VarChar);
                                                BindString("@empty_viewitems_method", Enum.GetName(typeof(PresetLayoutMethod), monitor.EmptyViewItems), 50, false, SqlDbType.VarChar);
                                                BindFloat("@monitor_size", monitor.MonitorSize);
                                                BindFloat("@location_x", monitor.LocationX);
                                                BindFloat("@location_y", monitor.LocationY);
                                                BindGuidType("@session_id", sessionId.ToString());
                                                BindCustomProperties("@custom_properties", monitor.CustomProperties);

                                                ExecuteNonQuery();
                                            });
        }

        /// <summary>
        /// Update the monitor state of the specified monitor
        /// </summary>
        /// <param name="monitorId">The monitor id.</param>
        /// <param name="xmlState">The monitor state.</param>
        public void UpdateMonitorState(string monitorId, string xmlState)
        {
            // A longer state is refused rather than cut into broken XML by the binder.
            if (xmlState != null && xmlState.Length > MonitorStateMaxLength) throw new ArgumentOutOfRangeException("xmlState");

            Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("update_video_wall_monitor_state");
                    BindGuidType("@pkid", monitorId);
                    // A null state is passed on as null. A non-null state reaches this line only
                    // when it is at most MonitorStateMaxLength characters long, because of the
                    // check above.
                    BindString("@monitor_state", xmlState, MonitorStateMaxLength, false, SqlDbType.VarChar);

                    ExecuteNonQuery();
                });
        }

        /// <summary>
        /// Delete the specified monitor.
        /// </summary>
        /// <param name="monitorId">Monitor to delete.</param>
        /// <param name="sessionId">The session id.</param>
        public void DeleteMonitor(string monitorId, string sessionId)
        {
            // Unlike the create and update methods, this one receives the session id already as a
            // string and binds it unchanged.
            Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("delete_video_wall_monitor");
                    BindGuidType("@pkid", monitorId);
                    BindGuidType("@session_id", sessionId);

                    ExecuteNonQuery();
                });
        }

        /// <summary>
        /// Query monitor id using the monitor preset id.
        /// </summary>
        /// <param name="monitorPresetId">ID of the monitor preset for which to find monitor the id.</param>
        /// <returns>Monitor id.</returns>
        public string QueryMonitorIdFromPreset(string monitorPresetId)
        {
            return Connection.ExecuteRetryable(() =>
                                                   {
                                                       // The SQL text is fixed and the preset id stays a
                                                       // bound parameter, so the id never becomes part of
                                                       // the statement string.
                                                       StringBuilder sqlStatement = new StringBuilder();
                                                       sqlStatement.Append("SELECT [monitor_id] ");
                                                       sqlStatement.Append("FROM [VideoWallMonitorPreset] vmp ");
                                                       sqlStatement.Append("WHERE vmp.[pkid] = @pkid ");

                                                       PrepareSqlBatch();
                                                       AddStatement(sqlStatement.ToString());
                                                       BindGuidType("@pkid", monitorPresetId);

                                                       // Returns the monitor_id of the first matching row,
                                                       // cast to string.
                                                       return (string)ExecuteScalar();
                                                   });
        }

        /// <summary>
        /// Query video wall id using the monitor id.
        /// </summary>
        /// <param name="monitorId">ID of the monitor for which to find the video wall id.</param>
        /// <returns>Video wall id.</returns>
        public string QueryVideoWallId(string monitorId)
        {
            return Connection.ExecuteRetryable(() =>
                                                   {
                                                       PrepareSqlBatch();
                                                       // A single inline statement that maps a monitor id
                                                       // to its owning video wall id through the
                                                       // VideoWallMonitor table.
                                                       AddStatement("SELECT [videowall_id] FROM [VideoWallMonitor] WHERE [pkid] = @pkid");
                                                       BindGuidType("@pkid", monitorId);
                                                       return (string)ExecuteScalar();
                                                   });
        }

        /// <summary>
        /// Maps a monitor row to a Monitor by column name, so every procedure feeding Bind must
        /// return these column names. The binders are static and are shared by all calls.
        /// </summary>
        internal static class MonitorColumns
        {
            private static DatabaseColumnBinder ID = new DatabaseColumnBinder("pkid");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("name");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("description");
            private static DatabaseColumnBinder AspectRatio = new DatabaseColumnBinder("aspect_ratio");
            private static DatabaseColumnBinder InsertionMethod = new DatabaseColumnBinder("insertion_method");
            private static DatabaseColumnBinder NoLayoutMethod = new DatabaseColumnBinder("no_layout_method");
            private static DatabaseColumnBinder EmptyViewItemsMethod = new DatabaseColumnBinder("empty_viewitems_method");
            private static DatabaseColumnBinder MonitorSize = new DatabaseColumnBinder("monitor_size");
            private static DatabaseColumnBinder LocationX = new DatabaseColumnBinder("location_x");
            private static DatabaseColumnBinder LocationY = new DatabaseColumnBinder("location_y");
            private static DatabaseColumnBinder ViewId = new DatabaseColumnBinder("view_id");
            private static DatabaseColumnBinder CreatedDate = new DatabaseColumnBinder("created_date");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("last_modified");
            private static DatabaseColumnBinder VideoWallId = new DatabaseColumnBinder("videowall_id");
            private static DatabaseColumnBinder MonitorState = new DatabaseColumnBinder("monitor_state");

            public static Monitor Bind(DatabaseDataReader reader)
            {
                // Description is read with the nullable flag set. The four enum columns go through
                // Enum.Parse with ignoreCase true, which throws for a null value or for a name
                // that is not a member of the target enum.
                Monitor monitor = new Monitor
                                      {
                                          Id = ID.GetString(reader),
                                          Name = Name.GetString(reader),
                                          Description = Description.GetString(reader, true),
                                          ViewId = ViewId.GetString(reader),
                                          AspectRatio = (AspectRatio)Enum.Parse(typeof(AspectRatio), AspectRatio.GetString(reader, false), true),
                                          InsertionMethod = (ElementInsertionMethod)Enum.Parse(typeof(ElementInsertionMethod), InsertionMethod.GetString(reader, false), true),
                                          NoLayout = (PresetLayoutMethod)Enum.Parse(typeof(PresetLayoutMethod), NoLayoutMethod.GetString(reader, false), true),
                                          EmptyViewItems = (PresetLayoutMethod)Enum.Parse(typeof(PresetLayoutMethod), EmptyViewItemsMethod.GetString(reader, false), true),
                                          MonitorSize = MonitorSize.GetFloat(reader),
                                          LocationX = LocationX.GetDouble(reader),
                                          LocationY = LocationY.GetDouble(reader),
                                          CreatedDate = CreatedDate.GetDateTime(reader),
                                          LastModified = LastModified.GetDateTime(reader),
                                          VideoWallId = VideoWallId.GetString(reader),
                                          MonitorState = MonitorState.GetString(reader)
                                      };

                return monitor;
            }
        }
        #endregion

        #region Monitor Preset
        /// <summary>
        /// Query data for the specified monitor presets.
        /// </summary>
        /// <param name="monitorPresetIds">The monitor presets to query for.</param>
        /// <returns>The monitor presets.</returns>
        public MonitorPreset[] QueryMonitorPresetsByIds(string[] monitorPresetIds)
        {
            // Fetches every listed preset with one table parameter. Ids with no row add nothing,
            // so the array can be shorter than the input.
            return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("query_video_wall_monitor_presets_by_ids");
                    BindIdTable("@monitorPresetIds", monitorPresetIds);
                    
                    var reader = ExecuteReader();
                    List<MonitorPreset> monitorPresets = new List<MonitorPreset>();

                    while (reader.Read())
                    {
                        monitorPresets.Add(MonitorPresetColumns.Bind(reader));
                    }

                    // Only one statement allowed. Check that this is the case.
                    if (reader.NextResult())
                    {
                        throw new DatabaseConfigExtraRowsException();
                    }

                    return monitorPresets.ToArray();
                });
        }

        /// <summary>
        /// Query data for the monitor presets with the specifed monitor ids
        /// </summary>
        /// <param name="monitorIds">The monitors for which to find the corresponding monitor presets.</param>
        /// <returns>The monitor presets.</returns>
        public IEnumerable<MonitorPreset> QueryMonitorPresetsByMonitorIds(Guid[] monitorIds)
        {
            // Returns all presets that belong to the given monitors, filled into a List before the
            // lambda returns and exposed as an IEnumerable.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_video_wall_monitor_presets_by_monitor_ids");
                BindIdTable("@monitorIds", monitorIds);
                
                var reader = ExecuteReader();
                List<MonitorPreset> monitorPresets = new List<MonitorPreset>();

                while (reader.Read())
                {
                    monitorPresets.Add(MonitorPresetColumns.Bind(reader));
                }

                // Only one statement allowed. Check that this is the case.
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return monitorPresets;
            });
        }

        /// <summary>
        /// Query data for the specified monitor preset.
        /// </summary>
        /// <param name="presetId">Id of monitor preset to query for.</param>
        /// <returns>The monitor preset.</returns>
        public MonitorPreset QueryMonitorPreset(string presetId)
        {
            return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("query_video_wall_monitor_preset_by_id");
                    BindGuidType("@pkid", presetId);

                    DatabaseDataReader reader = ExecuteReader();
                    // A missing preset is reported with MonitorNotFoundException, the same
                    // exception type that QueryMonitor uses.
                    if (!reader.Read())
                    {
                        throw new MonitorNotFoundException();
                    }

                    // Read the monitor preset
                    MonitorPreset monitorPreset = MonitorPresetColumns.Bind(reader);

                    // Only one statement allowed. Check that this is the case.
                    if (reader.NextResult())
                    {
                        throw new DatabaseConfigExtraRowsException();
                    }

                    return monitorPreset;
                });
        }

        /// <summary>
        /// Update the specified monitor preset
        /// </summary>
        /// <param name="presetId">The monitor preset id.</param>
        /// <param name="definitionXml">The monitor preset definition as an XML string.</param>
        /// <param name="sessionId">The session id.</param>
        /// <param name="customProperties">A collection of custom properties.</param>
        public void UpdateMonitorPreset(string presetId, string definitionXml, Guid sessionId, CustomProperty[] customProperties)
        {
            // Replaces the preset's definition XML and custom properties in one procedure call.
            // The name, monitor and video wall links are not bound here.
            Connection.ExecuteRetryable(() =>
                                            {
                                                PrepareStoredProcedure("update_video_wall_monitor_preset");
                                                BindGuidType("@pkid", presetId);
                                                BindXml("@definition_xml", definitionXml);
                                                BindGuidType("@session_id", sessionId.ToString());
                                                BindCustomProperties("@custom_properties", customProperties);

                                                ExecuteNonQuery();
                                            });
        }

        /// <summary>
        /// Maps a preset row to a MonitorPreset by column name. DefinitionXml is the only column
        /// read with the nullable flag.
        /// </summary>
        private static class MonitorPresetColumns
        {
            private static DatabaseColumnBinder ID = new DatabaseColumnBinder("pkid");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("name");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("last_modified");
            private static DatabaseColumnBinder DefinitionXml = new DatabaseColumnBinder("definition_xml");
            private static DatabaseColumnBinder VideoWallPresetId = new DatabaseColumnBinder("videowall_preset_id");
            private static DatabaseColumnBinder MonitorId = new DatabaseColumnBinder("monitor_id");
            private static DatabaseColumnBinder VideoWallId = new DatabaseColumnBinder("videowall_id");

            public static MonitorPreset Bind(DatabaseDataReader reader)
            {
                MonitorPreset monitorPreset = new MonitorPreset
                                                {
                                                    Id = ID.GetString(reader),
                                                    Name = Name.GetString(reader),
                                                    LastModified = LastModified.GetDateTime(reader),
                                                    DefinitionXml = DefinitionXml.GetString(reader, true),
                                                    VideoWallPresetId = VideoWallPresetId.GetString(reader),
                                                    MonitorId = MonitorId.GetString(reader),
                                                    VideoWallId = VideoWallId.GetString(reader)
                                                };
                return monitorPreset;
            }
        }
        #endregion

        /// <summary>
        /// Query the monitor preset ids from VideoWallMonitorPreset view corresponding to the monitor id.
        /// </summary>
        /// <param name="monitorId">The monitor Id.</param>
        /// <returns>The video wall monitor preset ids.</returns>
        public string[] QueryMonitorPresetIdsByMonitorId(string monitorId)
        {
            // Returns the pkid values of every preset for one monitor. A monitor with no presets
            // yields an empty array.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_video_wall_monitor_preset_ids_by_monitor_id");
                BindGuidType("@monitor_id", monitorId);
                DatabaseDataReader reader = ExecuteReader();
                List<string> monitorPresetIds = new List<string>();

                DatabaseColumnBinder columnBinder = new DatabaseColumnBinder("pkid");
                while (reader.Read())
                {
                    monitorPresetIds.Add(columnBinder.GetString(reader));
                }

                // Only one statement allowed. Check that this is the case.
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return monitorPresetIds.ToArray();
            });
        }

        /// <summary>
        /// Query the monitor preset ids from VideoWallMonitorPreset view corresponding to the video wall preset id.
        /// </summary>
        /// <param name="videoWallPresetId">The video wall preset id.</param>
        /// <returns>The video wall monitor preset ids.</returns>
        public string[] QueryMonitorPresetIdsByVideoWallPresetId(string videoWallPresetId)
        {
            // Same shape as the query by monitor id, but keyed on the video wall preset id. It
            // returns one id per preset row.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_video_wall_monitor_preset_ids_by_video_wall_preset_id");
                BindGuidType("@video_wall_preset_id", videoWallPresetId);
                DatabaseDataReader reader = ExecuteReader();
                List<string> monitorPresetIds = new List<string>();

                DatabaseColumnBinder columnBinder = new DatabaseColumnBinder("pkid");
                while (reader.Read())
                {
                    monitorPresetIds.Add(columnBinder.GetString(reader));
                }

                // Only one statement allowed. Check that this is the case.
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return monitorPresetIds.ToArray();
            });
        }

        /// <summary>
        /// Wraps a single static "pkid" binder.
        /// </summary>
        private static class IdColumns
        {
            private static DatabaseColumnBinder ID = new DatabaseColumnBinder("pkid");

            public static string Bind(DatabaseDataReader reader)
            {
                // Reads the pkid column of the reader's current row as a string.
                return ID.GetString(reader);
            }
        }
    }
}
