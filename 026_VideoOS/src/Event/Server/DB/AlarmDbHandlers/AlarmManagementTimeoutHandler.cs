/*
 * Reads and updates the management-timeout state of alarms through two stored procedures.
 * GetManageTimeoutAlarms asks for alarms of one alarm definition and rule type against a timeout
 * value and returns each as a pair of local alarm id and object id string, and
 * SetManagementTimeoutHandled marks a single alarm by its local id. Unlike the access control
 * reads, every failure here is logged and thrown as AlarmServiceFaultException, with a fault type
 * that separates connection problems from row-read and execution problems.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using VideoOS.EventServer.Utils;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    public class AlarmManagementTimeoutHandler
    {
        public List<Tuple<int, string>> GetManageTimeoutAlarms(string alarmDefinitionId, int timeout, string ruleType)
        {
            // Filled row by row and returned only after the reader finishes; a failing row aborts
            // the whole call, so a caller never receives a partial list.
            var timeoutAlarms = new List<Tuple<int, string>>();
            using (SqlConnection con = DBConnectionManager.OpenConnection())
            {
                if (con.State != ConnectionState.Broken && con.State != ConnectionState.Closed)
                {
                    SqlCommand cmd = new SqlCommand("[Central].[GetManageTimeoutAlarms]", con);
                    cmd.CommandType = CommandType.StoredProcedure;

                    // Both string parameters have an explicit size of 40, so SqlClient cuts longer
                    // input values to 40 characters.
                    SqlParameter[] inputParams = new SqlParameter[] 
					{
						new SqlParameter("AlarmDefId", SqlDbType.NVarChar, 40),
						new SqlParameter("Timeout", SqlDbType.Int),
                        new SqlParameter("RuleType", SqlDbType.NVarChar, 40)
					};

                    inputParams[0].Value = alarmDefinitionId;
                    inputParams[1].Value = timeout;
                    inputParams[2].Value = ruleType;

                    cmd.Parameters.AddRange(inputParams);

                    try
                    {
                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // A row with a NULL or wrongly typed Alarm_T001_ID or ObjectId
                                // fails here; it is not skipped but stops the read with an
                                // AlarmServiceFaultException of type Read.
                                try
                                {
                                    int localId = reader.GetInt32(reader.GetOrdinal("Alarm_T001_ID"));
                                    string objectId = reader.GetString(reader.GetOrdinal("ObjectId"));

                                    timeoutAlarms.Add(new Tuple<int, string>(localId, objectId));
                                }
                                catch (Exception ex)
                                {
                                    Log.Error("AlarmManagementTimeoutHandler", "Reading alarms with manage timeouts from database failed. Exception: " + ex.Message);
                                    throw new AlarmServiceFaultException("Reading manage timeouts", AlarmFaultType.Read);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The Read fault from the row loop is rethrown as is, so it is not
                        // replaced by the more general DbWrite fault below.
                        if (ex is AlarmServiceFaultException)
                        {
                            throw;
                        }
                        Log.Error("AlarmManagementTimeoutHandler", "Failed to get alarms with manage timeouts from database. Exception: " + ex.Message);
                        throw new AlarmServiceFaultException("Failed to get alarms with manage timeouts from database.", AlarmFaultType.DbWrite);
                    }

                    return timeoutAlarms;
                }
                else
                {
                    // A Broken or Closed connection is reported as a DbConnection fault instead of
                    // an empty list.
                    throw new AlarmServiceFaultException("Database Connection fault", AlarmFaultType.DbConnection);
                }
            }
        }

        /// <summary>
        /// Static, unlike GetManageTimeoutAlarms, so it needs no instance; it writes through its
        /// own connection.
        /// </summary>
        public static void SetManagementTimeoutHandled(int alarmId)
        {
            using (SqlConnection con = DBConnectionManager.OpenConnection())
            {
                if (con.State != ConnectionState.Broken && con.State != ConnectionState.Closed)
                {
                    SqlCommand cmd = new SqlCommand("Central.SetManagementTimeoutHandled", con);
                    cmd.CommandType = CommandType.StoredProcedure;

                    SqlParameter[] inputParams = new SqlParameter[]
					{
						new SqlParameter("AlarmId", SqlDbType.Int)
					};

                    inputParams[0].Value = alarmId;

                    cmd.Parameters.AddRange(inputParams);

                    try
                    {
                        // Any execution error, including one raised by the procedure, is logged
                        // and becomes a DbWrite fault.
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        Log.Error("AlarmManagementTimeoutHandler", "Setting alarm to managed failed. Exception: " + ex.Message);
                        throw new AlarmServiceFaultException("Failed to set alarm to managed in database.", AlarmFaultType.DbWrite);
                    }
                }
                else
                {
                    throw new AlarmServiceFaultException("Database Connection fault", AlarmFaultType.DbConnection);
                }
            }
        }
    }
}
