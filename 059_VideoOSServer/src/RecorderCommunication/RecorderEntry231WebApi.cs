/*
 * Represents one recording server reached over an HTTP Web API and turns calls from the rest of
 * the server into work for it. Most public methods wrap a command in a CommandPackage and hand it
 * to the base class queue. The protected overrides SendCommandToRecorderAsync and
 * SendResponseToRecorderAsync are where a single command or response is passed, with the shared
 * communicator, to a translator for this protocol. EntryIsCompatible is fixed to false, so the
 * entry runs in legacy mode: guarded operations throw NotSupportedByLegacyRecorderException, and
 * the command translator is told to use legacy handling. ProcessPendingTasks folds concurrent
 * requests into as few recorder calls as possible, IsConnectionAlive polls the recorder's status,
 * and Dispose releases the communicator.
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

#nullable enable

namespace VideoOS.Server.RecorderCommunication
{
    #pragma warning disable IDE1006 // Naming Styles

    /// <summary>
    /// Recorder entry for recording server that uses (or supports) the Web API protocol.
    /// </summary>
    internal sealed class RecorderEntry231WebApi : WebApiRecorderEntryBase
    {
        /// <summary>
        /// Single communicator created in the constructor and shared by every call that reaches the
        /// recorder: pending-task requests, status checks and both translators. It is released in
        /// Dispose, so no call through it should follow disposal.
        /// </summary>
        private readonly ICommunicator _communicator;
        /// <summary>
        /// Backing value for SubscriptionOnGlobalEvents. It is only stored and returned here;
        /// changing it sends nothing to the recorder.
        /// </summary>
        private bool _eventSubscriptionState = false;
        /// <summary>
        /// Holds 1 while one thread runs the ProcessPendingTasks send loop and 0 otherwise. It is
        /// an int so that Interlocked.Exchange can claim and release it atomically, letting only
        /// one thread run the loop at a time.
        /// </summary>
        private int isBusy = 0;
        /// <summary>
        /// Set to 1 by each ProcessPendingTasks call and swapped back to 0 by the thread running
        /// the loop. Requests that arrive while a send is in flight are therefore merged into one
        /// more send rather than lost or multiplied.
        /// </summary>
        private int keepRunning = 0;

        /// <summary>
        /// Only the connection is set up here; identity and status values go to the base
        /// constructor. The communicator targets the base's RecorderUri, gets access tokens from
        /// the server-wide token cache through ServerAccessTokenHandler, logs under the "Server"
        /// category and is given ServiceConnectionStatus.
        /// </summary>
        public RecorderEntry231WebApi(Guid recorderId,
                               Uri recorderAddress,
                               Guid serviceId,
                               RecordingServerServiceType serviceType,
                               RecorderConnectionStatus connectionStatus,
                               RecorderAttachStatus attachStatus,
                               RecorderStatuses recorderStatus) :
            base(recorderId, serviceId, serviceType, recorderAddress, connectionStatus, attachStatus, recorderStatus)
        {
            var accessTokenHandler = new ServerAccessTokenHandler(Server.Instance.ServerTokenCache);
            var communicator = new HttpClientCommunicator(new Uri(RecorderUri), Server.DebugLoggerFactory.CreateLogger("Server"), accessTokenHandler, ServiceConnectionStatus);
            // The wrapper, not the raw HttpClientCommunicator, is what the rest of the class uses
            // and what Dispose releases.
            _communicator = new HttpClientCommunicatorWrapper(communicator);
        }

        #region Not used (WCF only)

        /// <summary>
        /// Fixed to false for this entry. Each method below that checks it throws
        /// NotSupportedByLegacyRecorderException before queueing anything.
        /// SendCommandToRecorderAsync also passes the translator the legacy flag as true.
        /// </summary>
        protected override bool EntryIsCompatible => false;

        #endregion

        #region Base override

        /// <summary>
        /// Mirrors EntryIsCompatible, so callers reading it also get false.
        /// </summary>
        public override bool IsConfigurationCompatible => EntryIsCompatible;

        public override bool SubscriptionOnGlobalEvents
        {
            get => _eventSubscriptionState;
            set => _eventSubscriptionState = value;
        }

        // Command queued to recorder

        /// <summary>
        /// Generate a request downstream to recording server that will tell it to attach to this server
        /// </summary>
        /// <param name="callContextInfo"></param>
        /// <returns></returns>
        public override Guid RecorderAttachAsync(ICallContextInfo? callContextInfo)
        {
            // Nothing is sent to the recorder here. The attach request is only packaged with the
            // call context and queued, and the Guid returned is whatever QueueCommand returns for
            // this package.
            var commandPackage = new CommandPackage(new RecorderAttachCommand(), callContextInfo);
            return QueueCommand(commandPackage);
        }

        /// <summary>
        /// Trigger an event on a recorder
        /// </summary>
        /// <param name="triggerEvent"></param>
        /// <param name="callContextInfo"></param>
        /// <returns></returns>
        public override Guid TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo? callContextInfo)
        {
            // The trigger event is converted with Boundary.ToOld before it is wrapped, so the
            // queued command carries the converted form, not the caller's object.
            var commandPackage = new CommandPackage(new TriggerCustomEventCommand(VideoOS.Rules.Boundary.ToOld(triggerEvent)), callContextInfo);
            return QueueCommand(commandPackage);
        }

        /// <summary>
        /// Trigger a 'global' event so that any rule server subscriptions will see the event.
        /// </summary>
        /// <param name="recorderSourceId"></param>
        /// <param name="triggerEvent"></param>
        /// <param name="callContextInfo"></param>
        /// <returns></returns>
        public override Guid TriggerEventAsGlobalAsync(Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo? callContextInfo)
        {
            // The recorder source id travels alongside the converted event inside one command, so
            // both reach the recorder together.
            var commandPackage = new CommandPackage(new TriggerEventAsGlobalCommand(recorderSourceId, VideoOS.Rules.Boundary.ToOld(triggerEvent)), callContextInfo);
            return QueueCommand(commandPackage);
        }

        /// <summary>
        /// Cancel Hardware Scan Session
        /// </summary>
        /// <param name="recorderId"></param>
        /// <param name="scanSessionId"></param>
        /// <param name="callContextInfo"></param>
        /// <returns></returns>
        public override Guid HardwareCancelScanAsync(Guid recorderId, Guid scanSessionId, ICallContextInfo? callContextInfo)
        {
            // A fresh command is configured for cancelling the given recorder and session before
            // it is packaged. This method does not check whether that session exists; it only
            // queues the request.
            var command = new HardwareScanCommand();
            command.CancelScanSession(recorderId, scanSessionId);
            var commandPackage = new CommandPackage(command, callContextInfo);
            return QueueCommand(commandPackage);
        }


        /// <summary>
        /// Update system configuration - typically as a result of (re)attaching to a Management Server
        /// </summary>
        /// <param name="systemConfiguration"></param>
        /// <param name="callContextInfo"></param>
        /// <returns></returns>
        public override Guid UpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo? callContextInfo)
        {
            // Because EntryIsCompatible is false for this entry, this guard throws on each call.
            // The same guard and message repeat in the other methods below that check it.
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            var commandPackage = new CommandPackage(new UpdateSystemConfigurationCommand(systemConfiguration), callContextInfo);
            return QueueCommand(commandPackage);
        }

        /// <summary>
        /// Hardware Replace - update system configuration
        /// </summary>
        /// <param name="systemConfiguration"></param>
        /// <param name="callContextInfo"></param>
        /// <returns></returns>
        public override Guid ReplaceHardwareUpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo? callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            var commandPackage = new CommandPackage(new ReplaceHardwareUpdateSystemConfigurationCommand(systemConfiguration), callContextInfo);
            return QueueCommand(commandPackage);
        }

        /// <summary>
        /// Update Security Configuration
        /// </summary>
        /// <param name="securityConfigurationDto"></param>
        /// <param name="callContextInfo"></param>
        /// <returns></returns>
        public override Guid UpdateSecurityConfigurationAsync(SecurityConfigurationDto securityConfigurationDto, ICallContextInfo? callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            var commandPackage = new CommandPackage(new UpdateSecurityConfigurationCommand(securityConfigurationDto), callContextInfo);
            return QueueCommand(commandPackage);
        }


        /// <summary>
        /// Execute rule action items
        /// </summary>
        /// <param name="recorderId"></param>
        /// <param name="ruleActionRequests"></param>
        /// <param name="senderTimeUtc">DateTime on a different machine than called ToUniversalTime()</param>
        /// <param name="callContextInfo"></param>
        /// <returns></returns>
        public override Guid ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests, DateTime senderTimeUtc, ICallContextInfo? callContextInfo)
        {
            // Each request is converted with Boundary.ToOld into a new array by Array.ConvertAll.
            // A null array makes ConvertAll throw ArgumentNullException before anything is queued.
            var executeRuleActionsCommand = new ExecuteRuleActionsCommand(recorderId, System.Array.ConvertAll(ruleActionRequests, VideoOS.Rules.Boundary.ToOld));
            // The sender's time is copied onto the command as given. No conversion or clock
            // adjustment happens on this side.
            executeRuleActionsCommand.SenderUtcTime = senderTimeUtc;
            var commandPackage = new CommandPackage(executeRuleActionsCommand, callContextInfo);
            return QueueCommand(commandPackage);
        }

        /// <summary>
        /// Update security tokens of reconrordCommManager
        /// </summary>
        /// <param name="securityTokens">The new security tokens to be set for Recording Server.</param>
        /// <param name="callContextInfo">Context information on the call.</param>
        /// <returns></returns>
        public override Guid UpdateUserSecurityTokensAsync(SecurityToken[] securityTokens, ICallContextInfo? callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            
            // The token array is turned into the DTO only after the guard, so a call that throws
            // does no conversion work.
            var securityTokenCollectionDto = SecurityTokenCollectionDto2.Create(securityTokens);
            var commandPackage = new CommandPackage(new UpdateUserSecurityTokensCommand(securityTokenCollectionDto), callContextInfo);
            return QueueCommand(commandPackage);
        }

        /// <summary>
        /// The Send methods take a ready-made command, queue it with the call context and return
        /// nothing, discarding the Guid from QueueCommand. Most of them run the same legacy guard
        /// first.
        /// </summary>
        public override void SendUpdateSystemConfigurationCommand(UpdateSystemConfigurationCommand command, ICallContextInfo? callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendHardwareSetupInformationCommand(HardwareSetupInformationCommand command, ICallContextInfo? callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendGetAbsolutePtzPositionCommand(GetAbsolutePtzPositionCommand command, ICallContextInfo? callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendGetPtzReserveSessionCommand(PtzReserveSessionCommand command, ICallContextInfo? callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendPtzReleaseSessionCommand(PtzReleaseSessionCommand command, ICallContextInfo? callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendPtzStopSessionCommand(PtzStopSessionCommand command, ICallContextInfo? callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendHardwareScanCommand(HardwareScanCommand command, ICallContextInfo? callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendSynchronizeDevicePresetsCommand(SynchronizeDevicePresetsCommand command, ICallContextInfo? callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendDatabaseOperationCommand(DatabaseOperationCommand command, ICallContextInfo? callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Unlike most Send methods here, this one has no compatibility guard, so it queues the
        /// command even in legacy mode.
        /// </summary>
        public override void SendServerFileSystemOperationCommand(ServerFileSystemOperationCommand command, ICallContextInfo? callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Also unguarded, so the command is queued whatever EntryIsCompatible returns.
        /// </summary>
        public override void SendActivateArchivingCommand(ActivateArchivingCommand command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendPrepareMoveHardwareCommand(PrepareMoveHardwareCommand command, ICallContextInfo? callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendChangeHardwarePasswordCommand(ChangeHardwarePasswordCommand command, ICallContextInfo? callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendSetHardwareNetworkSettingsCommand(SetHardwareNetworkSettingsCommand command, ICallContextInfo? callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendGetHardwareNetworkSettingsCommand(GetHardwareNetworkSettingsCommand command, ICallContextInfo? callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }
        
        public override void SendGetHardwareUsersCommand(GetHardwareUsersCommand command, ICallContextInfo? callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }
        
        public override void SendPingDeviceCommand(PingDeviceCommand command, ICallContextInfo? callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendAddHardwareUserCommand(AddHardwareUserCommand command, ICallContextInfo? callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendDeleteHardwareUserCommand(DeleteHardwareUserCommand command, ICallContextInfo? callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendSetupInitialHardwareUserCommand(SetupInitialHardwareUserCommand command, ICallContextInfo? callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendFirmwareUpgradeCommand(FirmwareUpgradeCommand command, ICallContextInfo? callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendFileUploadCommand(FileUploadCommand command, ICallContextInfo? callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendFilePresentOnRecordingServerCommand(CheckFilePresentOnRecorderCommand command, ICallContextInfo? callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendCheckExternalRecorderRegistrationCommand(CheckExternalRecorderRegistrationCommand command, ICallContextInfo? callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }
        
        /// <summary>
        /// Unguarded like the file-system and archiving commands, so this query is queued in legacy
        /// mode too.
        /// </summary>
        public override void SendQueryDeviceEvidenceLockSizesCommand(QueryDeviceEvidenceLockSizesCommand command, ICallContextInfo? callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendEvidenceLockOnOldRecorderCommand(EvidenceLockOnOldRecorderCommand command, ICallContextInfo? callContextInfo)
        {
            // Always throws InvalidOperationException and queues nothing.
            // SendEvidenceLockOnOldRecorderCommand2 below is the method that queues evidence-lock
            // commands for this entry.
            throw new InvalidOperationException("This method should not be used for this recorder version (since 2023R1)");
        }

        public override void SendEvidenceLockOnOldRecorderCommand2(EvidenceLockOnOldRecorderCommand2 command, ICallContextInfo callContextInfo)
        {
            // Queues without a compatibility guard, unlike the first overload, which always
            // throws.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Asks the recorder to process its pending tasks while keeping at most one caller inside
        /// the send loop. Calls that overlap a send are merged: however many arrive during one
        /// send, they cause at most one more send.
        /// </summary>
        public override void ProcessPendingTasks()
        {
            // The request is recorded before trying to take isBusy, so a thread already in the
            // loop sees it even if this call returns at once.
            Interlocked.Exchange(ref keepRunning, 1);
            // Another thread already owns the loop; returning is enough because that thread's loop
            // or its finally block will pick up the flag just set.
            if (Interlocked.Exchange(ref isBusy, 1) != 0)
                return;

            try
            {
                // Each pass consumes the flag, and the loop stops only when a pass finds it
                // already 0. Example: A enters and sends; B calls during that send, sets
                // keepRunning to 1 and returns; A's next check swaps 1 to 0 and sends once more,
                // then finds 0 and exits.
                while (Interlocked.Exchange(ref keepRunning, 0) == 1)
                {
                    _communicator.Send("api/commands/recorder/processpendingtasks");
                }
            }
            finally
            {
                // isBusy is released before the last check so that a caller who set keepRunning
                // after the loop's final check, and then returned because isBusy was still 1, is
                // still served by the recursive call. This block also runs when Send throws.
                Interlocked.Exchange(ref isBusy, 0);
                if (Interlocked.Exchange(ref keepRunning, 0) == 1)
                    ProcessPendingTasks();
            }
        }

        public override void SendResponse(ResponseBase response)
        {
            // The response goes to the base queue rather than being sent inline.
            QueueResponse(response);
        }

        public override ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber)
        {
            // Same legacy guard; with EntryIsCompatible false the base lookup is not reached.
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            return GetRecorderTasksBase(previousSequenceNumber);
        }

        public override ServerTaskDto[] GetRecorderTasksWithPendingStop()
        {
            // Guarded like GetRecorderTasks, so it throws for this entry instead of reading the
            // base task list.
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            return GetRecorderTasksWithPendingStopBase();
        }
        
        public override void UpdateStatusData(string infoType, string data)
        {
            // Guarded as well, so status data is not passed to UpdateStatusDataBase for this
            // entry.
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            UpdateStatusDataBase(infoType, data);
        }

        protected override async Task SendCommandToRecorderAsync(CommandBase command, CommunicationCallContextDto? callContextInfo)
        {
            // isLegacyCompatible is the inverse of EntryIsCompatible, so it is true here and the
            // translator receives the legacy flag on each command.
            var isLegacyCompatible = !EntryIsCompatible;
            var supported = await CommandTranslator231WebApi.Translate(_communicator, command, callContextInfo, isLegacyCompatible);

            // An unsupported command is only logged with recorder id, command type name and token.
            // It is not retried and no exception is raised, while exceptions thrown by the
            // translator still reach the caller.
            if (!supported)
            {
                RecorderCommManager.Logger.LogError("An unsupported command was attempted sent to a recorder. Recorder: {RecorderId}; Type: {Type}; Token: {Token}",
                    RecorderId,
                    command.GetType().Name,
                    command.Token);
            }
        }

        protected override async Task SendResponseToRecorderAsync(ResponseBase response)
        {
            var supported = await ResponseTranslator231WebApi.TranslateAsync(response, _communicator);
            // Same handling as commands: an unsupported response is logged with its type name and
            // token, without the recorder id, and otherwise dropped.
            if (!supported)
            {
                RecorderCommManager.Logger.LogError("An unsupported response was attempted sent to the recorder. Type: {Type}; Token: {Token}",
                   response.GetType().Name,
                   response.Token);
            }
        }
        #endregion

        #region Recorder entry base

        /// <summary>
        /// Makes a status call to api/recorder/status and reports its IsRunning value. A
        /// WebApiException counts as not alive, while any other exception type passes to the
        /// caller.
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
                return false;
            }
        }

        /// <summary>
        /// The communicator is released only on explicit disposal, not during finalization, and
        /// base.Dispose is called in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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

#pragma warning restore IDE1006 // Naming Styles
}
