/*
 * Turns commands into calls on an IRecorderComm122 proxy by acting as a visitor. Translate hands a
 * new translator to the command's Accept, and the Visit overload for the command's type unpacks
 * its fields. It converts enums and collections into DTOs through DtoConvert and the DTO Create
 * factories, then calls the matching proxy method with the command's Token and the stored call
 * context. When the translator is built as incompatible, most overloads pass the command to
 * OnCommandNotSupported instead of calling the proxy. The event-trigger, rule-action, file-system
 * and archiving overloads forward regardless. Translate returns false when its failure callback is
 * invoked or the command cannot be visited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Communication.Internal;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Provides translation from command to command through interface
    /// </summary>
    public class CommandTranslator122 : CommonCommandVisitorBase
    {
        /// <summary>
        /// Proxy that receives every forwarded call; it is set once in the constructor and never
        /// reassigned.
        /// </summary>
        private IRecorderComm122 _recorderCommunication;
        /// <summary>
        /// Caller context passed as the second argument of every proxy call made here. In the bulk
        /// trigger it describes only the outer call, while each package carries its own context.
        /// </summary>
        private CommunicationCallContextDto _callContextInfo;
        /// <summary>
        /// When true, the overloads that check it skip the proxy and hand the command to
        /// OnCommandNotSupported. It is fixed for the translator's lifetime, so one translator
        /// treats every command alike.
        /// </summary>
        private bool _incompatible;
        /// <summary>
        /// Initialize translator
        /// </summary>
        /// <param name="recorderCommunication">Interface for calls</param>
        /// <param name="callContextInfo">Call context information</param>
        /// <param name="incompatible">True if command is incompatible with version of interface</param>
        /// <param name="onCommandNotSupported">Callback, if command is not supported</param>
        public CommandTranslator122(IRecorderComm122 recorderCommunication, CommunicationCallContextDto callContextInfo, bool incompatible, Action<IVisitableCommand> onCommandNotSupported) : base(onCommandNotSupported)
        {
            _recorderCommunication = recorderCommunication;
            _callContextInfo = callContextInfo;
            _incompatible = incompatible;
        }

        /// <summary>
        /// Translates command with proxy object.
        /// </summary>
        /// <param name="command">Command to translate</param>
        /// <param name="proxyObject">Proxy Object</param>
        /// <param name="callContextInfo">Call context information</param>
        /// <param name="incompatible">True if command is incompatible with version of interface</param>
        /// <returns>True on success</returns>
        public static bool Translate(CommandBase command, IRecorderComm122 proxyObject, CommunicationCallContextDto callContextInfo, bool incompatible)
        {
            // Starts false and is only ever set to true: by the unsupported-command callback
            // below, or when the command cannot be visited.
            var translationFailed = false;
            // The as cast yields null both for a null command and for a CommandBase that does not
            // implement IVisitableCommand. Both cases reach the else branch and return false
            // rather than throwing.
            var visitableCommand = command as IVisitableCommand;

            if (visitableCommand != null)
            {
                // A fresh translator is built for each call. The lambda captures the local
                // translationFailed, so a report made through the callback during Accept is seen
                // when the return value is computed.
                visitableCommand.Accept(new CommandTranslator122(proxyObject, callContextInfo, incompatible, c =>
                {
                    translationFailed = true;
                }));
            }
            else
            {
                translationFailed = true;
            }
            // Example: a visitable command handled while incompatible is false returns true, while
            // a null command or one reported through the callback returns false. Exceptions thrown
            // by the proxy are not caught here and reach the caller instead of producing false.
            return !translationFailed;
        }

        public override void Visit(EvidenceLockCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            // The incompatible check follows the null check, so a null argument still throws on an
            // incompatible translator. It also precedes any conversion, so nothing is converted
            // for a command that will not be sent.
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }

            // Only the command action is mapped to its DTO form; every other field is forwarded
            // unchanged, in the order the proxy method takes them.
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

            // Each restore entry is converted with EvidenceLockRestoreDataDto.Create and collected
            // with ToArray before the call, keeping the input order. An empty RestoreData gives an
            // empty array.
            _recorderCommunication.RestoreEvidenceLock(command.Token, _callContextInfo,
                command.RestoreData.Select(EvidenceLockRestoreDataDto.Create).ToArray());
        }

        /// <inheritdoc/>
        public override void Visit(TriggerCustomEventBulkCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            // Builds one package per inner command, in the order Commands yields them. No
            // incompatible check is made, so this command is forwarded whatever the translator's
            // flag.
            List<TriggerEventCommandPackageDto> packages = new List<TriggerEventCommandPackageDto>();
            foreach (var cp in command.Commands)
            {
                // Each package gets a new CommunicationCallContextDto built from the inner
                // command's own user SID, domain account name and location IP address. This keeps
                // each event's caller identity separate from the outer context.
                TriggerEventCommandPackageDto tp = new TriggerEventCommandPackageDto(cp.CommandBase, new CommunicationCallContextDto(cp.CallContextInfo.UserSid, cp.CallContextInfo.UserDomainAccountName, cp.CallContextInfo.LocationIPAddress));
                packages.Add(tp);
            }
            // Token and outer context belong to the bulk command itself. With zero inner commands,
            // an empty array is still sent.
            _recorderCommunication.TriggerCustomEventBulkCommand(command.Token, _callContextInfo, packages.ToArray());
        }
        /// <inheritdoc/>
        public override void Visit(TriggerEventAsGlobalCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            // Forwarded without an incompatible check; the trigger event is converted with
            // TriggerEventDto.Create first.
            _recorderCommunication.TriggerEventAsGlobal(command.Token, _callContextInfo, command.SourceId, TriggerEventDto.Create(command.TriggerEvent));
        }
        /// <inheritdoc/>
        public override void Visit(ExecuteRuleActionsCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            // The DTO array has exactly the length of the request array, so zero requests give an
            // empty array.
            var ruleActionExecutionRequestDtoArray = new RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];
            for (int i = 0; i < command.RuleActionExecutionRequests.Length; i++)
            {
                // Index i of the result is built from index i of the input, so order and count
                // match.
                ruleActionExecutionRequestDtoArray[i] = RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[i]);
            }
            _recorderCommunication.ExecuteRuleActions(command.Token, _callContextInfo, command.SourceId, ruleActionExecutionRequestDtoArray, command.SenderUtcTime);
        }
        /// <inheritdoc/>
        public override void Visit(ServerFileSystemOperationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            // Both the server type and the operation are converted to their DTO enums before the
            // call. This overload ignores the incompatible flag.
            var serverType = DtoConvert.ToServerFileSystemServerTypeDto(command.ServerType);
            var operation = DtoConvert.ToServerFileSystemOperationDto(command.Operation);
            _recorderCommunication.PerformFileSystemOperation(command.Token, _callContextInfo, command.ServerId, serverType, operation, command.Path);
        }
        /// <inheritdoc/>
        public override void Visit(ActivateArchivingCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            // Forwarded without an incompatible check; only the archive storage id goes with the
            // token and context.
            _recorderCommunication.ActivateArchiving(command.Token, _callContextInfo, command.ArchiveStorageId);
        }
        /// <inheritdoc/>
        public override void Visit(RecorderAttachCommand command)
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
            _recorderCommunication.RecorderAttach(command.Token, _callContextInfo);
        }
        /// <inheritdoc/>
        public override void Visit(HardwareScanCommand command)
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
            // Only the scan operation needs conversion. Credentials, driver lists, address data
            // and hosted scan parameters pass through unchanged.
            var operationConverted = DtoConvert.ToHardwareScanOperationDto(command.Operation);
            _recorderCommunication.HardwareScan(command.Token, _callContextInfo, command.RecorderId, command.SessionId, operationConverted, command.CredentialsXml, command.UseDefaultCredentials, command.PrioritizedDriversXml, command.SelectedDriversXml, command.AddressIntervalsXml, command.AddressDriverPairsXml, command.HostedScanParametersXml);
        }

        /// <inheritdoc/>
        public override void Visit(ReplaceHardwareUpdateSystemConfigurationCommand command)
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
            // The configuration is already a DTO on the command and is forwarded without
            // conversion. The security configuration and security token overloads below do the
            // same.
            var systemConfigurationDto = command.SystemConfigurationDto;
            _recorderCommunication.ReplaceHardwareUpdateSystemConfiguration(command.Token, _callContextInfo, systemConfigurationDto);
        }
        /// <inheritdoc/>
        public override void Visit(UpdateSystemConfigurationCommand command)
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
            var systemConfigurationDto = command.SystemConfigurationDto;
            _recorderCommunication.UpdateSystemConfiguration(command.Token, _callContextInfo, systemConfigurationDto);
        }
        /// <inheritdoc/>
        public override void Visit(UpdateSecurityConfigurationCommand command)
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
            var securityConfigurationDto = command.SecurityConfigurationDto;
            _recorderCommunication.UpdateSecurityConfiguration(command.Token, _callContextInfo, securityConfigurationDto);
        }

        /// <inheritdoc/>
        public override void Visit(UpdateUserSecurityTokensCommand command)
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
            var securityTokensDto = command.SecurityTokensDto;
            _recorderCommunication.UpdateUserSecurityTokens(command.Token, _callContextInfo, securityTokensDto);
        }
        ///<inheritdoc/>
        public override void Visit(HardwareSetupInformationCommand command)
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
            // Connection details, including the password, are forwarded exactly as the command
            // holds them.
            _recorderCommunication.GetHardwareSetupInformation(command.Token, _callContextInfo, command.RecorderId, command.Uri, command.UserName, command.Password, command.CustomDriverData, command.DriverNumber, command.AcceptMacAddress, command.AacSupported);
        }
        ///<inheritdoc/>
        public override void Visit(GetAbsolutePtzPositionCommand command)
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
            _recorderCommunication.GetAbsolutePtzPosition(command.Token, _callContextInfo, command.DeviceId);
        }
        ///<inheritdoc/>
        public override void Visit(PtzReserveSessionCommand command)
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
            // The reserve, release and stop overloads send the same values, the device id and the
            // user token, and differ only in the proxy method they call.
            _recorderCommunication.PtzReserveSession(command.Token, _callContextInfo, command.DeviceId, command.UserToken);
        }
        ///<inheritdoc/>
        public override void Visit(PtzReleaseSessionCommand command)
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
            _recorderCommunication.PtzReleaseSession(command.Token, _callContextInfo, command.DeviceId, command.UserToken);
        }
        ///<inheritdoc/>
        public override void Visit(PtzStopSessionCommand command)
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
            _recorderCommunication.PtzStopSession(command.Token, _callContextInfo, command.DeviceId, command.UserToken);
        }
        ///<inheritdoc/>
        public override void Visit(SynchronizeDevicePresetsCommand command)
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
            _recorderCommunication.SynchronizeDevicePresets(command.Token, _callContextInfo, command.RecorderId, command.DeviceId);
        }
        /// <inheritdoc/>
        public override void Visit(DatabaseOperationCommand command)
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
            // The operation type is converted, and both id collections are turned into arrays with
            // ToArray, so the proxy receives arrays whatever collection types the command exposes.
            var databaseOperationType = DtoConvert.ToDatabaseOperationDto(command.DatabaseOperationType);
            var deviceIds = command.DeviceIds.ToArray();
            var trackIds = command.TrackIds.ToArray();
            _recorderCommunication.PerformDatabaseOperation(command.Token, _callContextInfo, databaseOperationType, command.RecorderId, command.StorageId, command.ArchiveId, command.Path, command.NewPath, command.ArchiveDefinition, command.DeviceId, deviceIds, trackIds);
        }
        /// <inheritdoc/>
        public override void Visit(PrepareMoveHardwareCommand command)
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
            // The timeout goes through in seconds, unchanged from the command.
            _recorderCommunication.PrepareMoveHardware(command.Token, _callContextInfo, command.HardwareId, command.TimeoutSeconds);
        }

    }
}
