/*
 * Moves queued audit log entries out of a local queue table in batches. PopQueueAndSendToLogSvc
 * reads up to the configured number of rows, oldest first, passes each one to
 * LogDataAccessor.CreateLogEntry and then deletes that row by its pkid. ReadLogAuditColumns turns
 * each result row into a PoppedLogEntryAudit, mapping stored text to enum values with fallbacks.
 * PoppedLogEntryAudit keeps the row's pkid so the delete can find the row. Database work uses the
 * inherited helpers in the order prepare batch, add statement, bind, execute. Only the audit log
 * type does any work.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VideoOS.Utilities.Database;
using VideoOS.Common.Integration;
using VideoOS.Server.Libraries.LogServer.DataAccess;
using System.Globalization;

namespace VideoOS.Server
{
    internal sealed class LogDataQueueManager: VmoResourceComponent
    {
        /// <summary>
        /// Number of log entries read from the queue in one batch.
        /// </summary>
        private readonly int _numberOfLogsToRead;

        /// <summary>
        /// The batch size is stored as given and is used twice: as the TOP row limit of the read,
        /// and as the full-batch test in PopQueueAndSendToLogSvc.
        /// </summary>
        internal LogDataQueueManager(int numberOfLogsToRead)
        {
            _numberOfLogsToRead = numberOfLogsToRead;
        }

        /// <summary>
        /// Reading does not remove anything: rows stay in the queue until DeleteLogEntryFromDB
        /// removes them one at a time after they have been sent.
        /// </summary>
        private List<PoppedLogEntryAudit> GetLogEntriesAuditFromQueue(int numberOfLogsToRead)
        {
            return Connection.ExecuteRetryable(() =>
            {
                // The list is created inside the lambda, so any repeated invocation of it starts
                // from an empty list instead of appending to rows read earlier.
                List<PoppedLogEntryAudit> logEntries = new List<PoppedLogEntryAudit>();
                PrepareSqlBatch();

                // Ordering by TimeStampUTC ascending makes each batch the oldest waiting entries.
                // With a batch size of 100 and 250 queued rows, the first call reads the 100
                // oldest.
                AddStatement("SELECT TOP (@NumberOfRows) [pkid], [TimeStamp], [TimeStampUTC], [LogID], [LogLevel], [AccessGranted], [AuditType], [User], [UserLocation], [ResourceType], [ResourceName], [ResourceLocation], [ResourceID], [Argument0], [Argument1], [Argument2], [Argument3], [Argument4], [Argument5], [Argument6] FROM [LogAuditVMOQueue] ORDER BY TimeStampUTC ASC");
                BindInt("@NumberOfRows", numberOfLogsToRead);

                // Every row is bound into a PoppedLogEntryAudit, and the list is returned only
                // after the reader has no more rows.
                DatabaseDataReader reader = ExecuteReader();
                while(reader.Read())
                {
                    logEntries.Add(ReadLogAuditColumns.Bind(reader));
                }

                return logEntries;
            });
        }

        
        /// <summary>
        /// Return table name according to log type.
        /// </summary>
        /// <returns>Table name.</returns>
        internal static string GetTableName(LogType logType)
        {
            // Only the audit log has a queue table here, so system and rule log types throw just
            // as unknown values do.
            switch (logType)
            {
                case LogType.AuditLog:
                    return "[LogAuditVMOQueue]";                
                default:
                    throw new ArgumentOutOfRangeException("logType");
            }
        }

        /// <summary>
        /// Delete one log from log client DB.
        /// </summary>
        /// <param name="logType">Type of log: Audit, System or Rule.</param>
        /// <param name="pkid">The pkid which should delete.</param>
        private bool DeleteLogEntryFromDB(LogType logType, long pkid)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareSqlBatch();
                // The pkid is formatted with the invariant culture so it appears as plain digits
                // in the statement whatever the regional settings are.
                AddStatement("delete from " + LogDataQueueManager.GetTableName(logType) + " where pkid = " + pkid.ToString(NumberFormatInfo.InvariantInfo));
                // Success means exactly one row was removed. Any other count returns false,
                // including zero when the row is already gone.
                int deletes = Convert.ToInt32(ExecuteNonQuery(), NumberFormatInfo.InvariantInfo);
                if (deletes == 1)
                    return true;

                return false;
            });
        }

        #region Public methods
        /// <summary>
        /// Pops a batch of log entries from log client DB and sends them to log server.
        /// If success to send log to log server, the log will be deleted from log client DB.
        /// Returns true when a full batch was read, so more entries may remain.
        /// </summary>
        /// <param name="logType">Type of log: Audit, System or Rule.</param>
        internal bool PopQueueAndSendToLogSvc(LogType logType)
        {
            switch (logType)
            {
                case LogType.AuditLog:
                    List<PoppedLogEntryAudit> logEntries = GetLogEntriesAuditFromQueue(_numberOfLogsToRead);
                    foreach(var logEntry in logEntries)
                    {
                        // Each entry is sent before its row is deleted. If CreateLogEntry throws,
                        // that entry and the ones after it stay in the queue for a later call,
                        // while earlier entries are already deleted.
                        LogDataAccessor.CreateLogEntry(logEntry);
                        DeleteLogEntryFromDB(logType, logEntry.PKID);
                    }

                    // A full batch means more rows may be waiting. With a batch size of 100,
                    // reading 100 rows returns true so the caller can call again, while reading 37
                    // returns false.
                    return logEntries.Count == _numberOfLogsToRead;
                // System and rule logs report nothing left to send, and the database is not
                // touched.
                case LogType.SystemLog:
                case LogType.RuleLog:
                    return false;
                default:
                    throw new ArgumentOutOfRangeException("logType");
            }
        }
        #endregion

        #region Internal classes
        /// <summary>
        /// Set DB column with mapping as define in LogStorage.
        /// </summary>
        internal static class ReadLogAuditColumns
        {
            /// <summary>
            /// Each binder holds one column name from the SELECT in GetLogEntriesAuditFromQueue,
            /// and Bind uses them to read the reader's current row.
            /// </summary>
            static DatabaseColumnBinder PKID = new DatabaseColumnBinder("pkid");
            static DatabaseColumnBinder TimeStampUTC = new DatabaseColumnBinder("TimeStampUTC");
            static DatabaseColumnBinder TimeStamp = new DatabaseColumnBinder("TimeStamp");
            static DatabaseColumnBinder LogId = new DatabaseColumnBinder("LogID");
            static DatabaseColumnBinder LogLevel = new DatabaseColumnBinder("LogLevel");
            static DatabaseColumnBinder AccessGranted = new DatabaseColumnBinder("AccessGranted");
            static DatabaseColumnBinder AuditType = new DatabaseColumnBinder("AuditType");
            static DatabaseColumnBinder User = new DatabaseColumnBinder("User");
            static DatabaseColumnBinder UserLocation = new DatabaseColumnBinder("UserLocation");
            static DatabaseColumnBinder ResourceType = new DatabaseColumnBinder("ResourceType");
            static DatabaseColumnBinder ResourceName = new DatabaseColumnBinder("ResourceName");
            static DatabaseColumnBinder ResourceLocation = new DatabaseColumnBinder("ResourceLocation");
            static DatabaseColumnBinder ResourceID = new DatabaseColumnBinder("ResourceID");
            static DatabaseColumnBinder Argument0 = new DatabaseColumnBinder("Argument0");
            static DatabaseColumnBinder Argument1 = new DatabaseColumnBinder("Argument1");
            static DatabaseColumnBinder Argument2 = new DatabaseColumnBinder("Argument2");
            static DatabaseColumnBinder Argument3 = new DatabaseColumnBinder("Argument3");
            static DatabaseColumnBinder Argument4 = new DatabaseColumnBinder("Argument4");
            static DatabaseColumnBinder Argument5 = new DatabaseColumnBinder("Argument5");
            static DatabaseColumnBinder Argument6 = new DatabaseColumnBinder("Argument6");
            
            internal static PoppedLogEntryAudit Bind(DatabaseDataReader reader)
            {
                // This block reads the values the PoppedLogEntryAudit constructor needs.
                // Timestamps, level and the seven arguments are set afterwards through the object
                // initializer.
                int logId = LogId.GetInt32(reader);
                long pkid = PKID.GetInt64(reader);
                AccessGranted accessGranted = GetAccessGranted(AccessGranted.GetString(reader, false));
                AuditType auditType = GetAuditType(AuditType.GetString(reader, false));
                string user = User.GetString(reader, false);
                string userLocation = UserLocation.GetString(reader, false);
                ResourceType resourceType = GetResourceType(ResourceType.GetString(reader, false));
                string resourceName = ResourceName.GetString(reader, false);
                string resourceLocation = ResourceLocation.GetString(reader, false);
                string resourceId = ResourceID.GetString(reader, false);
               
                // userLocation goes into the constructor's location parameter and user into
                // userCredentials. resourceId has surrounding whitespace trimmed first.
                PoppedLogEntryAudit logEntry =
                    new PoppedLogEntryAudit((LogEntryId)logId, userLocation, user, resourceType, resourceName,
                        resourceLocation, resourceId.Trim(), auditType, accessGranted, pkid)
                    {
                        TimeStampLocal = TimeStamp.GetDateTime(reader),
                        TimeStampUtc = TimeStampUTC.GetDateTime(reader),
                        LogLevel = GetLogLevel(LogLevel.GetString(reader, false)),
                        Arguments = new[]
                        {
                            Argument0.GetString(reader, true), Argument1.GetString(reader, true), Argument2.GetString(reader, true), 
                            Argument3.GetString(reader, true), Argument4.GetString(reader, true), Argument5.GetString(reader, true),
                            Argument6.GetString(reader, true)
                        }
                    };
                

                return logEntry;
            }

            /// <summary>
            /// The name check runs before Enum.Parse, so text matching no member name maps to
            /// Default instead of making Enum.Parse throw. Null or empty text also falls back. A
            /// numeric string such as "2", which Enum.Parse would accept, is not converted either.
            /// Matching ignores case, so text that differs from a member name only in letter case
            /// parses to that member.
            /// </summary>
            private static AccessGranted GetAccessGranted(string accessGranted)
            {
                if (Enum.GetNames(typeof(AccessGranted)).Contains(accessGranted, StringComparer.OrdinalIgnoreCase))
                    return (AccessGranted)Enum.Parse(typeof(AccessGranted), accessGranted, true);
                return VideoOS.Common.Integration.AccessGranted.Default;
            }

            /// <summary>
            /// Uses the same rule as GetAccessGranted, with AuditType.Unknown as the fallback.
            /// </summary>
            private static AuditType GetAuditType(string auditType)
            {
                if (Enum.GetNames(typeof(AuditType)).Contains(auditType, StringComparer.OrdinalIgnoreCase))
                    return (AuditType)Enum.Parse(typeof(AuditType), auditType, true);
                return VideoOS.Common.Integration.AuditType.Unknown;
            }

            /// <summary>
            /// Uses the same rule as GetAccessGranted, with ResourceType.Unknown as the fallback.
            /// </summary>
            private static ResourceType GetResourceType(string resourceType)
            {
                if (Enum.GetNames(typeof(ResourceType)).Contains(resourceType, StringComparer.OrdinalIgnoreCase))
                    return (ResourceType)Enum.Parse(typeof(ResourceType), resourceType, true);
                return VideoOS.Common.Integration.ResourceType.Unknown;
            }

            /// <summary>
            /// Uses the same rule as GetAccessGranted, with LogLevel.Undefined as the fallback.
            /// </summary>
            private static LogLevel GetLogLevel(string logLevel)
            {
                if (Enum.GetNames(typeof(LogLevel)).Contains(logLevel, StringComparer.OrdinalIgnoreCase))
                    return (LogLevel)Enum.Parse(typeof(LogLevel), logLevel, true);
                return VideoOS.Common.Integration.LogLevel.Undefined;
            }
        }

        /// <summary>
        /// Inherit from LogEntryAudit- an entry to log which holds an extra member for log client - PKID.
        /// </summary>
        internal class PoppedLogEntryAudit : LogEntryAudit
        {
            /// <summary>
            /// The base entry is given SourceType.Unknown and null in its fourth argument, and
            /// SourceId is set to Guid.Empty. Only the pkid links the entry back to its queue row.
            /// </summary>
            public PoppedLogEntryAudit(LogEntryId logEntryId, string location, string userCredentials, ResourceType resourceType, 
                string resourceName, string resourceLocation, string resourceId, AuditType auditType, AccessGranted accessGranted, long pkid) : 
                base(logEntryId, location, SourceType.Unknown, null, userCredentials, resourceType, resourceName, resourceLocation, resourceId, auditType, accessGranted)
            {
                PKID = pkid;
                SourceId = Guid.Empty;
            }

            /// <summary>
            /// PopQueueAndSendToLogSvc reads this to delete the queue row once the entry has been
            /// passed to CreateLogEntry.
            /// </summary>
            public long PKID { get; set; }
        }
        #endregion
    }
}
