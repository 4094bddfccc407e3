/*
 * Relays management-server requests to one recording server over an HTTP Web API. Each request
 * method wraps a command object with the caller's context in a CommandPackage and passes it to the
 * base class's QueueCommand. The overridden SendCommandToRecorderAsync and
 * SendResponseToRecorderAsync hand commands and responses to their translators along with the
 * single communicator built in the constructor. EntryIsCompatible is fixed at false, so every
 * method that checks it throws NotSupportedByLegacyRecorderException instead of queueing, and only
 * the unchecked methods reach the recorder. ProcessPendingTasks uses two interlocked flags to
 * merge concurrent triggers, and Dispose releases the communicator.
 */
using System;
using System.Threading;
using VideoOS.Platform;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.WebApi;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Security;
using VideoOS.Rules.Interfaces;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;


namespace VideoOS.Server.RecorderCommunication
{
	/// <summary>
	/// Represents a recording server with version 22.2 + that uses WebAPI
	/// </summary>
    internal sealed class RecorderEntry222WebApi : WebApiRecorderEntryBase
    {
        /// <summary>
        /// The one HTTP channel used for every command, response, status probe and pending-task
        /// trigger; it is created in the constructor and released in Dispose.
        /// </summary>
        private ICommunicator _communicator;
        /// <summary>
        /// Backing store for SubscriptionOnGlobalEvents. Nothing else in this class reads it, so
        /// setting the property only records the flag.
        /// </summary>
        private bool _eventSubscriptionState;
        /// <summary>
        /// Interlocked flag for ProcessPendingTasks: 1 while some thread is running the send loop
        /// and 0 otherwise, so only one thread sends the trigger at a time.
        /// </summary>
        private int isBusy;
        /// <summary>
        /// Interlocked flag for ProcessPendingTasks: each call sets it to 1, and the loop clears it
        /// before every send, so a call that arrives during a send leads to one more send and is
        /// not lost.
        /// </summary>
        private int keepRunning;
 
        /// <summary>
        /// c'tor of RecorderEntry
        /// </summary>
        /// <param name="recorderId"></param>
        /// <param name="recorderAddress"></param>
        /// <param name="serviceId"></param>
        /// <param name="serviceType"></param>
        /// <param name="connectionStatus"></param>
        /// <param name="attachStatus"></param>
        /// <param name="recorderStatus"></param>
        public RecorderEntry222WebApi(Guid recorderId, Uri recorderAddress, Guid serviceId,
            RecordingServerServiceType serviceType, RecorderConnectionStatus connectionStatus,
            RecorderAttachStatus attachStatus, RecorderStatuses recorderStatus)
            : base(recorderId, serviceId, serviceType, recorderAddress, connectionStatus, attachStatus, recorderStatus)
        {
            // The token handler reads from the server-wide token cache rather than from a cache
            // owned by this entry.
            var accessTokenHandler = new ServerAccessTokenHandler(Server.Instance.ServerTokenCache);
            // RecorderUri is parsed here, so a malformed address throws UriFormatException from
            // this constructor. The base class's ServiceConnectionStatus is handed to the
            // communicator together with the logger and the token handler.
            var communicator = new HttpClientCommunicator(new Uri(RecorderUri), Server.DebugLoggerFactory.CreateLogger("Server"), accessTokenHandler, ServiceConnectionStatus);
            // Only the wrapper is kept, and every later call goes through the ICommunicator
            // interface.
            _communicator = new HttpClientCommunicatorWrapper(communicator);
        }

        /// <summary>
        /// Not compatible in this version of the entry
        /// </summary>
        protected override bool EntryIsCompatible => false;

        /// <summary>
        /// Whether the configuration is compatible with this entry
        /// </summary>
        public override bool IsConfigurationCompatible => EntryIsCompatible;

        /// <summary>
        /// Gets and sets whether subscribing is on global events from external recorders (RuleEngineCommunication)
        /// </summary>
        public override bool SubscriptionOnGlobalEvents
        {
            get => _eventSubscriptionState;
            set => _eventSubscriptionState = value;
        }

