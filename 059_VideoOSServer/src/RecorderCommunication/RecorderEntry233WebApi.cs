/*
 * Adapts the server's recorder-command interface to a recording server reached over an HTTP Web
 * API, sending every request through one communicator that is built in the constructor and
 * disposed with the entry. Most public methods wrap a command in a CommandPackage and pass it to
 * the base class's QueueCommand. The base class later calls SendCommandToRecorderAsync or
 * SendResponseToRecorderAsync, which hand the command or response, together with the communicator,
 * to the 23.3 translators. EntryIsCompatible is fixed at false, so every method guarded by that
 * flag throws NotSupportedByLegacyRecorderException, and only the unguarded methods queue
 * anything. ProcessPendingTasks uses two interlocked flags so that at most one thread at a time
 * posts the process-pending-tasks request, while calls that arrive during a send still lead to one
 * more send.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using static VideoOS.Common.Integration.Data;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Integration.WebApi;
using VideoOS.Common.Integration.WebApi.Models.Recorder;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Entry with interface version 23.3, using standard WebApi.
    /// </summary>
    internal sealed class RecorderEntry233WebApi : WebApiRecorderEntryBase
    {
        /// <summary>
        /// Created once in the constructor and used for every request this entry makes: command and
        /// response translation, the pending-task trigger and the status check. It is disposed in
        /// Dispose, so no call should go through it after that.
        /// </summary>
        private ICommunicator _communicator;
        /// <summary>
        /// Backing store for SubscriptionOnGlobalEvents; the shown code only reads and writes it
        /// through that property.
        /// </summary>
        private bool _eventSubscriptionState;
        /// <summary>
        /// 1 while a thread is inside the send loop of ProcessPendingTasks, 0 otherwise. It is an
        /// int so that Interlocked.Exchange can test and set it in one atomic step.
        /// </summary>
        private int isBusy;
        /// <summary>
        /// Set to 1 by each ProcessPendingTasks call to record that another process-pending-tasks
        /// request is wanted. The thread holding isBusy swaps it back to 0 before each send, so all
        /// calls that arrive during one send are merged into a single further send.
        /// </summary>
        private int keepRunning;

        public RecorderEntry233WebApi(Guid recorderId, Uri recorderAddress, Guid serviceId, RecordingServerServiceType serviceType, RecorderConnectionStatus connectionStatus, RecorderAttachStatus attachStatus, RecorderStatuses recorderStatus)
            : base(recorderId, serviceId, serviceType, recorderAddress, connectionStatus, attachStatus, recorderStatus)
        {
            // Access tokens for the HTTP calls come from the server-wide token cache, so this
            // entry shares tokens with every other user of Server.Instance.ServerTokenCache.
            var accessTokenHandler = new ServerAccessTokenHandler(Server.Instance.ServerTokenCache);
            // RecorderUri is read from the base class, whose constructor has already run with
            // recorderAddress. new Uri throws if that string is null or not an absolute URI, so
            // construction fails before any communicator exists. The communicator also receives
            // ServiceConnectionStatus and logs under the "Server" category.
            var httpClientCommunicator = new HttpClientCommunicator(new Uri(RecorderUri), Server.DebugLoggerFactory.CreateLogger("Server"), accessTokenHandler, ServiceConnectionStatus);
            // Only the wrapper is stored. Every later send, receive and the Dispose call go
            // through it.
            _communicator = new HttpClientCommunicatorWrapper(httpClientCommunicator);
        }

        /// <summary>
        /// Fixed at false in a sealed class. Every `EntryIsCompatible == false` guard below is
        /// therefore always true, and the translators always receive true as their last argument.
        /// </summary>
        protected override bool EntryIsCompatible => false;

        /// <summary>
        /// Follows EntryIsCompatible, so this entry always reports its configuration as not
        /// compatible.
        /// </summary>
        public override bool IsConfigurationCompatible => EntryIsCompatible;

        public override bool SubscriptionOnGlobalEvents { get => _eventSubscriptionState; set => _eventSubscriptionState = value; }

        /// <summary>
        /// Attach has no compatibility guard and always queues. The returned Guid is whatever
        /// QueueCommand returns for the package.
        /// </summary>
        public override Guid RecorderAttachAsync(ICallContextInfo callContextInfo)
        {
            var command = new RecorderAttachCommand();
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// The rule-engine TriggerEvent is converted with Boundary.ToOld before it is placed in the
        /// command. There is no compatibility guard on this path.
        /// </summary>
        public override Guid TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            var command = new TriggerCustomEventCommand(VideoOS.Rules.Boundary.ToOld(triggerEvent));
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Uses the same conversion as TriggerCustomEventAsync and passes recorderSourceId through
        /// unchanged. There is no compatibility guard on this path.
        /// </summary>
        public override Guid TriggerEventAsGlobalAsync(Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            var command = new TriggerEventAsGlobalCommand(recorderSourceId, VideoOS.Rules.Boundary.ToOld(triggerEvent));
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override Guid HardwareCancelScanAsync(Guid recorderId, Guid scanSessionId, ICallContextInfo callContextInfo)
        {
            var command = new HardwareScanCommand();
            // The scan command is configured to cancel the given session before it is queued. Like
            // the trigger methods, this path has no compatibility guard, so it always queues.
            command.CancelScanSession(recorderId, scanSessionId);
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        // The following command requests are possible to send to recording servers 22.2+.
        // Operations not supported by legacy servers throws NotSupportedByLegacyRecorderException
        #region api/commands/recorder

        public override Guid UpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            // This guard throws on every call because EntryIsCompatible is false. The exception is
            // raised before any command object is built, so nothing is queued and the caller gets
            // no Guid.
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            var command = new UpdateSystemConfigurationCommand(systemConfiguration);
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override Guid ReplaceHardwareUpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            var command = new ReplaceHardwareUpdateSystemConfigurationCommand(systemConfiguration);
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override Guid UpdateSecurityConfigurationAsync(SecurityConfigurationDto securityConfigurationDto, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            var command = new UpdateSecurityConfigurationCommand(securityConfigurationDto);
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Unguarded, so this always queues. Array.ConvertAll converts each request with
        /// Boundary.ToOld. It throws ArgumentNullException if ruleActionRequests is null and yields
        /// an empty array for an empty one.
        /// </summary>
        public override Guid ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests, DateTime senderTimeUtc, ICallContextInfo callContextInfo)
        {
            var command = new ExecuteRuleActionsCommand(recorderId, System.Array.ConvertAll(ruleActionRequests, VideoOS.Rules.Boundary.ToOld));
            // Set after construction and before queuing, so the queued command carries the
            // sender's timestamp when it is later translated.
            command.SenderUtcTime = senderTimeUtc;
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override Guid UpdateUserSecurityTokensAsync(SecurityToken[] securityTokens, ICallContextInfo callContextInfo)
        {
            // As in the other guarded methods, this throws before
            // SecurityTokenCollectionDto2.Create runs, so the tokens are never converted.
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            var securityTokenCollectionDto2 = SecurityTokenCollectionDto2.Create(securityTokens);
            var command = new UpdateUserSecurityTokensCommand(securityTokenCollectionDto2);
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }
        #endregion

        // Queued commands. They can be sent without waiting and will be processed by recorder asynchronously
        // Operations not supported by legacy servers throws NotSupportedByLegacyRecorderException
        #region queued commands

        public override void SendUpdateSystemConfigurationCommand(UpdateSystemConfigurationCommand command, ICallContextInfo callContextInfo)
        {
            // Each Send...Command method in this region queues the caller's own command object
            // unchanged. Where a compatibility guard is present, it throws on every call, so those
            // commands never reach the queue.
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

        public override void SendGetPtzReserveSessionCommand(PtzReserveSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendPtzReleaseSessionCommand(PtzReleaseSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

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
        /// This method has no compatibility guard, and neither do SendActivateArchivingCommand or
        /// SendQueryDeviceEvidenceLockSizesCommand. These commands are therefore always queued,
        /// whatever EntryIsCompatible says.
        /// </summary>
        public override void SendServerFileSystemOperationCommand(ServerFileSystemOperationCommand command, ICallContextInfo callContextInfo)
        {
            // ServerFileSystemOperationCommand uses direct call for requests / results. Never translated to recorder
            // Kept here for completeness, as recorder need to handle respons to the request / prepare for the result back
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendActivateArchivingCommand(ActivateArchivingCommand command, ICallContextInfo callContextInfo)
        {
            // ActivateArchivingCommand uses direct call for requests / results. Never translated to recorder
            // Kept here for completeness, as recorder need to handle respons to the request / prepare for the result back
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

        public override void SendQueryDeviceEvidenceLockSizesCommand(QueryDeviceEvidenceLockSizesCommand command, ICallContextInfo callContextInfo)
        {
            // QueryDeviceEvidenceLockSizesCommand uses direct call for requests / results. Never translated to recorder
            // Kept here for completeness, as recorder need to handle respons to the request / prepare for the result back
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendEvidenceLockOnOldRecorderCommand(EvidenceLockOnOldRecorderCommand command, ICallContextInfo callContextInfo)
        {
            // Always throws. For this entry, the evidence-lock path that actually queues is
            // SendEvidenceLockOnOldRecorderCommand2.
            throw new InvalidOperationException("This method should not be used for this recorder version (since 2023R1)");
        }

        /// <summary>
        /// Unguarded; the command is queued as it is.
        /// </summary>
        public override void SendEvidenceLockOnOldRecorderCommand2(EvidenceLockOnOldRecorderCommand2 command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Runs synchronously on the caller's thread. The first caller to win isBusy keeps posting
        /// the request until no further call has arrived. Other callers only set keepRunning and
        /// return at once without waiting for any send.
        /// </summary>
        public override void ProcessPendingTasks()
        {
            // Must only send one request at a time. A request can not be started before an eventually running call has completed

            // set the "always run flag"
            Interlocked.Exchange(ref keepRunning, 1);

            // increase "busy counter" ensure that only one task is active at a time for this recorder comm object
            if (Interlocked.Exchange(ref isBusy, 1) != 0)
            {
                // There are another task already, in the processing method. Don't start a new thread here.
                return;
            }

            // Trace: thread A sets keepRunning=1, takes isBusy, swaps keepRunning to 0 (getting 1)
            // and sends. If thread B calls during that send, B sets keepRunning=1, sees isBusy=1
            // and returns. A's next swap then returns 1, so A sends once more for B. The following
            // swap returns 0 and the loop ends. Ten callers during one send still cause only one
            // extra send.
            try
            {
                // Exchange tests and clears the flag in one atomic step. A separate read and write
                // could lose a call that sets the flag between them.
                while (Interlocked.Exchange(ref keepRunning, 0) == 1)
                {
                    // The send blocks the thread that won isBusy. If it throws, the finally block
                    // still clears isBusy, so later calls are not locked out.
                    _communicator.Send("api/commands/recorder/processpendingtasks");
                }
            }
            finally
            {
                // Decrease the busy counter
                Interlocked.Exchange(ref isBusy, 0);

                // If there is another call in queue. Lets start one more "processing" task.
                // We don't care if there is more calls ones here, since the other "process thread"
                // _should_ take care when the "keepRunning" flag is set
                if (Interlocked.Exchange(ref keepRunning, 0) == 1)
                {
                    // Catches a call that set keepRunning after the loop's last swap but before
                    // isBusy was cleared. That caller saw isBusy=1 and returned, so without this
                    // check its request would wait for the next call. The swap here clears the
                    // flag, but the recursive call sets it to 1 again first, so its loop still
                    // sends.
                    ProcessPendingTasks(); // recursion
                }
            }
        }

        /// <summary>
        /// Responses go through the base class's queue and are sent later by
        /// SendResponseToRecorderAsync. This path has no compatibility guard.
        /// </summary>
        public override void SendResponse(ResponseBase response)
        {
            QueueResponse(response);
        }

        #endregion

        // The following direct invocations are restricted / not possible to send to recording servers prior 22.2
        // Operations not supported by legacy servers throws NotSupportedByLegacyRecorderException
        #region api/commands/recorder

        public override VideoOS.Common.Integration.Communication.ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber)
        {
            // The same always-true guard appears in GetRecorderTasksWithPendingStop and
            // UpdateStatusData. The matching ...Base methods are therefore never reached from this
            // entry.
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            return GetRecorderTasksBase(previousSequenceNumber);
        }

        public override VideoOS.Common.Integration.Communication.ServerTaskDto[] GetRecorderTasksWithPendingStop()
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            return GetRecorderTasksWithPendingStopBase();
        }

        public override void UpdateStatusData(string infoType, string data)
        {
            if (EntryIsCompatible == false)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            UpdateStatusDataBase(infoType, data);
        }
        #endregion

        // Translations from a RecordingServer.BusinessLogic Command to a RecordingServer Command.
        // ICommunicator implementation decides how the command should be sent to the recorder, and reuse is done.
        protected override async Task SendCommandToRecorderAsync(CommandBase command, CommunicationCallContextDto callContextInfo)
        {
            // !EntryIsCompatible is always true here. The translator sends through _communicator
            // itself. A false result is only logged with the recorder, type and token; no
            // exception is raised to the caller.
            var translationResult = await CommandTranslator233WebApi.Translate(_communicator, command, callContextInfo, !EntryIsCompatible);

            if (translationResult == false)
            {
                RecorderCommManager.Logger.LogError("An unsupported command was attempted sent to a recorder. Recorder: {RecorderId}; Type: {Type}; Token: {Token}", RecorderId, command.GetType().Name, command.Token);
            }
        }

        // Translations from a RecordingServer.BusinessLogic Response to a RecordingServer Response.
        // ICommunicator implementation decides how the command should be sent to the recorder, and reuse is done.
        protected override async Task SendResponseToRecorderAsync(ResponseBase response)
        {
            // Follows the same pattern for responses: the translator sends through _communicator,
            // and a false result is only logged with the response type and token. The recorder ID
            // is not included in this log entry.
            var transalationResult = await ResponseTranslator233WebApi.TranslateAsync(response, _communicator);

            if (transalationResult == false)
            {
                RecorderCommManager.Logger.LogError("An unsupported response was attempted sent to the recorder. Type: {Type}; Token: {Token}", response.GetType().Name, response.Token);
            }
        }

        /// <summary>
        /// Polls the recorder's status endpoint synchronously. The entry counts as alive only if
        /// the call succeeds and the returned model reports IsRunning.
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
                // Only WebApiException is turned into false. Any other exception from Receive
                // propagates to the caller.
                return false;
            }
        }

        /// <summary>
        /// The communicator is disposed only when disposing is true. The base class's Dispose is
        /// called in both cases so that it can release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_communicator != null)
                    _communicator.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
