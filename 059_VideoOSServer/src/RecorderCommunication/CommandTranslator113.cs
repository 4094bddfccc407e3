/*
 * Turns integration-protocol commands into calls on an IRecorderComm113 proxy using a visitor.
 * Translate gives a command a fresh translator through Accept, which is expected to dispatch to
 * the matching Visit overload. Each Visit rejects a null command, then does one of two things. It
 * either forwards the command's token, the shared call-context DTO and its fields to one proxy
 * method, converting enums and collections into DTO forms first, or it reports the command as
 * unsupported when the translator was built with the incompatible flag and that overload checks
 * it. Evidence lock, attach, hardware, configuration, PTZ, database and move commands honour the
 * flag. Event, rule-action, file-system and archiving commands are forwarded regardless.
 */
using System;
using System.Linq;
using System.ServiceModel;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Communication.Internal;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// <para>Provides methods for translating a VideoOS.Common.Integration.Command <see cref="CommandBase"/>
    /// command instance to a a DTO version of the command issued for a IRecorderComm113 client.</para>
    /// <para>Except for PTZ session object handling this translator can serve as an example
    /// for other more command translators dealing with translating Integration Protocol commands.</para> 
    /// </summary>          
    public class CommandTranslator113 : CommonCommandVisitorBase
    {
        /// <summary>
        /// The proxy every forwarding Visit calls; it is set once in the constructor and never
        /// replaced.
        /// </summary>
        private IRecorderComm113 _recorderCommunication;
        /// <summary>
        /// Passed unchanged as the second argument of every proxy call, right after the command's
        /// own token.
        /// </summary>
        private CommunicationCallContextDto _callContextInfo;
        /// <summary>
        /// When true, the Visit overloads that test it report the command through
        /// OnCommandNotSupported and make no proxy call. The overloads for custom and global
        /// events, rule actions, file-system operations and archiving never read it.
        /// </summary>
        private bool _incompatible;

        /// <summary>
        /// The not-supported callback is handed to the base class. Translate passes one that
        /// records a failure, while direct callers may pass their own.
        /// </summary>
        public CommandTranslator113(IRecorderComm113 recorderCommunication, CommunicationCallContextDto callContextInfo, bool incompatible, Action<IVisitableCommand> onCommandNotSupported) : base(onCommandNotSupported)
        {
            _recorderCommunication = recorderCommunication;
            _callContextInfo = callContextInfo;
            _incompatible = incompatible;
        }

        /// <summary>
        /// <para>Provides methods for translating a VideoOS.Common.Integration.Command <see cref="CommandBase"/>
        /// command instance to a a DTO version of the command issued for a IRecorderComm113 client.</para>
        /// <para>Except for PTZ session object handling this translator can serve as an example
        /// for other more command translators dealing with translating Integration Protocol commands.</para> 
        /// </summary>        
        public static bool Translate(CommandBase command, IRecorderComm113 proxyObject, CommunicationCallContextDto callContextInfo, bool incompatible)
        {
            // Captured by the callback lambda below, so any invocation of the callback during
            // Accept flips it. It starts false, so a command that dispatches without invoking the
            // callback reports success.
            bool translationFailed = false;
            // Only commands implementing IVisitableCommand can be dispatched; any other
            // CommandBase counts as a failure without touching the proxy.
            if (command is IVisitableCommand visitableCommand)
            {
                // A new translator per call keeps the captured flag local to this call. Example: a
                // RecorderAttachCommand with incompatible true reaches OnCommandNotSupported, the
                // callback sets translationFailed, and false is returned; with incompatible false,
                // RecorderAttach is called and true is returned. Exceptions from a Visit or from
                // the proxy are not caught here and reach the caller.
                visitableCommand.Accept(new CommandTranslator113(proxyObject, callContextInfo, incompatible, c => translationFailed = true));
            }
            else
            {
                translationFailed = true;
            }
            // True means the command was dispatched and no not-supported callback ran; it says
            // nothing about what the recorder did with the call.
            return !translationFailed;
        }

        /// <summary>
        /// Forwards an evidence-lock operation unless the translator is marked incompatible.
        /// </summary>
        public override void Visit(EvidenceLockCommand command)
        {
            // Visit is public and can be called directly as well as through Accept; a null command
            // throws instead of being reported as unsupported.
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            // The early return guarantees no proxy call follows a not-supported report.
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }

            // Only CommandAction is converted to its DTO form; every other field is forwarded as
            // the command holds it.
            _recorderCommunication.PerformEvidenceLockOperation(command.Token, _callContextInfo, command.Id, command.NewStickerId, command.DeviceIds,
                command.ReferenceId, command.Header, command.StartTime, command.EndTime, command.ExpiryDate, command.Group, command.AddedBy,
                VideoOS.Common.Integration.Communication.Internal.DtoConvert.ToEvidenceLockActionDto(command.CommandAction));
        }

        /// <summary>
        /// Forwards evidence-lock restore entries unless the translator is marked incompatible.
        /// </summary>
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

            // Each RestoreData entry is mapped through EvidenceLockRestoreDataDto.Create in order,
            // and ToArray materialises the result before the call. An empty RestoreData yields an
            // empty array and the proxy is still called.
            _recorderCommunication.RestoreEvidenceLock(command.Token, _callContextInfo,
                command.RestoreData.Select(EvidenceLockRestoreDataDto.Create).ToArray());
        }

        /// <inheritdoc />
        public override void Visit(TriggerCustomEventCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));
            // No incompatible check here, so a custom event is forwarded by every translator once
            // converted to its DTO.
            var dto = TriggerEventDto.Create(command.TriggerEvent);
            _recorderCommunication.TriggerCustomEvent(command.Token, _callContextInfo, dto);
        }

        /// <inheritdoc />
        public override void Visit(TriggerEventAsGlobalCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // Same shape as the custom-event path plus the source id, and likewise forwarded
            // whatever the incompatible flag says.
            _recorderCommunication.TriggerEventAsGlobal(command.Token, _callContextInfo, command.SourceId, TriggerEventDto.Create(command.TriggerEvent));
        }

        /// <inheritdoc />
        public override void Visit(ExecuteRuleActionsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // The DTO array is sized to the source so indexes line up one to one. Example: three
            // requests give a three-element array where requests[1] is built from
            // RuleActionExecutionRequests[1]; zero requests give an empty array and
            // ExecuteRuleActions is still called.
            RuleActionExecutionRequestDto[] requests = new RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];
            for (int i = 0; i < command.RuleActionExecutionRequests.Length; i++)
            {
                requests[i] = RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[i]);
            }

            // SenderUtcTime is passed through unconverted alongside the converted requests.
            _recorderCommunication.ExecuteRuleActions(command.Token, _callContextInfo, command.SourceId, requests, command.SenderUtcTime);
        }

        /// <inheritdoc />
        public override void Visit(ServerFileSystemOperationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // Both enums go through DTO conversion extensions before the call; server id and path
            // pass through unchanged.
            ServerFileSystemServerTypeDto serverTypeDto = command.ServerType.ToServerFileSystemServerTypeDto();
            ServerFileSystemOperationDto operationDto = command.Operation.ToServerFileSystemOperationDto();
            _recorderCommunication.PerformFileSystemOperation(command.Token, _callContextInfo, command.ServerId, serverTypeDto, operationDto, command.Path);
        }

        /// <inheritdoc />
        public override void Visit(ActivateArchivingCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // Only the archive storage id travels with the token and context, and the incompatible
            // flag is not consulted.
            _recorderCommunication.ActivateArchiving(command.Token, _callContextInfo, command.ArchiveStorageId);
        }

        /// <inheritdoc />
        public override void Visit(RecorderAttachCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // This overload uses if/else instead of an early return; like the evidence-lock
            // overloads, it makes no proxy call when the flag is set.
            if (_incompatible)
            {
                OnCommandNotSupported(command);
            }
            else
            {
                _recorderCommunication.RecorderAttach(command.Token, _callContextInfo);
            }
        }

        /// <inheritdoc />
        public override void Visit(HardwareScanCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
            }
            else
            {
                // Only the operation enum is converted; the credential, driver, address and
                // hosted-scan values are forwarded as the command holds them.
                HardwareScanOperationDto2 operationDto = command.Operation.ToHardwareScanOperationDto();
                _recorderCommunication.HardwareScan(command.Token, _callContextInfo, command.RecorderId, command.SessionId, operationDto, command.CredentialsXml, command.UseDefaultCredentials, command.PrioritizedDriversXml, command.SelectedDriversXml, command.AddressIntervalsXml, command.AddressDriverPairsXml, command.HostedScanParametersXml);
            }
        }

        /// <inheritdoc />
        public override void Visit(ReplaceHardwareUpdateSystemConfigurationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
            }
            else
            {
                // The command already carries a configuration DTO, so it is forwarded with no
                // conversion step.
                _recorderCommunication.ReplaceHardwareUpdateSystemConfiguration(command.Token, _callContextInfo, command.SystemConfigurationDto);
            }
        }

        /// <inheritdoc />
        public override void Visit(UpdateSystemConfigurationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
            }
            else
            {
                _recorderCommunication.UpdateSystemConfiguration(command.Token, _callContextInfo, command.SystemConfigurationDto);
            }
        }

        /// <inheritdoc />
        public override void Visit(UpdateSecurityConfigurationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
            }
            else
            {
                _recorderCommunication.UpdateSecurityConfiguration(command.Token, _callContextInfo, command.SecurityConfigurationDto);
            }
        }

        /// <inheritdoc />
        public override void Visit(UpdateUserSecurityTokensCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
            }
            else
            {
                _recorderCommunication.UpdateUserSecurityTokens(command.Token, _callContextInfo, command.SecurityTokensDto);
            }
        }

        /// <inheritdoc />
        public override void Visit(HardwareSetupInformationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
            }
            else
            {
                // Address, credentials and driver data are forwarded untouched; the translator
                // does no validation of them.
                _recorderCommunication.GetHardwareSetupInformation(command.Token, _callContextInfo, command.RecorderId, command.Uri, command.UserName, command.Password, command.CustomDriverData, command.DriverNumber, command.AcceptMacAddress, command.AacSupported);
            }
        }

        /// <inheritdoc />
        public override void Visit(GetAbsolutePtzPositionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
            }
            else
            {
                _recorderCommunication.GetAbsolutePtzPosition(command.Token, _callContextInfo, command.DeviceId);
            }
        }

        /// <inheritdoc />
        public override void Visit(PtzReserveSessionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
            }
            else
            {
                // Reserve, release and stop all send a device id plus the user token. The
                // translator keeps no session state between them, so each call stands alone.
                _recorderCommunication.PtzReserveSession(command.Token, _callContextInfo, command.DeviceId, command.UserToken);
            }
        }

        /// <inheritdoc />
        public override void Visit(PtzReleaseSessionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
            }
            else
            {
                _recorderCommunication.PtzReleaseSession(command.Token, _callContextInfo, command.DeviceId, command.UserToken);
            }
        }

        /// <inheritdoc />
        public override void Visit(PtzStopSessionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
            }
            else
            {
                _recorderCommunication.PtzStopSession(command.Token, _callContextInfo, command.DeviceId, command.UserToken);
            }
        }

        /// <inheritdoc />
        public override void Visit(SynchronizeDevicePresetsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
            }
            else
            {
                // Both the recorder id and the device id are sent, unlike the PTZ calls, which
                // send only the device id.
                _recorderCommunication.SynchronizeDevicePresets(command.Token, _callContextInfo, command.RecorderId, command.DeviceId);
            }
        }

        /// <inheritdoc />
        public override void Visit(DatabaseOperationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
            }
            else
            {
                // The operation type is converted to its DTO, and DeviceIds and TrackIds are
                // copied into arrays before the call, so the proxy always receives arrays.
                DatabaseOperationDto databaseOperationDto = command.DatabaseOperationType.ToDatabaseOperationDto();
                Guid[] deviceIds = command.DeviceIds.ToArray();
                Guid[] trackIds = command.TrackIds.ToArray();
                _recorderCommunication.PerformDatabaseOperation(command.Token, _callContextInfo, databaseOperationDto, command.RecorderId, command.StorageId, command.ArchiveId, command.Path, command.NewPath, command.ArchiveDefinition, command.DeviceId, deviceIds, trackIds);
            }
        }

        /// <inheritdoc />
        public override void Visit(PrepareMoveHardwareCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
            }
            else
            {
                // TimeoutSeconds is forwarded as given; no range check is made here.
                _recorderCommunication.PrepareMoveHardware(command.Token, _callContextInfo, command.HardwareId, command.TimeoutSeconds);
            }
        }
    }
}
