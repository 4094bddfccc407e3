/*
 * Adapts a single recorder reached over HTTP to the server's recorder-entry contract. Supported
 * commands and responses are queued through the base class (QueueCommand, QueueResponse). They are
 * delivered later by SendCommandToRecorderAsync and SendResponseToRecorderAsync, which hand them
 * to the 132 translators together with the communicator built in the constructor. Most
 * configuration, PTZ, hardware and task operations throw NotSupportedByLegacyRecorderException at
 * once, without queueing anything. ProcessPendingTasks calls a recorder endpoint under a two-flag
 * scheme, so only one thread sends at a time and a request that arrives during a send is not lost.
 * IsConnectionAlive polls the status endpoint, and ProcessReceivedCommand restricts incoming
 * commands when the recorder is not configuration compatible.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.DependencyInjection;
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
    /// This adapter is being used to emulate the old sender/receiver services with a single web api recorder
    /// </summary>
    internal sealed class RecorderEntry132WebApi : WebApiRecorderEntryBase
    {
        /// <summary>
        /// Shared message for every operation this class rejects with
        /// NotSupportedByLegacyRecorderException, including incoming commands filtered out by
        /// ProcessReceivedCommand.
        /// </summary>
        private const string LegacyRecorderError = "The operation is not supported for legacy recording servers";

        // The set of 12.1 commands recognized and sent by the recorder during the connection status test
        private readonly Type[] SupportedCommands =
        {
            typeof(EventSubscriptionStateChangedCommand),
            typeof(SendMultiNotificationCommand),
            typeof(SetMatrixViewCommand),
            typeof(VideoWallCommand),
            typeof(ReportMediaStatusCommand),
            typeof(ReportManualRecordingStateCommand),
            typeof(AddBookmarkCommand),
            typeof(UpdateRecorderStatusCommand),
            typeof(ExecuteRuleActionsCommand),
            typeof(TriggerEventAsGlobalCommand),
            typeof(ActivateUserDefinedEventOnRemoteSiteCommand),
            typeof(ActivateArchivingCommand),
            typeof(DRARIVELActionExecuteCommand),
            typeof(DRARIVELAction2ExecuteCommand)
        };

        /// <summary>
        /// Created once in the constructor and used by ProcessPendingTasks, IsConnectionAlive and
        /// both translators. It is released in Dispose.
        /// </summary>
        private readonly ICommunicator _communicator;
        /// <summary>
        /// Backing field for SubscriptionOnGlobalEvents. The property only stores the value here;
        /// setting it sends nothing to the recorder.
        /// </summary>
        private bool _eventSubscriptionState;

        /// <summary>
        /// Set to 1 while a thread owns the send loop in ProcessPendingTasks, and back to 0 when it
        /// leaves. It is only touched through Interlocked.Exchange, so exactly one caller sees the
        /// 0-to-1 transition.
        /// </summary>
        private int isBusy;
        /// <summary>
        /// Set to 1 by every ProcessPendingTasks call and cleared by the loop before each send. A
        /// value of 1 therefore means at least one request has not yet been followed by a send.
        /// </summary>
        private int keepRunning;

        public RecorderEntry132WebApi(Guid recorderId, Uri recorderAddress, Guid serviceId, RecordingServerServiceType serviceType, RecorderConnectionStatus connectionStatus, RecorderAttachStatus attachStatus, RecorderStatuses recorderStatus)
            : base(recorderId, serviceId, serviceType, recorderAddress, connectionStatus, attachStatus, recorderStatus)
        {
            // Access tokens come from the server-wide token cache, so every entry shares the same
            // cached tokens.
            var accessTokenHandler = new ServerAccessTokenHandler(Server.Instance.ServerTokenCache);
            // The HTTP communicator targets RecorderUri from the base class and is given the base
            // ServiceConnectionStatus.
            var httpCommunicator = new HttpClientCommunicator(new Uri(RecorderUri), Server.DebugLoggerFactory.CreateLogger("Server"), accessTokenHandler, ServiceConnectionStatus);
            // Only the wrapper is kept; all later sends, receives and the final Dispose go through
            // it.
            _communicator = new HttpClientCommunicatorWrapper(httpCommunicator);
        }

        public override bool SubscriptionOnGlobalEvents
        {
            get => _eventSubscriptionState;
            set => _eventSubscriptionState = value;
        }

        /// <summary>
        /// The Guid comes from QueueCommand; the attach itself reaches the recorder later, when the
        /// base class drains its queue through SendCommandToRecorderAsync.
        /// </summary>
        public override Guid RecorderAttachAsync(ICallContextInfo callContextInfo)
        {
            return QueueCommand(new CommandPackage(new RecorderAttachCommand(), callContextInfo));
        }

        public override Guid TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            // The incoming trigger event is converted with Boundary.ToOld before wrapping, because
            // the queued command carries the older event type.
            return QueueCommand(new CommandPackage(new TriggerCustomEventCommand(VideoOS.Rules.Boundary.ToOld(triggerEvent)), callContextInfo));
        }

        public override Guid TriggerEventAsGlobalAsync(Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            return QueueCommand(new CommandPackage(new TriggerEventAsGlobalCommand(recorderSourceId, VideoOS.Rules.Boundary.ToOld(triggerEvent)), callContextInfo));
        }

        public override Guid HardwareCancelScanAsync(Guid recorderId, Guid scanSessionId, ICallContextInfo callContextInfo)
        {
            var command = new HardwareScanCommand();
            // The scan session to cancel is recorded on the command before it is queued, so the
            // queued package already describes the cancellation.
            command.CancelScanSession(recorderId, scanSessionId);
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        // System configuration command/properties

        public override Guid UpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            // Throws at once, so no Guid is returned and nothing enters the queue.
            throw new NotSupportedByLegacyRecorderException(LegacyRecorderError);
        }

        public override Guid ReplaceHardwareUpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException(LegacyRecorderError);
        }
        
        public override Guid UpdateSecurityConfigurationAsync(SecurityConfigurationDto securityConfigurationDto, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException(LegacyRecorderError);
        }
     
        public override Guid ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests, DateTime senderTimeUtc, ICallContextInfo callContextInfo)
        {
            // Each rule action request is converted with Boundary.ToOld. Array.ConvertAll throws
            // ArgumentNullException if ruleActionRequests is null, before anything is queued.
            var command = new ExecuteRuleActionsCommand(recorderId, System.Array.ConvertAll(ruleActionRequests, VideoOS.Rules.Boundary.ToOld));
            // The caller's UTC send time travels with the command.
            command.SenderUtcTime = senderTimeUtc;
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override Guid UpdateUserSecurityTokensAsync(SecurityToken[] securityTokens, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException(LegacyRecorderError);
        }

        public override void SendUpdateSystemConfigurationCommand(UpdateSystemConfigurationCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException(LegacyRecorderError);
        }

        public override void SendHardwareSetupInformationCommand(HardwareSetupInformationCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException(LegacyRecorderError);
        }

        public override void SendGetAbsolutePtzPositionCommand(GetAbsolutePtzPositionCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException(LegacyRecorderError);
        }

        // Ptz operations related commands

        public override void SendGetPtzReserveSessionCommand(PtzReserveSessionCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException(LegacyRecorderError);
        }

        public override void SendPtzReleaseSessionCommand(PtzReleaseSessionCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException(LegacyRecorderError);
        }

        public override void SendPtzStopSessionCommand(PtzStopSessionCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException(LegacyRecorderError);
        }

        public override void SendHardwareScanCommand(HardwareScanCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException(LegacyRecorderError);
        }

        // Commands related to device presets

        public override void SendSynchronizeDevicePresetsCommand(SynchronizeDevicePresetsCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException(LegacyRecorderError);
        }

        public override void SendDatabaseOperationCommand(DatabaseOperationCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException(LegacyRecorderError);
        }

        public override void SendServerFileSystemOperationCommand(ServerFileSystemOperationCommand command, ICallContextInfo callContextInfo)
        {
            // Unlike most Send methods here, this one is queued rather than rejected; the Guid
            // from QueueCommand is discarded because the method returns void.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendActivateArchivingCommand(ActivateArchivingCommand command, ICallContextInfo callContextInfo)
        {
            // Archiving activation is queued, and its command type is also in SupportedCommands.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendPrepareMoveHardwareCommand(PrepareMoveHardwareCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException(LegacyRecorderError);
        }

        public override void SendChangeHardwarePasswordCommand(ChangeHardwarePasswordCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException(LegacyRecorderError);
        }

        public override void SendSetHardwareNetworkSettingsCommand(SetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException(LegacyRecorderError);
        }

        public override void SendGetHardwareNetworkSettingsCommand(GetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException(LegacyRecorderError);
        }

        public override void SendDeleteHardwareUserCommand(DeleteHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException(LegacyRecorderError);
        }

        public override void SendSetupInitialHardwareUserCommand(SetupInitialHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException(LegacyRecorderError);
        }

        public override void SendGetHardwareUsersCommand(GetHardwareUsersCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException(LegacyRecorderError);
        }

        public override void SendPingDeviceCommand(PingDeviceCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException(LegacyRecorderError);
        }

        // add device related commands
        public override void SendAddHardwareUserCommand(AddHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException(LegacyRecorderError);
        }

        public override void SendQueryDeviceEvidenceLockSizesCommand(QueryDeviceEvidenceLockSizesCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException(LegacyRecorderError);
        }

        public override void SendEvidenceLockOnOldRecorderCommand(EvidenceLockOnOldRecorderCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException(LegacyRecorderError);
        }
        public override void SendEvidenceLockOnOldRecorderCommand2(EvidenceLockOnOldRecorderCommand2 command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException(LegacyRecorderError);
        }

        /// <summary>
        /// Coalesces concurrent requests into sequential calls to the recorder's pending-tasks
        /// endpoint. keepRunning is raised first, so an owner already inside the loop will see the
        /// request even if this call returns early.
        /// </summary>
        public override void ProcessPendingTasks()
        {
            // Tell ourselves (in case we are currently processing tasks) that we need to check for new tasks once more
            Interlocked.Exchange(ref keepRunning, 1);

            // Ensure that we only process tasks on one thread at a time for this recorder
            if (Interlocked.Exchange(ref isBusy, 1) != 0)
            {
                // Another thread owns the loop; the keepRunning flag set above makes that thread
                // send at least once more.
                return;
            }

            try
            {
                // Each pass clears keepRunning and sends once. For example, thread A enters and
                // sends; thread B calls during that send, sets keepRunning to 1 and returns at the
                // isBusy check; A's next Exchange returns 1, so A sends again; the following
                // Exchange returns 0 and the loop ends.
                while (Interlocked.Exchange(ref keepRunning, 0) == 1)
                {
                    // The call blocks the current thread until the communicator returns. An
                    // exception leaves through the finally block, which still clears isBusy.
                    _communicator.Send("api/commands/recorder/processpendingtasks", default);
                }
            }
            finally
            {
                // Let someone else process pending tasks 
                Interlocked.Exchange(ref isBusy, 0);

                // Now that we are done processing data retry the function if we missed a task during our last run
                if (Interlocked.Exchange(ref keepRunning, 0) == 1)
                {
                    // Covers a request that set keepRunning after the loop's last check but saw
                    // isBusy still at 1 and returned. The Exchange above cleared the flag, but the
                    // recursive call sets it again and re-claims isBusy, so that request still
                    // gets a send.
                    ProcessPendingTasks();
                }
            }
        }
        
        public override void SendResponse(ResponseBase response)
        {
            // Responses are queued, not sent inline; SendResponseToRecorderAsync delivers them
            // later.
            QueueResponse(response);
        }

        public override ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber)
        {
            // Task listing is not available for this recorder type, so callers must handle the
            // exception instead of an empty array.
            throw new NotSupportedByLegacyRecorderException(LegacyRecorderError);
        }

        public override ServerTaskDto[] GetRecorderTasksWithPendingStop()
        {
            throw new NotSupportedByLegacyRecorderException(LegacyRecorderError);
        }

        public override void UpdateStatusData(string infoType, string data)
        {
            throw new NotSupportedByLegacyRecorderException(LegacyRecorderError);
        }


        #region Custom command/response protocol

        /// <summary>
        /// Invoked when the base class delivers a queued command. The translator returns false for
        /// a command type it cannot map. That case is only logged with recorder id, type name and
        /// token, so one unmapped command does not stop delivery.
        /// </summary>
        protected override async Task SendCommandToRecorderAsync(CommandBase command, CommunicationCallContextDto callContextInfo)
        {
            var valid = await CommandTranslator132WebApi.Translate(_communicator, command, callContextInfo, true);

            if (!valid)
            {
                RecorderCommManager.Logger.LogError("An unsupported command was attempted sent to a recorder. Recorder: {RecorderId}; Type: {Type}; Token: {Token}", RecorderId, command.GetType().Name, command.Token);
            }
        }

        /// <summary>
        /// Same pattern as commands: an untranslatable response is logged with its type and token
        /// instead of thrown.
        /// </summary>
        protected override async Task SendResponseToRecorderAsync(ResponseBase response)
        {
            var valid = await ResponseTranslator132WebApi.TranslateAsync(response, _communicator);

            if (!valid)
            {
                RecorderCommManager.Logger.LogError("An unsupported response was attempted sent to the recorder. Type: {Type}; Token: {Token}", response.GetType().Name, response.Token);
            }
        }

        /// <summary>
        /// Returns true only when the status endpoint answers and reports IsRunning. A
        /// WebApiException counts as a dead connection and yields false; any other exception type
        /// propagates to the caller.
        /// </summary>
        public override bool IsConnectionAlive()
        {
            try
            {
                var status = _communicator.Receive<RecorderStatusModel>("api/recorder/status");
                return status.IsRunning;
            }
            catch (WebApiException)
            {
                return false;
            }
        }

        /// <summary>
        /// When IsConfigurationCompatible is false, only command types listed in SupportedCommands
        /// pass. The check uses an exact GetType match, so a subclass of a listed type is still
        /// rejected. For example, AddBookmarkCommand passes, while HardwareScanCommand throws.
        /// </summary>
        public override void ProcessReceivedCommand(CommandBase command, ICallContextInfo callContextInfo)
        {
            // Only process a subset of the commands when the recorder is not configuration compatible
            if (!IsConfigurationCompatible && command != null && !SupportedCommands.Contains(command.GetType()))
            {
                // A null command skips this check because of the null test, and it goes on to the
                // base implementation.
                throw new NotSupportedByLegacyRecorderException(LegacyRecorderError);
            }

            // Compatible recorders, and commands that pass the filter, get the base processing
            // unchanged.
            base.ProcessReceivedCommand(command, callContextInfo);
        }

        #endregion

        /// <summary>
        /// Releases the communicator only on explicit disposal, not during finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The null-conditional guards against an entry whose constructor failed before the
                // communicator was assigned.
                _communicator?.Dispose();
            }

            // The base class is disposed after the communicator, so its own cleanup runs last.
            base.Dispose(disposing);
        }
    }
}
