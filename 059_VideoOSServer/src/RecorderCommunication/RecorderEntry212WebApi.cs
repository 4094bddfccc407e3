/*
 * Represents a legacy recorder to the server and talks to it over HTTP through a wrapped
 * HttpClientCommunicator built in the constructor. Public operations package each command with its
 * call context and pass it to QueueCommand from the base class, either returning the queue Guid or
 * discarding it. Queued items are delivered by the protected overrides SendCommandToRecorderAsync
 * and SendResponseToRecorderAsync, which pass them to the 212 WebApi translators together with the
 * shared communicator. EntryIsCompatible is fixed to false, so every method guarded by it throws
 * NotSupportedByLegacyRecorderException before queueing, and only unguarded operations ever reach
 * the recorder. ProcessPendingTasks merges overlapping calls through two interlocked flags, and
 * IsConnectionAlive polls the recorder status endpoint.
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

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Recorder entity used for legacy recorders, using the WebAPI to communicate with the recorders.
    /// </summary>
    internal sealed class RecorderEntry212WebApi : WebApiRecorderEntryBase
    {
        #region Variables

        /// <summary>
        /// Single HTTP channel shared by command delivery, response delivery, the pending-task
        /// trigger and the liveness check; it is created once in the constructor and released in
        /// Dispose.
        /// </summary>
        private ICommunicator _communicator;
        /// <summary>
        /// Backing value for SubscriptionOnGlobalEvents; nothing else in this class reads it, so
        /// setting it changes no behaviour here.
        /// </summary>
        private bool _eventSubscriptionState;

        /// <summary>
        /// 1 while a thread is inside the ProcessPendingTasks send loop and 0 otherwise; it is
        /// swapped with Interlocked so that only one thread runs the loop at a time.
        /// </summary>
        private int isBusy;
        /// <summary>
        /// Set to 1 by each ProcessPendingTasks call and reset to 0 by the loop before every send,
        /// so a request that arrives while another thread is sending is not lost but causes one
        /// more send.
        /// </summary>
        private int keepRunning;

        #endregion Variables

        #region Constructors and destructors

        /// <summary>
        /// The base constructor has run before this body, so RecorderUri and
        /// ServiceConnectionStatus are available to build the communicator below.
        /// </summary>
        public RecorderEntry212WebApi(
            Guid recorderId,
            Uri recorderAddress,
            Guid serviceId,
            RecordingServerServiceType serviceType,
            RecorderConnectionStatus connectionStatus,
            RecorderAttachStatus attachStatus,
            RecorderStatuses recorderStatus)
            : base(
                recorderId,
                serviceId,
                serviceType,
                recorderAddress,
                connectionStatus,
                attachStatus,
                recorderStatus)
        {
            // Gives the communicator access tokens from the server-wide ServerTokenCache rather
            // than from a cache owned by this entry.
            var serverAccessTokenHandler = new ServerAccessTokenHandler(Server.Instance.ServerTokenCache);

            // new Uri throws if RecorderUri is null or not an absolute URI, and that exception
            // makes construction of the whole entry fail.
            var hcCommunicator = new HttpClientCommunicator(new Uri(RecorderUri), Server.DebugLoggerFactory.CreateLogger("Server"),
                serverAccessTokenHandler, ServiceConnectionStatus);

            // Every method in the class uses this wrapper, not the inner communicator; Dispose
            // later casts it to IDisposable to release it.
            _communicator = new HttpClientCommunicatorWrapper(hcCommunicator);
        }

        #endregion Constructors and destructors

        #region Public methods

        /// <summary>
        /// Fixed to false, so each guard of the form "if (!EntryIsCompatible)" below always throws,
        /// IsConfigurationCompatible reports false, and SendCommandToRecorderAsync always
        /// translates with isLegacy set.
        /// </summary>
        protected override bool EntryIsCompatible => false;

        /// <inheritdoc />
        public override bool IsConfigurationCompatible => EntryIsCompatible;

        /// <inheritdoc />
        public override bool SubscriptionOnGlobalEvents
        {
            get => _eventSubscriptionState;
            set => _eventSubscriptionState = value;
        }

        /// <inheritdoc />
        public override Guid RecorderAttachAsync(ICallContextInfo callContextInfo)
        {
            // Attach has no compatibility guard, so it is one of the commands this entry actually
            // queues; the returned Guid is whatever QueueCommand assigns to the package.
            return QueueCommand(new CommandPackage(new RecorderAttachCommand(), callContextInfo));
        }

        public override Guid TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            // The trigger event is converted with Boundary.ToOld into the older rules model,
            // because that is the form the command constructor takes.
            return QueueCommand(new CommandPackage(new TriggerCustomEventCommand(VideoOS.Rules.Boundary.ToOld(triggerEvent)), callContextInfo));
        }

        public override Guid TriggerEventAsGlobalAsync(Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            // Uses the same conversion as TriggerCustomEventAsync and carries recorderSourceId
            // alongside the converted event.
            return QueueCommand(new CommandPackage(new TriggerEventAsGlobalCommand(recorderSourceId, VideoOS.Rules.Boundary.ToOld(triggerEvent)), callContextInfo));
        }

        /// <inheritdoc />
        public override Guid HardwareCancelScanAsync(Guid recorderId, Guid scanSessionId, ICallContextInfo callContextInfo)
        {
            // Cancellation is expressed as a HardwareScanCommand set up by CancelScanSession
            // rather than as a separate command type. Unlike SendHardwareScanCommand, this path
            // has no guard, so a cancel request is queued on this entry.
            var cmd = new HardwareScanCommand();
            cmd.CancelScanSession(recorderId, scanSessionId);
            return QueueCommand(new CommandPackage(cmd, callContextInfo));
        }

        /// <inheritdoc />
        public override Guid UpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            // Because EntryIsCompatible is false, this guard always throws and the command is
            // never built or queued; callers must be ready to catch
            // NotSupportedByLegacyRecorderException. Each guarded method below follows the same
            // pattern.
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            return
                QueueCommand(new CommandPackage(
                    new UpdateSystemConfigurationCommand(systemConfiguration),
                    callContextInfo));
        }

        /// <inheritdoc />
        public override Guid ReplaceHardwareUpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            return
                QueueCommand(new CommandPackage(
                    new ReplaceHardwareUpdateSystemConfigurationCommand(systemConfiguration),
                    callContextInfo));
        }

        /// <inheritdoc />
        public override Guid UpdateSecurityConfigurationAsync(SecurityConfigurationDto securityConfigurationDto,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            return
                QueueCommand(new CommandPackage(
                    new UpdateSecurityConfigurationCommand(securityConfigurationDto),
                    callContextInfo));
        }

        /// <inheritdoc />
        public override Guid ExecuteRuleActionsAsync(
            Guid recorderId,
            RuleActionExecutionRequest[] ruleActionRequests,
            DateTime senderTimeUtc,
            ICallContextInfo callContextInfo)
        {
            // Array.ConvertAll maps each request through Boundary.ToOld and keeps order and
            // length, so 3 requests become 3 old-model requests. A null ruleActionRequests array
            // makes ConvertAll throw ArgumentNullException before anything is queued.
            var command =
                new ExecuteRuleActionsCommand(recorderId, System.Array.ConvertAll(ruleActionRequests, VideoOS.Rules.Boundary.ToOld))
                {
                    SenderUtcTime = senderTimeUtc
                };

            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override Guid UpdateUserSecurityTokensAsync(SecurityToken[] securityTokens,
            ICallContextInfo callContextInfo)
        {
            // The guard runs before SecurityTokenCollectionDto2.Create, so on this entry the
            // tokens are never converted.
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var collectionDto = SecurityTokenCollectionDto2.Create(securityTokens);

            return
                QueueCommand(new CommandPackage(new UpdateUserSecurityTokensCommand(collectionDto), callContextInfo));
        }

        /// <inheritdoc />
        public override void SendUpdateSystemConfigurationCommand(UpdateSystemConfigurationCommand command,
            ICallContextInfo callContextInfo)
        {
            // Send methods take a command that is already built and discard the Guid from
            // QueueCommand, so callers get no id to track; behind this guard they get an exception
            // instead.
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendHardwareSetupInformationCommand(
            HardwareSetupInformationCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendGetAbsolutePtzPositionCommand(
            GetAbsolutePtzPositionCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendGetPtzReserveSessionCommand(
            PtzReserveSessionCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendPtzReleaseSessionCommand(
            PtzReleaseSessionCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendPtzStopSessionCommand(
            PtzStopSessionCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendHardwareScanCommand(HardwareScanCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendSynchronizeDevicePresetsCommand(SynchronizeDevicePresetsCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendDatabaseOperationCommand(DatabaseOperationCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendServerFileSystemOperationCommand(
            ServerFileSystemOperationCommand command,
            ICallContextInfo callContextInfo)
        {
            // No compatibility guard: server file system operations reach QueueCommand on this
            // entry.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendActivateArchivingCommand(ActivateArchivingCommand command,
            ICallContextInfo callContextInfo)
        {
            // Unguarded like the file system command, so archiving activation also reaches
            // QueueCommand.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendPrepareMoveHardwareCommand(PrepareMoveHardwareCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendChangeHardwarePasswordCommand(ChangeHardwarePasswordCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendSetHardwareNetworkSettingsCommand(SetHardwareNetworkSettingsCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendGetHardwareNetworkSettingsCommand(GetHardwareNetworkSettingsCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendGetHardwareUsersCommand(GetHardwareUsersCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendPingDeviceCommand(PingDeviceCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendAddHardwareUserCommand(AddHardwareUserCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendDeleteHardwareUserCommand(DeleteHardwareUserCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendSetupInitialHardwareUserCommand(
            SetupInitialHardwareUserCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Firmware upgrade follows the guarded pattern and so never reaches QueueCommand on this
        /// entry.
        /// </summary>
        public override void SendFirmwareUpgradeCommand(FirmwareUpgradeCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendFileUploadCommand(FileUploadCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendFilePresentOnRecordingServerCommand(CheckFilePresentOnRecorderCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendCheckExternalRecorderRegistrationCommand(
            CheckExternalRecorderRegistrationCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }


        /// <inheritdoc />
        public override void SendQueryDeviceEvidenceLockSizesCommand(
            QueryDeviceEvidenceLockSizesCommand command,
            ICallContextInfo callContextInfo)
        {
            // Evidence lock size queries and the first evidence lock command below are unguarded,
            // so both reach QueueCommand here.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendEvidenceLockOnOldRecorderCommand(EvidenceLockOnOldRecorderCommand command,
            ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Throws without checking EntryIsCompatible, so only the first evidence lock variant can
        /// be queued on this entry.
        /// </summary>
        public override void SendEvidenceLockOnOldRecorderCommand2(EvidenceLockOnOldRecorderCommand2 command,
            ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Asks the recorder to process its pending tasks by sending to its processpendingtasks
        /// endpoint. Overlapping calls are merged: however many calls arrive while one thread is
        /// sending, at most one extra send follows the current one, not one send per call.
        /// </summary>
        public override void ProcessPendingTasks()
        {
            // Records the request before trying to take the busy flag, so a thread that is already
            // looping will see it even if this call returns early.
            Interlocked.Exchange(ref keepRunning, 1);

            // Exchange returns the previous value. A value of 1 means another thread holds the
            // loop and will pick up keepRunning, so this call returns without sending.
            if (Interlocked.Exchange(ref isBusy, 1) != 0)
            {
                return;
            }

            try
            {
                // Each pass clears the request flag before sending. Trace: A enters, the flag goes
                // 1→0 and A sends; meanwhile B sets the flag to 1 and returns at the busy check;
                // A's next check reads 1, resets it and sends again; with no further calls, the
                // next check reads 0 and the loop ends.
                while (Interlocked.Exchange(ref keepRunning, 0) == 1)
                {
                    // CancellationToken.None means the request cannot be cancelled from here. If
                    // Send throws, the loop ends and the finally block still releases isBusy.
                    _communicator.Send("api/commands/recorder/processpendingtasks", CancellationToken.None);
                }
            }
            finally
            {
                // Releases the busy flag first, so that a call arriving after this point can take
                // the loop itself.
                Interlocked.Exchange(ref isBusy, 0);
                // Covers the gap between the loop's last check and the release above, in which a
                // caller could set keepRunning, see isBusy still at 1 and return; recursing serves
                // that request. Clearing the flag here does no harm, because the recursive call
                // sets it again on entry.
                if (Interlocked.Exchange(ref keepRunning, 0) == 1)
                {
                    ProcessPendingTasks();
                }
            }
        }

        /// <inheritdoc />
        public override void SendResponse(ResponseBase response)
        {
            // Responses are only queued here and are delivered later by
            // SendResponseToRecorderAsync. Like the few unguarded commands, this path works on
            // this entry.
            QueueResponse(response);
        }

        /// <inheritdoc />
        public override ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber)
        {
            // Task polling and status updates are guarded as well, so on this entry
            // GetRecorderTasksBase, GetRecorderTasksWithPendingStopBase and UpdateStatusDataBase
            // are never reached.
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            return GetRecorderTasksBase(previousSequenceNumber);
        }

        /// <inheritdoc />
        public override ServerTaskDto[] GetRecorderTasksWithPendingStop()
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            return GetRecorderTasksWithPendingStopBase();
        }

        /// <inheritdoc />
        public override void UpdateStatusData(string infoType, string data)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            UpdateStatusDataBase(infoType, data);
        }

        /// <inheritdoc />
        protected override async Task SendCommandToRecorderAsync(CommandBase command, CommunicationCallContextDto callContextInfo)
        {
            // Because EntryIsCompatible is false, isLegacy is always true here, and the translator
            // receives that on every call.
            var isLegacy = !EntryIsCompatible;
            // The translator gets the shared communicator to send with; a false result is treated
            // as a command type it does not support.
            var result = await CommandTranslator212WebApi.Translate(_communicator, command, callContextInfo, isLegacy);

            // An unsupported command is logged with recorder id, type name and token rather than
            // thrown, so the method completes normally and the caller sees no failure.
            if (!result)
            {
                RecorderCommManager.Logger.LogError(
                    "An unsupported command was attempted sent to a recorder. Recorder: {RecorderId}; Type: {Type}; Token: {Token}",
                    RecorderId, command.GetType().Name, command.Token);
            }
        }

        /// <inheritdoc />
        protected override async Task SendResponseToRecorderAsync(ResponseBase response)
        {
            // Responses go through the separate response translator with the same communicator; as
            // with commands, a false result is only logged.
            var result = await ResponseTranslator212WebApi.TranslateAsync(response, _communicator);

            if (!result)
            {
                RecorderCommManager.Logger.LogError(
                    "An unsupported response was attempted sent to the recorder. Type: {Type}; Token: {Token}",
                    response.GetType().Name, response.Token);
            }
        }

        /// <inheritdoc />
        public override bool IsConnectionAlive()
        {
            // The recorder counts as alive only if the status endpoint answers and reports
            // IsRunning. A WebApiException maps to false, while exceptions of any other type
            // propagate to the caller.
            try
            {
                var recorderStatus = _communicator.Receive<RecorderStatusModel>("api/recorder/status");

                return recorderStatus.IsRunning;
            }
            catch (WebApiException)
            {
                return false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The communicator is released only when disposing is true, and before the base class
            // disposes its own resources.
            if (disposing)
            {
                ((IDisposable)_communicator)?.Dispose();
            }

            base.Dispose(disposing);
        }


        #endregion Public methods
    }
}
