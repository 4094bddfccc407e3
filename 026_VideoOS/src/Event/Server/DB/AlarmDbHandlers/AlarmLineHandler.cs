/*
 * Reads alarm lines from SQL Server through three stored procedures and turns each result row into
 * an AlarmLine via AlarmHandlerHelper. Every read opens its own connection from
 * DBConnectionManager and checks that it is usable. It then binds the filter, the caller's sids
 * and role ids and any paging values as parameters, and collects rows until the reader ends.
 * Failures become an AlarmServiceFaultException whose fault type shows where they arose:
 * DbConnection for an unusable connection, Read for a row that cannot be converted, and DbRead for
 * anything else thrown while the query runs. The criteria-based read first flattens its criteria
 * into one condition string with GetSearchCriteriaLine.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using VideoOS.Event.Server.DB.AlarmDbHandlers.AlarmSearchCriteriaConditionFactories;
using VideoOS.EventServer.DB.Utils;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Event.Server.WebService.Alarm;
using VideoOS.EventServer.Utils;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    /// <summary>
    /// Languages used in the stored procedures and scalar functions: T-SQL
    /// Used database: SQL Server
    /// </summary>
    public static class AlarmLineHandler
    {
        /// <summary>
        /// Get a list of AlarmLine that matches the filter
        /// </summary>
        public static AlarmLine[] Read(AlarmFilter filter, string[] sids, Guid[] roleIds, int count, int from)
        {
            // All three arguments are required, and they are checked before any connection is
            // opened, so a null argument never reaches the database.
            if (filter == null) throw new ArgumentNullException("filter");
            if (sids == null) throw new ArgumentNullException("sids");
            if (roleIds == null) throw new ArgumentNullException("roleIds");

            List<AlarmLine> ret = new List<AlarmLine>();
            using (SqlConnection connection = DBConnectionManager.OpenConnection())
            {
                // The connection from OpenConnection is only used while it is neither Broken nor
                // Closed; otherwise the call fails with a DbConnection fault instead of running
                // the query.
                if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                {
                    using (SqlCommand command = new SqlCommand("[Central].[GetAlarmsByFilter]", connection))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        // CommandTimeout is in seconds, so the query may run for up to three
                        // minutes before SqlClient aborts it, and the timeout then ends as a
                        // DbRead fault in the catch below.
                        command.CommandTimeout = 180;
                        var parameters = new[]
                        {
                            new SqlParameter("@filter", SqlDbType.NVarChar, -1),
                            new SqlParameter("@sids", SqlDbType.Xml),
                            new SqlParameter("@roleIds", SqlDbType.Xml),
                            new SqlParameter("@order", SqlDbType.VarChar, -1),
                            new SqlParameter("@count", SqlDbType.VarChar, 110),
                            new SqlParameter("@from", SqlDbType.VarChar, 110)
                        };
                        // The filter object supplies both the condition text and the ordering
                        // text, while the sids and role ids are sent as XML documents built by
                        // SidsToXml and IdsToXml.
                        parameters[0].Value = filter.ConvertFilter();
                        parameters[1].Value = sids.SidsToXml();
                        parameters[2].Value = roleIds.IdsToXml();
                        parameters[3].Value = filter.ConvertOrder();
                        // Count and offset are sent as invariant-culture strings in varchar
                        // parameters, so the text does not depend on the current culture; for
                        // example count 50 and from 100 become "50" and "100".
                        parameters[4].Value = count.ToString(CultureInfo.InvariantCulture);
                        parameters[5].Value = from.ToString(CultureInfo.InvariantCulture);
                        command.Parameters.AddRange(parameters);

                        try
                        {
                            using (var sqlDataReader = command.ExecuteReader())
                            {
                                while (sqlDataReader.Read())
                                {
                                    try
                                    {
                                        // A conversion failure on any single row aborts the whole
                                        // read with a Read fault, and the rows collected so far
                                        // are discarded.
                                        var alarmLine = AlarmHandlerHelper.ReadAlarmLine(sqlDataReader);
                                        ret.Add(alarmLine);
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error("AlarmLineHandler", "Reading alarm line from database failed. Exception: " + ex.Message);
                                        throw new AlarmServiceFaultException("Reading alarm line failed", AlarmFaultType.Read);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // The Read fault thrown from the row loop is rethrown unchanged here;
                            // without this check it would be logged a second time and replaced by
                            // a DbRead fault.
                            if (ex is AlarmServiceFaultException)
                            {
                                throw;
                            }
                            Log.Error("AlarmLineHandler", "Reading alarm line from database failed. Exception: " + ex.Message);
                            throw new AlarmServiceFaultException("Reading alarm line failed", AlarmFaultType.DbRead);
                        }
                    }
                }
                else
                {
                    throw new AlarmServiceFaultException("Database connection fault", AlarmFaultType.DbConnection);
                }
            }
            // A query that returns no rows yields an empty array, not null.
            return ret.ToArray();
        }

        /// <summary>
        /// Get a list of AlarmLine that are updated/modified after a given date/time
        /// </summary>
        public static AlarmLine[] ReadUpdate(DateTime from, int[] excludeIds)
        {
            List<AlarmLine> ret = new List<AlarmLine>();
            // The excluded ids are passed as one XML document: for example {3, 7} becomes
            // <Ids><Id>3</Id><Id>7</Id></Ids>, and an empty array gives <Ids></Ids>.
            string idsXml = "<Ids>";
            foreach (int id in excludeIds)
            {
                idsXml = idsXml + "<Id>" + id.ToString(CultureInfo.InvariantCulture) + "</Id>";
            }
            idsXml += "</Ids>";
            using (SqlConnection connection = DBConnectionManager.OpenConnection())
            {
                if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                {
                    // Apart from its parameters and log messages, this follows the same connection
                    // check, row loop and fault mapping as the filter-based Read.
                    SqlCommand command = new SqlCommand("[Central].[GetAlarmsModified]", connection);
                    command.CommandType = CommandType.StoredProcedure;
                    command.CommandTimeout = 180;
                    var parameters = new[]
                    {
                        new SqlParameter("@from", SqlDbType.DateTime),
                        new SqlParameter("@ids", SqlDbType.Xml),
                    };
                    // The value is bound as SqlDbType.DateTime, which has a narrower range and
                    // coarser precision than .NET DateTime.
                    parameters[0].Value = from;
                    parameters[1].Value = idsXml;
                    command.Parameters.AddRange(parameters);

                    try
                    {
                        using (var sqlDataReader = command.ExecuteReader())
                        {
                            while (sqlDataReader.Read())
                            {
                                try
                                {
                                    var alarmLine = AlarmHandlerHelper.ReadAlarmLine(sqlDataReader);
                                    ret.Add(alarmLine);
                                }
                                catch (Exception ex)
                                {
                                    Log.Error("AlarmLineHandler", "Reading alarm line updates from database failed. Exception: " + ex.Message);
                                    throw new AlarmServiceFaultException("Reading alarm line updates failed", AlarmFaultType.Read);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (ex is AlarmServiceFaultException)
                        {
                            throw;
                        }
                        Log.Error("AlarmLineHandler", "Reading alarm line updates from database failed. Exception: " + ex.Message);
                        throw new AlarmServiceFaultException("Reading alarm line updates failed", AlarmFaultType.DbRead);
                    }
                }
                else
                {
                    throw new AlarmServiceFaultException("Database connection fault", AlarmFaultType.DbConnection);
                }
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Get a list of (real) alarm line that matches the filter
        /// </summary>
        public static AlarmLine[] Read(AlarmSearchCriteria[] filter, string[] sids, Guid[] roleIds, int count)
        {
            if (filter == null) throw new ArgumentNullException("filter");
            if (sids == null) throw new ArgumentNullException("sids");
            if (roleIds == null) throw new ArgumentNullException("roleIds");

            // The criteria are flattened before a connection is opened, so an error from the
            // condition factory surfaces without touching the database.
            var searchCriteriaLine = GetSearchCriteriaLine(filter);

            List<AlarmLine> ret = new List<AlarmLine>();
            using (SqlConnection connection = DBConnectionManager.OpenConnection())
            {
                if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                {
                    using (SqlCommand command = new SqlCommand("[Central].[GetAlarmsByFilterWithRelatedHardware]", connection))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.CommandTimeout = 180;
                        var parameters = new[]
                        {
                            new SqlParameter("@filter", SqlDbType.NVarChar, -1),
                            new SqlParameter("@sids", SqlDbType.Xml),
                            new SqlParameter("@roleIds", SqlDbType.Xml),
                            new SqlParameter("@order", SqlDbType.VarChar, -1),
                            new SqlParameter("@count", SqlDbType.VarChar, 110),
                        };
                        parameters[0].Value = searchCriteriaLine;
                        parameters[1].Value = sids.SidsToXml();
                        parameters[2].Value = roleIds.IdsToXml();
                        // Unlike the other Read, the ordering is fixed to newest Timestamp first,
                        // and this procedure takes no offset parameter.
                        parameters[3].Value = "ORDER BY [Timestamp]  DESC";
                        parameters[4].Value = count.ToString(CultureInfo.InvariantCulture);
                        command.Parameters.AddRange(parameters);

                        try
                        {
                            using (var sqlDataReader = command.ExecuteReader())
                            {
                                while (sqlDataReader.Read())
                                {
                                    try 
                                    {
                                        // Rows go through ReadAlarmLineWithRelatedHardware rather
                                        // than ReadAlarmLine, to match this procedure's result.
                                        var alarmLine = AlarmHandlerHelper.ReadAlarmLineWithRelatedHardware(sqlDataReader);
                                        ret.Add(alarmLine);
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error("AlarmLineHandler", "Reading alarm line from database failed. Exception: " + ex.Message);
                                        throw new AlarmServiceFaultException("Reading alarm line failed", AlarmFaultType.Read);
                                    }
                                }
                            }
                        }
                        catch (AlarmServiceFaultException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            Log.Error("AlarmLineHandler", "Reading alarm line from database failed. Exception: " + ex.Message);
                            throw new AlarmServiceFaultException("Reading alarm line failed", AlarmFaultType.DbRead);
                        }
                    }
                }
                else
                {
                    throw new AlarmServiceFaultException("Database connection fault", AlarmFaultType.DbConnection);
                }
            }
            // Lines that AlarmLineComparer considers equal are collapsed into one before
            // returning, so the array can be shorter than the number of rows read.
            return ret.Distinct(new AlarmLineComparer()).ToArray();
        }

        private static string GetSearchCriteriaLine(AlarmSearchCriteria[] filter)
        {
            var conditionLines = new List<string>();

            var factory = new AlarmSearchCriteriaConditionFactory();

            // A criterion is skipped when any of its values is null or prints as an empty string;
            // a criterion with no values at all passes All and is kept.
            var nonEmptySearchCriterias = filter
                .Where(f => f.Values.All(v => v != null && !string.IsNullOrEmpty(v.ToString())));

            foreach (var searchCriteria in nonEmptySearchCriterias)
            {
                var conditionLine = factory.GetCondition(searchCriteria);
                conditionLines.Add(conditionLine);
            }

            // Empty conditions returned by the factory are dropped as well: for example "A", ""
            // and "B" give "A AND B", and with nothing left the result is an empty string.
            var result = string.Join(" AND ", conditionLines.Where(x => !string.IsNullOrEmpty(x)));
            return result;
        }
    }
}
