/*
 * Replays audit records queued for a session into the audit log. LogSession fetches the session's
 * pending entries through SqlLogPendingAccessor and switches on each entry's LogEntryId. It
 * unpacks the entry's positional string parameters with one of the private Get…FromParameters
 * helpers, calls the matching LogEntryAuditLogger method with the caller's credentials and remote
 * address, and then deletes the session's entries in a finally block. The constructors build the
 * data accessor, the data filter the audit logger writes through, and the pending accessor from
 * one connection storage; one constructor also forwards each entry to a server log. A flag
 * suppresses the permission cases, and Dispose releases the database objects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Common.Integration.Logging;
using VideoOS.Platform;
using VideoOS.Utilities.Database;
using VideoOS.Utilities.Telemetry;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Loging core.
    /// </summary>
    public class SqlLogProcessor : ISqlLogProcessor, IDisposable
    {
        /// <summary>
        /// Constructs a new instance of the class.
        /// </summary>
        /// <param name="connectionStorage"></param>
        /// <param name="managementServerId"></param>
        /// <param name="managementServerName"></param>
        public SqlLogProcessor(ISqlConnectionSecureStorage connectionStorage, Guid managementServerId, string managementServerName)

            : this(connectionStorage, managementServerId, managementServerName, false)
        {

        }

        /// <summary>
        /// Constructs a new instance of the class.
        /// </summary>
        /// <param name="connectionStorage">Storage that hold connction information</param>
        /// <param name="managementServerId">serverid</param>
        /// <param name="managementServerName">server name</param>
        /// <param name="disablePermissionAuditLog">Disables permission audit logging</param>
        public SqlLogProcessor(ISqlConnectionSecureStorage connectionStorage, Guid managementServerId, string managementServerName, bool disablePermissionAuditLog)
        {
            // The accessor is created first because the data filter on the next line takes it as a
            // constructor argument. The accessor, the filter and the pending-log accessor all read
            // their connection details from the same connectionStorage, and all three are released
            // by Dispose.
            _vmoDataAccessor = new SqlDataAccessor(connectionStorage);
            // The data filter is used as an ILogAuditLogger. The audit logger below writes through
            // it, and AuditAndSystemLogForwarder takes it as its database logger in the
            // connection-manager constructor.
            _vmoDataFilter = new SqlDataFilter(connectionStorage, _vmoDataAccessor);
            // LogSession queries a session's queued entries through this accessor and deletes them
            // through it afterwards.
            _vmoLogPendingaccessor = new SqlLogPendingAccessor(connectionStorage);

            // Built from the server id and name and handed to the audit logger; it is not kept in
            // a field of this class.
            SqlInfoCollector infoCollector = new SqlInfoCollector(managementServerId, managementServerName);

            // The logger built here writes through _vmoDataFilter, and LogSession calls into it
            // for each entry it logs. The connection-manager constructor replaces it after this
            // body has run.
            LogEntryAuditLogger = new LogEntryAuditLogger(_vmoDataFilter, infoCollector);
            // Checked for each entry inside LogSession. When true, the restriction, priority,
            // time-profile, object-security and overall-security cases are skipped, while their
            // pending rows are still deleted by LogSession's finally block.
            _disablePermissionAuditLog = disablePermissionAuditLog;
        }

        /// <summary>
        /// Constructs a new instance of the class over the database of a connection manager; each audit entry is also
        /// written to the audit and system log (the server log of the management server).
        /// </summary>
        /// <param name="connectionManager">The connection manager of the database</param>
        /// <param name="managementServerId">serverid</param>
        /// <param name="managementServerName">server name</param>
        /// <param name="disablePermissionAuditLog">Disables permission audit logging</param>
        /// <param name="auditAndSystemLogger">The audit and system log</param>
        public SqlLogProcessor(ISqlConnectionManager connectionManager, Guid managementServerId, string managementServerName, bool disablePermissionAuditLog, ILocalizedLogger auditAndSystemLogger)
            : this(new SqlConnectionInMemoryStorage(ReadConnectionString(connectionManager)), managementServerId, managementServerName, disablePermissionAuditLog)
        {
            // Runs after the chained constructor, so _vmoDataFilter already exists. It replaces
            // the logger built there with one whose sink is the forwarder, so each entry goes
            // through the data filter and then to auditAndSystemLogger. A second SqlInfoCollector
            // is built with the same id and name, and the logger and collector from the chained
            // constructor are no longer referenced.
            LogEntryAuditLogger = new LogEntryAuditLogger(new AuditAndSystemLogForwarder(_vmoDataFilter, auditAndSystemLogger), new SqlInfoCollector(managementServerId, managementServerName));
        }

        /// <summary>
        /// Static because it is evaluated as an argument of the this(...) initializer, before the
        /// instance exists. Only the connection string text is handed on to
        /// SqlConnectionInMemoryStorage, so the connection object itself is not held by this class.
        /// </summary>
        private static string ReadConnectionString(ISqlConnectionManager connectionManager)
        {
            // The connection obtained from the manager is disposed as soon as the string has been
            // read, even though the return statement sits inside the using block.
            using (DatabaseConnection connection = connectionManager.GetSqlConnection())
            {
                return connection.ConnectionString;
            }
        }

        /// <summary>
        /// Hands each audit entry to the database and writes it to the audit and system log.
        /// </summary>
        private sealed class AuditAndSystemLogForwarder : ILogAuditLogger
        {
            /// <summary>
            /// The inner logger, here the enclosing instance's SqlDataFilter, which
            /// AddAuditLogEntry calls before the server log.
            /// </summary>
            private readonly ILogAuditLogger _databaseLogger;
            /// <summary>
            /// May be null; AddAuditLogEntry then writes to the database logger only.
            /// </summary>
            private readonly ILocalizedLogger _auditAndSystemLogger;

            public AuditAndSystemLogForwarder(ILogAuditLogger databaseLogger, ILocalizedLogger auditAndSystemLogger)
            {
                _databaseLogger = databaseLogger;
                _auditAndSystemLogger = auditAndSystemLogger;
            }

            /// <summary>
            /// The database comes first, then the server log. If the database write throws, the
            /// server log receives nothing for this entry; if it succeeds, the second write follows
            /// with the fields converted back from the audit record.
            /// </summary>
            public void AddAuditLogEntry(LogEntryAudit logEntryAudit)
            {
                _databaseLogger.AddAuditLogEntry(logEntryAudit);
                SourceType sourceType;
                // The result of TryParse is not checked. A SourceTypeValue that names no
                // SourceType member leaves sourceType at default(SourceType) instead of throwing.
                // Matching ignores case, so a value that differs from a member name only in letter
                // case still parses.
                Enum.TryParse(logEntryAudit.SourceTypeValue, true, out sourceType);
                // The null-conditional call means a null auditAndSystemLogger only skips this
                // second write. The description is passed as a lambda, so it is read from the
                // audit record only if the logger evaluates it. LogId is cast to LogEntryId, and
                // the stored resource type, audit type and access-granted values are converted
                // back through LogEntryAudit's static helpers.
                _auditAndSystemLogger?.Log((LogEntryId)logEntryAudit.LogId, logEntryAudit.ResourceID, logEntryAudit.ResourceName, logEntryAudit.ResourceLocation,
                    LogEntryAudit.GetResourceType(logEntryAudit.ResourceTypeValue), sourceType, logEntryAudit.Location, logEntryAudit.UserCredentials,
                    LogEntryAudit.GetAuditType(logEntryAudit.AuditTypeValue), LogEntryAudit.GetAccessGranted(logEntryAudit.AccessGrantedValue), () => logEntryAudit.Description);
            }
        }

        /// <summary>
        /// Owned by this instance: created in the constructor, then disposed and set to null in
        /// Dispose.
        /// </summary>
        private SqlDataAccessor _vmoDataAccessor;
        /// <summary>
        /// Shared with LogEntryAuditLogger as its sink, and built with _vmoDataAccessor; Dispose
        /// releases it before that accessor.
        /// </summary>
        private SqlDataFilter _vmoDataFilter;
        /// <summary>
        /// Source of the per-session pending entries that LogSession logs, and the object
        /// LogSession deletes them through.
        /// </summary>
        private SqlLogPendingAccessor _vmoLogPendingaccessor;


        /// <summary>
        /// Returns a LogEntryAuditLogger class that can be used to log audit log entries
        /// </summary>
        public LogEntryAuditLogger LogEntryAuditLogger { get; private set; }

        /// <summary>
        /// Reads the four-element device layout used by most device, storage and video wall cases:
        /// [0] resource Guid, [1] name, [2] host Guid, [3] host name. Extra elements are ignored.
        /// Fewer than four elements throw IndexOutOfRangeException, and a null or malformed Guid
        /// string makes the Guid constructor throw, which ends the LogSession loop at this entry.
        /// </summary>
        private static void GetResourceInfoFromParameters(string[] parameters, out Guid resourceId, out string resourceName, out Guid resourceHostId, out string resourceHostName)
        {
            // The Guid constructor accepts the usual 32-hex-digit forms with or without hyphens
            // and braces. A value such as abc throws FormatException, and a null element throws
            // ArgumentNullException.
            resourceId = new Guid(parameters[0]);
            resourceName = parameters[1];
            resourceHostId = new Guid(parameters[2]);
            resourceHostName = parameters[3];
        }

        /// <summary>
        /// Five-element variant: the four device fields, then [4] as extra. It delegates to the
        /// four-output overload so the first four positions are read identically across the family.
        /// </summary>
        private static void GetResourceInfoFromParameters(string[] parameters, out Guid resourceId, out string resourceName, out Guid resourceHostId, out string resourceHostName, out string extra)
        {
            GetResourceInfoFromParameters(parameters, out resourceId, out resourceName, out resourceHostId, out resourceHostName);
            // The delegated call runs first, so a malformed Guid at [0] or [2] throws before [4]
            // is read.
            extra = parameters[4];
        }

        /// <summary>
        /// Six-element variant that adds [4] and [5]. The device rename case, for example, reads
        /// the previous name from [5] through this overload.
        /// </summary>
        private static void GetResourceInfoFromParameters(string[] parameters, out Guid resourceId, out string resourceName, out Guid resourceHostId, out string resourceHostName, out string extra, out string extra2)
        {
            GetResourceInfoFromParameters(parameters, out resourceId, out resourceName, out resourceHostId, out resourceHostName);
            extra = parameters[4];
            extra2 = parameters[5];
        }

        /// <summary>
        /// Seven-element variant used by the archive-move case, which reads [4], [5] and [6]; a
        /// shorter array throws IndexOutOfRangeException.
        /// </summary>
        private static void GetResourceInfoFromParameters(string[] parameters, out Guid resourceId, out string resourceName, out Guid resourceHostId, out string resourceHostName, out string extra, out string extra2, out string extra3)
        {
            GetResourceInfoFromParameters(parameters, out resourceId, out resourceName, out resourceHostId, out resourceHostName);
            extra = parameters[4];
            extra2 = parameters[5];
            extra3 = parameters[6];
        }

        /// <summary>
        /// Two-element layout with a Guid id at [0] and a name at [1]. The compiler picks these
        /// Guid overloads when the caller's out variable is a Guid, and the int overloads further
        /// down when it is an int.
        /// </summary>
        private static void GetSimpleResourceInfoFromParameters(string[] parameters, out Guid resourceId, out string resourceName)
        {
            resourceId = new Guid(parameters[0]);
            resourceName = parameters[1];
        }

        /// <summary>
        /// Adds [2]. The rename cases read the previous name from it, and the client login cases
        /// read the client type from it.
        /// </summary>
        private static void GetSimpleResourceInfoFromParameters(string[] parameters, out Guid resourceId, out string resourceName, out string extra)
        {
            GetSimpleResourceInfoFromParameters(parameters, out resourceId, out resourceName);
            extra = parameters[2];
        }

        /// <summary>
        /// Adds [2] and [3]; the four-value form is used by the live-mode-exited media restriction
        /// case.
        /// </summary>
        private static void GetSimpleResourceInfoFromParameters(string[] parameters, out Guid resourceId, out string resourceName, out string extra, out string extra2)
        {
            GetSimpleResourceInfoFromParameters(parameters, out resourceId, out resourceName);
            extra = parameters[2];
            extra2 = parameters[3];
        }

        /// <summary>
        /// Adds [2] to [4]. The claim added and removed cases read the claim name, display name and
        /// user type from these positions.
        /// </summary>
        private static void GetSimpleResourceInfoFromParameters(string[] parameters, out Guid resourceId, out string resourceName, out string extra, out string extra2, out string extra3)
        {
            GetSimpleResourceInfoFromParameters(parameters, out resourceId, out resourceName);
            extra = parameters[2];
            extra2 = parameters[3];
            extra3 = parameters[4];
        }

        /// <summary>
        /// Integer-id variant, selected when the caller's out variable is an int (hosting server,
        /// hosted hardware, dashboard and claim-deleted cases).
        /// </summary>
        private static void GetSimpleResourceInfoFromParameters(string[] parameters, out int resourceId, out string resourceName)
        {
            // Uses the invariant culture with NumberStyles.Integer. For example, 42, " 42 " and -7
            // parse, while 4.2 or abc throw FormatException and a value above int.MaxValue throws
            // OverflowException.
            resourceId = int.Parse(parameters[0], NumberStyles.Integer, CultureInfo.InvariantCulture);
            resourceName = parameters[1];
        }

        /// <summary>
        /// Adds [2] to the integer layout; the rename cases read the previous name from it.
        /// </summary>
        private static void GetSimpleResourceInfoFromParameters(string[] parameters, out int resourceId, out string resourceName, out string extra)
        {
            GetSimpleResourceInfoFromParameters(parameters, out resourceId, out resourceName);
            extra = parameters[2];
        }

        /// <summary>
        /// Keeps [0] as a string without parsing, so the basic-user cases cannot fail on the id
        /// format, only on an array shorter than two elements.
        /// </summary>
        private static void GetResourceSidInfoFromParameters(string[] parameters, out string resourceId, out string resourceName)
        {
            resourceId = parameters[0];
            resourceName = parameters[1];
        }

        /// <summary>
        /// Adds [2], which the basic-user rename case reads as the previous name.
        /// </summary>
        private static void GetResourceSidInfoFromParameters(string[] parameters, out string resourceId, out string resourceName, out string extra)
        {
            GetResourceSidInfoFromParameters(parameters, out resourceId, out resourceName);
            extra = parameters[2];
        }

        /// <summary>
        /// Same reads as GetResourceIdInfoFromParameters plus a details string at [2]; the
        /// owner-info edit case uses it.
        /// </summary>
        private static void GetResourceIdDetialsInfoFromParameters(string[] parameters, out Guid resourceId, out string resourceName, out string details)
        {
            GetResourceIdInfoFromParameters(parameters, out resourceId, out resourceName);
            details = parameters[2];
        }

        /// <summary>
        /// Parses the same way as the two-value Guid form of GetSimpleResourceInfoFromParameters:
        /// [0] as a Guid and [1] as the name.
        /// </summary>
        private static void GetResourceIdInfoFromParameters(string[] parameters, out Guid resourceId, out string resourceName)
        {
            resourceId = new Guid(parameters[0]);
            resourceName = parameters[1];
        }

        /// <summary>
        /// Two plain strings, [0] and [1], with no parsing; the retention-option role relation case
        /// uses it.
        /// </summary>
        private static void GetResourceRoleRelationFromParameters(string[] parameters, out string roleName, out string retentionName)
        {
            roleName = parameters[0];
            retentionName = parameters[1];
        }

        /// <summary>
        /// Three plain strings: [0] role name, [1] existing time profile, [2] new time profile. The
        /// two role time-profile cases use it.
        /// </summary>
        private static void GetResourceTimeProfileInfoFromParameters(string[] parameters, out string roleName, out string existingTimeProfileName, out string newTimeProfileName)
        {
            roleName = parameters[0];
            existingTimeProfileName = parameters[1];
            newTimeProfileName = parameters[2];
        }

        /// <summary>
        /// Six-element layout in which [3] and [5] are integer flags. Example: {Role,
        /// SmartClientProfile, P1, 1, P2, 0} yields existingProfileIsDefault true and
        /// newProfileIsDefault false.
        /// </summary>
        private static void GetResourceClientProfileInfoFromParameters(string[] parameters, out string roleName, out string clientType, out string existingProfileName, out bool existingProfileIsDefault, out string newProfileName, out bool newProfileIsDefault)
        {
            roleName = parameters[0];
            clientType = parameters[1];
            existingProfileName = parameters[2];
            // int.Parse with the invariant culture, then Convert.ToBoolean, so any non-zero number
            // such as 2 or -1 becomes true and 0 becomes false. A literal true or abc throws
            // FormatException instead of being read as a bool.
            existingProfileIsDefault = Convert.ToBoolean(int.Parse(parameters[3], CultureInfo.InvariantCulture));
            newProfileName = parameters[4];
            newProfileIsDefault = Convert.ToBoolean(int.Parse(parameters[5], CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Layout for the overall-security entries, which carry no object name: [0] namespace, [1]
        /// action id, [2] object id, [3] role Guid, [4] role name.
        /// </summary>
        private static void GetResourceSecurityPermissionInfoFromParameters(string[] parameters, out string namespaceName, out string actionId, out string objectId, out Guid roleId, out string roleName)
        {
            namespaceName = parameters[0];
            // The placeholder tokens in the stored namespace are replaced with the current OEM
            // product names when the entry is processed, so the logged text shows those names
            // instead of the tokens. A null [0] makes Replace throw NullReferenceException.
            namespaceName = namespaceName.Replace("{MatrixApplicationName}", OemResources.Instance.Manager.MatrixApplicationName);
            namespaceName = namespaceName.Replace("{SmartWall}", OemResources.Instance.VideoWall.ApplicationNameShort);
            actionId = parameters[1];
            objectId = parameters[2];
            // An unparsable role id does not fail the entry. roleId falls back to Guid.Empty, and
            // the role name at [4] is still logged.
            if (!Guid.TryParse(parameters[3], out roleId))
            {
                roleId = Guid.Empty;
            }

            roleName = parameters[4];
        }

        /// <summary>
        /// Object-level variant. The object name at [3] shifts the role Guid to [4] and the role
        /// name to [5]. It applies the same placeholder replacement and the same Guid.Empty
        /// fallback as the five-output overload.
        /// </summary>
        private static void GetResourceSecurityPermissionInfoFromParameters(string[] parameters, out string namespaceName, out string actionId, out string objectId, out string objectName, out Guid roleId, out string roleName)
        {
            namespaceName = parameters[0];
            namespaceName = namespaceName.Replace("{MatrixApplicationName}", OemResources.Instance.Manager.MatrixApplicationName);
            namespaceName = namespaceName.Replace("{SmartWall}", OemResources.Instance.VideoWall.ApplicationNameShort);
            actionId = parameters[1];
            objectId = parameters[2];
            objectName = parameters[3];
            if (!Guid.TryParse(parameters[4], out roleId))
            {
                roleId = Guid.Empty;
            }

            roleName = parameters[5];
        }

        /// <summary>
        /// Eight-element time-profile layout: the six object-level fields followed by [6] existing
        /// profile name and [7] new profile name.
        /// </summary>
        private static void GetResourceSecurityPermissionInfoTimebasedFromParameters(string[] parameters, out string namespaceName, out string actionId, out string objectId, out string objectName, out Guid roleId, out string roleName, out string existingProfileName, out string newProfileName)
        {
            namespaceName = parameters[0];
            namespaceName = namespaceName.Replace("{MatrixApplicationName}", OemResources.Instance.Manager.MatrixApplicationName);
            namespaceName = namespaceName.Replace("{SmartWall}", OemResources.Instance.VideoWall.ApplicationNameShort);
            actionId = parameters[1];
            objectId = parameters[2];
            objectName = parameters[3];
            // Falls back to Guid.Empty like the other permission parsers, so a bad role id does
            // not abort the loop. An array shorter than eight elements still does.
            if (!Guid.TryParse(parameters[4], out roleId))
            {
                roleId = Guid.Empty;
            }
            roleName = parameters[5];
            existingProfileName = parameters[6];
            newProfileName = parameters[7];
        }

        /// <summary>
        /// Eight-element priority layout. Unlike the parsers above, the namespace at [0] is not run
        /// through the OEM placeholder replacement, and the priorities at [6] and [7] stay strings.
        /// </summary>
        private static void GetResourceSecurityPermissionPriorityInfoFromParameters(string[] parameters, out string namespaceName, out string actionId, out string deviceId, out string deviceName, out Guid roleId, out string roleName, out string existingPriority, out string newPriority)
        {
            namespaceName = parameters[0];
            actionId = parameters[1];
            deviceId = parameters[2];
            deviceName = parameters[3];
            if (!Guid.TryParse(parameters[4], out roleId))
            {
                roleId = Guid.Empty;
            }

            roleName = parameters[5];
            existingPriority = parameters[6];
            newPriority = parameters[7];
        }

        /// <summary>
        /// Seven-element variant for granted and revoked priorities: the same first six fields and
        /// a single priority at [6], with no placeholder replacement.
        /// </summary>
        private static void GetResourceSecurityPermissionGrantRevokePriorityInfoFromParameters(string[] parameters, out string namespaceName, out string actionId, out string deviceId, out string deviceName, out Guid roleId, out string roleName, out string priority)
        {
            namespaceName = parameters[0];
            actionId = parameters[1];
            deviceId = parameters[2];
            deviceName = parameters[3];
            if (!Guid.TryParse(parameters[4], out roleId))
            {
                roleId = Guid.Empty;
            }

            roleName = parameters[5];
            priority = parameters[6];
        }

        /// <summary>
        /// Eight-element restriction layout in which [6] and [7] are numbers. Like the priority
        /// parsers, it leaves the namespace as stored.
        /// </summary>
        private static void GetResourceSecurityPermissionRestrictionInfoFromParameters(string[] parameters, out string namespaceName, out string actionId, out string deviceId, out string deviceName, out Guid roleId, out string roleName, out int existingRestriction, out int newRestriction)
        {
            namespaceName = parameters[0];
            actionId = parameters[1];
            deviceId = parameters[2];
            deviceName = parameters[3];
            if (!Guid.TryParse(parameters[4], out roleId))
            {
                roleId = Guid.Empty;
            }

            roleName = parameters[5];
            // This int.TryParse overload uses the current culture and the integer number style. A
            // non-numeric value such as abc becomes 0 rather than throwing, while 30 becomes 30.
            if (!int.TryParse(parameters[6], out existingRestriction))
            {
                existingRestriction = 0;
            }

            // The new restriction gets the same 0 fallback. The cases that move to no restriction
            // parse it but do not pass it on.
            if (!int.TryParse(parameters[7], out newRestriction))
            {
                newRestriction = 0;
            }
        }

        /// <summary>
        /// Saves the incomming logs in the database.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="userCredentials"></param>
        /// <param name="remoteIPAddress"></param>
        public void LogSession(Guid sessionId, string userCredentials, string remoteIPAddress)
        {
            // The try/finally makes the delete run even when querying or logging throws, so the
            // session's queued entries are removed either way. If one entry throws, the entries
            // after it in the list are deleted without being logged.
            try
            {
                // Each PendingLog carries a LogId and a Parameters string array. The loop logs the
                // entries in the order QueryPendingLogs returns them.
                List<SqlLogPendingAccessor.PendingLog> pendingLogsTemp = _vmoLogPendingaccessor.QueryPendingLogs(sessionId);
                // The same userCredentials and remoteIPAddress are attached to each entry of the
                // session.
                LogSession(userCredentials, remoteIPAddress, pendingLogsTemp);
            }
            finally
            {
                // LogSession does not catch, so an exception from the calls above reaches the
                // caller after this delete. If the delete itself throws, its exception replaces
                // any earlier one.
                _vmoLogPendingaccessor.DeletePendingLogs(sessionId);
            }
        }

        /// <summary>
        /// Dispatches each pending entry by its LogEntryId to the matching LogEntryAuditLogger
        /// method. An empty list logs nothing. A LogId with no case is skipped silently because the
        /// switch has no default. An exception from a parser or logger call stops the loop at that
        /// entry.
        /// </summary>
        private void LogSession(string userCredentials, string remoteIPAddress, List<SqlLogPendingAccessor.PendingLog> pendingLogs)
        {
            foreach (SqlLogPendingAccessor.PendingLog log in pendingLogs)
            {
                // These locals are declared inside the loop body, so each entry starts with fresh
                // values and nothing read for one entry carries over to the next.
                int resourceId;
                Guid deviceId;
                string resourceSId;
                // The strings start as string.Empty, but out arguments must be assigned by the
                // called parser, so the values a case reads are overwritten before use. For the
                // same reason, the Guid and int locals above need no initializer.
                string deviceName = string.Empty;
                Guid deviceHostId;
                string deviceHostName = string.Empty;
                string name = string.Empty;
                string name1 = string.Empty;
                string name2 = string.Empty;
                string name4 = string.Empty;
                string name5 = string.Empty;
                string name6 = string.Empty;
                string oldDescription = string.Empty;
                string path = string.Empty;
                string name30 = string.Empty;
                string name31 = string.Empty;
                string name32 = string.Empty;
                string name40 = string.Empty;
                string gisPoint = string.Empty;
                string shortName = string.Empty;
                string shortCut = string.Empty;
                string iconName = string.Empty;
                string fieldOfView = string.Empty;
                string existingTimeProfileName = string.Empty;
                string oldRoleName1 = string.Empty;
                string newRoleName2 = string.Empty;
                string clientType = string.Empty;
                string securityNamespace = string.Empty;
                string actionId = string.Empty;
                string objectId = string.Empty;
                // roleId starts at Guid.Empty, which is also the value the permission parsers fall
                // back to when the role id cannot be parsed.
                Guid roleId = Guid.Empty;

                // The case label decides both which parameter layout is read and which audit
                // method is called. A new LogEntryId needs its own case here, and the order of its
                // queued parameters must match the parser chosen for it.
                switch (log.LogId)
                {
                    // The eight restriction-change cases all read the same eight-element layout
                    // and differ only in the audit method and in which of the two numbers they
                    // pass. Example: a days-to-days entry with [6]=7 and [7]=14 logs old 7 and new
                    // 14.
                    case LogEntryId.AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToDays:
                        // When permission audit logging is disabled, the entry is neither parsed
                        // nor logged, so even malformed parameters cannot throw here.
                        if (!_disablePermissionAuditLog)
                        {
                            // objectId is read but not passed on. The fourth element, read into
                            // name, is passed as the object name, and name30 carries the role
                            // name.
                            GetResourceSecurityPermissionRestrictionInfoFromParameters(log.Parameters, out securityNamespace, out actionId, out objectId, out name, out roleId, out name30, out int oldRestriction, out int newRestriction);
                            LogEntryAuditLogger.AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToDays(roleId, name30, userCredentials, remoteIPAddress, securityNamespace, actionId, name, oldRestriction, newRestriction);
                        }
                        break;
                    case LogEntryId.AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToMinutes:
                        if (!_disablePermissionAuditLog)
                        {
                            GetResourceSecurityPermissionRestrictionInfoFromParameters(log.Parameters, out securityNamespace, out actionId, out objectId, out name, out roleId, out name30, out int oldRestriction, out int newRestriction);
                            LogEntryAuditLogger.AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToMinutes(roleId, name30, userCredentials, remoteIPAddress, securityNamespace, actionId, name, oldRestriction, newRestriction);
                        }
                        break;
                    // A move to no restriction has no new value, so the call below passes only
                    // oldRestriction; newRestriction is parsed and discarded.
                    case LogEntryId.AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToNoRestriction:
                        if (!_disablePermissionAuditLog)
                        {
                            GetResourceSecurityPermissionRestrictionInfoFromParameters(log.Parameters, out securityNamespace, out actionId, out objectId, out name, out roleId, out name30, out int oldRestriction, out int newRestriction);
                            LogEntryAuditLogger.AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToNoRestriction(roleId, name30, userCredentials, remoteIPAddress, securityNamespace, actionId, name, oldRestriction);
                        }
                        break;
                    case LogEntryId.AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToDays:
                        if (!_disablePermissionAuditLog)
                        {
                            GetResourceSecurityPermissionRestrictionInfoFromParameters(log.Parameters, out securityNamespace, out actionId, out objectId, out name, out roleId, out name30, out int oldRestriction, out int newRestriction);
                            LogEntryAuditLogger.AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToDays(roleId, name30, userCredentials, remoteIPAddress, securityNamespace, actionId, name, oldRestriction, newRestriction);
                        }
                        break;
                    case LogEntryId.AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToMinutes:
                        if (!_disablePermissionAuditLog)
                        {
                            GetResourceSecurityPermissionRestrictionInfoFromParameters(log.Parameters, out securityNamespace, out actionId, out objectId, out name, out roleId, out name30, out int oldRestriction, out int newRestriction);
                            LogEntryAuditLogger.AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToMinutes(roleId, name30, userCredentials, remoteIPAddress, securityNamespace, actionId, name, oldRestriction, newRestriction);
                        }
                        break;
                    case LogEntryId.AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToNoRestriction:
                        if (!_disablePermissionAuditLog)
                        {
                            GetResourceSecurityPermissionRestrictionInfoFromParameters(log.Parameters, out securityNamespace, out actionId, out objectId, out name, out roleId, out name30, out int oldRestriction, out int newRestriction);
                            LogEntryAuditLogger.AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToNoRestriction(roleId, name30, userCredentials, remoteIPAddress, securityNamespace, actionId, name, oldRestriction);
                        }
                        break;
                    // A move from no restriction has no old value, so only newRestriction is
                    // passed; the minutes variant below does the same.
                    case LogEntryId.AuditRoleObjectSecurityRestrictedChangedNoRestrictionToDays:
                        if (!_disablePermissionAuditLog)
                        {
                            GetResourceSecurityPermissionRestrictionInfoFromParameters(log.Parameters, out securityNamespace, out actionId, out objectId, out name, out roleId, out name30, out int oldRestriction, out int newRestriction);
                            LogEntryAuditLogger.AuditRoleObjectSecurityRestrictedChangedNoRestrictionToDays(roleId, name30, userCredentials, remoteIPAddress, securityNamespace, actionId, name, newRestriction);
                        }
                        break;
                    case LogEntryId.AuditRoleObjectSecurityRestrictedChangedNoRestrictionToMinutes:
                        if (!_disablePermissionAuditLog)
                        {
                            GetResourceSecurityPermissionRestrictionInfoFromParameters(log.Parameters, out securityNamespace, out actionId, out objectId, out name, out roleId, out name30, out int oldRestriction, out int newRestriction);
                            LogEntryAuditLogger.AuditRoleObjectSecurityRestrictedChangedNoRestrictionToMinutes(roleId, name30, userCredentials, remoteIPAddress, securityNamespace, actionId, name, newRestriction);
                        }
                        break;
                    // Priority changes pass the existing and new priority as the stored strings,
                    // and the namespace is passed without OEM placeholder replacement.
                    case LogEntryId.AuditRoleObjectSecurityPriorityChanged:
                        if (!_disablePermissionAuditLog)
                        {
                            GetResourceSecurityPermissionPriorityInfoFromParameters(log.Parameters, out securityNamespace, out actionId, out objectId, out name, out roleId, out name30, out string existingPriority, out string newPriority);
                            LogEntryAuditLogger.AuditRoleObjectSecurityPriorityChanged(roleId, name30, userCredentials, remoteIPAddress, securityNamespace, actionId, name, existingPriority, newPriority);
                        }
                        break;
                    // Granted and revoked priorities share the seven-element parser and pass the
                    // single priority from [6].
                    case LogEntryId.AuditRoleObjectSecurityPriorityGranted:
                        if (!_disablePermissionAuditLog)
                        {
                            GetResourceSecurityPermissionGrantRevokePriorityInfoFromParameters(log.Parameters, out securityNamespace, out actionId, out objectId, out name, out roleId, out name30, out string priority);
                            LogEntryAuditLogger.AuditRoleObjectSecurityPriorityGranted(roleId, name30, userCredentials, remoteIPAddress, securityNamespace, actionId, name, priority);
                        }
                        break;
                    case LogEntryId.AuditRoleObjectSecurityPriorityRevoked:
                        if (!_disablePermissionAuditLog)
                        {
                            GetResourceSecurityPermissionGrantRevokePriorityInfoFromParameters(log.Parameters, out securityNamespace, out actionId, out objectId, out name, out roleId, out name30, out string priority);
                            LogEntryAuditLogger.AuditRoleObjectSecurityPriorityRevoked(roleId, name30, userCredentials, remoteIPAddress, securityNamespace, actionId, name, priority);
                        }
                        break;
                    // The four time-profile transition cases share one eight-element parser. name1
                    // receives the object name and newRoleName2 the role name, and the profile
                    // names from [6] and [7] are passed unchanged.
                    case LogEntryId.AuditRoleObjectSecurityTimeProfileToProfileChange:
                        if (!_disablePermissionAuditLog)
                        {
                            GetResourceSecurityPermissionInfoTimebasedFromParameters(log.Parameters, out securityNamespace, out actionId, out objectId, out name1, out roleId, out newRoleName2, out string existingProfileName, out string newProfileName);
                            LogEntryAuditLogger.AuditRoleObjectSecurityTimeProfileToProfileChange(roleId, newRoleName2, userCredentials, remoteIPAddress, securityNamespace, actionId, name1, existingProfileName, newProfileName);
                        }
                        break;
                    case LogEntryId.AuditRoleObjectSecurityTimeProfileToSystemProfileChange:
                        if (!_disablePermissionAuditLog)
                        {
                            GetResourceSecurityPermissionInfoTimebasedFromParameters(log.Parameters, out securityNamespace, out actionId, out objectId, out name1, out roleId, out newRoleName2, out string existingProfileName, out string newProfileName);
                            LogEntryAuditLogger.AuditRoleObjectSecurityTimeProfileToSystemProfileChange(roleId, newRoleName2, userCredentials, remoteIPAddress, securityNamespace, actionId, name1, existingProfileName, newProfileName);
                        }
                        break;
                    case LogEntryId.AuditRoleObjectSecuritySystemTimeProfileToProfileChange:
                        if (!_disablePermissionAuditLog)
                        {
                            GetResourceSecurityPermissionInfoTimebasedFromParameters(log.Parameters, out securityNamespace, out actionId, out objectId, out name1, out roleId, out newRoleName2, out string existingProfileName, out string newProfileName);
                            LogEntryAuditLogger.AuditRoleObjectSecuritySystemTimeProfileToProfileChange(roleId, newRoleName2, userCredentials, remoteIPAddress, securityNamespace, actionId, name1, existingProfileName, newProfileName);
                        }
                        break;
                    case LogEntryId.AuditRoleObjectSecuritySystemTimeProfileToSystemProfileChange:
                        if (!_disablePermissionAuditLog)
                        {
                            GetResourceSecurityPermissionInfoTimebasedFromParameters(log.Parameters, out securityNamespace, out actionId, out objectId, out name1, out roleId, out newRoleName2, out string existingProfileName, out string newProfileName);
                            LogEntryAuditLogger.AuditRoleObjectSecuritySystemTimeProfileToSystemProfileChange(roleId, newRoleName2, userCredentials, remoteIPAddress, securityNamespace, actionId, name1, existingProfileName, newProfileName);
                        }
                        break;
                    // Object-level grant and revoke use the six-element parser, with the object
                    // name at [3] and the role at [4] and [5].
                    case LogEntryId.AuditRoleObjectSecurityGranted:
                        if (!_disablePermissionAuditLog)
                        {
                            GetResourceSecurityPermissionInfoFromParameters(log.Parameters, out securityNamespace, out actionId, out objectId, out name, out roleId, out name30);
                            LogEntryAuditLogger.AuditRoleObjectSecurityGranted(roleId, name30, userCredentials, remoteIPAddress, securityNamespace, actionId, name);
                        }
                        break;
                    case LogEntryId.AuditRoleObjectSecurityRevoked:
                        if (!_disablePermissionAuditLog)
                        {
                            GetResourceSecurityPermissionInfoFromParameters(log.Parameters, out securityNamespace, out actionId, out objectId, out name, out roleId, out name30);
                            LogEntryAuditLogger.AuditRoleObjectSecurityRevoked(roleId, name30, userCredentials, remoteIPAddress, securityNamespace, actionId, name);
                        }
                        break;
                    // The four overall-security cases use the five-element parser: there is no
                    // object name, so [3] is the role id and [4] the role name. objectId is parsed
                    // but not passed.
                    case LogEntryId.AuditRoleOverallSecurityGranted:
                        if (!_disablePermissionAuditLog)
                        {
                            GetResourceSecurityPermissionInfoFromParameters(log.Parameters, out securityNamespace, out actionId, out objectId, out roleId, out name30);
                            LogEntryAuditLogger.AuditRoleOverallSecurityGranted(roleId, name30, userCredentials, remoteIPAddress, securityNamespace, actionId);
                        }
                        break;
                    case LogEntryId.AuditRoleOverallSecurityRevoked:
                        if (!_disablePermissionAuditLog)
                        {
                            GetResourceSecurityPermissionInfoFromParameters(log.Parameters, out securityNamespace, out actionId, out objectId, out roleId, out name30);
                            LogEntryAuditLogger.AuditRoleOverallSecurityRevoked(roleId, name30, userCredentials, remoteIPAddress, securityNamespace, actionId);
                        }
                        break;
                    case LogEntryId.AuditRoleOverallSecurityDenied:
                        if (!_disablePermissionAuditLog)
                        {
                            GetResourceSecurityPermissionInfoFromParameters(log.Parameters, out securityNamespace, out actionId, out objectId, out roleId, out name30);
                            LogEntryAuditLogger.AuditRoleOverallSecurityDenied(roleId, name30, userCredentials, remoteIPAddress, securityNamespace, actionId);
                        }
                        break;
                    case LogEntryId.AuditRoleOverallSecurityRevokedDenied:
                        if (!_disablePermissionAuditLog)
                        {
                            GetResourceSecurityPermissionInfoFromParameters(log.Parameters, out securityNamespace, out actionId, out objectId, out roleId, out name30);
                            LogEntryAuditLogger.AuditRoleOverallSecurityRevokedDenied(roleId, name30, userCredentials, remoteIPAddress, securityNamespace, actionId);
                        }
                        break;
                    // From this case on, entries are logged regardless of
                    // _disablePermissionAuditLog.
                    case LogEntryId.AuditDeviceMulticastEnabledChanged:
                        // Six-element device layout. The sixth element lands in fieldOfView and is
                        // passed as the last argument, while the fifth (name6) and the host id are
                        // read but not passed.
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name6, out fieldOfView);
                        LogEntryAuditLogger.AuditDeviceMulticastEnabledChanged(deviceId, deviceName, deviceHostName, userCredentials, remoteIPAddress, fieldOfView);
                        break;
                    // The three PTZ timeout cases read the new timeout text from [5] into name40;
                    // [4] is read into name6 and not used.
                    case LogEntryId.AuditDevicePtzExtendedManualSessionTimeoutChanged:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name6, out name40);
                        LogEntryAuditLogger.AuditDevicePtzExtendedManuelTimeoutChanged(deviceId, deviceName, deviceHostName, userCredentials, remoteIPAddress, name40);
                        break;
                    case LogEntryId.AuditDevicePtzManuelSessionTimeoutChanged:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name6, out name40);
                        LogEntryAuditLogger.AuditDevicePtzManuelTimeoutChanged(deviceId, deviceName, deviceHostName, userCredentials, remoteIPAddress, name40);
                        break;
                    case LogEntryId.AuditDevicePtzReservedSessionTimeoutChanged:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name6, out name40);
                        LogEntryAuditLogger.AuditDevicePtzReservedSessionTimeoutChanged(deviceId, deviceName, deviceHostName, userCredentials, remoteIPAddress, name40);
                        break;
                    // Video wall monitor add, delete and edit use the four-element layout and,
                    // unlike most device cases, pass the host id as well as the host name.
                    case LogEntryId.AuditVideoWallMonitorAdded:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName);
                        LogEntryAuditLogger.AuditVideoWallMonitorAdded(deviceId, deviceName, deviceHostId, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditVideoWallMonitorDeleted:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName);
                        LogEntryAuditLogger.AuditVideoWallMonitorDeleted(deviceId, deviceName, deviceHostId, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditVideoWallMonitorEdited:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName);
                        LogEntryAuditLogger.AuditVideoWallMonitorEdited(deviceId, deviceName, deviceHostId, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditVideoWallMonitorRenamed:
                        // The fifth element is the previous name. The call takes the new name
                        // before the old one and the monitor id after them.
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out oldDescription);
                        LogEntryAuditLogger.AuditVideoWallMonitorRenamed(deviceName, oldDescription, deviceId, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditVideoWallDeleted:
                        // The video wall itself is read with the two-element layout. The Guid
                        // overload is chosen because deviceId is a Guid, so [0] must be a valid
                        // Guid string.
                        GetSimpleResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName);
                        LogEntryAuditLogger.AuditVideoWallDeleted(deviceId, deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditVideoWallRenamed:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out oldDescription);
                        LogEntryAuditLogger.AuditVideoWallRenamed(deviceName, oldDescription, deviceId, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditVideoWallEdited:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName);
                        LogEntryAuditLogger.AuditVideoWallEdited(deviceId, deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditVideoWallPresetAdded:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName);
                        LogEntryAuditLogger.AuditVideoWallPresetAdded(deviceId, deviceName, deviceHostId, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditVideoWallPresetDeleted:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName);
                        LogEntryAuditLogger.AuditVideoWallPresetDeleted(deviceId, deviceName, deviceHostId, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditVideoWallPresetRenamed:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out oldDescription);
                        // The argument order here is id, previous name (from [4]), new name, then
                        // host id and host name.
                        LogEntryAuditLogger.AuditVideoWallPresetRenamed(deviceId, oldDescription, deviceName, deviceHostId, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditVideoWallPresetActivate:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName);
                        LogEntryAuditLogger.AuditVideoWallPresetActivated(deviceId, deviceName, deviceHostId, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditVideoWallMonitorPresetEdited:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName);
                        LogEntryAuditLogger.AuditVideoWallMonitorPresetEdited(deviceId, deviceName, deviceHostId, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditVideoWallMonitorLayoutChanged:
                        // [4] goes into name4, which is passed first to the layout-changed call.
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name4);
                        LogEntryAuditLogger.AuditVideoWallMonitorLayoutChanged(name4, deviceName, deviceId, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditVideoWallMonitorLayoutPositionCleared:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name2);
                        LogEntryAuditLogger.AuditVideoWallMonitorLayoutPositionCleared(name2, deviceName, deviceId, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditVideoWallMonitorLayoutCleared:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName);
                        LogEntryAuditLogger.AuditVideoWallMonitorLayoutCleared(deviceId, deviceName, deviceHostId, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditVideoWallMonitorLayoutCameraChanged:
                        // [4] is read into name2 and [5] into name, and the call passes name
                        // before name2, so the sixth element comes first. The camera-removed case
                        // below uses the same ordering.
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name2, out name);
                        LogEntryAuditLogger.AuditVideoWallMonitorLayoutCameraPlaced(name, name2, deviceName, deviceId, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditVideoWallMonitorLayoutMonitorApplied:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name5);
                        LogEntryAuditLogger.AuditVideoWallMonitorLayoutMonitorApplied(deviceId, deviceName, deviceHostId, deviceHostName, name5, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditVideoWallMonitorLayoutViewApplied:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name31);
                        LogEntryAuditLogger.AuditVideoWallMonitorLayoutViewApplied(deviceId, deviceName, deviceHostId, deviceHostName, name31, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditVideoWallMonitorCameraRemoved:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name2, out name);
                        LogEntryAuditLogger.AuditVideoWallMonitorCameraRemoved(name, name2, deviceName, deviceId, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    // The role cases use the two-element Guid layout, so [0] must parse as a Guid
                    // even for a role that has been deleted.
                    case LogEntryId.AuditRoleDeleted:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName);
                        LogEntryAuditLogger.AuditRoleDelete(deviceId, deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditRoleEdited:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName);
                        LogEntryAuditLogger.AuditRoleEdited(deviceId, deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditRoleRenamed:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out oldDescription);
                        // The previous name from [2] is passed first, then the new name and the
                        // id.
                        LogEntryAuditLogger.AuditRoleRenamed(oldDescription, deviceName, deviceId, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditRoleUserAdded:
                        // For user and group membership changes, [2] is passed first. It is read
                        // into oldRoleName1 for users and newRoleName2 for groups, and the role id
                        // and name follow.
                        GetSimpleResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out oldRoleName1);
                        LogEntryAuditLogger.AuditRoleUserAdded(oldRoleName1, deviceId, deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditRoleUserRemoved:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out oldRoleName1);
                        LogEntryAuditLogger.AuditRoleUserRemoved(oldRoleName1, deviceId, deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditRoleGroupAdded:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out newRoleName2);
                        LogEntryAuditLogger.AuditRoleGroupAdded(newRoleName2, deviceId, deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditRoleGroupRemoved:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out newRoleName2);
                        LogEntryAuditLogger.AuditRoleGroupRemoved(newRoleName2, deviceId, deviceName, userCredentials, remoteIPAddress);
                        break;
                    // The braces scope clientName and the profile locals to this section, so they
                    // do not clash with declarations elsewhere in the switch block.
                    case LogEntryId.AuditRoleClientProfileChanged:
                        {
                            // [0] is the role name (read into oldRoleName1) and [1] the client
                            // type key, which is resolved to a display name below.
                            GetResourceClientProfileInfoFromParameters(log.Parameters, out oldRoleName1, out clientType, out string existingProfileName, out bool existingProfileIsDefault, out string newProfileName, out bool newProfileIsDefault);
                            string clientName = "";
                            // String switch matching is exact and case-sensitive. A client type
                            // other than the two listed leaves clientName empty, and that empty
                            // name is used in both the default-profile label and the audit call.
                            switch (clientType)
                            {
                                case "SmartClientProfile":
                                    clientName = OemResources.Instance.SmartClient.ClientName;
                                    break;

                                case "ManagementClientProfile":
                                    clientName = OemResources.Instance.Manager.ApplicationNameShort;
                                    break;
                            }

                            // A default profile is logged under a composed label instead of its
                            // stored name. Example: with clientName X, a flagged new profile
                            // becomes Default X Profile; with an unmatched client type it becomes
                            // Default  Profile with two spaces.
                            if (newProfileIsDefault)
                            {
                                newProfileName = "Default " + clientName + " Profile";
                            }
                            // The existing profile is checked independently, so when both flags
                            // are set, both names become the same default label.
                            if (existingProfileIsDefault)
                            {
                                existingProfileName = "Default " + clientName + " Profile";
                            }

                            // The resolved clientName, not the raw clientType key, reaches the
                            // audit log.
                            LogEntryAuditLogger.AuditRoleClientProfileChanged(oldRoleName1, clientName, existingProfileName, newProfileName, userCredentials, remoteIPAddress);
                            break;
                        }
                    // This section is unbraced, so clientLoginName is scoped to the whole switch
                    // block. Declaring it again in another case would not compile, which is why
                    // the revoked case uses clientLoginTypeName.
                    case LogEntryId.AuditRoleClientLoginGranted:
                        string clientLoginName = "";
                        // [2] holds the client key. [0] must still parse as a Guid, even though
                        // only the role name and the resolved client name are logged.
                        GetSimpleResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out clientType);
                        // The keys are matched in lower case exactly as written. An unmatched key
                        // leaves clientLoginName empty, and the entry is still logged with the
                        // empty name.
                        switch (clientType)
                        {
                            case "mobileclient":
                                clientLoginName = OemResources.Instance.MobileServer.MobileClientNameShort;
                                break;
                            case "webclient":
                                clientLoginName = OemResources.Instance.MobileServer.WebClientNameShort;
                                break;
                            case "smartclient":
                                clientLoginName = OemResources.Instance.SmartClient.ClientName;
                                break;
                        }

                        LogEntryAuditLogger.AuditRoleClientLogOnGranted(deviceName, clientLoginName, userCredentials, remoteIPAddress);
                        break;
                    // Mirrors the granted case, with the same three keys and an empty name for any
                    // other key.
                    case LogEntryId.AuditRoleClientLoginRevoked:
                        string clientLoginTypeName = "";
                        GetSimpleResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out clientType);
                        switch (clientType)
                        {
                            case "mobileclient":
                                clientLoginTypeName = OemResources.Instance.MobileServer.MobileClientNameShort;
                                break;
                            case "webclient":
                                clientLoginTypeName = OemResources.Instance.MobileServer.WebClientNameShort;
                                break;
                            case "smartclient":
                                clientLoginTypeName = OemResources.Instance.SmartClient.ClientName;
                                break;
                        }

                        LogEntryAuditLogger.AuditRoleClientLogOnRevoked(deviceName, clientLoginTypeName, userCredentials, remoteIPAddress);
                        break;
                    // Time-profile changes carry no ids: [0] is the role name, read into
                    // deviceName, followed by the existing and new profile names.
                    case LogEntryId.AuditRoleDefaultTimeProfileChanged:
                        // The null initial values are overwritten by the parser's out arguments
                        // before the call below reads them.
                        string existingTimeProfileName1 = null;
                        string newTimeProfileName1 = null;
                        GetResourceTimeProfileInfoFromParameters(log.Parameters, out deviceName, out existingTimeProfileName1, out newTimeProfileName1);
                        LogEntryAuditLogger.AuditRoleDefaultTimeProfileChanged(deviceName, existingTimeProfileName1, newTimeProfileName1, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditRoleOnlyAllowLoginWithinTimeProfileChanged:
                        // This assigns the loop-level existingTimeProfileName, while
                        // newTimeProfileName is declared here and so belongs to the switch block
                        // scope.
                        existingTimeProfileName = null;
                        string newTimeProfileName = null;
                        GetResourceTimeProfileInfoFromParameters(log.Parameters, out deviceName, out existingTimeProfileName, out newTimeProfileName);
                        LogEntryAuditLogger.AuditRoleOnlyAllowLogOnWithinTimeProfileChanged(deviceName, existingTimeProfileName, newTimeProfileName, userCredentials, remoteIPAddress);
                        break;
                    // These four role flag cases parse [0] as a Guid, so a malformed id still
                    // throws, yet only the role name is logged.
                    case LogEntryId.AuditRoleAnonymityDuringPtzSessionsGranted:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName);
                        LogEntryAuditLogger.AuditRoleAnonymityDuringPtzSessionsGranted(deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditRoleAnonymityDuringPtzSessionsRevoked:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName);
                        LogEntryAuditLogger.AuditRoleAnonymityDuringPtzSessionsRevoked(deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditRoleLoginAuthorizationRequiredGranted:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName);
                        LogEntryAuditLogger.AuditRoleLogOnAuthorizationRequiredGranted(deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditRoleLoginAuthorizationRequiredRevoked:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName);
                        LogEntryAuditLogger.AuditRoleLogOnAuthorizationRequiredRevoked(deviceName, userCredentials, remoteIPAddress);
                        break;
                    // Five-element Guid layout: claim name, display name and user type come from
                    // [2] to [4] and are passed after the role id and name.
                    case LogEntryId.AuditRoleClaimAdded:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out string claimName, out string claimDisplayName, out string userType);
                        LogEntryAuditLogger.AuditRoleClaimAdded(deviceId, deviceName, claimName, claimDisplayName, userType, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditRoleClaimRemoved:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out string claimName2, out string claimDisplayName2, out string userType2);
                        LogEntryAuditLogger.AuditRoleClaimRemoved(deviceId, deviceName, claimName2, claimDisplayName2, userType2, userCredentials, remoteIPAddress);
                        break;
                    // Recording storage create, edit and delete use the four-element layout and
                    // log the host name but not the host id.
                    case LogEntryId.AuditRecordingStorageCreated:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName);
                        LogEntryAuditLogger.AuditStorageCreated(deviceId, deviceName, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditRecordingStorageEdited:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName);
                        LogEntryAuditLogger.AuditStorageEdited(deviceId, deviceName, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditRecordingStorageMoved:
                        // [4] is read into path and [5] into oldDescription, and both are passed
                        // in that order after the storage name.
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out path, out oldDescription);
                        LogEntryAuditLogger.AuditStorageMoved(deviceId, deviceName, path, oldDescription, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditRecordingStorageDeleted:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName);
                        LogEntryAuditLogger.AuditStorageDeleted(deviceId, deviceName, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    // The archive cases add the archive name at [4], read into name32 and passed
                    // after the storage name.
                    case LogEntryId.AuditRecordingStorageAddArchive:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name32);
                        LogEntryAuditLogger.AuditStorageArchiveCreated(deviceId, deviceName, name32, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditRecordingStorageArchiveMoved:
                        // Seven-element layout: archive name at [4], path at [5], previous value
                        // at [6]. An array with fewer elements throws before anything is logged
                        // for this entry.
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name32, out path, out oldDescription);
                        LogEntryAuditLogger.AuditStorageArchiveMoved(deviceId, deviceName, name32, path, oldDescription, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditRecordingStorageEditArchive:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name32);
                        LogEntryAuditLogger.AuditStorageArchiveEdited(deviceId, deviceName, name32, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditRecordingStorageDeleteArchive:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name32);
                        LogEntryAuditLogger.AuditStorageArchiveDeleted(deviceId, deviceName, name32, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    // The previous name comes from [4], and the call takes the new name before it.
                    case LogEntryId.AuditHardwareRenamed:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out oldDescription);
                        LogEntryAuditLogger.AuditHardwareRenamed(deviceId, deviceName, oldDescription, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditHardwareEnabled:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName);
                        LogEntryAuditLogger.AuditHardwareEnabled(deviceId, deviceName, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditHardwareDisabled:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName);
                        LogEntryAuditLogger.AuditHardwareDisabled(deviceId, deviceName, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditHardwareMoved:
                        // [4] is the previous host name and is passed after the current host name.
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out string oldHostName2);
                        LogEntryAuditLogger.AuditHardwareMoved(deviceId, deviceName, deviceHostName, oldHostName2, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditHardwarePasswordChanged:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName);
                        LogEntryAuditLogger.AuditHardwarePasswordChanged(deviceId, deviceName, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditHardwareFirmwareUpdateStarted:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName);
                        LogEntryAuditLogger.AuditHardwareFirmwareUpdateStarted(deviceId, deviceName, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditHardwareSettingsChanged:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName);
                        LogEntryAuditLogger.AuditHardwareSettingsChanged(deviceId, deviceName, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    // Device cases from here add a string at [4], read into name6, that most of
                    // their audit calls take after the changed value or the device name; some also
                    // read a value at [5].
                    case LogEntryId.AuditDeviceRenamed:
                        // [5] is the previous name and is passed before the new name, with name6
                        // after both.
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name6, out oldDescription);
                        LogEntryAuditLogger.AuditDeviceRenamed(deviceId, oldDescription, deviceName, name6, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    // The gis point, short name, shortcut, icon and three coverage cases each read
                    // their changed value from [5] and pass it after the device name, before
                    // name6.
                    case LogEntryId.AuditDeviceGisPointChanged:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name6, out gisPoint);
                        LogEntryAuditLogger.AuditDeviceGisPointChanged(deviceId, deviceName, gisPoint, name6, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditDeviceShortNameChanged:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name6, out shortName);
                        LogEntryAuditLogger.AuditDeviceShortNameChanged(deviceId, deviceName, shortName, name6, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditDeviceShortcutChanged:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name6, out shortCut);
                        LogEntryAuditLogger.AuditDeviceShortcutChanged(deviceId, deviceName, shortCut, name6, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditDeviceIconChanged:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name6, out iconName);
                        LogEntryAuditLogger.AuditDeviceIconChanged(deviceId, deviceName, iconName, name6, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditDeviceCoverageDirectionChanged:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name6, out fieldOfView);
                        LogEntryAuditLogger.AuditDeviceCoverageDirectionChanged(deviceId, deviceName, fieldOfView, name6, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditDeviceCoverageDepthChanged:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name6, out fieldOfView);
                        LogEntryAuditLogger.AuditDeviceCoverageDepthChanged(deviceId, deviceName, fieldOfView, name6, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditDeviceCoverageFieldOfViewChanged:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name6, out fieldOfView);
                        LogEntryAuditLogger.AuditDeviceCoverageFieldOfViewChanged(deviceId, deviceName, fieldOfView, name6, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    // The enable, disable, recording, prebuffer, edge storage, stream, motion and
                    // settings cases share one five-element read and the argument order id, name,
                    // name6, host name.
                    case LogEntryId.AuditDeviceEnabled:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name6);
                        LogEntryAuditLogger.AuditDeviceEnabled(deviceId, deviceName, name6, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditDeviceDisabled:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name6);
                        LogEntryAuditLogger.AuditDeviceDisabled(deviceId, deviceName, name6, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditDeviceRecordSettingsChanged:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name6);
                        LogEntryAuditLogger.AuditDeviceRecordingSettingsChanged(deviceId, deviceName, name6, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditDeviceRecordingEnabled:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name6);
                        LogEntryAuditLogger.AuditDeviceRecordingEnabled(deviceId, deviceName, name6, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditDeviceRecordingDisabled:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name6);
                        LogEntryAuditLogger.AuditDeviceRecordingDisabled(deviceId, deviceName, name6, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditDeviceRecordingPrebufferEnabled:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name6);
                        LogEntryAuditLogger.AuditDeviceRecordingPrebufferEnabled(deviceId, deviceName, name6, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditDeviceRecordingPrebufferDisabled:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name6);
                        LogEntryAuditLogger.AuditDeviceRecordingPrebufferDisabled(deviceId, deviceName, name6, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditDeviceRecordingEdgeStorageEnabled:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name6);
                        LogEntryAuditLogger.AuditDeviceRecordingEdgeStorageEnabled(deviceId, deviceName, name6, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditDeviceRecordingEdgeStorageDisabled:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name6);
                        LogEntryAuditLogger.AuditDeviceRecordingEdgeStorageDisabled(deviceId, deviceName, name6, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditDeviceRecordingEdgeStoragePlaybackEnabled:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name6);
                        LogEntryAuditLogger.AuditDeviceRecordingEdgeStoragePlaybackEnabled(deviceId, deviceName, name6, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditDeviceRecordingEdgeStoragePlaybackDisabled:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name6);
                        LogEntryAuditLogger.AuditDeviceRecordingEdgeStoragePlaybackDisabled(deviceId, deviceName, name6, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditDeviceStreamSettingsChanged:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name6);
                        LogEntryAuditLogger.AuditDeviceStreamSettingsChanged(deviceId, deviceName, name6, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditDeviceMotionDetectionSettingsChanged:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name6);
                        LogEntryAuditLogger.AuditDeviceMotionDetectionSettingsChanged(deviceId, deviceName, name6, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditDeviceSettingsChanged:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name6);
                        LogEntryAuditLogger.AuditDeviceSettingsChanged(deviceId, deviceName, name6, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    // name6 is read from [4], but this call does not take it, so only the id, name
                    // and host name are logged.
                    case LogEntryId.AuditDevicePrivacyMaskSettingsChanged:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name6);
                        LogEntryAuditLogger.AuditDevicePrivacyMaskSettingsChanged(deviceId, deviceName, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    // [4] lands in name1 and [5] in name6, and the call passes name6 before name1.
                    case LogEntryId.AuditDeviceRecordingStorageSelected:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name1, out name6);
                        LogEntryAuditLogger.AuditDeviceRecordingStorageSelected(deviceId, deviceName, name6, name1, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    // Hosting server and hosted hardware ids are integers. The int overload is
                    // picked because resourceId is an int, and a non-numeric [0] throws
                    // FormatException.
                    case LogEntryId.AuditHostingServerAdded:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out resourceId, out deviceName);
                        LogEntryAuditLogger.AuditHostingServerAdded(resourceId, deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditHostingServerModified:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out resourceId, out deviceName);
                        LogEntryAuditLogger.AuditHostingServerModified(resourceId, deviceName, userCredentials, remoteIPAddress);
                        break;
                    // The previous name comes from [2] and is passed after the current name.
                    case LogEntryId.AuditHostingServerRenamed:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out resourceId, out deviceName, out oldDescription);
                        LogEntryAuditLogger.AuditHostingServerRenamed(resourceId, deviceName, oldDescription, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditHostingServerDeleted:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out resourceId, out deviceName);
                        LogEntryAuditLogger.AuditHostingServerDeleted(resourceId, deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditHostedHardwareAdded:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out resourceId, out deviceName);
                        LogEntryAuditLogger.AuditHostedHardwareAdded(resourceId, deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditHostedHardwareModified:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out resourceId, out deviceName);
                        LogEntryAuditLogger.AuditHostedHardwareModified(resourceId, deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditHostedHardwareRenamed:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out resourceId, out deviceName, out oldDescription);
                        LogEntryAuditLogger.AuditHostedHardwareRenamed(resourceId, deviceName, oldDescription, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditHostedHardwareDeleted:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out resourceId, out deviceName);
                        LogEntryAuditLogger.AuditHostedHardwareDeleted(resourceId, deviceName, userCredentials, remoteIPAddress);
                        break;
                    // Basic users are identified by the raw string at [0], which is not parsed.
                    // The rename call takes the previous name, the new name, then the id.
                    case LogEntryId.AuditBasicUserRenamed:
                        GetResourceSidInfoFromParameters(log.Parameters, out resourceSId, out deviceName, out oldDescription);
                        LogEntryAuditLogger.AuditBasicUserRenamed(oldDescription, deviceName, resourceSId, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditBasicUserEdited:
                        GetResourceSidInfoFromParameters(log.Parameters, out resourceSId, out deviceName);
                        LogEntryAuditLogger.AuditBasicUserEdited(resourceSId, deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditBasicUserDeleted:
                        GetResourceSidInfoFromParameters(log.Parameters, out resourceSId, out deviceName);
                        LogEntryAuditLogger.AuditBasicUserDelete(resourceSId, deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditBasicUserPasswordChanged:
                        GetResourceSidInfoFromParameters(log.Parameters, out resourceSId, out deviceName);
                        LogEntryAuditLogger.AuditBasicUserPasswordChanged(resourceSId, deviceName, userCredentials, remoteIPAddress);
                        break;
                    // The owner-info id is parsed as a Guid and turned back into a string with
                    // ToString(). That yields the lower-case, hyphenated 36-character form,
                    // however [0] was written.
                    case LogEntryId.AuditBasicInfoEdited:
                        GetResourceIdDetialsInfoFromParameters(log.Parameters, out deviceId, out deviceName, out name40);
                        LogEntryAuditLogger.AuditBasicOwnerInfoEdited(deviceId.ToString(), deviceName, name40, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditBasicInfoDeleted:
                        GetResourceIdInfoFromParameters(log.Parameters, out deviceId, out deviceName);
                        LogEntryAuditLogger.AuditBasicOwnerInfoDelete(deviceId.ToString(), deviceName, userCredentials, remoteIPAddress);
                        break;
                    // [0] goes into name30 and [1] into oldDescription, and neither is parsed.
                    case LogEntryId.AuditRetentionOptionRoleRelationUpdated:
                        GetResourceRoleRelationFromParameters(log.Parameters, out name30, out oldDescription);
                        LogEntryAuditLogger.AuditRetentionOptionRoleRelationUpdated(name30, oldDescription, userCredentials, remoteIPAddress);
                        break;
                    // The marked data and performance rule cases pass the id as Guid.ToString()
                    // text, while the media restriction cases below pass the Guid itself.
                    case LogEntryId.AuditMarkedDataUpdate:
                        GetResourceIdInfoFromParameters(log.Parameters, out deviceId, out deviceName);
                        LogEntryAuditLogger.AuditMarkedDataUpdated(deviceId.ToString(), deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditMarkedDataDeleted:
                        GetResourceIdInfoFromParameters(log.Parameters, out deviceId, out deviceName);
                        LogEntryAuditLogger.AuditMarkedDataDelete(deviceId.ToString(), deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditMarkedDataCreated:
                        GetResourceIdInfoFromParameters(log.Parameters, out deviceId, out deviceName);
                        LogEntryAuditLogger.AuditMarkedDataCreated(deviceId.ToString(), deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditMediaRestrictionUpdated:
                        GetResourceIdInfoFromParameters(log.Parameters, out deviceId, out deviceName);
                        LogEntryAuditLogger.AuditMediaRestrictionUpdated(deviceId, deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditMediaRestrictionDeleted:
                        GetResourceIdInfoFromParameters(log.Parameters, out deviceId, out deviceName);
                        LogEntryAuditLogger.AuditMediaRestrictionDeleted(deviceId, deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditMediaRestrictionCreated:
                        GetResourceIdInfoFromParameters(log.Parameters, out deviceId, out deviceName);
                        LogEntryAuditLogger.AuditMediaRestrictionCreated(deviceId, deviceName, userCredentials, remoteIPAddress);
                        break;
                    // The live-mode media restriction cases add [2] into name40; the exited case
                    // also reads [3] as endEvent.
                    case LogEntryId.AuditMediaRestrictionLiveModeEntered:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out name40);
                        LogEntryAuditLogger.AuditMediaRestrictionLiveModeEntered(deviceId, deviceName, name40, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditMediaRestrictionLiveModeExited:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out name40, out string endEvent);
                        LogEntryAuditLogger.AuditMediaRestrictionLiveModeExited(deviceId, deviceName, name40, endEvent, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditMediaRestrictionLiveUpdated:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out name40);
                        LogEntryAuditLogger.AuditMediaRestrictionLiveUpdated(deviceId, deviceName, name40, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditMediaRestrictionLiveDeleted:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out name40);
                        LogEntryAuditLogger.AuditMediaRestrictionLiveDeleted(deviceId, deviceName, name40, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditPerfCountStateRuleUpdated:
                        GetResourceIdInfoFromParameters(log.Parameters, out deviceId, out deviceName);
                        LogEntryAuditLogger.AuditPerformanceStateRuleUpdated(deviceId.ToString(), deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditPerfCountStateRuleDeleted:
                        GetResourceIdInfoFromParameters(log.Parameters, out deviceId, out deviceName);
                        LogEntryAuditLogger.AuditPerformanceStateRuleDelete(deviceId.ToString(), deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditPerfCountStateRuleCreated:
                        GetResourceIdInfoFromParameters(log.Parameters, out deviceId, out deviceName);
                        LogEntryAuditLogger.AuditPerformanceStateRuleCreated(deviceId.ToString(), deviceName, userCredentials, remoteIPAddress);
                        break;
                    // Dashboard ids are parsed with the invariant culture and formatted back with
                    // the current culture. For a value such as 42, both give the text 42.
                    case LogEntryId.AuditSystemDashboardConfigurationCreated:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out resourceId, out deviceName);
                        LogEntryAuditLogger.AuditDashboardTileCreated(resourceId.ToString(CultureInfo.CurrentCulture), deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditSystemDashboardConfigurationDeleted:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out resourceId, out deviceName);
                        LogEntryAuditLogger.AuditDashboardTileDelete(resourceId.ToString(CultureInfo.CurrentCulture), deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditSystemDashboardConfigurationUpdated:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out resourceId, out deviceName);
                        LogEntryAuditLogger.AuditDashboardTileUpdated(resourceId.ToString(CultureInfo.CurrentCulture), deviceName, userCredentials, remoteIPAddress);
                        break;
                    // Claim deletion uses the integer id layout, unlike the Guid ids used by the
                    // role claim cases.
                    case LogEntryId.AuditClaimDeleted:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out resourceId, out deviceName);
                        LogEntryAuditLogger.AuditClaimDeleted(resourceId, deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditDeviceRequestEdgeStorageRetrieval:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name6);
                        LogEntryAuditLogger.AuditDeviceRequestEdgeStorageRetrieval(deviceId, deviceName, name6, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    // The PTZ patrolling profile cases pass the profile name from [4] (name30),
                    // and the preset cases below pass the preset name from [4] (name).
                    case LogEntryId.AuditPtzPatrollingProfileCreated:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name30);
                        LogEntryAuditLogger.AuditPtzPatrollingProfileCreated(deviceId, deviceName, name30, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditPtzPatrollingProfileChanged:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name30);
                        LogEntryAuditLogger.AuditPtzPatrollingProfileChanged(deviceId, deviceName, name30, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditPtzPatrollingProfileDeleted:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name30);
                        LogEntryAuditLogger.AuditPtzPatrollingProfileDeleted(deviceId, deviceName, name30, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditPtzPresetCreated:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name);
                        LogEntryAuditLogger.AuditPtzPresetCreated(deviceId, deviceName, name, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditPtzPresetChanged:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name);
                        LogEntryAuditLogger.AuditPtzPresetChanged(deviceId, deviceName, name, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditPtzPresetDeleted:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name);
                        LogEntryAuditLogger.AuditPtzPresetDeleted(deviceId, deviceName, name, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    // Same five-element read as the other device cases, with name6 passed after
                    // the device name.
                    case LogEntryId.AuditDeviceDatabaseDelete:
                        GetResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out deviceHostId, out deviceHostName, out name6);
                        LogEntryAuditLogger.AuditDeviceDatabaseDelete(deviceId, deviceName, name6, deviceHostName, userCredentials, remoteIPAddress);
                        break;
                    // Audio message ids are parsed as a Guid and passed as its ToString() text.
                    case LogEntryId.AuditAudioMessageContentChanged:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName);
                        LogEntryAuditLogger.AuditAudioMessageContentChanged(deviceId.ToString(), deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditAudioMessageDeleted:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName);
                        LogEntryAuditLogger.AuditAudioMessageDeleted(deviceId.ToString(), deviceName, userCredentials, remoteIPAddress);
                        break;
                    // The rule and search cases use the two-element Guid layout. The search rename
                    // adds the previous name at [2] and passes it last.
                    case LogEntryId.AuditRuleDeleted:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName);
                        LogEntryAuditLogger.AuditRuleDelete(deviceId, deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditSearchCreated:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName);
                        LogEntryAuditLogger.AuditSearchCreated(deviceId, deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditSearchEdited:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName);
                        LogEntryAuditLogger.AuditSearchEdited(deviceId, deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditSearchDeleted:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName);
                        LogEntryAuditLogger.AuditSearchDeleted(deviceId, deviceName, userCredentials, remoteIPAddress);
                        break;
                    case LogEntryId.AuditSearchRenamed:
                        GetSimpleResourceInfoFromParameters(log.Parameters, out deviceId, out deviceName, out oldDescription);
                        LogEntryAuditLogger.AuditSearchRenamed(deviceId, deviceName, oldDescription, userCredentials, remoteIPAddress);
                        break;

                }
            }
        }

        /// <summary>
        /// Set by Dispose(bool). A second Dispose call finds it true and releases nothing again.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Fixed at construction and checked for each entry in LogSession.
        /// </summary>
        private bool _disablePermissionAuditLog;

        /// <summary>
        /// Releases all resources used by the class.
        /// </summary>
        public void Dispose()
        {
            // Releases the three database objects. Afterwards the fields are null, so a later
            // LogSession call fails with NullReferenceException.
            Dispose(true);
            // Takes the object off the finalization queue once its resources have been released
            // here.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Private, and called from Dispose with true, so the first call runs the disposing branch.
        /// </summary>
        private void Dispose(bool disposing)
        {
            // Repeated calls skip the block because _isDisposed is already true, so each object is
            // disposed at most once.
            if (!_isDisposed && disposing)
            {
                // The audit logger is dropped before the data filter it writes through is
                // disposed.
                LogEntryAuditLogger = null;

                // The data filter is disposed before the accessor it was constructed with. Each
                // field is set to null after disposal, so the null checks prevent a second
                // release.
                if (_vmoDataFilter != null)
                {
                    _vmoDataFilter.Dispose();
                    _vmoDataFilter = null;
                }
                // The data accessor is next. It was built from the same connection storage as the
                // filter and the pending accessor.
                if (_vmoDataAccessor != null)
                {
                    _vmoDataAccessor.Dispose();
                    _vmoDataAccessor = null;
                }
                // The pending-log accessor is released last; after this, LogSession has nothing to
                // query or delete through.
                if (_vmoLogPendingaccessor != null)
                {
                    _vmoLogPendingaccessor.Dispose();
                    _vmoLogPendingaccessor = null;
                }
            }
            // Set outside the if, so it becomes true even when called with disposing false.
            _isDisposed = true;
        }
    }

}
