/*
 * Maps integration-protocol commands onto calls on an IRecorderComm121 proxy with a visitor, in
 * the same way the 113 translator does. Translate wraps the command in a fresh translator via
 * Accept, expecting dispatch to the right Visit overload. Each overload throws on a null command,
 * then either calls one proxy method with the command's token, the shared call-context DTO and its
 * fields, converting enums and collections into DTOs first, or reports the command as unsupported.
 * That report happens when the overload checks the incompatible flag and it is set. Event,
 * rule-action, file-system and archiving commands skip that check and are always forwarded.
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
    /// command instance to a a DTO version of the command issued for a IRecorderComm121 client.</para>
    /// <para>Except for PTZ session object handling this translator can serve as an example
    /// for other more command translators dealing with translating Integration Protocol commands.</para> 
    /// </summary>          
    public class CommandTranslator121 : CommonCommandVisitorBase
    {
        /// <summary>
        /// Target of every forwarding call; assigned only in the constructor.
        /// </summary>
        private IRecorderComm121 _recorderCommunication;
        /// <summary>
        /// Forwarded untouched as the second argument to each proxy method, following the command
        /// token.
        /// </summary>
        private CommunicationCallContextDto _callContextInfo;
        /// <summary>
        /// When set, overloads that check it report the command as unsupported and skip the proxy.
        /// Custom and global events, rule actions, file-system operations and archiving ignore it.
        /// </summary>
        private bool _incompatible;

        /// <summary>
        /// The not-supported callback goes to the base class. Translate supplies a
        /// failure-recording lambda, while other callers can supply any action.
        /// </summary>
        public CommandTranslator121(IRecorderComm121 recorderCommunication, CommunicationCallContextDto callContextInfo, bool incompatible, Action<IVisitableCommand> onCommandNotSupported) : base(onCommandNotSupported)
        {
            _recorderCommunication = recorderCommunication;
            _callContextInfo = callContextInfo;
            _incompatible = incompatible;
        }

        /// <summary>
        /// <para>Provides methods for translating a VideoOS.Common.Integration.Command <see cref="CommandBase"/>
        /// command instance to a a DTO version of the command issued for a IRecorderComm121 client.</para>
        /// <para>Except for PTZ session object handling this translator can serve as an example
        /// for other more command translators dealing with translating Integration Protocol commands.</para> 
        /// </summary>        
        public static bool Translate(CommandBase command, IRecorderComm121 proxyObject, CommunicationCallContextDto callContextInfo, bool incompatible)
        {
            // The lambda below captures this local, so a callback invocation during Accept sets
            // it. Starting at false means normal dispatch counts as success.
            bool translationFailed = false;
            // A CommandBase that is not an IVisitableCommand cannot be dispatched and is reported
            // as failed with no proxy call.
            if (command is IVisitableCommand visitableCommand)
            {
                // One translator per call keeps the captured flag private to this call. Example: a
                // HardwareScanCommand with incompatible true goes to OnCommandNotSupported, the
                // callback sets translationFailed, and false is returned; with false, HardwareScan
                // runs and true is returned. Exceptions are not caught and propagate.
                visitableCommand.Accept(new CommandTranslator121(proxyObject, callContextInfo, incompatible, c => translationFailed = true));
            }
            else
            {
                translationFailed = true;
            }
            // True only confirms dispatch without a not-supported report, not the recorder's
            // outcome.
            return !translationFailed;
        }

        /// <summary>
        /// Sends an evidence-lock operation unless this translator is marked incompatible.
        /// </summary>
        public override void Visit(EvidenceLockCommand command)
        {
            // Null is rejected with an exception because Visit is public and may be called without
            // going through Translate.
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            // Returning right after the report prevents the proxy call below.
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }

            // CommandAction is the one value converted to a DTO; the remaining fields go across
            // unchanged.
            _recorderCommunication.PerformEvidenceLockOperation(command.Token, _callContextInfo, command.Id, command.NewStickerId, command.DeviceIds,
                command.ReferenceId, command.Header, command.StartTime, command.EndTime, command.ExpiryDate, command.Group, command.AddedBy,
                VideoOS.Common.Integration.Communication.Internal.DtoConvert.ToEvidenceLockActionDto(command.CommandAction));
        }

        /// <summary>
        /// Sends evidence-lock restore entries unless this translator is marked incompatible.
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

            // RestoreData is projected through EvidenceLockRestoreDataDto.Create in source order
            // and turned into an array before the call; no entries means an empty array, still
            // sent.
            _recorderCommunication.RestoreEvidenceLock(command.Token, _callContextInfo,
                command.RestoreData.Select(EvidenceLockRestoreDataDto.Create).ToArray());
        }

        /// <inheritdoc />
        public override void Visit(TriggerCustomEventCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));
            // The event becomes a DTO and is sent without any incompatible check.
            var dto = TriggerEventDto.Create(command.TriggerEvent);
            _recorderCommunication.TriggerCustomEvent(command.Token, _callContextInfo, dto);
        }

        /// <inheritdoc />
        public override void Visit(TriggerEventAsGlobalCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // Adds the source id to the custom-event shape; also not gated by the incompatible
            // flag.
            _recorderCommunication.TriggerEventAsGlobal(command.Token, _callContextInfo, command.SourceId, TriggerEventDto.Create(command.TriggerEvent));
        }

        /// <inheritdoc />
        public override void Visit(ExecuteRuleActionsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // Sizing to the source keeps positions aligned. Example: two requests give requests[0]
            // and requests[1] built from the matching source items; an empty source gives an empty
            // array and ExecuteRuleActions still runs.
            RuleActionExecutionRequestDto[] requests = new RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];
            for (int i = 0; i < command.RuleActionExecutionRequests.Length; i++)
            {
                requests[i] = RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[i]);
            }

            // SenderUtcTime travels unconverted next to the converted request array.
            _recorderCommunication.ExecuteRuleActions(command.Token, _callContextInfo, command.SourceId, requests, command.SenderUtcTime);
        }

        /// <inheritdoc />
        public override void Visit(ServerFileSystemOperationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // The server type and operation enums are converted through DTO extensions; server id
            // and path are sent as is.
            ServerFileSystemServerTypeDto serverTypeDto = command.ServerType.ToServerFileSystemServerTypeDto();
            ServerFileSystemOperationDto operationDto = command.Operation.ToServerFileSystemOperationDto();
            _recorderCommunication.PerformFileSystemOperation(command.Token, _callContextInfo, command.ServerId, serverTypeDto, operationDto, command.Path);
        }

        /// <inheritdoc />
        public override void Visit(ActivateArchivingCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // Archiving needs only the storage id besides token and context, and ignores the
            // incompatible flag.
            _recorderCommunication.ActivateArchiving(command.Token, _callContextInfo, command.ArchiveStorageId);
        }

        /// <inheritdoc />
        public override void Visit(RecorderAttachCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // The if/else form has the same effect as the early returns above: no proxy call when
            // the flag is set.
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
                // The operation enum is the only conversion; the credential, driver, address and
                // hosted-scan values are passed unchanged.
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
                // SystemConfigurationDto is already a DTO, so nothing is converted before
                // forwarding.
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
                // Address, user name, password and driver settings are forwarded without any
                // checking in this class.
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
                // The PTZ reserve, release and stop calls each send a device id and the user
                // token. No session state lives in this translator, so each call is independent.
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
                // Sends both recorder and device ids, whereas the PTZ calls send only a device id.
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
                // The operation type becomes its DTO, and DeviceIds and TrackIds are materialised
                // as arrays so the proxy always gets arrays.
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
                // TimeoutSeconds is sent as provided, with no bounds check in this translator.
                _recorderCommunication.PrepareMoveHardware(command.Token, _callContextInfo, command.HardwareId, command.TimeoutSeconds);
            }
        }
    }
}
