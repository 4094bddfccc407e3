using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Communication.Internal;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Translator converting commands to 13.3 communication protocol
    /// </summary>
    public class CommandTranslator133 : CommonCommandVisitorBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public CommandTranslator133(VideoOS.Common.Integration.Communication.IRecorderComm133 recorderCommunication, CommunicationCallContextDto callContextInfo,
            bool incompatible, Action<IVisitableCommand> onCommandNotSupported)
            :  base(onCommandNotSupported)
        {
            // The proxy and call context are kept for the life of this translator; every Visit
            // forwards through this one proxy with this one context.
            _recorderCommunication = recorderCommunication;
            _callContextInfo = callContextInfo;
            // When true, every command gated on _incompatible is reported as not supported instead
            // of being sent.
            _incompatible = incompatible;
        }

        /// <summary>
        /// Tries to send a command to a recorder.
        /// </summary>
        /// <returns>True if translation was successful, false if it failed.</returns>
        public static bool Translate(CommandBase command, VideoOS.Common.Integration.Communication.IRecorderComm133 proxyObject,
            CommunicationCallContextDto callContextInfo, bool incompatible)
        {
            // Starts false so that a visit which never reports an unsupported command counts as
            // success; only the callback passed below, or a command that cannot be visited, sets
            // it.
            bool translationFailed = false;

            // Commands that do not implement IVisitableCommand have no translation at all, so they
            // are reported as failed without touching the recorder.
            IVisitableCommand visitable = command as IVisitableCommand;
            if (visitable != null)
            {
                // The visitor runs synchronously inside Accept, so translationFailed is final by
                // the time the return below reads it.
                visitable.Accept(new CommandTranslator133(
                    proxyObject,
                    callContextInfo,
                    incompatible,
                    onCommandNotSupported: delegate
                    {
                        // Captured by the anonymous delegate; any visit that calls
                        // OnCommandNotSupported, such as a gated command when incompatible is
                        // true, turns the result into false.
                        translationFailed = true;
                    }));
            }
            else
            {
                translationFailed = true;
            }

            // A visit that throws, for example on a null command or a failing remote call,
            // propagates instead of returning false.
            return !translationFailed;
        }

        public override void Visit(EvidenceLockCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }

            _recorderCommunication.PerformEvidenceLockOperation(command.Token, _callContextInfo, command.Id, command.NewStickerId, command.DeviceIds,
                command.ReferenceId, command.Header, command.StartTime, command.EndTime, command.ExpiryDate, command.Group, command.AddedBy,
                VideoOS.Common.Integration.Communication.Internal.DtoConvert.ToEvidenceLockActionDto(command.CommandAction));
        }

        public override void Visit(RestoreEvidenceLockCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }

            _recorderCommunication.RestoreEvidenceLock(command.Token, _callContextInfo,
                command.RestoreData.Select(EvidenceLockRestoreDataDto.Create).ToArray());
        }

        /// <summary>
        /// Visits event command for triggering multiple custom events.
        /// </summary>
        /// <param name="command">Command issued</param>
        public override void Visit(TriggerCustomEventBulkCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            // Each bulk entry keeps the caller identity of its own package, rebuilt as a separate
            // context DTO, while the outer call carries the translator's context.
            List<TriggerEventCommandPackageDto> dtos = new List<TriggerEventCommandPackageDto>();
            foreach (VideoOS.Common.Integration.Command.CommandPackage commandPackage in command.Commands)
            {
                // Only the user SID, domain account name and location IP address are carried over
                // from each package's context.
                dtos.Add(new TriggerEventCommandPackageDto(commandPackage.CommandBase, new CommunicationCallContextDto(commandPackage.CallContextInfo.UserSid, commandPackage.CallContextInfo.UserDomainAccountName, commandPackage.CallContextInfo.LocationIPAddress)));
            }

            // The list is sent as an array; an empty command list still produces one remote call
            // carrying zero packages.
            _recorderCommunication.TriggerCustomEventBulkCommand(command.Token, _callContextInfo, dtos.ToArray());
        }
        
        /// <summary>
        /// Visits event command for triggering an event to be interpreted as a global event.
        /// </summary>
        /// <param name="command">Command issued</param>
        public override void Visit(TriggerEventAsGlobalCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            _recorderCommunication.TriggerEventAsGlobal(command.Token, _callContextInfo, command.SourceId, TriggerEventDto.Create(command.TriggerEvent));
        }

        /// <summary>
        /// Visits event command for executing a number of rules actions.
        /// </summary>
        /// <param name="command">Command issued</param>
        public override void Visit(ExecuteRuleActionsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            // Array is sized to the request count so that index i of the DTO array matches index i
            // of the command's requests.
            RuleActionExecutionRequestDto[] ruleActionExecutionRequests = new RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];
            for (int i = 0; i < command.RuleActionExecutionRequests.Length; i++)
            {
                ruleActionExecutionRequests[i] = RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[i]);
            }

            // SenderUtcTime is passed through unchanged, so the recorder sees the sender's
            // timestamp, not the time of sending.
            _recorderCommunication.ExecuteRuleActions(command.Token, _callContextInfo, command.SourceId, ruleActionExecutionRequests, command.SenderUtcTime);
        }

        /// <summary>
        /// Visits command for performing ordinary file system operation on recording server.
        /// </summary>
        /// <param name="command">Command issued</param>
        public override void Visit(ServerFileSystemOperationCommand command)
        {
            // Unlike most commands below, this one and the other commands above are sent even when
            // _incompatible is true.
            if (command == null)
                throw new ArgumentNullException("command");

            // Server type and operation are mapped to their DTO enums before the call, because the
            // protocol takes DTO types rather than command types.
            ServerFileSystemServerTypeDto serverType = DtoConvert.ToServerFileSystemServerTypeDto(command.ServerType);
            ServerFileSystemOperationDto operation = DtoConvert.ToServerFileSystemOperationDto(command.Operation);

            _recorderCommunication.PerformFileSystemOperation(command.Token, _callContextInfo, command.ServerId, serverType, operation, command.Path);
        }

        /// <summary>
        /// Visits command for issuing archiving activation to recording server to recording server storage.
        /// </summary>
        /// <param name="command">Command issued</param>
        public override void Visit(ActivateArchivingCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            _recorderCommunication.ActivateArchiving(command.Token, _callContextInfo, command.ArchiveStorageId);
        }

        /// <summary>
        /// Visits command to attach to the recorder running on an server.
        /// </summary>
        /// <param name="command">Command issued</param>
        public override void Visit(RecorderAttachCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            // Attach and every command after it are sent only to compatible recorders; otherwise
            // the not-supported callback runs and nothing is sent.
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }

            _recorderCommunication.RecorderAttach(command.Token, _callContextInfo);
        }

        /// <summary>
        /// Visits command to start a hardware scan.
        /// </summary>
        /// <param name="command">Command issued</param>
        public override void Visit(HardwareScanCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }

            // Both starting and cancelling a scan go through this single call; the operation value
            // says which one it is.
            HardwareScanOperationDto2 operation = DtoConvert.ToHardwareScanOperationDto(command.Operation);

            _recorderCommunication.HardwareScan(command.Token, _callContextInfo, command.RecorderId, command.SessionId, operation,
                                                command.CredentialsXml, command.UseDefaultCredentials, command.PrioritizedDriversXml,
                                                command.SelectedDriversXml, command.AddressIntervalsXml, command.AddressDriverPairsXml, command.HostedScanParametersXml);
        }

        /// <summary>
        /// Visits command to replace hardware update system configuration
        /// </summary>
        /// <param name="command">Command issued</param>
        public override void Visit(ReplaceHardwareUpdateSystemConfigurationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }

            _recorderCommunication.ReplaceHardwareUpdateSystemConfiguration(command.Token, _callContextInfo, command.SystemConfigurationDto);
        }

        /// <summary>
        /// Visits command to update the configuration system
        /// </summary>
        /// <param name="command">Command issued</param>
        public override void Visit(UpdateSystemConfigurationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }

            _recorderCommunication.UpdateSystemConfiguration(command.Token, _callContextInfo, command.SystemConfigurationDto);
        }

        /// <summary>
        /// Visits command to update the security configuration
        /// </summary>
        /// <param name="command">Command issued</param>
        public override void Visit(UpdateSecurityConfigurationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }

            _recorderCommunication.UpdateSecurityConfiguration(command.Token, _callContextInfo, command.SecurityConfigurationDto);
        }

        /// <summary>
        /// Visits command to update user security tokens
        /// </summary>
        /// <param name="command">Command issued</param>
        public override void Visit(UpdateUserSecurityTokensCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }

            _recorderCommunication.UpdateUserSecurityTokens(command.Token, _callContextInfo, command.SecurityTokensDto);
        }

        /// <summary>
        /// Visits command to request hardware setup information.
        /// </summary>
        /// <param name="command">Command issued</param>
        public override void Visit(HardwareSetupInformationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            // The rest of the command's fields, including the password, are forwarded exactly as
            // given.
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }
            _recorderCommunication.GetHardwareSetupInformation(command.Token, _callContextInfo, command.RecorderId, command.Uri, command.UserName, command.Password, command.CustomDriverData, command.DriverNumber, command.AcceptMacAddress, command.AacSupported);
        }

        /// <summary>
        /// Visits command to retrieve PTZ device's absolute position.
        /// </summary>
        /// <param name="command">Command issued</param>
        public override void Visit(GetAbsolutePtzPositionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }
            _recorderCommunication.GetAbsolutePtzPosition(command.Token, _callContextInfo, command.DeviceId);
        }

        /// <summary>
        /// Visits command to reserve a PTZ session.
        /// </summary>
        /// <param name="command">Command issued</param>
        public override void Visit(PtzReserveSessionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }
            _recorderCommunication.PtzReserveSession(command.Token, _callContextInfo, command.DeviceId, command.UserToken);
        }

        /// <summary>
        /// Visits command to release a reserved PTZ session.
        /// </summary>
        /// <param name="command">Command issued</param>
        public override void Visit(PtzReleaseSessionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }
            _recorderCommunication.PtzReleaseSession(command.Token, _callContextInfo, command.DeviceId, command.UserToken);
        }

        /// <summary>
        /// Visits command to stop a PTZ session.
        /// </summary>
        /// <param name="command">Command issued</param>
        public override void Visit(PtzStopSessionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }
            _recorderCommunication.PtzStopSession(command.Token, _callContextInfo, command.DeviceId, command.UserToken);
        }

        /// <summary>
        /// Visits command to synchronize device's presets.
        /// </summary>
        /// <param name="command">Command issued</param>
        public override void Visit(SynchronizeDevicePresetsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }
            _recorderCommunication.SynchronizeDevicePresets(command.Token, _callContextInfo, command.RecorderId, command.DeviceId);
        }

        /// <summary>
        /// Visits command to perform database operation.
        /// </summary>
        /// <param name="command">Command issued</param>
        public override void Visit(DatabaseOperationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }
            // The operation type is mapped to its DTO form; all path, storage and archive fields
            // are passed through as they are.
            DatabaseOperationDto operation = DtoConvert.ToDatabaseOperationDto(command.DatabaseOperationType);

            // Device and track ids are materialized into arrays before the remote call, so the
            // recorder receives plain arrays rather than deferred sequences.
            Guid[] deviceIds = command.DeviceIds.ToArray();
            Guid[] trackIds = command.TrackIds.ToArray();

            _recorderCommunication.PerformDatabaseOperation(command.Token, _callContextInfo, operation, command.RecorderId, command.StorageId,
                command.ArchiveId, command.Path, command.NewPath, command.ArchiveDefinition, command.DeviceId, deviceIds, trackIds);
        }

        /// <summary>
        /// Visits command to prepare moving a hardware.
        /// </summary>
        /// <param name="command">Command issued</param>
        public override void Visit(PrepareMoveHardwareCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }
            _recorderCommunication.PrepareMoveHardware(command.Token, _callContextInfo, command.HardwareId, command.TimeoutSeconds);
        }

        /// <summary>
        /// Visits command to change hardware password.
        /// </summary>
        /// <param name="command">Command issued</param>
        public override void Visit(ChangeHardwarePasswordCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }
            _recorderCommunication.ChangeHardwarePassword(command.Token, _callContextInfo, command.HardwareId, command.NewPassword);
        }

        /// <summary>
        /// Set only in the constructor and never reassigned afterwards.
        /// </summary>
        private VideoOS.Common.Integration.Communication.IRecorderComm133 _recorderCommunication;
        private CommunicationCallContextDto _callContextInfo;
        private bool _incompatible;
    }
}
