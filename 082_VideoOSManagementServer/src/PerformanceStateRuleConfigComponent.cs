/*
 * Reads and writes performance-counter state rules, counter states, storage retention data and
 * data-collector-to-server mappings through named stored procedures. Every method passes a lambda
 * to Connection.ExecuteRetryable; the lambda prepares the procedure, binds its parameters,
 * executes it and turns the reader into arrays, lists or dictionaries. Each run of a lambda starts
 * again at PrepareStoredProcedure and builds a fresh result container, so nothing from an earlier
 * run is carried into the result. Rows are mapped by the nested static column classes, whose
 * DatabaseColumnBinder fields are keyed by column name and shared by all calls. Most query methods
 * expect a single result set and throw an extra-rows exception if the reader has another one,
 * while RegisterStateChange hands its reader to a ResultCollection with row binders attached.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Each public or internal method wraps exactly one stored procedure call, so none of them
    /// depends on another having run first.
    /// </summary>
    internal sealed class PerformanceStateRuleConfigComponent : GeminiResourceComponent, IPerformanceStateRuleConfigComponent
    {
        #region Internal methods

        internal PerformanceStateRuleConfig[] QueryCountersStateRulesDataByIds(int dataCollector, string[] ids)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_perfcounter_state_rule_items");
                BindIdTable("@Ids", ids);
                BindInt("@DataCollectorId", dataCollector);
                var reader = ExecuteReader();
                var list = new List<PerformanceStateRuleConfig>();
                while (reader.Read())
                {
                    list.Add(PerformanceStateRuleConfigColumns.Bind(reader));
                }
                // The procedure must return a single result set; a second one is treated as an
                // error and throws rather than being ignored. The same check follows the row loop
                // in the other query methods.
                if (reader.NextResult())
                {
                    throw new SecurityDatabaseConfigExtraRowsException();
                }
                return list.ToArray();
            });
        }

        /// <summary>
        /// Returns the IdConfig column of each row as a string. Unlike most methods here, it throws
        /// DatabaseConfigExtraRowsException when a second result set appears.
        /// </summary>
        internal string[] QueryCountersStateRuleIds()
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_counters_state_rule_ids");
                var reader = ExecuteReader();
                var list = new List<string>();
                // This binder is a local, so a new one is created each time the lambda runs
                // instead of being shared like the static binders below.
                var colIdConfigId = new DatabaseColumnBinder("IdConfig");
                while (reader.Read())
                {
                    list.Add(colIdConfigId.GetString(reader));
                }
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }
                return list.ToArray();
            });
        }

        /// <summary>
        /// Maps each storage instance row to a RetentionTimeRuleConfig through
        /// PerformanceStorageInstanceColumns; the order of the returned array is the order of the
        /// rows the procedure returns.
        /// </summary>
        internal RetentionTimeRuleConfig[] QueryStorageCounters()
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_performanceCounter_storage_instances");
                var reader = ExecuteReader();
                var list = new List<RetentionTimeRuleConfig>();
                while (reader.Read())
                {
                    list.Add(PerformanceStorageInstanceColumns.Bind(reader));
                }
                if (reader.NextResult())
                {
                    throw new SecurityDatabaseConfigExtraRowsException();
                }
                return list.ToArray();
            });
        }

        /// <summary>
        /// Binds the counter instance id, start date, number of days and sample count from the
        /// query object, then returns one value and time pair per row.
        /// </summary>
        internal RetentionTimeHistoricalData[] QueryHistoricalStorageData(RetentionTimeQueryData data)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_performanceCounter_storage_data");
                BindInt("@instance_id", data.CounterInstanceId);
                BindDateTime("@time", data.StartDate);
                BindInt("@days", data.Days);
                BindInt("@samples", data.SampleCount);

                var reader = ExecuteReader();
                var list = new List<RetentionTimeHistoricalData>();

                var colCalculatedValue = new DatabaseColumnBinder("calculated_value");
                var colCollectionTime = new DatabaseColumnBinder("collection_time");
                while (reader.Read())
                {
                    // calculated_value is read with the fallback arguments true and 0, so a row
                    // without a value gives 0 instead of failing; collection_time has no fallback.
                    list.Add(new RetentionTimeHistoricalData
                    {
                        Value = colCalculatedValue.GetDouble(reader, true, 0),
                        Time = colCollectionTime.GetDateTime(reader)
                    });
                }
                if (reader.NextResult())
                {
                    throw new SecurityDatabaseConfigExtraRowsException();
                }
                return list.ToArray();
            });
        }

        internal void CreateCountersStateRulesData(PerformanceStateRuleConfig config, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("create_perfcounter_state_rule");
                BindUniqueIdentifier("@CounterStateRuleId", config.CounterRuleId);
                BindFloat("@CriticalThreshold", config.CriticalThreshold);
                BindFloat("@WarningThreshold", config.WarningThreshold);
                BindInt("@TimeWindow", config.TimeWindow);
                // The name is cut to 50 characters and bound as NVarChar.
                BindString("@Name", config.RuleName, 50, true, SqlDbType.NVarChar);
                BindInt("@RuleType", config.RuleType);
                // The session Guid is converted to its string form before being bound.
                BindGuidType("@session_id", sessionId.ToString());
                ExecuteNonQuery();
            });
        }

        internal void UpdateCountersStateRulesData(PerformanceStateRuleConfig config, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("update_perfcounter_state_rule");
                BindUniqueIdentifier("@CounterStateRuleId", config.CounterRuleId);
                BindFloat("@CriticalThreshold", config.CriticalThreshold);
                BindFloat("@WarningThreshold", config.WarningThreshold);
                BindInt("@TimeWindow", config.TimeWindow);
                BindString("@Name", config.RuleName, 50, true, SqlDbType.NVarChar);
                BindBoolean("@Disabled", config.Disabled);
                BindGuidType("@session_id", sessionId.ToString());
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// The rule id arrives as a string and is bound as a uniqueidentifier together with the
        /// session id.
        /// </summary>
        internal void DeleteCountersStateRulesData(string counterRuleId, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("delete_perfcounter_state_rule");
                BindUniqueIdentifier("@CounterStateRuleId", counterRuleId);
                BindGuidType("@session_id", sessionId.ToString());
                ExecuteNonQuery();
            });
        }

        #endregion

        #region IPerformanceStateRuleConfigComponent interface

        /// <summary>
        /// Maps the matching row, or returns null when there is none. A DatabaseException from the
        /// call is caught and also gives null, so a null result covers both an unknown id and a
        /// failed query.
        /// </summary>
        public PerformanceStateRuleConfig QueryCountersStateRulesDataById(string counterRuleId)
        {
            try
            {
                return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("query_perfcounter_state_rule_item");
                    BindUniqueIdentifier("@CounterStateRuleId", counterRuleId);
                    var reader = ExecuteReader();
                    // The return inside the loop ends the lambda at the first row, so only one row
                    // is ever mapped.
                    while (reader.Read())
                    {
                        return PerformanceStateRuleConfigColumns.Bind(reader);
                    }
                    if (reader.NextResult())
                    {
                        throw new SecurityDatabaseConfigExtraRowsException();
                    }
                    return null;
                });
            }
            catch (DatabaseException)
            { }

            return null;
        }

        /// <summary>
        /// Builds host entries with their service children. DataCollectorMachinesColumns.Bind
        /// either adds a row to an existing host in the list or appends a new host, so the list
        /// grows as rows are read.
        /// </summary>
        public List<VideoOS.Management.Server.DataCollectorParent> GetDataCollectorMachines()
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_dc_machines");
                var reader = ExecuteReader();
                var list = new List<DataCollectorParent>();
                while (reader.Read())
                {
                    DataCollectorMachinesColumns.Bind(ref list, reader);
                }
                if (reader.NextResult())
                {
                    throw new SecurityDatabaseConfigExtraRowsException();
                }
                return list;
            });
        }

        /// <summary>
        /// Sends the new state and the rule id, then maps each returned row to a
        /// CounterStateChangeData. The array that comes back lists the rows in the order the
        /// procedure returns them.
        /// </summary>
        public VideoOS.WebService.Common.DataCollectorService.CounterStateChangeData[] SetStatesByRule(string counterRuleId, int newState)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("persist_states_by_perfrule");
                BindInt("@NewState", newState);
                BindUniqueIdentifier("@CounterRuleId", counterRuleId);
                var reader = ExecuteReader();
                var states = new List<VideoOS.WebService.Common.DataCollectorService.CounterStateChangeData>();
                while (reader.Read())
                {
                    CounterStateChangeDataColumns.Bind(ref states, reader);
                }

                if (reader.NextResult())
                {
                    throw new SecurityDatabaseConfigExtraRowsException();
                }
                return states.ToArray();
            });
        }

        /// <summary>
        /// Maps each device id to its data collector id. Rows whose collector id is null or 0 are
        /// skipped. If the same device id is returned twice, Dictionary.Add throws
        /// ArgumentException.
        /// </summary>
        internal Dictionary<string, int> QueryDataCollectorIdsByDeviceIds(string[] list)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_datacollector_by_device_ids");
                BindIdTable("@Ids", list);
                var reader = ExecuteReader();
                var dict = new Dictionary<string, int>();
                while (reader.Read())
                {
                    ServersColumns.BindDevices(ref dict, reader);
                }
                if (reader.NextResult())
                {
                    throw new SecurityDatabaseConfigExtraRowsException();
                }
                return dict;
            });
        }

        internal Dictionary<int, List<SystemMonitorManager.EventSource>> QueryAllMachinesByServerType(IList<Guid> list)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_servers_by_service_types");
                BindIdTable("@ServiceTypes", list.Select(i => i.ToString()).ToArray());
                // @Ids is still bound, but as a table with no rows, so the procedure gets no
                // device ids to filter on.
                BindIdTable("@Ids", Enumerable.Empty<string>());
                var reader = ExecuteReader();
                var dict = new Dictionary<int, List<SystemMonitorManager.EventSource>>();
                while (reader.Read())
                {
                    ServersColumns.Bind(ref dict, reader);
                }
                if (reader.NextResult())
                {
                    throw new SecurityDatabaseConfigExtraRowsException();
                }
                return dict;
            });
        }

        public ResultCollection  RegisterStateChange(VideoOS.WebService.Common.DataCollectorService.CounterStateChangeData stateChangeData, bool lookupServerSourcesRequired)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("register_state_change");
                BindString("@RuleId", stateChangeData.CounterRuleId, 100, false);
                BindString("@CounterPath", stateChangeData.CounterPath, 364, false);
                BindInt("@DataCollectorId", stateChangeData.DataCollectorId);
                BindInt("@State", stateChangeData.State);
                BindFloat("@TriggerValue", stateChangeData.TriggerValue);
                BindBoolean("@LookupSources", lookupServerSourcesRequired);

                var results = new ResultCollection(ExecuteReader(), StoredProcedureName, RequestContext);
                results.AddBinder(new IsStateChangedBinder());

                if(lookupServerSourcesRequired)
                    results.AddBinder(new RuleSourcesBinder());

                return results;
            });
        }

        /// <summary>
        /// Identifies the state by rule id, counter path and data collector id, the same three keys
        /// and lengths that RegisterStateChange binds. State and TriggerValue are not sent.
        /// </summary>
        public void DeleteState(VideoOS.WebService.Common.DataCollectorService.CounterStateChangeData stateChangeData)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("delete_state");
                BindString("@RuleId", stateChangeData.CounterRuleId, 100, false);
                BindString("@CounterPath", stateChangeData.CounterPath, 364, false);
                BindInt("@DataCollectorId", stateChangeData.DataCollectorId);
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Binds the collector id and passes the list of active counter paths as a table parameter
        /// through BindResultTable.
        /// </summary>
        public void DeleteStatesFromDatacollector(int datacollectorId, string[] activePaths)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("delete_states_by_datacollector");
                BindInt("@DataCollectorId", datacollectorId);
                BindResultTable("@paths", activePaths);
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// C# does not allow out parameters to be used inside a lambda, so the lambda returns a
        /// tuple and the tuple is split into the out parameters afterwards.
        /// </summary>
        internal void GetPerformanceCounterDefaultValues(string id, out double criticalValue, out double warningValue)
        {
            (criticalValue, warningValue) = Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_perfcounter_initvalues");
                BindUniqueIdentifier("@CounterStateRuleId", id);
                var reader = ExecuteReader();
                // When no row is returned, both values stay 0.0. When several rows are returned,
                // each row overwrites the values, so the last row wins.
                double critical = default(double);
                double warning = default(double);
                while (reader.Read())
                {
                    PerformanceStateRuleConfigColumns.BindInitValues(reader, out critical, out warning);
                }
                if (reader.NextResult())
                {
                    throw new SecurityDatabaseConfigExtraRowsException();
                }
                return (critical, warning);
            });
        }

        /// <summary>
        /// Returns the Id column of each row as an int. Like QueryCountersStateRuleIds, it throws
        /// DatabaseConfigExtraRowsException on a second result set.
        /// </summary>
        public List<int> QueryActiveRecorders()
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_active_recorders_datacollector_ids");
                var reader = ExecuteReader();
                var list = new List<int>();
                var colId = new DatabaseColumnBinder("Id");
                while (reader.Read())
                {
                    list.Add(colId.GetInt32(reader));
                }
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }
                return list.ToList();
            });
        }

        #endregion
        /// <summary>
        /// Turns each row into the IsStateChanged flag. Its column binder is an instance field,
        /// unlike the static binders in RuleSourcesBinder.
        /// </summary>
        internal class IsStateChangedBinder : ObjectBinder<bool>
        {
            private DatabaseColumnBinder isStateChangedColumn = new DatabaseColumnBinder("IsStateChanged");

            protected override bool Bind()
            {
                return isStateChangedColumn.GetBoolean(Reader, false, false);
            }
        }

        /// <summary>
        /// Builds an EventSource per row from the server id, server type, data collector id and
        /// server name. The static binders are shared by every instance.
        /// </summary>
        internal class RuleSourcesBinder : ObjectBinder<SystemMonitorManager.EventSource>
        {
            private static DatabaseColumnBinder IDServerColumn = new DatabaseColumnBinder("IDServer");
            private static DatabaseColumnBinder DataCollectorIdColumn = new DatabaseColumnBinder("DataCollectorId");
            private static DatabaseColumnBinder ServerTypeColumn = new DatabaseColumnBinder("ServerType");
            private static DatabaseColumnBinder ServerNameColumn = new DatabaseColumnBinder("ServerName");
            
            protected override SystemMonitorManager.EventSource Bind()
            {
                // The columns are read in the constructor's argument order, which differs from the
                // order the fields are declared in. GetGuid yields a string here; the Guid.Parse
                // in PerformanceStorageInstanceColumns relies on the same return type.
                return new SystemMonitorManager.EventSource(IDServerColumn.GetString(Reader), ServerTypeColumn.GetGuid(Reader) , DataCollectorIdColumn.GetInt32(Reader), ServerNameColumn.GetString(Reader));
            }
        }

        /// <summary>
        /// Column binders for the rows returned by SetStatesByRule.
        /// </summary>
        private static class CounterStateChangeDataColumns
        {
            static DatabaseColumnBinder CounterPath = new DatabaseColumnBinder("CounterPath");
            static DatabaseColumnBinder CounterRuleId = new DatabaseColumnBinder("CounterRuleId");
            static DatabaseColumnBinder DataCollectorId = new DatabaseColumnBinder("DataCollectorId");
            static DatabaseColumnBinder State = new DatabaseColumnBinder("State");
            static DatabaseColumnBinder TriggerValue = new DatabaseColumnBinder("TriggerValue");

            /// <summary>
            /// Appends one CounterStateChangeData per row. None of the five columns has a fallback
            /// value.
            /// </summary>
            internal static void Bind(ref List<VideoOS.WebService.Common.DataCollectorService.CounterStateChangeData> states, DatabaseDataReader reader)
            {
                states.Add(new VideoOS.WebService.Common.DataCollectorService.CounterStateChangeData
                {
                    CounterPath = CounterPath.GetString(reader),
                    CounterRuleId = CounterRuleId.GetGuid(reader),
                    DataCollectorId = DataCollectorId.GetInt32(reader),
                    State = State.GetInt32(reader),
                    TriggerValue = TriggerValue.GetDouble(reader)
                });
            }
        }

        /// <summary>
        /// Column binders for server rows grouped by collector and for device-to-collector rows.
        /// Both use the same DataCollectorId binder.
        /// </summary>
        private static class ServersColumns
        {
            static DatabaseColumnBinder IDDevice = new DatabaseColumnBinder("IDDevice");
            static DatabaseColumnBinder IDServer = new DatabaseColumnBinder("IDServer");
            static DatabaseColumnBinder DataCollectorId = new DatabaseColumnBinder("DataCollectorId");
            static DatabaseColumnBinder ServerType = new DatabaseColumnBinder("ServerType");
            static DatabaseColumnBinder Name = new DatabaseColumnBinder("ServerName");

            /// <summary>
            /// Groups event sources by data collector id: the first row for a collector creates its
            /// list, and later rows append to it. For example, rows with collector ids 3, 3 and 5
            /// give {3: [first, second], 5: [third]}. A null server name becomes an empty string.
            /// </summary>
            internal static void Bind(ref Dictionary<int, List<SystemMonitorManager.EventSource>> servers, DatabaseDataReader reader)
            {
                var idServer = IDServer.GetGuid(reader);
                var serverType = ServerType.GetGuid(reader);
                var dataCollectorId = DataCollectorId.GetInt32(reader);
                var name = Name.GetString(reader, true, string.Empty);

                if (servers.ContainsKey(dataCollectorId))
                {
                    servers[dataCollectorId].Add(new SystemMonitorManager.EventSource(idServer, serverType, dataCollectorId, name));
                }
                else
                {
                    servers.Add(dataCollectorId, new List<SystemMonitorManager.EventSource>{new SystemMonitorManager.EventSource(idServer, serverType, dataCollectorId, name)});
                }
            }

            /// <summary>
            /// A null collector id falls back to 0, and rows with 0 are dropped, so devices without
            /// a collector are absent from the dictionary rather than mapped to 0.
            /// </summary>
            internal static void BindDevices(ref Dictionary<string, int> devices, DatabaseDataReader reader)
            {
                var idDevice = IDDevice.GetGuid(reader);
                var dataCollectorId  = DataCollectorId.GetInt32(reader, true, 0);

                if (dataCollectorId != 0)
                {
                    devices.Add(idDevice, dataCollectorId);
                }
            }
        }

        /// <summary>
        /// Column binders for the host and service rows read by GetDataCollectorMachines.
        /// </summary>
        private static class DataCollectorMachinesColumns
        {
            static DatabaseColumnBinder HostName = new DatabaseColumnBinder("HostName");
            static DatabaseColumnBinder CollectorId = new DatabaseColumnBinder("CollectorId");
            static DatabaseColumnBinder ChildName = new DatabaseColumnBinder("ServiceName");
            static DatabaseColumnBinder ChildType = new DatabaseColumnBinder("ServiceType");

            /// <summary>
            /// Both the parent's Id and its ParentName take the HostName value, so rows are grouped
            /// by host name. The service type falls back to an empty string.
            /// </summary>
            internal static void Bind(ref List<DataCollectorParent> parents, DatabaseDataReader reader)
            {
                var hostId = HostName.GetString(reader);
                var parentId = HostName.GetString(reader);
                var dataCollectorId = CollectorId.GetInt32(reader);
                var childName = ChildName.GetString(reader, true, "");
                var childType = ChildType.GetString(reader, true, "");
                // Rows without a service name are dropped before grouping, so a host that has no
                // named service produces no parent at all.
                if (string.IsNullOrEmpty(childName))
                {
                    return;
                }
                if (string.IsNullOrEmpty(childName))
                {
                    return;
                }
                // Linear search for the host among the parents built so far. Rows for the same
                // host therefore do not need to be adjacent.
                var parent = parents.FirstOrDefault(i => i.Id == parentId);
                if (parent != null)
                {
                    // Each child gets a freshly generated GUID as its Id, so the same service gets
                    // a different Id on every call.
                    parent.Children.Add(new DataCollectorChild
                    {
                        Id = Guid.NewGuid().ToString(),
                        ServiceName = childName,
                        ServiceType = childType
                    });
                }
                else
                {
                    // The DataCollectorId comes from the first row read for the host. CollectorId
                    // values in later rows for the same host are not stored.
                    var newParent = new DataCollectorParent
                    {
                        ParentName = hostId,
                        Id = parentId,
                        DataCollectorId = dataCollectorId,
                        Children = new List<DataCollectorChild>
                        {
                            new DataCollectorChild
                            {
                                Id = Guid.NewGuid().ToString(),
                                ServiceName = childName,
                                ServiceType = childType
                            }
                        }
                    };
                    parents.Add(newParent);
                }
            }
        }

        
        /// <summary>
        /// Column binders for the storage instance rows that QueryStorageCounters reads.
        /// </summary>
        private static class PerformanceStorageInstanceColumns
        {
            static DatabaseColumnBinder CounterId = new DatabaseColumnBinder("CounterId");
            static DatabaseColumnBinder StorageId = new DatabaseColumnBinder("StorageId");
            static DatabaseColumnBinder DatacollectorId = new DatabaseColumnBinder("DatacollectorId");
            static DatabaseColumnBinder Path = new DatabaseColumnBinder("Path");
            static DatabaseColumnBinder StorageSizeMb = new DatabaseColumnBinder("StorageSizeMb");
            
            /// <summary>
            /// StorageId is read as a string and converted with Guid.Parse, which throws
            /// FormatException if the text is not a valid GUID. StorageSizeMb is read as a 64-bit
            /// value.
            /// </summary>
            internal static RetentionTimeRuleConfig Bind(DatabaseDataReader reader)
            {
                return new RetentionTimeRuleConfig()
                {
                    CounterId = CounterId.GetInt32(reader),
                    StorageId = Guid.Parse(StorageId.GetGuid(reader)),
                    DatacollectorId = DatacollectorId.GetInt32(reader),
                    Path = Path.GetString(reader),
                    StorageSizeMb = StorageSizeMb.GetInt64(reader)
                };
            }
        }

        /// <summary>
        /// Column binders for rule rows. CriticalValue and WarningValue belong only to the result
        /// of the initial-values procedure.
        /// </summary>
        private static class PerformanceStateRuleConfigColumns
        {
            static DatabaseColumnBinder RuleCounterId = new DatabaseColumnBinder("counter_state_rule_id");
            static DatabaseColumnBinder CriticalThreshold = new DatabaseColumnBinder("critical_threshold");
            static DatabaseColumnBinder WarningThreshold = new DatabaseColumnBinder("warning_threshold");
            static DatabaseColumnBinder TimeWindow = new DatabaseColumnBinder("time_window");
            static DatabaseColumnBinder RuleType = new DatabaseColumnBinder("rule_type");
            static DatabaseColumnBinder Name = new DatabaseColumnBinder("rule_name");
            static DatabaseColumnBinder Disabled = new DatabaseColumnBinder("disabled");
            static DatabaseColumnBinder Unit = new DatabaseColumnBinder("unit");
            static DatabaseColumnBinder Direction = new DatabaseColumnBinder("direction");
            static DatabaseColumnBinder CategoryName = new DatabaseColumnBinder("category_name");
            static DatabaseColumnBinder CounterName = new DatabaseColumnBinder("counter_name");
            static DatabaseColumnBinder CriticalValue = new DatabaseColumnBinder("CriticalValue");
            static DatabaseColumnBinder WarningValue = new DatabaseColumnBinder("WarningValue");

            /// <summary>
            /// The rule id is read through GetGuid2 and stored as a string. Unit falls back to 100,
            /// and the category and counter names fall back to empty strings. The other columns
            /// have no fallback value.
            /// </summary>
            internal static PerformanceStateRuleConfig Bind(DatabaseDataReader reader)
            {
                return new PerformanceStateRuleConfig
                {
                    CounterRuleId = RuleCounterId.GetGuid2(reader).ToString(),
                    CriticalThreshold = CriticalThreshold.GetDouble(reader),
                    WarningThreshold = WarningThreshold.GetDouble(reader),
                    TimeWindow = TimeWindow.GetInt32(reader),
                    RuleName = Name.GetString(reader),
                    RuleType = RuleType.GetInt32(reader),
                    Disabled = Disabled.GetBoolean(reader),
                    Direction = Direction.GetBoolean(reader),
                    Unit = Unit.GetInt64(reader, true, 100),
                    CategoryName = CategoryName.GetString(reader,true, string.Empty),
                    CounterName = CounterName.GetString(reader,true, string.Empty),
                };
            }

            /// <summary>
            /// Reads only the two default threshold columns from the current row.
            /// GetPerformanceCounterDefaultValues calls it once per row.
            /// </summary>
            internal static void BindInitValues(DatabaseDataReader reader, out double criticalValue, out double warningValue)
            {
                criticalValue = CriticalValue.GetDouble(reader);
                warningValue = WarningValue.GetDouble(reader);
            }
        }
    }
}
