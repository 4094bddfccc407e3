/*
 * Reads and writes rule sources through stored procedures. Each call is a lambda given to
 * Connection.ExecuteRetryable, so preparing, binding and reading all happen inside it. The three
 * RuleSource queries turn each row of the first result set into a RuleSource through the shared
 * RuleSourceColumns.Bind, so the same column mapping and fallback values apply to all of them.
 * QueryCountersStateRuleIds reads only a single id column as strings. Create, update and delete
 * only send parameters and read nothing back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    #region Auto-generated source

    /// <summary>
    /// Database component for querying database for rule sources
    /// </summary>
    internal sealed class RuleSourceComponent : GeminiResourceComponent, IRuleSourceComponent
    {

        #region Implementation of IRuleSourceComponent

        /// <summary>
        /// Returns a list of handled rule configurations.
        /// This is used when generating rule sources.
        /// </summary>
        private string[] _ruleConfigIds = new[]
        {
            ((int) RuleConfigId.WatchedDevicesReceiveRecordings).ToString(System.Globalization.CultureInfo.InvariantCulture),
            ((int) RuleConfigId.WatchedDevicesDontReceiveRecordings).ToString(System.Globalization.CultureInfo.InvariantCulture),
            ((int) RuleConfigId.WatchedDevicesAreManual).ToString(System.Globalization.CultureInfo.InvariantCulture),
            ((int) RuleConfigId.WatchedDevicesAreContinuous).ToString(System.Globalization.CultureInfo.InvariantCulture),
            ((int) RuleConfigId.WatchedDevicesAreActive).ToString(System.Globalization.CultureInfo.InvariantCulture),
            ((int) RuleConfigId.WatchedDevicesArePassive).ToString(System.Globalization.CultureInfo.InvariantCulture),
            ((int) RuleConfigId.PtzMotionMeasurementEvent).ToString(System.Globalization.CultureInfo.InvariantCulture)
        };

        /// <summary>
        /// Queries the database for rule sources by rule source ids
        /// </summary>
        /// <param name="ids">Rule source ids</param>
        /// <param name="generateSources">True - Generates sources for counters (if necessary)</param>
        public List<RuleSource> QueryRuleSourcesByIds(int dataCollectorId, string[] ids, bool generateSources)
        {
            // The procedure is prepared and bound inside the lambda rather than before it, so
            // every run of the lambda starts from a freshly prepared command carrying these
            // parameters.
            return
                this.Connection.ExecuteRetryable(
                    () =>
                    {
                        this.PrepareStoredProcedure("query_rule_sources_by_ids");
                        this.BindIdTable("@Ids", ids);
                        // When generateSources is true, the configuration ids in _ruleConfigIds
                        // are sent as a table of decimal strings formatted with the invariant
                        // culture, so an enum value such as 12 becomes "12" whatever the server
                        // culture. When it is false, null is bound instead of the table.
                        this.BindIdTable("@RuleConfigIds", generateSources ? _ruleConfigIds : null);
                        this.BindInt("@DataCollectorId", dataCollectorId);

                        DatabaseDataReader reader = this.ExecuteReader();

                        // No matching rows give an empty list, never null.
                        List<RuleSource> list = new List<RuleSource>();
                        while (reader.Read())
                        {
                            list.Add(RuleSourceColumns.Bind(reader));
                        }

                        // Only one result set is expected. A second one throws
                        // SecurityDatabaseConfigExtraRowsException and discards the list read so
                        // far, rather than ignoring the extra data.
                        if (reader.NextResult())
                        {
                            throw new SecurityDatabaseConfigExtraRowsException();
                        }

                        return list;
                    });
        }

        /// <summary>
        /// Maps one reader row to a RuleSource. The column names below must match what every
        /// procedure whose rows pass through Bind returns.
        /// </summary>
        private static class RuleSourceColumns
        {
            #region Column Definitions

            private static readonly DatabaseColumnBinder SourceId = new DatabaseColumnBinder("source_id");
            private static readonly DatabaseColumnBinder CounterId = new DatabaseColumnBinder("counter_id");
            private static readonly DatabaseColumnBinder Path = new DatabaseColumnBinder("path");
            private static readonly DatabaseColumnBinder CounterName = new DatabaseColumnBinder("counter_name");
            private static readonly DatabaseColumnBinder CategoryName = new DatabaseColumnBinder("category_name");
            private static readonly DatabaseColumnBinder DataCollectorId = new DatabaseColumnBinder("data_collector_id");
            private static readonly DatabaseColumnBinder CriticalThreshold = new DatabaseColumnBinder("critical_threshold");
            private static readonly DatabaseColumnBinder WarningThreshold = new DatabaseColumnBinder("warning_threshold");
            private static readonly DatabaseColumnBinder TimeWindow = new DatabaseColumnBinder("time_window");
            private static readonly DatabaseColumnBinder CounterRuleId = new DatabaseColumnBinder("counter_state_rule_id");
            private static readonly DatabaseColumnBinder RuleType = new DatabaseColumnBinder("rule_type");
            private static readonly DatabaseColumnBinder Unit = new DatabaseColumnBinder("unit");
            #endregion

            #region Binding Columns

            internal static RuleSource Bind(DatabaseDataReader reader)
            {
                // Bind passes fallback values to the binders: -1 for counter id, both thresholds
                // and time window, 0 for data collector id, empty strings for path and names, and
                // 100 for unit. Guid.NewGuid() is evaluated on every call, so the fallback source
                // id is a different random id for each row. CounterRuleId and RuleType get no
                // fallback. Configurable is always true, and ParentId is not set here.
                return new RuleSource
                {
                    SourceId = SourceId.GetGuid2(reader, true, Guid.NewGuid()).ToString(),
                    CounterId = CounterId.GetInt32(reader, true, -1),
                    CounterPath = Path.GetString(reader, true, string.Empty),
                    DataCollectorId = DataCollectorId.GetInt32(reader, true, 0),
                    CriticalThreshold = CriticalThreshold.GetDouble(reader, true, -1d),
                    WarningThreshold = WarningThreshold.GetDouble(reader, true, -1d),
                    TimeWindow = TimeWindow.GetInt32(reader, true, -1),
                    CounterRuleId = CounterRuleId.GetGuid2(reader).ToString(),
                    RuleType = RuleType.GetInt32(reader),
                    Configurable = true,
                    CategoryName = CategoryName.GetString(reader, true, string.Empty),
                    CounterName = CounterName.GetString(reader, true, string.Empty),
                    Unit = Unit.GetInt64(reader, true, 100L),
                };
            }

            #endregion
        }

        /// <summary>
        /// Queries the query_rule_source_by_id by id.
        /// </summary>
        /// <param name="sourceId">The source id.</param>
        public RuleSource QueryRuleSourceById(string sourceId)
        {
            return
                this.Connection.ExecuteRetryable(
                    () =>
                    {
                        this.PrepareStoredProcedure("query_rule_source_by_id");

                        this.BindUniqueIdentifier("@SourceId", sourceId);

                        DatabaseDataReader reader = this.ExecuteReader();

                        // The return inside the loop hands back the first row at once. So the
                        // extra-result check below runs only when no row was read, and in that
                        // case the method returns null.
                        while (reader.Read())
                        {
                            return RuleSourceColumns.Bind(reader);
                        }

                        if (reader.NextResult())
                        {
                            throw new SecurityDatabaseConfigExtraRowsException();
                        }

                        return null;
                    });
        }

        /// <summary>
        /// Queries the rule source ids.
        /// </summary>
        internal string[] QueryCountersStateRuleIds()
        {
            return
                this.Connection.ExecuteRetryable(
                    () =>
                    {
                        this.PrepareStoredProcedure("query_rule_sources_ids");

                        DatabaseDataReader reader = this.ExecuteReader();

                        List<string> returnList = new List<string>();
                        // This binder is created per call for a column named SourceId, which is
                        // spelled differently from the source_id column read by RuleSourceColumns.
                        DatabaseColumnBinder sourceId = new DatabaseColumnBinder("SourceId");
                        while (reader.Read())
                        {
                            returnList.Add(sourceId.GetString(reader));
                        }
                        // This query reports an extra result set with
                        // DatabaseConfigExtraRowsException, not the
                        // SecurityDatabaseConfigExtraRowsException thrown by the other queries in
                        // this class.
                        if (reader.NextResult())
                        {
                            throw new DatabaseConfigExtraRowsException();
                        }

                        // With no rows, the result is an empty array.
                        return returnList.ToArray();
                    });
        }

        /// <summary>
        /// Queries the database for rule sources by counter rule id
        /// </summary>
        /// <param name="counterRuleId">Counter rule id</param>
        public List<RuleSource> QueryRuleSourcesByCounterId(string counterRuleId)
        {
            return
                this.Connection.ExecuteRetryable(
                    () =>
                    {
                        this.PrepareStoredProcedure("query_rule_sources_by_counter_rule_id");

                        // The counter rule id arrives as a string and is bound as a unique
                        // identifier, the same way CreateRuleSource binds it.
                        this.BindUniqueIdentifier("@CounterRuleId", counterRuleId);

                        DatabaseDataReader reader = this.ExecuteReader();

                        List<RuleSource> list = new List<RuleSource>();
                        while (reader.Read())
                        {
                            // Every row is mapped with the same Bind as QueryRuleSourcesByIds, so
                            // the same fallback values apply.
                            list.Add(RuleSourceColumns.Bind(reader));
                        }

                        if (reader.NextResult())
                        {
                            throw new SecurityDatabaseConfigExtraRowsException();
                        }

                        return list;
                    });
        }

        public void CreateRuleSource(RuleSource newRuleSource)
        {
            this.Connection.ExecuteRetryable(
                () =>
                {
                    this.PrepareStoredProcedure("create_rule_source");
                    // Both ids are strings on RuleSource and are bound as unique identifiers. The
                    // caller must supply SourceId, because the procedure receives it as input and
                    // returns nothing.
                    this.BindUniqueIdentifier("@CounterRuleId", newRuleSource.CounterRuleId);
                    this.BindUniqueIdentifier("@SourceId", newRuleSource.SourceId);
                    this.BindInt("@DataCollectorId", newRuleSource.DataCollectorId);
                    this.BindInt("@CounterId", newRuleSource.CounterId);
                    // ParentId is sent under the name @DeviceId with size 50 and SqlDbType.Text.
                    this.BindString("@DeviceId", newRuleSource.ParentId, 50, true, SqlDbType.Text);
                    // Thresholds are bound as floats. A RuleSource built by Bind carries -1 here
                    // when the row had no threshold value.
                    this.BindFloat("@CriticalThreshold", newRuleSource.CriticalThreshold);
                    this.BindFloat("@WarningThreshold", newRuleSource.WarningThreshold);
                    this.BindInt("@TimeWindow", newRuleSource.TimeWindow);
                    this.ExecuteNonQuery();
                });
        }

        public void UpdateRuleSource(RuleSource newRuleSource)
        {
            this.Connection.ExecuteRetryable(
                () =>
                {
                    // The row is selected by SourceId, and only the two thresholds and the time
                    // window are sent. Counter, data collector and device are left as stored.
                    this.PrepareStoredProcedure("update_rule_source");
                    this.BindUniqueIdentifier("@SourceId", newRuleSource.SourceId);
                    this.BindFloat("@CriticalThreshold", newRuleSource.CriticalThreshold);
                    this.BindFloat("@WarningThreshold", newRuleSource.WarningThreshold);
                    this.BindInt("@TimeWindow", newRuleSource.TimeWindow);
                    this.ExecuteNonQuery();
                });
        }

        public void DeleteRuleSource(string sourceId)
        {
            this.Connection.ExecuteRetryable(
                () =>
                {
                    this.PrepareStoredProcedure("delete_rule_source");

                    // Deletion is keyed by SourceId alone, and no result is read back.
                    this.BindUniqueIdentifier("@SourceId", sourceId);

                    this.ExecuteNonQuery();
                });
        }
        #endregion
    };
    #endregion

}
