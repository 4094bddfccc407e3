/*
 * Translates commands into Web API requests sent to a recorder. Translate wraps a command in a new
 * visitor, and the Visit overload for the command's concrete type builds a request model and sends
 * it to a fixed api/commands route through the shared communicator. Every request carries the
 * command's token and the call context given at construction. When the visitor is built with
 * incompatible set, the attach, hardware, configuration, security, PTZ and database operation
 * handlers send nothing and pass the command to OnCommandNotSupported. The event, rule action,
 * file system, archiving and evidence lock handlers send regardless. Translate reports false when
 * the command is not visitable or when the not-supported callback runs.
 */
namespace VideoOS.Server.RecorderCommunication
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Net.Http.Formatting;
    using System.Threading.Tasks;
    using VideoOS.Common.Integration;
    using VideoOS.Common.Integration.Communication;
    using VideoOS.Common.Integration.Command;
    using VideoOS.Common.Integration.Communication.Internal;
    using VideoOS.Common.Integration.WebApi.Models.Recorder;
    using VideoOS.Common.Integration.WebApi.Models.Server;
using SystemConfigurationModel = VideoOS.Common.Integration.WebApi.Models.Recorder.SystemConfigurationModel;
using SecurityConfigurationModel = VideoOS.Common.Integration.WebApi.Models.Recorder.SecurityConfigurationModel;
using GlobalEventModel = VideoOS.Common.Integration.WebApi.Models.Recorder.GlobalEventModel;
using ExecuteRuleActionsModel = VideoOS.Common.Integration.WebApi.Models.Recorder.ExecuteRuleActionsModel;

    /// <summary>
    /// One instance serves a single translation: it holds the communicator and call context for
    /// that call, and each Visit override maps one command type to one route. Command types without
    /// an override here are left to CommonCommandVisitorBaseAsync, which is handed the
    /// not-supported callback at construction.
    /// </summary>
    internal sealed class CommandTranslator251WebApi : CommonCommandVisitorBaseAsync
    {
        /// <summary>
        /// Channel for every request. SendAsync is given a model and a relative route, while
        /// SendRawAsync is given HTTP content already built, which only the file upload handler
        /// uses.
        /// </summary>
        private ICommunicator _communicator;
        /// <summary>
        /// Attached to every outgoing request model. In the bulk event handler it is the outer
        /// context, while each inner event gets its own rebuilt context.
        /// </summary>
        private CommunicationCallContextDto _callContextInfo;
        /// <summary>
        /// When true, every handler that checks it returns before building a request and passes the
        /// command to OnCommandNotSupported instead of sending it.
        /// </summary>
        private readonly bool _incompatible;

        /// <summary>
        /// onCommandNotSupported goes straight to the base constructor. The other arguments are
        /// stored without null checks, so a null communicator only fails when a handler first tries
        /// to send.
        /// </summary>
        public CommandTranslator251WebApi(
            ICommunicator communicator,
            CommunicationCallContextDto callContextInfo,
            bool incompatible,
            Func<IVisitableCommandAsync, Task> onCommandNotSupported)
            : base(onCommandNotSupported)
        {
            _callContextInfo = callContextInfo;
            _incompatible = incompatible;
            _communicator = communicator;
        }

        /// <summary>
        /// Returns true when the command was dispatched and the not-supported callback did not run.
        /// A command that is not IVisitableCommandAsync yields false, and nothing is sent.
        /// Exceptions thrown while sending are not caught, so they reach the caller instead of
        /// becoming false.
        /// </summary>
        public static async Task<bool> Translate(
            ICommunicator communicator,
            CommandBase command,
            CommunicationCallContextDto callContextInfo,
            bool incompatible)
        {
            // Captured by the callback below. AcceptAsync is awaited before the return, so a
            // change made during dispatch is already visible when the result is computed.
            var translationFailed = false;

            if (command is IVisitableCommandAsync visitableCommand)
            {
                // A fresh visitor per call keeps the communicator, context and flag of one
                // translation apart from any other.
                await visitableCommand.AcceptAsync(new CommandTranslator251WebApi(
                    communicator,
                    callContextInfo,
                    incompatible,
                    c =>
                    {
                        // Marks the translation as failed and returns a completed task, so the
                        // caller of the callback can await it without any further work.
                        translationFailed = true;
                        return Task.CompletedTask;
                    }));
            }
            else
            {
                // Commands outside the async visitor scheme cannot be dispatched by this class at
                // all, so they count as failed.
                translationFailed = true;
            }

            return !translationFailed;
        }

        /// <summary>
        /// Sends many event triggers in one request. Each inner package is copied with a new call
        /// context built from its own user SID, domain account name and IP address, so each event
        /// keeps its own identity next to the outer _callContextInfo. A null Commands list, or a
        /// null CallContextInfo on an inner entry, throws NullReferenceException before anything is
        /// sent.
        /// </summary>
        public override async Task Visit(TriggerCustomEventBulkCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            // Keeps the order of the inner commands. An empty Commands list still sends a request,
            // with an empty EventCommands list.
            var eventCommandsDto = new List<TriggerEventCommandPackageDto>();
            foreach (var dto in command.Commands)
            {
                eventCommandsDto.Add(new TriggerEventCommandPackageDto(dto.CommandBase, new CommunicationCallContextDto(dto.CallContextInfo.UserSid, dto.CallContextInfo.UserDomainAccountName, dto.CallContextInfo.LocationIPAddress)));
            }

            var request = new BulkEventModel()
            {
                Token = command.Token,
                EventCommands = eventCommandsDto,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/events/triggercustomeventbulk", request);
        }

        /// <summary>
        /// TriggerEventDto.Create converts the event to its transfer form, and SourceId travels
        /// with it in the same model.
        /// </summary>
        public override async Task Visit(TriggerEventAsGlobalCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            var request = new GlobalEventModel()
            {
                Token = command.Token,
                SourceId = command.SourceId,
                EventCommand = TriggerEventDto.Create(command.TriggerEvent),
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/events/triggerglobalevent", request);
        }

        public override async Task Visit(ExecuteRuleActionsCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            // The array is sized to the command's requests and filled index by index, so order is
            // kept. For example, three requests give a three-element array whose element 1 is
            // built from request 1. An empty input sends an empty array, and a null one throws
            // NullReferenceException when its Length is read.
            var ruleActionExecutionRequest = new RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];
            for (var x = 0; x < command.RuleActionExecutionRequests.Length; x++)
            {
                ruleActionExecutionRequest[x] = RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[x]);
            }

            var requestModel = new ExecuteRuleActionsModel()
            {
                Token = command.Token,
                SourceId = command.SourceId,
                RuleActionExecutionRequest = ruleActionExecutionRequest,
                SenderUtcTime = command.SenderUtcTime,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/recorder/executeruleactions", requestModel);
        }

        public override async Task Visit(ServerFileSystemOperationCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            // The server type and the operation are converted to their DTO forms through
            // DtoConvert before packing, while Path is passed through as given.
            var serverType = DtoConvert.ToServerFileSystemServerTypeDto(command.ServerType);
            var serverFileSystemOperation = DtoConvert.ToServerFileSystemOperationDto(command.Operation);
            var request = new PerformFileSystemOperationModel
            {
                ServerId = command.ServerId,
                Operation = serverFileSystemOperation,
                ServerType = serverType,
                Path = command.Path,
                CallContext = _callContextInfo,
                Token = command.Token
            };

            await _communicator.SendAsync("api/commands/recorder/performfilesystemoperation", request);
        }

        /// <summary>
        /// Sends without checking _incompatible, carrying only the archive storage id next to the
        /// token and call context.
        /// </summary>
        public override async Task Visit(ActivateArchivingCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            var request = new ActivateArchiveModel
            {
                ArchiveStorageId = command.ArchiveStorageId,
                Token = command.Token,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/database/activatearchiving", request);
        }

        public override async Task Visit(RecorderAttachCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            // This check, repeated in the handlers that follow, returns before any request model
            // is built, so nothing reaches the communicator while _incompatible is set.
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Carries no command-specific data beyond the token.
            var request = new RecorderAttachModel
            {
                CallContext = _callContextInfo,
                Token = command.Token
            };

            await _communicator.SendAsync("api/commands/recorder/attach", request);
        }

        public override async Task Visit(HardwareScanCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The XML string fields are passed through without parsing. Only the scan operation is
            // converted, through DtoConvert.
            var request = new HardwareScanModel()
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
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/hardware/scan", request);
        }

        public override async Task Visit(ReplaceHardwareUpdateSystemConfigurationCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The DataSet goes through the model's constructor, and both update timestamps are
            // copied from the same DTO. A null SystemConfigurationDto throws
            // NullReferenceException here, before any send.
            var request = new SystemConfigurationModel(command.SystemConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SystemConfigurationDto.LastUpdate,
                NextUpdate = command.SystemConfigurationDto.NextUpdate,
                CallContext = _callContextInfo
            };

            // This payload is the same as the one the plain update handler builds. Only this route
            // separates replace hardware from a normal update.
            await _communicator.SendAsync("api/commands/configuration/replacehardware", request);
        }

        public override async Task Visit(UpdateSystemConfigurationCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var request = new SystemConfigurationModel(command.SystemConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SystemConfigurationDto.LastUpdate,
                NextUpdate = command.SystemConfigurationDto.NextUpdate,
                CallContext = _callContextInfo
            };

            // Same payload shape as the replace hardware handler above, sent to the update route.
            await _communicator.SendAsync("api/commands/configuration/update", request);
        }

        public override async Task Visit(UpdateSecurityConfigurationCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Built the same way as the system configuration requests, but from
            // SecurityConfigurationDto and its DataSet, and sent to its own route.
            var request = new SecurityConfigurationModel(command.SecurityConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SecurityConfigurationDto.LastUpdate,
                NextUpdate = command.SecurityConfigurationDto.NextUpdate,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/configuration/securityupdate", request);
        }

        public override async Task Visit(UpdateUserSecurityTokensCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // SecurityTokensDto is forwarded as is, with no conversion.
            var request = new SecurityUserTokensModel()
            {
                Token = command.Token,
                SecurityTokensDto = command.SecurityTokensDto,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/configuration/securityupdatetokens", request);
        }

        public override async Task Visit(HardwareSetupInformationCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The command's Uri is sent as Address. Credentials, driver data, driver number, MAC
            // acceptance, AAC support and HTTPS port are copied unchanged.
            var request = new HardwareSetupInformationModel()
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

            await _communicator.SendAsync("api/commands/hardware/getsetupinformation", request);
        }

        public override async Task Visit(GetAbsolutePtzPositionCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // This handler and the PTZ handlers below address the device by DeviceId.
            var request = new GetAbsolutePtzPositionModel()
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/ptz/getabsoluteptzposition", request);
        }

        public override async Task Visit(PtzReserveSessionCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Reserve, release and stop share this shape: device id, the command token and a
            // separate UserToken. Only the route differs between them.
            var request = new PtzReserveSessionModel()
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/ptz/reservesession", request);
        }

        public override async Task Visit(PtzReleaseSessionCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var request = new PtzReleaseSessionModel()
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/ptz/releasesession", request);
        }

        public override async Task Visit(PtzStopSessionCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var request = new PtzStopSessionModel()
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/ptz/stopsession", request);
        }

        public override async Task Visit(SynchronizeDevicePresetsCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Unlike the other PTZ requests, this one also carries RecorderId.
            var request = new SynchronizeDevicePresetsModel()
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                RecorderId = command.RecorderId,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/ptz/synchronizedevicepresets", request);
        }

        public override async Task Visit(DatabaseOperationCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The device and track id sequences become arrays before the model is built. A null
            // sequence makes ToArray throw ArgumentNullException, and an empty one sends an empty
            // array.
            var databaseOperationDto = DtoConvert.ToDatabaseOperationDto(command.DatabaseOperationType);
            var deviceIds = command.DeviceIds.ToArray();
            var trackIds = command.TrackIds.ToArray();

            // Both the single DeviceId and the DeviceIds array are sent, together with the paths
            // and the storage and archive ids, whatever the operation type is.
            var request = new DatabaseOperationModel()
            {
                ArchiveDefinition = command.ArchiveDefinition,
                ArchiveId = command.ArchiveId,
                DatabaseOperation = databaseOperationDto,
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

            await _communicator.SendAsync("api/commands/database/databaseoperation", request);
        }

        public override async Task Visit(PrepareMoveHardwareCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // TimeoutSeconds is passed through without any range check.
            var request = new PrepareMoveHardwareModel()
            {
                HardwareId = command.HardwareId,
                Token = command.Token,
                TimeoutSeconds = command.TimeoutSeconds,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/hardware/preparemove", request);
        }

        public override async Task Visit(ChangeHardwarePasswordCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // NewPassword and TargetUserName are copied as given. No check is made here on either
            // value.
            var request = new ChangeHardwarePasswordModel()
            {
                HardwareId = command.HardwareId,
                Token = command.Token,
                NewPassword = command.NewPassword,
                TargetUserName = command.TargetUserName,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/hardware/changehardwarepassword", request);
        }

        public override async Task Visit(GetHardwareNetworkSettingsCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var request = new GetHardwareNetworkSettingsModel
            {
                HardwareId = command.HardwareId,
                Token = command.Token,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/hardware/gethardwarenetworksettings", request);
        }

        public override async Task Visit(SetHardwareNetworkSettingsCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The address, port, gateway and subnet mask values go through without validation.
            var request = new SetHardwareNetworkSettingsModel
            {
                HardwareId = command.HardwareId,
                Token = command.Token,
                HardwareAddress = command.HardwareAddress,
                HardwarePort = command.HardwarePort,
                DefaultGateway = command.DefaultGateway,
                SubnetMask = command.SubnetMask,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/hardware/sethardwarenetworksettings", request);
        }

        public override async Task Visit(GetHardwareUsersCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var request = new GetHardwareUsersModel
            {
                HardwareId = command.HardwareId,
                Token = command.Token,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/hardware/gethardwareusers", request);
        }

        public override async Task Visit(DeleteHardwareUserCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // UserName picks out the hardware user to delete on the given hardware.
            var request = new DeleteHardwareUserModel
            {
                Token = command.Token,
                HardwareId = command.HardwareId,
                UserName = command.UserName,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/hardware/deletehardwareuser", request);
        }

        public override async Task Visit(PingDeviceCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // DeviceAddress and Timeout are forwarded as given, with RecorderId naming the
            // recorder that does the ping.
            var request = new PingDeviceModel
            {
                Token = command.Token,
                DeviceAddress = command.DeviceAddress,
                RecorderId = command.RecorderId,
                Timeout = command.Timeout,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/hardware/pingdevice", request);
        }

        public override async Task Visit(AddHardwareUserCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // HardwareUser is converted with HardwareUserModel.FromHardwareUser, the same
            // conversion the initial setup handler uses.
            var request = new AddHardwareUserModel
            {
                HardwareId = command.HardwareId,
                Token = command.Token,
                HardwareUser = HardwareUserModel.FromHardwareUser(command.HardwareUser),
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/hardware/addhardwareuser", request);
        }

        /// <summary>
        /// Like the two evidence lock handlers after it, this one has no _incompatible check and
        /// always tries to send.
        /// </summary>
        public override async Task Visit(QueryDeviceEvidenceLockSizesCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            // The model comes from its own factory. CallContext and Token are assigned after it,
            // so their final values come from this visitor and the command, whatever the factory
            // set.
            var request = QueryDeviceEvidenceLockSizesModel.FromCommand(command);
            request.CallContext = _callContextInfo;
            request.Token = command.Token;
            await _communicator.SendAsync("api/commands/database/querydeviceevidencelocksizes", request);
        }

        public override async Task Visit(EvidenceLockOnOldRecorderCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            // Same pattern as above: the factory builds the model, then context and token are
            // assigned last.
            var request = EvidenceLockOnOldRecorderModel.FromCommand(command);
            request.CallContext = _callContextInfo;
            request.Token = command.Token;
            await _communicator.SendAsync("api/commands/database/evidencelockonoldrecorder", request);
        }

        public override async Task Visit(EvidenceLockOnOldRecorderCommand2 command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            // Uses the model made for the second command variant and its own route, but fills
            // context and token the same way.
            var request = EvidenceLockOnOldRecorder2Model.FromCommand(command);
            request.CallContext = _callContextInfo;
            request.Token = command.Token;
            await _communicator.SendAsync("api/commands/database/evidencelockonoldrecorder2", request);
        }

        public override async Task Visit(SetupInitialHardwareUserCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Combines the recorder, hardware URI, driver number and secure port with the
            // converted HardwareUser in one request.
            var request = new HardwareInitialSetupModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                RecorderId = command.RecorderId,
                HardwareUri = command.HardwareUri,
                DriverNumber = command.DriverNumber,
                HardwareUser = HardwareUserModel.FromHardwareUser(command.HardwareUser),
                SecurePort = command.SecurePort
            };

            await _communicator.SendAsync("api/commands/hardware/setupinitialhardwareuser", request);
        }

        public override async Task Visit(FirmwareUpgradeCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Only FileId names the file to use. No file content is sent with this request.
            var request = new FirmwareUpgradeModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
                FileId = command.FileId
            };

            await _communicator.SendAsync("api/commands/hardware/firmwareupgrade", request);
        }

        /// <summary>
        /// The only handler that uses SendRawAsync. It sends a multipart form with a JSON part
        /// holding the model and a stream part with the file content.
        /// </summary>
        public override async Task Visit(FileUploadCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var request = new FileUploadModel
            {
                CallContext = _callContextInfo,
                Token = command.Token
            };

            // Read into a local that no later line uses.
            var path = ServerConfig.FileStorageFolderPath;
            // The stream stays open until SendRawAsync finishes, because the await is inside the
            // using block. Disposing it earlier would close the content before it is read.
            using (var fileStream = command.Storage.CreateStream())
            {
                // JsonMediaTypeFormatter serializes the token and call context model as the first
                // form part.
                var dataModel = new ObjectContent<FileUploadModel>(request, new JsonMediaTypeFormatter());
                var formData = new MultipartFormDataContent();
                HttpContent fileStreamContent;
                // With a progress reporter, the stream is wrapped in StreamContentWithProgress
                // together with UploadProgress. Without one, a plain StreamContent is used.
                if (command.UploadProgress != null)
                {
                    fileStreamContent = new StreamContentWithProgress(fileStream, command.UploadProgress);
                }
                else
                {
                    fileStreamContent = new StreamContent(fileStream);
                }

                formData.Add(dataModel);
                // The file part uses the form field name payload and the file name firmware. The
                // model part is added first, with no name.
                formData.Add(fileStreamContent, "payload", "firmware");

                await _communicator.SendRawAsync("api/commands/hardware/fileupload", formData);
            }
        }

        public override async Task Visit(CheckFilePresentOnRecorderCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Only the FileId is sent, asking about a file by its id rather than by content.
            var request = new CheckFilePresentOnRecorderModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                FileId = command.FileId
            };

            await _communicator.SendAsync("api/commands/hardware/checkfileonrecorder", request);
        }

        public override async Task Visit(CheckExternalRecorderRegistrationCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // HardwareId and Address are sent together, so the check covers that hardware at that
            // address.
            var request = new CheckExternalRecorderRegistrationModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
                Address = command.Address
            };

            await _communicator.SendAsync("api/commands/hardware/checkexternalrecorderregistration", request);
        }
    }
}