        /// <summary>
        /// Attach an external (distributed) recording server to the management server
        /// </summary>
        /// <param name="callContextInfo">The context for this call, security tokens etc.</param>
        /// <returns>Task unique identifier</returns>
        public override Guid RecorderAttachAsync(ICallContextInfo callContextInfo)
        {
            // Attaching is not guarded by EntryIsCompatible, so it is one of the few requests this
            // entry actually queues. The returned Guid is whatever QueueCommand returns.
            RecorderAttachCommand command = new RecorderAttachCommand();
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Trigger event on recording server. Not expected to be used
        /// </summary>
        /// <returns>Task unique identifier</returns>
        public override Guid TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            // Boundary.ToOld converts the trigger event into the form the command constructor
            // takes. No compatibility check applies, so the command is always queued.
            TriggerCustomEventCommand command = new TriggerCustomEventCommand(VideoOS.Rules.Boundary.ToOld(triggerEvent));
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Request that the recorder triggers the event as a global event, i.e. notify management server. Request is not guaranteed to be sent to the management server
        /// </summary>
        /// <returns>Task unique identifier</returns>
        public override Guid TriggerEventAsGlobalAsync(Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            // recorderSourceId passes through unchanged and the event is converted as in
            // TriggerCustomEventAsync. A returned Guid only means the command was queued.
            TriggerEventAsGlobalCommand command = new TriggerEventAsGlobalCommand(recorderSourceId, VideoOS.Rules.Boundary.ToOld(triggerEvent));
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Request that the recording server stops a scan session.
        /// </summary>
        /// <param name="recorderId">The recorder that shall receive the request</param>
        /// <param name="scanSessionId">Unique identifier for the scan session (that will be stopped)</param>
        /// <param name="callContextInfo">The context for this call, security tokens etc.</param>
        /// <returns>Task unique identifier</returns>
        public override Guid HardwareCancelScanAsync(Guid recorderId, Guid scanSessionId, ICallContextInfo callContextInfo)
        {
            HardwareScanCommand command = new HardwareScanCommand();
            // A fresh scan command becomes a cancel request for the given session. The recorderId
            // parameter goes into the command and is not compared with this entry's RecorderId.
            command.CancelScanSession(recorderId, scanSessionId);
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Update the configuration of the VMS
        /// </summary>
        /// <param name="systemConfiguration">Configuration to update the system with</param>
        /// <param name="callContextInfo">The context for this call, security tokens etc.</param>
        /// <returns>Task unique identifier</returns>
        public override Guid UpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            // EntryIsCompatible is always false in this sealed class, so this guard always throws
            // and the command is never built. The same guard recurs in the configuration,
            // security, hardware, PTZ and task methods below.
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            UpdateSystemConfigurationCommand command = new UpdateSystemConfigurationCommand(systemConfiguration);
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Replaces the configuration of the recorder with the new one given
        /// </summary>
        /// <param name="systemConfiguration">Configuration to update the system with</param>
        /// <param name="callContextInfo">The context for this call, security tokens etc.</param>
        /// <returns>Task unique identifier</returns>
        public override Guid ReplaceHardwareUpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            // Always throws for the same reason, so the replacement configuration is never queued
            // from this entry.
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            ReplaceHardwareUpdateSystemConfigurationCommand command = new ReplaceHardwareUpdateSystemConfigurationCommand(systemConfiguration);
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Update the security configuration of the recorder
        /// </summary>
        /// <param name="securityConfigurationDto">Configuraiton to change for the recorder</param>
        /// <param name="callContextInfo">The context for this call, security tokens etc.</param>
        /// <returns>Task unique identifier</returns>
        public override Guid UpdateSecurityConfigurationAsync(SecurityConfigurationDto securityConfigurationDto, ICallContextInfo callContextInfo)
        {
            // Always throws as well; security configuration changes cannot be queued through this
            // entry.
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            UpdateSecurityConfigurationCommand command = new UpdateSecurityConfigurationCommand(securityConfigurationDto);
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Execute rule actions
        /// </summary>
        /// <param name="recorderId">ID of recorder for rule action execution</param>
        /// <param name="ruleActionRequests">Actions to execute</param>
        /// <param name="senderTimeUtc">Time of request</param>
        /// <param name="callContextInfo">The context for this call, security tokens etc.</param>
        /// <returns>Task unique identifier</returns>
        public override Guid ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests, DateTime senderTimeUtc, ICallContextInfo callContextInfo)
        {
            // Array.ConvertAll maps each request through Boundary.ToOld into a new array of the
            // same length. A null ruleActionRequests makes ConvertAll throw ArgumentNullException
            // before anything is queued.
            ExecuteRuleActionsCommand command = new ExecuteRuleActionsCommand(recorderId, System.Array.ConvertAll(ruleActionRequests, VideoOS.Rules.Boundary.ToOld));
            // The sender time is copied onto the command exactly as given, with no conversion.
            command.SenderUtcTime = senderTimeUtc;
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Updating security tokens for one or more users
        /// </summary>
        /// <param name="securityTokens">The security tokens to update</param>
        /// <param name="callContextInfo">The context for this call, security tokens etc.</param>
        /// <returns>Task unique identifier</returns>
        public override Guid UpdateUserSecurityTokensAsync(SecurityToken[] securityTokens, ICallContextInfo callContextInfo)
        {
            // The guard always throws, so SecurityTokenCollectionDto2.Create is never reached from
            // this entry.
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            var securityTokenCollectionDto2 = SecurityTokenCollectionDto2.Create(securityTokens);
            UpdateUserSecurityTokensCommand command = new UpdateUserSecurityTokensCommand(securityTokenCollectionDto2);
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        ///<inheritdoc />
        public override void SendUpdateSystemConfigurationCommand(UpdateSystemConfigurationCommand command,
            ICallContextInfo callContextInfo)
        {
            // The Send* overloads take a ready-made command and discard the Guid that QueueCommand
            // returns, so the caller gets no task identifier back. The guard makes this one throw.
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        ///<inheritdoc />
        public override void SendHardwareSetupInformationCommand(HardwareSetupInformationCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        ///<inheritdoc/>
        public override void SendGetAbsolutePtzPositionCommand(GetAbsolutePtzPositionCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        ///<inheritdoc/>
        public override void SendGetPtzReserveSessionCommand(PtzReserveSessionCommand command,
            ICallContextInfo callContextInfo)
        {
            // Like the other PTZ session methods, this always throws because of the guard.
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        ///<inheritdoc/>
        public override void SendPtzReleaseSessionCommand(PtzReleaseSessionCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        ///<inheritdoc/>
        public override void SendPtzStopSessionCommand(PtzStopSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        ///<inheritdoc/>
        public override void SendHardwareScanCommand(HardwareScanCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        ///<inheritdoc/>
        public override void SendSynchronizeDevicePresetsCommand(SynchronizeDevicePresetsCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        ///<inheritdoc/>
        public override void SendDatabaseOperationCommand(DatabaseOperationCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        ///<inheritdoc/>
        public override void SendServerFileSystemOperationCommand(ServerFileSystemOperationCommand command,
            ICallContextInfo callContextInfo)
        {
            // Has no compatibility guard, so file-system operations are queued for this entry,
            // unlike most Send* methods.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        ///<inheritdoc/>
        public override void SendActivateArchivingCommand(ActivateArchivingCommand command,
            ICallContextInfo callContextInfo)
        {
            // Also unguarded, so archiving activation is always queued.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendPrepareMoveHardwareCommand(PrepareMoveHardwareCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendChangeHardwarePasswordCommand(ChangeHardwarePasswordCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendSetHardwareNetworkSettingsCommand(SetHardwareNetworkSettingsCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendGetHardwareNetworkSettingsCommand(GetHardwareNetworkSettingsCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendGetHardwareUsersCommand(GetHardwareUsersCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendPingDeviceCommand(PingDeviceCommand command,
            ICallContextInfo callContextInfo)
        {
            // Device pings are guarded too and so always throw here.
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendAddHardwareUserCommand(AddHardwareUserCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendDeleteHardwareUserCommand(DeleteHardwareUserCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendSetupInitialHardwareUserCommand(SetupInitialHardwareUserCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendFirmwareUpgradeCommand(FirmwareUpgradeCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendFileUploadCommand(FileUploadCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendFilePresentOnRecordingServerCommand(CheckFilePresentOnRecorderCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendCheckExternalRecorderRegistrationCommand(CheckExternalRecorderRegistrationCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendQueryDeviceEvidenceLockSizesCommand(QueryDeviceEvidenceLockSizesCommand command,
            ICallContextInfo callContextInfo)
        {
            // Evidence-lock size queries skip the guard and are queued.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendEvidenceLockOnOldRecorderCommand(EvidenceLockOnOldRecorderCommand command,
            ICallContextInfo callContextInfo)
        {
            // The first evidence-lock command is queued without a check, while its ...2
            // counterpart below always throws.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendEvidenceLockOnOldRecorderCommand2(EvidenceLockOnOldRecorderCommand2 command, ICallContextInfo callContextInfo)
        {
            // Throws without consulting EntryIsCompatible, so this command can never be queued
            // through this entry.
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <inheritdoc />
        protected override async Task SendCommandToRecorderAsync(CommandBase command, CommunicationCallContextDto callContextInfo)
        {
            // Because EntryIsCompatible is false, isLegacyRecorder is always true, and the
            // translator is always told it is talking to a legacy recorder.
            bool isLegacyRecorder = !EntryIsCompatible;
            // The translator receives the shared communicator and reports with its bool result
            // whether it handled the command. Exceptions it raises are not caught here.
            bool success = await CommandTranslator222WebApi.Translate(_communicator, command, callContextInfo,
                isLegacyRecorder);

            // An unhandled command type is only logged, with the recorder id, type name and token.
            // No exception is raised, so the awaiting caller sees the send as completed.
            if (!success)
            {
                RecorderCommManager.Logger.LogError("An unsupported command was attempted sent to a recorder. Recorder: {RecorderId}; Type: {Type}; Token: {Token}", RecorderId, command.GetType().Name, command.Token);
            }
        }

        /// <inheritdoc />
        protected override async Task SendResponseToRecorderAsync(ResponseBase response)
        {
            // Responses go through their own translator over the same communicator. Unlike
            // commands, no legacy flag is passed.
            var success = await ResponseTranslator222WebApi.TranslateAsync(response, _communicator);

            if (!success)
            {
                // As with commands, an unhandled response type is logged and then dropped.
                RecorderCommManager.Logger.LogError("An unsupported response was attempted sent to the recorder. Type: {Type}; Token: {Token}", response.GetType().Name, response.Token);
            }
        }

        /// <inheritdoc />
        public override bool IsConnectionAlive()
        {
            try
            {
                // A blocking status request to the recorder. The connection counts as alive only
                // if the recorder reports IsRunning, not merely if it answers.
                var status = _communicator.Receive<VideoOS.Common.Integration.WebApi.Models.Recorder.RecorderStatusModel>("api/recorder/status");
                return status.IsRunning;
            }
            catch (WebApiException)
            {
                // Only WebApiException becomes false. Any other exception type escapes to the
                // caller.
                return false;
            }
        }

        /// <summary>
        /// Start processing pending tasks.
        /// </summary>
        public override void ProcessPendingTasks()
        {
            // Records that a trigger is wanted before trying to become the worker, so a call that
            // loses the race below still leaves its request for the running worker to pick up.
            Interlocked.Exchange(ref keepRunning, 1);
            // Exchange returns the old value. 0 means this thread is now the worker. 1 means
            // another thread is already looping and will see keepRunning, so this call returns at
            // once without sending.
            if (Interlocked.Exchange(ref isBusy, 1) != 0)
                return;

            try
            {
                // Each pass clears keepRunning and sends only if it had been set, which merges any
                // number of calls made during one send into one extra send. For example, A enters
                // and sends; B and C call during that send and set keepRunning to 1; A's next
                // check finds 1 and sends once more, then finds 0 and leaves. Three calls give two
                // sends.
                while (Interlocked.Exchange(ref keepRunning, 0) == 1)
                {
                    // A blocking request with no cancellation. If it throws, the loop ends, but
                    // the finally block still releases isBusy.
                    _communicator.Send("api/commands/recorder/processpendingtasks", CancellationToken.None);
                }
            }
            finally
            {
                // The worker role must be released before the last check. Otherwise isBusy would
                // stay 1, later calls would keep returning early, and no thread would ever send
                // again.
                Interlocked.Exchange(ref isBusy, 0);
                // A call that set keepRunning after the loop's final check, but before isBusy was
                // cleared, returned early. Its request is taken up here by recursing through the
                // whole protocol. If the loop ended with an exception, this recursion runs first
                // and the exception then propagates, unless the recursion throws its own.
                if (Interlocked.Exchange(ref keepRunning, 0) == 1)
                    ProcessPendingTasks();
            }
        }

        /// <summary>
        /// Send the reply from the recording server
        /// </summary>
        /// <param name="response">Response that this call replies to</param>
        public override void SendResponse(ResponseBase response)
        {
            // The reply is queued through the base class rather than sent on the calling thread.
            QueueResponse(response);
        }

        /// <summary>
        /// Get tasks from recording server
        /// </summary>
        /// <param name="previousSequenceNumber">Request only tasks after this sequence number</param>
        /// <returns>ServerTask array</returns>
        public override ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber)
        {
            // Always throws because EntryIsCompatible is false, so task polling is unavailable
            // through this entry.
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            return GetRecorderTasksBase(previousSequenceNumber);
        }

        /// <summary>
        /// Get tasks with pending stop from the recording server
        /// </summary>
        /// <returns>Tasks in ServerTask array</returns>
        public override ServerTaskDto[] GetRecorderTasksWithPendingStop()
        {
            // Always throws for the same reason; tasks with a pending stop cannot be read through
            // this entry.
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            return GetRecorderTasksWithPendingStopBase();
        }

        /// <summary>
        /// Update recorder status data
        /// </summary>
        /// <param name="infoType">Group information type of status data</param>
        /// <param name="data">Status data</param>
        public override void UpdateStatusData(string infoType, string data)
        {
            // Always throws as well, so status data is never stored through this entry.
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            UpdateStatusDataBase(infoType, data);
        }

        ///<summary>Disposes the communicator and the base class</summary>
        protected override void Dispose(bool disposing)
        {
            // The communicator is released only when disposing is true, that is, on an explicit
            // Dispose rather than a finalizer path.
            if (disposing)
            {
                if (_communicator != null)
                    _communicator.Dispose();
            }

            // Base disposal runs last, after the communicator, whatever the value of disposing.
            base.Dispose(disposing);
        }
    }
}
