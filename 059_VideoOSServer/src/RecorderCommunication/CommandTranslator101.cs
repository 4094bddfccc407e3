using System;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Communication.Internal;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Command visitor to translate commands into calls on the recorder in protocol version 1.0.1
    /// </summary>
    public class CommandTranslator101 : CommonCommandVisitorBase
    {
        /// <summary>
        /// Proxy for protocol 1.0.1; it differs from 1.0.0 only in the database operation call
        /// below.
        /// </summary>
        private readonly IRecorderComm101 _recorderCommunication;
        /// <summary>
        /// The same call context is passed with every call this instance makes.
        /// </summary>
        private readonly CommunicationCallContextDto _callContextInfo;
        /// <summary>
        /// When true, every command gated below is reported as unsupported instead of being sent.
        /// </summary>
        private readonly bool _incompatible;

        /// <summary>
        /// An object to translate commands into, not incorporating version number translations
        /// </summary>
        /// <param name="recorderCommunication">The object implementing the IRecorderComm101-interface</param>
        /// <param name="callContextInfo">Information about the call context, e.g. communication id and user name to be used in the communication</param>
        public CommandTranslator101(IRecorderComm101 recorderCommunication, CommunicationCallContextDto callContextInfo, bool incompatible, Action<IVisitableCommand> onCommandNotSupported) : base(onCommandNotSupported)
        {
            // Arguments are stored without null checks; a null proxy fails only when a command
            // reaches it.
            _recorderCommunication = recorderCommunication;
            _callContextInfo = callContextInfo;
            _incompatible = incompatible;
        }

        /// <summary>
        /// This call will translate the command to an equivalent call on the proxyObject/IRecorderComm101-interface
        /// </summary>
        /// <param name="command">The command to translate</param>
        /// <param name="proxyObject">The proxy object to apply the translated command to</param>
        /// <param name="callContextInfo">Information about the call context, e.g. communication id and user name to be used in the communication</param>
        /// <param name="incompatible">True if the connection seems to be incompatible with version where a command was introduced</param>
        /// <returns>True if command was translated fully, false otherwise</returns>
        /// <exception cref="ArgumentNullException">command</exception>
        public static bool Translate(CommandBase command, IRecorderComm101 proxyObject, CommunicationCallContextDto callContextInfo, bool incompatible)
        {
            // Set only by the unsupported-command callback or by the non-visitable branch, so a
            // false result means one of those two paths ran.
            var translationFailed = false;
            // A null command is not an IVisitableCommand, so it takes the else branch and makes
            // this return false rather than throw.
            if (command is IVisitableCommand visitableCommand)
                visitableCommand.Accept(new CommandTranslator101(proxyObject, callContextInfo, incompatible, c => { translationFailed = true; }));
            else
                translationFailed = true;
            // Proxy exceptions are not caught; they reach the caller rather than becoming false.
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
        /// Visits each subtype of the command type in VideoOS.Common.Integration.Command
        /// </summary>
        /// <param name="command">The subtype of the command-class as entered by the caller to the plugin class</param>
        public override void Visit(TriggerCustomEventCommand command)
        {
            // Every later line reads the command, so the null check comes first.
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // Not gated by the incompatible flag; sent even to a connection marked incompatible.
            var triggerEventDto = TriggerEventDto.Create(command.TriggerEvent);
            _recorderCommunication.TriggerCustomEvent(command.Token, _callContextInfo, triggerEventDto);
        }

        /// <summary>
        /// Visits each subtype of the command type in VideoOS.Common.Integration.Command
        /// </summary>
        /// <param name="command">The subtype of the command-class as entered by the caller to the plugin class</param>
        public override void Visit(TriggerEventAsGlobalCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // Also sent whatever the incompatible flag says.
            _recorderCommunication.TriggerEventAsGlobal(command.Token, _callContextInfo, command.SourceId, TriggerEventDto.Create(command.TriggerEvent));
        }

        /// <summary>
        /// Visits each subtype of the command type in VideoOS.Common.Integration.Command
        /// </summary>
        /// <param name="command">The subtype of the command-class as entered by the caller to the plugin class</param>
        public override void Visit(ExecuteRuleActionsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // An empty request list gives an empty array; a null list throws before any remote
            // call.
            var requests = new RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];
            for (var i = 0; i < command.RuleActionExecutionRequests.Length; i++)
            {
                // Index i maps to index i, keeping the order of the requests.
                requests[i] = RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[i]);
            }
            _recorderCommunication.ExecuteRuleActions(command.Token, _callContextInfo, command.SourceId,requests, command.SenderUtcTime);
        }

        /// <summary>
        /// Visits each subtype of the command type in VideoOS.Common.Integration.Command
        /// </summary>
        /// <param name="command">The subtype of the command-class as entered by the caller to the plugin class</param>
        public override void Visit(ServerFileSystemOperationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // The conversions run before the remote call, so a value they cannot convert stops the
            // command before anything is sent.
            var serverTypeDto = DtoConvert.ToServerFileSystemServerTypeDto(command.ServerType);
            var operationDto = DtoConvert.ToServerFileSystemOperationDto(command.Operation);
            _recorderCommunication.PerformFileSystemOperation(command.Token, _callContextInfo, command.ServerId, serverTypeDto,
                operationDto, command.Path);

        }

        /// <summary>
        /// Visits each subtype of the command type in VideoOS.Common.Integration.Command
        /// </summary>
        /// <param name="command">The subtype of the command-class as entered by the caller to the plugin class</param>
        public override void Visit(ActivateArchivingCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));
            // Not gated by the incompatible flag.
            _recorderCommunication.ActivateArchiving(command.Token, _callContextInfo, command.ArchiveStorageId);
        }

        /// <summary>
        /// Visits each subtype of the command type in VideoOS.Common.Integration.Command
        /// </summary>
        /// <param name="command">The subtype of the command-class as entered by the caller to the plugin class</param>
        public override void Visit(RecorderAttachCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // Every command from here on is gated: when incompatible, the callback marks the
            // translation failed and nothing is sent.
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                // Returning keeps the remote call from running after the command was reported
                // unsupported.
                return;
            }

            _recorderCommunication.RecorderAttach(command.Token, _callContextInfo);
        }

        /// <summary>
        /// Visits each subtype of the command type in VideoOS.Common.Integration.Command
        /// </summary>
        /// <param name="command">The subtype of the command-class as entered by the caller to the plugin class</param>
        public override void Visit(HardwareScanCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }

            // The operation is converted; the XML arguments are passed through unchanged.
            var operationDto = DtoConvert.ToHardwareScanOperationDto(command.Operation);
            _recorderCommunication.HardwareScan(command.Token, _callContextInfo,
                command.RecorderId, command.SessionId, operationDto,
                command.CredentialsXml, command.UseDefaultCredentials, command.PrioritizedDriversXml,
                command.SelectedDriversXml, command.AddressIntervalsXml, command.AddressDriverPairsXml,
                command.HostedScanParametersXml);
        }

        /// <summary>
        /// Visits each subtype of the command type in VideoOS.Common.Integration.Command
        /// </summary>
        /// <param name="command">The subtype of the command-class as entered by the caller to the plugin class</param>
        public override void Visit(ReplaceHardwareUpdateSystemConfigurationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }

            _recorderCommunication.ReplaceHardwareUpdateSystemConfiguration(command.Token, _callContextInfo, command.SystemConfigurationDto);
        }

        /// <summary>
        /// Visits each subtype of the command type in VideoOS.Common.Integration.Command
        /// </summary>
        /// <param name="command">The subtype of the command-class as entered by the caller to the plugin class</param>
        public override void Visit(UpdateSystemConfigurationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }

            _recorderCommunication.UpdateSystemConfiguration(command.Token, _callContextInfo, command.SystemConfigurationDto);
        }

        /// <summary>
        /// Visits each subtype of the command type in VideoOS.Common.Integration.Command
        /// </summary>
        /// <param name="command">The subtype of the command-class as entered by the caller to the plugin class</param>
        public override void Visit(UpdateSecurityConfigurationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }

            _recorderCommunication.UpdateSecurityConfiguration(command.Token, _callContextInfo, command.SecurityConfigurationDto);
        }

        /// <summary>
        /// Visits each subtype of the command type in VideoOS.Common.Integration.Command
        /// </summary>
        /// <param name="command">The subtype of the command-class as entered by the caller to the plugin class</param>
        public override void Visit(UpdateUserSecurityTokensCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }

            _recorderCommunication.UpdateUserSecurityTokens(command.Token, _callContextInfo, command.SecurityTokensDto);
        }

        /// <summary>
        /// Visits each subtype of the command type in VideoOS.Common.Integration.Command
        /// </summary>
        /// <param name="command">The subtype of the command-class as entered by the caller to the plugin class</param>
        public override void Visit(HardwareSetupInformationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }

            // The credentials are passed as given; nothing here checks or changes them.
            _recorderCommunication.GetHardwareSetupInformation(command.Token, _callContextInfo, command.RecorderId,
            command.Uri, command.UserName, command.Password, command.CustomDriverData, command.DriverNumber,
            command.AcceptMacAddress, command.AacSupported);
        }

        /// <summary>
        /// Visits each subtype of the command type in VideoOS.Common.Integration.Command
        /// </summary>
        /// <param name="command">The subtype of the command-class as entered by the caller to the plugin class</param>
        public override void Visit(GetAbsolutePtzPositionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }

            _recorderCommunication.GetAbsolutePtzPosition(command.Token, _callContextInfo, command.DeviceId);
        }

        /// <summary>
        /// Visits each subtype of the command type in VideoOS.Common.Integration.Command
        /// </summary>
        /// <param name="command">The subtype of the command-class as entered by the caller to the plugin class</param>
        public override void Visit(PtzReserveSessionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // Reserve, release and stop all send the device id with the user token.
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }

            _recorderCommunication.PtzReserveSession(command.Token, _callContextInfo, command.DeviceId, command.UserToken);
        }

        /// <summary>
        /// Visits each subtype of the command type in VideoOS.Common.Integration.Command
        /// </summary>
        /// <param name="command">The subtype of the command-class as entered by the caller to the plugin class</param>
        public override void Visit(PtzReleaseSessionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }

            _recorderCommunication.PtzReleaseSession(command.Token, _callContextInfo, command.DeviceId, command.UserToken);
        }

        /// <summary>
        /// Visits each subtype of the command type in VideoOS.Common.Integration.Command
        /// </summary>
        /// <param name="command">The subtype of the command-class as entered by the caller to the plugin class</param>
        public override void Visit(PtzStopSessionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }

            _recorderCommunication.PtzStopSession(command.Token, _callContextInfo, command.DeviceId, command.UserToken);
        }

        /// <summary>
        /// Visits each subtype of the command type in VideoOS.Common.Integration.Command
        /// </summary>
        /// <param name="command">The subtype of the command-class as entered by the caller to the plugin class</param>
        public override void Visit(SynchronizeDevicePresetsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }

            _recorderCommunication.SynchronizeDevicePresets(command.Token, _callContextInfo, command.RecorderId, command.DeviceId);
        }

        /// <summary>
        /// Visits each subtype of the command type in VideoOS.Common.Integration.Command
        /// </summary>
        /// <param name="command">The subtype of the command-class as entered by the caller to the plugin class</param>
        public override void Visit(DatabaseOperationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }

            // The enum is converted before the id lists are copied.
            var databaseOperationDto = DtoConvert.ToDatabaseOperationDto(command.DatabaseOperationType);
            var deviceIds = command.DeviceIds.ToArray();
            // Track ids are what 1.0.1 adds over 1.0.0. Like the device ids, they are copied into
            // an array, and a null list throws ArgumentNullException before the call.
            var trackIds = command.TrackIds.ToArray();
            _recorderCommunication.PerformDatabaseOperation(command.Token, _callContextInfo, databaseOperationDto,
                command.RecorderId, command.StorageId, command.ArchiveId, command.Path,
                command.NewPath, command.ArchiveDefinition, command.DeviceId, deviceIds, trackIds);
        }

        /// <summary>
        /// Visits each subtype of the command type in VideoOS.Common.Integration.Command
        /// </summary>
        /// <param name="command">The subtype of the command-class as entered by the caller to the plugin class</param>
        public override void Visit(PrepareMoveHardwareCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }

            // The timeout stays in seconds as the command holds it.
            _recorderCommunication.PrepareMoveHardware(command.Token, _callContextInfo, command.HardwareId, command.TimeoutSeconds);
        }
    }
}
