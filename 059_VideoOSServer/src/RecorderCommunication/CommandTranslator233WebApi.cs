/*
 * Turns server-side command objects into web API request models and sends each one to a fixed
 * recorder route through an ICommunicator. Translate is the entry point. It wraps a visitable
 * command in a new translator, and the command's AcceptAsync picks the matching Visit overload.
 * Each Visit rejects a null command, copies the command's fields plus the shared call context into
 * a model, and awaits SendAsync on its route. The file upload is the exception: it builds
 * multipart content and uses SendRawAsync. When the incompatible flag is set, most overloads pass
 * the command to OnCommandNotSupported instead of sending it, and Translate then reports a
 * failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Communication.Internal;
using VideoOS.Common.Integration.WebApi.Models.Recorder;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Holds the state for one dispatch: the communicator, the caller context and the compatibility
    /// flag. Translate builds a new instance for each command it translates, so nothing carries
    /// over between commands sent that way.
    /// </summary>
    internal sealed class CommandTranslator233WebApi : CommonCommandVisitorBaseAsync
    {
        /// <summary>
        /// Transport used by every Visit overload; each overload passes it a route string that is
        /// fixed for that command type.
        /// </summary>
        private readonly ICommunicator _communicator;
        /// <summary>
        /// Set as CallContext on every outgoing model, so all requests built by one instance name
        /// the same caller. The bulk event request also carries a separate context for each inner
        /// command.
        /// </summary>
        private readonly CommunicationCallContextDto _callContextInfo;
        /// <summary>
        /// When true, the overloads that check it skip sending and call OnCommandNotSupported. The
        /// event, rule, file-system, archiving and evidence-lock overloads never read it and always
        /// send.
        /// </summary>
        private readonly bool _incompatible;

        /// <summary>
        /// The delegate is handed to the base constructor. Translate passes one that only marks the
        /// translation as failed and returns a completed task.
        /// </summary>
        public CommandTranslator233WebApi(ICommunicator communicator, CommunicationCallContextDto callContextInfo, bool incompatible, Func<IVisitableCommandAsync, Task> onCommandNotSupported) : base(onCommandNotSupported)
        {
            _callContextInfo = callContextInfo;
            _incompatible = incompatible;
            _communicator = communicator;
        }

        /// <summary>
        /// Returns false when the command is not visitable or when the not-supported callback ran
        /// during dispatch; otherwise returns true. Exceptions thrown inside a Visit are not caught
        /// and reach the caller instead of becoming false. These include ArgumentNullException and
        /// any failure from the communicator.
        /// </summary>
        public static async Task<bool> Translate(ICommunicator communicator, CommandBase command, CommunicationCallContextDto callContextInfo, bool incompatible)
        {
            // The lambda below captures this local. If the callback is invoked while the dispatch
            // is awaited, the flag is already flipped before the return value is computed.
            // Example: with incompatible true, a HardwareScanCommand goes to OnCommandNotSupported
            // instead of being sent.
            var translationFailed = false;

            // A command that does not implement IVisitableCommandAsync cannot reach any Visit
            // overload. It counts as untranslated, and nothing is sent to the recorder.
            if (command is IVisitableCommandAsync visitableCommand)
                await visitableCommand.AcceptAsync(new CommandTranslator233WebApi(communicator, callContextInfo, incompatible, c => { translationFailed = true; return Task.CompletedTask; }));
            else
                translationFailed = true;

            return !translationFailed;
        }

        /// <summary>
        /// Sends several event triggers as one request. Each inner command keeps its own caller
        /// context, while the outer request carries this translator's context.
        /// </summary>
        public override async Task Visit(TriggerCustomEventBulkCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            var eventCommands = new List<TriggerEventCommandPackageDto>();
            // Each item's context is rebuilt from only its user SID, domain account name and IP
            // address. An empty Commands collection gives an empty list, and the request is still
            // sent. A null item or a null CallContextInfo throws before anything is sent.
            foreach (var item in command.Commands)
                eventCommands.Add(new TriggerEventCommandPackageDto(item.CommandBase, new CommunicationCallContextDto(item.CallContextInfo.UserSid, item.CallContextInfo.UserDomainAccountName, item.CallContextInfo.LocationIPAddress)));
            var bulk = new BulkEventModel()
            {
                Token = command.Token,
                EventCommands = eventCommands,
                CallContext = _callContextInfo
            };

            // The visit completes only when SendAsync completes. A failed send surfaces here and
            // propagates through Translate.
            await _communicator.SendAsync("api/commands/events/triggercustomeventbulk", bulk);
        }

        /// <summary>
        /// Asks for one event to be raised as a global event for the given source.
        /// TriggerEventDto.Create converts the command's trigger event into the DTO the model
        /// holds.
        /// </summary>
        public override async Task Visit(TriggerEventAsGlobalCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            var global = new GlobalEventModel()
            {
                Token = command.Token,
                SourceId = command.SourceId,
                EventCommand = TriggerEventDto.Create(command.TriggerEvent),
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/events/triggerglobalevent", global);
        }

        public override async Task Visit(ExecuteRuleActionsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // The array is sized to the request count and filled index by index, so the model
            // keeps the requests in their original order. Zero requests give an empty array, and
            // the command is still sent.
            var ruleData = new RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];
            for (int i = 0; i < command.RuleActionExecutionRequests.Length; i++)
                ruleData[i] = RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[i]);

            // SenderUtcTime is passed through as the command holds it; no time conversion happens
            // here.
            var model = new ExecuteRuleActionsModel()
            {
                Token = command.Token,
                SourceId = command.SourceId,
                RuleActionExecutionRequest = ruleData,
                SenderUtcTime = command.SenderUtcTime,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/recorder/executeruleactions", model);
        }

        public override async Task Visit(ServerFileSystemOperationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // DtoConvert maps both enums before the model is built, so the model receives the
            // converted values rather than the command's own enum values.
            var serverType = DtoConvert.ToServerFileSystemServerTypeDto(command.ServerType);
            var operation = DtoConvert.ToServerFileSystemOperationDto(command.Operation);

            var model = new PerformFileSystemOperationModel()
            {
                Token = command.Token,
                ServerId = command.ServerId,
                Operation = operation,
                ServerType = serverType,
                Path = command.Path,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/recorder/performfilesystemoperation", model);
        }

        /// <summary>
        /// Activates archiving for one archive storage, identified by ArchiveStorageId. The request
        /// is sent whatever the compatibility flag says.
        /// </summary>
        public override async Task Visit(ActivateArchivingCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            var model = new ActivateArchiveModel()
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
                throw new ArgumentNullException(nameof(command));

            // This guard appears in every overload from here on except the three evidence-lock
            // ones. It stops the visit before any model is built.
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                // Returning here keeps the visit from also sending the request after the command
                // has been reported as not supported.
                return;
            }

            var model = new RecorderAttachModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token
            };
            await _communicator.SendAsync("api/commands/recorder/attach", model);
        }

        public override async Task Visit(HardwareScanCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The address, driver, credential and scan-parameter inputs are passed as XML strings
            // exactly as the command holds them. Only the operation value is converted, through
            // DtoConvert.
            var model = new HardwareScanModel()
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
            await _communicator.SendAsync("api/commands/hardware/scan", model);
        }

        public override async Task Visit(ReplaceHardwareUpdateSystemConfigurationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The model is built from the DTO's DataSet plus its two update timestamps. A null
            // SystemConfigurationDto throws here, after the null-command check. The plain
            // configuration update below uses the same model type and mapping, and only the route
            // differs.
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
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Identical mapping to the replace-hardware overload above. The route alone tells the
            // two operations apart.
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
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Security counterpart of the configuration updates: built from the security DTO's
            // DataSet and its last and next update times.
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
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The token DTO is handed over as it is, without conversion.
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
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The command's Uri becomes the model's Address. Credentials, driver number, custom
            // driver data, MAC acceptance, AAC support and HTTPS port are copied unchanged.
            var model = new HardwareSetupInformationModel()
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
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Reads the current absolute PTZ position of one device; only the device id, token and
            // context are sent.
            var model = new GetAbsolutePtzPositionModel()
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
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Reserve, release and stop share the same three command fields: device id, token and
            // user token. They differ only in model type and route.
            var model = new PtzReserveSessionModel()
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
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new PtzReleaseSessionModel()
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
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new PtzStopSessionModel()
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
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Combines the device id with the recorder id so that device's presets can be
            // synchronized on that recorder.
            var model = new SynchronizeDevicePresetsModel()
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
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The operation type is converted to its DTO form before the id lists are copied.
            var dop = DtoConvert.ToDatabaseOperationDto(command.DatabaseOperationType);
            // ToArray copies both id sequences into fixed arrays before the model is built. If
            // DeviceIds or TrackIds is null, ToArray throws ArgumentNullException and nothing is
            // sent.
            var deviceIds = command.DeviceIds.ToArray();
            var trackIds = command.TrackIds.ToArray();

            // Carries both a single DeviceId and the DeviceIds array, plus old and new paths,
            // recorder, storage and archive identifiers, all copied unchanged.
            var model = new DatabaseOperationModel()
            {
                Token = command.Token,
                ArchiveDefinition = command.ArchiveDefinition,
                ArchiveId = command.ArchiveId,
                DatabaseOperation = dop,
                DeviceId = command.DeviceId,
                DeviceIds = deviceIds,
                NewPath = command.NewPath,
                Path = command.Path,
                RecorderId = command.RecorderId,
                StorageId = command.StorageId,
                TrackIds = trackIds,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/database/databaseoperation", model);
        }

        public override async Task Visit(PrepareMoveHardwareCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // TimeoutSeconds is forwarded unchanged; no range check happens here.
            var model = new PrepareMoveHardwareModel()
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
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The new password travels in the model exactly as given, together with the user name
            // it applies to.
            var model = new ChangeHardwarePasswordModel()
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
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Reads the hardware's network settings; the hardware id is the only input besides
            // token and context.
            var model = new GetHardwareNetworkSettingsModel()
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
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Address, port, default gateway and subnet mask are copied as given; nothing here
            // checks that they are valid or consistent.
            var model = new SetHardwareNetworkSettingsModel()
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
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new GetHardwareUsersModel()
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
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Removes one named user from the hardware identified by HardwareId.
            var model = new DeleteHardwareUserModel()
            {
                Token = command.Token,
                HardwareId = command.HardwareId,
                CallContext = _callContextInfo,
                UserName = command.UserName
            };
            await _communicator.SendAsync("api/commands/hardware/deletehardwareuser", model);
        }

        public override async Task Visit(PingDeviceCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Timeout is passed through unchanged, together with the device address and the
            // recorder that should perform the check.
            var model = new PingDeviceModel()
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
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The hardware user is converted with HardwareUserModel.FromHardwareUser from the
            // server models namespace, the same conversion the initial-setup overload uses.
            var model = new AddHardwareUserModel
            {
                HardwareId = command.HardwareId,
                HardwareUser = VideoOS.Common.Integration.WebApi.Models.Server.HardwareUserModel.FromHardwareUser(command.HardwareUser),
                Token = command.Token,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/hardware/addhardwareuser", model);
        }

        public override async Task Visit(QueryDeviceEvidenceLockSizesCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // FromCommand fills the model from the command. CallContext and Token are then
            // assigned, so they hold this translator's context and the command's token whatever
            // FromCommand set. These evidence-lock overloads have no compatibility guard.
            var model = QueryDeviceEvidenceLockSizesModel.FromCommand(command);
            model.CallContext = _callContextInfo;
            model.Token = command.Token;

            await _communicator.SendAsync("api/commands/database/querydeviceevidencelocksizes", model);
        }

        public override async Task Visit(EvidenceLockOnOldRecorderCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // Same order as the query above: factory mapping first, then context and token
            // assigned over it.
            var model = EvidenceLockOnOldRecorderModel.FromCommand(command);
            model.CallContext = _callContextInfo;
            model.Token = command.Token;

            await _communicator.SendAsync("api/commands/database/evidencelockonoldrecorder", model);
        }

        public override async Task Visit(EvidenceLockOnOldRecorderCommand2 command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // The second evidence-lock command variant has its own model factory and route but
            // follows the same assignment order as the two overloads above.
            var model = EvidenceLockOnOldRecorder2Model.FromCommand(command);
            model.CallContext = _callContextInfo;
            model.Token = command.Token;

            await _communicator.SendAsync("api/commands/database/evidencelockonoldrecorder2", model);
        }

        public override async Task Visit(SetupInitialHardwareUserCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // HardwareUri, driver number and secure port are copied as given. The hardware user is
            // converted the same way as in the add-user overload.
            var model = new HardwareInitialSetupModel()
            {
                RecorderId = command.RecorderId,
                HardwareUri = command.HardwareUri,
                DriverNumber = command.DriverNumber,
                HardwareUser = VideoOS.Common.Integration.WebApi.Models.Server.HardwareUserModel.FromHardwareUser(command.HardwareUser),
                SecurePort = command.SecurePort,
                Token = command.Token,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/hardware/setupinitialhardwareuser", model);
        }

        public override async Task Visit(FirmwareUpgradeCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The firmware file is referenced only by FileId; this model carries no file contents.
            var model = new FirmwareUpgradeModel()
            {
                HardwareId = command.HardwareId,
                FileId = command.FileId,
                Token = command.Token,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/hardware/firmwareupgrade", model);
        }

        public override async Task Visit(FileUploadCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The JSON model carries only the token and context. The file bytes travel in a
            // separate multipart part.
            var model = new FileUploadModel
            {
                Token = command.Token,
                CallContext = _callContextInfo
            };
            var downloadFolder = ServerConfig.FileStorageFolderPath;

            // The stream from command.Storage stays open until the awaited SendRawAsync finishes,
            // because the using block disposes it only after the send.
            using (var fileStream = command.Storage.CreateStream())
            {
                var content = new System.Net.Http.MultipartFormDataContent();

                // The model is serialized to JSON by JsonMediaTypeFormatter and becomes the first
                // part of the multipart body.
                var modelContent = new System.Net.Http.ObjectContent<FileUploadModel>(model, new System.Net.Http.Formatting.JsonMediaTypeFormatter());

                System.Net.Http.HttpContent fileContent;
                // With a progress reporter, the stream is wrapped in StreamContentWithProgress so
                // upload progress is reported. Without one, plain StreamContent sends the same
                // bytes with no reporting.
                if (command.UploadProgress != null)
                {
                    fileContent = new StreamContentWithProgress(fileStream, command.UploadProgress);
                }
                else
                {
                    fileContent = new System.Net.Http.StreamContent(fileStream);
                }

                // The model part is added first and the file part second. The file part uses form
                // field name payload and file name firmware.
                content.Add(modelContent);
                content.Add(fileContent, "payload", "firmware");
                // SendRawAsync is used because the content is already a complete HTTP body; the
                // other overloads pass a model object to SendAsync.
                await _communicator.SendRawAsync("api/commands/hardware/fileupload", content);
            }
        }

        public override async Task Visit(CheckFilePresentOnRecorderCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Checks by FileId whether a file is already present on the recorder; no file data is
            // sent.
            var model = new CheckFilePresentOnRecorderModel()
            {
                FileId = command.FileId,
                Token = command.Token,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/hardware/checkfileonrecorder", model);
        }

        public override async Task Visit(CheckExternalRecorderRegistrationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Sends the hardware id and address so the recorder can check the external recorder
            // registration for that hardware.
            var model = new CheckExternalRecorderRegistrationModel()
            {
                HardwareId = command.HardwareId,
                Address = command.Address,
                Token = command.Token,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/hardware/checkexternalrecorderregistration", model);
        }
    }
}
