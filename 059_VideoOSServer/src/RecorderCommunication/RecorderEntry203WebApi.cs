using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Integration.WebApi;
using VideoOS.Common.Integration.WebApi.Models.Recorder;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// This is a non threadsafe class
    /// </summary>
    internal sealed class RecorderEntry203WebApi : WebApiRecorderEntryBase
    {
        /// <summary>
        /// The single channel to the recorder, created in the constructor and disposed in Dispose.
        /// ProcessPendingTasks and IsConnectionAlive use it directly. Command and response sending
        /// go through the translators.
        /// </summary>
        private ICommunicator _communicator;
        /// <summary>
        /// Only stored and returned here. No subscription is made or removed on the recorder when
        /// this changes.
        /// </summary>
        private bool _eventSubscriptionState;
        /// <summary>
        /// Set to 1 while one thread is inside the ProcessPendingTasks send loop. Only ever read or
        /// written through Interlocked.
        /// </summary>
        private int isBusy = 0;
        /// <summary>
        /// Set to 1 when a processpendingtasks request is outstanding. Together with isBusy it
        /// makes ProcessPendingTasks coalesce overlapping calls.
        /// </summary>
        private int keepRunning = 0;

        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderEntry203WebApi"/> class.
        /// </summary>
        /// <param name="recorderId"> Database id of the recording server. </param>
        /// <param name="recorderAddress"> Communication address of the recording server Management Server.  </param>
        /// <param name="serviceId">   Database id of the services on the recorder instance. </param>
        /// <param name="serviceType"> Type of the service the recorder instance is associated with. </param>
        /// <param name="connectionStatus"> Status of the connection to the recorder. </param>
        /// <param name="attachStatus"> Status of the recorder attach state. </param>
        /// <param name="recorderStatus"> The recorder status. </param>
        public RecorderEntry203WebApi( Guid recorderId, Uri recorderAddress, Guid serviceId, RecordingServerServiceType serviceType,
                                       RecorderConnectionStatus connectionStatus, RecorderAttachStatus attachStatus, RecorderStatuses recorderStatus)
            : base(recorderId, serviceId, serviceType, recorderAddress, connectionStatus, attachStatus, recorderStatus)
        {
            // The token handler and communicator are built per entry. The communicator talks only
            // to RecorderUri as it is when the entry is constructed.
            var tokenHandler = new ServerAccessTokenHandler(Server.Instance.ServerTokenCache);
            var httpClientCommunicator = new HttpClientCommunicator(new Uri(this.RecorderUri), Server.DebugLoggerFactory.CreateLogger("Server"),
                                                                    tokenHandler, ServiceConnectionStatus);
            // Keep the wrapper, not the raw HttpClientCommunicator. Dispose releases only what
            // _communicator holds.
            _communicator = new HttpClientCommunicatorWrapper(httpClientCommunicator);
        }


        /// <summary>
        /// Always false; recorders of this version are treated as legacy recorders.
        /// </summary>
        protected override bool EntryIsCompatible => false;

        /// <inheritdoc/>
        public override bool IsConfigurationCompatible => this.EntryIsCompatible;

        /// <inheritdoc/>
        public override bool SubscriptionOnGlobalEvents
        {
            get
            {
                return _eventSubscriptionState;
            }
            set
            {
                _eventSubscriptionState = value;
            }
        }

        /// <summary>
        /// Attach to recorder.
        /// </summary>
        /// <param name="callContextInfo"> Call context logging information. </param>
        /// <returns> Token to the pending operation. </returns>
        public override Guid RecorderAttachAsync(ICallContextInfo callContextInfo)
        {
            return QueueCommand(
                new CommandPackage(new RecorderAttachCommand(), callContextInfo));
        }


        /// <summary>
        /// Trigger a Custom Event on the recorder.
        /// </summary>
        /// <param name="triggerEvent"> Custom event to trigger. </param>
        /// <param name="callContextInfo"> Call context logging information. </param>
        /// <returns> Token to the pending operation. </returns>
        public override Guid TriggerCustomEventAsync( TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            return QueueCommand(
                new CommandPackage(new TriggerCustomEventCommand(VideoOS.Rules.Boundary.ToOld(triggerEvent)), callContextInfo));
        }

        /// <summary>
        /// Trigger an event in a global event gateway.
        /// </summary>
        /// <param name="recorderSourceId"> Recorder Id of the recorder the event originated on. </param>
        /// <param name="triggerEvent"> Custom event to trigger. </param>
        /// <param name="callContextInfo"> Call context logging information. </param>
        /// <returns> Token to the pending operation. </returns>
        public override Guid TriggerEventAsGlobalAsync(Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            return QueueCommand(
                new CommandPackage(new TriggerEventAsGlobalCommand(recorderSourceId, VideoOS.Rules.Boundary.ToOld(triggerEvent)), callContextInfo));
        }

        /// <summary>
        /// Cancel hardware scan on recorder.
        /// </summary>
        /// <param name="recorderId"> The recorder Id. </param>
        /// <param name="scanSessionId"> Scanning sessions Id. </param>
        /// <param name="callContextInfo"> Call context logging information. </param>
        /// <returns> Token to the pending operation. </returns>
        public override Guid HardwareCancelScanAsync(Guid recorderId, Guid scanSessionId, ICallContextInfo callContextInfo)
        {
            // The scan command is marked for cancellation before it is queued, so the queued
            // package already carries the session to cancel.
            var hardwareScanCommand = new HardwareScanCommand();
            hardwareScanCommand.CancelScanSession(recorderId, scanSessionId);
            return QueueCommand(new CommandPackage(hardwareScanCommand, callContextInfo));
        }

        /// <summary>
        /// Replaces the existing configuration running on the recorder with the configuration provided.
        /// The configuration could contain a "Recorder" tag and in such a case the recorder identified
        /// by the Id will have it's configuration replaced.
        /// </summary>
        /// <param name="systemConfiguration"> Configuration to replace current configuration. </param>
        /// <param name="callContextInfo">
        /// Context Info related to the call issuing the command.
        /// </param>
        /// <returns> RequestId of the pending request. </returns>
        /// <remarks>
        /// This method does not require that the recorder is attached.
        /// </remarks>
        public override Guid UpdateSystemConfigurationAsync(
            SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            // EntryIsCompatible is always false, so this method always throws and never queues
            // anything. The same guard in the methods below has the same effect.
            if (!this.EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            return QueueCommand(
                new CommandPackage(
                    new UpdateSystemConfigurationCommand(systemConfiguration),
                    callContextInfo));
        }

        /// <summary>
        /// Replaces the existing configuration running on the recorder with the configuration provided.
        /// The receiving recorder will use the HardwareFilter to determine the hardware to be replaced
        /// with the full replacement configuration.
        /// </summary>
        /// <param name="systemConfiguration"> Configuration to replace current configuration. </param>
        /// <param name="callContextInfo">
        /// Context Info related to the call issuing the command.
        /// </param>
        /// <returns> RequestId of the pending request. </returns>
        /// <remarks>
        /// This method does not require that the recorder is attached.
        /// </remarks>
        public override Guid ReplaceHardwareUpdateSystemConfigurationAsync(
            SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            return QueueCommand(
                new CommandPackage(
                    new ReplaceHardwareUpdateSystemConfigurationCommand(systemConfiguration),
                    callContextInfo));
        }

        /// <summary>
        /// Replaces the existing security configuration running on the recorder with the configuration provided.
        /// </summary>
        /// <param name="securityConfigurationDto"> Security configuration to send. </param>
        /// <param name="callContextInfo">
        /// Context Info related to the call issuing the command.
        /// </param>
        /// <returns> RequestId of the pending request. </returns>
        /// <remarks>
        /// This method does not require that the recorder is attached.
        /// </remarks>
        public override Guid UpdateSecurityConfigurationAsync(
            SecurityConfigurationDto securityConfigurationDto, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            return QueueCommand(
                new CommandPackage(
                    new UpdateSecurityConfigurationCommand(securityConfigurationDto),
                    callContextInfo));
        }

        /// <inheritdoc/>
        public override Guid ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests,
                                                     DateTime senderTimeUtc, ICallContextInfo callContextInfo)
        {
            // Unlike most operations here, rule actions are not blocked for legacy recorders.
            var command = new ExecuteRuleActionsCommand(recorderId, System.Array.ConvertAll(ruleActionRequests, VideoOS.Rules.Boundary.ToOld));
            // The sender's timestamp has to be set before queuing, because the package takes the
            // command object as it is at that point.
            command.SenderUtcTime = senderTimeUtc;
            return QueueCommand(
                new CommandPackage(command,
                    callContextInfo));
        }

        /// <inheritdoc/>
        public override Guid UpdateUserSecurityTokensAsync(SecurityToken[] securityTokens, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            // Tokens are converted before the compatibility check could matter. Because the check
            // always throws first, this line is never reached.
            var securityTokenCollectionDto = SecurityTokenCollectionDto2.Create(securityTokens);
            return QueueCommand(
                new CommandPackage(
                    new UpdateUserSecurityTokensCommand(securityTokenCollectionDto),
                    callContextInfo));
        }

        /// <inheritdoc/>
        public override void SendUpdateSystemConfigurationCommand(UpdateSystemConfigurationCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc/>
        public override void SendHardwareSetupInformationCommand(HardwareSetupInformationCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc/>
        public override void SendGetAbsolutePtzPositionCommand(GetAbsolutePtzPositionCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));

        }

        /// <inheritdoc/>
        public override void SendGetPtzReserveSessionCommand(PtzReserveSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc/>
        public override void SendPtzReleaseSessionCommand(PtzReleaseSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc/>
        public override void SendPtzStopSessionCommand(PtzStopSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc/>
        public override void SendHardwareScanCommand(HardwareScanCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc/>
        public override void SendSynchronizeDevicePresetsCommand(SynchronizeDevicePresetsCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc/>
        public override void SendDatabaseOperationCommand(DatabaseOperationCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc/>
        public override void SendServerFileSystemOperationCommand(ServerFileSystemOperationCommand command, ICallContextInfo callContextInfo)
        {
            // File system operations have no compatibility guard, so legacy recorders accept them.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc/>
        public override void SendActivateArchivingCommand(ActivateArchivingCommand command, ICallContextInfo callContextInfo)
        {
            // Archiving activation has no compatibility guard either.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc/>
        public override void SendPrepareMoveHardwareCommand(PrepareMoveHardwareCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc/>
        public override void SendChangeHardwarePasswordCommand(ChangeHardwarePasswordCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc/>
        public override void SendSetHardwareNetworkSettingsCommand(SetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc/>
        public override void SendGetHardwareNetworkSettingsCommand(GetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc/>
        public override void SendGetHardwareUsersCommand(GetHardwareUsersCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc/>
        public override void SendPingDeviceCommand(PingDeviceCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc/>
        public override void SendAddHardwareUserCommand(AddHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc/>
        public override void SendDeleteHardwareUserCommand(DeleteHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc/>
        public override void SendSetupInitialHardwareUserCommand(SetupInitialHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc/>
        public override void SendQueryDeviceEvidenceLockSizesCommand(QueryDeviceEvidenceLockSizesCommand command, ICallContextInfo callContextInfo)
        {
            // Evidence lock size queries and the old-recorder evidence lock command are the
            // evidence lock paths open to this recorder version.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc/>
        public override void SendEvidenceLockOnOldRecorderCommand(EvidenceLockOnOldRecorderCommand command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc/>
        public override void SendEvidenceLockOnOldRecorderCommand2(EvidenceLockOnOldRecorderCommand2 command, ICallContextInfo callContextInfo)
        {
            // Only the second form of the evidence lock command is refused. The first form above
            // is queued normally.
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Ask the recorder to process any pending tasks.
        /// </summary>
        public override void ProcessPendingTasks()
        {
            // Raise the request flag before trying to take the busy flag. A caller that finds
            // another thread already sending still leaves keepRunning at 1, so the running loop
            // sends one more time on its behalf instead of the request being lost.
            Interlocked.Exchange(ref keepRunning, 1);
            // Only the caller that moves isBusy from 0 to 1 sends. Every other caller returns at
            // once, so at most one processpendingtasks request is sent at a time for this entry,
            // even though the rest of the class is not thread safe.
            if (Interlocked.Exchange(ref isBusy, 1) != 0)
                return;

            try
            {
                // Clearing the flag and testing it are one atomic step. A request that arrives
                // while Send is running sets the flag back to 1 and causes one more pass. Requests
                // that arrive together during a single Send collapse into that one extra pass, so
                // the number of sends can be lower than the number of calls.
                while (Interlocked.Exchange(ref keepRunning, 0) == 1) // repeat call if more task are rescheduled while executing.
                {
                    // This call blocks the calling thread for the whole HTTP round trip. An
                    // exception from it ends the loop, but the finally block still releases busy.
                    _communicator.Send("api/commands/recorder/processpendingtasks");
                }
            }
            finally
            {
                // Release busy before checking for a late request. If the check came first, a
                // caller arriving between the check and the release would see busy still set,
                // return, and its request would never be sent.
                Interlocked.Exchange(ref isBusy, 0);
                // A request can land after the loop's last check but before busy was released.
                // Taking the flag here and recursing sends it. The recursive call sets keepRunning
                // again itself, so the flag being cleared here is not a problem. This block also
                // runs when Send throws, so a pending request can still trigger a new attempt
                // after a failure.
                if (Interlocked.Exchange(ref keepRunning, 0) == 1) // trigger async in case command came in between last check to this exit
                {
                    ProcessPendingTasks();
                }
            }
        }

        /// <inheritdoc/>
        public override void SendResponse(ResponseBase response)
        {
            // Responses are queued without any compatibility check. Delivery happens later in
            // SendResponseToRecorderAsync.
            QueueResponse(response);
        }

        /// <inheritdoc/>
        public override ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber)
        {
            // Task and status calls that come from the recorder are refused as well, because
            // EntryIsCompatible is always false.
            if (!this.EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            return GetRecorderTasksBase(previousSequenceNumber);
        }

        /// <inheritdoc/>
        public override ServerTaskDto[] GetRecorderTasksWithPendingStop()
        {
            if (!this.EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            return GetRecorderTasksWithPendingStopBase();
        }

        /// <inheritdoc/>
        public override void UpdateStatusData(string infoType, string data)
        {
            if (!this.EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            UpdateStatusDataBase(infoType, data);
        }

        /// <inheritdoc/>
        protected override async Task SendCommandToRecorderAsync( CommandBase command, CommunicationCallContextDto callContextInfo)
        {
            // Legacy entries ask the translator to return early for deprecated commands rather
            // than send them. EntryIsCompatible is always false here, so this flag is always true.
            var returnIfDeprecated = !this.EntryIsCompatible;
            // A false result means the translator had no mapping for this command type. The
            // command is logged and then dropped; no exception reaches the caller.
            bool isTranslated = await CommandTranslator203WebApi.Translate(_communicator, command, callContextInfo, returnIfDeprecated);
            if (!isTranslated)
                RecorderCommManager.Logger.LogError("An unsupported command was attempted sent to a recorder. Recorder: {RecorderId}; Type: {Type}; Token: {Token}",
                    this.RecorderId, command.GetType().Name, command.Token);
        }

        /// <inheritdoc/>
        protected override async Task SendResponseToRecorderAsync(ResponseBase response)
        {
            // As with commands, an untranslated response is only logged. The recorder never
            // receives it.
            bool isTranslated = await ResponseTranslator203WebApi.TranslateAsync(response, _communicator);
            if (!isTranslated)
                RecorderCommManager.Logger.LogError("An unsupported response was attempted sent to the recorder. Type: {Type}; Token: {Token}",
                    response.GetType().Name, response.Token);
        }

        ///<inheritdoc />
        public override bool IsConnectionAlive()
        {
            try
            {
                // Only WebApiException is treated as "not alive". Any other exception from
                // Receive, or a null status, propagates to the caller instead of returning false.
                var status = _communicator.Receive<RecorderStatusModel>("api/recorder/status");
                return status.IsRunning;
            }
            catch (WebApiException)
            {
                // A failed status call counts as a dead connection, not as an error.
                return false;
            }
        }

        /// <summary>
        /// Only a managed dispose releases the communicator. The null-conditional call keeps a
        /// second Dispose from failing. The base class is disposed after the communicator in both
        /// cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _communicator?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
