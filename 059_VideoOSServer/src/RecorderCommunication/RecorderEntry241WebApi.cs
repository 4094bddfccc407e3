/*
 * Links this server to one recording server over its HTTP web API. The constructor builds an HTTP
 * communicator that uses a handler built from the server token cache, then wraps it. The command
 * methods wrap their work in a CommandPackage and pass it to QueueCommand, and SendResponse passes
 * responses to QueueResponse. The protected SendCommandToRecorderAsync and
 * SendResponseToRecorderAsync overrides translate a command or response and send it through the
 * same communicator. EntryIsCompatible is fixed at false, so every operation that checks it throws
 * NotSupportedByLegacyRecorderException. ProcessPendingTasks uses two interlocked flags so that
 * overlapping calls share one sending loop.
 */
using System;
using System.Net.Http;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Integration.WebApi;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Used to communicate with Recording Server 24.1
    /// </summary>
    internal sealed class RecorderEntry241WebApi : WebApiRecorderEntryBase
    {
        /// <summary>
        /// Wraps the HttpClientCommunicator built in the constructor. The pending-task trigger,
        /// status checks and command and response translation all go through it, and Dispose
        /// releases it.
        /// </summary>
        private ICommunicator _communicator;
        /// <summary>
        /// Backing store for SubscriptionOnGlobalEvents. This class only stores and returns it and
        /// reads it nowhere else.
        /// </summary>
        private bool _eventSubscriptionState;
        /// <summary>
        /// 1 while a thread runs the send loop in ProcessPendingTasks, 0 otherwise.
        /// Interlocked.Exchange makes sure only one thread sees the 0-to-1 change and enters the
        /// loop.
        /// </summary>
        private int isBusy;
        /// <summary>
        /// Set to 1 by every call to ProcessPendingTasks and cleared by the loop before each send.
        /// A request that arrives during a send therefore causes one more send on the busy thread
        /// instead of a second, parallel loop.
        /// </summary>
        private int keepRunning;

        /// <summary>
        /// Identity and status go to the base first, and the communicator is built afterwards from
        /// base members. The base constructor takes the address after the service type, not in the
        /// order of this constructor's parameters.
        /// </summary>
        public RecorderEntry241WebApi(Guid recorderId,
            Uri recorderAddress, Guid serviceId,
            RecordingServerServiceType serviceType,
            RecorderConnectionStatus connectionStatus,
            RecorderAttachStatus attachStatus,
            RecorderStatuses recorderStatus) : 
                base(recorderId, serviceId, serviceType, recorderAddress,
                    connectionStatus, attachStatus, recorderStatus)
        {
            // Create HttpCommunicator used for sending and fetching messages
            var handler = new ServerAccessTokenHandler(Server.Instance.ServerTokenCache);
            
            // RecorderUri and ServiceConnectionStatus are read from the base, so they must already
            // be set when this runs, which holds because the base constructor completes first. A
            // malformed RecorderUri string makes new Uri throw here.
            var httpCommunicator = new HttpClientCommunicator(
                new Uri(RecorderUri),
                Server.DebugLoggerFactory.CreateLogger("Server"),
                handler,
                ServiceConnectionStatus);

            // All later traffic uses this wrapper rather than httpCommunicator directly.
            _communicator = new HttpClientCommunicatorWrapper(httpCommunicator);
        }

        /// <summary>
        /// Overridable method that should be used by child classes to check if the actual recorder entry object should
        /// communication in new "compatible" mode or in "non-compatible" mode.
        /// Operations that are made can be different depending on the mode 
        /// </summary>
        protected override bool EntryIsCompatible
        {
            // Fixed at false, so each method below that checks EntryIsCompatible throws before it
            // queues anything. Only the unguarded methods reach QueueCommand.
            // SendCommandToRecorderAsync also reads this value.
            get { return false; }
        }

        
        /// <inheritdoc />
        public override bool IsConfigurationCompatible
        {
            // Follows EntryIsCompatible, so it reports false for this entry.
            get { return EntryIsCompatible; }
        }


        /// <inheritdoc />
        public override bool SubscriptionOnGlobalEvents
        {
            get => _eventSubscriptionState;
            // Setting the value only stores it; no subscription request is sent from here.
            set => _eventSubscriptionState = value;
        }

        // Send commands and responses

        /// <inheritdoc />
        public override Guid RecorderAttachAsync(ICallContextInfo callContextInfo)
        {
            // Nothing is sent here. The attach command is queued, and the caller gets back the
            // Guid that QueueCommand returns for the package.
            return QueueCommand(new CommandPackage(
                new RecorderAttachCommand(),
                callContextInfo));
        }

        /// <inheritdoc />
        public override Guid TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            // The new-style TriggerEvent is converted by Boundary.ToOld before it is wrapped,
            // because the command carries the old representation.
            return QueueCommand(new CommandPackage(
                new TriggerCustomEventCommand(VideoOS.Rules.Boundary.ToOld(triggerEvent)),
                callContextInfo));
        }

        /// <inheritdoc />
        public override Guid TriggerEventAsGlobalAsync(Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            // Same conversion as TriggerCustomEventAsync, with the recorder-side source id added
            // to the command.
            return QueueCommand(new CommandPackage(
                new TriggerEventAsGlobalCommand(recorderSourceId, VideoOS.Rules.Boundary.ToOld(triggerEvent)),
                callContextInfo));
        }

        /// <inheritdoc />
        public override Guid HardwareCancelScanAsync(Guid recorderId, Guid scanSessionId, ICallContextInfo callContextInfo)
        {
            // There is no compatibility guard, so cancelling a scan is queued even though direct
            // hardware scan commands sent through SendHardwareScanCommand are rejected.
            var command = new HardwareScanCommand();
            // Sets the command up as a cancellation of one scan session, identified by both the
            // recorder id and the session id.
            command.CancelScanSession(recorderId, scanSessionId);

            return QueueCommand(new CommandPackage(
                command,
                callContextInfo));
        }

        /// <inheritdoc />
        public override Guid UpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            // EntryIsCompatible is false in this class, so this check throws and the configuration
            // update is not queued.
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            return QueueCommand(new CommandPackage(
                new UpdateSystemConfigurationCommand(systemConfiguration),
                callContextInfo));
        }

        /// <inheritdoc />
        public override Guid ReplaceHardwareUpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            // Same guard as UpdateSystemConfigurationAsync; the hardware-replace variant is
            // rejected the same way.
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            return QueueCommand(new CommandPackage(
                new ReplaceHardwareUpdateSystemConfigurationCommand(systemConfiguration),
                callContextInfo));
        }

        /// <inheritdoc />
        public override Guid UpdateSecurityConfigurationAsync(SecurityConfigurationDto securityConfigurationDto, ICallContextInfo callContextInfo)
        {
            // The security configuration update throws through this guard before a command is
            // built.
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            return QueueCommand(new CommandPackage(
                new UpdateSecurityConfigurationCommand(securityConfigurationDto),
                callContextInfo));
        }

        /// <inheritdoc />
        public override Guid ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests, 
            DateTime senderTimeUtc, ICallContextInfo callContextInfo)
        {
            // Array.ConvertAll applies Boundary.ToOld to each request, so the command gets a new
            // array of the same length. A null array makes ConvertAll throw ArgumentNullException
            // before anything is queued.
            var command = new ExecuteRuleActionsCommand(
                recorderId,
                System.Array.ConvertAll(ruleActionRequests, VideoOS.Rules.Boundary.ToOld));

            // The sender timestamp is not a constructor argument, so it is set on the command here
            // before the command is packaged.
            command.SenderUtcTime = senderTimeUtc;
            
            return QueueCommand(new CommandPackage(
                command,
                callContextInfo));
        }

        /// <inheritdoc />
        public override Guid UpdateUserSecurityTokensAsync(SecurityToken[] securityTokens, ICallContextInfo callContextInfo)
        {
            // The guard runs before SecurityTokenCollectionDto2.Create, so no token conversion
            // happens while this entry is not compatible.
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            var securityTokenCollectionDto2 = SecurityTokenCollectionDto2.Create(securityTokens);

            return QueueCommand(new CommandPackage(
                new UpdateUserSecurityTokensCommand(securityTokenCollectionDto2),
                callContextInfo));
        }

        /// <inheritdoc />
        public override void SendUpdateSystemConfigurationCommand(UpdateSystemConfigurationCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            // The void Send* variants queue the given command as it is and discard the Guid from
            // QueueCommand, so callers cannot follow the package by id.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendHardwareSetupInformationCommand(HardwareSetupInformationCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendGetAbsolutePtzPositionCommand(GetAbsolutePtzPositionCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendGetPtzReserveSessionCommand(PtzReserveSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendPtzReleaseSessionCommand(PtzReleaseSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendPtzStopSessionCommand(PtzStopSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendHardwareScanCommand(HardwareScanCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendSynchronizeDevicePresetsCommand(SynchronizeDevicePresetsCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendDatabaseOperationCommand(DatabaseOperationCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendServerFileSystemOperationCommand(ServerFileSystemOperationCommand command, ICallContextInfo callContextInfo)
        {
            // There is no guard, so file system operations are queued whatever EntryIsCompatible
            // returns.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendActivateArchivingCommand(ActivateArchivingCommand command, ICallContextInfo callContextInfo)
        {
            // Archiving activation is also unguarded and is queued directly.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendPrepareMoveHardwareCommand(PrepareMoveHardwareCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendChangeHardwarePasswordCommand(ChangeHardwarePasswordCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }
        
        /// <inheritdoc />
        public override void SendSetHardwareNetworkSettingsCommand(SetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }
        
        /// <inheritdoc />
        public override void SendGetHardwareNetworkSettingsCommand(GetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendGetHardwareUsersCommand(GetHardwareUsersCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendPingDeviceCommand(PingDeviceCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendAddHardwareUserCommand(AddHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendDeleteHardwareUserCommand(DeleteHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendSetupInitialHardwareUserCommand(SetupInitialHardwareUserCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendFirmwareUpgradeCommand(FirmwareUpgradeCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }


        /// <inheritdoc />
        public override void SendFileUploadCommand(FileUploadCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendFilePresentOnRecordingServerCommand(CheckFilePresentOnRecorderCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendCheckExternalRecorderRegistrationCommand(
            CheckExternalRecorderRegistrationCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendQueryDeviceEvidenceLockSizesCommand(QueryDeviceEvidenceLockSizesCommand command,
            ICallContextInfo callContextInfo)
        {
            // Evidence lock size queries are unguarded and are always queued.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc />
        public override void SendEvidenceLockOnOldRecorderCommand(EvidenceLockOnOldRecorderCommand command, ICallContextInfo callContextInfo)
        {
            // Always throws, so nothing is queued. This entry handles evidence locks only through
            // SendEvidenceLockOnOldRecorderCommand2.
            throw new InvalidOperationException("This method should not be used for this recorder version (since 2023R1)");
        }

        /// <inheritdoc />
        public override void SendEvidenceLockOnOldRecorderCommand2(EvidenceLockOnOldRecorderCommand2 command, ICallContextInfo callContextInfo)
        {
            // The second evidence lock variant is queued with no compatibility guard.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }
        
        /// <inheritdoc />
        public override void ProcessPendingTasks()
        {
            // Record the request before trying to become the busy thread. If another thread is
            // already sending, that thread sees this flag and sends again for us.
            Interlocked.Exchange(ref keepRunning, 1);
            // Exchange returns the old value. Only the caller that finds 0 goes on; a caller that
            // finds 1 returns at once, since its request is already recorded in keepRunning.
            if (Interlocked.Exchange(ref isBusy, 1) != 0)
                return;

            try
            {
                // The flag is cleared before Send, not after, so a request arriving during the
                // send is not lost. For example, if thread A is sending and B and C both call in,
                // keepRunning ends at 1 and A makes exactly one more send, not two.
                while (Interlocked.Exchange(ref keepRunning, 0) == 1)
                {
                    // Posts to the pending-tasks endpoint with no cancellation token. An exception
                    // from Send leaves the loop, and the finally block still runs.
                    _communicator.Send("api/commands/recorder/processpendingtasks", default(CancellationToken));
                }
            }
            finally
            {
                // isBusy is released before keepRunning is checked again. A caller that set
                // keepRunning after the last loop check found isBusy still 1 and returned, so only
                // this check can serve its request. The check also runs when Send threw.
                Interlocked.Exchange(ref isBusy, 0);
                if (Interlocked.Exchange(ref keepRunning, 0) == 1)
                {
                    // Just in case there was an event around recording Busy = 0
                    ProcessPendingTasks();
                }
            }
        }

        /// <inheritdoc />
        public override void SendResponse(ResponseBase response)
        {
            // Responses are only queued here. They reach the recorder through
            // SendResponseToRecorderAsync.
            QueueResponse(response);
        }

        /// <inheritdoc />
        public override ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber)
        {
            // This guard throws in this class, so GetRecorderTasksBase is not reached from here.
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            return GetRecorderTasksBase(previousSequenceNumber);
        }

        /// <inheritdoc />
        public override ServerTaskDto[] GetRecorderTasksWithPendingStop()
        {
            // As in GetRecorderTasks, the guard throws before the base query.
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            return GetRecorderTasksWithPendingStopBase();
        }

        /// <inheritdoc />
        public override void UpdateStatusData(string infoType, string data)
        {
            // Status updates are rejected by the guard before UpdateStatusDataBase runs.
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            UpdateStatusDataBase(infoType, data);
        }

        /// <inheritdoc />
        protected override async Task SendCommandToRecorderAsync(CommandBase command, CommunicationCallContextDto callContextInfo)
        {

            // The flag handed to the translator is the negation of EntryIsCompatible, so with
            // EntryIsCompatible false it is true here.
            var compatible = !EntryIsCompatible;

            // Translate does the actual conversion and sending through the communicator and
            // reports with a bool whether it handled the command.
            var result = await CommandTranslator241WebApi.Translate(_communicator, command, callContextInfo, compatible);
            // A false result is only logged, with the recorder id, the command type name and the
            // token; nothing is thrown to the caller.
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
            // The response translator works the same way as the command path and reports with a
            // bool whether it handled the response type.
            var result = await ResponseTranslator241WebApi.TranslateAsync(response, _communicator);

            if (!result)
            {
                // An unhandled response is logged without the recorder id, unlike the command
                // path, and no exception is raised.
                RecorderCommManager.Logger.LogError(
                    "An unsupported response was attempted sent to the recorder. Type: {Type}; Token: {Token}",
                        response.GetType().Name, response.Token);
            }
        }
        
        /// <summary>
        /// Used to check if the recorder is running (using api/recorder/status)
        /// </summary>
        /// <returns>True if the recording server is running</returns>
        public override bool IsConnectionAlive()
        {
            // Reads the status model from the recorder and returns its IsRunning value, so a
            // reachable recorder that reports itself not running gives false.
            try
            {
                return _communicator
                    .Receive<VideoOS.Common.Integration.WebApi.Models.Recorder.RecorderStatusModel>("api/recorder/status")
                    .IsRunning;
            }
            catch (WebApiException)
            {
                // Only WebApiException is turned into false. Any other exception from Receive, or
                // a null model, is not caught here and reaches the caller.
                return false;
            }
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // The communicator is disposed only on an explicit Dispose and not from a finalizer
            // path. The base dispose runs afterwards in both cases.
            if (disposing && _communicator != null) _communicator.Dispose();

            base.Dispose(disposing);
        }
    }
}
