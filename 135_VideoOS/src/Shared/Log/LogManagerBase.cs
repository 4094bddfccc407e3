/*
 * Keeps a process-wide table of log definitions keyed by numeric id, filled once by the static
 * constructor, and turns an id plus string arguments into a typed log entry whose description is
 * formatted from the definition's template. AddLogEntry routes each entry: ids registered as plain
 * definitions go straight to the receiver, while ids registered through a LogEntryDefinitionState
 * pass through a per-source recurrence handler that decides whether to log, suppress, or log and
 * reset. A handler is cloned from the state's prototype the first time a source raises the set id,
 * is stored per source Guid in a shared dictionary guarded by a lock, and is dropped when it
 * answers Terminate or LogAndTerminate. LogIgnoreRecurrenceHandler reports a set state once until
 * it is cleared, and LogTimeRecurrenceHandler throttles by elapsed time. A derived class must pass
 * its receiver to the base constructor, which initializes it before any entry can be added.
 */
using System;
using System.Collections.Generic;
using VideoOS.Shared.Properties;
using VideoOS.Shared.Log;

namespace VideoOS.Shared.Log
{
    using ILogEntryDefinition = VideoOS.Common.Integration.ILogEntryDefinition;

    /// <summary>
    /// Abstract base class for log handling, containing static log information and methods to access this information 
    /// </summary>
    public abstract class LogManagerBase
    {
        /// <summary>
        /// Maps each numeric log id to its definition, or to a shared LogEntryDefinitionState when
        /// the id belongs to a set/clear group. It is static, so every LogManagerBase instance sees
        /// the same table, and it is written only by the static constructor.
        /// </summary>
        private static Dictionary<int, ILogEntryDefinition> _logList = new Dictionary<int, ILogEntryDefinition>();
        /// <summary>
        /// Per-source recurrence state: outer key is the entry's SourceId, inner key is the
        /// set-state LogId of a group, value is that source's own handler clone. It is static and
        /// therefore shared by all manager instances regardless of their receivers, and every
        /// access below happens under lock(_activeList).
        /// </summary>
        private static Dictionary<Guid, Dictionary<int, ILogRecurrence>> _activeList = new Dictionary<Guid, Dictionary<int, ILogRecurrence>>();
        ILogReceiver _logReceiver;

        /// <summary>
        /// The receiver that handles the log events
        /// </summary>
        public ILogReceiver LogReceiver
        {
            get { return _logReceiver; }
        }

        /// <summary>
        /// Runs once, before the first instance is created or any static member is used, so lookups
        /// never see an empty table.
        /// </summary>
        static LogManagerBase()
        {
            InitializeLogMessages();
        }

        /// <summary>
        /// Initialize using a specific receiver for logging
        /// </summary>
        /// <param name="logReceiver">The receiver that should handle the log events</param>
        public LogManagerBase(ILogReceiver logReceiver)
        {
            // The receiver is stored and initialized immediately; a null receiver fails here with
            // a NullReferenceException rather than later when entries are added.
            _logReceiver = logReceiver;
            _logReceiver.Initialize();
        }

