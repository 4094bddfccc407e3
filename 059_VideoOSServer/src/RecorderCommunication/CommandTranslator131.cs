/*
 * Turns a visitable command into one call on an IRecorderComm131 proxy through the visitor
 * pattern. The static Translate wraps the proxy, the shared call context and the incompatible flag
 * in a new translator, and the command's Accept picks the matching Visit overload. Each overload
 * throws ArgumentNullException for a null command. Otherwise it forwards the command's fields,
 * converted to DTOs where needed, together with the shared context. If the incompatible flag is
 * set and the overload checks it, the overload instead reports the command through
 * OnCommandNotSupported and makes no call. The trigger-event, rule-action, file-system and
 * archiving overloads skip that check and forward the command whatever the flag says.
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
    /// Command translator converting from version 1.3.1 (or any version supporting it.)
    /// </summary>
    public class CommandTranslator131 : CommonCommandVisitorBase
    {
        /// <summary>
        /// Proxy that every forwarding overload calls; it is set only in the constructor, so one
        /// translator always talks to one recorder.
        /// </summary>
        private IRecorderComm131 _recorderCommunication;
        /// <summary>
        /// Context sent as the second argument of every proxy call, next to the command's Token.
        /// The bulk trigger overload is the only place that also builds further contexts, one per
        /// inner command.
        /// </summary>
        private CommunicationCallContextDto _callContextInfo;
        /// <summary>
        /// When true, the overloads that test it refuse the command instead of calling the proxy.
        /// The initializer value is always overwritten by the constructor.
        /// </summary>
        private bool _incompatible = false;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="recorderCommunication">Communication Interface to recorder, cast to matching version.</param>
        /// <param name="callContextInfo">Call Context information.</param>
        /// <param name="incompatible">Has the version used an incompatible version update?</param>
        /// <param name="onCommandNotSupported">Delagate callback for command not supported, null is ok.</param>
        public CommandTranslator131(IRecorderComm131 recorderCommunication, CommunicationCallContextDto callContextInfo, bool incompatible, Action<IVisitableCommand> onCommandNotSupported)
            :base(onCommandNotSupported)
        {
            // No null checks are made here. A null proxy shows up only as a NullReferenceException
            // when a forwarding overload calls it; overloads that refuse on the incompatible flag
            // never touch it.
            _recorderCommunication = recorderCommunication;
            _callContextInfo = callContextInfo;
            _incompatible = incompatible;
        }

        /// <summary>
        /// Translate command to version 1.3.1 wcf interface.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="proxyObject">RecorderCommunication object to use in call</param>
        /// <param name="callContextInfo">Extra information describing call parameters.</param>
        /// <param name="incompatible">The version in use is older and incompatible, certain commands will not be supported</param>
        /// <returns>Was the translation possible?</returns>
        public static bool Translate(CommandBase command, IRecorderComm131 proxyObject, CommunicationCallContextDto callContextInfo, bool incompatible)
        {
            // Set to true either by the not-supported lambda below or by the non-visitable branch.
            // It is read only after Accept returns, so only a callback raised before then changes
            // the result.
            bool translationFailed = false;

            //Visit based translator

            IVisitableCommand commandObject = command as IVisitableCommand;
            // A CommandBase that does not implement IVisitableCommand cannot be dispatched. It
            // counts as a failed translation, and the proxy is never touched.
            if (commandObject != null)
            {
                // A fresh translator is built for each call. The lambda given as the not-supported
                // delegate is the only way a Visit overload's refusal reaches translationFailed.
                // Exceptions thrown by a Visit overload or by the proxy are not caught here and
                // propagate to the caller.
                commandObject.Accept(new CommandTranslator131(proxyObject, callContextInfo, incompatible, (c) => { translationFailed = true; }));
            }
            else
            {
                translationFailed = true;
            }
            // Returns true when the command was visitable and no not-supported callback fired. For
            // example, a RecorderAttachCommand with incompatible false leads to one RecorderAttach
            // call and a result of true.
            return !translationFailed;
        }

        /// <summary>
        /// Forwards every evidence-lock field by position and maps CommandAction with
        /// DtoConvert.ToEvidenceLockActionDto. The null check runs before the flag check, so a null
        /// command throws even when the recorder is incompatible; every overload below follows the
        /// same order.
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

            // The arguments are bound by position to the proxy's parameter list. Reordering
            // command fields here is caught by the compiler only when the types involved differ.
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

            // Each RestoreData entry is converted with EvidenceLockRestoreDataDto.Create, keeping
            // its order. A null RestoreData makes Select throw ArgumentNullException, and an empty
            // one sends an empty array.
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

            // This overload has no incompatible check, so the bulk trigger is forwarded even when
            // the flag is set.
            var list = new System.Collections.Generic.List<TriggerEventCommandPackageDto>();

            // Each inner command gets its own call context, rebuilt from its UserSid,
            // UserDomainAccountName and LocationIPAddress, so the identity of each event survives.
            // The outer call still carries the translator's context. Two inner commands give two
            // packages in the same order; an empty Commands sends an empty array.
            foreach(var p in command.Commands)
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
            // Also forwarded without the incompatible check; the trigger event is converted by
            // TriggerEventDto.Create first.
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

            // The array is sized from the request count and filled index by index, so order is
            // kept: three requests fill actions[0] to actions[2] from requests 0 to 2, and zero
            // requests give an empty array. A null RuleActionExecutionRequests throws
            // NullReferenceException on Length.
            var actions = new RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];
            for(int i = 0; i < command.RuleActionExecutionRequests.Length; i++)
            {
                actions[i] = RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[i]);
            }

            // SenderUtcTime is passed on unchanged. This overload ignores the incompatible flag.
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

            // Both enums are mapped to their DTO counterparts before the call. This overload and
            // ActivateArchiving below are forwarded regardless of the incompatible flag.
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
            // Only the scan operation is converted. The credential flag and every XML argument go
            // to the proxy as the command holds them, with no parsing here.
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
            // The same SystemConfigurationDto from the command is sent here and in
            // UpdateSystemConfiguration below; only the proxy method differs.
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
            // UserName, Password and the driver data are passed through as the command carries
            // them; nothing here validates them.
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
            // Any value the proxy call returns is discarded by this overload.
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
            // Reserve, release and stop all send DeviceId plus the command's UserToken, which is
            // separate from the Token that leads every call.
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
            // DeviceIds and TrackIds are copied with ToArray before the call. LINQ throws
            // ArgumentNullException if either is null, so a null list fails before the proxy is
            // reached.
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
            // TimeoutSeconds is passed on unchanged; no range check is made here.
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
            // Sends only HardwareId and NewPassword. CommandTranslator201 also sends a
            // TargetUserName, through a different proxy method.
            _recorderCommunication.ChangeHardwarePassword(command.Token, _callContextInfo, command.HardwareId, command.NewPassword);
        }
    }
}
