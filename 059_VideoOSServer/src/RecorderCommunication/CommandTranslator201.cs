/*
 * Dispatches a visitable command to an IRecorderComm201 proxy through the visitor pattern; each
 * overload here makes at most one proxy call. The static Translate wraps the proxy, the shared
 * call context and the incompatible flag in a new translator and lets the command's Accept choose
 * the Visit overload. A refusal reported through the delegate given to the base constructor turns
 * the result to false. Each overload throws ArgumentNullException for a null command. Unless the
 * flag is set and the overload checks it, the overload then converts enums and nested objects to
 * DTOs and forwards them with the shared context. It covers the commands of CommandTranslator131
 * plus hardware network settings, hardware users and device ping.
 */
using System;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Communication.Internal;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Command translator converting from version 2.0.1 (or any version supporting it.)
    /// </summary>
    public class CommandTranslator201 : CommonCommandVisitorBase
    {
        /// <summary>
        /// Proxy called by every forwarding overload; it is assigned only in the constructor.
        /// </summary>
        private IRecorderComm201 _recorderCommunication;
        /// <summary>
        /// Context passed as the second argument of each proxy call. The bulk trigger overload
        /// additionally builds one context per inner command.
        /// </summary>
        private CommunicationCallContextDto _callContextInfo;
        /// <summary>
        /// Refusal switch tested by most overloads. The constructor always overwrites the false
        /// initializer.
        /// </summary>
        private bool _incompatible = false;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="recorderCommunication">Communication Interface to recorder, cast to matching version.</param>
        /// <param name="callContextInfo">Call Context information.</param>
        /// <param name="incompatible">Has the version used an incompatible version update?</param>
        /// <param name="onCommandNotSupported">Delagate callback for command not supported, null is ok.</param>
        public CommandTranslator201(IRecorderComm201 recorderCommunication, CommunicationCallContextDto callContextInfo, bool incompatible, Action<IVisitableCommand> onCommandNotSupported)
            :base(onCommandNotSupported)
        {
            // Nothing is validated here. A null proxy fails with NullReferenceException only when
            // an overload actually forwards a command.
            _recorderCommunication = recorderCommunication;
            _callContextInfo = callContextInfo;
            _incompatible = incompatible;
        }

        /// <summary>
        /// Translate command to version 2.0.1 wcf interface.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="proxyObject">RecorderCommunication object to use in call</param>
        /// <param name="callContextInfo">Extra information describing call parameters.</param>
        /// <param name="incompatible">The version in use is older and incompatible, certain commands will not be supported</param>
        /// <returns>Was the translation possible?</returns>
        public static bool Translate(CommandBase command, IRecorderComm201 proxyObject, CommunicationCallContextDto callContextInfo, bool incompatible)
        {
            // Captured by the lambda below. Because it is read right after Accept returns, a
            // not-supported callback counts only if it is raised during Accept.
            bool translationFailed = false;

            //Visit based translator

            IVisitableCommand commandObject = command as IVisitableCommand;
            // A command that is not an IVisitableCommand cannot pick an overload, so it is
            // reported as untranslatable and the proxy is not called.
            if (commandObject != null)
            {
                // The lambda is the only link from a Visit overload's refusal to the return value.
                // Exceptions from the overload or the proxy escape to the caller instead of
                // producing false.
                commandObject.Accept(new CommandTranslator201(proxyObject, callContextInfo, incompatible, (c) => { translationFailed = true; }));
            }
            else
            {
                translationFailed = true;
            }
            // True means the command was visitable and no refusal was signalled. For example, a
            // PingDeviceCommand with incompatible false yields one PingDevice call and true.
            return !translationFailed;
        }

        /// <summary>
        /// The null check precedes the flag check here and in every overload below, so a null
        /// command always throws, even on an incompatible recorder. CommandAction is mapped with
        /// DtoConvert.ToEvidenceLockActionDto.
        /// </summary>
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

            // The arguments bind by position, so this order must match the proxy's parameter list.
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

            // Each RestoreData entry becomes a DTO in order. A null RestoreData makes Select throw
            // ArgumentNullException, while an empty one sends an empty array.
            _recorderCommunication.RestoreEvidenceLock(command.Token, _callContextInfo,
                command.RestoreData.Select(EvidenceLockRestoreDataDto.Create).ToArray());
        }

        /// <summary>
        /// Translate command.
        /// </summary>
        /// <param name="command"></param>
        public override void Visit(TriggerCustomEventBulkCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // No incompatible check is made, so the bulk trigger is forwarded whatever the flag
            // says.
            var list = new System.Collections.Generic.List<TriggerEventCommandPackageDto>();
            // Each package receives a new context copied from its own command's UserSid,
            // UserDomainAccountName and LocationIPAddress, while the outer call keeps the
            // translator's context. Three inner commands give three packages in order; an empty
            // Commands sends an empty array.
            foreach (var p in command.Commands)
            {
                list.Add(new TriggerEventCommandPackageDto(p.CommandBase, 
                    new CommunicationCallContextDto(p.CallContextInfo.UserSid, p.CallContextInfo.UserDomainAccountName, p.CallContextInfo.LocationIPAddress)));
            }
            _recorderCommunication.TriggerCustomEventBulkCommand(command.Token, _callContextInfo, list.ToArray());
        }

        /// <summary>
        /// Translate command.
        /// </summary>
        /// <param name="command"></param>
        public override void Visit(TriggerEventAsGlobalCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            // Forwarded without the incompatible check; TriggerEventDto.Create converts the event
            // first.
            _recorderCommunication.TriggerEventAsGlobal(command.Token, _callContextInfo, command.SourceId, TriggerEventDto.Create(command.TriggerEvent));
        }

        /// <summary>
        /// Translate command.
        /// </summary>
        /// <param name="command"></param>
        public override void Visit(ExecuteRuleActionsCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // One DTO per request at the same index: two requests give actions[0] and actions[1].
            // Zero requests give an empty array, and a null request array throws
            // NullReferenceException on Length.
            var actions = new RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];
            for(int i = 0; i < command.RuleActionExecutionRequests.Length; i++)
            {
                actions[i] = RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[i]);
            }

            // SenderUtcTime goes through unchanged. This overload ignores the incompatible flag.
            _recorderCommunication.ExecuteRuleActions(command.Token, _callContextInfo, command.SourceId, actions, command.SenderUtcTime);
        }

        /// <summary>
        /// Translate command.
        /// </summary>
        /// <param name="command"></param>
        public override void Visit(ServerFileSystemOperationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Server type and operation are mapped to DTO enums first. Like ActivateArchiving
            // below, this overload does not consult the incompatible flag.
            var serverType = DtoConvert.ToServerFileSystemServerTypeDto(command.ServerType);
            var operation = DtoConvert.ToServerFileSystemOperationDto(command.Operation);
            _recorderCommunication.PerformFileSystemOperation(command.Token, _callContextInfo, command.ServerId, serverType, operation, command.Path);
        }

        /// <summary>
        /// Translate command.
        /// </summary>
        /// <param name="command"></param>
        public override void Visit(ActivateArchivingCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            _recorderCommunication.ActivateArchiving(command.Token, _callContextInfo, command.ArchiveStorageId);
        }

        /// <summary>
        /// Translate command.
        /// </summary>
        /// <param name="command"></param>
        public override void Visit(RecorderAttachCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }
            _recorderCommunication.RecorderAttach(command.Token, _callContextInfo);
        }

        /// <summary>
        /// Translate command.
        /// </summary>
        /// <param name="command"></param>
        public override void Visit(HardwareScanCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }
            // Only the operation is converted. The XML arguments and the default-credentials flag
            // are forwarded as the command holds them.
            var dtoOperation = DtoConvert.ToHardwareScanOperationDto(command.Operation);
            _recorderCommunication.HardwareScan(command.Token, _callContextInfo, command.RecorderId, command.SessionId, dtoOperation, command.CredentialsXml, command.UseDefaultCredentials, command.PrioritizedDriversXml, command.SelectedDriversXml, command.AddressIntervalsXml, command.AddressDriverPairsXml, command.HostedScanParametersXml);
        }

        /// <summary>
        /// Translate command.
        /// </summary>
        /// <param name="command"></param>
        public override void Visit(ReplaceHardwareUpdateSystemConfigurationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }
            // Replace and Update send the same SystemConfigurationDto from the command; they
            // differ only in the proxy method called.
            _recorderCommunication.ReplaceHardwareUpdateSystemConfiguration(command.Token, _callContextInfo, command.SystemConfigurationDto);
        }

        /// <summary>
        /// Translate command.
        /// </summary>
        /// <param name="command"></param>
        public override void Visit(UpdateSystemConfigurationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }
            _recorderCommunication.UpdateSystemConfiguration(command.Token, _callContextInfo, command.SystemConfigurationDto);
        }

        /// <summary>
        /// Translate command.
        /// </summary>
        /// <param name="command"></param>
        public override void Visit(UpdateSecurityConfigurationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }
            _recorderCommunication.UpdateSecurityConfiguration(command.Token, _callContextInfo, command.SecurityConfigurationDto);
        }

        /// <summary>
        /// Translate command.
        /// </summary>
        /// <param name="command"></param>
        public override void Visit(UpdateUserSecurityTokensCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }
            _recorderCommunication.UpdateUserSecurityTokens(command.Token, _callContextInfo, command.SecurityTokensDto);
        }

        /// <summary>
        /// Translate command.
        /// </summary>
        /// <param name="command"></param>
        public override void Visit(HardwareSetupInformationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }
            // UserName, Password and the custom driver data reach the proxy as the command carries
            // them, with no checks here.
            _recorderCommunication.GetHardwareSetupInformation(command.Token, _callContextInfo, command.RecorderId, command.Uri, command.UserName, command.Password, command.CustomDriverData, command.DriverNumber, command.AcceptMacAddress, command.AacSupported);
        }

        /// <summary>
        /// Translate command.
        /// </summary>
        /// <param name="command"></param>
        public override void Visit(GetAbsolutePtzPositionCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }
            // The proxy call's return value, if any, is discarded here.
            _recorderCommunication.GetAbsolutePtzPosition(command.Token, _callContextInfo, command.DeviceId);
        }

        /// <summary>
        /// Translate command.
        /// </summary>
        /// <param name="command"></param>
        public override void Visit(PtzReserveSessionCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }
            // Reserve, release and stop each pair DeviceId with the command's UserToken, which is
            // separate from the leading Token.
            _recorderCommunication.PtzReserveSession(command.Token, _callContextInfo, command.DeviceId, command.UserToken);
        }

        /// <summary>
        /// Translate command.
        /// </summary>
        /// <param name="command"></param>
        public override void Visit(PtzReleaseSessionCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }
            _recorderCommunication.PtzReleaseSession(command.Token, _callContextInfo, command.DeviceId, command.UserToken);
        }

        /// <summary>
        /// Translate command.
        /// </summary>
        /// <param name="command"></param>
        public override void Visit(PtzStopSessionCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }
            _recorderCommunication.PtzStopSession(command.Token, _callContextInfo, command.DeviceId, command.UserToken);
        }

        /// <summary>
        /// Translate command.
        /// </summary>
        /// <param name="command"></param>
        public override void Visit(SynchronizeDevicePresetsCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }
            _recorderCommunication.SynchronizeDevicePresets(command.Token, _callContextInfo, command.RecorderId, command.DeviceId);
        }

        /// <summary>
        /// Translate command.
        /// </summary>
        /// <param name="command"></param>
        public override void Visit(DatabaseOperationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }

            var dtoType = DtoConvert.ToDatabaseOperationDto(command.DatabaseOperationType);
            // Both id lists are copied with ToArray. A null list makes LINQ throw
            // ArgumentNullException before the proxy is called.
            var deviceIds = command.DeviceIds.ToArray();
            var trackIds = command.TrackIds.ToArray();
            _recorderCommunication.PerformDatabaseOperation(command.Token, _callContextInfo, 
                dtoType, command.RecorderId, command.StorageId, command.ArchiveId, command.Path, command.NewPath, command.ArchiveDefinition, command.DeviceId, deviceIds, trackIds);
        }

        /// <summary>
        /// Translate command.
        /// </summary>
        /// <param name="command"></param>
        public override void Visit(PrepareMoveHardwareCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }
            // TimeoutSeconds is forwarded without a range check.
            _recorderCommunication.PrepareMoveHardware(command.Token, _callContextInfo, command.HardwareId, command.TimeoutSeconds);
        }

        /// <summary>
        /// Translate command.
        /// </summary>
        /// <param name="command"></param>
        public override void Visit(ChangeHardwarePasswordCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }
            // Unlike CommandTranslator131, which calls ChangeHardwarePassword, this calls
            // ChangeHardwarePasswordOnSpecificUser and passes the command's TargetUserName as the
            // last argument.
            _recorderCommunication.ChangeHardwarePasswordOnSpecificUser(command.Token, _callContextInfo, command.HardwareId, command.NewPassword, command.TargetUserName);
        }

        /// <summary>
        /// Translate command.
        /// </summary>
        /// <param name="command"></param>
        public override void Visit(GetHardwareNetworkSettingsCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }
            // Sends only the HardwareId. Whatever the proxy call returns is not used by this
            // overload.
            _recorderCommunication.GetHardwareNetworkSettings(command.Token, _callContextInfo, command.HardwareId);
        }

        /// <summary>
        /// Translate command.
        /// </summary>
        /// <param name="command"></param>
        public override void Visit(SetHardwareNetworkSettingsCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }
            // Address, port, gateway and subnet mask are forwarded as the command carries them; no
            // format or range check is made here, so the proxy receives them unchanged.
            _recorderCommunication.SetHardwareNetworkSettings(command.Token, _callContextInfo, command.HardwareId, command.HardwareAddress, command.HardwarePort, command.DefaultGateway, command.SubnetMask);
        }

        /// <summary>
        /// Translate command.
        /// </summary>
        /// <param name="command"></param>
        public override void Visit(GetHardwareUsersCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }
            // Only HardwareId identifies the hardware. Any return value of the proxy call is
            // discarded here.
            _recorderCommunication.GetHardwareUsers(command.Token, _callContextInfo, command.HardwareId);
        }

        /// <summary>
        /// Translate command.
        /// </summary>
        /// <param name="command"></param>
        public override void Visit(PingDeviceCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }
            // DeviceAddress comes before RecorderId here, the reverse of the id-first order used
            // elsewhere; the proxy signature fixes this order. Timeout is passed unchanged.
            _recorderCommunication.PingDevice(command.Token, _callContextInfo, command.DeviceAddress, command.RecorderId, command.Timeout);
        }

        /// <summary>
        /// Translate command.
        /// </summary>
        /// <param name="command"></param>
        public override void Visit(AddHardwareUserCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }
            // The user object is converted with HardwareUserDto.CreateDto before sending.
            // DeleteHardwareUser below identifies the user only by UserName.
            _recorderCommunication.AddHardwareUser(command.Token, _callContextInfo, command.HardwareId, HardwareUserDto.CreateDto(command.HardwareUser));
        }

        /// <summary>
        /// Translate command.
        /// </summary>
        /// <param name="command"></param>
        public override void Visit(DeleteHardwareUserCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }
            // Removal is keyed by HardwareId and UserName.
            _recorderCommunication.DeleteHardwareUser(command.Token, _callContextInfo, command.HardwareId, command.UserName);
        }
    }
}