        /// <summary>
        /// Registers every known id with its level, log type, description template from Resources
        /// and expected argument count. Ids must be unique: Dictionary.Add throws ArgumentException
        /// on a repeated key, and an exception here surfaces as a TypeInitializationException that
        /// leaves the type unusable.
        /// </summary>
        private static void InitializeLogMessages()
        {
            // Constructor arguments are id, level, log type, description template and number of
            // parameters; 1001 takes no arguments, while 1004 below expects one.
            AddLogEntryDefinition(new LogEntryDefinition(1001, LogLevel.Info, LogType.SystemLog, Resources.ServerStatusServerStarted, 0));
            AddLogEntryDefinition(new LogEntryDefinition(1002, LogLevel.Info, LogType.SystemLog, Resources.ShutdownServerComplete, 0));

            AddLogEntryDefinition(new LogEntryDefinition(1004, LogLevel.Error, LogType.SystemLog, Resources.InitializeDatabaseFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1005, LogLevel.Error, LogType.SystemLog, Resources.InitializeSecurityManagerFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1006, LogLevel.Error, LogType.SystemLog, Resources.InitializeServerCommandProcessorFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1007, LogLevel.Error, LogType.SystemLog, Resources.InitializeServerProxyManagerFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1008, LogLevel.Error, LogType.SystemLog, Resources.InitializeRecorderCommunicationFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1009, LogLevel.Error, LogType.SystemLog, Resources.InitializeServerRuleProcessorFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1010, LogLevel.Error, LogType.SystemLog, Resources.InitializeLogManagerFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1020, LogLevel.Error, LogType.SystemLog, Resources.ServerFailed, 1));

            AddLogEntryDefinition(new LogEntryDefinition(1031, LogLevel.Error, LogType.SystemLog, Resources.ShutdownCommandProcessorError, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1032, LogLevel.Error, LogType.SystemLog, Resources.ShutdownServerProxyManagerFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1033, LogLevel.Error, LogType.SystemLog, Resources.ShutdownServerRuleProcessorFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1034, LogLevel.Info, LogType.SystemLog, Resources.ShutdownServerComplete, 0));

            AddLogEntryDefinition(new LogEntryDefinition(1041, LogLevel.Error, LogType.SystemLog, Resources.InitializeDriverScanFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1042, LogLevel.Error, LogType.SystemLog, Resources.InitializeRecorderCommandProcessorFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1043, LogLevel.Error, LogType.SystemLog, Resources.InitializeServerCommunicationFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1044, LogLevel.Error, LogType.SystemLog, Resources.InitializeMediaDbFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1045, LogLevel.Error, LogType.SystemLog, Resources.InitializeMediaDbGroupConsumerFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1046, LogLevel.Error, LogType.SystemLog, Resources.InitializeLivefeedConsumerFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1047, LogLevel.Error, LogType.SystemLog, Resources.InitializeRecorderRuleProcessorInitializeFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1048, LogLevel.Error, LogType.SystemLog, Resources.InitializeServerConnectionFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1049, LogLevel.Error, LogType.SystemLog, Resources.InitializeRetrieveTokensFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1050, LogLevel.Error, LogType.SystemLog, Resources.InitializeRetrieveConfigurationFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1051, LogLevel.Error, LogType.SystemLog, Resources.InitializeRetrieveSecurityConfigurationFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1052, LogLevel.Error, LogType.SystemLog, Resources.InitializeLoadCachedConfigurationFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1053, LogLevel.Error, LogType.SystemLog, Resources.InitializeLoadCachedSecurityConfigurationFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1054, LogLevel.Error, LogType.SystemLog, Resources.InitializeRecorderRuleProcessorConfigureFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1055, LogLevel.Error, LogType.SystemLog, Resources.InitializeMediaDbConfigureFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1056, LogLevel.Error, LogType.SystemLog, Resources.InitializeLicenseManagerFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1057, LogLevel.Error, LogType.SystemLog, Resources.InitializePatrollingControllerFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1058, LogLevel.Error, LogType.SystemLog, Resources.InitializeApplyConfigurationFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1059, LogLevel.Error, LogType.SystemLog, Resources.InitializeSmartSearchManagerFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1060, LogLevel.Error, LogType.SystemLog, Resources.InitializeDriverServicesFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1061, LogLevel.Error, LogType.SystemLog, Resources.InitializePipelinesFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1062, LogLevel.Error, LogType.SystemLog, Resources.InitializeWebServerFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1063, LogLevel.Error, LogType.SystemLog, Resources.InitializeRecorderRuleProcessorStartFailed, 1));

            AddLogEntryDefinition(new LogEntryDefinition(1070, LogLevel.Error, LogType.SystemLog, Resources.RecorderFailed, 1));

            AddLogEntryDefinition(new LogEntryDefinition(1081, LogLevel.Error, LogType.SystemLog, Resources.ShutdownRecorderRuleProcessorFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1082, LogLevel.Error, LogType.SystemLog, Resources.ShutdownPatrollingControllerFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1083, LogLevel.Error, LogType.SystemLog, Resources.ShutdownEngineFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1084, LogLevel.Error, LogType.SystemLog, Resources.ShutdownMediaDbGroupConsumerFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1085, LogLevel.Error, LogType.SystemLog, Resources.ShutdownLivefeedConsumerFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1086, LogLevel.Error, LogType.SystemLog, Resources.ShutdownWebServerFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1087, LogLevel.Error, LogType.SystemLog, Resources.ShutdownSmartSearchManagerFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1088, LogLevel.Error, LogType.SystemLog, Resources.ShutdownMediaDbFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1089, LogLevel.Error, LogType.SystemLog, Resources.ShutdownRecorderCommandProcessorFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1090, LogLevel.Error, LogType.SystemLog, Resources.ShutdownDriverServicesFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1091, LogLevel.Error, LogType.SystemLog, Resources.ShutdownPerformanceCounterFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1092, LogLevel.Error, LogType.SystemLog, Resources.ShutdownServerCommunicationManagerFailed, 1));

            // Parameter counts differ per id, and GetNumberOfParameters reports them: 1103
            // declares 2, 1104 declares 0.
            AddLogEntryDefinition(new LogEntryDefinition(1101, LogLevel.Error, LogType.SystemLog, Resources.LicenseNoDefinitionForHardware, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1102, LogLevel.Error, LogType.SystemLog, Resources.LicenseNoMacAddressForHardware, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1103, LogLevel.Error, LogType.SystemLog, Resources.LicenseUnknownDeviceType, 2));
            AddLogEntryDefinition(new LogEntryDefinition(1104, LogLevel.Warning, LogType.SystemLog, Resources.LicenseUnLicensedServer, 0));
            AddLogEntryDefinition(new LogEntryDefinition(1105, LogLevel.Error, LogType.SystemLog, Resources.LicenseFailed, 1));

            AddLogEntryDefinition(new LogEntryDefinition(1201, LogLevel.Error, LogType.SystemLog, Resources.SendNotificationError, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1202, LogLevel.Error, LogType.SystemLog, Resources.EMailError, 1));
            AddLogEntryDefinition(new LogEntryDefinition(1203, LogLevel.Error, LogType.SystemLog, Resources.CodecDoesNotSupportThisMedia, 0));
            AddLogEntryDefinition(new LogEntryDefinition(1204, LogLevel.Error, LogType.SystemLog, Resources.CreateAVIError, 1));

            AddLogEntryDefinition(new LogEntryDefinition(1250, LogLevel.Error, LogType.SystemLog, Resources.FailedToDistributeRuleActions, 2));

            AddLogEntryDefinition(new LogEntryDefinition(2000, LogLevel.Info, LogType.SystemLog, Resources.RecorderStarted, 1));
            AddLogEntryDefinition(new LogEntryDefinition(2001, LogLevel.Info, LogType.SystemLog, Resources.RecorderStopped, 1));

            AddLogEntryDefinition(new LogEntryDefinition(2020, LogLevel.Error, LogType.SystemLog, Resources.ConfigureDatabaseTableFailed, 2));

            AddLogEntryDefinition(new LogEntryDefinition(2031, LogLevel.Error, LogType.SystemLog, Resources.MatrixLog, 1));

            AddLogEntryDefinition(new LogEntryDefinition(2041, LogLevel.Error, LogType.SystemLog, Resources.LicenseGetHardwareMacAddressFailed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(2042, LogLevel.Info, LogType.SystemLog, Resources.LicenseChangedMacAddressIdentified, 1));
            AddLogEntryDefinition(new LogEntryDefinition(2043, LogLevel.Error, LogType.SystemLog, Resources.LicenseHardwareUnlicensed, 1));
            AddLogEntryDefinition(new LogEntryDefinition(2044, LogLevel.Error, LogType.SystemLog, Resources.LicenseDeviceUnlicensed, 1));

            AddLogEntryDefinition(new LogEntryDefinition(2051, LogLevel.Error, LogType.SystemLog, Resources.RecorderPluginNotConfigured, 1));

            AddLogEntryDefinition(new LogEntryDefinition(2061, LogLevel.Info, LogType.SystemLog, Resources.MediaDatabaseServerStartingServer, 0));
            AddLogEntryDefinition(new LogEntryDefinition(2062, LogLevel.Info, LogType.SystemLog, Resources.MediaDatabaseServerStoppingServer, 0));
            AddLogEntryDefinition(new LogEntryDefinition(2063, LogLevel.Info, LogType.SystemLog, Resources.MediaDatabaseServerConnectionEstablished, 0));
            AddLogEntryDefinition(new LogEntryDefinition(2064, LogLevel.Info, LogType.SystemLog, Resources.MediaDatabaseServerConnectionClosed, 0));
            AddLogEntryDefinition(new LogEntryDefinition(2065, LogLevel.Error, LogType.SystemLog, Resources.MediaDatabaseServerErrorReadingData, 0));
            AddLogEntryDefinition(new LogEntryDefinition(2066, LogLevel.Error, LogType.SystemLog, Resources.MediaDatabaseServerErrorWritingData, 0));

            // These locals are passed to the plain-definition overload just like the inline ones,
            // so ids 2070, 2071, 2072 and 2073 are routed without recurrence state. Registration
            // order has no effect on lookup, which is why 2072 may be added before 2071.
            LogEntryDefinition mediaDbRepairColumnStartDefinition = new LogEntryDefinition(2070, LogLevel.Warning, LogType.SystemLog, Resources.MediaDatabaseRepairColumnStarted, 3);
            AddLogEntryDefinition(mediaDbRepairColumnStartDefinition);
            LogEntryDefinition mediaDbRepairColumnEndDefinitionSuccess = new LogEntryDefinition(2072, LogLevel.Info, LogType.SystemLog, Resources.MediaDatabaseRepairColumnCompleted, 3);
            AddLogEntryDefinition(mediaDbRepairColumnEndDefinitionSuccess);
            LogEntryDefinition mediaDbRepairColumnEndDefinitionError = new LogEntryDefinition(2071, LogLevel.Error, LogType.SystemLog, Resources.MediaDatabaseRepairColumnError, 3);
            AddLogEntryDefinition(mediaDbRepairColumnEndDefinitionError);

            LogEntryDefinition mediaDbMinimumFreeSpaceDefinition = new LogEntryDefinition(2073, LogLevel.Warning, LogType.SystemLog, Resources.MediaDatabaseMinimumDiskSpaceReached, 1);
            AddLogEntryDefinition(mediaDbMinimumFreeSpaceDefinition);

            AddLogEntryDefinition(new LogEntryDefinition(3010, LogLevel.Info, LogType.SystemLog, Resources.DeviceCommunicationEstablished, 0));
            AddLogEntryDefinition(new LogEntryDefinition(3011, LogLevel.Info, LogType.SystemLog, Resources.DeviceCommunicationStopped, 0));
            AddLogEntryDefinition(new LogEntryDefinition(3012, LogLevel.Info, LogType.SystemLog, Resources.DeviceSettingsChanged, 0));
            AddLogEntryDefinition(new LogEntryDefinition(3013, LogLevel.Info, LogType.SystemLog, Resources.DeviceClearOverflowMode, 0));
            AddLogEntryDefinition(new LogEntryDefinition(3020, LogLevel.Error, LogType.SystemLog, Resources.DeviceSetOverflowMode, 0));
            AddLogEntryDefinition(new LogEntryDefinition(3021, LogLevel.Error, LogType.SystemLog, Resources.DeviceSettingsChangedError, 1));
            AddLogEntryDefinition(new LogEntryDefinition(3022, LogLevel.Error, LogType.SystemLog, Resources.DeviceCommunicationError, 1));

            AddLogEntryDefinition(new LogEntryDefinition(3501, LogLevel.Error, LogType.SystemLog, Resources.DeviceDriverLoadFailed, 1));

            // AuditLog entries become LogEntryAudit objects in GetLogEntry; 4014 registered ahead
            // of 4013 is fine because the table is keyed, not ordered.
            AddLogEntryDefinition(new LogEntryDefinition(4009, LogLevel.Info, LogType.AuditLog, Resources.AuditLoginApplicationUnknownOnTheSystem, 1));
            AddLogEntryDefinition(new LogEntryDefinition(4010, LogLevel.Info, LogType.AuditLog, Resources.AuditLoginUserNotRegisteredOnTheSystem, 0));
            AddLogEntryDefinition(new LogEntryDefinition(4011, LogLevel.Info, LogType.AuditLog, Resources.AuditLoginUserNotAdminPriviligesOnTheSystem, 0));
            AddLogEntryDefinition(new LogEntryDefinition(4012, LogLevel.Info, LogType.AuditLog, Resources.AuditLoginUserNotAllowedCommandApiAccess, 0));
            AddLogEntryDefinition(new LogEntryDefinition(4014, LogLevel.Info, LogType.AuditLog, Resources.AuditLoginUserNotAllowedHttpRequestAccess, 0));
            AddLogEntryDefinition(new LogEntryDefinition(4013, LogLevel.Info, LogType.AuditLog, Resources.AuditLoginUserNotAllowedExternalAccess, 0));
            AddLogEntryDefinition(new LogEntryDefinition(4015, LogLevel.Info, LogType.AuditLog, Resources.AuditLoginSuccessFromAdministration, 0));
            AddLogEntryDefinition(new LogEntryDefinition(4016, LogLevel.Info, LogType.AuditLog, Resources.AuditLoginSuccessFromCommandApi, 0));
            AddLogEntryDefinition(new LogEntryDefinition(4017, LogLevel.Info, LogType.AuditLog, Resources.AuditLoginSuccessFromExternalSource, 0));
            AddLogEntryDefinition(new LogEntryDefinition(4018, LogLevel.Info, LogType.AuditLog, Resources.AuditLoginSuccessFromHttpRequest, 0));

            AddLogEntryDefinition(new LogEntryDefinition(4040, LogLevel.Info, LogType.AuditLog, Resources.DatabaseRequestDelete, 1));

            // Each of these three ids selects a different entry subclass in GetLogEntry: 5001
            // gives LogEntryEvent, 7001 LogEntryRule and 6001 LogEntryAlert.
            AddLogEntryDefinition(new LogEntryDefinition(5001, LogLevel.Info, LogType.EventLog, Resources.GenericEventMessage, 1));
            AddLogEntryDefinition(new LogEntryDefinition(7001, LogLevel.Info, LogType.RuleLog, Resources.GenericRuleMessage, 1));
            AddLogEntryDefinition(new LogEntryDefinition(6001, LogLevel.Info, LogType.AlertLog, Resources.GenericAlertMessage, 1));

            // The archiving ids are grouped here regardless of numeric order, again with no effect
            // on lookup.
            AddLogEntryDefinition(new LogEntryDefinition(2503, LogLevel.Warning, LogType.SystemLog, Resources.MediaDatabaseArchivingSkipped, 1));
            LogEntryDefinition mediaDbArchivingStartupDefinition = new LogEntryDefinition(2500, LogLevel.Info, LogType.SystemLog, Resources.MediaDatabaseArchivingStart, 2);
            AddLogEntryDefinition(mediaDbArchivingStartupDefinition);
            LogEntryDefinition mediaDbArchivingSuccessDefinition = new LogEntryDefinition(2501, LogLevel.Info, LogType.SystemLog, Resources.MediaDatabaseArchivingSuccess, 2);
            AddLogEntryDefinition(mediaDbArchivingSuccessDefinition);
            LogEntryDefinition mediaDbArchivingErrorDefinition = new LogEntryDefinition(2502, LogLevel.Error, LogType.SystemLog, Resources.MediaDatabaseArchivingError, 2);
            AddLogEntryDefinition(mediaDbArchivingErrorDefinition);
        }

        /// <summary>
        /// Plain registration: the id maps directly to its definition, so AddLogEntry treats it as
        /// stateless and always logs it.
        /// </summary>
        static void AddLogEntryDefinition(LogEntryDefinition logEntryDefinition)
        {
            _logList.Add(logEntryDefinition.LogId, logEntryDefinition);
        }

        /// <summary>
        /// Group registration: the set id and every clear id all map to the same state object,
        /// which is how AddLogEntry and RemoveLogState later recognise any member id as part of the
        /// group. If one of the ids is already present, Add throws and any ids of the group added
        /// before it stay registered.
        /// </summary>
        static void AddLogEntryDefinition(LogEntryDefinitionState logEntryDefinitionState)
        {
            // The set-state id is the key under which each source's handler is stored in
            // _activeList, so the clear ids below must resolve to this same state to find that
            // handler.
            _logList.Add(logEntryDefinitionState.LogDefinitionSetState.LogId, logEntryDefinitionState); //reference to state
            foreach (LogEntryDefinition logEntryDefinition in logEntryDefinitionState.LogDefinitionsClearState)
            {
                _logList.Add(logEntryDefinition.LogId, logEntryDefinitionState); //reference to state
            }
        }

        /// <summary>
        /// Method to build the LogEntry (of different formats) using the LogEntry managing of state etc. associated with the LogEntryId
        /// </summary>
        /// <param name="logEntryId"></param>
        /// <param name="arguments"></param>
        /// <returns></returns>
        protected static LogEntry GetLogEntry(LogEntryId logEntryId, params string[] arguments)
        {
            // Builds an entry of the subclass matching the definition's LogType, with level, raw
            // arguments and an already formatted description filled in. It returns null when the
            // log type matches none of the five branches.
            try
            {
                // For a grouped id the state returns the specific definition for this id, so the
                // LogId cast back below matches the requested id.
                LogEntryDefinition definition = GetLogEntryDefinition(logEntryId);

                if (definition.LogEntryType == LogType.SystemLog)
                {
                    // The entry is created with an empty argument array and then given the real
                    // arguments; the description is formatted here, so string.Format throws
                    // FormatException if the template refers to a placeholder index beyond the
                    // supplied arguments, and that exception is not caught below.
                    LogEntrySystem logEntrySystem = new LogEntrySystem((LogEntryId)definition.LogId, new string[0]);
                    logEntrySystem.LogLevel = definition.LogLevel;
                    logEntrySystem.Arguments = arguments;
                    // Example: a template with {0} and arguments ["Camera 1"] produces the
                    // template text with {0} replaced by Camera 1.
                    logEntrySystem.Description = string.Format(definition.Description, arguments);
                    return logEntrySystem;
                }
                if (definition.LogEntryType == LogType.AuditLog)
                {
                    LogEntryAudit logEntryAudit = new LogEntryAudit((LogEntryId)definition.LogId, new string[0]);
                    logEntryAudit.LogLevel = definition.LogLevel;
                    logEntryAudit.Arguments = arguments;
                    logEntryAudit.Description = string.Format(definition.Description, arguments);
                    return logEntryAudit;
                }
                if (definition.LogEntryType == LogType.EventLog)
                {
                    LogEntryEvent logEntryEvent = new LogEntryEvent((LogEntryId)definition.LogId, new string[0]);
                    logEntryEvent.LogLevel = definition.LogLevel;
                    logEntryEvent.Arguments = arguments;
                    logEntryEvent.Description = string.Format(definition.Description, arguments);
                    return logEntryEvent;
                }
                if (definition.LogEntryType == LogType.RuleLog)
                {
                    LogEntryRule logEntryRule = new LogEntryRule((LogEntryId)definition.LogId, new string[0]);
                    logEntryRule.LogLevel = definition.LogLevel;
                    logEntryRule.Arguments = arguments;
                    logEntryRule.Description = string.Format(definition.Description, arguments);
                    return logEntryRule;
                }
                if (definition.LogEntryType == LogType.AlertLog)
                {
                    LogEntryAlert logEntryAlert = new LogEntryAlert((LogEntryId)definition.LogId, new string[0]);
                    logEntryAlert.LogLevel = definition.LogLevel;
                    logEntryAlert.Arguments = arguments;
                    logEntryAlert.Description = string.Format(definition.Description, arguments);
                    return logEntryAlert;
                }
            }
            catch (KeyNotFoundException)
            {
                // Only KeyNotFoundException raised inside the try is converted into a null result;
                // other exceptions propagate to the caller.
                return null;
            }
            return null;
        }

        /// <summary>
        /// Resolves an id to its concrete definition, unwrapping a group state when needed, and
        /// returns null for an unregistered id instead of throwing.
        /// </summary>
        private static LogEntryDefinition GetLogEntryDefinition(LogEntryId logEntryId)
        {
            int logEntryIdInt = (int)logEntryId;
            LogEntryDefinition logEntryDefinition = null;
            try
            {
                // The indexer throws KeyNotFoundException for an unknown id, which the catch below
                // turns into null.
                ILogEntryDefinition entry = _logList[logEntryIdInt];
                LogEntryDefinitionState logState = entry as LogEntryDefinitionState;
                if (logState != null)
                {
                    // A group state holds several definitions (one set, possibly several clears),
                    // so it is asked for the one whose id was requested.
                    logEntryDefinition = logState.GetLogEntryDefinition(logEntryIdInt);
                }
                else
                {
                    logEntryDefinition = entry as LogEntryDefinition;
                }
            }
            catch (KeyNotFoundException)
            {
                return null;
            }
            return logEntryDefinition;
        }

        /// <summary>
        /// Acts on a recurrence decision: Log forwards the entry, LogAndTerminate forwards it and
        /// then discards the source's handler, Terminate only discards the handler, and Nothing or
        /// Undefined drop the entry silently. It is called outside the _activeList lock.
        /// </summary>
        private void HandleLogResult(LogCheckResult checkResult, LogEntry logEntry)
        {
            switch (checkResult)
            {
                case LogCheckResult.Log:
                    {
                        // The level and template are always re-read from the table, so the level
                        // set on an entry by its creator is overwritten with the definition's
                        // level.
                        LogEntryDefinition definition = GetLogEntryDefinition((LogEntryId)logEntry.LogId);
                        logEntry.LogLevel = definition.LogLevel;
                        // An entry built by GetLogEntry already carries a description, so the
                        // template is formatted only when the entry arrived without one.
                        if (!logEntry.HasDescription)
                        {
                            logEntry.Description = string.Format(definition.Description, logEntry.Arguments);
                        }
                        _logReceiver.AddLogEntry(logEntry);
                        break;
                    }
                case LogCheckResult.LogAndTerminate:
                    {
                        LogEntryDefinition definition = GetLogEntryDefinition((LogEntryId)logEntry.LogId);
                        logEntry.LogLevel = definition.LogLevel;
                        if (!logEntry.HasDescription)
                        {
                            logEntry.Description = string.Format(definition.Description, logEntry.Arguments);
                        }
                        _logReceiver.AddLogEntry(logEntry);
                        // Removal happens after forwarding, so the clear entry is logged before
                        // the group is reset for this source.
                        RemoveLogState(logEntry);
                        break;
                    }
                case LogCheckResult.Terminate:
                    {
                        // The entry itself is not forwarded; only the per-source state is
                        // discarded.
                        RemoveLogState(logEntry);
                        break;
                    }
                case LogCheckResult.Nothing:
                case LogCheckResult.Undefined:
                    {
                        //nothing to do
                        break;
                    }
            }
        }

        /// <summary>
        /// Discards the handler of the entry's source for its group, so the next set event from
        /// that source starts with a fresh clone.
        /// </summary>
        private void RemoveLogState(LogEntry logEntry)
        {
            // The indexer throws KeyNotFoundException for an id not in the table; ids registered
            // as plain definitions are not states and leave _activeList untouched.
            LogEntryDefinitionState state = _logList[logEntry.LogId] as LogEntryDefinitionState;
            if (state != null)
            {
                lock (_activeList)
                {
                    Dictionary<int, ILogRecurrence> recurrenceList = null;
                    if (_activeList.TryGetValue(logEntry.SourceId, out recurrenceList))
                    {
                        // The key removed is the group's set id, whichever member id the entry
                        // carries; the per-source dictionary itself stays in _activeList even when
                        // it becomes empty.
                        recurrenceList.Remove(state.LogDefinitionSetState.LogId);
                    }
                }
            }
        }

        /// <summary>
        /// get the number of parameters for a log
        /// </summary>
        /// <param name="logEntryId">the log identifier</param>
        /// <returns>amount of parameters. If log not defined returns 0</returns>
        public static int GetNumberOfParameters(LogEntryId logEntryId)
        {
            LogEntryDefinition entry = GetLogEntryDefinition(logEntryId);
            if (entry != null)
            {
                return entry.NumberOfParameters;
            }
            return 0;
        }

        /// <summary>
        /// Get a formatted log description
        /// </summary>
        /// <param name="logEntryId">the log identifier </param>
        /// <param name="arguments">variable list of parameters required to format the description, ignore if no parameters required</param>
        /// <returns>the log description of the entry or empty string if the logEntryId does not have a description</returns>
        public static string GetLogDescription(LogEntryId logEntryId, params string[] arguments)
        {
            LogEntryDefinition definition = GetLogEntryDefinition(logEntryId);
            if (definition != null)
            {
                return string.Format(definition.Description, arguments);
            }
            return string.Empty;
        }

        /// <summary>
        /// Add a New Log Entry to the log system if it isn't ignored
        /// </summary>
        /// <param name="logEntry"></param>
        public virtual void AddLogEntry(LogEntry logEntry)
        {
            // This also fires when the id-based overload below received null from GetLogEntry.
            if (logEntry == null)
            {
                throw new ArgumentNullException("logEntry");
            }
            // Unlike the lookups above, this indexer is not guarded, so an entry with an
            // unregistered LogId throws KeyNotFoundException here.
            ILogEntryDefinition definition = _logList[logEntry.LogId];
            LogEntryDefinitionState definitionState = definition as LogEntryDefinitionState;
            if (definitionState != null)
            {
                // Undefined stays the result when a clear entry arrives for a source with no
                // active handler, which makes the entry be ignored below.
                LogCheckResult result = LogCheckResult.Undefined;
                lock (_activeList)
                {
                    // A clear entry never creates state: it is only checked against a handler that
                    // an earlier set entry from the same source created.
                    if (definitionState.IsClearState(logEntry.LogId))
                    {
                        Dictionary<int, ILogRecurrence> recurrenceClearList = null;
                        if (_activeList.TryGetValue(logEntry.SourceId, out recurrenceClearList))
                        {
                            ILogRecurrence logClearRecurrenceHandler = null;
                            if (recurrenceClearList.TryGetValue(definitionState.LogDefinitionSetState.LogId, out logClearRecurrenceHandler))
                            {
                                // false tells the handler this is a clear event;
                                // LogIgnoreRecurrenceHandler answers LogAndTerminate,
                                // LogTimeRecurrenceHandler applies its time window as usual.
                                result = logClearRecurrenceHandler.CheckLog(false);
                            }
                        }
                    }
                    else
                    {
                        ILogRecurrence logSetRecurrenceHandler = null;
                        Dictionary<int, ILogRecurrence> recurrenceSetList = null;
                        // First event from this source: a new per-source dictionary is created
                        // together with a cloned handler, so sources never share recurrence state.
                        if (!_activeList.TryGetValue(logEntry.SourceId, out recurrenceSetList))
                        {
                            recurrenceSetList = new Dictionary<int, ILogRecurrence>();
                            logSetRecurrenceHandler = definitionState.RecurrenceHandler.Clone();
                            recurrenceSetList.Add(definitionState.LogDefinitionSetState.LogId, logSetRecurrenceHandler);
                            _activeList.Add(logEntry.SourceId, recurrenceSetList);
                        }
                        else
                        {
                            // The source is known but this group is not yet active for it, for
                            // instance after RemoveLogState, so a fresh clone is added.
                            if (!recurrenceSetList.TryGetValue(definitionState.LogDefinitionSetState.LogId, out logSetRecurrenceHandler))
                            {
                                logSetRecurrenceHandler = definitionState.RecurrenceHandler.Clone();
                                recurrenceSetList.Add(definitionState.LogDefinitionSetState.LogId, logSetRecurrenceHandler);
                            }
                        }
                        // true marks a set event; with LogIgnoreRecurrenceHandler the first one
                        // from a source logs and repeats return Nothing until a clear arrives.
                        result = logSetRecurrenceHandler.CheckLog(true);
                    }
                }
                // The handler is consulted under the lock, but logging and any state removal
                // happen after it is released; RemoveLogState takes the lock again on its own.
                if (result != LogCheckResult.Undefined)
                {
                    HandleLogResult(result, logEntry);
                }
            }
            else
            {
                // Stateless ids bypass _activeList entirely and are always forwarded.
                HandleLogResult(LogCheckResult.Log, logEntry);
            }
        }

        /// <summary>
        /// Add a new log entry
        /// </summary>
        /// <param name="logEntryId">the log identifier</param>
        /// <param name="arguments">variable list of parameters required to format the description, ignore if no parameters required</param>
        public virtual void AddLogEntry(LogEntryId logEntryId, params string[] arguments)
        {
            // If GetLogEntry returns null, the overload below throws ArgumentNullException.
            LogEntry logEntry = GetLogEntry(logEntryId, arguments);
            AddLogEntry(logEntry);
        }
    }

