/*
 * Connects the server to one recording server over an HTTP web API. The constructor builds a
 * token-authenticated communicator, and the public methods wrap each request in a CommandPackage
 * with its call context and pass it to the inherited QueueCommand; responses go to QueueResponse
 * instead. The two protected send overrides hand a command or response, together with the shared
 * communicator, to the 253 translators. When a translator does not recognise the type, they log an
 * error rather than throw. Many operations first check EntryIsCompatible and throw
 * NotSupportedByLegacyRecorderException when it is false, while the unguarded ones still queue
 * their work. ProcessPendingTasks uses two interlocked flags so that concurrent callers collapse
 * into one loop of HTTP calls, and IsConnectionAlive polls the recorder's status endpoint.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.WebApi;
using VideoOS.LogServer.Communication;
using VideoOS.Rules.Interfaces;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Integration.WebApi.Models.Recorder;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Sealed entry for one recorder; every outgoing HTTP call, the pending-tasks trigger and the
    /// status poll go through _communicator, which Dispose releases.
    /// </summary>
    internal sealed class RecorderEntry253WebApi : WebApiRecorderEntryBase
    {
        /// <summary>
        /// Created once in the constructor and shared by all sends, ProcessPendingTasks and
        /// IsConnectionAlive; it holds the wrapper, not the raw HTTP communicator.
        /// </summary>
        private ICommunicator _communicator;

        // This RecorderEntry is used to talk with recording servers having API version 2022R3
        internal const RecorderVersion APIVersion = RecorderVersion.v2022r3;

        /// <summary>
        /// Property keeping track of the event subscription status of the current recording server. 
        /// </summary>
        private bool _eventSubscriptionState;
        /// <summary>
        /// Non-blocking lock for ProcessPendingTasks: 1 while one thread runs the send loop, 0
        /// otherwise, and changed only through Interlocked.Exchange.
        /// </summary>
        private int isBusy;
        /// <summary>
        /// Set to 1 by every ProcessPendingTasks call to record that a processpendingtasks request
        /// is owed; the loop swaps it back to 0 before each send, so several calls arriving during
        /// one send collapse into one further send.
        /// </summary>
        private int keepRunning;

        public RecorderEntry253WebApi(
            Guid recorderId,
            Uri recorderAddress,
            Guid serviceId,
            RecordingServerServiceType serviceType,
            RecorderConnectionStatus connectionStatus,
            RecorderAttachStatus attachStatus,
            RecorderStatuses recorderStatus,
            DecompressionMethods decompression,
            TimeSpan connectionTimeout) : base(recorderId, serviceId, serviceType, recorderAddress, connectionStatus, attachStatus, recorderStatus)
        {
            // The token handler is built on the server-wide token cache held by Server.Instance,
            // so every entry authenticates from that same cache.
            var accessTokenHandler = new ServerAccessTokenHandler(Server.Instance.ServerTokenCache);
            // RecorderUri, an inherited member, is turned into a fresh Uri here; the communicator
            // also receives the "Server" logger, ServiceConnectionStatus and the caller's
            // decompression and timeout settings.
            var communicator = new HttpClientCommunicator(new Uri(RecorderUri), Server.DebugLoggerFactory.CreateLogger("Server"),
                accessTokenHandler,
                ServiceConnectionStatus,
                decompression, connectionTimeout);
            // Only the wrapper is kept, so later calls and Dispose reach the HTTP communicator
            // through it.
            _communicator = new HttpClientCommunicatorWrapper(communicator);
        }

        /// <summary>
        /// Static gate read by EntryIsCompatible, and therefore by every guarded method below.
        /// </summary>
        internal static bool IsEntryCompatible
        {
            get
            {
                _ = CheckDevelopmentRegistry.FakeHigherServerVersion;
                // The getter returns false. As a result, EntryIsCompatible and
                // IsConfigurationCompatible are false, every guarded method throws
                // NotSupportedByLegacyRecorderException, and SendCommandToRecorderAsync passes
                // isLegacy as true.
                return false;
            }
        }

        protected override bool EntryIsCompatible => IsEntryCompatible;

        /// <summary>
        /// Configuration compatibility follows entry compatibility, so both always report the same
        /// value.
        /// </summary>
        public override bool IsConfigurationCompatible => EntryIsCompatible;

        /// <summary>
        /// Only stores and returns the flag; setting it sends nothing to the recorder here.
        /// </summary>
        public override bool SubscriptionOnGlobalEvents
        {
            get => _eventSubscriptionState;
            set => _eventSubscriptionState = value;
        }

        /// <summary>
        /// Unguarded: queues an attach command and returns the Guid that QueueCommand yields for
        /// the package.
        /// </summary>
        public override Guid RecorderAttachAsync(ICallContextInfo callContextInfo)
        {
            var commandPackage = new CommandPackage(new RecorderAttachCommand(), callContextInfo);
            return QueueCommand(commandPackage);
        }

        public override Guid TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            // Boundary.ToOld converts the rules-layer TriggerEvent into the form the command type
            // takes before the command is packaged with the caller's context.
            var commandPackage = new CommandPackage(new TriggerCustomEventCommand(VideoOS.Rules.Boundary.ToOld(triggerEvent)), callContextInfo);
            return QueueCommand(commandPackage);
        }

        public override Guid TriggerEventAsGlobalAsync(Guid recorderSourceId, TriggerEvent triggerEvent,
            ICallContextInfo callContextInfo)
        {
            // Same conversion as TriggerCustomEventAsync, with recorderSourceId carried alongside
            // the event in the command.
            var commandPackage =
                new CommandPackage(new TriggerEventAsGlobalCommand(recorderSourceId, VideoOS.Rules.Boundary.ToOld(triggerEvent)), callContextInfo);
            return QueueCommand(commandPackage);
        }

        public override Guid HardwareCancelScanAsync(Guid recorderId, Guid scanSessionId, ICallContextInfo callContextInfo)
        {
            // The scan command is configured as a cancel for scanSessionId on the recorderId
            // parameter, not on this entry's RecorderId, before it is packaged.
            var command = new HardwareScanCommand();
            command.CancelScanSession(recorderId, scanSessionId);
            var commandPackage = new CommandPackage(command, callContextInfo);
            return QueueCommand(commandPackage);
        }

        public override Guid UpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            // Guard shared by the guarded methods: it throws before any command object is created,
            // so nothing is queued when the check fails.
            if(!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var commandPackage = new CommandPackage(new UpdateSystemConfigurationCommand(systemConfiguration), callContextInfo);
            return QueueCommand(commandPackage);
        }

        public override Guid ReplaceHardwareUpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            if(!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var commandPackage = new CommandPackage(new ReplaceHardwareUpdateSystemConfigurationCommand(systemConfiguration), callContextInfo);
            return QueueCommand(commandPackage);
        }

        public override Guid UpdateSecurityConfigurationAsync(SecurityConfigurationDto securityConfigurationDto, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var commandPackage = new CommandPackage(new UpdateSecurityConfigurationCommand(securityConfigurationDto), callContextInfo);
            return QueueCommand(commandPackage);
        }

        public override Guid ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests, DateTime senderTimeUtc, ICallContextInfo callContextInfo)
        {
            // Array.ConvertAll maps each request through Boundary.ToOld into a new array of the
            // same length; a null ruleActionRequests throws ArgumentNullException, and an empty
            // one gives an empty array.
            var command = new ExecuteRuleActionsCommand(recorderId, System.Array.ConvertAll(ruleActionRequests, VideoOS.Rules.Boundary.ToOld));
            // The sender's UTC time is set on the command before packaging, so it is part of what
            // gets queued.
            command.SenderUtcTime = senderTimeUtc;
            var commandPackage = new CommandPackage(command, callContextInfo);
            return QueueCommand(commandPackage);
        }

        public override Guid UpdateUserSecurityTokensAsync(SecurityToken[] securityTokens, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            // Tokens are converted to the DTO collection only after the guard passes, so a failed
            // guard does no conversion work.
            var securityTokensDto = SecurityTokenCollectionDto2.Create(securityTokens);

            var commandPackage = new CommandPackage(new UpdateUserSecurityTokensCommand(securityTokensDto), callContextInfo);
            return QueueCommand(commandPackage);
        }

        #region Methods called on the replacing implementation
        
        /// <summary>
        /// Unlike the Async methods above, these Send overrides receive a ready-built command and
        /// discard the Guid returned by QueueCommand.
        /// </summary>
        public override void SendUpdateSystemConfigurationCommand(UpdateSystemConfigurationCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendHardwareSetupInformationCommand(HardwareSetupInformationCommand command,
            ICallContextInfo callContextInfo)
        {
            if(!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendGetAbsolutePtzPositionCommand(GetAbsolutePtzPositionCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));

        }

        public override void SendGetPtzReserveSessionCommand(PtzReserveSessionCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendPtzReleaseSessionCommand(PtzReleaseSessionCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendPtzStopSessionCommand(PtzStopSessionCommand command,
            ICallContextInfo callContextInfo)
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

        public override void SendDatabaseOperationCommand(DatabaseOperationCommand command,
            ICallContextInfo callContextInfo)
        {
            if(!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// No guard here, so file-system operations are queued even though EntryIsCompatible is
        /// false.
        /// </summary>
        public override void SendServerFileSystemOperationCommand(ServerFileSystemOperationCommand command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Unguarded like the file-system command; archiving activation is queued regardless of
        /// compatibility.
        /// </summary>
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
            if(!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendFilePresentOnRecordingServerCommand(CheckFilePresentOnRecorderCommand command, ICallContextInfo callContextInfo)
        {
            if(!EntryIsCompatible)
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

        /// <summary>
        /// Unguarded: evidence-lock size queries are queued regardless of compatibility.
        /// </summary>
        public override void SendQueryDeviceEvidenceLockSizesCommand(QueryDeviceEvidenceLockSizesCommand command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Always throws InvalidOperationException before anything is queued; the Command2 variant
        /// below is the one this entry accepts.
        /// </summary>
        public override void SendEvidenceLockOnOldRecorderCommand(EvidenceLockOnOldRecorderCommand command, ICallContextInfo callContextInfo)
        {
            throw new InvalidOperationException("This method should not be used for this recorder version (since 2023R1)");
        }

        /// <summary>
        /// Unguarded, so the second evidence-lock command is queued whatever EntryIsCompatible
        /// returns.
        /// </summary>
        public override void SendEvidenceLockOnOldRecorderCommand2(EvidenceLockOnOldRecorderCommand2 command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        #endregion

        /// <summary>
        /// Triggers the recorder's processpendingtasks endpoint while coalescing concurrent calls:
        /// at most one thread sends at a time, and calls that arrive meanwhile add at most one
        /// extra send per pass rather than one each.
        /// </summary>
        public override void ProcessPendingTasks()
        {
            // Records the request first, so a thread turned away on the next line still leaves
            // work for the thread that is already looping.
            Interlocked.Exchange(ref keepRunning, 1);
            // Only the thread that swaps isBusy from 0 to 1 runs the loop; any other thread
            // returns at once without waiting.
            if (Interlocked.Exchange(ref isBusy, 1) != 0) return;
            try
            {
                // Each pass clears the flag before sending. For example, if two calls arrive
                // during one in-flight Send, the flag is 1 when that send ends, so the loop clears
                // it and sends once more, then sees 0 and stops: two sends for three calls.
                while (Interlocked.Exchange(ref keepRunning, 0) == 1)
                {
                    // Blocking call; if it throws, the loop ends but the finally block still
                    // releases isBusy.
                    _communicator.Send("api/commands/recorder/processpendingtasks");
                }
            }
            finally
            {
                // isBusy is released before the final check so the recursive call can acquire it;
                // that call sets keepRunning back to 1 itself, because the check has just cleared
                // it.
                Interlocked.Exchange(ref isBusy, 0);
                // Ensure that no third thread trigger after isBusy is set to 0 will be missed.
                if (Interlocked.Exchange(ref keepRunning, 0) == 1) ProcessPendingTasks();
            }



        }

        /// <summary>
        /// Responses skip the compatibility guard and go straight to the base response queue.
        /// </summary>
        public override void SendResponse(ResponseBase response)
        {
            QueueResponse(response);
        }

        /// <summary>
        /// Guarded; when the guard passes it defers to the base implementation with the caller's
        /// sequence number.
        /// </summary>
        public override ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            return GetRecorderTasksBase(previousSequenceNumber);
        }

        /// <summary>
        /// Guarded; defers to the base implementation for tasks with a pending stop.
        /// </summary>
        public override ServerTaskDto[] GetRecorderTasksWithPendingStop()
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            return GetRecorderTasksWithPendingStopBase();
        }

        /// <summary>
        /// Guarded; forwards infoType and data unchanged to the base implementation.
        /// </summary>
        public override void UpdateStatusData(string infoType, string data)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }
            UpdateStatusDataBase(infoType, data);
        }

        /// <summary>
        /// isLegacy is the inverse of EntryIsCompatible, so it is true as the getter stands, and it
        /// goes to the translator together with the communicator and the call context.
        /// </summary>
        protected override async Task SendCommandToRecorderAsync(CommandBase command, CommunicationCallContextDto callContextInfo)
        {
            var isLegacy = !EntryIsCompatible;
            var isKnownHardware = await CommandTranslator253WebApi.Translate(_communicator, command, callContextInfo, isLegacy);

            // A false result is logged with the recorder id, the command type name and the token
            // instead of thrown, so the awaiting caller sees normal completion.
            if (!isKnownHardware)
            {
                RecorderCommManager.Logger.LogError(
                    "An unsupported command was attempted sent to a recorder. Recorder: {RecorderId}; Type: {Type}; Token: {Token}",
                    RecorderId, command.GetType().Name, command.Token);
            }
        }

        protected override async Task SendResponseToRecorderAsync(ResponseBase response)
        {
            // The translator both sends the response over the shared communicator and reports
            // whether it knew the response type.
            var isKnownResponse = await ResponseTranslator253WebApi.TranslateAsync(response, _communicator);

            // Unknown response types are only logged, by type name and token; no exception reaches
            // the caller.
            if (!isKnownResponse)
            {
                RecorderCommManager.Logger.LogError("An unsupported response was attempted sent to the recorder. Type: {Type}; Token: {Token}",
                    response.GetType().Name, response.Token);
            }
        }

        /// <summary>
        /// Probes the recorder's status endpoint; the result is the IsRunning field of the reply.
        /// </summary>
        public override bool IsConnectionAlive()
        {
            try
            {
                var response = _communicator.Receive<RecorderStatusModel>("api/recorder/status");
                return response.IsRunning;
            }
            catch (WebApiException)
            {
                // Only WebApiException is mapped to false; any other exception from Receive
                // reaches the caller.
                return false;
            }
        }

        /// <summary>
        /// On disposing, the communicator is released before the base class disposes its own state,
        /// and the null-conditional tolerates a null field.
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
