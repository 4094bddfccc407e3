/*
 * Connects the server to one recording server through its web API. The constructor builds a
 * token-authenticated HTTP communicator for the recorder address. Each public command method wraps
 * its command and the caller's context in a CommandPackage and passes it to QueueCommand in the
 * base class. The overrides SendCommandToRecorderAsync and SendResponseToRecorderAsync turn a
 * command or response into calls on that same communicator by way of translator classes. Most
 * operations first check EntryIsCompatible and throw NotSupportedByLegacyRecorderException when it
 * is false. ProcessPendingTasks and IsConnectionAlive call the recorder directly instead of going
 * through the queue.
 */
using System;
using System.Net.Http;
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
    /// <summary>Entry class to handle internal 2.6.1 communication to <see cref="RecorderType.NVR">recording server</see></summary>
    internal sealed class RecorderEntry261WebApi : WebApiRecorderEntryBase
    {
        /// <summary>
        /// The one communicator built in the constructor. Command translation, response
        /// translation, ProcessPendingTasks and IsConnectionAlive all use it, and Dispose releases
        /// it.
        /// </summary>
        private ICommunicator _communicator;

        /// <summary>
        /// Recorder API version this entry class is written for.
        /// </summary>
        internal const RecorderVersion APIVersion = RecorderVersion._2_6_1_0;

        /// <summary>
        /// The base constructor runs first and sets RecorderUri, which the body below parses again
        /// into the communicator's base address.
        /// </summary>
        public RecorderEntry261WebApi(Guid recorderId, Uri recorderAddress, Guid serviceId, RecordingServerServiceType serviceType, RecorderConnectionStatus connectionStatus, RecorderAttachStatus attachStatus, RecorderStatuses recorderStatus)
            : base(recorderId, serviceId, serviceType, recorderAddress, connectionStatus, attachStatus, recorderStatus)
        {
            // Tokens come from the server-wide token cache held by Server.Instance, not from a
            // cache that belongs to this entry.
            ServerAccessTokenHandler tokenHandler = new ServerAccessTokenHandler(Server.Instance.ServerTokenCache);
            // The communicator logs through the "Server" debug logger and receives this entry's
            // ServiceConnectionStatus.
            HttpClientCommunicator communicator = new HttpClientCommunicator(new Uri(RecorderUri), Server.DebugLoggerFactory.CreateLogger("Server"), tokenHandler, ServiceConnectionStatus);
            // Only the wrapper is kept, so Dispose releases the inner communicator through the
            // ICommunicator interface.
            _communicator = new HttpClientCommunicatorWrapper(communicator);
        }

        /// <summary>
        /// Static, so every entry of this type gives the same answer. It is true except when the
        /// development flag below is set.
        /// </summary>
        internal static bool IsEntryCompatible
        {
            get
            {
                // Setting this development flag makes the entry look legacy. Every guarded method
                // then throws, and the translators receive notCompatible as true, which lets the
                // legacy path be exercised without an older recorder.
                if (CheckDevelopmentRegistry.FakeHigherServerVersion)
                {
                    // For development we can fake the entry to be a non-compatible entry
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// This method checks whether the entry is compatible with the recorder or not.
        /// </summary>
        protected override bool EntryIsCompatible { get => IsEntryCompatible; }

        /// <summary>
        /// Follows the same static check, so configuration compatibility and entry compatibility
        /// always agree.
        /// </summary>
        public override bool IsConfigurationCompatible { get => EntryIsCompatible; }

        /// <summary>
        /// Plain stored flag that defaults to false. Within this class, only the property below
        /// reads or writes it.
        /// </summary>
        bool _eventSubscriptionState;
        public override bool SubscriptionOnGlobalEvents
        {
            get { return _eventSubscriptionState; }
            set { _eventSubscriptionState = value; }
        }

        /// <summary>
        /// Returns the Guid that QueueCommand gives for the package. Unlike most operations here,
        /// attach is queued without a compatibility check.
        /// </summary>
        public override Guid RecorderAttachAsync(ICallContextInfo callContextInfo)
        {
            return QueueCommand(new CommandPackage(new RecorderAttachCommand(), callContextInfo));
        }

        public override Guid TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            // The trigger event is converted with Boundary.ToOld before it is wrapped, because the
            // command is built from the converted form.
            return QueueCommand(new CommandPackage(new TriggerCustomEventCommand(VideoOS.Rules.Boundary.ToOld(triggerEvent)), callContextInfo));
        }

        public override Guid TriggerEventAsGlobalAsync(Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            return QueueCommand(new CommandPackage(new TriggerEventAsGlobalCommand(recorderSourceId, VideoOS.Rules.Boundary.ToOld(triggerEvent)), callContextInfo));
        }

        public override Guid HardwareCancelScanAsync(Guid recorderId, Guid scanSessionId, ICallContextInfo callContextInfo)
        {
            HardwareScanCommand hwScanCommand = new HardwareScanCommand();
            // Builds the scan command in cancel mode here instead of taking one from the caller.
            // It uses the recorderId argument, not this entry's RecorderId.
            hwScanCommand.CancelScanSession(recorderId, scanSessionId);
            return QueueCommand(new CommandPackage(hwScanCommand, callContextInfo));
        }

        public override Guid UpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            // Same guard as in most methods below: when EntryIsCompatible is false, the call fails
            // at once and nothing is queued.
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            var cmd = new UpdateSystemConfigurationCommand(systemConfiguration);
            return QueueCommand(new CommandPackage(cmd, callContextInfo));
        }

        public override Guid ReplaceHardwareUpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            var cmd = new ReplaceHardwareUpdateSystemConfigurationCommand(systemConfiguration);
            return QueueCommand(new CommandPackage(cmd, callContextInfo));
        }

        public override Guid UpdateSecurityConfigurationAsync(SecurityConfigurationDto securityConfigurationDto, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            var cmd = new UpdateSecurityConfigurationCommand(securityConfigurationDto);
            return QueueCommand(new CommandPackage(cmd, callContextInfo));
        }

        public override Guid ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests, DateTime senderTimeUtc, ICallContextInfo callContextInfo)
        {
            // Array.ConvertAll converts each rule action request one by one, so the command holds
            // an array of the same length in the converted type.
            var cmd = new ExecuteRuleActionsCommand(recorderId, System.Array.ConvertAll(ruleActionRequests, VideoOS.Rules.Boundary.ToOld));
            // The sender time is set after construction so it travels with the command.
            cmd.SenderUtcTime = senderTimeUtc;
            return QueueCommand(new CommandPackage(cmd, callContextInfo));
        }

        public override Guid UpdateUserSecurityTokensAsync(SecurityToken[] securityTokens, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            // The tokens are packed into a DTO before they are wrapped in a command.
            var dto = SecurityTokenCollectionDto2.Create(securityTokens);
            var cmd = new UpdateUserSecurityTokensCommand(dto);
            return QueueCommand(new CommandPackage(cmd, callContextInfo));
        }

        /// <summary>
        /// The void Send methods below discard the Guid that QueueCommand returns, so callers
        /// cannot track these commands by that id.
        /// </summary>
        public override void SendUpdateSystemConfigurationCommand(UpdateSystemConfigurationCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendHardwareSetupInformationCommand(HardwareSetupInformationCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendGetAbsolutePtzPositionCommand(GetAbsolutePtzPositionCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// PTZ Session API command for getting reservation.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="callContextInfo"></param>
        public override void SendGetPtzReserveSessionCommand(PtzReserveSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// PTZ Session API command for releasing session.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="callContextInfo"></param>
        public override void SendPtzReleaseSessionCommand(PtzReleaseSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// PTZ Session API command to stop PTZ session.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="callContextInfo"></param>
        public override void SendPtzStopSessionCommand(PtzStopSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendHardwareScanCommand(HardwareScanCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendSynchronizeDevicePresetsCommand(SynchronizeDevicePresetsCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendDatabaseOperationCommand(DatabaseOperationCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// File system and archiving commands are queued without the compatibility check, so they
        /// still go out when the entry counts as legacy.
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
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendChangeHardwarePasswordCommand(ChangeHardwarePasswordCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendSetHardwareNetworkSettingsCommand(SetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendGetHardwareNetworkSettingsCommand(GetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendGetHardwareUsersCommand(GetHardwareUsersCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendPingDeviceCommand(PingDeviceCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendAddHardwareUserCommand(AddHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendDeleteHardwareUserCommand(DeleteHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendSetupInitialHardwareUserCommand(SetupInitialHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendFirmwareUpgradeCommand(FirmwareUpgradeCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendFileUploadCommand(FileUploadCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendFilePresentOnRecordingServerCommand(CheckFilePresentOnRecorderCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendCheckExternalRecorderRegistrationCommand(CheckExternalRecorderRegistrationCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Evidence lock size queries are also queued without the compatibility check.
        /// </summary>
        public override void SendQueryDeviceEvidenceLockSizesCommand(QueryDeviceEvidenceLockSizesCommand command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// This entry always rejects the first evidence lock variant, whatever the arguments.
        /// Callers must use SendEvidenceLockOnOldRecorderCommand2 instead.
        /// </summary>
        public override void SendEvidenceLockOnOldRecorderCommand(EvidenceLockOnOldRecorderCommand command, ICallContextInfo callContextInfo)
        {
            throw new InvalidOperationException("This method should not be used for this recorder version (since 2023R1)");
        }

        /// <summary>
        /// Queued without the compatibility check.
        /// </summary>
        public override void SendEvidenceLockOnOldRecorderCommand2(EvidenceLockOnOldRecorderCommand2 command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// These are ints so Interlocked can switch them atomically. isBusy is 1 while one caller
        /// is running the send loop, and keepRunning is 1 while a request is still waiting to be
        /// sent.
        /// </summary>
        private int isBusy = 0;
        private int keepRunning = 0;

        public override void ProcessPendingTasks()
        {
            // The request is recorded before the busy flag is tried, so that a loop already
            // running on another thread will see it.
            Interlocked.Exchange(ref keepRunning, 1);
            // If another thread holds the busy flag, this call returns at once. That thread's loop
            // will find keepRunning set to 1 and send once more on its behalf.
            if (1 == Interlocked.Exchange(ref isBusy, 1))
                return;
            try
            {
                // Each pass clears the request flag and sends only if it was set. For example, if
                // calls A and B overlap, A sends while B sets keepRunning to 1 and returns. A's
                // next check then sees 1 and sends a second time, so any number of overlapping
                // calls leads to at most one extra send.
                while (1 == Interlocked.Exchange(ref keepRunning, 0))
                {
                    // Synchronous call to the recorder. If it throws, the finally block still
                    // releases the busy flag before the exception leaves.
                    _communicator.Send("api/commands/recorder/processpendingtasks");
                }
            }
            finally
            {
                // The busy flag is released first and keepRunning is checked again afterwards. A
                // request that arrived after the loop's last check but before this release would
                // otherwise be lost, because its caller saw isBusy as 1 and returned.
                Interlocked.Exchange(ref isBusy, 0);
                if (1 == Interlocked.Exchange(ref keepRunning, 0))
                    ProcessPendingTasks();
            }
        }

        /// <summary>
        /// Responses are queued in the base class instead of being sent here. They are sent later
        /// through SendResponseToRecorderAsync.
        /// </summary>
        public override void SendResponse(ResponseBase response)
        {
            QueueResponse(response);
        }

        /// <summary>
        /// Guarded like the commands, then handled entirely by the base class.
        /// </summary>
        public override ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            return GetRecorderTasksBase(previousSequenceNumber);
        }

        public override ServerTaskDto[] GetRecorderTasksWithPendingStop()
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            return GetRecorderTasksWithPendingStopBase();
        }

        /// <summary>
        /// Guarded, then passed unchanged to the base class implementation.
        /// </summary>
        public override void UpdateStatusData(string infoType, string data)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            UpdateStatusDataBase(infoType, data);
        }

        /// <summary>
        /// The translator is told whether the entry is legacy so it can decide how to handle each
        /// command. An unsupported command is only logged; no exception is thrown.
        /// </summary>
        protected override async Task SendCommandToRecorderAsync(CommandBase command, CommunicationCallContextDto callContextInfo)
        {
            var notCompatible = EntryIsCompatible == false;

            // A false result means the translator did not handle this command type.
            bool result = await CommandTranslator261WebApi.Translate(_communicator, command, callContextInfo, notCompatible);
            if (result == false)
                RecorderCommManager.Logger.LogError("An unsupported command was attempted sent to a recorder. Recorder: {RecorderId}; Type: {Type}; Token: {Token}", RecorderId, command.GetType().Name, command.Token);
        }

        protected override async Task SendResponseToRecorderAsync(ResponseBase response)
        {
            // Responses go through ResponseTranslator261WebApi. A false result is logged with the
            // response type and its token.
            bool result = await ResponseTranslator261WebApi.TranslateAsync(response, _communicator);
            if (result == false)
                RecorderCommManager.Logger.LogError("An unsupported response was attempted sent to the recorder. Type: {Type}; Token: {Token}", response.GetType().Name, response.Token);
        }

        /// <summary>
        /// Checks if the recording server reports that it is running or not.
        /// </summary>
        /// <returns>True if the server is reporting running status; otherwise it returns false.</returns>
        public override bool IsConnectionAlive()
        {
            try
            {
                // Asks the recorder for its status and reports its IsRunning value. A
                // WebApiException counts as not alive, but any other exception is passed on to the
                // caller.
                var recorderStatus = _communicator.Receive<RecorderStatusModel>("api/recorder/status");
                return recorderStatus.IsRunning;
            }
            catch (WebApiException) { }
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            // The communicator is released only on an explicit dispose. The null-conditional call
            // allows for it being unset.
            if (disposing)
                _communicator?.Dispose();
            base.Dispose(disposing);
        }
    }
}
