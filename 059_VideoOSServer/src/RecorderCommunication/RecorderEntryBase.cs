/*
 * Represents one connected recording server on the management side, holding its identity, status
 * and configuration version counters. Outgoing commands and responses are put on two thread-pool
 * message processors, and their actual sending happens later on those processors' threads. Before
 * a configuration, security or token update command is logged, ProcessMessageBase stamps it from
 * the shared version counters under a lock. Calls that come from the recorder (tasks, status data,
 * tokens, configuration) are forwarded to the Server; the task and status helpers log failures
 * except out-of-memory and carry on. Edge task XML returned by the Server is turned back into a
 * command and handled as if the recorder had sent it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.XPath;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;
using VideoOS.Rules.Interfaces;
using static VideoOS.Server.Extensions;
using VideoOS.Utilities.Validation;

namespace VideoOS.Server.RecorderCommunication
{
    internal abstract class RecorderEntryBase : IRecorderSend, IRecorderReceive, IRecorderEntry, IDisposable, IServerConnectionProvider
    {
        /// <summary>
        /// UpdateDriverNumbers passes on only the entries whose driver number equals this value;
        /// with {A: 50000, B: 12}, only A reaches the server.
        /// </summary>
        private const int DriverFrameworkReserved = 50000;

        /// <summary>
        /// Holds the config, security and token counters, which SetupRecorderEntry starts at 0, 0,
        /// 0. The object is also the lock for stamping and for snapshot reads, so it is assigned
        /// only once, in setup; replacing it later would let the two sides lock different objects.
        /// </summary>
        private ConfigurationVersionDto currentConfigurationVersion;

        /// <summary>
        /// Every package queued by QueueCommand goes here, and Dispose(true) stops it. This class
        /// never assigns it, so it must be set before QueueCommand or an explicit Dispose is
        /// called.
        /// </summary>
        protected IThreadPoolMessageProcessor<CommandPackage> _sendCommandSender;
        /// <summary>
        /// Receives the responses queued by QueueResponse and is stopped alongside the command
        /// processor on an explicit Dispose.
        /// </summary>
        protected IThreadPoolMessageProcessor<ResponseBase> _sendResponseSender;

        /// <summary>
        /// Set by Dispose(bool) and checked by the finalizer.
        /// </summary>
        bool isDisposed = false;
        /// <summary>
        /// Taken from Server.Instance during setup; some methods below call members through the
        /// Server type name instead of this reference.
        /// </summary>
        protected Server _server;

        public abstract Guid RecorderAttachAsync(ICallContextInfo callContextInfo);
        public abstract Guid TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo callContextInfo);
        public abstract Guid TriggerEventAsGlobalAsync(Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo);
        public abstract Guid UpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo);
        public abstract Guid ReplaceHardwareUpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo);
        public abstract Guid UpdateSecurityConfigurationAsync(SecurityConfigurationDto securityConfigurationDto, ICallContextInfo callContextInfo);
        public abstract Guid ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests, DateTime senderTimeUtc, ICallContextInfo callContextInfo);
        public abstract Guid UpdateUserSecurityTokensAsync(SecurityToken[] securityTokens, ICallContextInfo callContextInfo);

        public abstract void ProcessPendingTasks();

        public abstract void SendHardwareSetupInformationCommand(HardwareSetupInformationCommand command, ICallContextInfo callContextInfo);
        public abstract void SendSynchronizeDevicePresetsCommand(SynchronizeDevicePresetsCommand command, ICallContextInfo callContextInfo);
        public abstract void SendDatabaseOperationCommand(DatabaseOperationCommand command, ICallContextInfo callContextInfo);
        public abstract void SendServerFileSystemOperationCommand(ServerFileSystemOperationCommand command, ICallContextInfo callContextInfo);
        public abstract void SendActivateArchivingCommand(ActivateArchivingCommand command, ICallContextInfo callContextInfo);
        public abstract void SendPrepareMoveHardwareCommand(PrepareMoveHardwareCommand command, ICallContextInfo callContextInfo);
        public abstract void SendChangeHardwarePasswordCommand(ChangeHardwarePasswordCommand command, ICallContextInfo callContextInfo);
        public abstract void SendSetHardwareNetworkSettingsCommand(SetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo);
        public abstract void SendGetHardwareNetworkSettingsCommand(GetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo);
        public abstract void SendGetHardwareUsersCommand(GetHardwareUsersCommand command, ICallContextInfo callContextInfo);
        public abstract void SendPingDeviceCommand(PingDeviceCommand command, ICallContextInfo callContextInfo);
        public abstract void SendAddHardwareUserCommand(AddHardwareUserCommand command, ICallContextInfo callContextInfo);
        public abstract void SendDeleteHardwareUserCommand(DeleteHardwareUserCommand command, ICallContextInfo callContextInfo);
        public abstract void SendQueryDeviceEvidenceLockSizesCommand(QueryDeviceEvidenceLockSizesCommand command, ICallContextInfo callContextInfo);
        public abstract void SendEvidenceLockOnOldRecorderCommand(EvidenceLockOnOldRecorderCommand command, ICallContextInfo callContextInfo);
        public abstract void SendEvidenceLockOnOldRecorderCommand2(EvidenceLockOnOldRecorderCommand2 command, ICallContextInfo callContextInfo);

        /// <summary>
        /// Queued as the entry's other commands; the entry's command translator sends it, or
        /// answers that the recorder does not support it.
        /// </summary>
        public virtual void SendEvidenceLockCommand(EvidenceLockCommand command, ICallContextInfo callContextInfo) => QueueCommand(new CommandPackage(command, callContextInfo));
        /// <summary>
        /// Queued in the same way as SendEvidenceLockCommand, with the command and call context
        /// wrapped in one package.
        /// </summary>
        public virtual void SendRestoreEvidenceLockCommand(RestoreEvidenceLockCommand command, ICallContextInfo callContextInfo) => QueueCommand(new CommandPackage(command, callContextInfo));

        public abstract void SendSetupInitialHardwareUserCommand(SetupInitialHardwareUserCommand command, ICallContextInfo callContextInfo);
        public abstract void SendResponse(ResponseBase response);

        public abstract ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber);
        public abstract ServerTaskDto[] GetRecorderTasksWithPendingStop();

        /// <summary>
        /// Does nothing by default; a derived entry can override it.
        /// </summary>
        public virtual void ReleaseResources()
        {
        }


        /// <summary>
        /// Both compatibility flags report false unless a derived entry overrides them.
        /// </summary>
        protected virtual bool EntryIsCompatible => false;
        public virtual bool IsConfigurationCompatible => false;

        public virtual bool SubscriptionOnGlobalEvents
        {
            get =>
                // All recorders are subscribed by default.
                true;
            set
            {
                // Unsubscribing/subscribing not possible.
            }
        }

        public Guid ServiceId { get; set; }
        public Guid RecorderId { get; set; }
        public string RecorderUri { get; set; }
        public RecorderStatuses Status { get; set; }
        public RecorderConnectionStatus ConnectionStatus { get; set; }
        public RecorderAttachStatus AttachStatus { get; set; }
        public RecordingServerServiceType ServiceType { get; set; }
        /// <summary>
        /// Sender and Reciever both return this same entry, seen through its send and receive
        /// interfaces.
        /// </summary>
        public IRecorderSend Sender => this;
        public IRecorderReceive Reciever => this;
        public IServiceConnectionStatus ServiceConnectionStatus { get; set; }
        /// <summary>
        /// Any connection status other than Online, including a default or unknown one, makes this
        /// false.
        /// </summary>
        public bool IsOnline => ConnectionStatus == RecorderConnectionStatus.Online;

        public RecorderEntryBase(Guid recorderId, Guid serviceId, RecordingServerServiceType serviceType, string recorderUri, RecorderConnectionStatus connectionStatus, RecorderAttachStatus attachStatus, RecorderStatuses recorderStatus)
        {
            // All initialisation is done in SetupRecorderEntry, including capturing the Server
            // instance.
            SetupRecorderEntry(recorderId, serviceId, serviceType, recorderUri, connectionStatus, attachStatus, recorderStatus);
        }

        void SetupRecorderEntry(Guid recorderId, Guid serviceId, RecordingServerServiceType serviceType, string recorderUri, RecorderConnectionStatus connectionStatus, RecorderAttachStatus attachStatus, RecorderStatuses recorderStatus)
        {
            _server = Server.Instance;
            RecorderId = recorderId;
            ServiceId = serviceId;
            ServiceType = serviceType;
            RecorderUri = recorderUri;
            ConnectionStatus = connectionStatus;
            AttachStatus = attachStatus;
            Status = recorderStatus;
            // Starting all counters at zero means the first stamped update of each kind goes out
            // as version 0 to 1.
            currentConfigurationVersion = new ConfigurationVersionDto(0, 0, 0);
        }

        /// <summary>
        /// Runs only if Dispose was never called, and then passes false so the managed processors
        /// are not touched.
        /// </summary>
        ~RecorderEntryBase()
        {
            if (!isDisposed)
            {
                Dispose(false);
            }
        }

        public void Dispose()
        {
            // Dispose(true) runs first, and then SuppressFinalize keeps the finalizer from running
            // for this object at all.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag is set before the processors are stopped, so the finalizer will not run Dispose
        /// again on this object. Only an explicit Dispose stops the two processors; a call from the
        /// finalizer passes false and leaves them alone.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            isDisposed = true;

            if (disposing)
            {
                _sendCommandSender.Stop();
                _sendResponseSender.Stop();
            }
        }

        /// <summary>
        /// Returns the command's token so that the asynchronous caller can match the later response
        /// to this request. The send itself happens later on the processor's thread.
        /// </summary>
        /// <summary>
        /// Queues a package of the common integration's type (the same command and call context).
        /// </summary>
        protected Guid QueueCommand(VideoOS.Common.Integration.Command.CommandPackage commandPackage) =>
            QueueCommand(new CommandPackage(commandPackage.CommandBase, commandPackage.CallContextInfo));

        /// <summary>
        /// Enqueues the package and returns the token read from it; the returned value does not
        /// depend on what the processor later does with the package.
        /// </summary>
        protected Guid QueueCommand(CommandPackage commandPackage)
        {
            _sendCommandSender.QueueMessage(commandPackage);
            return commandPackage.CommandBase.Token;
        }

        /// <summary>
        /// Only enqueues the response. No token is returned, because the response already belongs
        /// to an earlier command.
        /// </summary>
        protected void QueueResponse(ResponseBase response)
        {
            _sendResponseSender.QueueMessage(response);
        }

        /// <summary>
        /// Stamps update commands with a version pair before they are logged. If ConfigVersion is
        /// 4, an UpdateSystemConfigurationCommand gets LastUpdate 4, the counter becomes 5,
        /// NextUpdate is set to 5, and the log shows ver 4-&gt;5. Because read, increment and write
        /// all happen under one lock, two concurrent config updates get 4-&gt;5 and 5-&gt;6 rather
        /// than both 4-&gt;5. Security and token updates use their own counters in the same way. A
        /// command of any other type leaves every counter unchanged and is logged without versions.
        /// </summary>
        protected void ProcessMessageBase(CommandPackage commandPackage)
        {
            bool versionUpdated = false;
            long lastVersion = 0;
            long nextVersion = 0;
            lock (currentConfigurationVersion)
            {
                if (commandPackage.CommandBase is UpdateSystemConfigurationCommand)
                {
                    UpdateSystemConfigurationCommand uscc = commandPackage.CommandBase as UpdateSystemConfigurationCommand;
                    uscc.SystemConfigurationDto.LastUpdate = currentConfigurationVersion.ConfigVersion;
                    lastVersion = currentConfigurationVersion.ConfigVersion;
                    currentConfigurationVersion.ConfigVersion++;
                    uscc.SystemConfigurationDto.NextUpdate = currentConfigurationVersion.ConfigVersion;
                    nextVersion = currentConfigurationVersion.ConfigVersion;
                    versionUpdated = true;
                }
                if (commandPackage.CommandBase is UpdateSecurityManagerCommand)
                {
                    UpdateSecurityManagerCommand usmc = commandPackage.CommandBase as UpdateSecurityManagerCommand;
                    usmc.SecurityManagerDto.LastUpdate = currentConfigurationVersion.SecurityVersion;
                    lastVersion = currentConfigurationVersion.SecurityVersion;
                    currentConfigurationVersion.SecurityVersion++;
                    usmc.SecurityManagerDto.NextUpdate = currentConfigurationVersion.SecurityVersion;
                    nextVersion = currentConfigurationVersion.SecurityVersion;
                    versionUpdated = true;
                }
                if (commandPackage.CommandBase is SetUserSecurityTokenCommand)
                {
                    SetUserSecurityTokenCommand usac = commandPackage.CommandBase as SetUserSecurityTokenCommand;
                    usac.SecurityTokensDto.LastUpdate = currentConfigurationVersion.TokenVersion;
                    lastVersion = currentConfigurationVersion.TokenVersion;
                    currentConfigurationVersion.TokenVersion++;
                    usac.SecurityTokensDto.NextUpdate = currentConfigurationVersion.TokenVersion;
                    nextVersion = currentConfigurationVersion.TokenVersion;
                    versionUpdated = true;
                }
            }
            // Logging happens after the lock is released, so the log call does not hold up other
            // stamping or snapshot reads.
            if (versionUpdated)
                LogCommand(commandPackage.CommandBase, RecorderId, lastVersion, nextVersion);
            else
                LogCommand(commandPackage.CommandBase, RecorderId);
        }

        /// <summary>
        /// Stamped update commands are always logged at Information level, together with their
        /// version pair.
        /// </summary>
        private static void LogCommand(CommandBase command, Guid recorderId, long lastVersion, long nextVersion)
        {
            RecorderCommManager.Logger.LogInformation(
                "Sending command. Recorder: {RecorderId}; Type: {Type}; Token: {Token}; (ver {LastVersion}->{NextVersion})",
                recorderId, command.GetType().Name, command.Token, lastVersion, nextVersion);
        }
        
        /// <summary>
        /// Used for commands that carry no version stamp; every type not named in the condition
        /// below is logged at Information level.
        /// </summary>
        private static void LogCommand(CommandBase command, Guid recorderId)
        {
            // TriggerEventAsGlobal can come in huge numbers at a very high rate
            // so for them we log with debug level such that we don't flood the logs.
            // The count of events are also written every 10th min in other global event logs
            if (command is TriggerEventAsGlobalCommand
                || command is TriggerCustomEventCommand
                || command is TriggerCustomEventBulkCommand)
            {
                RecorderCommManager.Logger.LogDebug(
                    "Sending command. Recorder: {RecorderId}; Type: {Type}; Token: {Token}",
                    recorderId, command.GetType().Name, command.Token);
            }
            else
            {
                RecorderCommManager.Logger.LogInformation(
                    "Sending command. Recorder: {RecorderId}; Type: {Type}; Token: {Token}",
                    recorderId, command.GetType().Name, command.Token);
            }
        }

        /// <summary>
        /// This and the following Send methods throw NotSupportedByLegacyRecorderException unless a
        /// derived entry overrides them, so a caller has to expect that exception for these
        /// operations.
        /// </summary>
        public virtual Guid HardwareCancelScanAsync(Guid recorderId, Guid scanSessionId, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public virtual void SendUpdateSystemConfigurationCommand(UpdateSystemConfigurationCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public virtual void SendHardwareScanCommand(HardwareScanCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public virtual void SendGetAbsolutePtzPositionCommand(GetAbsolutePtzPositionCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public virtual void SendGetPtzReserveSessionCommand(PtzReserveSessionCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public virtual void SendPtzReleaseSessionCommand(PtzReleaseSessionCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public virtual void SendPtzStopSessionCommand(PtzStopSessionCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public virtual void SendFirmwareUpgradeCommand(FirmwareUpgradeCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public virtual void SendFileUploadCommand(FileUploadCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public virtual void SendFilePresentOnRecordingServerCommand(CheckFilePresentOnRecorderCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public virtual void SendCheckExternalRecorderRegistrationCommand(
            CheckExternalRecorderRegistrationCommand command,
            ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Reports the connection as alive unless a derived entry overrides this.
        /// </summary>
        public virtual bool IsConnectionAlive()
        {
            return true;
        }

        public abstract void UpdateStatusData(string infoType, string data);

        /// <summary>
        /// Reads under the same lock ProcessMessageBase uses, so the counters are never read while
        /// a command is halfway through being stamped.
        /// </summary>
        public ConfigurationVersionDto GetCurrentConfigurationVersions()
        {
            lock (currentConfigurationVersion)
            {
                return currentConfigurationVersion.Clone();
            }
        }

        /// <summary>
        /// Returns null when the Server call throws anything other than OutOfMemoryException; that
        /// failure is logged and not rethrown, so callers must handle a null array. Only
        /// OutOfMemoryException is allowed to escape.
        /// </summary>
        protected ServerTaskDto[] GetRecorderTasksBase(long previousSequenceNumber)
        {
            ServerTaskDto[] serverTasks = null;
            try
            {
                serverTasks = _server.GetRecorderTasks(this.ServiceId, previousSequenceNumber);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                RecorderCommManager.Logger.LogError("{Exception}", e);
            }
            return serverTasks;

        }

        /// <summary>
        /// Follows the same pattern as GetRecorderTasksBase: a logged failure gives null, while
        /// OutOfMemoryException is rethrown.
        /// </summary>
        protected ServerTaskDto[] GetRecorderTasksWithPendingStopBase()
        {
            ServerTaskDto[] serverTasks = null;
            try
            {
                serverTasks = Server.GetRecorderTasksWithPendingStop(this.ServiceId);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                RecorderCommManager.Logger.LogError("{Exception}", e);
            }
            return serverTasks;
        }

        /// <summary>
        /// A failed status update is logged and dropped, so the caller cannot tell it apart from a
        /// success; only OutOfMemoryException escapes.
        /// </summary>
        protected void UpdateStatusDataBase(string infoType, string data)
        {
            try
            {
                Server.UpdateRecorderStatusData(this.RecorderId, this.ServiceId, infoType, data);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                RecorderCommManager.Logger.LogError("{Exception}", e);
            }
        }


        /// <summary>
        /// Hands the command to CommandProcessor with SendResponseCallback, so whatever response
        /// comes back leaves through the derived entry's SendResponse. The Edge task paths below
        /// reuse this route.
        /// </summary>
        public virtual void ProcessReceivedCommand(CommandBase command, ICallContextInfo callContextInfo)
        {
            CommandProcessor.ProcessAsync(command, callContextInfo, SendResponseCallback);
        }

        public void ProcessReceivedResponse(ResponseBase response)
        {
        }

        /// <summary>
        /// The command argument is not used; only the response is passed on to SendResponse.
        /// </summary>
        void SendResponseCallback(CommandBase command, ResponseBase response)
        {
            SendResponse(response);
        }

        public SecurityTokenWithServerTimeDto2 GetSecurityToken(string token)
        {
            return _server.GetSecurityTokenDtoWithManagementClientToken(token);
        }

        /// <summary>
        /// The three flags choose which parts of the configuration the Server fills in for this
        /// entry's ServiceId.
        /// </summary>
        public virtual CompleteConfigurationDto GetCompleteConfigurationDto(bool configDto, bool securityDto, bool tokensDto)
        {
            return _server.GetCompleteConfigurationDto(this.ServiceId, configDto, securityDto, tokensDto);
        }

        public ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid targetRecorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration, bool forceUpdate)
        {
            // The Server is given a call context created from its own service identity, not one
            // supplied by the recorder.
            return _server.SetRecorderSpecificConfiguration(targetRecorderId, recorderSpecificConfiguration, forceUpdate, _server.CreateServerServiceCallContextUserInfo());
        }

        public void Log(LogEntry[] logEntries)
        {
            _server.LogInternal(logEntries);
        }

        public void RemoveRecorderTask(long taskId)
        {
            _server.RemoveRecorderTask(taskId);
        }

        /// <summary>
        /// The Server records the progress and returns the task as XML. Only the type attribute of
        /// the root task element is read here. If the XML has no root named task, SelectSingleNode
        /// returns null and reading the attribute throws. A missing attribute gives an empty
        /// string, which does not match.
        /// </summary>
        public void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime, ICallContextInfo callContext)
        {
            var xml = _server.UpdateRecorderTaskProgress(taskId, percentComplete, details, status, endTime);

            using (var sr = new StringReader(xml))
            {
                var xmlDoc = new XPathDocument(sr);
                var xpathNav = xmlDoc.CreateNavigator();
                xpathNav = xpathNav.SelectSingleNode("task");
                var type = xpathNav.GetAttribute("type", string.Empty);

                // The match ignores case, so a type beginning with EDGE. or edge. counts, but one
                // beginning with Edge and no dot does not. Tasks of any other type end after the
                // Server update.
                if (type.StartsWith("Edge.", StringComparison.OrdinalIgnoreCase))
                {
                    // This is a Edge task, the Recorder has 'remoted' the UpdateRecorderTaskProgress call.
                    // Create a EdgeTaskCommand and send it to the correct driver service.

                    EdgeTaskCommandBase command = EdgeTaskCommandBase.CreateCommandFromXml(xml, false);
                    command.Token = Guid.Empty;
                    // Processing the command locally sends its response back through SendResponse,
                    // just like a command received from the recorder.
                    this.ProcessReceivedCommand(command, callContext);
                }

            }
        }

        /// <summary>
        /// Follows the same parse-and-dispatch route as UpdateRecorderTaskProgress, but passes true
        /// instead of false to CreateCommandFromXml when building the Edge command.
        /// </summary>
        public void StopRecorderTask(long taskId, ICallContextInfo callContext)
        {
            string xmlTask = Server.StopRecorderTask(taskId);

            using (var sr = new StringReader(xmlTask))
            {
                var xmlDoc = new XPathDocument(sr);
                var xpathNav = xmlDoc.CreateNavigator();
                xpathNav = xpathNav.SelectSingleNode("task");
                var type = xpathNav.GetAttribute("type", string.Empty);

                if (type.StartsWith("Edge.", StringComparison.OrdinalIgnoreCase))
                {
                    // This is a Edge task, the Recorder has 'remoted' the StopHardwareScanTask call.
                    // Create a EdgeTaskCommand and send it to the correct driver service.

                    EdgeTaskCommandBase command = EdgeTaskCommandBase.CreateCommandFromXml(xmlTask, true);
                    command.Token = Guid.Empty;
                    this.ProcessReceivedCommand(command, callContext);
                }

            }
        }

        public void PromoteNewEncryptionPassword(Guid recordingStorageId)
        {
            _server.PromoteNewEncryptionPassword(recordingStorageId);
        }

        public Guid[] FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(Guid recorderId, Guid[] trackIds)
        {
            return Server.FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(recorderId, trackIds);
        }

        /// <summary>
        /// Only entries whose value equals DriverFrameworkReserved are passed to the Server, and
        /// the Server's returned dictionary is given back unchanged. With {A: 50000, B: 12}, only
        /// {A: 50000} is sent; an input with no such value sends an empty dictionary.
        /// </summary>
        public IDictionary<Guid, int> UpdateDriverNumbers(Guid serviceId, IDictionary<Guid, int> driverNumbers)
        {
            driverNumbers.NullCheck();
            var driverNumbersToChange = driverNumbers.Keys.Where(x => driverNumbers[x] == DriverFrameworkReserved)
                .ToDictionary(key => key, key => driverNumbers[key]);
            return _server.UpdateDriverNumbers(driverNumbersToChange);
        }
    }
}
