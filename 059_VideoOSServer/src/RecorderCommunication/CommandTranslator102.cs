/*
 * Turns platform commands into calls on a recorder proxy of the IRecorderComm102 shape, using the
 * visitor pattern. The static Translate entry point builds one translator per command, holding the
 * proxy, the call context and an incompatibility flag. It then lets the command dispatch itself to
 * the matching Visit overload. Each overload converts command fields into the DTO forms the proxy
 * takes and forwards them with the shared call context. When the incompatibility flag is set, most
 * overloads skip the proxy and report the command as not supported, and Translate turns that into
 * a false result.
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
    /// Each overload maps one command type to one proxy method; instances carry per-call state and
    /// are built fresh by Translate for a single command.
    /// </summary>
    public class CommandTranslator102 : CommonCommandVisitorBase
    {
        /// <summary>
        /// Receives every forwarded call; set once in the constructor and never replaced.
        /// </summary>
        private IRecorderComm102 _recorderCommunication;
        /// <summary>
        /// Passed unchanged as the second argument of every proxy call this class makes.
        /// </summary>
        private CommunicationCallContextDto _callContextInfo;
        /// <summary>
        /// When true, every overload except the custom-event, global-event, rule-action,
        /// file-system and archiving ones reports the command as not supported instead of calling
        /// the proxy.
        /// </summary>
        private bool _incompatible;

        /// <summary>
        /// The callback goes to the base class, whose OnCommandNotSupported hook the overloads
        /// below call when they refuse a command; the other arguments are stored without null
        /// checks.
        /// </summary>
        public CommandTranslator102(IRecorderComm102 recorderCommunication, CommunicationCallContextDto callContextInfo, bool incompatible, Action<IVisitableCommand> onCommandNotSupported) : base(onCommandNotSupported)
        {
            _recorderCommunication = recorderCommunication;
            _callContextInfo = callContextInfo;
            _incompatible = incompatible;
        }

        /// <summary>
        /// Returns true when the command was dispatched and nothing reported it as unsupported. A
        /// command that does not implement IVisitableCommand returns false without the proxy being
        /// touched. Exceptions from the null checks or from the proxy are not caught here and reach
        /// the caller.
        /// </summary>
        public static bool Translate(CommandBase command, IRecorderComm102 proxyObject, CommunicationCallContextDto callContextInfo,
            bool incompatible)
        {
            // Captured by the callback below and stays false unless a refusal is reported.
            var translationFailed = false;

            if (command is IVisitableCommand visitableCommand)
            {
                // The lambda ignores the command it is handed and only records that a refusal
                // happened, so one refusal or several give the same false result.
                visitableCommand.Accept(new CommandTranslator102(proxyObject, callContextInfo, incompatible, c => { translationFailed = true;}));
            }
            else
            {
                // Commands outside the visitor scheme count as untranslatable.
                translationFailed = true;
            }

            // Read after Accept returns, so a refusal reported during dispatch yields false.
            return translationFailed == false;
        }

        /// <summary>
        /// The command's action is converted to its DTO form through DtoConvert, while ids, device
        /// ids, times, header, group and author pass through as they are.
        /// </summary>
        public override void Visit(EvidenceLockCommand command)
        {
            // The null check comes before the incompatibility check in every overload, so a null
            // command throws even when the translator would refuse it.
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            // Refusing returns early, so the proxy is never called for this command on an
            // incompatible recorder.
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }

            _recorderCommunication.PerformEvidenceLockOperation(command.Token, _callContextInfo, command.Id, command.NewStickerId, command.DeviceIds,
                command.ReferenceId, command.Header, command.StartTime, command.EndTime, command.ExpiryDate, command.Group, command.AddedBy,
                VideoOS.Common.Integration.Communication.Internal.DtoConvert.ToEvidenceLockActionDto(command.CommandAction));
        }

        /// <summary>
        /// Converts each restore entry to a DTO and forwards them as one array.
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

            // ToArray converts all entries before the proxy call, so a failing conversion stops
            // the call; two restore entries become a two-element DTO array in the same order.
            _recorderCommunication.RestoreEvidenceLock(command.Token, _callContextInfo,
                command.RestoreData.Select(EvidenceLockRestoreDataDto.Create).ToArray());
        }

        /// <summary>
        /// Forwarded regardless of the incompatibility flag.
        /// </summary>
        public override void Visit(TriggerCustomEventCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // The proxy receives this converted DTO, not the command's own event object.
            var triggerEventDto = TriggerEventDto.Create(command.TriggerEvent);
            _recorderCommunication.TriggerCustomEvent(command.Token, _callContextInfo, triggerEventDto);
        }

        /// <summary>
        /// Like the custom-event overload but also passes the source id, and likewise ignores the
        /// incompatibility flag.
        /// </summary>
        public override void Visit(TriggerEventAsGlobalCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            _recorderCommunication.TriggerEventAsGlobal(command.Token, _callContextInfo, command.SourceId,
                TriggerEventDto.Create(command.TriggerEvent));
        }

        /// <summary>
        /// Forwards the converted requests with the source id and sender UTC time; not gated by the
        /// incompatibility flag.
        /// </summary>
        public override void Visit(ExecuteRuleActionsCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // Sized to the request count so indexes match one to one; an empty request array
            // yields an empty DTO array and the proxy is still called.
            var ruleActionExecutionRequests = new RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];
            // Three requests, for example, fill slots 0, 1 and 2 in the same order as the command.
            for (var i = 0; i < command.RuleActionExecutionRequests.Length; i++)
            {
                ruleActionExecutionRequests[i] =
                    RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[i]);
            }
            _recorderCommunication.ExecuteRuleActions(command.Token, _callContextInfo, command.SourceId, ruleActionExecutionRequests, command.SenderUtcTime);
        }

        /// <summary>
        /// Not gated by the incompatibility flag; server id and path pass through unchanged.
        /// </summary>
        public override void Visit(ServerFileSystemOperationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // Both the server type and the operation are mapped to DTO enums before the call.
            var serverTypeDto = DtoConvert.ToServerFileSystemServerTypeDto(command.ServerType);
            var operationDto = DtoConvert.ToServerFileSystemOperationDto(command.Operation);

            _recorderCommunication.PerformFileSystemOperation(command.Token, _callContextInfo, command.ServerId, serverTypeDto, operationDto, command.Path);
        }

        /// <summary>
        /// Only the archive storage id travels with the token and context; also ignores the
        /// incompatibility flag.
        /// </summary>
        public override void Visit(ActivateArchivingCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            _recorderCommunication.ActivateArchiving(command.Token, _callContextInfo, command.ArchiveStorageId);
        }

        /// <summary>
        /// Sends just the token and call context when the recorder is compatible.
        /// </summary>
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
            // Only the operation is converted; credentials, driver lists, address ranges and
            // hosted-scan parameters are XML strings passed on without parsing here.
            var dtoOperation = DtoConvert.ToHardwareScanOperationDto(command.Operation);
            _recorderCommunication.HardwareScan(command.Token, _callContextInfo, command.RecorderId, command.SessionId, 
                dtoOperation, command.CredentialsXml, command.UseDefaultCredentials, command.PrioritizedDriversXml, command.SelectedDriversXml, 
                command.AddressIntervalsXml, command.AddressDriverPairsXml, command.HostedScanParametersXml);
        }

        /// <summary>
        /// The system configuration DTO is taken from the command as is, with no conversion.
        /// </summary>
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

            _recorderCommunication.ReplaceHardwareUpdateSystemConfiguration(command.Token, _callContextInfo, command.SystemConfigurationDto);
        }

        /// <summary>
        /// Same shape as the replace overload, but calls the proxy's plain update method.
        /// </summary>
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

            _recorderCommunication.UpdateSystemConfiguration(command.Token, _callContextInfo, command.SystemConfigurationDto);
        }

        /// <summary>
        /// The security configuration DTO is forwarded as is when the recorder is compatible.
        /// </summary>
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

            _recorderCommunication.UpdateSecurityConfiguration(command.Token, _callContextInfo, command.SecurityConfigurationDto);
        }

        /// <summary>
        /// The security tokens DTO is forwarded as is when the recorder is compatible.
        /// </summary>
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

            _recorderCommunication.UpdateUserSecurityTokens(command.Token, _callContextInfo, command.SecurityTokensDto);
        }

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

            // Connection details, driver data and the MAC address and AAC flags go straight to the
            // proxy; nothing is converted.
            _recorderCommunication.GetHardwareSetupInformation(command.Token, _callContextInfo, command.RecorderId,
                command.Uri, command.UserName, command.Password, command.CustomDriverData, command.DriverNumber, 
                command.AcceptMacAddress, command.AacSupported);
        }
        
        /// <summary>
        /// Any value the proxy call returns is not kept by this class, since the overload returns
        /// void.
        /// </summary>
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
        
        /// <summary>
        /// The three PTZ session overloads share one shape: a device id plus the user token of the
        /// session.
        /// </summary>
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
            
            _recorderCommunication.PtzReserveSession(command.Token, _callContextInfo, command.DeviceId, command.UserToken);
        }

        /// <summary>
        /// Uses the same device id and user token pair as the reserve overload.
        /// </summary>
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
        
        /// <summary>
        /// Same arguments as reserve and release; only the proxy method differs.
        /// </summary>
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
        
        /// <summary>
        /// Passes both the recorder id and the device id unchanged.
        /// </summary>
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
            
            // The operation type is mapped to its DTO enum before anything is sent.
            var datebaseOperationDto = DtoConvert.ToDatabaseOperationDto(command.DatabaseOperationType);
            // DeviceIds and TrackIds are copied into arrays before the call; a command with two
            // device ids and no track ids sends a two-element array and an empty one.
            var deviceIds = command.DeviceIds.ToArray();
            var trackIds = command.TrackIds.ToArray();

            _recorderCommunication.PerformDatabaseOperation(command.Token, _callContextInfo, datebaseOperationDto, command.RecorderId, command.StorageId,
                command.ArchiveId, command.Path, command.NewPath, command.ArchiveDefinition, command.DeviceId, deviceIds, trackIds);
        }
        
        /// <summary>
        /// Passes the hardware id and a timeout in seconds, both unchanged.
        /// </summary>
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

            _recorderCommunication.PrepareMoveHardware(command.Token, _callContextInfo, command.HardwareId, command.TimeoutSeconds);
        }
    }

}
