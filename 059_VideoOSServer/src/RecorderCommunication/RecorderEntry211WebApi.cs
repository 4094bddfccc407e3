/*
 * Connects the server to one older recording server through its HTTP web API. Most public
 * operations wrap their argument in a CommandPackage and hand it to the base class's QueueCommand;
 * the base class later calls SendCommandToRecorderAsync or SendResponseToRecorderAsync, which pass
 * each item to the 211 web API translators over the shared _communicator. Because
 * EntryIsCompatible is fixed to false, most configuration, hardware and task-status operations
 * throw NotSupportedByLegacyRecorderException before anything is queued. ProcessPendingTasks
 * merges overlapping calls into repeated POSTs, IsConnectionAlive polls the recorder's status
 * endpoint, and Dispose releases the communicator.
 */
using Microsoft.Extensions.Logging;

using System;
using System.Threading;
using System.Threading.Tasks;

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
    /// Recorder entry that accepts only the subset of operations the older web API recorder
    /// understands; every other operation fails fast with NotSupportedByLegacyRecorderException so
    /// callers learn at once that this recorder cannot do it.
    /// </summary>
    internal sealed class RecorderEntry211WebApi : WebApiRecorderEntryBase
    {
        /// <summary>
        /// Created once in the constructor and used by every send, receive and translate call in
        /// this class; this entry owns it and disposes it in Dispose.
        /// </summary>
        private ICommunicator _communicator;
        /// <summary>
        /// Backing store for SubscriptionOnGlobalEvents; the value is only kept here and nothing in
        /// this class sends it to the recorder.
        /// </summary>
        private bool _eventSubscriptionState;

        /// <summary>
        /// Set to 1 while one thread runs the send loop in ProcessPendingTasks and back to 0 when
        /// it leaves; the Interlocked.Exchange on it lets only one caller enter the loop at a time.
        /// </summary>
        private int isBusy;
        /// <summary>
        /// Request flag for ProcessPendingTasks: every call sets it to 1, and the running loop
        /// clears it with an exchange before each POST, so requests made during a POST cause
        /// exactly one more round.
        /// </summary>
        private int keepRunning;

        public RecorderEntry211WebApi(Guid recorderId, Uri recorderAddress, Guid serviceId, RecordingServerServiceType serviceType,
            RecorderConnectionStatus connectionStatus,
            RecorderAttachStatus attachStatus, RecorderStatuses recorderStatus) :
            base(recorderId, serviceId, serviceType, recorderAddress, connectionStatus, attachStatus, recorderStatus)
        {
            // The base constructor has already run here, so RecorderUri is set from
            // recorderAddress before the communicator is built on it. The token handler draws on
            // the server-wide token cache, so requests carry the server's access tokens.
            ServerAccessTokenHandler tokenHandler = new(Server.Instance.ServerTokenCache);
            HttpClientCommunicator comm = new(new Uri(RecorderUri), Server.DebugLoggerFactory.CreateLogger("Server"), tokenHandler, ServiceConnectionStatus);
            // The wrapper is the only reference kept; the inner HttpClientCommunicator is reached
            // through it and released when it is disposed.
            _communicator = new HttpClientCommunicatorWrapper(comm);
        }

        /// <summary>
        /// Fixed to false, so every `if (!EntryIsCompatible)` guard below always throws, and
        /// SendCommandToRecorderAsync always tells the translator to ignore unknown commands.
        /// Flipping this one value would enable all guarded operations together.
        /// </summary>
        protected override bool EntryIsCompatible => false;

        public override bool IsConfigurationCompatible => EntryIsCompatible;

        public override bool SubscriptionOnGlobalEvents
        {
            get => _eventSubscriptionState;
            set => _eventSubscriptionState = value;
        }

        /// <summary>
        /// Returns the Guid that QueueCommand yields for the queued package; the command is sent
        /// later by the base class, not during this call.
        /// </summary>
        public override Guid RecorderAttachAsync(ICallContextInfo callContextInfo)
        {
            return QueueCommand(new CommandPackage(new RecorderAttachCommand(), callContextInfo));
        }

        public override Guid TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            // Boundary.ToOld converts the rules-layer trigger event into the older event form the
            // command type takes.
            return QueueCommand(new CommandPackage(new TriggerCustomEventCommand(VideoOS.Rules.Boundary.ToOld(triggerEvent)), callContextInfo));
        }

        public override Guid TriggerEventAsGlobalAsync(Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            // Same conversion as the custom event path, with recorderSourceId added so the command
            // carries the source the event is raised as global for.
            return QueueCommand(new CommandPackage(new TriggerEventAsGlobalCommand(recorderSourceId, VideoOS.Rules.Boundary.ToOld(triggerEvent)), callContextInfo));
        }

        public override Guid HardwareCancelScanAsync(Guid recorderId, Guid scanSessionId, ICallContextInfo callContextInfo)
        {
            // The scan command is set up as a cancel request for the given scan session before
            // being queued like any other command.
            HardwareScanCommand cmd = new();
            cmd.CancelScanSession(recorderId, scanSessionId);
            return QueueCommand(new CommandPackage(cmd, callContextInfo));
        }

        public override Guid UpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            // Because EntryIsCompatible is false, this throw always happens and the queue call
            // below is never reached; the same guard repeats in every method that opens with it.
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
            // Array.ConvertAll maps each request through ToOld one to one, so an empty array gives
            // a command with no actions and a null array throws ArgumentNullException before
            // anything is queued.
            ExecuteRuleActionsCommand cmd = new ExecuteRuleActionsCommand(recorderId, System.Array.ConvertAll(ruleActionRequests, VideoOS.Rules.Boundary.ToOld));
            // The caller's send time goes with the command, so the recorder gets the time the
            // actions were requested rather than the time they were sent.
            cmd.SenderUtcTime = senderTimeUtc;
            return QueueCommand(new CommandPackage(cmd, callContextInfo));
        }

        public override Guid UpdateUserSecurityTokensAsync(SecurityToken[] securityTokens, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            // The token array is repackaged as a collection DTO for the command; this line is only
            // reached if the guard above passes.
            var securityTokens2 = SecurityTokenCollectionDto2.Create(securityTokens);
            return QueueCommand(new CommandPackage(new UpdateUserSecurityTokensCommand(securityTokens2), callContextInfo));
        }

        /// <summary>
        /// The void Send methods queue the package and discard the Guid that QueueCommand returns.
        /// </summary>
        public override void SendUpdateSystemConfigurationCommand(UpdateSystemConfigurationCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendHardwareSetupInformationCommand(HardwareSetupInformationCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendGetAbsolutePtzPositionCommand(GetAbsolutePtzPositionCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendGetPtzReserveSessionCommand(PtzReserveSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendPtzReleaseSessionCommand(PtzReleaseSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendPtzStopSessionCommand(PtzStopSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendHardwareScanCommand(HardwareScanCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendSynchronizeDevicePresetsCommand(SynchronizeDevicePresetsCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendDatabaseOperationCommand(DatabaseOperationCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Unguarded, like archiving activation and the evidence-lock query and lock commands
        /// below: these are queued even though EntryIsCompatible is false, and their translation is
        /// left to CommandTranslator211WebApi.
        /// </summary>
        public override void SendServerFileSystemOperationCommand(ServerFileSystemOperationCommand command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendActivateArchivingCommand(ActivateArchivingCommand command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendPrepareMoveHardwareCommand(PrepareMoveHardwareCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendChangeHardwarePasswordCommand(ChangeHardwarePasswordCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendSetHardwareNetworkSettingsCommand(SetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendGetHardwareNetworkSettingsCommand(GetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendGetHardwareUsersCommand(GetHardwareUsersCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendPingDeviceCommand(PingDeviceCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendAddHardwareUserCommand(AddHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendDeleteHardwareUserCommand(DeleteHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendSetupInitialHardwareUserCommand(SetupInitialHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendFirmwareUpgradeCommand(FirmwareUpgradeCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendFileUploadCommand(FileUploadCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendFilePresentOnRecordingServerCommand(CheckFilePresentOnRecorderCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendCheckExternalRecorderRegistrationCommand(CheckExternalRecorderRegistrationCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendQueryDeviceEvidenceLockSizesCommand(QueryDeviceEvidenceLockSizesCommand command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendEvidenceLockOnOldRecorderCommand(EvidenceLockOnOldRecorderCommand command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Always throws, whatever EntryIsCompatible holds, so the newer evidence-lock command is
        /// never queued for this recorder.
        /// </summary>
        public override void SendEvidenceLockOnOldRecorderCommand2(EvidenceLockOnOldRecorderCommand2 command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Example with two threads: A sets keepRunning to 1, swaps isBusy from 0 to 1 and enters
        /// the loop. B then sets keepRunning to 1, finds isBusy already 1 and returns. A's next
        /// loop check swaps keepRunning from 1 to 0 and posts once more for B, then the check after
        /// that reads 0 and the loop ends.
        /// </summary>
        public override void ProcessPendingTasks()
        {
            Interlocked.Exchange(ref keepRunning, 1);
            // The swap both tests and claims the busy flag in one atomic step, so two callers can
            // never both see 0 and run the loop at the same time.
            if (Interlocked.Exchange(ref isBusy, 1) != 0)
            {
                // Already processing tasks
                return;
            }

            try
            {
                while (Interlocked.Exchange(ref keepRunning, 0) == 1)
                {
                    // One POST per round no matter how many calls arrived in between; if Send
                    // throws, the exception leaves the method after the finally block has run.
                    _communicator.Send("api/commands/recorder/processpendingtasks");
                }
            }
            finally
            {
                // The busy flag is released before keepRunning is read again, so a request is
                // never lost. A caller who set keepRunning after the loop's last check saw isBusy
                // as 1 and returned, and this recursive call serves that request.
                Interlocked.Exchange(ref isBusy, 0);
                if (Interlocked.Exchange(ref keepRunning, 0) == 1)
                {
                    ProcessPendingTasks();
                }
            }
        }

        public override void SendResponse(ResponseBase response)
        {
            // Responses are not sent here; the base class queues them and delivers them later
            // through SendResponseToRecorderAsync.
            QueueResponse(response);
        }

        public override ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber)
        {
            // Guarded like the commands, so task lists are never read from the base class for this
            // recorder while EntryIsCompatible is false.
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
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
            // Unreachable while EntryIsCompatible is false; incoming status data for this recorder
            // is rejected by the throw above.
            UpdateStatusDataBase(infoType, data);
        }

        protected override async Task SendCommandToRecorderAsync(CommandBase command, CommunicationCallContextDto callContextInfo)
        {
            // Since EntryIsCompatible is false, this is always true, so the translator is asked to
            // ignore commands it does not know rather than fail on them.
            bool ignoreUnkownCommand = !EntryIsCompatible;
            var handled = await CommandTranslator211WebApi.Translate(_communicator, command, callContextInfo, ignoreUnkownCommand);
            // A command the translator did not handle is only logged, with the recorder id,
            // command type and token; nothing is thrown and the caller is not told.
            if (!handled)
            {
                RecorderCommManager.Logger.LogError("An unsupported command was attempted sent to a recorder. Recorder: {RecorderId}; Type: {Type}; Token: {Token}",
                    RecorderId, command.GetType().Name, command.Token);
            }
        }

        protected override async Task SendResponseToRecorderAsync(ResponseBase response)
        {
            // The response translator posts the response over the same communicator and reports
            // whether it knew the response type; an unknown type is logged below instead of
            // raising an error.
            var handled = await ResponseTranslator211WebApi.TranslateAsync(response, _communicator);
            if (!handled)
            {
                RecorderCommManager.Logger.LogError("An unsupported response was attempted sent to the recorder. Type: {Type}; Token: {Token}",
                    response.GetType().Name, response.Token);
            }
        }

        public override bool IsConnectionAlive()
        {
            try
            {
                // Reads the status model from the recorder. A WebApiException, for example an HTTP
                // failure, counts as a dead connection, while any other exception still reaches
                // the caller.
                var s = _communicator.Receive<RecorderStatusModel>("api/recorder/status");
                return s.IsRunning;
            }
            catch (WebApiException)
            {
                return false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The communicator is released only on an explicit Dispose, not from a finalizer, and
            // the base class then releases its own resources.
            if (disposing && _communicator != null)
                _communicator.Dispose();
            base.Dispose(disposing);
        }
    }
}
