/*
 * Represents one legacy recording server reached over HTTP, turning server-side requests into
 * command packages queued through the base class and reaching that recorder through one
 * communicator built in the constructor. Public Async and Send methods either throw
 * NotSupportedByLegacyRecorderException or wrap the command with its call context and hand it to
 * QueueCommand. The protected overrides SendCommandToRecorderAsync and SendResponseToRecorderAsync
 * deliver commands and responses by passing them, with the communicator, to the 221 translators.
 * Because EntryIsCompatible is fixed at false, every method that tests it throws, so only the
 * unchecked methods queue work. ProcessPendingTasks and IsConnectionAlive call recorder endpoints
 * directly, and Dispose releases the communicator they all share.
 */
namespace VideoOS.Server.RecorderCommunication
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using Microsoft.Extensions.Logging;

    using VideoOS.Common.Integration;
    using VideoOS.Common.Integration.Command;
    using VideoOS.Common.Integration.Communication;
    using VideoOS.Common.Integration.WebApi;
    using VideoOS.Common.Integration.WebApi.Models.Recorder;
    using VideoOS.Rules.Interfaces;

    /// <summary>
    /// This class wraps a connection to the HTTP service hosted by a legacy recording server
    /// </summary>
    internal sealed class RecorderEntry221WebApi : WebApiRecorderEntryBase
    {
        /// <summary>
        /// The one HTTP channel to the recorder, used by the translators, ProcessPendingTasks and
        /// IsConnectionAlive, and disposed in Dispose.
        /// </summary>
        private ICommunicator _communicator;
        /// <summary>
        /// Holds only the value given to SubscriptionOnGlobalEvents; nothing else in this class
        /// reads it.
        /// </summary>
        private bool _eventSubscriptionState = false;

        /// <summary>
        /// 1 while a ProcessPendingTasks loop owns the sending, 0 otherwise; changed only through
        /// Interlocked.Exchange, so only one thread at a time wins the switch from 0 to 1.
        /// </summary>
        private int isBusy;
        /// <summary>
        /// 1 means a ProcessPendingTasks request has arrived that no send has covered yet; the
        /// looping thread clears it before each send.
        /// </summary>
        private int keepRunning;

        public RecorderEntry221WebApi(
            Guid recorderId,
            Uri recorderAddress,
            Guid serviceId,
            Common.Integration.Configuration.RecordingServerServiceType serviceType,
            RecorderConnectionStatus connectionStatus,
            RecorderAttachStatus attachStatus,
            RecorderStatuses recorderStatus) : base(recorderId, serviceId, serviceType, recorderAddress, connectionStatus, attachStatus, recorderStatus)
        {
            // The communicator gets the server logger, a token handler backed by the server-wide
            // token cache and this entry's service connection status; all later HTTP traffic from
            // this entry goes through the wrapper built next.
            var communicator = new HttpClientCommunicator(new Uri(this.RecorderUri), Server.DebugLoggerFactory.CreateLogger("Server"), new ServerAccessTokenHandler(Server.Instance.ServerTokenCache), this.ServiceConnectionStatus);
            this._communicator = new HttpClientCommunicatorWrapper(communicator);
        }

        /// <summary>
        /// Fixed at false: every method below that tests it throws, and SendCommandToRecorderAsync
        /// always asks for the adapter.
        /// </summary>
        protected override bool EntryIsCompatible => false;

        /// <summary>
        /// Mirrors EntryIsCompatible, so it reports false for every instance.
        /// </summary>
        public override bool IsConfigurationCompatible => this.EntryIsCompatible;

        /// <summary>
        /// Set when the server registers events for listening
        /// </summary>
        public override bool SubscriptionOnGlobalEvents
        {
            // Stores the flag with no side effect; no request is sent to the recorder when it
            // changes.
            set
            {
                this._eventSubscriptionState = value;
            }

            get
            {
                return this._eventSubscriptionState;
            }
        }
        /// <summary>
        /// Queued without the compatibility check, so attach requests do reach legacy recorders;
        /// the returned Guid is whatever QueueCommand assigns to the package.
        /// </summary>
        public override Guid RecorderAttachAsync(ICallContextInfo callContextInfo)
        {
            return this.QueueCommand(new CommandPackage(new RecorderAttachCommand(), callContextInfo));
        }
        public override Guid TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            // The trigger event is converted by VideoOS.Rules.Boundary.ToOld before it is put in
            // the command; no compatibility check applies.
            return this.QueueCommand(new CommandPackage(new TriggerCustomEventCommand(VideoOS.Rules.Boundary.ToOld(triggerEvent)), callContextInfo));
        }

        /// <summary>
        /// Same conversion as TriggerCustomEventAsync, with recorderSourceId also carried in the
        /// command.
        /// </summary>
        public override Guid TriggerEventAsGlobalAsync(Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            return this.QueueCommand(new CommandPackage(new TriggerEventAsGlobalCommand(recorderSourceId, VideoOS.Rules.Boundary.ToOld(triggerEvent)), callContextInfo));
        }

        /// <summary>
        /// Cancelling a scan is allowed even though SendHardwareScanCommand is blocked: a fresh
        /// HardwareScanCommand is set up by CancelScanSession and queued directly.
        /// </summary>
        public override Guid HardwareCancelScanAsync(Guid recorderId, Guid scanSessionId, ICallContextInfo callContextInfo)
        {
            var cmd = new HardwareScanCommand();
            cmd.CancelScanSession(recorderId, scanSessionId);

            return this.QueueCommand(new CommandPackage(cmd, callContextInfo));
        }

        public override Guid UpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            // EntryIsCompatible is false, so this branch is always taken and the command is never
            // built; the same guard repeats through most methods below.
            if (!this.EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            return this.QueueCommand(new CommandPackage(new UpdateSystemConfigurationCommand(systemConfiguration), callContextInfo));
        }

        public override Guid ReplaceHardwareUpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            return this.QueueCommand(new CommandPackage(new ReplaceHardwareUpdateSystemConfigurationCommand(systemConfiguration), callContextInfo));
        }

        public override Guid UpdateSecurityConfigurationAsync(SecurityConfigurationDto securityConfigurationDto, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            return this.QueueCommand(new CommandPackage(new UpdateSecurityConfigurationCommand(securityConfigurationDto), callContextInfo));
        }

        public override Guid ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests, DateTime senderTimeUtc, ICallContextInfo callContextInfo)
        {
            // Array.ConvertAll maps each request through Boundary.ToOld in order, so the converted
            // array has the same length; an empty array still queues a command with no actions,
            // while a null array makes ConvertAll throw ArgumentNullException before anything is
            // queued.
            var command = new ExecuteRuleActionsCommand(recorderId, System.Array.ConvertAll(ruleActionRequests, VideoOS.Rules.Boundary.ToOld));
            // The sender time is copied onto the command unchanged; it is neither converted nor
            // checked here.
            command.SenderUtcTime = senderTimeUtc;

            return this.QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override Guid UpdateUserSecurityTokensAsync(Common.Integration.Security.SecurityToken[] securityTokens, Common.Integration.ICallContextInfo callContextInfo)
        {
            // The guard runs before SecurityTokenCollectionDto2.Create, so the tokens are never
            // converted for this recorder.
            if (!this.EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var securityTokenCollectionDto = SecurityTokenCollectionDto2.Create(securityTokens);
            return this.QueueCommand(new CommandPackage(new UpdateUserSecurityTokensCommand(securityTokenCollectionDto), callContextInfo));
        }

        /// <summary>
        /// Unlike the Async methods, the Send variants take an already built command and discard
        /// the Guid that QueueCommand returns.
        /// </summary>
        public override void SendUpdateSystemConfigurationCommand(UpdateSystemConfigurationCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            this.QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendHardwareSetupInformationCommand(HardwareSetupInformationCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            this.QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendGetAbsolutePtzPositionCommand(GetAbsolutePtzPositionCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            this.QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendGetPtzReserveSessionCommand(PtzReserveSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            this.QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendPtzReleaseSessionCommand(PtzReleaseSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            this.QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendPtzStopSessionCommand(PtzStopSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            this.QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendHardwareScanCommand(HardwareScanCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            this.QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendSynchronizeDevicePresetsCommand(SynchronizeDevicePresetsCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            this.QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendDatabaseOperationCommand(DatabaseOperationCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            this.QueueCommand(new CommandPackage(command, callContextInfo));
        }
        /// <summary>
        /// One of the few Send methods without the compatibility check, so file system operations
        /// are queued for this recorder.
        /// </summary>
        public override void SendServerFileSystemOperationCommand(ServerFileSystemOperationCommand command, ICallContextInfo callContextInfo)
        {
            this.QueueCommand(new CommandPackage(command, callContextInfo));
        }
        /// <summary>
        /// Also unchecked: the archiving command is queued as given.
        /// </summary>
        public override void SendActivateArchivingCommand(ActivateArchivingCommand command, ICallContextInfo callContextInfo)
        {
            this.QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendPrepareMoveHardwareCommand(PrepareMoveHardwareCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            this.QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendChangeHardwarePasswordCommand(ChangeHardwarePasswordCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            this.QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendSetHardwareNetworkSettingsCommand(SetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            this.QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendGetHardwareNetworkSettingsCommand(GetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            this.QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendGetHardwareUsersCommand(GetHardwareUsersCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            this.QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendPingDeviceCommand(PingDeviceCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            this.QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendAddHardwareUserCommand(AddHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            this.QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendDeleteHardwareUserCommand(DeleteHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            this.QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendSetupInitialHardwareUserCommand(SetupInitialHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            this.QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendFirmwareUpgradeCommand(FirmwareUpgradeCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            this.QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendFileUploadCommand(FileUploadCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            this.QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendFilePresentOnRecordingServerCommand(CheckFilePresentOnRecorderCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            this.QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendCheckExternalRecorderRegistrationCommand(CheckExternalRecorderRegistrationCommand command, ICallContextInfo callContextInfo)
        {
            if (!this.EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            this.QueueCommand(new CommandPackage(command, callContextInfo));
        }
        /// <summary>
        /// Both evidence lock size queries and the first evidence lock command skip the
        /// compatibility check and are queued.
        /// </summary>
        public override void SendQueryDeviceEvidenceLockSizesCommand(QueryDeviceEvidenceLockSizesCommand command, ICallContextInfo callContextInfo)
        {
            this.QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendEvidenceLockOnOldRecorderCommand(EvidenceLockOnOldRecorderCommand command, ICallContextInfo callContextInfo)
        {
            this.QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Throws without consulting EntryIsCompatible, so this operation stays unsupported here
        /// whatever that property returns.
        /// </summary>
        public override void SendEvidenceLockOnOldRecorderCommand2(EvidenceLockOnOldRecorderCommand2 command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Asks the recorder to process its pending tasks, merging concurrent calls. Example: A
        /// wins isBusy and clears keepRunning before its first Send; B and C arrive during that
        /// send, set keepRunning to 1 and return at once; A loops, clears it and sends one more
        /// time for both, then reads 0 and stops. Send runs synchronously on the winning caller's
        /// thread.
        /// </summary>
        public override void ProcessPendingTasks()
        {
            // Recorded before trying for isBusy, so a loop already running sees this request even
            // though this call may return at once.
            Interlocked.Exchange(ref this.keepRunning, 1);
            if (Interlocked.Exchange(ref this.isBusy, 1) != 0)
            {
                return;
            }

            try
            {
                // Clearing the flag before Send means any request arriving during the send sets it
                // again and earns exactly one more pass.
                while (Interlocked.Exchange(ref this.keepRunning, 0) == 1)
                {
                    // The default token means this send cannot be cancelled from here.
                    this._communicator.Send("api/commands/recorder/processpendingtasks", default(CancellationToken));
                }
            }
            finally
            {
                // Released in finally so an exception from Send does not leave isBusy at 1, which
                // would make every later call return without sending.
                Interlocked.Exchange(ref this.isBusy, 0);
                // Covers the gap between the loop's last check and the release of isBusy: a call
                // that set keepRunning there found isBusy still 1 and returned, so this thread
                // starts over through recursion instead of losing that request.
                if (Interlocked.Exchange(ref this.keepRunning, 0) == 1)
                {
                    this.ProcessPendingTasks();
                }
            }
        }

        /// <summary>
        /// Responses are handed to the base queue with no compatibility check, unlike the task and
        /// status methods below.
        /// </summary>
        public override void SendResponse(ResponseBase response)
        {
            this.QueueResponse(response);
        }

        /// <summary>
        /// Guarded, so GetRecorderTasksBase is never reached through this class; the same holds for
        /// the two methods that follow.
        /// </summary>
        public override ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber)
        {
            if (!this.EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            return this.GetRecorderTasksBase(previousSequenceNumber);
        }
        public override ServerTaskDto[] GetRecorderTasksWithPendingStop()
        {
            if (!this.EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            return this.GetRecorderTasksWithPendingStopBase();
        }
        public override void UpdateStatusData(string infoType, string data)
        {
            if (!this.EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            this.UpdateStatusDataBase(infoType, data);
        }

        protected override async Task SendCommandToRecorderAsync(CommandBase command, CommunicationCallContextDto callContextInfo)
        {
            // If connected to an older recorder, we need to use the adapter that translates the command into something understandable
            // for that recorder.
            var useAdapter = !this.EntryIsCompatible;
            // useAdapter is always true here because EntryIsCompatible is false; a false result
            // from Translate is treated as an unsupported command.
            var translated = await CommandTranslator221WebApi.Translate(this._communicator, command, callContextInfo, useAdapter);
            // An untranslated command is only logged with recorder id, type name and token;
            // nothing is thrown, so the returned task completes normally.
            if (!translated)
            {
                RecorderCommManager.Logger.LogError("An unsupported command was attempted sent to a recorder. Recorder: {RecorderId}; Type: {Type}; Token: {Token}", this.RecorderId, command.GetType().Name, command.Token);
            }
        }

        protected override async Task SendResponseToRecorderAsync(ResponseBase response)
        {
            // Responses are translated with no adapter flag, using the same communicator as
            // commands.
            var translated = await ResponseTranslator221WebApi.TranslateAsync(response, this._communicator);
            // As with commands, failure is logged and not thrown; this log entry carries no
            // recorder id.
            if (!translated)
            {
                RecorderCommManager.Logger.LogError("An unsupported response was attempted sent to the recorder. Type: {Type}; Token: {Token}", response.GetType().Name, response.Token);
            }
        }

        /// <summary>
        /// Liveness is a read of the recorder status endpoint: the result is true only when the
        /// recorder answers and reports IsRunning.
        /// </summary>
        public override bool IsConnectionAlive()
        {
            try
            {
                var result = this._communicator.Receive<RecorderStatusModel>("api/recorder/status");
                return result.IsRunning;
            }
            catch (WebApiException)
            {
                // Any WebApiException counts as not alive; exceptions of other types are not
                // caught and reach the caller.
                return false;
            }
        }

        /// <summary>
        /// Disposes the shared communicator only on explicit disposal, then always lets the base
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this._communicator != null)
            {
                this._communicator.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
