using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Communication.Internal;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Translates commands to a corresponding Server DTO invocation
    /// </summary>
    public class CommandTranslator : CommonCommandVisitorBase
    {
        /// <summary>
        /// Every visit forwards to this object. The static Translate rejects null for it, but the
        /// public constructor does not check it.
        /// </summary>
        private readonly IServerComm131 _serverObject;
        /// <summary>
        /// When false, commands whose target may not accept them are skipped; some skips are
        /// logged, others are silent.
        /// </summary>
        private readonly bool _configurationCompatible;
        private readonly ILog _logger;
        private readonly ICallContextInfo _callContextInfo;

        /// <summary>
        /// Storage Server command translator.
        /// </summary>
        /// <param name="serverObject">The server communication object.</param>
        /// <param name="configurationCompatible">Set to true if new configuration is compatible with old one.</param>
        /// <param name="logger">Logger.</param>
        /// <param name="callContextInfo">The call context info.</param>
        /// <param name="onCommandNotSupported"><see cref="CommonCommandVisitorBase.CommonCommandVisitorBase"/></param>
        public CommandTranslator(IServerComm131 serverObject, bool configurationCompatible, ILog logger, ICallContextInfo callContextInfo, Action<IVisitableCommand> onCommandNotSupported)
            : base(onCommandNotSupported)
        {
            _serverObject = serverObject;
            _configurationCompatible = configurationCompatible;
            _logger = logger;
            _callContextInfo = callContextInfo;
        }

        /// <summary>
        /// Static <see cref="CommandTranslator"/> helper method.
        /// </summary>
        /// <param name="command">The command to visit/translate.</param>
        /// <param name="serverObject">The server communication object.</param>
        /// <param name="configurationCompatible">Set to true if new configuration is compatible with old one.</param>
        /// <param name="logger">Logger.</param>
        /// <param name="callContextInfo">Context information about the callback <see cref="ICallContextInfo"/></param>
        /// <returns><value>True</value> if command is successfully translated.</returns>
        public static bool Translate(IVisitableCommand command, IServerComm131 serverObject, bool configurationCompatible, ILog logger, ICallContextInfo callContextInfo)
        {
            // callContextInfo is not null-checked, because only ActivateArchiving uses it.
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (serverObject == null)
            {
                throw new ArgumentNullException("serverObject");
            }

            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            // Set by the fallback callback, which the base class calls for command types with no
            // Visit override here.
            bool translationFailed = false;

            // Accept dispatches to the matching Visit overload; exceptions thrown by the server
            // call propagate to the caller and do not count as a translation failure.
            command.Accept(new CommandTranslator(serverObject, configurationCompatible, logger, callContextInfo, x => translationFailed = true));

            // True also covers commands that were deliberately skipped because the configuration
            // is not compatible.
            return !translationFailed;
        }

        /// <summary>
        /// Visits a EventSubscriptionStateChanged command and performs translation to Server invocation.
        /// </summary>
        /// <param name="command">The command to translate.</param>
        public override void Visit(EventSubscriptionStateChangedCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            _serverObject.EventSubscriptionStateChanged(command.ServiceId, command.EventSubscriptionState);
        }

        /// <summary>
        /// Visits a SendMultiNotification command and performs translation to Server invocation.
        /// </summary>
        /// <param name="command">The command to translate.</param>
        public override void Visit(SendMultiNotificationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            _serverObject.SendMultiNotification(command.Token, command.IDNotificationProfile, command.RuleId,
                                                    command.EventTypeId, command.TriggerId, command.RecorderId,
                                                    command.SourceIds, command.SourceGroupIds, command.Time);
        }

        /// <summary>
        /// Visits a SetMatrixView command and performs translation to Server invocation.
        /// </summary>
        /// <param name="command">The command to translate.</param>
        public override void Visit(SetMatrixViewCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            _serverObject.SetMatrixView(command.Token, command.MatrixId, command.DeviceIds);
        }

        /// <summary>
        /// Visits a VideoWall command and performs translation to Server invocation.
        /// </summary>
        /// <param name="command">The command to translate.</param>
        public override void Visit(VideoWallCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            _serverObject.VideoWallOperation(command.Token, command.OperationType.ToVideoWallOperationDto(),
                                                command.VideoWallId, command.MonitorId, command.PresetId, command.ViewId,
                                                command.LayoutId, command.ViewPosition, command.DeviceIds,
                                                command.DeviceGroupIds, command.MonitorText);
        }

        /// <summary>
        /// Visits a ReportMediaStatus command and performs translation to Server invocation.
        /// </summary>
        /// <param name="command">The command to translate.</param>
        public override void Visit(ReportMediaStatusCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            _serverObject.ReportMediaStatus(command.Token, command.MediaStatus);
        }

        /// <summary>
        /// Visits a ReportMediaCommittedToDatabase command and performs translation to Server invocation.
        /// </summary>
        /// <param name="command">The command to translate.</param>
        public override void Visit(ReportMediaCommittedToDatabaseCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Skipped and logged, and still counted as translated.
            if (!_configurationCompatible)
            {
                _logger.LogInfo("Skip sending command for compatibility reasons. Type: {0}; Token: {1}", command.GetType().Name, command.Token);
                return;
            }
            
            _serverObject.ReportMediaCommittedToDatabase(command.Token, command.DeviceId, command.StartTime, command.EndTime);
        }

        /// <summary>
        /// Visits a ReportManualRecordingState command and performs translation to Server invocation.
        /// </summary>
        /// <param name="command">The command to translate.</param>
        public override void Visit(ReportManualRecordingStateCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            _serverObject.ReportManualRecordingState(command.Token, command.DeviceId, command.IsManualRecording);
        }

        /// <summary>
        /// Visits a AddBookmark command and performs translation to Server invocation.
        /// </summary>
        /// <param name="command">The command to translate.</param>
        public override void Visit(AddBookmarkCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            _serverObject.AddBookmark(command.Token, command.DeviceIds, command.Header, command.Description, command.TimeTrigged, command.TimeBefore, command.TimeAfter);
        }

        /// <summary>
        /// Visits a UpdateRecorderStatus command and performs translation to Server invocation.
        /// </summary>
        /// <param name="command">The command to translate.</param>
        public override void Visit(UpdateRecorderStatusCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            _serverObject.UpdateRecorderStatus(command.Token, command.ServiceId, command.Status.ToRecorderStatusesDto());
        }

        /// <summary>
        /// Visits a UpdateHardwareReadOnlySettings command and performs translation to Server invocation.
        /// </summary>
        /// <param name="command">The command to translate.</param>
        public override void Visit(UpdateHardwareReadOnlySettingsCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Skipped and logged when the configuration is not compatible.
            if (!_configurationCompatible)
            {
                _logger.LogInfo("Skip sending command for compatibility reasons. Type: {0}; Token: {1}", command.GetType().Name, command.Token);
                return;
            }

            _serverObject.UpdateHardwareReadOnlySettings(command.Token, command.HardwareId, command.UpdatedSettingsXml);
        }

        /// <summary>
        /// Visits a ExecuteRuleActions command and performs translation to Server invocation.
        /// </summary>
        /// <param name="command">The command to translate.</param>
        public override void Visit(ExecuteRuleActionsCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Each request is converted one by one into an array of the same length; a null
            // request array throws here.
            var ruleActionExecutionRequestDtos = new RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];
            for (int i = 0; i < command.RuleActionExecutionRequests.Length; i++)
            {
                ruleActionExecutionRequestDtos[i] = RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[i]);
            }
            
            _serverObject.ExecuteRuleActions(command.Token, command.SourceId, ruleActionExecutionRequestDtos, command.SenderUtcTime);
        }

        /// <summary>
        /// Visits a UpdateHardwareDriver command and performs translation to Server invocation.
        /// </summary>
        /// <param name="command">The command to translate.</param>
        public override void Visit(UpdateHardwareDriverCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Skipped and logged when the configuration is not compatible.
            if (!_configurationCompatible)
            {
                _logger.LogInfo("Skip sending command for compatibility reasons. Type: {0}; Token: {1}", command.GetType().Name, command.Token);
                return;
            }

            _serverObject.UpdateHardwareDriver(command.Token, command.SystemConfigurationDto);
        }

        /// <summary>
        /// Visits a TriggerEventAsGlobalCommand command and performs translation to Server invocation.
        /// </summary>
        /// <param name="command">The command to translate.</param>
        public override void Visit(TriggerEventAsGlobalCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            _serverObject.TriggerEventAsGlobal(command.Token, command.SourceId, TriggerEventDto.Create(command.TriggerEvent));
        }

        /// <summary>
        /// Visits a ActivateUserDefinedEventOnRemoteSite command and performs translation to Server invocation.
        /// </summary>
        /// <param name="command">The command to translate.</param>
        public override void Visit(ActivateUserDefinedEventOnRemoteSiteCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            _serverObject.ActivateUserDefinedEventOnRemoteSite(command.Token, command.SiteId, command.UserDefinedEventNameOrId);
        }

        /// <summary>
        /// Visits a ActivateArchiving command and performs translation to Server invocation.
        /// </summary>
        /// <param name="command">The command to translate.</param>
        public override void Visit(ActivateArchivingCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Passes the call context stored at construction rather than any value carried by the
            // command.
            _serverObject.ActivateArchiving(command.Token, _callContextInfo, command.ArchiveStorageId);
        }
        
        /// <summary>
        /// Visits a EdgeJobUpdatedCommand command and performs translation to Server invocation.
        /// </summary>
        /// <param name="command">The command to translate.</param>
        public override void Visit(EdgeJobUpdatedCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Skipped and logged when the configuration is not compatible.
            if (!_configurationCompatible)
            {
                _logger.LogInfo("Skip sending command for compatibility reasons. Type: {0}; Token: {1}", command.GetType().Name, command.Token);
                return;
            }

            _serverObject.EdgeJobUpdated(command.Token, command.DeviceId, command.StartTime, command.EndTime);
        }
        
        /// <summary>
        /// Visits a UpdateRecorderTaskProgress command and performs translation to Server invocation.
        /// </summary>
        /// <param name="command">The command to translate.</param>
        public override void Visit(UpdateRecorderTaskProgressCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            // The task commands are dropped silently when the configuration is not compatible,
            // unlike the commands above that log the skip.
            if (_configurationCompatible)
            {
                _serverObject.UpdateRecorderTaskProgress(command.TaskId, command.PercentComplete, command.Details, command.Status, command.EndTime);
            }
        }

        /// <summary>
        /// Visits a RecorderTaskSuccess command and performs translation to Server invocation.
        /// </summary>
        /// <param name="command">The command to translate.</param>
        public override void Visit(RecorderTaskSuccessCommand command)
        {
            if(command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_configurationCompatible)
            {
                _serverObject.RecorderTaskSucceeded(command.TaskId, command.Result);
            }
        }

        /// <summary>
        /// Visits a RecorderTaskStopped command and performs translation to Server invocation.
        /// </summary>
        /// <param name="command">The command to translate.</param>
        public override void Visit(RecorderTaskStoppedCommand command)
        {
            if(command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_configurationCompatible)
            {
                _serverObject.RecorderTaskStopped(command.TaskId);
            }

        }

        /// <summary>
        /// Visits a RecorderTaskFailed command and performs translation to Server invocation.
        /// </summary>
        /// <param name="command">The command to translate.</param>
        public override void Visit(RecorderTaskFailedCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_configurationCompatible)
            {
                _serverObject.RecorderTaskFailed(command.TaskId, command.Description, command.IsFatal, command.ExceptionMessage);
            }
        }

        /// <summary>
        /// Visits a RemoveRecorderTask command and performs translation to Server invocation.
        /// </summary>
        /// <param name="command">The command to translate.</param>
        public override void Visit(RemoveRecorderTaskCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_configurationCompatible)
            {
                _serverObject.RemoveRecorderTask(command.TaskId);
            }
        }

        /// <summary>
        /// Visits a DRARIVELActionExecute command and performs translation to Server invocation.
        /// </summary>
        /// <param name="command"></param>
        public override void Visit(DRARIVELActionExecuteCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            _serverObject.DRARIVELActionExecute(command.Token, command.ActionId, command.ActionName, command.Targets,TriggerEventDto.Create(command.TriggerEvent));
        }

        /// <summary>
        /// Visits a DRARIVELAction2Execute command and performs translation to Server invocation.
        /// </summary>
        /// <param name="command"></param>
        public override void Visit(DRARIVELAction2ExecuteCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            _serverObject.DRARIVELAction2Execute(command.Token, command.ActionId, command.ActionName, command.Targets, command.Targets2, TriggerEventDto.Create(command.TriggerEvent));
        }
    }
}
