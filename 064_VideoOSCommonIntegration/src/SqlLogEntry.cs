using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;
using System.IO;
using System.Xml.XPath;
using VideoOS.Common.Integration.Diagnostics;
using VideoOS.Common.Integration.Exceptions;
using VideoOS.Database.Common.DataAccess;
using VideoOS.Management.Common.DataAccess;


namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Provides a common base class that wraps resource handling and counts exceptions associated with a database connection.
    /// </summary>
    internal abstract class SqlLogResourceComponentBase : SqlResourceComponent
    {
        /// <summary>
        /// Gets whether debug is enabled.
        /// </summary>
        /// <value>Returns <c>true</c> if debug is enabled; otherwise, <c>false</c>.</value>
        protected override bool IsDebugEnabled { get { return Logger.IsDebugEnabled; } }

        /// <summary>
        /// Every log component shares the one "SQLLog" logger, so IsDebugEnabled and all traces
        /// here follow that logger's level.
        /// </summary>
        private static readonly VideoOS.Diagnostics.Logging.ILog Logger = VideoOS.Diagnostics.Logging.LogManager.GetLogger("SQLLog");

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlLogResourceComponentBase"/> class
        /// with the specified <paramref name="connectionStorage"/>, <paramref name="deadlockPause"/>, and <paramref name="deadlockRetries"/>.
        /// </summary>
        /// <param name="connectionStorage">A <see cref="SqlConnectionSecureStorage"/> that represents a mechanism to store and secure connection properties.</param>
        /// <param name="deadlockPause">An <see style="Integer"/> that represents the number of seconds to wait after deadlock detection.</param>
        /// <param name="deadlockRetries">An <see style="Integer"/> that represents the number of database connection retries after deadlock detection.</param>
        protected SqlLogResourceComponentBase(VideoOS.Utilities.Database.ISqlConnectionSecureStorage connectionStorage, int deadlockPause, int deadlockRetries)
            : base(connectionStorage.ReadAndSecureConnectionString(), deadlockPause, deadlockRetries) { }

        /// <summary>
        /// Appends a log entry that the database connection was lost.
        /// </summary>
        protected override void AddLogEntryDatabaseConnectionLost() { Logger.LogDebug("Database connection lost"); }

        /// <summary>
        /// Logs a debug message.
        /// </summary>
        /// <param name="entry">The message to log.</param>
        protected override void LogDebug(string entry)
        {
            Logger.LogDebug(entry);
        }

        /// <summary>
        /// Logs a warning.
        /// </summary>
        /// <param name="entryFormat">The message format to log.</param>
        /// <param name="args">An array of object arguments.</param>
        protected override void LogWarning(string entryFormat, params object[] args)
        {
            Logger.LogWarning(entryFormat, args);
        }

        /// <summary>
        /// Maps an <see style="SqlException" /> error code to a corresponding exception.
        /// </summary>
        /// <param name="ex">The original exception raised from the underlying database connection.</param>
        /// <exception cref="T:System.Exception">Thrown by this method is always <c>SqlException</c>.</exception>
        protected override void MapException(SqlException ex)
        {
            // Rethrows the SqlException unchanged instead of mapping it, so callers see the raw
            // database error number (for example, to recognise duplicates).
            throw ex;
        }

        /// <summary>
        /// Traces a debug message.
        /// </summary>
        /// <param name="entry">The message to trace.</param>
        protected override void Trace(string entry)
        {
            Logger.LogDebug(entry);
        }

        /// <summary>
        /// Traces an exception.
        /// </summary>
        /// <param name="ex">The exception to trace.</param>
        protected override void Trace(Exception ex)
        {
            // A null exception is ignored rather than logged as an empty entry.
            if (ex != null)
                Logger.LogDebug(ex.ToString());
        }
    }

    /// <summary>
    /// Provides methods for modifying automatically changed information in the SQL database Logs.
    /// </summary>
    internal class SqlLogPendingAccessor : SqlLogResourceComponentBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SqlLogPendingAccessor"/> class
        /// with the specified <paramref name="connectionStorage"/>.
        /// </summary>
        /// <param name="connectionStorage">A <see cref="SqlConnectionSecureStorage"/> that represents a mechanism to store and secure connection properties.</param>
        internal SqlLogPendingAccessor(VideoOS.Utilities.Database.ISqlConnectionSecureStorage connectionStorage) : base(connectionStorage, 0, 0) { }

        /// <summary>
        /// Queries the database for log entries based on the provided session identifier.
        /// </summary>
        /// <param name="sessionId">A <see cref="Guid"/> that represents the session identifier in the database that holds log entries in a pending state.</param>
        /// <returns>The pending log entries of the session.</returns>
        public List<PendingLog> QueryPendingLogs(Guid sessionId)
        {
            // Deadlock pause and retries are both zero for this accessor, as passed to the base
            // constructor.
            PrepareSqlBatch();
            // The Guid formats to fixed hex-and-hyphen text, so embedding it in the statement
            // cannot alter the query's shape.
            AddStatement(string.Format(CultureInfo.InvariantCulture,
                "SELECT [log_id], [params] FROM [LogPending] WHERE session_id = '{0}'",
                sessionId.ToString()));
            SqlDataReader reader = ExecuteReader();
            List<PendingLog> result = new List<PendingLog>();

            while (reader.Read())
            {
                result.Add(PendingLogColumns.Bind(reader));
            }

            // The query is a single SELECT, so a second result set is treated as an error rather
            // than read.
            if (reader.NextResult())
                throw new DatabaseConfigExtraRowsException();

            return result;
        }

        /// <summary>
        /// Deletes log entries that are associated with a specified session id.
        /// </summary>
        /// <param name="sessionId">A <see cref="Guid"/> that represents the session identifier in the database that holds log entries in a pending state.</param>
        public void DeletePendingLogs(Guid sessionId)
        {
            // Deletes every pending row for the session, including those never read by
            // QueryPendingLogs.
            PrepareSqlBatch();
            AddStatement(string.Format(CultureInfo.InvariantCulture,
                "DELETE FROM [LogPending] WHERE session_id = '{0}'",
                sessionId.ToString()));
            ExecuteNonQuery();
        }

        internal static class PendingLogColumns
        {
            static SqlColumnBinder LogID = new SqlColumnBinder("log_id");
            static SqlColumnBinder Parameters = new SqlColumnBinder("params");

            static internal PendingLog Bind(SqlDataReader reader)
            {
                // Parameters are stored as XML of the form <params><param>..</param></params>;
                // DTDs are ignored and no resolver is set, so no external entity is fetched while
                // parsing.
                using (StringReader stringReader = new StringReader(Parameters.GetString(reader, false)))
                using (XmlReader xmlReader = XmlReader.Create(stringReader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
                {
                    XPathDocument document = new XPathDocument(xmlReader);
                    XPathNavigator navigator = document.CreateNavigator();

                    string xpath = "/params/param";
                    XPathNodeIterator xpathresult = navigator.Select(xpath);

                    List<string> parameters = new List<string>();
                    // Parameter order follows document order of the param elements; a row with no
                    // param elements yields an empty array.
                    foreach (XPathNavigator node in xpathresult)
                    {
                        parameters.Add(node.Value);
                    }

                    return new PendingLog {
                        LogId = (LogEntryId)LogID.GetInt32(reader),
                        Parameters = parameters.ToArray()
                    };
                }
            }
        }

        internal class PendingLog
        {
            public LogEntryId LogId { get; set; }
            public string[] Parameters { get; set; }
        }
    }

    /// <summary>
    /// Forwards audit entries to the wrapped logger, dropping extended (user access) entries when
    /// the system setting disables them.
    /// </summary>
    internal class SqlDataFilter : SqlLogResourceComponentBase, ILogAuditLogger
    {
        ILogAuditLogger _dataAccessor;
        /// <summary>
        /// Null means the setting has not been read yet; once read it is cached for the life of
        /// this instance, so later changes to the setting are not seen.
        /// </summary>
        bool? _userAccessLogging;

        internal SqlDataFilter(VideoOS.Utilities.Database.ISqlConnectionSecureStorage connectionStorage, ILogAuditLogger dataAccessor)
            : base(connectionStorage, 0, 0) { _dataAccessor = dataAccessor; }

        public void AddAuditLogEntry(LogEntryAudit logEntryAudit)
        {
            if (logEntryAudit == null)
                throw new ArgumentNullException("logEntryAudit");

            if (LogEntryDefinitions.IsExtendedLog((LogEntryId)logEntryAudit.LogId))
            {
                // A failed conversion leaves the cache null, so the setting is queried again on
                // the next extended entry.
                if (_userAccessLogging == null)
                {
                    PrepareSqlBatch();
                    AddStatement("SELECT [Setting] FROM [SystemSettings] WHERE [Name] = 'LogAuditEnableUserAccessLogging'");
                    // A missing row gives null, which Convert.ToBoolean turns into false,
                    // disabling access logging; text other than "True" or "False" throws and the
                    // entry is dropped.
                    string result = (string)ExecuteScalar();
                    try
                    {
                        _userAccessLogging = Convert.ToBoolean(result, CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        return; // if fails, we do not do access logging
                    }
                }

                // if configured to not log these (value false), we discard: otherwise we forward
                if (_userAccessLogging == false)
                    return; // do NOT log this
            }

            // Entries that are not extended are always forwarded, whatever the setting.
            _dataAccessor.AddAuditLogEntry(logEntryAudit);
        }
    }

    /// <summary>
    /// Provides methods for accessing the SQL database Logs.
    /// </summary>
    internal class SqlDataAccessor : SqlLogResourceComponentBase, ILogAuditLogger
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SqlDataAccessor"/> class
        /// with the specified <paramref name="connectionStorage"/>.
        /// </summary>
        /// <param name="connectionStorage">A <see cref="SqlConnectionSecureStorage"/> that represents a mechanism to store and secure connection properties.</param>
        internal SqlDataAccessor(VideoOS.Utilities.Database.ISqlConnectionSecureStorage connectionStorage) : base(connectionStorage, 0, 0) { }

        /// <summary>
        /// Appends an audit log entry to the database.
        /// </summary>
        /// <param name="logEntryAudit">A <see cref="LogEntryAudit"/> that represents the log entry to append.</param>
        /// <exception cref="T:ArgumentNullException">Thrown if <paramref name="logEntryAudit"/> is null as an argument to this method.</exception>
        /// <exception cref="T:System.Exception">Thrown if a database error prevents the commit of the log entry to the database.</exception>
        public void AddAuditLogEntry(LogEntryAudit logEntryAudit)
        {
            if (logEntryAudit == null)
                throw new ArgumentNullException("logEntryAudit");

            try
            {
                // Exactly seven argument slots map to Argument0..Argument6; extra arguments are
                // dropped and missing ones stay null. For example, 3 arguments fill Arg0..Arg2 and
                // Arg3..Arg6 are null.
                string[] args = new string[7];
                for (int i = 0; i < Math.Min(7, logEntryAudit.Arguments.Length); i++)
                {
                    args[i] = logEntryAudit.Arguments[i];
                }

                StringBuilder statement = new StringBuilder("INSERT INTO [LogAuditVMOQueue] ( [TimeStampUTC], [TimeStamp], [LogID], [LogLevel], [AccessGranted], [AuditType], [User], [UserLocation], [ResourceType], [ResourceName], [ResourceLocation], [ResourceID], [Argument0], [Argument1], [Argument2], [Argument3], [Argument4], [Argument5], [Argument6]) ");
                statement.Append(
                    "VALUES (@TimeStampUTC, @TimeStamp, @LogID, @LogLevel, @AccessGranted, @AuditType, @User, @UserLocation, @ResourceType, @ResourceName, @ResourceLocation, @ResourceID, @Arg0, @Arg1, @Arg2, @Arg3, @Arg4, @Arg5, @Arg6) ");

                PrepareSqlBatch();
                AddStatement(statement.ToString());
                BindDateTime("@TimeStampUTC", logEntryAudit.TimeStampUtc);
                BindDateTime("@TimeStamp", logEntryAudit.TimeStampLocal);
                BindLogIDType("@LogID", logEntryAudit.LogId);
                // The level is always bound as Info, whatever the entry carries.
                BindEnumType("@LogLevel", typeof(LogLevel), LogLevel.Info);
                BindShortNameType("@AccessGranted", logEntryAudit.AccessGrantedValue);
                BindShortNameType("@AuditType", logEntryAudit.AuditTypeValue);
                BindUserIdType("@User", logEntryAudit.UserCredentials);
                BindUriType("@UserLocation", logEntryAudit.Location);
                BindShortNameType("@ResourceType", logEntryAudit.ResourceTypeValue);
                BindNameType("@ResourceName", logEntryAudit.ResourceName);
                BindNameType("@ResourceLocation", logEntryAudit.ResourceLocation);
                BindGuidType("@ResourceID", logEntryAudit.ResourceID.ToString());
                // Each argument binds as NVarChar of 512 characters.
                BindString("@Arg0", args[0], 512, true, System.Data.SqlDbType.NVarChar);
                BindString("@Arg1", args[1], 512, true, System.Data.SqlDbType.NVarChar);
                BindString("@Arg2", args[2], 512, true, System.Data.SqlDbType.NVarChar);
                BindString("@Arg3", args[3], 512, true, System.Data.SqlDbType.NVarChar);
                BindString("@Arg4", args[4], 512, true, System.Data.SqlDbType.NVarChar);
                BindString("@Arg5", args[5], 512, true, System.Data.SqlDbType.NVarChar);
                BindString("@Arg6", args[6], 512, true, System.Data.SqlDbType.NVarChar);
                ExecuteNonQuery();
            }
            catch (SqlException) { throw; } // do not catch specific exceptions, as we need to recognize duplicates
        }
    }
}
