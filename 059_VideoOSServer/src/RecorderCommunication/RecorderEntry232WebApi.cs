/*
 * Connects the server to one recording server over its HTTP web API by adapting it to the base
 * recorder entry. Each public command method wraps its command and the caller's context in a
 * CommandPackage and passes it to the base class queue; the async variants return the Guid that
 * QueueCommand gives back. EntryIsCompatible is fixed to false, so every method guarded by it
 * throws NotSupportedByLegacyRecorderException before anything is queued. The protected send
 * overrides pass commands and responses to the translators, together with the communicator built
 * in the constructor. ProcessPendingTasks, IsConnectionAlive and Dispose use that same
 * communicator directly.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Integration.WebApi;
using VideoOS.Common.Integration.WebApi.Models.Recorder;
using VideoOS.Rules.Interfaces;
using VideoOS.Server.CommunicatorManagement;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Entry for a recorder treated as legacy: only the unguarded commands (attach, trigger events,
    /// cancel scan, rule actions, file system, archiving, evidence lock sizes and the second
    /// evidence lock command) can reach the queue.
    /// </summary>
    internal sealed class RecorderEntry232WebApi : WebApiRecorderEntryBase
    {
        /// <summary>
        /// The one HTTP communicator for this entry. It is created in the constructor, shared by
        /// the translators, ProcessPendingTasks and IsConnectionAlive, and released in Dispose.
        /// </summary>
        private ICommunicator _communicator;
        /// <summary>
        /// Plain backing field for SubscriptionOnGlobalEvents; setting it has no other effect in
        /// this class.
        /// </summary>
        private bool _eventSubscriptionState;
        /// <summary>
        /// Is 1 while a thread is running the send loop in ProcessPendingTasks and 0 otherwise. It
        /// is changed only through Interlocked.Exchange, so at most one thread claims the loop at a
        /// time.
        /// </summary>
        private int isBusy;
        /// <summary>
        /// Is 1 when at least one processing request has not yet been sent. Every
        /// ProcessPendingTasks call sets it, and each pass of the loop clears it, so several
        /// requests made during one Send collapse into a single extra pass.
        /// </summary>
        private int keepRunning;

        public RecorderEntry232WebApi(Guid recorderId, Uri recorderAddress, Guid serviceId, RecordingServerServiceType serviceType, RecorderConnectionStatus connectionStatus, RecorderAttachStatus attachStatus, RecorderStatuses recorderStatus)
            : base(recorderId, serviceId, serviceType, recorderAddress, connectionStatus, attachStatus, recorderStatus)
        {
            // Access token handler backed by the server-wide token cache; the HTTP communicator
            // below uses it for its requests.
            var at = new ServerAccessTokenHandler(Server.Instance.ServerTokenCache);

            // RecorderUri is read here after the base constructor has already run with
            // recorderAddress. ServiceConnectionStatus is handed to the communicator along with
            // the logger and token handler.
            var hc = new HttpClientCommunicator(new Uri(RecorderUri), Server.DebugLoggerFactory.CreateLogger("Server"), at, ServiceConnectionStatus);
            // Only the wrapper is stored, so every later send, receive and dispose goes through
            // the wrapper rather than through hc directly.
            _communicator = new HttpClientCommunicatorWrapper(hc);
        }

        /// <summary>
        /// Fixed to false. Every method below that checks it therefore throws, and
        /// SendCommandToRecorderAsync always passes legacy as true.
        /// </summary>
        protected override bool EntryIsCompatible => false;

        /// <summary>
        /// Reports the same fixed value, so callers see this recorder's configuration as
        /// incompatible.
        /// </summary>
        public override bool IsConfigurationCompatible
        {
            get
            {
                return EntryIsCompatible;
            }
        }

        public override bool SubscriptionOnGlobalEvents
        {
            get { return _eventSubscriptionState; } set { _eventSubscriptionState = value; }
        }

        /// <summary>
        /// Attach has no compatibility guard, so it is queued even for this legacy entry. The Guid
        /// returned identifies the queued package.
        /// </summary>
        public override Guid RecorderAttachAsync(ICallContextInfo callContextInfo)
        {
            var command = new CommandPackage(new RecorderAttachCommand(), callContextInfo);
            return QueueCommand(command);
        }

        public override Guid TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            // The trigger event is converted with Boundary.ToOld before packaging, because the
            // command takes the converted form.
            var command = new CommandPackage(new TriggerCustomEventCommand(VideoOS.Rules.Boundary.ToOld(triggerEvent)), callContextInfo);
            return QueueCommand(command);
        }

        public override Guid TriggerEventAsGlobalAsync(Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            // Same conversion as above; recorderSourceId is passed through unchanged.
            var command = new CommandPackage(new TriggerEventAsGlobalCommand(recorderSourceId, VideoOS.Rules.Boundary.ToOld(triggerEvent)), callContextInfo);
            return QueueCommand(command);
        }

        public override Guid HardwareCancelScanAsync(Guid recorderId, Guid scanSessionId, ICallContextInfo callContextInfo)
        {
            // The scan command must be switched to cancel mode with CancelScanSession before it is
            // wrapped. Otherwise an unconfigured scan command would be queued.
            var command = new HardwareScanCommand();
            command.CancelScanSession(recorderId, scanSessionId);

            var package = new CommandPackage(command, callContextInfo);
            return QueueCommand(package);
        }

        public override Guid UpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            // Because EntryIsCompatible is false, this guard always throws and the configuration
            // is never queued. The same pattern repeats in each guarded method below.
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var command = new CommandPackage(new UpdateSystemConfigurationCommand(systemConfiguration), callContextInfo);
            return QueueCommand(command);
        }

        public override Guid ReplaceHardwareUpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var command = new CommandPackage(new ReplaceHardwareUpdateSystemConfigurationCommand(systemConfiguration), callContextInfo);
            return QueueCommand(command);
        }

        public override Guid UpdateSecurityConfigurationAsync(SecurityConfigurationDto securityConfigurationDto, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var command = new CommandPackage(new UpdateSecurityConfigurationCommand(securityConfigurationDto), callContextInfo);
            return QueueCommand(command);
        }

        public override Guid ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests, DateTime senderTimeUtc, ICallContextInfo callContextInfo)
        {
            // Array.ConvertAll converts each rule action request with Boundary.ToOld and keeps the
            // array order. A null ruleActionRequests array makes ConvertAll throw
            // ArgumentNullException before anything is queued.
            var executeCommand = new ExecuteRuleActionsCommand(recorderId, System.Array.ConvertAll(ruleActionRequests, VideoOS.Rules.Boundary.ToOld));
            // The sender's UTC time is set on the command before it is packaged, so it travels
            // with the queued package.
            executeCommand.SenderUtcTime = senderTimeUtc;
            var command = new CommandPackage(executeCommand, callContextInfo);
            return QueueCommand(command);
        }

        public override Guid UpdateUserSecurityTokensAsync(SecurityToken[] securityTokens, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            var tokenData = SecurityTokenCollectionDto2.Create(securityTokens);

            var command = new CommandPackage(new UpdateUserSecurityTokensCommand(tokenData), callContextInfo);
            return QueueCommand(command);
        }

        /// <summary>
        /// The void Send* variants queue in the same way as the async methods but discard the Guid
        /// from QueueCommand, so callers cannot track the package.
        /// </summary>
        public override void SendUpdateSystemConfigurationCommand(UpdateSystemConfigurationCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var package = new CommandPackage(command, callContextInfo);
            QueueCommand(package);
        }

        public override void SendHardwareSetupInformationCommand(HardwareSetupInformationCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var package = new CommandPackage(command, callContextInfo);
            QueueCommand(package);
        }
        public override void SendGetAbsolutePtzPositionCommand(GetAbsolutePtzPositionCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var package = new CommandPackage(command, callContextInfo);
            QueueCommand(package);
        }
        public override void SendGetPtzReserveSessionCommand(PtzReserveSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var package = new CommandPackage(command, callContextInfo);
            QueueCommand(package);
        }

        public override void SendPtzReleaseSessionCommand(PtzReleaseSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var package = new CommandPackage(command, callContextInfo);
            QueueCommand(package);
        }

        public override void SendPtzStopSessionCommand(PtzStopSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var package = new CommandPackage(command, callContextInfo);
            QueueCommand(package);
        }

        public override void SendHardwareScanCommand(HardwareScanCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var package = new CommandPackage(command, callContextInfo);
            QueueCommand(package);
        }

        public override void SendSynchronizeDevicePresetsCommand(SynchronizeDevicePresetsCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var package = new CommandPackage(command, callContextInfo);
            QueueCommand(package);
        }

        public override void SendDatabaseOperationCommand(DatabaseOperationCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var package = new CommandPackage(command, callContextInfo);
            QueueCommand(package);
        }

        /// <summary>
        /// No compatibility guard here, so file system operations are queued for this entry.
        /// </summary>
        public override void SendServerFileSystemOperationCommand(ServerFileSystemOperationCommand command, ICallContextInfo callContextInfo)
        {
            var package = new CommandPackage(command, callContextInfo);
            QueueCommand(package);
        }

        /// <summary>
        /// No compatibility guard here either; archiving activation is queued.
        /// </summary>
        public override void SendActivateArchivingCommand(ActivateArchivingCommand command, ICallContextInfo callContextInfo)
        {
            var package = new CommandPackage(command, callContextInfo);
            QueueCommand(package);
        }

        public override void SendPrepareMoveHardwareCommand(PrepareMoveHardwareCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var package = new CommandPackage(command, callContextInfo);
            QueueCommand(package);
        }

        public override void SendChangeHardwarePasswordCommand(ChangeHardwarePasswordCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var package = new CommandPackage(command, callContextInfo);
            QueueCommand(package);
        }

        public override void SendSetHardwareNetworkSettingsCommand(SetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var package = new CommandPackage(command, callContextInfo);
            QueueCommand(package);
        }

        public override void SendGetHardwareNetworkSettingsCommand(GetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var package = new CommandPackage(command, callContextInfo);
            QueueCommand(package);
        }

        public override void SendGetHardwareUsersCommand(GetHardwareUsersCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var package = new CommandPackage(command, callContextInfo);
            QueueCommand(package);
        }
        
        public override void SendPingDeviceCommand(PingDeviceCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var package = new CommandPackage(command, callContextInfo);
            QueueCommand(package);
        }

        public override void SendAddHardwareUserCommand(AddHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var package = new CommandPackage(command, callContextInfo);
            QueueCommand(package);
        }

        public override void SendDeleteHardwareUserCommand(DeleteHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var package = new CommandPackage(command, callContextInfo);
            QueueCommand(package);
        }

        public override void SendSetupInitialHardwareUserCommand(SetupInitialHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var package = new CommandPackage(command, callContextInfo);
            QueueCommand(package);
        }

        public override void SendFirmwareUpgradeCommand(FirmwareUpgradeCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var package = new CommandPackage(command, callContextInfo);
            QueueCommand(package);
        }

        public override void SendFileUploadCommand(FileUploadCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var package = new CommandPackage(command, callContextInfo);
            QueueCommand(package);
        }

        public override void SendFilePresentOnRecordingServerCommand(CheckFilePresentOnRecorderCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var package = new CommandPackage(command, callContextInfo);
            QueueCommand(package);
        }

        public override void SendCheckExternalRecorderRegistrationCommand(CheckExternalRecorderRegistrationCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var package = new CommandPackage(command, callContextInfo);
            QueueCommand(package);
        }

        /// <summary>
        /// Unguarded, so evidence lock size queries are queued for this entry.
        /// </summary>
        public override void SendQueryDeviceEvidenceLockSizesCommand(QueryDeviceEvidenceLockSizesCommand command, ICallContextInfo callContextInfo)
        {
            var package = new CommandPackage(command, callContextInfo);
            QueueCommand(package);
        }

        public override void SendEvidenceLockOnOldRecorderCommand(EvidenceLockOnOldRecorderCommand command, ICallContextInfo callContextInfo)
        {
            // Always throws InvalidOperationException and queues nothing; callers must use
            // SendEvidenceLockOnOldRecorderCommand2 for this entry.
            throw new InvalidOperationException("This method should not be used for this recorder version (since 2023R1)");
        }

        /// <summary>
        /// Unlike the first evidence lock method, this variant is queued without a guard.
        /// </summary>
        public override void SendEvidenceLockOnOldRecorderCommand2(EvidenceLockOnOldRecorderCommand2 command, ICallContextInfo callContextInfo)
        {
            var package = new CommandPackage(command, callContextInfo);
            QueueCommand(package);
        }

        /// <summary>
        /// Asks the recorder to process its pending tasks, merging concurrent calls. Example:
        /// thread A is inside Send when B and C call; each sets keepRunning to 1, finds isBusy
        /// already 1 and returns. A then sees keepRunning is 1, clears it and sends once more for
        /// both, so two calls cost one extra request instead of two.
        /// </summary>
        public override void ProcessPendingTasks()
        {
            // The request flag is raised before trying to claim the loop. A caller that loses the
            // claim still leaves a request behind for the thread already running.
            Interlocked.Exchange(ref keepRunning, 1);
            // Only the thread that changes isBusy from 0 to 1 runs the loop; every other caller
            // returns at once.
            if (Interlocked.Exchange(ref isBusy, 1) != 0)
            {
                return;
            }

            try
            {
                // Each pass consumes the flag. The loop stops only after a full Send during which
                // no new call raised it again.
                while (Interlocked.Exchange(ref keepRunning, 0) == 1)
                {
                    // This is a blocking call with no cancellation. If it throws, the finally
                    // block still releases isBusy and the exception then reaches the caller.
                    _communicator.Send("api/commands/recorder/processpendingtasks", CancellationToken.None);
                }
            }
            finally
            {
                // isBusy is released first and keepRunning checked afterwards. A call that arrives
                // after the loop's last check, but before the release, finds isBusy still 1 and
                // returns; without this recheck its request would never be sent.
                Interlocked.Exchange(ref isBusy, 0);
                if (Interlocked.Exchange(ref keepRunning, 0) == 1)
                {
                    // The recursive call tries to claim the loop again. If another thread claims
                    // it first, that thread serves the request instead.
                    ProcessPendingTasks();
                }
            }
        }

        public override void SendResponse(ResponseBase response)
        {
            // The response is only queued here, not sent directly.
            QueueResponse(response);
        }

        public override ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber)
        {
            // Always throws for this entry, so GetRecorderTasksBase is never reached from here.
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            return GetRecorderTasksBase(previousSequenceNumber);
        }

        public override ServerTaskDto[] GetRecorderTasksWithPendingStop()
        {
            // Same guard; the pending-stop base query is never reached for this entry.
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            return GetRecorderTasksWithPendingStopBase();
        }

        public override void UpdateStatusData(string infoType, string data)
        {
            // Same guard; status data updates are rejected before UpdateStatusDataBase is called.
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            UpdateStatusDataBase(infoType, data);
        }

        protected override async Task SendCommandToRecorderAsync(CommandBase command, CommunicationCallContextDto callContextInfo)
        {
            // Always true here because EntryIsCompatible is fixed to false, so the translator is
            // always told the recorder is legacy.
            var legacy = !EntryIsCompatible;
            var translated = await CommandTranslator232WebApi.Translate(_communicator, command, callContextInfo, legacy);

            // A false result means the translator has no mapping for this command type. The
            // failure is only logged with the recorder id, type name and token, and the task
            // completes without throwing.
            if (!translated)
            {
                RecorderCommManager.Logger.LogError("An unsupported command was attempted sent to a recorder. Recorder: {RecorderId}; Type: {Type}; Token: {Token}", RecorderId, command.GetType().Name, command.Token);
            }
        }

        protected override async Task SendResponseToRecorderAsync(ResponseBase response)
        {
            // The response is sent through the same communicator as the commands.
            var translated = await ResponseTranslator232WebApi.TranslateAsync(response, _communicator);

            // As with commands, an unsupported response is only logged and does not throw.
            if (!translated)
            {
                RecorderCommManager.Logger.LogError("An unsupported response was attempted sent to the recorder. Type: {Type}; Token: {Token}", response.GetType().Name, response.Token);
            }
        }

        public override bool IsConnectionAlive()
        {
            try
            {
                 // Makes a synchronous status request. The connection counts as alive only if the
                 // recorder answers and reports that it is running.
                 var status = _communicator.Receive<RecorderStatusModel>("api/recorder/status");
                 return status.IsRunning;
            }
            catch (WebApiException)
            {
                return false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The communicator is released only on an explicit dispose, not from a finalizer path.
            // The base class is disposed afterwards in both cases.
            if (disposing)
            {
                _communicator?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
