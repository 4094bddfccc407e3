/*
 * Represents one connected recording server that speaks the IRecorderComm123 interface, on top of
 * RemotingRecorderEntryBase. Public Async and Send methods either wrap a command with its caller's
 * context in a CommandPackage and hand it to the base queue, or throw
 * NotSupportedByLegacyRecorderException at once. Queued commands later reach
 * SendCommandToRecorder, which translates them through CommandTranslator123 with the incompatible
 * flag fixed to true and logs any command the translator rejects. Responses follow the same path
 * through QueueResponse and SendResponseToRecorder, and the liveness check and pending-task
 * processing go straight to the proxy.
 */
using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Each instance owns one proxy and is bound to one recorder and service id through the base
    /// constructor.
    /// </summary>
    internal class RecorderEntry123 : RemotingRecorderEntryBase
    {
        /// <summary>
        /// The same object given to the base class, kept here with its interface type so the
        /// translators and pass-through calls can use it without casting.
        /// </summary>
        Common.Integration.Communication.IRecorderComm123 proxyObject;
		/// <summary>
		/// Only stored and returned by the property below; nothing else in this class reads it.
		/// </summary>
		bool _eventSubscriptionState;

        /// <summary>
        /// The proxy is cast to MarshalByRefObject for the base class, so a proxy that isn't one
        /// fails with InvalidCastException before the field is set.
        /// </summary>
        public RecorderEntry123(
            Common.Integration.Communication.IRecorderComm123 proxy,
            Guid recorderId,
            Guid serviceId,
            RecordingServerServiceType serviceType,
            string channelUri,
            RecorderConnectionStatus connectionStatus,
            RecorderAttachStatus attachStatus, 
            RecorderStatuses recorderStatus)
            : base((MarshalByRefObject)proxy, recorderId, serviceId, serviceType, channelUri, connectionStatus, attachStatus, recorderStatus)
        {
			proxyObject = proxy;
        }

        internal override MarshalByRefObject CreateServerCommObject(RecorderCommManager recorderCommManager)
        {
            // Each call builds a new ServerCommObject123 tied to the given manager and this
            // entry's service id.
            return new ServerCommObject123(recorderCommManager, ServiceId);
        }

        public override bool SubscriptionOnGlobalEvents
        {
            get { return _eventSubscriptionState; }
            set { _eventSubscriptionState = value; }
        }

        public override string Version
        {
            // A fixed string, identical for every instance.
            get { return "12.3.0.1"; }
        }

        public override Guid RecorderAttachAsync(ICallContextInfo callContextInfo)
        {
            // Queues an attach request and returns the Guid from QueueCommand; in translation,
            // RecorderAttachCommand checks the incompatible flag, which SendCommandToRecorder sets
            // to true, so it gets logged as unsupported instead of calling the proxy.
            return QueueCommand(new CommandPackage(new RecorderAttachCommand(), callContextInfo));
        }

        public override Guid TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            return QueueCommand(new CommandPackage(new TriggerCustomEventCommand(triggerEvent), callContextInfo));
        }

        public override Guid TriggerEventAsGlobalAsync(Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
        {
            return QueueCommand(new CommandPackage(new TriggerEventAsGlobalCommand(recorderSourceId, triggerEvent), callContextInfo));
        }

        /// <summary>
        /// The command is built empty and then set up by CancelScanSession, so it carries a cancel
        /// request for the given scan session rather than a new scan.
        /// </summary>
        public override Guid HardwareCancelScanAsync(Guid recorderId, Guid scanSessionId, ICallContextInfo callContextInfo)
        {
            var command = new HardwareScanCommand();
            command.CancelScanSession(recorderId, scanSessionId);
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <summary>
        /// Throws straight away, so nothing is queued and callers get the exception synchronously
        /// instead of a Guid.
        /// </summary>
        public override Guid UpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
        {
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

        /// <summary>
        /// The sender time is set after construction because the constructor only takes the
        /// recorder id and requests; ExecuteRuleActionsCommand is forwarded by the translator
        /// whatever the flag says.
        /// </summary>
        public override Guid ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests, DateTime senderTimeUtc, ICallContextInfo callContextInfo)
        {
            var command = new ExecuteRuleActionsCommand(recorderId, ruleActionRequests);
            command.SenderUtcTime = senderTimeUtc;
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override Guid UpdateUserSecurityTokensAsync(SecurityToken[] securityTokens, ICallContextInfo callContextInfo)
        {
            throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
        }

        /// <summary>
        /// Send methods that throw never queue anything, so no error log line is written for them
        /// later.
        /// </summary>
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
            // Queued rather than sent at once; the Guid from QueueCommand is discarded because
            // this method returns void.
            QueueCommand(new CommandPackage(command, callContextInfo));
        }

        public override void SendActivateArchivingCommand(ActivateArchivingCommand command, ICallContextInfo callContextInfo)
        {
            // Also queued, and its translator overload has no compatibility check, so it reaches
            // the proxy.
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

		public override void ProcessPendingTasks()
		{
			// Runs on the proxy directly, not through the command queue.
			proxyObject.ProcessPendingTasks();
		}

		public override void SendResponse(ResponseBase response)
		{
			// Responses go through the base queue; the protected SendResponseToRecorder below is
			// where a response is handed to the translator for this proxy.
			QueueResponse(response);
		}

        /// <summary>
        /// Task queries are refused outright for this recorder type.
        /// </summary>
        public override ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber)
        {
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

        protected override void SendCommandToRecorder(CommandBase command, CommunicationCallContextDto callContextInfo)
        {
            // Fixed to true, so only translator overloads that ignore the flag (bulk events,
            // global events, rule actions, file system operations, archiving, evidence lock
            // restore aside) reach the proxy; the rest are reported unsupported.
            const bool incompatible = true;
            // Translate returns false when the command isn't visitable or the translator reported
            // it unsupported; in both cases the command is dropped after logging.
            if (!CommandTranslator123.Translate(command, proxyObject, callContextInfo, incompatible))
            {
                // The log line names the recorder, the command's runtime type and its token so the
                // dropped command can be traced.
                RecorderCommManager.Logger.LogError("An unsupported command was attempted sent to a recorder. Recorder: {0}; Type: {1}; Token: {2}", RecorderId, command.GetType().Name, command.Token);
			}
		}

		protected override void SendResponseToRecorder(ResponseBase response)
		{
			// An unsupported response is only logged; nothing is sent to the proxy and no
			// exception is raised.
			if (!ResponseTranslator123.Translate(response, proxyObject))
			{
				RecorderCommManager.Logger.LogError("An unsupported response was attempted sent to the recorder. Type: {0}; Token: {1}", response.GetType().Name, response.Token);
			}
		}	

		public override bool IsConnectionAlive()
		{
			// Answered by the proxy, so the result reflects the remote side as the proxy reports
			// it.
			return proxyObject.IsConnectionAlive();
		}
    }
}
