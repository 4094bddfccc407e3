/*
 * Registers handlers for the server's command types, maps failures at the server interface to
 * client-facing exceptions, writes server log entries, attaches recorders by storing their
 * licenses in the configuration data set, updates license data and raises status messages.
 * HandleRecorderConnectedLegacy admits an attach only while a counter guarded by
 * runningAttachsLock is below a limit. It then calls HandleRecorder, which fetches the recorder
 * license and writes it into configuration under the configuration cache write lock. Every shown
 * access to LicenseManager locks that same object, so license reads and updates run one at a time.
 * LogInternal converts failures through HandleException, while UpdateLicense logs its own failures
 * and rethrows the original exception.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Backup;
using VideoOS.Common.Integration.ClusterManager;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using static VideoOS.Common.Integration.Data;
using VideoOS.Common.Integration.Discovery;
using VideoOS.Common.Integration.GlobalVersion;
using VideoOS.Common.Integration.Health;
using VideoOS.Common.Integration.Hubs;
using VideoOS.Common.Integration.LicenseInfo;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Restoring;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Integration.ServerLoggingServices;
using VideoOS.Common.Integration.ServerMaintenance;
using VideoOS.Common.Integration.ServerSettingsServices;
using VideoOS.Common.Integration.UpgradeAssistant;
using VideoOS.Licensing;
using VideoOS.Management.Common.Model;
using VideoOS.Rules.Interfaces;
using VideoOS.Server.CommandHandler;
using VideoOS.Server.Administration;
using VideoOS.Rules;
using VideoOS.Server.Hardware;
using VideoOS.Common.ServerLog;
using VideoOS.Management.Common.Extensions;
using VideoOS.Common.Integration.Logging.Internal;
using VideoOS.Common.Integration.PtzContextLog;
using static VideoOS.Common.Integration.Logging.AuditAndSystemLoggingExtensions;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Server
{
    internal sealed partial class Server : IServerServiceSupport, IServer, IRuleActionDataProvider, ISecretServerRuleActionDataProvider, VideoOS.Common.Integration.IDiscoveryEngine, IServerCommandAPI, IServerEnterpriseServerConnector, IServerManagement
    {
        /// <summary>
        /// Explicit interface implementation that hands ISecretServerRuleActionDataProvider
        /// consumers this server instance itself. DebuggerStepThrough makes the debugger step over
        /// the getter.
        /// </summary>
        Server ISecretServerRuleActionDataProvider.Server
        {
            [DebuggerStepThrough]
            get { return this; }
        }
        /// <summary>
        /// Exposes the RuleEngine property through IRuleActionDataProvider, so rule action code
        /// reaches the engine through the interface.
        /// </summary>
        IRuleEngine IRuleActionDataProvider.RuleEngine
        {
            [DebuggerStepThrough]
            get { return this.RuleEngine; }
        }

        #region Security

        /// <summary>
        /// Resolves a token string to an identity through TokenHandler. Expired and Invalid
        /// statuses throw ServerApiException with separate resource messages, so clients can tell a
        /// stale token from a bad one. Any other status returns the token's Identity.
        /// </summary>
        private VideoOS.Management.Common.Identity GetIdentityFromTokenEx(string token)
        {
            VideoOS.Common.Integration.Security.TokenStatus status;

            // The status comes back through the out parameter and is checked before securityToken
            // is used.
            VideoOS.Common.Integration.Security.SecurityToken securityToken = TokenHandler.GetToken(token, out status);
            if (status == VideoOS.Common.Integration.Security.TokenStatus.Expired)
            {
                throw new VideoOS.Common.Integration.ServerApiException(Properties.Resources.IServerApiExpiredToken);
            }

            if (status == VideoOS.Common.Integration.Security.TokenStatus.Invalid)
            {
                throw new VideoOS.Common.Integration.ServerApiException(Properties.Resources.IServerApiInvalidToken);
            }

            return securityToken.Identity;
        }

        #endregion

        #region Command processor initialization

        /// <summary>
        /// Binds each command type to one handler instance and an executor type on
        /// CommandProcessor. The logger adapter is assigned first and wraps this server's ILogger
        /// in the legacy logging interface. Depending on what they need, handlers receive this
        /// server, ServerEnvironment, the rule engine, VmoClientFactory or nothing. The third
        /// argument picks which executor type a command is dispatched to.
        /// </summary>
        private void InitializeCommandProcessor()
        {
            // Setup the command processor utilized by the various commands implemented on the configuration, security
            // etc. managers.
            CommandProcessor.Logger = new VideoOS.Utilities.Telemetry.LegacyILogAdapter(logger);

            // Configuration and security manager updates, including the analyze variant, and both
            // notification commands are registered on Dedicated1.
            CommandProcessor.Register( typeof( UpdateConfigurationManagerCommand ),
                new UpdateConfigurationManagerCommandHandler( this ), ExecutorType.Dedicated1 );

            CommandProcessor.Register( typeof( UpdateSecurityManagerCommand ),
                new UpdateSecurityManagerCommandHandler( this ), ExecutorType.Dedicated1 );

            CommandProcessor.Register( typeof( AnalyzeUpdateSecurityManagerCommand ),
                new AnalyzeUpdateSecurityManagerCommandHandler( this ), ExecutorType.Dedicated1 );

            CommandProcessor.Register( typeof( SendNotificationCommand ),
                new SendNotificationCommandHandler( this ), ExecutorType.Dedicated1 );

            CommandProcessor.Register( typeof( SendMultiNotificationCommand ),
                new SendMultiNotificationCommandHandler( this ), ExecutorType.Dedicated1 );

            // Recorder status and hardware read-only settings updates use the Normal executor
            // type.
            CommandProcessor.Register( typeof( RecorderStatusCommand ),
                new RecorderStatusCommandHandler( this ), ExecutorType.Normal );

            CommandProcessor.Register( typeof( UpdateHardwareReadOnlySettingsCommand ),
                new UpdateHardwareReadOnlySettingsCommandHandler( this ), ExecutorType.Normal );

            // The driver update handler takes only ServerEnvironment, not the server, and runs on
            // ThreadPool.
            CommandProcessor.Register( typeof( UpdateHardwareDriverCommand ),
                new UpdateHardwareDriverCommandHandler(ServerEnvironment), ExecutorType.ThreadPool );

            CommandProcessor.Register( typeof( SetRecorderShutdownStateCommand ), new SetRecorderShutdownStateCommandHandler(),
                ExecutorType.Normal );

            // The rule configuration handler gets the _ruleEngine field directly rather than going
            // through the RuleEngine property.
            CommandProcessor.Register( typeof( ConfigureRulesCommand ), new VideoOS.Common.Integration.Command.ConfigureRulesCommandHandler(_ruleEngine),
                ExecutorType.Dedicated1 );

            // Rule action execution receives both ServerEnvironment and this server, which also
            // serves as the IRuleActionDataProvider.
            CommandProcessor.Register( typeof( ExecuteRuleActionsCommand ), new ExecuteRuleActionsCommandHandler(ServerEnvironment, this),
                ExecutorType.ThreadPool );

            CommandProcessor.Register( typeof( DatabaseOperationCommand ),
                new DatabaseOperationCommandHandler( this ), ExecutorType.Normal );

            CommandProcessor.Register( typeof( UpdateRecorderStatusCommand ),
                new UpdateRecorderStatusCommandHandler( this ), ExecutorType.ThreadPool );

            CommandProcessor.Register( typeof( HardwareScanCommand ),
                new HardwareScanCommandHandler( this ), ExecutorType.Normal );

            // All four PTZ commands (absolute position, reserve, release, stop) are Normal and are
            // built on this server.
            CommandProcessor.Register(typeof(GetAbsolutePtzPositionCommand),
                new GetAbsolutePtzPositionCommandHandler(this), ExecutorType.Normal);

            CommandProcessor.Register(typeof(PtzReserveSessionCommand),
                new PtzReserveSessionCommandHandler(this), ExecutorType.Normal);

            CommandProcessor.Register(typeof(PtzReleaseSessionCommand),
                new PtzReleaseSessionCommandHandler(this), ExecutorType.Normal);

            CommandProcessor.Register(typeof(PtzStopSessionCommand),
                new PtzStopSessionCommandHandler(this), ExecutorType.Normal);

            CommandProcessor.Register( typeof( HardwareSetupInformationCommand ),
                new HardwareSetupInformationCommandHandler(ServerEnvironment,this), ExecutorType.Normal );

            CommandProcessor.Register( typeof( SynchronizeDevicePresetsCommand ),
                new SynchronizeDevicePresetsCommandHandler( this ), ExecutorType.Normal );

            CommandProcessor.Register( typeof( SetMatrixViewCommand ),
                new SetMatrixViewCommandHandler( this ), ExecutorType.Normal );

            CommandProcessor.Register( typeof( TriggerEventAsGlobalCommand ),
                new TriggerEventAsGlobalCommandHandler( this ), ExecutorType.ThreadPool );

            // The video wall handler depends only on VmoClientFactory.
            CommandProcessor.Register( typeof( VideoWallCommand ),
                new VideoWallCommandHandler( VmoClientFactory ), ExecutorType.Dedicated1 );

            CommandProcessor.Register( typeof( ActivateUserDefinedEventOnRemoteSiteCommand ),
                new ActivateUserDefinedEventOnRemoteSiteCommandHandler(), ExecutorType.Dedicated1 );

            CommandProcessor.Register( typeof( ReportMediaStatusCommand ),
                new ReportMediaStatusCommandHandler(), ExecutorType.Dedicated1 );

            CommandProcessor.Register(typeof(AuditLogCommand),
                new AuditLogCommandHandler(ServerEnvironment),
                ExecutorType.Normal);

            CommandProcessor.Register(typeof(ReplaceHardwareCommand),
                new ReplaceHardwareCommandHandler(ServerEnvironment),
                ExecutorType.Normal);

            CommandProcessor.Register(typeof(ServerFileSystemOperationCommand),
                new ServerFileSystemOperationCommandHandler(),
                ExecutorType.Normal);

            CommandProcessor.Register(typeof(AddBookmarkCommand),
                new AddBookmarkCommandHandler(VmoClientFactory),
                ExecutorType.Normal);

            CommandProcessor.Register(typeof(ActivateArchivingCommand),
                new ActivateArchivingCommandHandler(),
                ExecutorType.Dedicated1);

            CommandProcessor.Register(typeof(CleanupHardwareDefinitionsCommand),
                new CleanupHardwareDefinitionsCommandHandler(),
                ExecutorType.Dedicated1);

            CommandProcessor.Register(typeof(BackupConfigCommand),
                new BackupConfigCommandHandler(this),
                ExecutorType.Dedicated1);

            CommandProcessor.Register(typeof(EdgeStorageRetrievalCommand),
                new EdgeTaskCommandHandler(this),
                ExecutorType.Dedicated1);

            CommandProcessor.Register(typeof(ReportMediaCommittedToDatabaseCommand),
                new ReportMediaCommittedToDatabaseCommandHandler(this),
                ExecutorType.Dedicated1);

            CommandProcessor.Register(typeof(ReportManualRecordingStateCommand),
                new ReportManualRecordingStateCommandHandler(this),
                ExecutorType.Dedicated1);

            CommandProcessor.Register(typeof(EdgeJobUpdatedCommand),
                new EdgeJobUpdatedCommandHandler(this),
                ExecutorType.Dedicated1);

            // DRARIVELActionExecuteCommand and its DRARIVELAction2 counterpart share the
            // ThreadPool executor type.
            CommandProcessor.Register(typeof(DRARIVELActionExecuteCommand),
                new DRARIVELActionExecuteCommandHandler(this),
                ExecutorType.ThreadPool);

            CommandProcessor.Register(typeof(DRARIVELAction2ExecuteCommand),
                new DRARIVELAction2ExecuteCommandHandler(this),
                ExecutorType.ThreadPool);

            // The delete handler gets its own ConfigurationDataSetLoader over Data, the same kind
            // of loader HandleRecorder builds.
            CommandProcessor.Register(typeof(DeleteConfigurationItemCommand),
                new DeleteConfigurationItemCommandHandler(ServerEnvironment, new ConfigurationDataSetLoader(Data)),
                ExecutorType.Dedicated1);

            // Hardware network settings, ping and the hardware user commands that follow are all
            // ThreadPool registrations taking ServerEnvironment.
            CommandProcessor.Register(typeof(SetHardwareNetworkSettingsCommand),
                new SetHardwareNetworkSettingsCommandHandler(ServerEnvironment),
                ExecutorType.ThreadPool);

            CommandProcessor.Register(typeof(GetHardwareNetworkSettingsCommand),
                new GetHardwareNetworkSettingsCommandHandler(ServerEnvironment),
                ExecutorType.ThreadPool);

            CommandProcessor.Register(typeof(PingDeviceCommand),
                new PingDeviceCommandHandler(ServerEnvironment),
                ExecutorType.ThreadPool);

            CommandProcessor.Register(typeof(GetHardwareUsersCommand),
                new GetHardwareUsersCommandHandler(ServerEnvironment),
                ExecutorType.ThreadPool);

            CommandProcessor.Register(typeof(DeleteHardwareUserCommand),
                new DeleteHardwareUserCommandHandler(ServerEnvironment),
                ExecutorType.ThreadPool);

            CommandProcessor.Register(typeof(AddHardwareUserCommand),
                new AddHardwareUserCommandHandler(ServerEnvironment),
                ExecutorType.ThreadPool);

            CommandProcessor.Register(typeof(UpdateEvidenceLockSizesCommand),
                new UpdateEvidenceLockSizesCommandHandler(ServerEnvironment),
                ExecutorType.Dedicated1);

            // EvidenceLockOnOldRecorderCommand2 is the only registration here that uses
            // Dedicated2.
            CommandProcessor.Register(typeof(EvidenceLockOnOldRecorderCommand2),
                new EvidenceLockOnOldRecorderCommandHandler(ServerEnvironment),
                ExecutorType.Dedicated2);

            CommandProcessor.Register(typeof(SetupInitialHardwareUserCommand),
                new SetupInitialHardwareUserCommandHandler(ServerEnvironment),
                ExecutorType.ThreadPool);

            CommandProcessor.Register(typeof(FirmwareUpgradeCommand),
                new FirmwareUpgradeCommandHandler(ServerEnvironment),
                ExecutorType.Dedicated1);

            // The chunk upload handler also gets the ServerLogManager singleton.
            CommandProcessor.Register(typeof(UploadFileChunkCommand),
                new UploadFileChunkCommandHandler(ServerEnvironment, ServerLogManager.Instance),
                ExecutorType.Dedicated1);

            CommandProcessor.Register(typeof(FileUploadToRecorderCommand),
                new FileUploadToRecorderCommandHandler(ServerEnvironment),
                ExecutorType.Dedicated1);
            
            CommandProcessor.Register(typeof(CheckExternalRecorderRegistrationCommand),
                new CheckExternalRecorderRegistrationCommandHandler(ServerEnvironment),
                ExecutorType.Dedicated1);
            
            // The MS failover status handler gets a fresh DPAPIProtectionProvider.
            CommandProcessor.Register(typeof(CheckMsFailoverStatusCommand),
                new CheckMsFailoverStatusCommandHandler(ServerEnvironment, new DPAPIProtectionProvider()),
                ExecutorType.Dedicated1);
        }

        #endregion

        #region General exception handling

        /// <summary>
        /// Takes an error exception and outputs it to the trace and logs a message to the server log.
        /// </summary>
        /// <param name="ex">The exception to be handled.</param>
        /// <returns>The error message if it should be handled overly nice or the exception it is generic.</returns>
        private Exception HandleException(Exception ex)
        {
            // ToString includes the stack trace and any inner exceptions, so the trace keeps full
            // detail even though the returned exception may carry only a resource message.
            Trace.WriteLine("HandleException - " + ex.ToString());
            // Every exception passed in is logged as an error, including ones that are later
            // returned unchanged.
            logger.LogError("Unhandled exception on server interface: {Exception}", ex);

            // A System.Data DBConcurrencyException becomes DatabaseConcurrencyException with the
            // original kept as the inner exception.
            if (ex is DBConcurrencyException)
                return new DatabaseConcurrencyException(Properties.Resources.IServerSqlConcurrencyError, ex);
            // Database exceptions are classified by their Number; the type test comes before the
            // cast, so dbEx is not null here.
            if (ex is VideoOS.Utilities.Database.DatabaseException)
            {
                VideoOS.Utilities.Database.DatabaseException dbEx = ex as VideoOS.Utilities.Database.DatabaseException;
                // Number 10054 additionally writes DatabaseConnectionLost to the server log and
                // the system log. Execution still falls through to the switch, where 10054 reaches
                // the default case and becomes the generic SQL error.
                if (dbEx.Number == 10054)
                {
                    ServerLogManager.Instance.AddLogEntry(LogEntryId.DatabaseConnectionLost);
                    AuditAndSystemLogger.SystemLog(
                        LogLevel.Error,
                        LogEntryId.DatabaseConnectionLost,
                        Guid.Empty,
                        Environment.MachineName,
                        SourceType.Server,
                        () => VideoOS.Common.Integration.Properties.LogDefinitions.DatabaseConnectionLost);
                }
                // Example: Number 2627 returns the unique index or constraint message, and 547
                // returns the same DatabaseConcurrencyException type that DBConcurrencyException
                // produces.
                switch (dbEx.Number)
                {
                    case 547:
                        return new DatabaseConcurrencyException(Properties.Resources.IServerSqlConcurrencyError, ex);
                    case 2601:
                    case 2627:
                        return new ServerServiceException(Properties.Resources.IServerSqlUniqueIndexOrConstraintViolation, ex);
                    case 65000:
                        // Only the 65000 and 65001 cases pass dbEx.Number into the new exception
                        // alongside the message.
                        return new ServerServiceException(Properties.DatabaseResources.RegisterSecurityObjectFailed, dbEx.Number, ex);
                    case 65001:
                        return new ServerServiceException(Properties.DatabaseResources.UnregisterSecurityObjectFailed, dbEx.Number, ex);
                    default:
                        return new ServerServiceException(Properties.Resources.IServerSqlError, ex);
                }
            }
            // An existing ServerServiceException is returned as is, so its message and stack reach
            // the caller unchanged.
            if (ex is VideoOS.Common.Integration.ServerServiceException)
                return ex;
            // Anything else is wrapped in the generic internal error with the original as the
            // inner exception. The method returns rather than throws, so callers write throw
            // HandleException(ex).
            return new ServerServiceException(Properties.Resources.IServerInternalError, ex);
        }

        #endregion

        #region Log Management

        /// <summary>
        /// Adds a single entry through ServerLogManager. Any failure is logged and rethrown in the
        /// mapped form that HandleException returns.
        /// </summary>
        internal void LogInternal(VideoOS.Common.Integration.LogEntry logEntry)
        {
            try
            {
                ServerLogManager.Instance.AddLogEntry(logEntry);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        
        /// <summary>
        /// Array overload of LogInternal; the whole batch goes to AddLogEntries in one call.
        /// </summary>
        internal void LogInternal(VideoOS.Common.Integration.LogEntry[] logEntries)
        {
            try
            {
                // Failures other than OutOfMemoryException are mapped by HandleException; the bare
                // throw below rethrows OutOfMemoryException with its original stack.
                ServerLogManager.Instance.AddLogEntries(logEntries);
            }
            catch (OutOfMemoryException oome)
            {
                // Rethrow OOME, it will corrupt the application state anyway...
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        #endregion

        #region Central connect files

        /// <summary>
        /// Entry point that limits how many recorder attaches run at once. When no slot is free,
        /// the caller sleeps for a random time and then gets a TimeoutException. No configuration
        /// work happens on that path.
        /// </summary>
        internal void HandleRecorderConnectedLegacy(System.Guid recorderId, ICallContextInfo callContextInfo)
        {
            // Wait to collect data if there is a lot of requests going on
            if (!RequestAttachRecorderWork())
            {
                // Try spacing it out a bit.
                Random r = new Random();
                // Random.Next excludes its upper bound and Thread.Sleep takes milliseconds. With
                // ConnectWaitMin 1000 and ConnectWaitMax 5000, the thread sleeps between 1000 and
                // 4999 ms before throwing.
                System.Threading.Thread.Sleep(
                    r.Next(ServerConfig.Instance.RecorderCommunicationConfiguration.ConnectWaitMin,
                        ServerConfig.Instance.RecorderCommunicationConfiguration.ConnectWaitMax));

                // throw and unable to get DFS lock exception
                throw new TimeoutException("Unable to obtain the configuration lock within the specified time.");
            }

            // The slot was taken by RequestAttachRecorderWork. The finally returns it even when
            // HandleRecorder throws; without it each failure would leave the counter one higher,
            // until every attach is refused.
            try
            {
                // Runs only while this caller holds an attach slot.
                HandleRecorder(recorderId, callContextInfo);
            }
            finally
            {

                ReleaseAttachRecorderWork();
            }
        }
        /// <summary>
        /// Stores the recorder's license in configuration. The license is requested before the
        /// write lock is taken, so that call does not hold the configuration cache lock. The
        /// lookup, the change and the database write then happen under that single write lock.
        /// </summary>
        internal void HandleRecorder(System.Guid recorderId, ICallContextInfo callContextInfo)
        {
            // Collect recorder license (safe to do here as we are the only one attaching a recorder at this time, and this method do
            // not interact with the config database)
            byte[] recorderLicense = RequestRecorderLicense(recorderId);

            // The manager works on a data set from a new loader over Data and is disposed when the
            // using block ends.
            using (ConfigurationManager manager = new ConfigurationManager(new ConfigurationDataSetLoader(Data)))
            {
                // Entered inside the using block and released in finally, so an exception from the
                // lookup, the add or the database write cannot leave the cache locked.
                this.Data.ConfigurationDataSetCacheLock.EnterWriteLock();
                try
                {
                    VideoOS.Common.Integration.Configuration.License recorderLicenseConfig = null;
                    try
                    {
                        // A missing license makes the indexer throw
                        // ConfigurationItemNotFoundException. That exception is swallowed, so
                        // recorderLicenseConfig stays null and the add branch runs.
                        recorderLicenseConfig = manager.Licenses[recorderId];
                    }
                    catch (VideoOS.Common.Integration.Configuration.ConfigurationItemNotFoundException) // not such license, so try create it
                    {
                    }

                    // Either adds a new license row keyed by recorderId or overwrites the bytes of
                    // the existing one, so a repeated attach replaces rather than duplicates.
                    if (recorderLicenseConfig == null) // No license found, so add
                    {
                        manager.Licenses.Add(recorderId, recorderLicense);
                    }
                    else
                    {
                        recorderLicenseConfig.DataAsBytes = recorderLicense;
                    }

                    // Update the config database
                    VideoOS.Common.Integration.Configuration.ConfigurationDataSet connectChanges = manager.Dataset.GetChanges();
                    // Only the changed rows from GetChanges are written, together with the call
                    // context of the request.
                    this.Data.WriteConfigurationDataSetChangesToDatabase(connectChanges, callContextInfo);
                }
                finally
                {
                    this.Data.ConfigurationDataSetCacheLock.ExitWriteLock();
                }
            }
        }
        /// <summary>
        /// The check and the increment happen under one lock, so two threads cannot both pass at
        /// the limit. Example: with a limit of 4 and runningAttachs at 3, the first caller raises
        /// it to 4 and gets true, and the next caller sees 4 and gets false. Every true result must
        /// be matched by exactly one ReleaseAttachRecorderWork call.
        /// </summary>
        public bool RequestAttachRecorderWork()
        {
            lock (runningAttachsLock)
            {
                if (runningAttachs >= RecorderCommunication.RecorderCommManager.MaxSimultaniousRecorderConfigRequests)
                    return false;
                runningAttachs++;
            }
            return true;
        }
        /// <summary>
        /// Decrements under the same lock without a lower bound, so an unmatched call would let the
        /// counter go negative and admit extra attaches.
        /// </summary>
        public void ReleaseAttachRecorderWork()
        {
            lock (runningAttachsLock)
            {
                runningAttachs--;
            }
        }

        /// <summary>
        /// Provides a method to connect to the recorder to obtain the activation license.
        /// </summary>
        /// <param name="recorderId"></param>
        /// <returns></returns>
        internal byte[] RequestRecorderLicense(System.Guid recorderId)
        {
            // Locking the LicenseManager object itself serializes this read with
            // UpdateLicenseOwner, UpdateSitesInformation and UpdateLicense, which all take the
            // same lock.
            lock (LicenseManager)
            {
                return LicenseManager.GetRecorderLicense(recorderId);
            }
        }

        /// <summary>
        /// Replaces the owner license XML on LicenseManager under the shared lock.
        /// </summary>
        internal void UpdateLicenseOwner(string ownerLicense)
        {
            lock (LicenseManager)
            {
                LicenseManager.LicenseOwnerXml = ownerLicense;
            }
        }

        /// <summary>
        /// Replaces the sites information XML on LicenseManager under the shared lock.
        /// </summary>
        internal void UpdateSitesInformation(string sitesInfo)
        {
            lock (LicenseManager)
            {
                LicenseManager.SitesInformationXml = sitesInfo;
            }
        }

        /// <summary>
        /// Parses licenseBytes into a license document and applies it with the given option, all
        /// under the LicenseManager lock. A success status message follows once the lock is
        /// released.
        /// </summary>
        internal void UpdateLicense(byte[] licenseBytes, VideoOS.Common.Interfaces.Licensing.LicenseUpdateOption updateOption)
        {
            // Both failure paths report and rethrow the original exception, and the finally still
            // schedules a license check. That check also runs on the OutOfMemoryException path.
            try
            {
                lock (LicenseManager)
                {
                    // A new loader is created for each update from LicenseFactory; parsing errors
                    // from CreateLicenseDocument surface in the catch blocks below.
                    VideoOS.Common.Interfaces.Licensing.ILicenseLoader loader = VideoOS.Common.Integration.LicenseInfo.LicenseFactory.CreateLicenseLoader();
                    VideoOS.Common.Interfaces.Licensing.ILicenseDocument licenseDocument = loader.CreateLicenseDocument(licenseBytes);

                    LicenseManager.UpdateLicense(licenseDocument, updateOption);
                }

                OnStatusMessage(Properties.Resources.StatusLicenseUpdated);
            }
            catch (LicenseException lex)
            {
                // The error number is formatted with the invariant culture, so the same text
                // reaches the status message, the server log entry and the system log.
                OnStatusMessage(LogEntryId.LicenseUpdateFailed, lex.ErrorNumber.ToString(CultureInfo.InvariantCulture));
                ServerLogManager.Instance.AddLogEntry(LogEntryId.LicenseUpdateFailed, new[] { lex.ErrorNumber.ToString(CultureInfo.InvariantCulture) });
                AuditAndSystemLogger.SystemLog(LogLevel.Warning, LogEntryId.LicenseUpdateFailed, Guid.Empty, Environment.MachineName, SourceType.Server, 
                    () => VideoOS.Common.Integration.Properties.LogDefinitions.LicenseUpdateFailed, lex.ErrorNumber.ToString(CultureInfo.InvariantCulture));
                // A bare throw keeps the LicenseException's original stack for the caller.
                throw;
            }
            catch (OutOfMemoryException oome)
            {
                // Rethrow OOME, it will corrupt the application state anyway...
                throw;
            }
            catch (Exception e)
            {
                // Other failures are reported the same three ways, using the exception message as
                // the log argument, before being rethrown unchanged.
                OnStatusMessage(LogEntryId.LicenseUpdateFailed, e.Message);
                ServerLogManager.Instance.AddLogEntry(LogEntryId.LicenseUpdateFailed, new[] { e.Message });
                AuditAndSystemLogger.SystemLog(LogLevel.Warning, LogEntryId.LicenseUpdateFailed, Guid.Empty, Environment.MachineName, SourceType.Server,
                    () => VideoOS.Common.Integration.Properties.LogDefinitions.LicenseUpdateFailed, e.Message);
                throw;
            }
            finally
            {
                // Wether the license update was successful or not we need to trigger building the state license
                // as we might just checkin the buildstate under the assumption that the license has been updated.
                ScheduleLicenseCheck();
            }
        }

        #endregion

        #region Status messages

        /// <summary>
        /// Internal method to convert to a log message so it is traced to the log file
        /// </summary>
        /// <param name="message">The description of the status message to be logged (traced) and in internal subscribe scenarios passed along to the Shell side of the integration</param>
        internal void OnStatusMessage(string message)
        {
            // Nothing is logged or raised when there are no subscribers or the message is null or
            // empty. Without a handler, the message does not reach the log either.
            if (StatusMessage != null && !string.IsNullOrEmpty(message))
            {
                logger.LogInformation("{StatusMessage}", message);
                // Subscribers receive the message with a UTC timestamp taken at the time of
                // raising.
                StatusMessage(this, new StatusMessageEventArgs(DateTime.UtcNow, message));
            }
        }

        /// <summary>
        /// Internal method to convert to a log message so it is traced to the log file
        /// </summary>
        /// <param name="messageFormat">The description of the status message to be logged (traced) with format specifiers and in internal subscribe scenarios passed along to the Shell side of the integration</param>
        /// <param name="args">An array of values to format. Notice the IFormatProvider is fixed to be the InvariantCulture format.</param>
        internal void OnStatusMessage(string messageFormat, params object[] args)
        {
            // Formatting always uses the invariant culture. Example: format "{0} done" with
            // argument 1234.5 gives "1234.5 done" whatever the server's locale. The result then
            // passes through the same subscriber and empty checks.
            string s = string.Format(CultureInfo.InvariantCulture, messageFormat, args);
            OnStatusMessage(s);
        }

        /// <summary>
        /// Internal method to convert to a status message for the Management Client
        /// </summary>
        /// <param name="logEntryId">Uses the existing ID on LogEntryId, IS is responsible for updating this with more.
        /// messages for the management client, those should have logentry id > 5000</param>
        /// <param name="arguments">Optionally arguments to the log message (in case the includes variables)</param>
        internal void OnStatusMessage(LogEntryId logEntryId, params string[] arguments)
        {
            // The text comes from LogManagerBase for this log entry id with the arguments filled
            // in. It is then subject to the same subscriber and empty checks as the string
            // overload, but is logged under a Description template.
            string statusMessage = LogManagerBase.GetLogDescription(logEntryId, arguments);

            if (StatusMessage != null && !string.IsNullOrEmpty(statusMessage))
            {
                logger.LogInformation("{Description}", statusMessage);
                StatusMessage(this, new StatusMessageEventArgs(DateTime.UtcNow, statusMessage));
            }
        }
        #endregion
    }
}
