/*
 * Runs three alarm clean-up stored procedures in the Central schema, each on a connection supplied
 * by the shared SQL connection manager. GetToBeDeleted and SetToBeDeleted each return a count read
 * from an Int output parameter. CleanUp returns one updated alarm line per row that the
 * DeleteAlarms procedure yields. The class keeps no state between calls except the logger. Every
 * failure is logged and rethrown as an AlarmServiceFaultException: the two counting calls use the
 * CleanUp fault type and CleanUp uses Database.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.Utilities.Database;

namespace VideoOS.EventServer.Alarms.Infrastructure.Repository
{
    public sealed class AlarmCleanUpHandler : IAlarmCleanUpRepository
    {
        private readonly ILogger _logger;

        public AlarmCleanUpHandler(ILogger logger)
        {
            _logger = logger;
        }
        public int GetToBeDeleted()
        {
            try
            {
                // The output parameter is filled only once the reader is closed, so it is read
                // after the reader's using block; the ExecuteReader call is only there to run the
                // procedure.
                return DBConnectionManager.SqlConnectionManager.ExecuteRetryable<int>(
                                connection =>
                                {
                                    using (var command = connection.CreateCommand("[Central].[GetAlarmsToBeDeleted]"))
                                    {
                                        command.CommandType = CommandType.StoredProcedure;

                                        // The procedure reports its count only through this output
                                        // parameter; nothing is read from the result set.
                                        var itemsParameter = new DatabaseParameter("alarmsToBeDelete", SqlDbType.Int) { Direction = ParameterDirection.Output };
                                        command.AddParameter(itemsParameter);

                                        using (command.ExecuteReader())
                                        {
                                        }
                                        {
                                            // The unboxing cast throws if the procedure leaves the
                                            // output NULL, and that exception ends up as the
                                            // CleanUp fault below.
                                            return (int)itemsParameter.Value;
                                        }
                                    }
                                });
            }
            catch (Exception e)
            {
                _logger.LogError("Failed to get count of alarms to be deleted in database. Exception: " + e.Message);
                // The fault message leaves out e.Message, which reaches only the log.
                throw new AlarmServiceFaultException("Failed to get count of alarms to be deleted in database.", AlarmFaultType.CleanUp);
            }
        }

        public int SetToBeDeleted(DateTime deleteTimeOther, DateTime deleteTimeClosed)
        {
            try
            {
                return DBConnectionManager.SqlConnectionManager.ExecuteRetryable<int>(
                                connection =>
                                {
                                    using (var command = connection.CreateCommand("[Central].[SetAlarmsToBeDeleted]"))
                                    {
                                        command.CommandType = CommandType.StoredProcedure;
                                        // The timeout is raised to 120 seconds for this call
                                        // alone; other commands here use the connection's default.
                                        command.CommandTimeout = 120;

                                        // SqlDbType.DateTime cannot hold dates before
                                        // SqlDateTime.MinValue (1 January 1753), so earlier values
                                        // are clamped up to it; for example, DateTime.MinValue is
                                        // sent as 1753-01-01 00:00:00.
                                        var parameter1 = new DatabaseParameter("deleteTimeOther", SqlDbType.DateTime)
                                        { Value = deleteTimeOther < System.Data.SqlTypes.SqlDateTime.MinValue.Value ? System.Data.SqlTypes.SqlDateTime.MinValue.Value : deleteTimeOther };
                                        var parameter2 = new DatabaseParameter("deleteTimeClosed", SqlDbType.DateTime)
                                        { Value = deleteTimeClosed < System.Data.SqlTypes.SqlDateTime.MinValue.Value ? System.Data.SqlTypes.SqlDateTime.MinValue.Value : deleteTimeClosed };
                                        // Like GetToBeDeleted, the result arrives through an
                                        // output parameter that is read only after the reader has
                                        // been disposed.
                                        var parameter3 = new DatabaseParameter("alarmsToDelete", SqlDbType.Int) { Direction = ParameterDirection.Output };

                                        command.AddParameters(parameter1, parameter2, parameter3);

                                        using (command.ExecuteReader())
                                        {
                                        }
                                        {
                                            // The returned value is whatever count the procedure
                                            // writes; a NULL output makes this cast throw, and the
                                            // exception is reported as a CleanUp fault.
                                            return (int)parameter3.Value;
                                        }
                                    }
                                });
            }
            catch (Exception e)
            {
                _logger.LogError("Failed to set alarms to be deleted in database. Exception: " + e.Message);
                throw new AlarmServiceFaultException("Failed to set alarms to be deleted in database.", AlarmFaultType.CleanUp);
            }
        }

        public IEnumerable<UpdatedAlarmLine> CleanUp()
        {
            try
            {
                return DBConnectionManager.SqlConnectionManager.ExecuteRetryable<List<UpdatedAlarmLine>>(
                    connection =>
                    {
                        // The list starts empty, so when the procedure returns no rows the caller
                        // gets an empty sequence rather than null.
                        List<UpdatedAlarmLine> deletedAlarms = new List<UpdatedAlarmLine>();
                        using (var command = connection.CreateCommand("[Central].[DeleteAlarms]"))
                        {
                            command.CommandType = CommandType.StoredProcedure;

                            using (var dataReader = command.ExecuteReader())
                            {
                                while (dataReader.Read())
                                {
                                    // Each row is wrapped with the true flag, unlike the
                                    // auto-close path, which passes false.
                                    deletedAlarms.Add(new UpdatedAlarmLine(AlarmHandlerHelper.ReadAlarmLine(dataReader), true));
                                }
                            }
                        }
                        return deletedAlarms;
                    });
            }
            catch (Exception e)
            {
                _logger.LogError("Failed to read deleted alarm lines from database. Exception: " + e.Message);
                // The fault type here is Database, unlike the CleanUp type used by the two
                // counting methods.
                throw new AlarmServiceFaultException("Failed to read deleted alarm", AlarmFaultType.Database);
            }
        }
    }
}
