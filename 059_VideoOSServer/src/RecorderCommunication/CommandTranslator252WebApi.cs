/*
 * Turns server command objects into Web API requests for a recorder and sends them through an
 * ICommunicator. The static Translate method builds a fresh visitor for each command and
 * dispatches it with AcceptAsync, which calls the matching Visit overload. Each Visit overload
 * checks for null, may refuse the command, copies the command's fields into a request model,
 * attaches the shared call context and posts the model to a fixed route. When the recorder is
 * flagged incompatible at construction, most overloads refuse instead of sending. A refusal goes
 * through the callback given to the base class, which is how Translate learns that a command was
 * not carried out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Communication.Internal;
using VideoOS.Common.Integration.WebApi.Models.Recorder;
using VideoOS.Common.Integration.WebApi.Models.Server;
using SystemConfigurationModel = VideoOS.Common.Integration.WebApi.Models.Recorder.SystemConfigurationModel;
using SecurityConfigurationModel = VideoOS.Common.Integration.WebApi.Models.Recorder.SecurityConfigurationModel;
using GlobalEventModel = VideoOS.Common.Integration.WebApi.Models.Recorder.GlobalEventModel;
using ExecuteRuleActionsModel = VideoOS.Common.Integration.WebApi.Models.Recorder.ExecuteRuleActionsModel;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Visitor that maps each supported command type to one request model and one route. An
    /// instance only holds what it was constructed with, so it can be used for one translation and
    /// then thrown away.
    /// </summary>
    internal sealed class CommandTranslator252WebApi : CommonCommandVisitorBaseAsync
    {
        /// <summary>
        /// Transport for every request; each Visit overload awaits exactly one SendAsync or
        /// SendRawAsync call on it, unless it refuses the command.
        /// </summary>
        private ICommunicator _communicator;
        /// <summary>
        /// Call context of the current caller, copied onto every outgoing model, so the recorder
        /// sees who issued the command.
        /// </summary>
        private CommunicationCallContextDto _callContextInfo;
        /// <summary>
        /// When true, every overload that checks this flag reports its command as not supported and
        /// sends nothing. The bulk event, global event, rule action, file system, archiving and
        /// evidence lock overloads ignore it and always send.
        /// </summary>
        private bool _incompatible;

        /// <summary>
        /// Stores its arguments unchanged. The onCommandNotSupported callback goes to the base
        /// class and is invoked through OnCommandNotSupported when a command is refused.
        /// </summary>
        public CommandTranslator252WebApi(ICommunicator communicator, CommunicationCallContextDto callContextInfo, bool incompatible, Func<IVisitableCommandAsync, Task> onCommandNotSupported)
            : base(onCommandNotSupported)
        {
            _callContextInfo = callContextInfo;
            _incompatible = incompatible;
            _communicator = communicator;
        }
        /// <summary>
        /// Returns true when the command was handed to the communicator, and false when the command
        /// is not visitable or the visitor refused it. For example, a RecorderAttachCommand with
        /// incompatible set to true reaches OnCommandNotSupported, the lambda sets
        /// translationFailed, and the method returns false. An exception thrown by the communicator
        /// or by a null check is not caught here; it reaches the caller instead of producing false.
        /// </summary>
        public static async Task<bool> Translate(ICommunicator communicator, CommandBase command, CommunicationCallContextDto callContextInfo, bool incompatible)
        {
            // Local captured by the refusal lambda below; it stays false unless that lambda runs
            // or the command is not visitable.
            bool translationFailed = false;

            if (command is IVisitableCommandAsync visitableCommand)
            {
                // The lambda ignores which command was refused and only records that a refusal
                // happened, then completes at once so the awaiting Visit overload can return.
                await visitableCommand.AcceptAsync(new CommandTranslator252WebApi(communicator, callContextInfo, incompatible, (_) =>
                {
                    translationFailed = true;
                    return Task.CompletedTask;
                }));
            }
            else
                translationFailed = true;

            // Inverted so that true means success to the caller.
            return !translationFailed;
        }

        #region visitor methods
        /// <summary>
        /// Sends several custom events in one request. Each inner command keeps its own caller
        /// identity, rebuilt from that package's user SID, domain account name and IP address. The
        /// outer model carries the translator's call context. An empty Commands collection still
        /// sends a request with an empty list.
        /// </summary>
        public override async Task Visit(TriggerCustomEventBulkCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            List<TriggerEventCommandPackageDto> eventCommandPackages = new List<TriggerEventCommandPackageDto>();
            // A new CommunicationCallContextDto is built for each package from three fields, so
            // any other data on the package's CallContextInfo does not travel with it.
            foreach (VideoOS.Common.Integration.Command.CommandPackage commandPackage in command.Commands)
                eventCommandPackages.Add(new TriggerEventCommandPackageDto(commandPackage.CommandBase, new CommunicationCallContextDto(commandPackage.CallContextInfo.UserSid, commandPackage.CallContextInfo.UserDomainAccountName, commandPackage.CallContextInfo.LocationIPAddress)));

            BulkEventModel model = new BulkEventModel { Token = command.Token, EventCommands = eventCommandPackages, CallContext = _callContextInfo };

            await _communicator.SendAsync("api/commands/events/triggercustomeventbulk", model);
        }

        /// <summary>
        /// Raises one event as a global event. TriggerEventDto.Create converts the command's event
        /// into a DTO that can be serialized.
        /// </summary>
        public override async Task Visit(TriggerEventAsGlobalCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            GlobalEventModel model = new GlobalEventModel { Token = command.Token, SourceId = command.SourceId, EventCommand = TriggerEventDto.Create(command.TriggerEvent), CallContext = _callContextInfo };

            await _communicator.SendAsync("api/commands/events/triggerglobalevent", model);
        }

        /// <summary>
        /// Converts each rule action request to its DTO in the same order and sends them together
        /// with the sender's UTC time. A zero-length input sends an empty array.
        /// </summary>
        public override async Task Visit(ExecuteRuleActionsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            // The array is sized to match the input exactly, so index i of the output always
            // corresponds to index i of the command's requests.
            RuleActionExecutionRequestDto[] ruleActionExecutionRequests = new RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];
            for (int i = 0; i < command.RuleActionExecutionRequests.Length; i++)
            {
                ruleActionExecutionRequests[i] = RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[i]);
            }

            ExecuteRuleActionsModel model = new ExecuteRuleActionsModel { Token = command.Token, SourceId = command.SourceId, RuleActionExecutionRequest = ruleActionExecutionRequests, SenderUtcTime = command.SenderUtcTime, CallContext = _callContextInfo };

            await _communicator.SendAsync("api/commands/recorder/executeruleactions", model);
        }

        /// <summary>
        /// Asks a server to perform a file system operation on a path. Both the operation and the
        /// server type are enums converted to their DTO forms by DtoConvert before they are placed
        /// in the model.
        /// </summary>
        public override async Task Visit(ServerFileSystemOperationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            ServerFileSystemServerTypeDto serverType = DtoConvert.ToServerFileSystemServerTypeDto(command.ServerType);
            ServerFileSystemOperationDto operation = DtoConvert.ToServerFileSystemOperationDto(command.Operation);
            PerformFileSystemOperationModel model = new PerformFileSystemOperationModel { ServerId = command.ServerId, Operation = operation, ServerType = serverType, Path = command.Path, CallContext = _callContextInfo, Token = command.Token };

            await _communicator.SendAsync("api/commands/recorder/performfilesystemoperation", model);
        }

        /// <summary>
        /// Activates archiving for one archive storage, identified only by its ID.
        /// </summary>
        public override async Task Visit(ActivateArchivingCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            ActivateArchiveModel model = new ActivateArchiveModel { ArchiveStorageId = command.ArchiveStorageId, Token = command.Token, CallContext = _callContextInfo };

            await _communicator.SendAsync("api/commands/database/activatearchiving", model);
        }

        /// <summary>
        /// Shows the pattern that most overloads below follow: reject null with an exception,
        /// refuse when the recorder is incompatible, otherwise build the model and send it. The
        /// return after the refusal matters, because without it the refused command would still be
        /// sent.
        /// </summary>
        public override async Task Visit(RecorderAttachCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            RecorderAttachModel model = new RecorderAttachModel { CallContext = _callContextInfo, Token = command.Token };

            await _communicator.SendAsync("api/commands/recorder/attach", model);
        }

        /// <summary>
        /// Starts or controls a hardware scan. The XML fields are passed through as strings without
        /// parsing, and only the operation is converted, through DtoConvert.
        /// </summary>
        public override async Task Visit(HardwareScanCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The recorder ID, session ID and security options are copied alongside the XML so
            // that the recorder can match this request to a particular scan session.
            HardwareScanModel model = new HardwareScanModel {
                AddressDriverPairsXml = command.AddressDriverPairsXml,
                AddressIntervalsXml = command.AddressIntervalsXml,
                CredentialsXml = command.CredentialsXml,
                HardwareScanOperationDto = DtoConvert.ToHardwareScanOperationDto(command.Operation),
                HostedScanParametersXml = command.HostedScanParametersXml,
                PrioritizedDriversXml = command.PrioritizedDriversXml,
                RecorderId = command.RecorderId,
                SelectedDriversXml = command.SelectedDriversXml,
                SessionId = command.SessionId,
                Token = command.Token,
                UseDefaultCredentials = command.UseDefaultCredentials,
                UseSecurePort = command.UseSecurePort,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/hardware/scan", model);
        }

        /// <summary>
        /// Builds the same SystemConfigurationModel as the plain configuration update below. Only
        /// the route differs, so the recorder tells a hardware replacement apart from a normal
        /// update by the endpoint alone.
        /// </summary>
        public override async Task Visit(ReplaceHardwareUpdateSystemConfigurationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The model is built from the configuration DataSet, and the LastUpdate and NextUpdate
            // values come from the same DTO, so the data and its version stay together.
            SystemConfigurationModel model = new SystemConfigurationModel(command.SystemConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SystemConfigurationDto.LastUpdate,
                NextUpdate = command.SystemConfigurationDto.NextUpdate,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/configuration/replacehardware", model);
        }

        /// <summary>
        /// Pushes a new system configuration to the recorder. The model has the same shape as for a
        /// hardware replacement, but the route differs.
        /// </summary>
        public override async Task Visit(UpdateSystemConfigurationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            SystemConfigurationModel model = new SystemConfigurationModel(command.SystemConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SystemConfigurationDto.LastUpdate,
                NextUpdate = command.SystemConfigurationDto.NextUpdate,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/configuration/update", model);
        }

        /// <summary>
        /// Pushes the security configuration, using the same DataSet, LastUpdate and NextUpdate
        /// pattern as the system configuration but with its own model type and route.
        /// </summary>
        public override async Task Visit(UpdateSecurityConfigurationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            SecurityConfigurationModel model = new SecurityConfigurationModel(command.SecurityConfigurationDto.DataSet) { 
                Token = command.Token,
                LastUpdate = command.SecurityConfigurationDto.LastUpdate,
                NextUpdate = command.SecurityConfigurationDto.NextUpdate,
                CallContext = _callContextInfo};

            await _communicator.SendAsync("api/commands/configuration/securityupdate", model);
        }

        /// <summary>
        /// Sends updated user security tokens. The DTO is attached to the model as it is, without
        /// conversion.
        /// </summary>
        public override async Task Visit(UpdateUserSecurityTokensCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            SecurityUserTokensModel model = new SecurityUserTokensModel { Token = command.Token, SecurityTokensDto = command.SecurityTokensDto, CallContext = _callContextInfo };

            await _communicator.SendAsync("api/commands/configuration/securityupdatetokens", model);
        }

        /// <summary>
        /// Asks the recorder for hardware setup information. The command's Uri becomes the model's
        /// Address, and the credentials, driver number and port options are copied unchanged.
        /// </summary>
        public override async Task Visit(HardwareSetupInformationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            HardwareSetupInformationModel model = new HardwareSetupInformationModel 
            {
                Token = command.Token,
                RecorderId = command.RecorderId,
                Address = command.Uri,
                UserName = command.UserName,
                Password = command.Password,
                CustomDriverData = command.CustomDriverData,
                DriverNumber = command.DriverNumber,
                AcceptMacAddress = command.AcceptMacAddress,
                AacSupported = command.AacSupported,
                HttpsPort = command.HttpsPort,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/hardware/getsetupinformation", model);
        }

        /// <summary>
        /// Asks for a device's current absolute PTZ position. Only the device ID, the token and the
        /// call context are sent.
        /// </summary>
        public override async Task Visit(GetAbsolutePtzPositionCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            GetAbsolutePtzPositionModel model = new GetAbsolutePtzPositionModel
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/ptz/getabsoluteptzposition", model);
        }

        /// <summary>
        /// Reserves a PTZ session on a device. Besides the command Token, the UserToken is sent so
        /// the recorder can tie the reservation to a user.
        /// </summary>
        public override async Task Visit(PtzReserveSessionCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            PtzReserveSessionModel model = new PtzReserveSessionModel()
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/ptz/reservesession", model);
        }

        /// <summary>
        /// Releases a PTZ session. It has the same fields as the reservation, so the same DeviceId
        /// and UserToken pair identifies which session to release.
        /// </summary>
        public override async Task Visit(PtzReleaseSessionCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            PtzReleaseSessionModel model = new PtzReleaseSessionModel()
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/ptz/releasesession", model);
        }

        /// <summary>
        /// Stops a PTZ session, identified by the same DeviceId and UserToken pair as the reserve
        /// and release overloads.
        /// </summary>
        public override async Task Visit(PtzStopSessionCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            PtzStopSessionModel model = new PtzStopSessionModel()
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/ptz/stopsession", model);
        }

        /// <summary>
        /// Asks the recorder to synchronize a device's PTZ presets. The RecorderId goes along with
        /// the DeviceId.
        /// </summary>
        public override async Task Visit(SynchronizeDevicePresetsCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            SynchronizeDevicePresetsModel model = new SynchronizeDevicePresetsModel()
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                RecorderId = command.RecorderId,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/ptz/synchronizedevicepresets", model);
        }

        /// <summary>
        /// Carries a database operation. The operation type is converted through DtoConvert, and
        /// the command's device and track ID sequences are turned into arrays before the model is
        /// built.
        /// </summary>
        public override async Task Visit(DatabaseOperationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            DatabaseOperationDto databaseOperation = DtoConvert.ToDatabaseOperationDto(command.DatabaseOperationType);
            // ToArray materializes the sequences into the array type the model expects. An empty
            // sequence becomes an empty array.
            Guid[] deviceIds = command.DeviceIds.ToArray();
            Guid[] trackIds = command.TrackIds.ToArray();

            DatabaseOperationModel model = new DatabaseOperationModel
            {
                ArchiveDefinition = command.ArchiveDefinition,
                ArchiveId = command.ArchiveId,
                DatabaseOperation = databaseOperation,
                DeviceId = command.DeviceId,
                DeviceIds = deviceIds,
                NewPath = command.NewPath,
                Path = command.Path,
                RecorderId = command.RecorderId,
                StorageId = command.StorageId,
                Token = command.Token,
                TrackIds = trackIds,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/database/databaseoperation", model);
        }

        /// <summary>
        /// Prepares a hardware move on the recorder. TimeoutSeconds is passed unchanged, so its
        /// unit and range are whatever the command holds.
        /// </summary>
        public override async Task Visit(PrepareMoveHardwareCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            PrepareMoveHardwareModel model = new PrepareMoveHardwareModel
            {
                Token = command.Token,
                HardwareId = command.HardwareId,
                TimeoutSeconds = command.TimeoutSeconds,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/hardware/preparemove", model);
        }

        /// <summary>
        /// Changes the password of a named user on a piece of hardware. The new password travels in
        /// the model as given.
        /// </summary>
        public override async Task Visit(ChangeHardwarePasswordCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            ChangeHardwarePasswordModel model = new ChangeHardwarePasswordModel
            {
                Token = command.Token,
                HardwareId = command.HardwareId,
                NewPassword = command.NewPassword,
                TargetUserName = command.TargetUserName,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/hardware/changehardwarepassword", model);
        }

        /// <summary>
        /// Asks for a hardware unit's network settings, identified only by its hardware ID.
        /// </summary>
        public override async Task Visit(GetHardwareNetworkSettingsCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            GetHardwareNetworkSettingsModel model = new GetHardwareNetworkSettingsModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId
            };

            await _communicator.SendAsync("api/commands/hardware/gethardwarenetworksettings", model);
        }

        /// <summary>
        /// Sets a hardware unit's address, port, default gateway and subnet mask in one request.
        /// </summary>
        public override async Task Visit(SetHardwareNetworkSettingsCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            SetHardwareNetworkSettingsModel model = new SetHardwareNetworkSettingsModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
                HardwareAddress = command.HardwareAddress,
                HardwarePort = command.HardwarePort,
                DefaultGateway = command.DefaultGateway,
                SubnetMask = command.SubnetMask
            };

            await _communicator.SendAsync("api/commands/hardware/sethardwarenetworksettings", model);
        }

        /// <summary>
        /// Asks for the list of users defined on a hardware unit.
        /// </summary>
        public override async Task Visit(GetHardwareUsersCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            GetHardwareUsersModel model = new GetHardwareUsersModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId
            };

            await _communicator.SendAsync("api/commands/hardware/gethardwareusers", model);
        }

        /// <summary>
        /// Deletes one named user from a hardware unit.
        /// </summary>
        public override async Task Visit(DeleteHardwareUserCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            DeleteHardwareUserModel model = new DeleteHardwareUserModel
            {
                Token = command.Token,
                CallContext = _callContextInfo,
                HardwareId = command.HardwareId,
                UserName = command.UserName
            };

            await _communicator.SendAsync("api/commands/hardware/deletehardwareuser", model);
        }

        /// <summary>
        /// Asks the recorder to ping a device address, with the timeout taken from the command.
        /// </summary>
        public override async Task Visit(PingDeviceCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            PingDeviceModel model = new PingDeviceModel
            {
                Token = command.Token,
                CallContext = _callContextInfo,
                DeviceAddress = command.DeviceAddress,
                RecorderId = command.RecorderId,
                Timeout = command.Timeout
            };

            await _communicator.SendAsync("api/commands/hardware/pingdevice", model);
        }

        /// <summary>
        /// Adds a user to a hardware unit. The user is converted with
        /// HardwareUserModel.FromHardwareUser before sending.
        /// </summary>
        public override async Task Visit(AddHardwareUserCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            AddHardwareUserModel model = new AddHardwareUserModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
                HardwareUser = HardwareUserModel.FromHardwareUser(command.HardwareUser)
            };

            await _communicator.SendAsync("api/commands/hardware/addhardwareuser", model);
        }

        /// <summary>
        /// Does not check the incompatible flag. FromCommand builds the model from the command, and
        /// the call context and token are assigned afterwards, so these two values always come from
        /// this translator and the command.
        /// </summary>
        public override async Task Visit(QueryDeviceEvidenceLockSizesCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            QueryDeviceEvidenceLockSizesModel model = QueryDeviceEvidenceLockSizesModel.FromCommand(command);

            model.CallContext = _callContextInfo;
            model.Token = command.Token;

            await _communicator.SendAsync("api/commands/database/querydeviceevidencelocksizes", model);
        }

        /// <summary>
        /// Same pattern as the evidence lock size query: a model is built by FromCommand, the
        /// context and token are set afterwards, and the model is sent without an incompatibility
        /// check.
        /// </summary>
        public override async Task Visit(EvidenceLockOnOldRecorderCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            EvidenceLockOnOldRecorderModel model = EvidenceLockOnOldRecorderModel.FromCommand(command);

            model.CallContext = _callContextInfo;
            model.Token = command.Token;

            await _communicator.SendAsync("api/commands/database/evidencelockonoldrecorder", model);
        }

        /// <summary>
        /// Second variant of the evidence lock command, with its own model type and route. It is
        /// never refused by the incompatible flag.
        /// </summary>
        public override async Task Visit(EvidenceLockOnOldRecorderCommand2 command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            EvidenceLockOnOldRecorder2Model model = EvidenceLockOnOldRecorder2Model.FromCommand(command);

            model.CallContext = _callContextInfo;
            model.Token = command.Token;

            await _communicator.SendAsync("api/commands/database/evidencelockonoldrecorder2", model);
        }

        /// <summary>
        /// Sets up the first user on new hardware, converting the user through HardwareUserModel.
        /// The SecurePort value comes from the command.
        /// </summary>
        public override async Task Visit(SetupInitialHardwareUserCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            HardwareInitialSetupModel model = new HardwareInitialSetupModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                RecorderId = command.RecorderId,
                HardwareUri = command.HardwareUri,
                DriverNumber = command.DriverNumber,
                HardwareUser = HardwareUserModel.FromHardwareUser(command.HardwareUser),
                SecurePort = command.SecurePort
            };

            await _communicator.SendAsync("api/commands/hardware/setupinitialhardwareuser", model);
        }

        /// <summary>
        /// Starts a firmware upgrade that refers to a file by FileId. The file itself travels in a
        /// separate file upload request.
        /// </summary>
        public override async Task Visit(FirmwareUpgradeCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            FirmwareUpgradeModel model = new FirmwareUpgradeModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
                FileId = command.FileId
            };

            await _communicator.SendAsync("api/commands/hardware/firmwareupgrade", model);
        }

        /// <summary>
        /// Uploads a file as a multipart request through SendRawAsync rather than SendAsync,
        /// because the body is a stream and not only a serialized model.
        /// </summary>
        public override async Task Visit(FileUploadCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            FileUploadModel model = new FileUploadModel {
                CallContext = _callContextInfo,
                Token = command.Token
            };

            var tempFolder = ServerConfig.FileStorageFolderPath;
            // The stream is disposed only after the awaited send finishes, so it stays open while
            // the request body is being read.
            using (var fileStream = command.Storage.CreateStream())
            {
                var content = new System.Net.Http.MultipartFormDataContent();

                // The model is serialized as JSON into one part of the multipart body.
                var obj = new System.Net.Http.ObjectContent<FileUploadModel>(model, new System.Net.Http.Formatting.JsonMediaTypeFormatter());

                System.Net.Http.HttpContent file;
                // When a progress callback is supplied, the stream is wrapped so that upload
                // progress can be reported; otherwise a plain StreamContent is used.
                if (command.UploadProgress != null)
                    file = new StreamContentWithProgress(fileStream, command.UploadProgress);
                else
                    file = new System.Net.Http.StreamContent(fileStream);

                // The JSON model part is added first, and the file part follows under the form
                // field "payload" with the file name "firmware".
                content.Add(obj);
                content.Add(file, "payload", "firmware");

                await _communicator.SendRawAsync("api/commands/hardware/fileupload", content);
            }
        }

        /// <summary>
        /// Asks whether a file with the given FileId is already present on the recorder, which can
        /// be checked before a firmware upgrade.
        /// </summary>
        public override async Task Visit(CheckFilePresentOnRecorderCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            CheckFilePresentOnRecorderModel model = new CheckFilePresentOnRecorderModel { CallContext = _callContextInfo, Token = command.Token, FileId = command.FileId };

            await _communicator.SendAsync("api/commands/hardware/checkfileonrecorder", model);
        }

        /// <summary>
        /// Asks the recorder whether a piece of hardware at the given address is registered with an
        /// external recorder.
        /// </summary>
        public override async Task Visit(CheckExternalRecorderRegistrationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            CheckExternalRecorderRegistrationModel model = new CheckExternalRecorderRegistrationModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
                Address = command.Address
            };

            await _communicator.SendAsync("api/commands/hardware/checkexternalrecorderregistration", model);
        }
        #endregion
    }
}