    /// <summary>
    /// A log recurence handler that create the logs that should be processed directly without doing anything else.
    /// </summary>
	public class LogIgnoreRecurrenceHandler : ILogRecurrence
    {
        /// <summary>
        /// Set by the first set event; a fresh clone starts false, which is what lets a group log
        /// again after it was removed by RemoveLogState.
        /// </summary>
        bool _initiated;

        #region ILogRecurrence Members

        /// <summary>
        /// Check if it is time to take a log
        /// </summary>
        /// <param name="setState">True to take a log, false to measure if a log should be done.</param>
        /// <returns></returns>
        public LogCheckResult CheckLog(bool setState)
        {
            if (!setState)
            {
                // A clear is always reported as LogAndTerminate, regardless of whether a set was
                // seen; AddLogEntry only calls it when a handler already exists.
                return LogCheckResult.LogAndTerminate;
            }
            if (_initiated)
                return LogCheckResult.Nothing;
            _initiated = true;
            return LogCheckResult.Log;
        }

        /// <summary>
        /// Creates a new ILogRecurrence instance.
        /// </summary>
        /// <returns></returns>
        public ILogRecurrence Clone()
        {
            // Returns an uninitialized instance, which is how each source gets its own first-time
            // Log.
            return new LogIgnoreRecurrenceHandler();
        }

