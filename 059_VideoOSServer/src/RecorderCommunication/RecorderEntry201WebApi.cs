/*
 * Connects the server to a recorder reached over an HTTP web API and speaks the 2.0.1 protocol to
 * it. Each supported request is wrapped in a CommandPackage and queued through the base class's
 * QueueCommand or QueueResponse. The protected send overrides then hand each command or response
 * to a version-specific translator, which uses the single communicator built in the constructor.
 * Many operations throw NotSupportedByLegacyRecorderException at once instead of queuing anything.
 * ProcessPendingTasks uses two interlocked flags to merge calls that overlap into as few HTTP
 * requests as possible.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Server.RecorderCommunication;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.WebApi;
using VideoOS.Rules.Interfaces;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Integration.WebApi.Models.Recorder;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Used for handling communication with recorders conforming to version 2.0.1
    /// </summary>
    internal sealed class RecorderEntry201WebApi : WebApiRecorderEntryBase
    {
        // cached communicator
        private VideoOS.Common.Integration.ICommunicator _communicator;
        // cached subscription state
        private bool _eventSubscriptionState;

        /// <summary>
        /// Set to 1 while one thread owns the send loop in ProcessPendingTasks and 0 otherwise; it
        /// is only read and written through Interlocked.Exchange, so exactly one caller at a time
        /// can win it.
        /// </summary>
        int isBusy;
        /// <summary>
        /// Set to 1 by every ProcessPendingTasks call and cleared to 0 by the loop just before each
        /// send, so a 1 means at least one request has arrived that no send has yet covered.
        /// </summary>
        int keepRunning;

        #region Public methods


        // Commands that are still accepted when the recorder configuration is not compatible.
        // All other commands are rejected in that case.
        Type[] SupportedCommands = new Type[]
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
            typeof(DRARIVELAction2ExecuteCommand),
        };

        public RecorderEntry201WebApi(Guid recorderId, Uri recorderAddress, Guid serviceId, RecordingServerServiceType serviceType,
            RecorderConnectionStatus connectionStatus, RecorderAttachStatus attachStatus, RecorderStatuses recorderStatus)
            : base(recorderId, serviceId, serviceType, recorderAddress, connectionStatus, attachStatus, recorderStatus)
        {
            // The base constructor has already run, so RecorderUri is set. The token handler draws
            // from the server-wide token cache, and ServiceConnectionStatus is passed to the
            // communicator. This instance owns the wrapped communicator, and Dispose releases it.
            var tokenHandler = new ServerAccessTokenHandler(Server.Instance.ServerTokenCache);
            var communicator = new HttpClientCommunicator(new Uri(RecorderUri), Server.DebugLoggerFactory.CreateLogger("Server"), tokenHandler, ServiceConnectionStatus);
            _communicator = new HttpClientCommunicatorWrapper(communicator);
        }

        /// <summary>
        /// Specifies whether global events are forwarded to the <see cref="RecorderEntryBase"/> instance.
        /// </summary>
        public override bool SubscriptionOnGlobalEvents
        {
            get
            {
                return _eventSubscriptionState;
            }
            set
            {
                // The value is only kept in this field. Setting it sends nothing to the recorder.
                _eventSubscriptionState = value;
            }
        }

        public override Guid RecorderAttachAsync(ICallContextInfo callContextInfo)
        {
            // The Guid returned by QueueCommand is passed back to the caller unchanged, and the
            // command is sent later by the queue rather than during this call.
            return QueueCommand(new CommandPackage(new RecorderAttachCommand(), callContextInfo));
        }

        public override Guid TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            // The event is converted to the older rules model with Boundary.ToOld before queuing,
            // because the command types used here carry that model.
            return QueueCommand(new CommandPackage(new TriggerCustomEventCommand(VideoOS.Rules.Boundary.ToOld(triggerEvent)), callContextInfo));
        }

        public override Guid TriggerEventAsGlobalAsync(Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            return QueueCommand(new CommandPackage(new TriggerEventAsGlobalCommand(recorderSourceId, VideoOS.Rules.Boundary.ToOld(triggerEvent)), callContextInfo));
        }

        public override Guid HardwareCancelScanAsync(Guid recorderId, Guid scanSessionId, ICallContextInfo callContextInfo)
        {
            // The scan command is created and marked as a cancellation for the given recorder and
            // session before queuing, so no new scan is started.
            HardwareScanCommand command = new HardwareScanCommand();
            command.CancelScanSession(recorderId, scanSessionId);

            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override Guid UpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            // This and the other unsupported operations throw before anything is queued, so
            // callers receive no Guid and must handle the exception.
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override Guid ReplaceHardwareUpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override Guid UpdateSecurityConfigurationAsync(SecurityConfigurationDto securityConfigurationDto, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override Guid ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests, DateTime senderTimeUtc, ICallContextInfo callContextInfo)
        {
            // Every request is converted with Array.ConvertAll, which keeps their order. A null
            // array makes ConvertAll throw ArgumentNullException, so nothing is queued.
            ExecuteRuleActionsCommand cmd = new ExecuteRuleActionsCommand(recorderId, System.Array.ConvertAll(ruleActionRequests, VideoOS.Rules.Boundary.ToOld));
            // The caller's send time is carried on the command so the recorder side receives it
            // along with the actions.
            cmd.SenderUtcTime = senderTimeUtc;
            return QueueCommand(new CommandPackage(cmd, callContextInfo));
        }

        public override Guid UpdateUserSecurityTokensAsync(SecurityToken[] securityTokens, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendUpdateSystemConfigurationCommand(UpdateSystemConfigurationCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendHardwareSetupInformationCommand(HardwareSetupInformationCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendGetAbsolutePtzPositionCommand(GetAbsolutePtzPositionCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendGetPtzReserveSessionCommand(PtzReserveSessionCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendPtzReleaseSessionCommand(PtzReleaseSessionCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendPtzStopSessionCommand(PtzStopSessionCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendHardwareScanCommand(HardwareScanCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendSynchronizeDevicePresetsCommand(SynchronizeDevicePresetsCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendDatabaseOperationCommand(DatabaseOperationCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendServerFileSystemOperationCommand(ServerFileSystemOperationCommand command, ICallContextInfo callContextInfo)
        {
            // These void variants queue the same way as the async ones but discard the returned
            // Guid.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendActivateArchivingCommand(ActivateArchivingCommand command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendPrepareMoveHardwareCommand(PrepareMoveHardwareCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendChangeHardwarePasswordCommand(ChangeHardwarePasswordCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendSetHardwareNetworkSettingsCommand(SetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendGetHardwareNetworkSettingsCommand(GetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendGetHardwareUsersCommand(GetHardwareUsersCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendPingDeviceCommand(PingDeviceCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendAddHardwareUserCommand(AddHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendDeleteHardwareUserCommand(DeleteHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendSetupInitialHardwareUserCommand(SetupInitialHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendQueryDeviceEvidenceLockSizesCommand(QueryDeviceEvidenceLockSizesCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendEvidenceLockOnOldRecorderCommand(EvidenceLockOnOldRecorderCommand command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void SendEvidenceLockOnOldRecorderCommand2(EvidenceLockOnOldRecorderCommand2 command, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Asks the recorder to process its pending tasks, repeating the request while new requests arrive during a call.
        /// </summary>
        public override void ProcessPendingTasks()
        {
            // The pending flag is raised before trying to become busy. If another thread already
            // owns the loop, that thread will still see this request and make another send.
            Interlocked.Exchange(ref keepRunning, 1);

            // Exchange returns the previous value. Nonzero means another thread is inside the
            // loop, so this call returns at once and relies on that thread to send.
            if (Interlocked.Exchange(ref isBusy, 1) != 0)
            {
                return;
            }

            try
            {
                // The flag is cleared before each send, so requests that arrive during a send are
                // merged into one more pass. Example: A is sending and B and C both set
                // keepRunning to 1. When A's send returns, A clears the flag and sends once more
                // for both B and C.
                while (Interlocked.Exchange(ref keepRunning, 0) == 1)
                {
                    // The send is synchronous and cannot be cancelled. If it throws, the finally
                    // block still runs and the exception then reaches the caller.
                    _communicator.Send("api/commands/recorder/processpendingtasks", CancellationToken.None);
                }
            }
            finally
            {
                // isBusy is released first, and only then is the pending flag checked again. A
                // caller that set keepRunning after the loop's last check but still saw isBusy as
                // 1 has already returned. This recheck picks up that request.
                Interlocked.Exchange(ref isBusy, 0);

                if (Interlocked.Exchange(ref keepRunning, 0) == 1)
                {
                    // The recursive call sets keepRunning back to 1 and competes for isBusy like
                    // any other caller, so only one thread loops at a time.
                    ProcessPendingTasks();
                }
            }
        }

        public override void SendResponse(ResponseBase response)
        {
            // Responses are queued like commands and are sent later through
            // SendResponseToRecorderAsync.
            QueueResponse(response);
        }

        public override ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber)
        {
            // Task listing and status-data updates are not supported for this recorder version and
            // always throw.
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override ServerTaskDto[] GetRecorderTasksWithPendingStop()
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        public override void UpdateStatusData(string infoType, string data)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Sends the command to the recorder without waiting for it to process it. The recorder will execute the command independently.
        /// </summary>
        protected override async Task SendCommandToRecorderAsync(CommandBase command, CommunicationCallContextDto callContextInfo)
        {
            // This value is always true here and is passed unchanged to the translator.
            bool connectMatchScenarioPresetsToChannel = true;

            // Translate returns false when it has no mapping for the command's type. That case is
            // logged with the recorder id, type name and token instead of thrown, so the queued
            // command is dropped quietly.
            var result = await CommandTranslator201WebApi.Translate(_communicator, command, callContextInfo, connectMatchScenarioPresetsToChannel);

            if (!result)
            {
                RecorderCommManager.Logger.LogError("An unsupported command was attempted sent to a recorder. " +
                    "Recorder: {RecorderId}; Type: {Type}; Token: {Token}", RecorderId, 
                    command.GetType().Name, command.Token);
            }
        }

        /// <summary>
        /// Sends the response to the recorder without waiting for it to process it. The recorder will process it independently.
        /// </summary>
        protected override async Task SendResponseToRecorderAsync(ResponseBase response)
        {
            // As with commands, an untranslated response is only logged. This log entry carries no
            // recorder id, only the response type and token.
            var translated = await ResponseTranslator201WebApi.TranslateAsync(response, _communicator);
            if (!translated)
            {
                RecorderCommManager.Logger.LogError("An unsupported response was attempted sent to the recorder. " +
                    "Type: {Type}; Token: {Token}", response.GetType().Name, response.Token);
            }
        }

        public override bool IsConnectionAlive()
        {
            try
            {
                // The connection counts as alive only when the status endpoint answers and reports
                // IsRunning. A reachable recorder that reports not running returns false.
                return _communicator.Receive<RecorderStatusModel>("api/recorder/status").IsRunning;
            }
            catch (WebApiException)
            {
                // Only WebApiException is turned into false. Any other exception from the
                // communicator reaches the caller.
                return false;
            }
        }

        public override void ProcessReceivedCommand(CommandBase command, ICallContextInfo callContextInfo)
        {
            // The check applies only when the configuration is incompatible. A null command and
            // any command whose exact type is listed in SupportedCommands are passed to the base
            // method. Every other command is rejected by throwing.
            if (IsConfigurationCompatible == false && command != null && SupportedCommands.Contains(command.GetType()) == false)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            base.ProcessReceivedCommand(command, callContextInfo);
        }

        protected override void Dispose(bool disposing)
        {
            // The communicator is released only on explicit disposal, not from a finalizer path,
            // and the base class is disposed afterwards in both cases.
            if (disposing)
            {
                if (_communicator != null)
                {
                    _communicator.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
