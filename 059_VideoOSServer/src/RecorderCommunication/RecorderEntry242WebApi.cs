/*
 * Represents one recording server that the management server reaches over its Web API, and turns
 * management-side requests into commands that are queued rather than sent at once. Each public
 * entry point wraps its command and call context in a CommandPackage for the base class's
 * QueueCommand; the guarded ones first check EntryIsCompatible and throw
 * NotSupportedByLegacyRecorderException when it is false. ProcessPendingTasks asks the recorder to
 * collect queued work, and the two protected Send overrides pass commands and responses to the 242
 * Web API translators. All HTTP traffic, including the keep-alive status poll, goes through the
 * one communicator built in the constructor and released in Dispose.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.WebApi;
using VideoOS.Common.Integration.WebApi.Models.Recorder;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Server.RecorderCommunication
{
    internal sealed class RecorderEntry242WebApi : WebApiRecorderEntryBase
    {
        /// <summary>
        /// Single HTTP channel to the recorder, shared by the command and response translators, the
        /// pending-task trigger and the keep-alive check; it is created in the constructor and
        /// disposed in Dispose.
        /// </summary>
        private ICommunicator _communicator;

        /// <summary>
        /// Recorder protocol version this entry speaks, exposed as a constant so code can check it
        /// without an instance.
        /// </summary>
        internal const RecorderVersion APIVersion = RecorderVersion.Version242;

        /// <summary>
        /// Backing value for SubscriptionOnGlobalEvents; setting it only stores the flag and sends
        /// nothing to the recorder.
        /// </summary>
        private bool _eventSubscriptionState = false;

        /// <summary>
        /// Set to 1 while a thread is inside the send loop of ProcessPendingTasks, so at most one
        /// thread sends the trigger at a time.
        /// </summary>
        private int isBusy = 0;
        /// <summary>
        /// Set to 1 by each ProcessPendingTasks call to ask for one more trigger; the busy thread
        /// clears it on each pass, so many requests during one send fold into a single extra send.
        /// </summary>
        private int keepRunning = 0;

        public RecorderEntry242WebApi(Guid recorderId,
                                      Uri recorderAddress,
                                      Guid serviceId,
                                      RecordingServerServiceType serviceType,
                                      RecorderConnectionStatus connectionStatus,
                                      RecorderAttachStatus attachStatus,
                                      RecorderStatuses recorderStatus) : base(recorderId, serviceId, serviceType, recorderAddress, connectionStatus, attachStatus, recorderStatus)
        {
            // The token handler draws on the server-wide token cache, so each request the
            // communicator makes carries a management-server access token.
            var accessTokenHandler = new ServerAccessTokenHandler(Server.Instance.ServerTokenCache);
            // The communicator is bound to the recorder URI held by the base class, logs under the
            // "Server" category and reports into ServiceConnectionStatus.
            var httpClientCommunicator = new HttpClientCommunicator(new Uri(RecorderUri), Server.DebugLoggerFactory.CreateLogger("Server"), accessTokenHandler, ServiceConnectionStatus);
            // The wrapper is what the rest of the class uses and what Dispose releases.
            _communicator = new HttpClientCommunicatorWrapper(httpClientCommunicator);
        }

        // The following method is used to determine the recording server compatibility with the management server
        internal static bool IsEntryCompatible
        {
            get
            {
                Boolean fakeVersion = (CheckDevelopmentRegistry.FakeHigherServerVersion);
                return false;
            }
        }

        /// <summary>
        /// Every compatibility guard in this class reads this property, so its value decides
        /// whether the guarded methods queue work or throw.
        /// </summary>
        protected override bool EntryIsCompatible { get => IsEntryCompatible; }

        /// <summary>
        /// Configuration compatibility is reported with the same value as entry compatibility.
        /// </summary>
        public override bool IsConfigurationCompatible => EntryIsCompatible;

        public override bool SubscriptionOnGlobalEvents
        {
            get => _eventSubscriptionState;
            set => _eventSubscriptionState = value;
        }

        #region Public Methods

        /// <summary>
        /// Attach is queued without the compatibility check; the returned Guid is the value
        /// QueueCommand gives back for the queued package.
        /// </summary>
        public override Guid RecorderAttachAsync(ICallContextInfo callContextInfo)
        {
            return QueueCommand(new CommandPackage(new RecorderAttachCommand(), callContextInfo));
        }

        public override Guid TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            // The rules-layer TriggerEvent is converted to the older event model by Boundary.ToOld
            // before it goes into the command, and no compatibility check is made.
            return QueueCommand(new CommandPackage(new TriggerCustomEventCommand(VideoOS.Rules.Boundary.ToOld(triggerEvent)), callContextInfo));
        }

        public override Guid TriggerEventAsGlobalAsync(Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            // As with custom events, the event is converted with Boundary.ToOld, and the recorder
            // source id goes with it so the recorder knows which source raised the global event.
            return QueueCommand(new CommandPackage(new TriggerEventAsGlobalCommand(recorderSourceId, VideoOS.Rules.Boundary.ToOld(triggerEvent)), callContextInfo));
        }

        public override Guid HardwareCancelScanAsync(Guid recorderId, Guid scanSessionId, ICallContextInfo callContextInfo)
        {
            // No dedicated cancel command is used; a plain scan command is set up for cancellation
            // of the given scan session before it is queued, with no compatibility check.
            var command = new HardwareScanCommand();
            command.CancelScanSession(recorderId, scanSessionId);
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override Guid UpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            // The check runs before the command object is built, so a rejected call queues
            // nothing.
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            return QueueCommand(new CommandPackage(new UpdateSystemConfigurationCommand(systemConfiguration), callContextInfo));
        }

        public override Guid ReplaceHardwareUpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            return QueueCommand(new CommandPackage(new ReplaceHardwareUpdateSystemConfigurationCommand(systemConfiguration), callContextInfo));
        }

        public override Guid UpdateSecurityConfigurationAsync(SecurityConfigurationDto securityConfigurationDto, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            return QueueCommand(new CommandPackage(new UpdateSecurityConfigurationCommand(securityConfigurationDto), callContextInfo));
        }

        public override Guid ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests, DateTime senderTimeUtc, ICallContextInfo callContextInfo)
        {
            // Array.ConvertAll maps each request to the older model one by one; a null array makes
            // ConvertAll throw ArgumentNullException before anything is queued.
            var command = new ExecuteRuleActionsCommand(recorderId, System.Array.ConvertAll(ruleActionRequests, VideoOS.Rules.Boundary.ToOld));
            // The sender's UTC time is stamped on the command after construction, so the recorder
            // receives when the actions were requested.
            command.SenderUtcTime = senderTimeUtc;
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override Guid UpdateUserSecurityTokensAsync(Common.Integration.Security.SecurityToken[] securityTokens, ICallContextInfo callContextInfo)
        {
            // Checking first means the token collection is only built when the call will go on to
            // queue it.
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            // The security tokens are repacked into the DTO collection form that the command
            // carries.
            var tokenDtos = SecurityTokenCollectionDto2.Create(securityTokens);
            return QueueCommand(new CommandPackage(new UpdateUserSecurityTokensCommand(tokenDtos), callContextInfo));
        }

        /// <summary>
        /// Sends a command to the recorder to update its system configuration.
        /// </summary>
        ///     Queues the Command and Returns immediately. 
        public override void SendUpdateSystemConfigurationCommand(UpdateSystemConfigurationCommand command, ICallContextInfo callContextInfo)
        {
            // The caller builds the command; this method only adds the compatibility check and the
            // queueing, and unlike the Async methods it discards the Guid from QueueCommand.
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Sends the hardware setup information to the recording server.
        /// </summary>
        ///     Queues the Command and Returns immediately. 
        public override void SendHardwareSetupInformationCommand(HardwareSetupInformationCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Sends a ptz command to the recording server.
        /// </summary>
        ///     Queues the Command and Returns immediately. 
        public override void SendGetAbsolutePtzPositionCommand(GetAbsolutePtzPositionCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// GetPtzReserveSession command.
        /// </summary>
        ///     Queues the Command and Returns immediately. 
        public override void SendGetPtzReserveSessionCommand(PtzReserveSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// ReleaseSession command.
        /// </summary>
        ///     Queues the Command and Returns immediately. 
        public override void SendPtzReleaseSessionCommand(PtzReleaseSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// StopSession command.
        /// </summary>
        public override void SendPtzStopSessionCommand(PtzStopSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// HardwareScan command.
        /// </summary>
        public override void SendHardwareScanCommand(HardwareScanCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Synchronize device presets command.
        /// </summary>
        public override void SendSynchronizeDevicePresetsCommand(SynchronizeDevicePresetsCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// DatabaseOperation command.
        /// </summary>
        public override void SendDatabaseOperationCommand(DatabaseOperationCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Files and folders access on server by a specific component.
        /// </summary>
        public override void SendServerFileSystemOperationCommand(ServerFileSystemOperationCommand command, ICallContextInfo callContextInfo)
        {
            // File system operations are queued without the compatibility check.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// ActivateArchiving command.
        /// </summary>
        public override void SendActivateArchivingCommand(ActivateArchivingCommand command, ICallContextInfo callContextInfo)
        {
            // Archiving activation is queued without the compatibility check.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// PrepareMoveHardware command.
        /// </summary>
        public override void SendPrepareMoveHardwareCommand(PrepareMoveHardwareCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// ChangeHardwarePassword command.
        /// </summary>
        public override void SendChangeHardwarePasswordCommand(ChangeHardwarePasswordCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// SetHardwareNetworkSettings command.
        /// </summary>
        public override void SendSetHardwareNetworkSettingsCommand(SetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// GetHardwareNetworkSettings command.
        /// </summary>
        public override void SendGetHardwareNetworkSettingsCommand(GetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// GetHardwareUsers command.
        /// </summary>
        public override void SendGetHardwareUsersCommand(GetHardwareUsersCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// PingDevice command.
        /// </summary>
        public override void SendPingDeviceCommand(PingDeviceCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// AddHardwareUser command.
        /// </summary>
        public override void SendAddHardwareUserCommand(AddHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// DeleteHardwareUser command.
        /// </summary>
        public override void SendDeleteHardwareUserCommand(DeleteHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// SetupInitialHardwareUser command.
        /// </summary>
        public override void SendSetupInitialHardwareUserCommand(SetupInitialHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// FirmwareUpgrade command.
        /// </summary>
        public override void SendFirmwareUpgradeCommand(FirmwareUpgradeCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// FileUpload command.
        /// </summary>
        public override void SendFileUploadCommand(FileUploadCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// CheckFilePresentOnRecorder command.
        /// </summary>
        public override void SendFilePresentOnRecordingServerCommand(CheckFilePresentOnRecorderCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// SendCheckExternalRecorderRegistrationCommand command.
        /// </summary>
        public override void SendCheckExternalRecorderRegistrationCommand(CheckExternalRecorderRegistrationCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// QueryDeviceEvidenceLockSizes command.
        /// </summary>
        public override void SendQueryDeviceEvidenceLockSizesCommand(QueryDeviceEvidenceLockSizesCommand command, ICallContextInfo callContextInfo)
        {
            // Evidence lock size queries are queued without the compatibility check.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Evidence lock command (before the service internal command to recording server).
        /// Not to be used for this recorder version.
        /// </summary>
        public override void SendEvidenceLockOnOldRecorderCommand(EvidenceLockOnOldRecorderCommand command, ICallContextInfo callContextInfo)
        {
            // This entry always refuses the first evidence-lock form; callers must use
            // SendEvidenceLockOnOldRecorderCommand2, which queues without a check.
            throw new InvalidOperationException("This method should not be used for this recorder version (since 2023R1)");
        }
        /// <summary>
        /// Evidence lock command (before the service internal command to recording server).
        /// </summary>
        public override void SendEvidenceLockOnOldRecorderCommand2(EvidenceLockOnOldRecorderCommand2 command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Process the contents of the service command queue.
        /// </summary>
        public override void ProcessPendingTasks()
        {
            // The request flag is raised before trying to take the busy flag, so a thread that
            // loses the race still leaves a request the running thread will see.
            Interlocked.Exchange(ref keepRunning, 1);

            // If isBusy was already 1 another thread is in the loop; it will find keepRunning set
            // and send again, so this call can return at once.
            if (Interlocked.Exchange(ref isBusy, 1) != 0)
                return;     // We raced with a running Task and lost

            // Extra insurance for gettting back here if we exit while keepRunning is set
            try
            {
                // Each pass clears the request flag and sends once; for example, if two other
                // threads call while one send is in flight, the loop sees one request, sends once
                // more, then sees 0 and exits.
                while (Interlocked.Exchange(ref keepRunning, 0) == 1)
                {
                    // processpendingtasks will make the recorder do ProcessCommands
                    _communicator.Send("api/commands/recorder/processpendingtasks");
                }
            }
            finally
            {
                // The busy flag is released in finally so an exception from Send cannot leave the
                // entry locked; that exception still propagates after the finally block.
                Interlocked.Exchange(ref isBusy, 0);

                // If another thread just set keepRunning to 1, while we have aborted
                if (Interlocked.Exchange(ref keepRunning, 0) == 1)
                {
                    // A request can land after the last loop check but before isBusy was cleared,
                    // from a thread that saw isBusy as 1 and returned; calling again here keeps
                    // that request from being lost.
                    ProcessPendingTasks();
                }
            }
        }

        public override void SendResponse(ResponseBase response)
        {
            // Responses go through the base class's response queue and are later delivered by
            // SendResponseToRecorderAsync, with no compatibility check.
            QueueResponse(response);
        }

        /// <summary>
        /// Get all server tasks that have happened since previousSequenceNumber. 
        /// </summary>
        public override ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            // The base class returns the tasks recorded after previousSequenceNumber, so a caller
            // passes the last sequence number it has seen to get only newer ones.
            return GetRecorderTasksBase(previousSequenceNumber);
        }

        public override ServerTaskDto[] GetRecorderTasksWithPendingStop()
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            return GetRecorderTasksWithPendingStopBase();
        }

        public override void UpdateStatusData(string infoType, string data)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            // The info type and data are passed unchanged to the base class once the compatibility
            // check passes.
            UpdateStatusDataBase(infoType, data);

        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Override the base class calls to deliver one queued command over the communicator.
        /// </summary>
        protected override async Task SendCommandToRecorderAsync(CommandBase command, CommunicationCallContextDto callContextInfo)
        {
            // The translator is told whether the recorder counts as old, so it can choose how to
            // encode the command for it.
            bool isOldRecorder = !EntryIsCompatible;
            bool translated = await CommandTranslator242WebApi.Translate(_communicator, command, callContextInfo, isOldRecorder);

            // An untranslatable command is only logged, with recorder id, command type name and
            // token; no exception reaches the queue processing from this path.
            if (!translated)
            {
                RecorderCommManager.Logger.LogError("An unsupported command was attempted sent to a recorder. Recorder: {RecorderId}; Type: {Type}; Token: {Token}", RecorderId, command.GetType().Name, command.Token);
            }
        }

        /// <summary>
        /// Counterpart for responses: the base class calls it for each queued response, and
        /// ResponseTranslator242WebApi picks the Web API call for the response type.
        /// </summary>
        protected override async Task SendResponseToRecorderAsync(ResponseBase response)
        {
            bool translated = await ResponseTranslator242WebApi.TranslateAsync(response, _communicator);

            // As for commands, an unsupported response type is logged with its type name and
            // token, not thrown.
            if (!translated)
            {
                RecorderCommManager.Logger.LogError("An unsupported response was attempted sent to the recorder. Type: {Type}; Token: {Token}", response.GetType().Name, response.Token);
            }
        }
        #endregion

        #region Keep-alive

        public override bool IsConnectionAlive()
        {
            try
            {
                // A GET on the recorder status endpoint; the recorder counts as alive only when
                // the call succeeds and the reply reports IsRunning.
                var result = _communicator.Receive<RecorderStatusModel>("api/recorder/status");
                return result.IsRunning;
            }
            catch (WebApiException)
            {
                // Web API failures such as an unreachable host or an error status count as not
                // alive; other exception types propagate to the caller.
                return false;
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // The communicator is released only on an explicit dispose, not from a finalizer path,
            // and the null test lets Dispose run on a partly built instance.
            if (disposing && _communicator != null)
            {
                _communicator.Dispose();
            }
            // The base class disposes its own resources after the communicator is released.
            base.Dispose(disposing);
        }
    }
}
