/*
 * Represents one recorder on the server side and talks to it over HTTP through a single
 * communicator that is built in the constructor and released in Dispose. Most public operations
 * wrap their argument in a CommandPackage and hand it to the base class's QueueCommand. The two
 * protected overrides, SendCommandToRecorderAsync and SendResponseToRecorderAsync, are where
 * queued items meet the 202 translators together with that communicator. EntryIsCompatible is
 * fixed at false, so every operation guarded by it throws NotSupportedByLegacyRecorderException,
 * and only the unguarded ones reach the queue. ProcessPendingTasks and IsConnectionAlive call the
 * recorder directly instead of going through the queue.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using static VideoOS.Common.Integration.Data;
using VideoOS.Common.Integration.WebApi;
using VideoOS.Common.Integration.WebApi.Models.Recorder;
using VideoOS.Common.ServerLog;
using VideoOS.Rules.Interfaces;
using Command = VideoOS.Common.Integration.Command;
using Communication = VideoOS.Common.Integration.Communication;
using Security = VideoOS.Common.Integration.Security;

namespace VideoOS.Server.RecorderCommunication
{

    /// <summary>
    /// Server-side communication with recorders using Integration Rest API
    /// </summary>
    internal sealed class RecorderEntry202WebApi : WebApiRecorderEntryBase
    {
        /// <summary>
        /// Communicator for communicating with the recorder over a web API.
        /// </summary>
        private ICommunicator _communicator;

        /// <summary>
        /// A flag that determines if the recorder has subscribed for server events.
        /// </summary>
        private bool _eventSubscriptionState;

        /// <summary>
        /// Nonzero while one thread is inside the send loop of ProcessPendingTasks. It is swapped
        /// with Interlocked, so only the caller that changes it from 0 to 1 runs the loop.
        /// </summary>
        private int isBusy;
        /// <summary>
        /// Set to 1 by each ProcessPendingTasks call to record that a processing request is
        /// outstanding. The loop clears it before each send, so several calls made during one send
        /// collapse into a single further send.
        /// </summary>
        private int keepRunning;

        /// <summary>
        /// Builds the one communicator that all later commands, responses, status checks and
        /// pending-task requests share. The base constructor runs first, so base members such as
        /// RecorderUri and ServiceConnectionStatus are read only after it has finished.
        /// </summary>
        public RecorderEntry202WebApi(
            Guid recorderId, Uri recorderAddress,
            Guid serviceId, RecordingServerServiceType serviceType,
            Command.RecorderConnectionStatus connectionStatus,
            Command.RecorderAttachStatus attachStatus,
            Command.RecorderStatuses recorderStatus)
            : base(
                recorderId,
                serviceId,
                serviceType,
                recorderAddress,
                connectionStatus,
                attachStatus,
                recorderStatus)
        {
            // Access tokens for the recorder calls come from the token cache held by
            // Server.Instance, not from a cache kept by this entry.
            var tokenHandler = new ServerAccessTokenHandler(Server.Instance.ServerTokenCache);

            // RecorderUri is turned into a Uri here, so a value that does not parse as an absolute
            // URI makes the constructor throw and no entry is created.
            var httpCommunicator = new HttpClientCommunicator(new Uri(RecorderUri), Server.DebugLoggerFactory.CreateLogger("Server"), tokenHandler,
                ServiceConnectionStatus);

            // Stored as ICommunicator; every other member goes through this wrapper, and Dispose
            // releases it.
            _communicator = new HttpClientCommunicatorWrapper(httpCommunicator);
        }

        /// <summary>
        /// Fixed at false, so every check of !EntryIsCompatible below passes and that method
        /// throws, and SendCommandToRecorderAsync always translates in legacy mode.
        /// </summary>
        protected override bool EntryIsCompatible => false;

        /// <summary>
        /// Reports the same fixed false as EntryIsCompatible, so callers always see this entry's
        /// configuration as not compatible.
        /// </summary>
        public override bool IsConfigurationCompatible
        {
            get
            {
                return EntryIsCompatible;
            }
        }

        /// <summary>
        /// Plain get and set on a backing field with no locking and no side effects; setting it
        /// sends nothing to the recorder.
        /// </summary>
        public override bool SubscriptionOnGlobalEvents
        {
            get
            {
                return _eventSubscriptionState;
            }
            set
            {
                _eventSubscriptionState = value;
            }
        }

        /// <summary>
        /// Queues an attach command with no compatibility check and returns the Guid that
        /// QueueCommand gives for the package.
        /// </summary>
        public override Guid RecorderAttachAsync(ICallContextInfo callContextInfo)
        {
            return QueueCommand(new Command.CommandPackage(new Command.RecorderAttachCommand(), callContextInfo));
        }

        /// <summary>
        /// The trigger event is converted by Boundary.ToOld before packaging, so the queued command
        /// carries the converted event rather than the caller's TriggerEvent.
        /// </summary>
        public override Guid TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            return QueueCommand(new Command.CommandPackage(new Command.TriggerCustomEventCommand(VideoOS.Rules.Boundary.ToOld(triggerEvent)), callContextInfo));
        }


        /// <summary>
        /// Same conversion as TriggerCustomEventAsync, with the recorder source id stored in the
        /// command beside the converted event.
        /// </summary>
        public override Guid TriggerEventAsGlobalAsync(Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            return QueueCommand(
                new Command.CommandPackage(
                new Command.TriggerEventAsGlobalCommand(recorderSourceId, VideoOS.Rules.Boundary.ToOld(triggerEvent)), callContextInfo));
        }

        /// <summary>
        /// Has no compatibility check, so unlike SendHardwareScanCommand this cancel path still
        /// queues on this entry.
        /// </summary>
        public override Guid HardwareCancelScanAsync(Guid recorderId, Guid scanSessionId, ICallContextInfo callContextInfo)
        {
            var hardwareScanCommand = new Command.HardwareScanCommand();
            // The command is created empty and then set up as a cancel for the given recorder and
            // scan session before it is packaged.
            hardwareScanCommand.CancelScanSession(recorderId, scanSessionId);

            return QueueCommand(new Command.CommandPackage(hardwareScanCommand, callContextInfo));
        }

        /// <summary>
        /// Throws before anything is queued; with EntryIsCompatible fixed at false this method
        /// never returns a Guid.
        /// </summary>
        public override Guid UpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            return QueueCommand(
                new Command.CommandPackage(
                    new Command.UpdateSystemConfigurationCommand(systemConfiguration),
                    callContextInfo));
        }

        /// <summary>
        /// Same guard as UpdateSystemConfigurationAsync, so on this entry it always throws and the
        /// configuration is never queued.
        /// </summary>
        public override Guid ReplaceHardwareUpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            return QueueCommand(
                new Command.CommandPackage(
                    new Command.ReplaceHardwareUpdateSystemConfigurationCommand(systemConfiguration),
                    callContextInfo));
        }

        /// <summary>
        /// Same guard again; the security configuration DTO is never packaged on this entry.
        /// </summary>
        public override Guid UpdateSecurityConfigurationAsync(SecurityConfigurationDto securityConfigurationDto, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            return QueueCommand(
                new Command.CommandPackage(
                    new Command.UpdateSecurityConfigurationCommand(securityConfigurationDto),
                    callContextInfo));
        }

        /// <summary>
        /// Not guarded, so rule actions are queued even though configuration updates are refused.
        /// </summary>
        public override Guid ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests, DateTime senderTimeUtc, ICallContextInfo callContextInfo)
        {
            // Array.ConvertAll maps each request through Boundary.ToOld into a new array of the
            // same length; an empty array stays empty and is still queued, while a null array
            // throws ArgumentNullException before anything is queued.
            var command = new Command.ExecuteRuleActionsCommand(recorderId, Array.ConvertAll(ruleActionRequests, VideoOS.Rules.Boundary.ToOld));
            // The sender's UTC time is set after construction because the constructor does not
            // take it, and it must be set before the command is packaged.
            command.SenderUtcTime = senderTimeUtc;
            return QueueCommand(new Command.CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// The guard comes before the DTO conversion, so on this entry the token array is never
        /// converted or queued.
        /// </summary>
        public override Guid UpdateUserSecurityTokensAsync(VideoOS.Common.Integration.Security.SecurityToken[] securityTokens, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
            {
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
            }

            var securityTokensDto = VideoOS.Common.Integration.Communication.SecurityTokenCollectionDto2.Create(securityTokens);

            return QueueCommand(new Command.CommandPackage(new Command.UpdateUserSecurityTokensCommand(securityTokensDto), callContextInfo));
        }

        /// <summary>
        /// The Send*Command methods return nothing, so the Guid from QueueCommand is dropped; the
        /// guarded ones among them throw before queuing.
        /// </summary>
        public override void SendUpdateSystemConfigurationCommand(Command.UpdateSystemConfigurationCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new Command.CommandPackage(command, callContextInfo));
        }

        public override void SendHardwareSetupInformationCommand(Command.HardwareSetupInformationCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new Command.CommandPackage(command, callContextInfo));
        }

        public override void SendGetAbsolutePtzPositionCommand(Command.GetAbsolutePtzPositionCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new Command.CommandPackage(command, callContextInfo));
        }

        public override void SendGetPtzReserveSessionCommand(Command.PtzReserveSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new Command.CommandPackage(command, callContextInfo));
        }

        public override void SendPtzReleaseSessionCommand(Command.PtzReleaseSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new Command.CommandPackage(command, callContextInfo));
        }

        public override void SendPtzStopSessionCommand(Command.PtzStopSessionCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new Command.CommandPackage(command, callContextInfo));
        }

        public override void SendHardwareScanCommand(Command.HardwareScanCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new Command.CommandPackage(command, callContextInfo));
        }

        public override void SendSynchronizeDevicePresetsCommand(Command.SynchronizeDevicePresetsCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new Command.CommandPackage(command, callContextInfo));
        }

        public override void SendDatabaseOperationCommand(Command.DatabaseOperationCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new Command.CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// One of the few Send*Command methods without a guard; file system operations, archiving
        /// activation, evidence lock size queries and old-recorder evidence locks are all queued on
        /// this entry.
        /// </summary>
        public override void SendServerFileSystemOperationCommand(Command.ServerFileSystemOperationCommand command,
            ICallContextInfo callContextInfo)
        {
            QueueCommand(new Command.CommandPackage(command, callContextInfo));
        }

        public override void SendActivateArchivingCommand(Command.ActivateArchivingCommand command,
            ICallContextInfo callContextInfo)
        {
            QueueCommand(new Command.CommandPackage(command, callContextInfo));
        }

        public override void SendPrepareMoveHardwareCommand(Command.PrepareMoveHardwareCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new Command.CommandPackage(command, callContextInfo));
        }

        public override void SendChangeHardwarePasswordCommand(Command.ChangeHardwarePasswordCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new Command.CommandPackage(command, callContextInfo));
        }

        public override void SendSetHardwareNetworkSettingsCommand(
            Command.SetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new Command.CommandPackage(command, callContextInfo));
        }

        public override void SendGetHardwareNetworkSettingsCommand(Command.GetHardwareNetworkSettingsCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new Command.CommandPackage(command, callContextInfo));
        }

        public override void SendGetHardwareUsersCommand(Command.GetHardwareUsersCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new Command.CommandPackage(command, callContextInfo));
        }

        public override void SendPingDeviceCommand(Command.PingDeviceCommand command, ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new Command.CommandPackage(command, callContextInfo));
        }

        public override void SendAddHardwareUserCommand(Command.AddHardwareUserCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new Command.CommandPackage(command, callContextInfo));
        }

        public override void SendDeleteHardwareUserCommand(Command.DeleteHardwareUserCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new Command.CommandPackage(command, callContextInfo));
        }

        public override void SendSetupInitialHardwareUserCommand(Command.SetupInitialHardwareUserCommand command,
            ICallContextInfo callContextInfo)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            QueueCommand(new Command.CommandPackage(command, callContextInfo));
        }

        public override void SendQueryDeviceEvidenceLockSizesCommand(Command.QueryDeviceEvidenceLockSizesCommand command,
            ICallContextInfo callContextInfo)
        {
            QueueCommand(new Command.CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// The first old-recorder evidence lock variant is queued, while the second variant below
        /// is refused.
        /// </summary>
        public override void SendEvidenceLockOnOldRecorderCommand(Command.EvidenceLockOnOldRecorderCommand command,
            ICallContextInfo callContextInfo)
        {
            QueueCommand(new Command.CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Refused without consulting EntryIsCompatible; the command is never packaged or queued.
        /// </summary>
        public override void SendEvidenceLockOnOldRecorderCommand2(Command.EvidenceLockOnOldRecorderCommand2 command,
            ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Process pending tasks from the queue.
        /// </summary>
        public override void ProcessPendingTasks()
        {
            // The request is recorded before the busy check, so a thread already in the loop sees
            // it even when this call returns early below.
            Interlocked.Exchange(ref keepRunning, 1);

            // Only the caller that changes isBusy from 0 to 1 runs the loop; any other caller
            // returns at once and relies on the running loop to notice keepRunning.
            if (Interlocked.Exchange(ref isBusy, 1) != 0)
                return;

            try
            {
                // Clearing the flag and reading its old value in one step means requests made
                // during a send trigger exactly one more send: three calls arriving during the
                // first send give two sends in all, not four.
                while (Interlocked.Exchange(ref keepRunning, 0) == 1)
                {
                    // Each pass asks the recorder to process its pending tasks, and the loop does
                    // not test the flag again until this call returns or throws.
                    _communicator.Send("api/commands/recorder/processpendingtasks");
                }
            }
            finally
            {
                // Cleared in finally so an exception from Send does not leave isBusy at 1, which
                // would make every later call return without sending.
                Interlocked.Exchange(ref isBusy, 0);
                // Catches a request made after the while test read 0 but before isBusy was reset:
                // that caller saw isBusy as 1 and returned, so this thread starts another round by
                // calling itself, which sets keepRunning back to 1.
                if (Interlocked.Exchange(ref keepRunning, 0) == 1)
                    ProcessPendingTasks();
            }
        }

        /// <summary>
        /// Responses go into the base queue like commands, with no compatibility check.
        /// </summary>
        public override void SendResponse(Command.ResponseBase response)
        {
            QueueResponse(response);
        }

        /// <summary>
        /// Guarded, so on this entry the base lookup by sequence number is never reached.
        /// </summary>
        public override ServerTaskDto[] GetRecorderTasks(Int64 previousSequenceNumber)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            return GetRecorderTasksBase(previousSequenceNumber);
        }

        /// <summary>
        /// Guarded the same way; the base list of tasks with a pending stop is never returned here.
        /// </summary>
        public override ServerTaskDto[] GetRecorderTasksWithPendingStop()
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            return GetRecorderTasksWithPendingStopBase();
        }
        
        /// <summary>
        /// Guarded, so status data from the recorder is never passed to UpdateStatusDataBase on
        /// this entry.
        /// </summary>
        public override void UpdateStatusData(String infoType, String data)
        {
            if (!EntryIsCompatible)
                throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");

            UpdateStatusDataBase(infoType, data);
        }

        /// <summary>
        /// Hands a command and its call context to the 202 command translator together with the
        /// shared communicator. A false result is only logged as unsupported; nothing is thrown or
        /// retried here.
        /// </summary>
        protected override async Task SendCommandToRecorderAsync(Command.CommandBase command, CommunicationCallContextDto callContextInfo)
        {
            // Always true in this class because EntryIsCompatible is fixed at false.
            bool legacyMode = !EntryIsCompatible;
            bool translated = await CommandTranslator202WebApi.Translate(_communicator, command, callContextInfo, legacyMode);

            if (!translated)
            {
                // The log entry names the recorder, the command type and its token so a rejected
                // command can be matched to the caller that queued it.
                RecorderCommManager.Logger.LogError(
                    "An unsupported command was attempted sent to a recorder. Recorder: {RecorderId}; Type: {Type}; Token: {Token}",
                     RecorderId, command.GetType().Name, command.Token);
            }
        }

        /// <summary>
        /// Same pattern for responses, but no legacy flag is passed, and the log entry names only
        /// the response type and token, not the recorder.
        /// </summary>
        protected override async Task SendResponseToRecorderAsync(Command.ResponseBase response)
        {
            bool translated = await ResponseTranslator202WebApi.TranslateAsync(response, _communicator);

            if (!translated)
            {
                RecorderCommManager.Logger.LogError(
                    "An unsupported response was attempted sent to the recorder. Type: {Type}; Token: {Token}",
                    response.GetType().Name, response.Token);
            }
        }

        /// <summary>
        /// Tests if the connection to Recording Server is alive.
        /// </summary>
        /// <returns>True - the recorder is connected and responds. False - the recorder is not connected or not responding.</returns>
        public override bool IsConnectionAlive()
        {
            try
            {
                // A recorder that answers but reports IsRunning as false also counts as not alive.
                RecorderStatusModel status = _communicator.Receive<RecorderStatusModel>("api/recorder/status");
                return status.IsRunning;

            }
            catch (WebApiException)
            {
                // Only WebApiException is turned into false; any other exception from Receive
                // leaves this method.
                return false;
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The communicator is a managed resource, so it is released only when disposing is
            // true.
            if (disposing)
            {
                _communicator?.Dispose();
            }

            // Base cleanup runs after the communicator is released, whether or not disposing is
            // true.
            base.Dispose(disposing);
        }
    }
}
