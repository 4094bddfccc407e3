/*
 * Turns recorder commands into request models and sends each one to a fixed relative route through
 * an ICommunicator. Translate is the entry point: it builds one translator for a single command
 * and lets the command dispatch itself to the matching Visit overload through AcceptAsync. Each
 * Visit rejects a null command, fills a model with the command's Token and the translator's shared
 * call context, and awaits SendAsync. The file upload instead wraps the model and a stream into a
 * multipart body for SendRawAsync. When the incompatible flag is set, most Visit overloads skip
 * sending and call OnCommandNotSupported; Translate returns false for that case or for a
 * non-visitable command.
 */
#pragma warning disable

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Communication.Internal;
using VideoOS.Common.Integration.WebApi.Models.Recorder;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading.Tasks;
using static VideoOS.Common.Integration.Data;
using DtoConvert = VideoOS.Common.Integration.Communication.Internal.DtoConvert;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Visitor over asynchronous commands. Each Translate call builds its own instance, and its
    /// fields are only set in the constructor, so every overload reads the same communicator, call
    /// context and flag.
    /// </summary>
    internal sealed class CommandTranslator261WebApi : CommonCommandVisitorBaseAsync
    {
        /// <summary>
        /// Transport for every request. Each Visit awaits its send and nothing here catches
        /// exceptions, so a failure from it reaches the caller of AcceptAsync and Translate.
        /// </summary>
        private readonly VideoOS.Common.Integration.ICommunicator _communicator;
        /// <summary>
        /// Call context of the requester, placed on the CallContext of every model. In the bulk
        /// event command it goes on the outer model, while each package carries its own context.
        /// </summary>
        private readonly CommunicationCallContextDto _callContextInfo;
        /// <summary>
        /// When true, each Visit that checks it calls OnCommandNotSupported before building a
        /// model. The bulk and global event, rule action, file system, archiving and evidence lock
        /// overloads do not check it and send regardless.
        /// </summary>
        private readonly bool _incompatible;

        /// <summary>
        /// The callback goes straight to the base class; Translate supplies one that only sets its
        /// failure flag.
        /// </summary>
        public CommandTranslator261WebApi(VideoOS.Common.Integration.ICommunicator communicator, CommunicationCallContextDto callContextInfo, bool incompatible, Func<IVisitableCommandAsync, Task> onCommandNotSupported) : base(onCommandNotSupported)
        {
            _callContextInfo = callContextInfo;
            _incompatible = incompatible;
            _communicator = communicator;
        }

        /// <summary>
        /// Returns true only when the command is visitable and the not-supported callback never ran
        /// during AcceptAsync. For example, a RecorderAttachCommand with incompatible set to false
        /// is sent, and the result is true. With the flag true, the command goes to
        /// OnCommandNotSupported and is not sent; the result is false if that path runs the
        /// callback.
        /// </summary>
        public static async Task<bool> Translate(VideoOS.Common.Integration.ICommunicator communicator, CommandBase command, CommunicationCallContextDto callContextInfo, bool incompatible)
        {
            // The lambda below captures this flag. It is read only after the awaited AcceptAsync,
            // so any callback made during the visit is counted.
            bool translationFailed = false;
            if (command is IVisitableCommandAsync visitableCommand)
            {
                // AcceptAsync picks the Visit overload for the command's runtime type. A new
                // translator per call keeps the flag and context of one command from reaching
                // another.
                await visitableCommand.AcceptAsync(new CommandTranslator261WebApi(communicator, callContextInfo, incompatible, c =>
                {
                    translationFailed = true;
                    return Task.CompletedTask;
                }));
            }
            else
            {
                // A command that cannot accept an asynchronous visitor has no translation here, so
                // it counts as failed and the communicator is never contacted.
                translationFailed = true;
            }
            return !translationFailed;
        }

        public override async Task Visit(TriggerCustomEventBulkCommand command)
        {
            // This discard assignment throws before any model is built, so a null command never
            // reaches the communicator; every overload below starts the same way.
            _ = command ?? throw new ArgumentNullException(nameof(command));

            // An empty Commands collection still produces a request with an empty list; a null
            // collection would throw when enumerated.
            List<TriggerEventCommandPackageDto> commandsToSend = new List<TriggerEventCommandPackageDto>();

            foreach (VideoOS.Common.Integration.Command.CommandPackage package in command.Commands)
            {
                // Each package keeps its own user SID, domain account name and IP address in a new
                // context object, separate from the translator's context on the outer model. A
                // package whose CallContextInfo is null throws here.
                commandsToSend.Add(
                        new TriggerEventCommandPackageDto(
                            package.CommandBase,
                            new CommunicationCallContextDto(package.CallContextInfo.UserSid, package.CallContextInfo.UserDomainAccountName, package.CallContextInfo.LocationIPAddress)));
            }

            BulkEventModel model = new BulkEventModel
                            {
                                    Token = command.Token,
                                    EventCommands = commandsToSend,
                                    CallContext = _callContextInfo,
                            };
            await _communicator.SendAsync("api/commands/events/triggercustomeventbulk", model);
        }

        /// <summary>
        /// Sends a single trigger event to be raised as global; the event is converted with
        /// TriggerEventDto.Create before sending.
        /// </summary>
        public override async Task Visit(TriggerEventAsGlobalCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));

            GlobalEventModel model = new GlobalEventModel
            {
                Token = command.Token,
                SourceId = command.SourceId,
                EventCommand = TriggerEventDto.Create(command.TriggerEvent),
                CallContext = _callContextInfo,
            };
            await _communicator.SendAsync("api/commands/events/triggerglobalevent", model);
        }

        /// <summary>
        /// Converts each rule action request to its DTO, keeping the same order, and sends the
        /// batch together with the sender's UTC time.
        /// </summary>
        public override async Task Visit(ExecuteRuleActionsCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));

            // The DTO array is sized from the request array, so three requests fill indexes 0 to
            // 2. An empty request array sends an empty array, and a null one throws on Length.
            RuleActionExecutionRequestDto[] array = new RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];
            for (int index = 0; index < command.RuleActionExecutionRequests.Length; index++)
            {
                array[index] = RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[index]);
            }

            ExecuteRuleActionsModel model = new ExecuteRuleActionsModel
            {
                    Token = command.Token,
                    SourceId = command.SourceId,
                    RuleActionExecutionRequest = array,
                    SenderUtcTime = command.SenderUtcTime,
                    CallContext = _callContextInfo,
            };
            await _communicator.SendAsync("api/commands/recorder/executeruleactions", model);
        }

        /// <summary>
        /// Converts the server type and operation to their DTO forms first, because the model holds
        /// only the DTO types.
        /// </summary>
        public override async Task Visit(ServerFileSystemOperationCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));

            ServerFileSystemServerTypeDto serverType = DtoConvert.ToServerFileSystemServerTypeDto(command.ServerType);
            ServerFileSystemOperationDto operation = DtoConvert.ToServerFileSystemOperationDto(command.Operation);

            PerformFileSystemOperationModel model = new PerformFileSystemOperationModel
            {
                ServerId = command.ServerId,
                Operation = operation,
                ServerType = serverType,
                Path = command.Path,
                CallContext = _callContextInfo,
                Token = command.Token,
            };
            await _communicator.SendAsync("api/commands/recorder/performfilesystemoperation", model);
        }

        /// <summary>
        /// Requests archiving activation for one archive storage, identified only by its id.
        /// </summary>
        public override async Task Visit(ActivateArchivingCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));

            ActivateArchiveModel model = new ActivateArchiveModel
            {
                ArchiveStorageId = command.ArchiveStorageId,
                Token = command.Token,
                CallContext = _callContextInfo,
            };
            await _communicator.SendAsync("api/commands/database/activatearchiving", model);
        }

        /// <summary>
        /// Most overloads from here on begin with the incompatible check. This attach request
        /// carries nothing but the token and call context.
        /// </summary>
        public override async Task Visit(RecorderAttachCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            RecorderAttachModel model = new RecorderAttachModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
            };
            await _communicator.SendAsync("api/commands/recorder/attach", model);
        }

        /// <summary>
        /// Most scan inputs are XML strings and are passed through unchanged. Only the operation
        /// goes through DtoConvert; the recorder, session and flags are copied as they are.
        /// </summary>
        public override async Task Visit(HardwareScanCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            HardwareScanModel model = new HardwareScanModel
            {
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
                CallContext = _callContextInfo,
            };
            await _communicator.SendAsync("api/commands/hardware/scan", model);
        }

        /// <summary>
        /// Builds the same SystemConfigurationModel as the plain update below; the two requests
        /// differ only in route.
        /// </summary>
        public override async Task Visit(ReplaceHardwareUpdateSystemConfigurationCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The DataSet goes into the constructor, and the update times come from the same DTO.
            // A null SystemConfigurationDto throws here, before anything is sent.
            SystemConfigurationModel model = new SystemConfigurationModel(command.SystemConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SystemConfigurationDto.LastUpdate,
                NextUpdate = command.SystemConfigurationDto.NextUpdate,
                CallContext = _callContextInfo,
            };
            await _communicator.SendAsync("api/commands/configuration/replacehardware", model);

        }

        /// <summary>
        /// Same model and checks as the hardware replacement overload above, sent to the general
        /// configuration update route.
        /// </summary>
        public override async Task Visit(UpdateSystemConfigurationCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));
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
                CallContext = _callContextInfo,
            };
            await _communicator.SendAsync("api/commands/configuration/update", model);
        }

        /// <summary>
        /// Mirrors the system configuration update, using the security configuration DTO's DataSet
        /// and update times.
        /// </summary>
        public override async Task Visit(UpdateSecurityConfigurationCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            SecurityConfigurationModel model = new SecurityConfigurationModel(command.SecurityConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SecurityConfigurationDto.LastUpdate,
                NextUpdate = command.SecurityConfigurationDto.NextUpdate,
                CallContext = _callContextInfo,
            };
            await _communicator.SendAsync("api/commands/configuration/securityupdate", model);
        }

        /// <summary>
        /// Passes the security tokens DTO through as it is, without conversion.
        /// </summary>
        public override async Task Visit(UpdateUserSecurityTokensCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            SecurityUserTokensModel model = new SecurityUserTokensModel
            {
                Token = command.Token,
                SecurityTokensDto = command.SecurityTokensDto,
                CallContext = _callContextInfo,
            };
            await _communicator.SendAsync("api/commands/configuration/securityupdatetokens", model);
        }

        /// <summary>
        /// Maps the command's Uri onto the model's Address. The credentials, driver number, custom
        /// driver data and port are copied unchanged.
        /// </summary>
        public override async Task Visit(HardwareSetupInformationCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));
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
                CallContext = _callContextInfo,
            };
            await _communicator.SendAsync("api/commands/hardware/getsetupinformation", model);
        }

        /// <summary>
        /// Asks for the absolute PTZ position of one device; only the device id and token identify
        /// the request.
        /// </summary>
        public override async Task Visit(GetAbsolutePtzPositionCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            GetAbsolutePtzPositionModel model = new GetAbsolutePtzPositionModel
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                CallContext = _callContextInfo,
            };
            await _communicator.SendAsync("api/commands/ptz/getabsoluteptzposition", model);
        }

        /// <summary>
        /// The three PTZ session overloads below share one shape: device id, token and user token.
        /// They differ only in model type and route.
        /// </summary>
        public override async Task Visit(PtzReserveSessionCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            PtzReserveSessionModel model = new PtzReserveSessionModel
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                UserToken = command.UserToken,
                CallContext = _callContextInfo,
            };
            await _communicator.SendAsync("api/commands/ptz/reservesession", model);
        }

        public override async Task Visit(PtzReleaseSessionCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            PtzReleaseSessionModel model = new PtzReleaseSessionModel
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                UserToken = command.UserToken,
                CallContext = _callContextInfo,
            };
            await _communicator.SendAsync("api/commands/ptz/releasesession", model);
        }

        public override async Task Visit(PtzStopSessionCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            PtzStopSessionModel model = new PtzStopSessionModel
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                UserToken = command.UserToken,
                CallContext = _callContextInfo,
            };
            await _communicator.SendAsync("api/commands/ptz/stopsession", model);
        }

        /// <summary>
        /// Carries the recorder id alongside the device id, unlike the PTZ session requests.
        /// </summary>
        public override async Task Visit(SynchronizeDevicePresetsCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            SynchronizeDevicePresetsModel model = new SynchronizeDevicePresetsModel
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                RecorderId = command.RecorderId,
                CallContext = _callContextInfo,
            };
            await _communicator.SendAsync("api/commands/ptz/synchronizedevicepresets", model);
        }

        /// <summary>
        /// One model covers every database operation kind. The kind is converted to its DTO, and
        /// every other field is copied as the command holds it, whether or not that kind uses it.
        /// </summary>
        public override async Task Visit(DatabaseOperationCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            DatabaseOperationDto operationType = DtoConvert.ToDatabaseOperationDto(command.DatabaseOperationType);
            // ToArray copies the id sequences, so later changes to the command's collections do
            // not reach the model. A null sequence makes ToArray throw ArgumentNullException.
            Guid[] deviceIds = command.DeviceIds.ToArray();
            Guid[] trackIds = command.TrackIds.ToArray();

            DatabaseOperationModel model = new DatabaseOperationModel
            {
                ArchiveDefinition = command.ArchiveDefinition,
                ArchiveId = command.ArchiveId,
                DatabaseOperation = operationType,
                DeviceId = command.DeviceId,
                DeviceIds = deviceIds,
                NewPath = command.NewPath,
                Path = command.Path,
                RecorderId = command.RecorderId,
                StorageId = command.StorageId,
                Token = command.Token,
                TrackIds = trackIds,
                CallContext = _callContextInfo,
            };
            await _communicator.SendAsync("api/commands/database/databaseoperation", model);
        }

        /// <summary>
        /// Passes the hardware id and the timeout in seconds unchanged; no range check is made
        /// here.
        /// </summary>
        public override async Task Visit(PrepareMoveHardwareCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));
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
                CallContext = _callContextInfo,
            };
            await _communicator.SendAsync("api/commands/hardware/preparemove", model);
        }

        /// <summary>
        /// The new password and target user name are copied as given, with no validation here.
        /// </summary>
        public override async Task Visit(ChangeHardwarePasswordCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));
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
                CallContext = _callContextInfo,
            };
            await _communicator.SendAsync("api/commands/hardware/changehardwarepassword", model);
        }

        /// <summary>
        /// The get and set network settings overloads both target a hardware id; the set request
        /// adds address, port, gateway and subnet mask.
        /// </summary>
        public override async Task Visit(GetHardwareNetworkSettingsCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            GetHardwareNetworkSettingsModel model = new GetHardwareNetworkSettingsModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
            };
            await _communicator.SendAsync("api/commands/hardware/gethardwarenetworksettings", model);
        }

        public override async Task Visit(SetHardwareNetworkSettingsCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));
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
                SubnetMask = command.SubnetMask,
            };
            await _communicator.SendAsync("api/commands/hardware/sethardwarenetworksettings", model);
        }

        /// <summary>
        /// Listing, deleting and adding hardware users each use their own route. Only the add
        /// request converts its user, through HardwareUserModel.FromHardwareUser.
        /// </summary>
        public override async Task Visit(GetHardwareUsersCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            GetHardwareUsersModel model = new GetHardwareUsersModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
            };
            await _communicator.SendAsync("api/commands/hardware/gethardwareusers", model);
        }

        public override async Task Visit(DeleteHardwareUserCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));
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
                UserName = command.UserName,
            };
            await _communicator.SendAsync("api/commands/hardware/deletehardwareuser", model);
        }

        /// <summary>
        /// Sends the device address with the recorder id and the timeout, all passed through
        /// unchanged.
        /// </summary>
        public override async Task Visit(PingDeviceCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));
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
                Timeout = command.Timeout,
            };
            await _communicator.SendAsync("api/commands/hardware/pingdevice", model);
        }

        public override async Task Visit(AddHardwareUserCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));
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
                HardwareUser = VideoOS.Common.Integration.WebApi.Models.Server.HardwareUserModel.FromHardwareUser(command.HardwareUser),
            };
            await _communicator.SendAsync("api/commands/hardware/addhardwareuser", model);
        }

        /// <summary>
        /// The evidence lock overloads build their models with FromCommand and skip the
        /// incompatible check.
        /// </summary>
        public override async Task Visit(QueryDeviceEvidenceLockSizesCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));

            QueryDeviceEvidenceLockSizesModel model = QueryDeviceEvidenceLockSizesModel.FromCommand(command);

            // Set after FromCommand, so the translator's context and the command's token are what
            // is sent, whatever the factory filled in.
            model.CallContext = _callContextInfo;
            model.Token = command.Token;

            await _communicator.SendAsync("api/commands/database/querydeviceevidencelocksizes", model);
        }

        /// <summary>
        /// Same pattern as the query above: factory, then context and token, then send.
        /// </summary>
        public override async Task Visit(EvidenceLockOnOldRecorderCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));

            EvidenceLockOnOldRecorderModel model = EvidenceLockOnOldRecorderModel.FromCommand(command);

            model.CallContext = _callContextInfo;
            model.Token = command.Token;

            await _communicator.SendAsync("api/commands/database/evidencelockonoldrecorder", model);
        }

        /// <summary>
        /// Second evidence lock form with its own model and route; otherwise it matches the
        /// overload above.
        /// </summary>
        public override async Task Visit(EvidenceLockOnOldRecorderCommand2 command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));

            EvidenceLockOnOldRecorder2Model model = EvidenceLockOnOldRecorder2Model.FromCommand(command);

            model.CallContext = _callContextInfo;
            model.Token = command.Token;

            await _communicator.SendAsync("api/commands/database/evidencelockonoldrecorder2", model);
        }

        /// <summary>
        /// The hardware user is converted the same way as in the add user overload, and the secure
        /// port flag is copied with the hardware URI and driver number.
        /// </summary>
        public override async Task Visit(SetupInitialHardwareUserCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));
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
                HardwareUser = VideoOS.Common.Integration.WebApi.Models.Server.HardwareUserModel.FromHardwareUser(command.HardwareUser),
                SecurePort = command.SecurePort,
            };
            await _communicator.SendAsync("api/commands/hardware/setupinitialhardwareuser", model);
        }

        /// <summary>
        /// Refers to the firmware only by FileId; no file data is sent with this request.
        /// </summary>
        public override async Task Visit(FirmwareUpgradeCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));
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
                FileId = command.FileId,
            };
            await _communicator.SendAsync("api/commands/hardware/firmwareupgrade", model);
        }

        /// <summary>
        /// Unlike the other overloads, this one sends a multipart body through SendRawAsync: a JSON
        /// part with the model and a part that streams the file.
        /// </summary>
        public override async Task Visit(FileUploadCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            FileUploadModel model = new FileUploadModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
            };

            string fileId = ServerConfig.FileStorageFolderPath;
            // The stream stays open only within this block, so the awaited send has to finish
            // inside it. If the task were returned unawaited, the stream could be disposed during
            // the upload.
            using (var fileStream = command.Storage.CreateStream())
            {
                var multiPart = new MultipartFormDataContent();
                // The model is serialized here with a JSON formatter because SendRawAsync receives
                // content that is already built, not a model.
                var json = new ObjectContent<FileUploadModel>(model, new JsonMediaTypeFormatter());
                HttpContent fileContent;
                // With a progress sink, the stream is wrapped so its reads report progress;
                // without one, a plain StreamContent is used.
                if (command.UploadProgress != null)
                {
                    fileContent = new StreamContentWithProgress(fileStream, command.UploadProgress);
                }
                else
                {
                    fileContent = new StreamContent(fileStream);
                }
                // The model part goes in first, then the file part under the form name payload
                // with the file name firmware.
                multiPart.Add(json);
                multiPart.Add(fileContent, "payload", "firmware");
                await _communicator.SendRawAsync("api/commands/hardware/fileupload", multiPart);
            }
        }

        /// <summary>
        /// Checks whether a file with this FileId is present on the recorder.
        /// </summary>
        public override async Task Visit(CheckFilePresentOnRecorderCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            CheckFilePresentOnRecorderModel model = new CheckFilePresentOnRecorderModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                FileId = command.FileId,
            };
            await _communicator.SendAsync("api/commands/hardware/checkfileonrecorder", model);
        }

        /// <summary>
        /// Sends the hardware id and address for the external registration check.
        /// </summary>
        public override async Task Visit(CheckExternalRecorderRegistrationCommand command)
        {
            _ = command ?? throw new ArgumentNullException(nameof(command));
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
                Address = command.Address,
            };
            await _communicator.SendAsync("api/commands/hardware/checkexternalrecorderregistration", model);
        }
    }
}
