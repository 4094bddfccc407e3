/*
 * Connects the server to one recorder through its HTTP Web API, using a base URI built from the
 * recorder address on port 9001 and one communicator that the class owns. The Async methods each
 * build a command from their arguments, wrap it with the caller's context in a CommandPackage and
 * return the Guid that the base class's QueueCommand gives back. The Send methods do the same with
 * commands that are already built, and drop that Guid. The protected overrides pass a command or a
 * response, together with the shared communicator, to a translator, and log an error when the
 * translator reports it unsupported. IsConnectionAlive reads the recorder's status endpoint, and
 * Dispose releases the communicator.
 */
using System;
using System.Globalization;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;

using VideoOS.Diagnostics.Logging;

using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Rule;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Server.RecorderCommunication
{
    #region RecorderEntry123WebApi class

    internal class RecorderEntry123WebApi : WebApiRecorderEntryBase
    {
        /// <summary>
        /// Created once in the constructor and shared by ProcessPendingTasks, IsConnectionAlive and
        /// both translators. Dispose sets it to null.
        /// </summary>
        private VideoOS.Common.Integration.ICommunicator _communicator;
        /// <summary>
        /// Backing value for SubscriptionOnGlobalEvents, which only stores and returns it. It
        /// starts as false.
        /// </summary>
        private bool _eventSubscriptionState;


        public RecorderEntry123WebApi(Guid recorderId, string recorderAddress, Guid serviceId, RecordingServerServiceType serviceType, RecorderConnectionStatus connectionStatus, RecorderAttachStatus attachStatus, RecorderStatuses recorderStatus) : base(recorderId, serviceId, serviceType, string.Format(CultureInfo.InvariantCulture, "http://{0}:9001", recorderAddress), connectionStatus, attachStatus, recorderStatus)
        {
            // RecorderUri is read here after the base constructor has already stored it, so the
            // communicator targets the same host and port that the base class reports.
            _communicator = new VideoOS.Common.Integration.WebApi.HttpClientCommunicator(new Uri(RecorderUri), LogManager.GetLogger("Server"));
        }

        public override bool IsConfigurationCompatible
        {
            get
            {
                // The result does not depend on any configuration: this entry type reports every
                // configuration as compatible.
                return true;
            }
        }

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
        /// None of the Async methods touch the communicator directly. Each returns whatever Guid
        /// QueueCommand assigns to its package, so callers can match that value to later results.
        /// </summary>
        public override Guid RecorderAttachAsync(ICallContextInfo callContextInfo)
        {
            RecorderAttachCommand command = new RecorderAttachCommand();
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override Guid TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            TriggerCustomEventCommand command = new TriggerCustomEventCommand(triggerEvent);
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override Guid TriggerEventAsGlobalAsync(Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            TriggerEventAsGlobalCommand command = new TriggerEventAsGlobalCommand(recorderSourceId, triggerEvent);
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }
        /// <summary>
        /// The cancel request is a plain HardwareScanCommand switched into cancel mode by
        /// CancelScanSession before it is queued. The recorderId argument goes to the command, not
        /// the entry's own RecorderId.
        /// </summary>
        public override Guid HardwareCancelScanAsync(Guid recorderId, Guid scanSessionId, ICallContextInfo callContextInfo)
        {
            HardwareScanCommand command = new HardwareScanCommand();
            command.CancelScanSession(recorderId, scanSessionId);
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override Guid UpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            UpdateSystemConfigurationCommand command = new UpdateSystemConfigurationCommand(systemConfiguration);
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override Guid ReplaceHardwareUpdateSystemConfigurationAsync(VideoOS.Common.Integration.Communication.SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
            ReplaceHardwareUpdateSystemConfigurationCommand command = new ReplaceHardwareUpdateSystemConfigurationCommand(systemConfiguration);
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override Guid UpdateSecurityConfigurationAsync(SecurityConfigurationDto securityConfigurationDto, ICallContextInfo callContextInfo)
        {
            UpdateSecurityConfigurationCommand command = new UpdateSecurityConfigurationCommand(securityConfigurationDto);
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override Guid ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests, DateTime senderTimeUtc, ICallContextInfo callContextInfo)
        {
            ExecuteRuleActionsCommand command = new ExecuteRuleActionsCommand(recorderId, ruleActionRequests);
            // The sender's timestamp is stored on the command before packaging, so it travels with
            // the queued command.
            command.SenderUtcTime = senderTimeUtc;
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override Guid UpdateUserSecurityTokensAsync(SecurityToken[] securityTokens, ICallContextInfo callContextInfo)
        {
            // The raw tokens are first converted into the collection DTO that
            // UpdateUserSecurityTokensCommand takes.
            SecurityTokenCollectionDto2 securityTokenCollectionDto = SecurityTokenCollectionDto2.Create(securityTokens);
            UpdateUserSecurityTokensCommand command = new UpdateUserSecurityTokensCommand(securityTokenCollectionDto);
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// These Send overloads queue commands that the caller has already built, and they discard
        /// the Guid that QueueCommand returns.
        /// </summary>
        public override void SendUpdateSystemConfigurationCommand(UpdateSystemConfigurationCommand command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendHardwareSetupInformationCommand(HardwareSetupInformationCommand command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendGetAbsolutePtzPositionCommand(GetAbsolutePtzPositionCommand command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendGetPtzReserveSessionCommand(PtzReserveSessionCommand command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendPtzReleaseSessionCommand(PtzReleaseSessionCommand command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendPtzStopSessionCommand(PtzStopSessionCommand command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendHardwareScanCommand(HardwareScanCommand command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendAutoDiscoveryCommand(AutomaticDiscoveryCommand command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendSynchronizeDevicePresetsCommand(SynchronizeDevicePresetsCommand command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendDatabaseOperationCommand(DatabaseOperationCommand command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }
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
            QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendEvidenceLockCommand(EvidenceLockCommand command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }
        public override void SendRestoreEvidenceLockCommand(RestoreEvidenceLockCommand command, ICallContextInfo callContextInfo)
        {
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void ProcessPendingTasks()
        {
            // The call blocks on Wait. A failed HTTP request therefore reaches the caller as an
            // AggregateException instead of being swallowed here.
            _communicator.Send<string>("api/commands/recorder/processpendingtasks").Wait();
        }

        public override void SendResponse(ResponseBase response)
        {
            // The response is queued, not sent. SendResponseToRecorder is the method that pushes a
            // response over HTTP.
            QueueResponse(response);
        }
        public override ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber)
        {
            // This and the next two overrides forward unchanged to the base class helpers.
            return GetRecorderTasksBase(previousSequenceNumber);
        }
        public override ServerTaskDto[] GetRecorderTasksWithPendingStop()
        {
            return GetRecorderTasksWithPendingStopBase();
        }
        public override void UpdateStatusData(string infoType, string data)
        {
            UpdateStatusDataBase(infoType, data);
        }

        protected override void SendCommandToRecorder(CommandBase command, CommunicationCallContextDto callContextInfo)
        {
            bool translationFailed = false;
            // The translator chooses the HTTP call for the command type. A false result means that
            // no mapping exists for the type, and this is only logged; nothing is thrown to the
            // caller.
            if (!CommandTranslator123WebApi.Translate(_communicator, command, callContextInfo, translationFailed))
            {
                // The log entry carries the recorder id, the command type name and the token, so
                // the unsupported command can be traced back to the request that caused it.
                RecorderCommManager.Logger.LogError("An unsupported command was attempted sent to a recorder. Recorder: {0}; Type: {1}; Token: {2}", RecorderId, command.GetType().Name, command.Token);
            }
        }

        protected override void SendResponseToRecorder(ResponseBase response)
        {
            // Same pattern for responses. The translator returns false both for response types it
            // cannot visit and for responses outside CommonResponseBase.
            if (!ResponseTranslator123WebApi.Translate(response, _communicator))
            {
                RecorderCommManager.Logger.LogError("An unsupported response was attempted sent to the recorder. Type: {0}; Token: {1}", response.GetType().Name, response.Token);
            }
        }

        public override bool IsConnectionAlive()
        {
            try
            {
                // Result blocks until the status call completes. If the task faults, the error
                // arrives wrapped in an AggregateException.
                VideoOS.Common.Integration.WebApi.Models.Recorder.RecorderStatusModel status = _communicator.Receive<string, VideoOS.Common.Integration.WebApi.Models.Recorder.RecorderStatusModel>("api/recorder/status").Result;
                // A recorder that answers but reports IsRunning as false also counts as not alive.
                return status.IsRunning;
            }
            catch (AggregateException ex)
            {
                // Only a WebApiException from the communicator is treated as a dead connection.
                if (ex.InnerException is VideoOS.Common.Integration.WebApi.WebApiException)
                {
                    return false;
                }

                // Any other failure is rethrown with its original stack trace, so unexpected
                // errors are not reported as a simple false.
                throw;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The null check makes a second Dispose call skip the communicator. The cast relies on
            // the communicator implementing IDisposable, which HttpClientCommunicator must do for
            // the cast to succeed.
            if (disposing && _communicator != null)
            {
                ((IDisposable)_communicator).Dispose();
                _communicator = null;
            }
            // base.Dispose runs on every call, whether or not disposing is true.
            base.Dispose(disposing);
        }
    }
    #endregion

}
