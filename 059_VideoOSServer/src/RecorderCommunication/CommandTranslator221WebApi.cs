/*
 * Turns server-side commands into HTTP requests to a recorder's web API. Translate wraps the
 * command in a new visitor, and the Visit overload for that command's type builds a request model.
 * That model carries the command's token and the caller context given at construction, and it is
 * posted to a fixed relative route through the communicator. Most overloads first check the
 * incompatible flag and, when it is set, call the not-supported callback instead of sending;
 * Translate's callback records that, so Translate returns false. Commands that are not
 * IVisitableCommandAsync also give false. FileUpload is the only path that posts multipart content
 * with SendRawAsync instead of SendAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading.Tasks;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Communication.Internal;
using VideoOS.Common.Integration.Configuration.Data;
using VideoOS.Common.Integration.HardwareScan;
using VideoOS.Common.Integration.Recorder;
using VideoOS.Common.Integration.WebApi.Models.Recorder;
using VideoOS.Common.Integration.WebApi.Models.Server;
using SystemConfigurationModel = VideoOS.Common.Integration.WebApi.Models.Recorder.SystemConfigurationModel;
using SecurityConfigurationModel = VideoOS.Common.Integration.WebApi.Models.Recorder.SecurityConfigurationModel;
using GlobalEventModel = VideoOS.Common.Integration.WebApi.Models.Recorder.GlobalEventModel;
using ExecuteRuleActionsModel = VideoOS.Common.Integration.WebApi.Models.Recorder.ExecuteRuleActionsModel;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Visitor created fresh inside each Translate call. Its three fields are assigned only in the
    /// constructor and then read by every Visit overload, so one instance serves one command.
    /// </summary>
    internal sealed class CommandTranslator221WebApi : CommonCommandVisitorBaseAsync
    {
        /// <summary>
        /// Every Visit overload hands this communicator a relative route beginning with
        /// api/commands/ together with the model or content to send.
        /// </summary>
        private ICommunicator _communicator;
        /// <summary>
        /// Attached as CallContext to every outgoing model. In the bulk event case it is the outer
        /// context, and each inner package gets its own context rebuilt from its item.
        /// </summary>
        private CommunicationCallContextDto _callContextInfo;
        /// <summary>
        /// When true, the gated overloads report the command as not supported and send nothing.
        /// TriggerCustomEventBulk, TriggerEventAsGlobal, ExecuteRuleActions,
        /// ServerFileSystemOperation, ActivateArchiving, QueryDeviceEvidenceLockSizes and
        /// EvidenceLockOnOldRecorder never read it and always send.
        /// </summary>
        private bool _incompatible;

        /// <summary>
        /// No argument is null-checked here. The callback goes to the base constructor, and the
        /// gated overloads below reach it through OnCommandNotSupported.
        /// </summary>
        public CommandTranslator221WebApi(ICommunicator communicator, CommunicationCallContextDto callContextInfo,
            bool incompatible, Func<IVisitableCommandAsync, Task> onCommandNotSupported) : base(onCommandNotSupported)
        {
            _callContextInfo = callContextInfo;
            _incompatible = incompatible;
            _communicator = communicator;
        }

        /// <summary>
        /// Translate a command to a webcmd
        /// </summary>
        /// <param name="command">the command to use</param>
        /// <returns>true if the command can be represented using the webcmd protocol</returns>
        public static async Task<bool> Translate(ICommunicator communicator, CommandBase command, CommunicationCallContextDto callContextInfo, bool incompatible)
        {
            // Starts false and is set only by the not-supported callback or by the non-visitable
            // branch, so false after the visit means the command was sent.
            bool translationFailed = false;
            if (command is IVisitableCommandAsync visitableCommand)
            {
                // AcceptAsync dispatches to the Visit overload matching the command's type.
                // Awaiting it means any callback has already run before the flag is read. For
                // example, with incompatible true and a PingDeviceCommand, the callback runs, the
                // flag becomes true and the method returns false with nothing sent. A
                // TriggerEventAsGlobalCommand in the same case is sent and gives true.
                await visitableCommand.AcceptAsync(new CommandTranslator221WebApi(communicator , callContextInfo, incompatible, c =>
                {
                    // The callback ignores which command it receives; it only marks the
                    // translation as failed and completes at once.
                    translationFailed = true;
                    return Task.CompletedTask;    
                }));
            }
            else
            {
                // A command that cannot be visited is never sent, and Translate reports false.
                translationFailed = true;
            }
            // True means the visit completed with no not-supported callback. Exceptions from a
            // Visit overload or from the communicator are not caught here, so they propagate to
            // the caller instead of becoming false.
            return !translationFailed;
        }

        /// <summary>
        /// Copies each inner item's command and rebuilds its call context from the item's user SID,
        /// domain account name and IP address, so every package names its own caller. The outer
        /// CallContext is this translator's context. An empty Commands list still sends a model
        /// with an empty package list.
        /// </summary>
        public override async Task Visit(TriggerCustomEventBulkCommand command)
        {
            // A null command throws ArgumentNullException before the incompatible check, so the
            // not-supported callback never runs for null. The same holds in every overload.
            if (command == null)
                throw new ArgumentNullException("command");
            List<TriggerEventCommandPackageDto> commandPackages = new List<TriggerEventCommandPackageDto>();
            // Packages are added in the order of command.Commands. A null CallContextInfo on an
            // item throws while the list is being built, before anything is sent.
            foreach (var item in command.Commands)
            {
                commandPackages.Add(new TriggerEventCommandPackageDto(item.CommandBase, new CommunicationCallContextDto(item.CallContextInfo.UserSid, item.CallContextInfo.UserDomainAccountName, item.CallContextInfo.LocationIPAddress)));
            }
            var model = new BulkEventModel
            {
                Token = command.Token, 
                EventCommands = commandPackages, 
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/events/triggercustomeventbulk", model);
        }

        /// <summary>
        /// Converts the single trigger event with TriggerEventDto.Create and sends it with the
        /// source id. This is sent whatever the incompatible flag says.
        /// </summary>
        public override async Task Visit(TriggerEventAsGlobalCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            var model = new GlobalEventModel
            {
                Token = command.Token,
                SourceId = command.SourceId,
                EventCommand = TriggerEventDto.Create(command.TriggerEvent),
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/events/triggerglobalevent", model);
        }

        public override async Task Visit(ExecuteRuleActionsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            // The DTO array is sized to the request array and filled index by index, so the order
            // is kept. For example, three requests become DTOs at positions 0, 1 and 2; an empty
            // request array sends an empty array.
            var dtos = new RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];
            for (int idx = 0; idx < command.RuleActionExecutionRequests.Length; ++idx)
                dtos[idx] = RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[idx]);

            var model = new ExecuteRuleActionsModel
            {
                Token = command.Token,
                SourceId = command.SourceId,
                RuleActionExecutionRequest = dtos,
                SenderUtcTime = command.SenderUtcTime,
                CallContext = _callContextInfo
            };
            // SenderUtcTime is passed through unchanged, alongside the token, source id and
            // converted requests.
            await _communicator.SendAsync("api/commands/recorder/executeruleactions", model);
        }

        public override async Task Visit(ServerFileSystemOperationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            // Server type and operation are converted to their DTO forms through DtoConvert before
            // the model is built. Path and server id are copied as they are.
            var serverType = DtoConvert.ToServerFileSystemServerTypeDto(command.ServerType);
            var operation = DtoConvert.ToServerFileSystemOperationDto(command.Operation);

            var model = new PerformFileSystemOperationModel
            {
                ServerId = command.ServerId,
                Operation = operation,
                ServerType = serverType,
                Path = command.Path,
                CallContext = _callContextInfo,
                Token = command.Token
            };
            await _communicator.SendAsync("api/commands/recorder/performfilesystemoperation", model);
        }

        /// <summary>
        /// Sends only the archive storage id with the token and context, on the database route. It
        /// is not gated by the incompatible flag.
        /// </summary>
        public override async Task Visit(ActivateArchivingCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            var model = new ActivateArchiveModel
            {
                Token = command.Token,
                ArchiveStorageId = command.ArchiveStorageId,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/database/activatearchiving", model);
        }

        public override async Task Visit(RecorderAttachCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            // Gated pattern used from here on: when the recorder is marked incompatible, report
            // the command through OnCommandNotSupported and return before any model is built, so
            // no request goes out.
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new RecorderAttachModel
            {
                CallContext = _callContextInfo,
                Token = command.Token
            };
            await _communicator.SendAsync("api/commands/recorder/attach", model);
        }

        public override async Task Visit(HardwareScanCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Only Operation is converted, through DtoConvert; the address, credential, driver and
            // scan-parameter XML strings are forwarded as raw strings.
            var model = new HardwareScanModel
            {
                Token = command.Token,
                AddressDriverPairsXml = command.AddressDriverPairsXml,
                AddressIntervalsXml = command.AddressIntervalsXml,
                CredentialsXml = command.CredentialsXml,
                HardwareScanOperationDto = DtoConvert.ToHardwareScanOperationDto(command.Operation),
                HostedScanParametersXml = command.HostedScanParametersXml,
                PrioritizedDriversXml = command.PrioritizedDriversXml,
                RecorderId = command.RecorderId,
                SelectedDriversXml = command.SelectedDriversXml,
                SessionId = command.SessionId,
                UseDefaultCredentials = command.UseDefaultCredentials,
                UseSecurePort = command.UseSecurePort,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/hardware/scan", model);
        }

        public override async Task Visit(ReplaceHardwareUpdateSystemConfigurationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Built from the configuration DTO's DataSet with its LastUpdate and NextUpdate. The
            // same model shape is used by UpdateSystemConfiguration below; only the route differs.
            var model = new SystemConfigurationModel(command.SystemConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SystemConfigurationDto.LastUpdate,
                NextUpdate = command.SystemConfigurationDto.NextUpdate,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/configuration/replacehardware", model);
        }

        public override async Task Visit(UpdateSystemConfigurationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Same model construction as ReplaceHardwareUpdateSystemConfiguration, sent to
            // configuration/update instead of configuration/replacehardware.
            var model = new SystemConfigurationModel(command.SystemConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SystemConfigurationDto.LastUpdate,
                NextUpdate = command.SystemConfigurationDto.NextUpdate,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/configuration/update", model);
        }

        public override async Task Visit(UpdateSecurityConfigurationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Uses the security configuration DTO's DataSet and update times to build the security
            // model, which is posted to configuration/securityupdate.
            var model = new SecurityConfigurationModel(command.SecurityConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SecurityConfigurationDto.LastUpdate,
                NextUpdate = command.SecurityConfigurationDto.NextUpdate,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/configuration/securityupdate", model);
        }

        public override async Task Visit(UpdateUserSecurityTokensCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The security tokens DTO is placed on the model as it is, with no conversion.
            var model = new SecurityUserTokensModel
            {
                Token = command.Token,
                SecurityTokensDto = command.SecurityTokensDto,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/configuration/securityupdatetokens", model);
        }

        public override async Task Visit(HardwareSetupInformationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The command's Uri becomes the model's Address. Credentials, driver number, custom
            // driver data, the MAC and AAC flags and the HTTPS port are copied unchanged.
            var model = new HardwareSetupInformationModel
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

        public override async Task Visit(GetAbsolutePtzPositionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Identifies the PTZ device by DeviceId only; the call carries no position data.
            var model = new GetAbsolutePtzPositionModel
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/ptz/getabsoluteptzposition", model);
        }

        public override async Task Visit(PtzReserveSessionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Reserve, release and stop session all send DeviceId, Token and UserToken. They
            // differ only in model type and route.
            var model = new PtzReserveSessionModel
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/ptz/reservesession", model);
        }

        public override async Task Visit(PtzReleaseSessionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Same fields as the reserve session model, posted to ptz/releasesession.
            var model = new PtzReleaseSessionModel
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/ptz/releasesession", model);
        }

        public override async Task Visit(PtzStopSessionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Same fields as the reserve session model, posted to ptz/stopsession.
            var model = new PtzStopSessionModel
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/ptz/stopsession", model);
        }

        public override async Task Visit(SynchronizeDevicePresetsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Unlike the PTZ session calls, this one also carries the RecorderId next to the
            // device.
            var model = new SynchronizeDevicePresetsModel
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                RecorderId = command.RecorderId,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/ptz/synchronizedevicepresets", model);
        }

        public override async Task Visit(DatabaseOperationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The operation type is converted through DtoConvert. DeviceIds and TrackIds are
            // materialized with ToArray, which takes a snapshot of both sequences before sending
            // and throws ArgumentNullException if either is null.
            var databaseOperation = DtoConvert.ToDatabaseOperationDto(command.DatabaseOperationType);
            var deviceIds = command.DeviceIds.ToArray();
            var trackIds = command.TrackIds.ToArray();

            var model = new DatabaseOperationModel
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

        public override async Task Visit(PrepareMoveHardwareCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // TimeoutSeconds is forwarded as is, with no range check on this side.
            var model = new PrepareMoveHardwareModel
            {
                Token = command.Token,
                HardwareId = command.HardwareId,
                TimeoutSeconds = command.TimeoutSeconds,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/hardware/preparemove", model);
        }

        public override async Task Visit(ChangeHardwarePasswordCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Sends the new password and target user name for the given hardware; no other
            // conversion is done.
            var model = new ChangeHardwarePasswordModel
            {
                Token = command.Token,
                HardwareId = command.HardwareId,
                NewPassword = command.NewPassword,
                TargetUserName = command.TargetUserName,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/hardware/changehardwarepassword", model);
        }

        public override async Task Visit(GetHardwareNetworkSettingsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Sends only the hardware id with token and context; the settings come back through
            // the communicator, not through this method.
            var model = new GetHardwareNetworkSettingsModel
            {
                Token = command.Token,
                HardwareId = command.HardwareId,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/hardware/gethardwarenetworksettings", model);
        }

        public override async Task Visit(SetHardwareNetworkSettingsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Address, port, default gateway and subnet mask are copied straight from the command
            // for the given hardware.
            var model = new SetHardwareNetworkSettingsModel
            {
                Token = command.Token,
                HardwareId = command.HardwareId,
                HardwareAddress = command.HardwareAddress,
                HardwarePort = command.HardwarePort,
                DefaultGateway = command.DefaultGateway,
                SubnetMask = command.SubnetMask,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/hardware/sethardwarenetworksettings", model);
        }

        public override async Task Visit(GetHardwareUsersCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Carries only the hardware id with token and context.
            var model = new GetHardwareUsersModel
            {
                Token = command.Token,
                HardwareId = command.HardwareId,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/hardware/gethardwareusers", model);
        }

        public override async Task Visit(DeleteHardwareUserCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Names the user to delete by UserName on the given hardware.
            var model = new DeleteHardwareUserModel
            {
                Token = command.Token,
                HardwareId = command.HardwareId,
                UserName = command.UserName,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/hardware/deletehardwareuser", model);
        }

        public override async Task Visit(PingDeviceCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Forwards the device address, recorder id and Timeout exactly as the command holds
            // them.
            var model = new PingDeviceModel
            {
                Token = command.Token,
                DeviceAddress = command.DeviceAddress,
                RecorderId = command.RecorderId,
                Timeout = command.Timeout,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/hardware/pingdevice", model);
        }

        public override async Task Visit(AddHardwareUserCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The hardware user is converted with HardwareUserModel.FromHardwareUser before it is
            // attached.
            var model = new AddHardwareUserModel
            {
                Token = command.Token,
                HardwareId = command.HardwareId,
                HardwareUser = HardwareUserModel.FromHardwareUser(command.HardwareUser),
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/hardware/addhardwareuser", model);
        }

        public override async Task Visit(QueryDeviceEvidenceLockSizesCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            // The model is built by FromCommand. CallContext and Token are assigned after it
            // returns, so these two values are the ones that go out. This overload is not gated by
            // the incompatible flag.
            var model = QueryDeviceEvidenceLockSizesModel.FromCommand(command);
            model.CallContext = _callContextInfo;
            model.Token = command.Token;
            await _communicator.SendAsync("api/commands/database/querydeviceevidencelocksizes", model);
        }

        public override async Task Visit(EvidenceLockOnOldRecorderCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            // Same construction as the evidence lock size query: FromCommand first, then context
            // and token set afterwards. It is sent whatever the incompatible flag says.
            var model = EvidenceLockOnOldRecorderModel.FromCommand(command);
            model.CallContext = _callContextInfo;
            model.Token = command.Token;
            await _communicator.SendAsync("api/commands/database/evidencelockonoldrecorder", model);
        }

        public override async Task Visit(SetupInitialHardwareUserCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Combines the recorder id, hardware URI, driver number and secure port with the
            // hardware user converted through HardwareUserModel.FromHardwareUser.
            var model = new HardwareInitialSetupModel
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

        public override async Task Visit(FirmwareUpgradeCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Refers to the firmware by FileId only; no file content is part of this request.
            var model = new FirmwareUpgradeModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
                FileId = command.FileId
            };
            await _communicator.SendAsync("api/commands/hardware/firmwareupgrade", model);
        }

        public override async Task Visit(FileUploadCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The metadata model holds only the token and context. The file content goes in a
            // separate multipart part.
            var model = new FileUploadModel
            {
                CallContext = _callContextInfo,
                Token = command.Token
            };
            string fileStorageFolderPath = ServerConfig.FileStorageFolderPath;
            // The stream from command.Storage stays open until the awaited send inside the using
            // block finishes, and it is disposed after that.
            using (var fileStream = command.Storage.CreateStream())
            {
                MultipartFormDataContent formData = new MultipartFormDataContent();
                // The metadata part is serialized as JSON with JsonMediaTypeFormatter.
                var metaDataContent = new ObjectContent<FileUploadModel>(model, new JsonMediaTypeFormatter());
                HttpContent fileContent;
                // When a progress reporter is supplied, the stream is wrapped so that upload
                // progress can be reported; otherwise plain StreamContent is used.
                if (command.UploadProgress != null)
                    fileContent = new StreamContentWithProgress(fileStream, command.UploadProgress);
                else
                    fileContent = new StreamContent(fileStream);

                // Parts are added in order: metadata first, then the file part under the form name
                // payload with the file name firmware.
                formData.Add(metaDataContent);
                formData.Add(fileContent, "payload", "firmware");
                // Posted with SendRawAsync because the body is already built multipart content,
                // not a model for the communicator to serialize.
                await _communicator.SendRawAsync("api/commands/hardware/fileupload", formData);
            }
        }

        public override async Task Visit(CheckFilePresentOnRecorderCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Asks whether the file with this FileId is present on the recorder; only the id,
            // token and context are sent.
            var model = new CheckFilePresentOnRecorderModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                FileId = command.FileId
            };
            await _communicator.SendAsync("api/commands/hardware/checkfileonrecorder", model);
        }

        public override async Task Visit(CheckExternalRecorderRegistrationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Sends the hardware id and Address so the recorder can check the external recorder
            // registration.
            var model = new CheckExternalRecorderRegistrationModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
                Address = command.Address
            };
            await _communicator.SendAsync("api/commands/hardware/checkexternalrecorderregistration", model);
        }
    }
}