        #endregion
    }

    /// <summary>
    /// A log recurence handler that handles recurrence based on time.
    /// </summary>
	public class LogTimeRecurrenceHandler : ILogRecurrence
    {
        /// <summary>
        /// Minimum interval between two logged events; a zero interval logs every call whose time
        /// reading is strictly later than the last logged one.
        /// </summary>
        TimeSpan _timeBetweenLog;
        /// <summary>
        /// Time of the last call that returned Log, in local time from DateTime.Now; calls answered
        /// with Nothing do not move it.
        /// </summary>
        DateTime _lastRun;
        bool _initiated;
        /// <summary>
        /// Creates a new LogTimeRecurrenceHandler
        /// </summary>
        /// <param name="timeBetweenLog">Time in timespan between each log should be done</param>
        public LogTimeRecurrenceHandler(TimeSpan timeBetweenLog)
        {
            _timeBetweenLog = timeBetweenLog;
        }

        #region ILogRecurrence Members

        /// <summary>
        /// Check if it is time to take a log
        /// </summary>
        /// <param name="setState">True to take a log, false to measure if a log should be done.</param>
        /// <returns></returns>
        public LogCheckResult CheckLog(bool setState)
        {
            if (_initiated)
            {
                // The comparison is strict. Example with a 5 minute interval: a log at 10:00 sets
                // _lastRun, a call at 10:03 returns Nothing, a call at 10:06 returns Log and moves
                // _lastRun to 10:06.
                if (_lastRun + _timeBetweenLog < DateTime.Now)
                {
                    _lastRun = DateTime.Now;
                    return LogCheckResult.Log;
                }
                return LogCheckResult.Nothing;
            }
            // The very first call always logs and starts the interval.
            _initiated = true;
            _lastRun = DateTime.Now;
            return LogCheckResult.Log;
        }

        /// <summary>
        /// Create a new ILogRecurrence instance
        /// </summary>
        /// <returns></returns>
        public ILogRecurrence Clone()
        {
            // The clone keeps the interval but starts uninitialized, so each source's first event
            // is logged immediately.
            return new LogTimeRecurrenceHandler(_timeBetweenLog);
        }

        #endregion
    }

    /// <summary>
    /// A log recurence handler that handles recurrence based on events.
    /// </summary>
	public class LogCountRecurrenceHandler : ILogRecurrence
    {
        #region ILogRecurrence Members

        /// <summary>
        /// Check if it is time to take a log
        /// </summary>
        /// <param name="setState">True to take a log, false to measure if a log should be done.</param>
        /// <returns></returns>
        public LogCheckResult CheckLog(bool setState)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Create a new ILogRecurrence instance
        /// </summary>
        /// <returns></returns>
        public ILogRecurrence Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
