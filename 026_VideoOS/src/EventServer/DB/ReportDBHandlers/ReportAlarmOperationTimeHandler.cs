/*
 * Builds a histogram of alarm operation time from a stored procedure, one bucket per sample
 * interval. The report type picks the @state value, and each row's Seconds value is divided by the
 * sample rate to choose a bucket that receives the row's Count. The whole query runs inside a
 * retryable connection callback. Any database error is logged and rethrown as an alarm service
 * DB-read fault.
 */
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.Utilities.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Inf = VideoOS.EventServer.Common.Infrastructure.Repository.DBConnectionManager;

namespace VideoOS.EventServer.DB.ReportDBHandlers
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    public static class ReportAlarmOperationTimeHandler
    {
        
        /// <summary>
        /// Returns null for report types other than "In progress" and "Closed"; sampleRateInSeconds
        /// must be nonzero whenever rows come back, because it is used as a divisor.
        /// </summary>
        public static int[] Report(string type, DateTime from, DateTime to, string vmsSid, bool isAdmin, IEnumerable<string> acUserSids, int sampleRateInSeconds, int sampleCount)
        {
            string sproc;
            try
            {
                return Inf.SqlConnectionManager.ExecuteRetryable(connection =>
                {
                    // One slot more than sampleCount is allocated, but rows only ever fill indices
                    // below sampleCount, so the last slot stays zero.
                    int[] usages = new int[sampleCount + 1];
                   
                    sproc = "[Central].[ReportAlarmOperationTime]";
                    using (var c = connection.CreateCommand(sproc))
                    {
                        c.CommandType = CommandType.StoredProcedure;
                        c.CommandTimeout = 180;
                        // The order of these parameters matters: @state and @isAdmin are filled
                        // later by position, at indices 5 and 6.
                        c.AddParameters(new DatabaseParameter("@vmsSid", SqlDbType.NVarChar, 128) { Value = vmsSid },
                             new DatabaseParameter("@acUserSids", SqlDbType.Xml) { Value = ToXmlConverters.SidsToXml(acUserSids) },
                            new DatabaseParameter("@timefrom", SqlDbType.DateTime) { Value = from },
                            new DatabaseParameter("@timeto", SqlDbType.DateTime) { Value = to },
                            new DatabaseParameter("@interval", SqlDbType.Int) { Value = sampleRateInSeconds },
                            new DatabaseParameter("@state", SqlDbType.Int),
                            new DatabaseParameter("@isAdmin", SqlDbType.Bit)
                            );

                        switch (type)
                        {
                            case "In progress":
                                // "In progress" sends state 4 and "Closed" sends state 11 to the
                                // procedure.
                                c.Parameters.ElementAt(5).Value = 4;
                                break;
                            case "Closed":
                                c.Parameters.ElementAt(5).Value = 11;
                                break;
                            default:
                                // The unknown type returns null from inside the using block,
                                // before the reader runs.
                                return null;
                        }

                        c.Parameters.ElementAt(6).Value = isAdmin;
                        
                        using (var r = c.ExecuteReader())
                        {
                            while (r.Read())
                            {
                                int count = 0;
                                // -1 marks a null Seconds column, so the row fails the seconds >=
                                // 0 check and is skipped.
                                int seconds = -1;
                                if (!r.IsDBNull(r.GetOrdinal("Count")))
                                {
                                    count = r.GetInt32(r.GetOrdinal("Count"));
                                }

                                if (!r.IsDBNull(r.GetOrdinal("Seconds")))
                                {
                                    seconds = r.GetInt32(r.GetOrdinal("Seconds"));
                                }

                                // Rows with a zero or null Count are ignored, so their buckets
                                // stay 0.
                                if (seconds >= 0 && count > 0)
                                {
                                    // Integer division picks the bucket: for example, Seconds 150
                                    // with a 60-second rate gives index 2.
                                    int index = seconds / sampleRateInSeconds;
                                    if (index >= 0 && index < sampleCount)
                                    {
                                        // The value is assigned, not added, so a later row that
                                        // lands in the same bucket replaces an earlier one.
                                        usages[index] = count;
                                    }
                                }
                            }
                        }
                    }
                    return usages;
                });
            }
            catch (Exception e)
            {
                Log.Error(nameof(ReportAlarmPropertyHandler), "Reading alarm property report from database failed. " + "Exception: " + e.Message);
                // Only the exception message is logged; callers see a fault of type DbRead rather
                // than the original exception.
                throw new AlarmServiceFaultException("Reading alarm property report failed", AlarmFaultType.DbRead);
            }
        }
    }
}
