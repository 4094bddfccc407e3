/*
 * Connects the server to one recording server through an HTTP web API and exposes it through the
 * common recorder-entry contract. Most operations wrap a command with the caller's context in a
 * CommandPackage and hand it to QueueCommand. The protected send overrides pass a command or
 * response to the matching 251 web API translator, together with the single communicator built in
 * the constructor. Many operations first check EntryIsCompatible, which is always false here, so
 * they throw NotSupportedByLegacyRecorderException instead of queueing. ProcessPendingTasks uses
 * two interlocked flags so that overlapping calls collapse into one sending loop, and
 * IsConnectionAlive polls a status endpoint.
 */
using System;
using System.Net;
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

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Keeps one HTTP communicator for its recorder and routes commands and responses through the
    /// 251 web API translators. The class is sealed, so no subclass can change the compatibility
    /// answer below.
    /// </summary>
    internal sealed class RecorderEntry251WebApi : WebApiRecorderEntryBase
    {
        /// <summary>
        /// Created once in the constructor and used by ProcessPendingTasks, IsConnectionAlive and
        /// both translator calls. It holds the wrapper, not the raw HttpClientCommunicator, and
        /// Dispose releases it.
        /// </summary>
        private ICommunicator _communicator;
        /// <summary>
        /// Compile-time constant that tags this entry with RecorderVersion.Api251WebApi. Because it
        /// is const, its value is copied into any code that reads it.
        /// </summary>
        internal const RecorderVersion APIVersion = RecorderVersion.Api251WebApi;
        /// <summary>
        /// Backing field for SubscriptionOnGlobalEvents. Within this class it is only stored and
        /// returned, and changing it sends no request.
        /// </summary>
        private bool _eventSubscriptionState;

        /// <summary>
        /// Set to 1 while a thread is inside the ProcessPendingTasks loop and back to 0 when it
        /// leaves. It is swapped with Interlocked.Exchange, so only one thread can win the change
        /// from 0 to 1.
        /// </summary>
        private int isBusy;
        /// <summary>
        /// Set to 1 by each ProcessPendingTasks call and swapped back to 0 by the loop. A 1 left
        /// here means a request came in that no send has answered yet.
        /// </summary>
        private int keepRunning;

        /// <summary>
        /// Passes the identity and status values to the base and builds the communicator. The
        /// decompression and connectionTimeout values go only to the HTTP communicator, not to the
        /// base.
        /// </summary>
        public RecorderEntry251WebApi(Guid recorderId, Uri recorderAddress, Guid serviceId, RecordingServerServiceType serviceType, RecorderConnectionStatus connectionStatus, RecorderAttachStatus attachStatus, RecorderStatuses recorderStatus, DecompressionMethods decompression, TimeSpan connectionTimeout)
            : base(recorderId, serviceId, serviceType, recorderAddress, connectionStatus, attachStatus, recorderStatus)
        {
#pragma warning disable IA9001 // Not valid for code that is not exposed as product interfaces
            // The token handler draws on the ServerTokenCache of Server.Instance rather than on a
            // store owned by this entry.
            var tokenHandler = new ServerAccessTokenHandler(Server.Instance.ServerTokenCache);
#pragma warning restore IA9001 // Not valid for code that is not exposed as product interfaces
            // Builds a new Uri from the base's RecorderUri, so a malformed address throws
            // UriFormatException here and the entry is never created. ServiceConnectionStatus from
            // the base is also handed to the communicator.
            var communicator = new HttpClientCommunicator(new Uri(RecorderUri), Server.DebugLoggerFactory.CreateLogger("Server"), tokenHandler, ServiceConnectionStatus, decompression, connectionTimeout);
            // Only the wrapper is kept in the field, so the inner communicator can be reached only
            // through it.
            _communicator = new HttpClientCommunicatorWrapper(communicator);
        }

        /// <summary>
        /// Reports whether this entry may use the newer operations. The getter ends in return
        /// false, so every check of EntryIsCompatible in this class sees false.
        /// </summary>
        internal static bool IsEntryCompatible
        {
            get
            {
                // Reads the development registry setting and discards the value, so the getter's
                // result does not depend on it.
                _ = CheckDevelopmentRegistry.FakeHigherServerVersion;
                return false;
            }
        }

        /// <summary>
        /// Feeds the base's compatibility check from the static property, so every instance gives
        /// the same answer.
        /// </summary>
        protected override bool EntryIsCompatible => IsEntryCompatible;

        /// <summary>
        /// Bound to the same flag, so configuration is reported as incompatible whenever the entry
        /// is.
        /// </summary>
        public override bool IsConfigurationCompatible => EntryIsCompatible;

        public override bool SubscriptionOnGlobalEvents
        {
            get { return _eventSubscriptionState; }
            set { _eventSubscriptionState = value; }
        }

        /// <summary>
        /// Has no compatibility guard, so the attach command is always wrapped with the caller
        /// context and queued. The method returns the Guid that QueueCommand gives back.
        /// </summary>
        public override Guid RecorderAttachAsync(ICallContextInfo callContextInfo)
        {
            return QueueCommand(new CommandPackage(new RecorderAttachCommand(), callContextInfo));
        }

        public override Guid TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            // Boundary.ToOld converts the rules-layer TriggerEvent into the older form that the
            // command type expects, before the command is wrapped and queued.
            return QueueCommand(new CommandPackage(new TriggerCustomEventCommand(VideoOS.Rules.Boundary.ToOld(triggerEvent)), callContextInfo));
        }

        public override Guid TriggerEventAsGlobalAsync(Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            // Uses the same conversion as TriggerCustomEventAsync, with recorderSourceId passed
            // through unchanged. There is no guard.
            return QueueCommand(new CommandPackage(new TriggerEventAsGlobalCommand(recorderSourceId, VideoOS.Rules.Boundary.ToOld(triggerEvent)), callContextInfo));
        }

        public override Guid HardwareCancelScanAsync(Guid recorderId, Guid scanSessionId, ICallContextInfo callContextInfo)
        {
            // Builds an empty scan command and then marks it as a cancel for the given recorder
            // and session, so a cancel travels as an ordinary HardwareScanCommand.
            var cmd = new HardwareScanCommand();
            cmd.CancelScanSession(recorderId, scanSessionId);
            // Unlike SendHardwareScanCommand, this path has no compatibility guard, so a cancel is
            // queued even though a scan command sent directly would throw.
            return QueueCommand(new CommandPackage(cmd, callContextInfo));
        }

        /// <summary>
        /// One of the guarded operations: since EntryIsCompatible is false for this entry, the call
        /// ends in NotSupportedByLegacyRecorderException and QueueCommand below is not reached.
        /// </summary>
        public override Guid UpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            // should never get here, but to be safe:
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            return QueueCommand(new CommandPackage(new UpdateSystemConfigurationCommand(systemConfiguration), callContextInfo));
        }

        public override Guid ReplaceHardwareUpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            // should never get here, but to be safe:
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            return QueueCommand(new CommandPackage(new ReplaceHardwareUpdateSystemConfigurationCommand(systemConfiguration), callContextInfo));
        }

        public override Guid UpdateSecurityConfigurationAsync(SecurityConfigurationDto securityConfigurationDto, ICallContextInfo callContextInfo)
        {
            // should never get here, but to be safe:
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            return QueueCommand(new CommandPackage(new UpdateSecurityConfigurationCommand(securityConfigurationDto), callContextInfo));
        }

        /// <summary>
        /// Unguarded: the request array is converted element by element and queued with the
        /// sender's UTC time.
        /// </summary>
        public override Guid ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests, DateTime senderTimeUtc, ICallContextInfo callContextInfo)
        {
            // Array.ConvertAll applies Boundary.ToOld to each request in order. An empty array
            // gives an empty converted array, and a null array throws ArgumentNullException before
            // anything is queued.
            var instance = new ExecuteRuleActionsCommand(recorderId, System.Array.ConvertAll(ruleActionRequests, VideoOS.Rules.Boundary.ToOld));
            // Set after construction because the command's constructor takes only the recorder id
            // and the converted requests.
            instance.SenderUtcTime = senderTimeUtc;
            return QueueCommand(new CommandPackage(instance, callContextInfo));
        }

        /// <summary>
        /// Guarded like the configuration updates. The tokens would be packed into a
        /// SecurityTokenCollectionDto2 only if the check passed.
        /// </summary>
        public override Guid UpdateUserSecurityTokensAsync(SecurityToken[] securityTokens, ICallContextInfo callContextInfo)
        {
            // should never get here, but to be safe:
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            var dto = SecurityTokenCollectionDto2.Create(securityTokens);
            return QueueCommand(new CommandPackage(new UpdateUserSecurityTokensCommand(dto), callContextInfo));
        }

        /// <summary>
        /// The Send...Command methods from here on take a command that is already built and return
        /// nothing. They differ only in whether they run the compatibility guard first, and the
        /// guarded ones throw for this entry.
        /// </summary>
        public override void SendUpdateSystemConfigurationCommand(UpdateSystemConfigurationCommand command, ICallContextInfo callContextInfo)
        {
            // should never get here, but to be safe:
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendHardwareSetupInformationCommand(HardwareSetupInformationCommand command, ICallContextInfo callContextInfo)
        {
            // should never get here, but to be safe:
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendGetAbsolutePtzPositionCommand(GetAbsolutePtzPositionCommand command, ICallContextInfo callContextInfo)
        {
            // should never get here, but to be safe:
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendGetPtzReserveSessionCommand(PtzReserveSessionCommand command, ICallContextInfo callContextInfo)
        {
            // should never get here, but to be safe:
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendPtzReleaseSessionCommand(PtzReleaseSessionCommand command, ICallContextInfo callContextInfo)
        {
            // should never get here, but to be safe:
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendPtzStopSessionCommand(PtzStopSessionCommand command, ICallContextInfo callContextInfo)
        {
            // should never get here, but to be safe:
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendHardwareScanCommand(HardwareScanCommand command, ICallContextInfo callContextInfo)
        {
            // should never get here, but to be safe:
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendSynchronizeDevicePresetsCommand(SynchronizeDevicePresetsCommand command, ICallContextInfo callContextInfo)
        {
            // should never get here, but to be safe:
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendDatabaseOperationCommand(DatabaseOperationCommand command, ICallContextInfo callContextInfo)
        {
            // should never get here, but to be safe:
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// One of the unguarded sends: file-system operations are queued whatever the compatibility
        /// flag says.
        /// </summary>
        public override void SendServerFileSystemOperationCommand(ServerFileSystemOperationCommand command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Also unguarded, so archiving activation is queued for this entry.
        /// </summary>
        public override void SendActivateArchivingCommand(ActivateArchivingCommand command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Sending a 'PrepareMoveHardwareCommand' to the specific recorder
        /// </summary>
        public override void SendPrepareMoveHardwareCommand(PrepareMoveHardwareCommand command, ICallContextInfo callContextInfo)
        {
            // should never get here, but to be safe:
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Sending a 'ChangeHardwarePasswordCommand' to the specific recorder
        /// </summary>
        public override void SendChangeHardwarePasswordCommand(ChangeHardwarePasswordCommand command, ICallContextInfo callContextInfo)
        {
            // should never get here, but to be safe:
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Sending a 'SetHardwareNetworkSettingsCommand' to the specific recorder
        /// </summary>
        public override void SendSetHardwareNetworkSettingsCommand(SetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            // should never get here, but to be safe:
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Sending a 'GetHardwareNetworkSettingsCommand' to the specific recorder
        /// </summary>
        public override void SendGetHardwareNetworkSettingsCommand(GetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            // should never get here, but to be safe:
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Sending a 'GetHardwareUsersCommand' to the specific recorder
        /// </summary>
        public override void SendGetHardwareUsersCommand(GetHardwareUsersCommand command, ICallContextInfo callContextInfo)
        {
            // should never get here, but to be safe:
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Device pings are guarded, so for this entry they throw instead of being queued.
        /// </summary>
        public override void SendPingDeviceCommand(PingDeviceCommand command, ICallContextInfo callContextInfo)
        {
            // should never get here, but to be safe:
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendAddHardwareUserCommand(AddHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            // should never get here, but to be safe:
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendDeleteHardwareUserCommand(DeleteHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            // should never get here, but to be safe:
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendSetupInitialHardwareUserCommand(SetupInitialHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            // should never get here, but to be safe:
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendFirmwareUpgradeCommand(FirmwareUpgradeCommand command, ICallContextInfo callContextInfo)
        {
            // should never get here, but to be safe:
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendFileUploadCommand(FileUploadCommand command, ICallContextInfo callContextInfo)
        {
            // should never get here, but to be safe:
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendFilePresentOnRecordingServerCommand(CheckFilePresentOnRecorderCommand command, ICallContextInfo callContextInfo)
        {
            // should never get here, but to be safe:
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendCheckExternalRecorderRegistrationCommand(CheckExternalRecorderRegistrationCommand command, ICallContextInfo callContextInfo)
        {
            // should never get here, but to be safe:
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Unguarded: evidence-lock size queries are queued directly.
        /// </summary>
        public override void SendQueryDeviceEvidenceLockSizesCommand(QueryDeviceEvidenceLockSizesCommand command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendEvidenceLockOnOldRecorderCommand(EvidenceLockOnOldRecorderCommand command, ICallContextInfo callContextInfo)
        {
            // This overload is rejected outright with InvalidOperationException rather than the
            // legacy exception, and nothing is queued. The Command2 overload below is the one that
            // queues.
            throw new InvalidOperationException("This method should not be used for this recorder version (since 2023R1)");
        }

        /// <summary>
        /// Queues the second evidence-lock command type without any compatibility guard.
        /// </summary>
        public override void SendEvidenceLockOnOldRecorderCommand2(EvidenceLockOnOldRecorderCommand2 command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Collapses overlapping calls into one sending thread. Each call records a request, and
        /// only the thread that moves isBusy from 0 to 1 posts to processpendingtasks, repeating
        /// while new requests arrive. For example, A enters and sends; B calls during that send,
        /// sets keepRunning to 1 and returns at once because isBusy is 1; A's loop then swaps
        /// keepRunning from 1 to 0, sends a second time, and exits when it next finds 0.
        /// </summary>
        public override void ProcessPendingTasks()
        {
            // Recorded before isBusy is tested, so a thread that is already looping is sure to see
            // this request.
            Interlocked.Exchange(ref keepRunning, 1);
            // Exchange returns the old value. A non-zero value means another thread is already
            // looping and will pick up the flag set above.
            if (Interlocked.Exchange(ref isBusy, 1) != 0)
                return;
            try
            {
                // Swapping to 0 both tests and consumes the request, so several calls that arrive
                // during one send cause only one further send.
                while (Interlocked.Exchange(ref keepRunning, 0) == 1)
                {
                    // If Send throws, the loop stops, but the finally block still clears isBusy,
                    // so later calls are not locked out.
                    _communicator.Send("api/commands/recorder/processpendingtasks");
                }
            }
            finally
            {
                // Cleared before the final check, so a caller that arrives after this line starts
                // its own loop.
                Interlocked.Exchange(ref isBusy, 0);
                // Covers the gap between the loop's last check and the clearing of isBusy. A call
                // in that window saw isBusy as 1 and returned, so its request is served here by
                // recursing. This exchange clears the flag, and the recursive call sets it again.
                if (Interlocked.Exchange(ref keepRunning, 0) == 1) // retry in the unlikely case that the keepRunning flag was set while being busy
                    ProcessPendingTasks();
            }
        }

        public override void SendResponse(ResponseBase response)
        {
            // Responses are queued with no compatibility guard.
            QueueResponse(response);
        }

        public override ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber)
        {
            // Guarded: with EntryIsCompatible false the method throws before calling the base, so
            // previousSequenceNumber is not used.
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            return GetRecorderTasksBase(previousSequenceNumber);
        }

        public override ServerTaskDto[] GetRecorderTasksWithPendingStop()
        {
            // Same guard as GetRecorderTasks, so the base method is not reached for this entry.
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            return GetRecorderTasksWithPendingStopBase();
        }

        public override void UpdateStatusData(string infoType, string data)
        {
            // infoType and data reach UpdateStatusDataBase only if the check passes.
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            UpdateStatusDataBase(infoType, data);
        }

        /// <summary>
        /// Sends one command through CommandTranslator251WebApi using the shared communicator. The
        /// translator reports back whether it handled the command type.
        /// </summary>
        protected override async System.Threading.Tasks.Task SendCommandToRecorderAsync(CommandBase command, CommunicationCallContextDto callContextInfo)
        {
            // Because EntryIsCompatible is always false, this value is always true when it is
            // passed to the translator.
            var developmentAlways21_1 = !EntryIsCompatible;
            var supported = await CommandTranslator251WebApi.Translate(_communicator, command, callContextInfo, developmentAlways21_1);
            // An unsupported command is only logged, with the recorder id, the command type name
            // and the token. No exception is thrown, so the awaiting caller completes normally.
            if (!supported)
                RecorderCommManager.Logger.LogError("An unsupported command was attempted sent to a recorder. Recorder: {RecorderId}; Type: {Type}; Token: {Token}", RecorderId, command.GetType().Name, command.Token);
        }

        protected override async System.Threading.Tasks.Task SendResponseToRecorderAsync(ResponseBase response)
        {
            // Responses use their own translator, and unlike commands no compatibility flag is
            // passed.
            var supported = await ResponseTranslator251WebApi.TranslateAsync(response, _communicator);
            // Logged like an unsupported command, but without the recorder id.
            if (!supported)
                RecorderCommManager.Logger.LogError("An unsupported response was attempted sent to the recorder. Type: {Type}; Token: {Token}", response.GetType().Name, response.Token);
        }

        /// <summary>
        /// Queries the recorder's status endpoint and returns true only when the returned model's
        /// IsRunning is set.
        /// </summary>
        public override bool IsConnectionAlive()
        {
            try
            {
                // Only WebApiException is turned into false. Any other exception from Receive
                // propagates to the caller.
                var status = _communicator.Receive<RecorderStatusModel>("api/recorder/status");
                return status.IsRunning;
            }
            catch (WebApiException)
            {
                // the service is not running? 
                return false;
            }
        }

        /// <summary>
        /// Releases the communicator only on explicit disposal. When disposing is false, only the
        /// base runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _communicator?.Dispose();
            }

            // Base disposal runs last in both cases, after the communicator has been released.
            base.Dispose(disposing);
        }
    }
}
