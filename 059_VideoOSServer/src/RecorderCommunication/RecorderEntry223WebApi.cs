/*
 * Represents one recorder that is reached through an HTTP Web API. Calls from the server become
 * commands and responses that go to the base class queue, and are later sent to the recorder
 * through one communicator. The constructor builds that communicator around a token handler backed
 * by the server's token cache. Command and response sending, ProcessPendingTasks and
 * IsConnectionAlive all use it, and Dispose releases it. EntryIsCompatible is fixed to false, so
 * every method guarded by that check throws NotSupportedByLegacyRecorderException. Only the
 * unguarded attach, event trigger, scan cancel, rule action, file system, archiving and evidence
 * lock calls reach the queue.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Communication.Exceptions;
using VideoOS.Common.Integration.Configuration;
using static VideoOS.Common.Integration.Data;
using VideoOS.Common.Integration.WebApi;
using VideoOS.Common.Integration.WebApi.Models;
using VideoOS.Common.Integration.WebApi.Models.Recorder;
using VideoOS.Common.WebService.Common.UsageCounters;
using VideoOS.Platform;
using VideoOS.Rules.Interfaces;
using VideoOS.Server.AnalyticsEventsDatabase;
using VideoOS.Server.Security;
using VideoOS.SnmpAgentComponent;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    ///     Recorder connection based on an HTTP Web API channel
    /// </summary>
    internal sealed class RecorderEntry223WebApi : WebApiRecorderEntryBase
    {
        #region Private Fields
        /// <summary>
        /// Holds the wrapped HTTP communicator built in the constructor. Every request this class
        /// makes to the recorder goes through it, and Dispose releases it.
        /// </summary>
        private ICommunicator _communicator;
        /// <summary>
        /// Backing value for SubscriptionOnGlobalEvents. Nothing else in this class reads or acts
        /// on it.
        /// </summary>
        private bool _eventSubscriptionState = false;
        /// <summary>
        /// Set to 1 while a thread is inside the send loop of ProcessPendingTasks. It is an int so
        /// that Interlocked.Exchange can test and set it in one atomic step.
        /// </summary>
        private int isBusy = 0;
        /// <summary>
        /// Set to 1 by each ProcessPendingTasks call to record that another processpendingtasks
        /// request is wanted. The thread running the loop consumes it by swapping it back to 0.
        /// </summary>
        private int keepRunning = 0;

        /// <summary>
        /// Fixed to false. IsConfigurationCompatible therefore reports false, every compatibility
        /// guard below throws, and SendCommandToRecorderAsync passes true as the translator's is221
        /// argument.
        /// </summary>
        protected override bool EntryIsCompatible => false;
        #endregion Private Fields

        #region Constructors

        public RecorderEntry223WebApi(Guid recorderId, Uri recorderAddress, Guid serviceId, RecordingServerServiceType serviceType, RecorderConnectionStatus connectionStatus, RecorderAttachStatus attachStatus, RecorderStatuses recorderStatus)
            : base(recorderId, serviceId, serviceType, recorderAddress, connectionStatus, attachStatus, recorderStatus)
        {

            // The token handler draws on Server.Instance.ServerTokenCache rather than on a cache
            // of its own.
            var iAccessTokenHandler = new ServerAccessTokenHandler(Server.Instance.ServerTokenCache);
            // Targets the base class's RecorderUri rather than the recorderAddress argument
            // directly. It also passes the base ServiceConnectionStatus to the communicator.
            var comm = new HttpClientCommunicator(new Uri(RecorderUri), Server.DebugLoggerFactory.CreateLogger("Server"), iAccessTokenHandler, base.ServiceConnectionStatus);
            
            // Only the wrapper is stored. The inner communicator is reached through it and is not
            // kept in a separate field.
            _communicator = new HttpClientCommunicatorWrapper(comm);
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Returns true if the entry contains a compatible recorder
        /// </summary>
        public override bool IsConfigurationCompatible
        {
            // Always false for this sealed class, because EntryIsCompatible is a constant false.
            get { return this.EntryIsCompatible; }
        }

        /// <summary>
        /// Gets or sets whether the entry is subscribing to global events
        /// </summary>
        public override bool SubscriptionOnGlobalEvents
        {
            get
            {
                return _eventSubscriptionState;
            }
            set
            {
                // Only stores the flag. Setting it sends nothing to the recorder from this class.
                _eventSubscriptionState = value;
            }
        }

        #endregion Properties

        #region Public Methods (incoming from communication channel)

        public override Guid RecorderAttachAsync(ICallContextInfo callContextInfo)
        {
            // Has no compatibility guard, so attach requests are queued for this entry. The
            // returned Guid is whatever QueueCommand gives back for the package.
            RecorderAttachCommand command = new RecorderAttachCommand();
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override Guid TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            // The rule engine's TriggerEvent is converted to the older event type with
            // Boundary.ToOld, because that converted form is what the command constructor
            // receives.
            TriggerCustomEventCommand command = new TriggerCustomEventCommand(VideoOS.Rules.Boundary.ToOld(triggerEvent));
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override Guid TriggerEventAsGlobalAsync(Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            // Uses the same conversion as TriggerCustomEventAsync. The recorder source id travels
            // with the converted event in the command.
            TriggerEventAsGlobalCommand command = new TriggerEventAsGlobalCommand(recorderSourceId, VideoOS.Rules.Boundary.ToOld(triggerEvent));
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override Guid HardwareCancelScanAsync(Guid recorderId, Guid scanSessionId, ICallContextInfo callContextInfo)
        {
            var hardwareScanCommand = new HardwareScanCommand();
            // A plain HardwareScanCommand is turned into a cancel request for the given recorder
            // and scan session, then queued. Unlike SendHardwareScanCommand, this path has no
            // compatibility guard.
            hardwareScanCommand.CancelScanSession(recorderId, scanSessionId);

            return QueueCommand(new CommandPackage(hardwareScanCommand, callContextInfo));
        }

        public override Guid UpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            // EntryIsCompatible is false for this class, so this guard always throws here and the
            // command below is never built or queued. The same holds for every method below that
            // begins with this check.
            if (EntryIsCompatible == false)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            UpdateSystemConfigurationCommand command = new UpdateSystemConfigurationCommand(systemConfiguration);

            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override Guid ReplaceHardwareUpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            ReplaceHardwareUpdateSystemConfigurationCommand command = new ReplaceHardwareUpdateSystemConfigurationCommand(systemConfiguration);

            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override Guid UpdateSecurityConfigurationAsync(SecurityConfigurationDto securityConfigurationDto, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            UpdateSecurityConfigurationCommand command = new UpdateSecurityConfigurationCommand(securityConfigurationDto);
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override Guid ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests, DateTime senderTimeUtc, ICallContextInfo callContextInfo)
        {
            // Array.ConvertAll maps each request through Boundary.ToOld into a new array of the
            // same length. An empty array gives a command with no actions, and a null array throws
            // ArgumentNullException before anything is queued. SenderUtcTime carries the caller's
            // timestamp along with the command.
            ExecuteRuleActionsCommand command = new ExecuteRuleActionsCommand(recorderId, System.Array.ConvertAll(ruleActionRequests, VideoOS.Rules.Boundary.ToOld)) { SenderUtcTime = senderTimeUtc };
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override Guid UpdateUserSecurityTokensAsync(VideoOS.Common.Integration.Security.SecurityToken[] securityTokens, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
            {
                // Throws before SecurityTokenCollectionDto2.Create runs, so the tokens are never
                // converted for this entry.
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            SecurityTokenCollectionDto2 securityTokenCollection = SecurityTokenCollectionDto2.Create(securityTokens);
            UpdateUserSecurityTokensCommand command = new UpdateUserSecurityTokensCommand(securityTokenCollection);
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        #endregion Public Methods

        #region Public Methods (outgoing to recorder)

        // Commands

        public override void SendUpdateSystemConfigurationCommand(UpdateSystemConfigurationCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            // The Guid from QueueCommand is discarded here. The outgoing Send methods give their
            // caller no handle on the queued command.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendHardwareSetupInformationCommand(HardwareSetupInformationCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }


        public override void SendGetAbsolutePtzPositionCommand(GetAbsolutePtzPositionCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendGetPtzReserveSessionCommand(PtzReserveSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendPtzReleaseSessionCommand(PtzReleaseSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendPtzStopSessionCommand(PtzStopSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendHardwareScanCommand(HardwareScanCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendSynchronizeDevicePresetsCommand(SynchronizeDevicePresetsCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendDatabaseOperationCommand(DatabaseOperationCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendServerFileSystemOperationCommand(ServerFileSystemOperationCommand command, ICallContextInfo callContextInfo)
        {
            // Has no compatibility guard, so file system operations are queued for this recorder.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendActivateArchivingCommand(ActivateArchivingCommand command, ICallContextInfo callContextInfo)
        {
            // Also unguarded, so archiving activation is queued directly.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendPrepareMoveHardwareCommand(PrepareMoveHardwareCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendChangeHardwarePasswordCommand(ChangeHardwarePasswordCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendSetHardwareNetworkSettingsCommand(SetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendGetHardwareNetworkSettingsCommand(GetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendGetHardwareUsersCommand(GetHardwareUsersCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendPingDeviceCommand(PingDeviceCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendAddHardwareUserCommand(AddHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendDeleteHardwareUserCommand(DeleteHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendSetupInitialHardwareUserCommand(SetupInitialHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendFirmwareUpgradeCommand(FirmwareUpgradeCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendFileUploadCommand(FileUploadCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendFilePresentOnRecordingServerCommand(CheckFilePresentOnRecorderCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendCheckExternalRecorderRegistrationCommand(CheckExternalRecorderRegistrationCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendQueryDeviceEvidenceLockSizesCommand(QueryDeviceEvidenceLockSizesCommand command, ICallContextInfo callContextInfo)
        {
            // Unguarded, like the first old-recorder evidence lock command that follows.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }
        
        public override void SendEvidenceLockOnOldRecorderCommand(EvidenceLockOnOldRecorderCommand command, ICallContextInfo callContextInfo)
        {
            // This first form of the evidence lock command is accepted and queued without any
            // check.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendEvidenceLockOnOldRecorderCommand2(EvidenceLockOnOldRecorderCommand2 command, ICallContextInfo callContextInfo)
        {
            // Throws unconditionally instead of checking EntryIsCompatible, so this second form is
            // rejected even though the first form is queued.
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        #region Processing Recorder Commands

        public override void ProcessPendingTasks()
        {
            // Records the request before isBusy is checked, so a call that arrives while another
            // thread is sending is not lost.
            Interlocked.Exchange(ref keepRunning, 1);
            // If another thread already holds isBusy, this call returns at once and leaves
            // keepRunning for that thread to pick up. Example: thread A is inside Send while B and
            // C both call; each sets keepRunning to 1 and returns, and A's loop then makes one
            // more request that covers both.
            if (Interlocked.Exchange(ref isBusy, 1) != 0)
                return;
            try
            {
                // Each pass swaps keepRunning to 0 and sends only if it was 1. So one request goes
                // out for each batch of calls that arrived during the previous send, not one per
                // call.
                while (Interlocked.Exchange(ref keepRunning, 0) == 1)
                {
                    // Blocks this thread until Send returns. An exception ends the loop and passes
                    // through the finally block.
                    _communicator.Send("api/commands/recorder/processpendingtasks");
                }
            }
            finally
            {
                // Runs even when Send throws, so isBusy cannot stay at 1 and lock out later calls.
                Interlocked.Exchange(ref isBusy, 0);
                // A call can set keepRunning after the loop's last check but before isBusy is
                // cleared, see isBusy still at 1, and return. This recheck catches that request
                // and starts a fresh round by calling the method again.
                if (Interlocked.Exchange(ref keepRunning, 0) == 1)
                    ProcessPendingTasks();
            }
        }

        public override void SendResponse(ResponseBase response)
        {
            // Only hands the response to QueueResponse. No request to the recorder is made by this
            // call.
            QueueResponse(response);
        }
        #endregion Processing Recorder Commands

        // Harvest Tasks and Info Updates

        public override ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber)
        {
            // Guarded like the commands above, so task harvesting throws for this entry and
            // GetRecorderTasksBase is not reached.
            if (EntryIsCompatible == false)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            return GetRecorderTasksBase(previousSequenceNumber);
        }

        public override ServerTaskDto[] GetRecorderTasksWithPendingStop()
        {
            // The same guard keeps GetRecorderTasksWithPendingStopBase from being reached.
            if (EntryIsCompatible == false)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            return GetRecorderTasksWithPendingStopBase();
        }

        public override void UpdateStatusData(string infoType, string data)
        {
            // Status updates are rejected by the same guard, so UpdateStatusDataBase is never
            // called from here.
            if (EntryIsCompatible == false)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            UpdateStatusDataBase(infoType, data);
        }



        #endregion Public Methods

        #region Private Methods

        /// <summary>
        ///     Tell recorder about a command
        /// </summary>
        /// <param name="command">TheCommand</param>
        protected override async Task SendCommandToRecorderAsync(CommandBase command, CommunicationCallContextDto callContextInfo)
        {
            // Always true here, because EntryIsCompatible is false. It is passed as the
            // translator's is221 argument.
            var is221 = !EntryIsCompatible;
            // The translator receives the communicator so it can make the HTTP call itself. A
            // false result is treated as an unsupported command.
            var result = await CommandTranslator223WebApi.Translate(_communicator, command, callContextInfo, is221);
            if (!result)
            {
                // The failure is logged rather than thrown, so the returned task completes
                // normally. The log entry records the recorder id, command type name and token for
                // tracing.
                RecorderCommManager.Logger.LogError("An unsupported command was attempted sent to a recorder. Recorder: {RecorderId}; Type: {Type}; Token: {Token}", RecorderId, command.GetType().Name, command.Token);
            }
        }

        protected override async Task SendResponseToRecorderAsync(ResponseBase response)
        {
            // Follows the same pattern as commands: a false result means the response type was not
            // accepted. Only the type name and token are logged here, without a recorder id.
            var result = await ResponseTranslator223WebApi.TranslateAsync(response, _communicator);
            if (!result)
            {
                RecorderCommManager.Logger.LogError("An unsupported response was attempted sent to the recorder. Type: {Type}; Token: {Token}", response.GetType().Name, response.Token);
            }
        }

        public override bool IsConnectionAlive()
        {
            try
            {
                // A synchronous status request. The recorder counts as alive only when it answers
                // and reports IsRunning as true.
                var status = _communicator.Receive<RecorderStatusModel>("api/recorder/status");
                return status.IsRunning;
            }
            catch (WebApiException)
            {
                // Only WebApiException is turned into false. Any other exception from Receive
                // propagates to the caller.
                return false;
            }
        }

        #endregion Private Methods

        #region Destructor

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The communicator is released only on explicit disposal. The null-conditional
                // call tolerates a field that was never set.
                _communicator?.Dispose();
            }
            // Called whether or not disposing is true, so the base class's disposal always runs
            // after this class's own.
            base.Dispose(disposing);
        }

        #endregion Destructor
    }
}
