/*
 * Turns server-side command objects into request models and posts them to a recorder's web API,
 * with one route per command type. Translate is the entry point. It builds a visitor bound to one
 * communicator, one caller context and one incompatibility flag, then passes it to the command's
 * AcceptAsync, which dispatches to the matching Visit overload. Each Visit checks its argument,
 * copies the command's fields and the shared caller context into a model, and awaits the
 * communicator's send on a fixed route. When the recorder is flagged incompatible, most overloads
 * report the command as not supported instead of sending it, and Translate turns that report into
 * a false result.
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
using VideoOS.Common.Integration.WebApi.Models.Recorder;
using VideoOS.Common.Integration.WebApi.Models.Server;
using SystemConfigurationModel = VideoOS.Common.Integration.WebApi.Models.Recorder.SystemConfigurationModel;
using SecurityConfigurationModel = VideoOS.Common.Integration.WebApi.Models.Recorder.SecurityConfigurationModel;
using GlobalEventModel = VideoOS.Common.Integration.WebApi.Models.Recorder.GlobalEventModel;
using ExecuteRuleActionsModel = VideoOS.Common.Integration.WebApi.Models.Recorder.ExecuteRuleActionsModel;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Translates commands for recorder API 2.1 using WebApi
    /// </summary>
    internal sealed class CommandTranslator211WebApi : CommonCommandVisitorBaseAsync
    {
        /// <summary>
        /// Transport for every Visit overload; all sends made while visiting one command go through
        /// this single instance.
        /// </summary>
        private ICommunicator _communicator;
        /// <summary>
        /// Caller identity copied into the CallContext of every outgoing model, so each request
        /// carries the context given to Translate, whatever the command type.
        /// </summary>
        private CommunicationCallContextDto _callContextInfo;
        /// <summary>
        /// When true, the overloads that test it pass the command to OnCommandNotSupported and send
        /// nothing. The bulk event, global event, rule action, file system, archiving and evidence
        /// lock overloads never read it and send regardless.
        /// </summary>
        private bool _incompatible = false;

        /// <summary>
        /// Only stores its dependencies. onCommandNotSupported goes to the base class, and
        /// Translate relies on it as the channel that reports unsupported commands back to the
        /// caller.
        /// </summary>
        public CommandTranslator211WebApi(ICommunicator communicator, CommunicationCallContextDto callContextInfo, bool incompatible, Func<IVisitableCommandAsync, Task> onCommandNotSupported)
            : base(onCommandNotSupported)
        {
            _callContextInfo = callContextInfo;
            _incompatible = incompatible;
            _communicator = communicator;
        }

        /// <summary>
        /// Translate command.
        /// </summary>
        /// <param name="communicator"></param>
        /// <param name="command"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="incompatible">if true, the recorder is configured as incompatible</param>
        /// <returns>Tests if command could be translated to recorder communication.</returns>
        public static async Task<bool> Translate(ICommunicator communicator, CommandBase command, CommunicationCallContextDto callContextInfo, bool incompatible)
        {
            // Captured by the lambda below. It stays false unless the not-supported callback runs
            // or the command cannot be visited at all.
            bool translationFailed = false;
            // Only commands that implement IVisitableCommandAsync can reach a Visit overload. Any
            // other CommandBase is reported as untranslatable without contacting the recorder.
            if (command is IVisitableCommandAsync vCommand)
            {
                // A fresh translator for each call ties the context and the flag to this one
                // command. The callback completes synchronously and only sets the flag. For
                // example, an incompatible recorder and a hardware scan command lead to the
                // callback running, nothing being sent, and Translate returning false. Exceptions
                // thrown by a send are not caught here and reach the caller.
                await vCommand.AcceptAsync(new CommandTranslator211WebApi(communicator, callContextInfo, incompatible, c =>
                {
                    translationFailed = true;
                    return Task.CompletedTask;
                })).ConfigureAwait(false);
            }
            else
            {
                translationFailed = true;
            }
            // The flag is read only after AcceptAsync has finished, so true means no not-supported
            // report was made at any point during the visit.
            return !translationFailed;
        }

        #region Command Visits
        public async override Task Visit(TriggerCustomEventBulkCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }

            // Each nested package keeps its own caller identity. A new CommunicationCallContextDto
            // is built from that package's user SID, domain account name and location IP address,
            // while the outer model carries this translator's context.
            List<TriggerEventCommandPackageDto> commands = new List<TriggerEventCommandPackageDto>();
            // The order of the packages is preserved. An empty Commands collection produces an
            // empty list, and the bulk request is still sent with it.
            foreach (VideoOS.Common.Integration.Command.CommandPackage triggerEventCommand in command.Commands)
                commands.Add(new TriggerEventCommandPackageDto(triggerEventCommand.CommandBase, new CommunicationCallContextDto(triggerEventCommand.CallContextInfo.UserSid, triggerEventCommand.CallContextInfo.UserDomainAccountName, triggerEventCommand.CallContextInfo.LocationIPAddress)));

            var m = new BulkEventModel
            {
                Token = command.Token,
                EventCommands = commands,
                CallContext = _callContextInfo
            };
            // Sent whatever _incompatible holds; this overload never checks the flag.
            await _communicator.SendAsync<BulkEventModel>("api/commands/events/triggercustomeventbulk", m).ConfigureAwait(false);
        }

        public async override Task Visit(TriggerEventAsGlobalCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }

            // TriggerEventDto.Create converts the wrapped trigger event into its transfer form,
            // and SourceId is passed through unchanged beside the token.
            var m = new GlobalEventModel
            {
                Token = command.Token,
                SourceId = command.SourceId,
                EventCommand = TriggerEventDto.Create(command.TriggerEvent),
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync<GlobalEventModel>("api/commands/events/triggerglobalevent", m).ConfigureAwait(false);
        }

        public async override Task Visit(ExecuteRuleActionsCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }

            // The array is sized to the request count and filled index by index, so request i maps
            // to element i. Three requests give a three-element array; zero requests give an empty
            // array, which is still sent.
            RuleActionExecutionRequestDto[] ruleActionsArray = new RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];
            for (int i = 0; i < command.RuleActionExecutionRequests.Length; i++)
                ruleActionsArray[i] = RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[i]);

            // SenderUtcTime is copied from the command rather than generated here.
            var m = new ExecuteRuleActionsModel
            {
                Token = command.Token,
                SourceId = command.SourceId,
                RuleActionExecutionRequest = ruleActionsArray,
                SenderUtcTime = command.SenderUtcTime,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync<ExecuteRuleActionsModel>("api/commands/recorder/executeruleactions", m).ConfigureAwait(false);
        }

        public async override Task Visit(ServerFileSystemOperationCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }

            // The server type and the operation are mapped through DtoConvert before the model is
            // built, because the model holds the DTO forms rather than the command's own types.
            var serverType = DtoConvert.ToServerFileSystemServerTypeDto(command.ServerType);
            ServerFileSystemOperationDto operationDto = DtoConvert.ToServerFileSystemOperationDto(command.Operation);
            var m = new PerformFileSystemOperationModel
            {
                ServerId = command.ServerId,
                Operation = operationDto,
                ServerType = serverType,
                Path = command.Path,
                CallContext = _callContextInfo,
                Token = command.Token
            };
            // Posted whatever _incompatible holds, like the other overloads that never test the
            // flag.
            await _communicator.SendAsync<PerformFileSystemOperationModel>("api/commands/recorder/performfilesystemoperation", m).ConfigureAwait(false);
        }

        public async override Task Visit(ActivateArchivingCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }
            // Archiving activation sends only the token, the target archive storage id and the
            // caller context.
            var m = new ActivateArchiveModel
            {
                Token = command.Token,
                ArchiveStorageId = command.ArchiveStorageId,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync<ActivateArchiveModel>("api/commands/database/activatearchiving", m).ConfigureAwait(false);
        }

        public override async Task Visit(RecorderAttachCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }
            // For an incompatible recorder no request is made. The command is reported as not
            // supported and the method returns early, which Translate turns into a false result.
            if (_incompatible)
            {
                await OnCommandNotSupported(command).ConfigureAwait(false);
                return;
            }

            // The attach request has no payload specific to the command beyond the token.
            RecorderAttachModel m = new RecorderAttachModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
            };
            await _communicator.SendAsync<RecorderAttachModel>("api/commands/recorder/attach", m).ConfigureAwait(false);
        }

        public override async Task Visit(HardwareScanCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command).ConfigureAwait(false);
                return;
            }

            // The operation is converted to its DTO form first. The scan parameters themselves
            // travel as XML strings copied straight from the command, so they are not parsed or
            // checked here.
            var hardwareScanOperationDto = DtoConvert.ToHardwareScanOperationDto(command.Operation);

            var m = new HardwareScanModel
            {
                AddressDriverPairsXml = command.AddressDriverPairsXml,
                AddressIntervalsXml = command.AddressIntervalsXml,
                CredentialsXml = command.CredentialsXml,
                HardwareScanOperationDto = hardwareScanOperationDto,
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
            await _communicator.SendAsync<HardwareScanModel>("api/commands/hardware/scan", m).ConfigureAwait(false);
        }

        public override async Task Visit(ReplaceHardwareUpdateSystemConfigurationCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command).ConfigureAwait(false);
                return;
            }

            // The model is constructed from the configuration DataSet, and its update timestamps
            // are taken from the same DTO. This overload and the regular update below build
            // identical models and differ only in the route they post to.
            var m = new SystemConfigurationModel(command.SystemConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SystemConfigurationDto.LastUpdate,
                NextUpdate = command.SystemConfigurationDto.NextUpdate,
                CallContext = _callContextInfo
            };
            // Same model as UpdateSystemConfigurationCommand, but posted to the replacehardware
            // route.
            await _communicator.SendAsync<SystemConfigurationModel>("api/commands/configuration/replacehardware", m).ConfigureAwait(false);
        }

        public override async Task Visit(UpdateSystemConfigurationCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command).ConfigureAwait(false);
                return;
            }

            var m = new SystemConfigurationModel(command.SystemConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SystemConfigurationDto.LastUpdate,
                NextUpdate = command.SystemConfigurationDto.NextUpdate,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync<SystemConfigurationModel>("api/commands/configuration/update", m).ConfigureAwait(false);
        }

        public async override Task Visit(UpdateSecurityConfigurationCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command).ConfigureAwait(false);
                return;
            }

            // Security configuration follows the same pattern of a DataSet plus timestamps. It
            // uses the recorder-side SecurityConfigurationModel chosen by the alias at the top of
            // the file, not the server model of the same name.
            var m = new SecurityConfigurationModel(command.SecurityConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SecurityConfigurationDto.LastUpdate,
                NextUpdate = command.SecurityConfigurationDto.NextUpdate,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync<SecurityConfigurationModel>("api/commands/configuration/securityupdate", m).ConfigureAwait(false);
        }

        public async override Task Visit(UpdateUserSecurityTokensCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command).ConfigureAwait(false);
                return;
            }

            // The tokens DTO is passed through as it is; no conversion happens here.
            var m = new SecurityUserTokensModel
            {
                Token = command.Token,
                SecurityTokensDto = command.SecurityTokensDto,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync<SecurityUserTokensModel>("api/commands/configuration/securityupdatetokens", m).ConfigureAwait(false);
        }

        public override async Task Visit(HardwareSetupInformationCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command).ConfigureAwait(false);
                return;
            }

            // The command's Uri becomes the model's Address. Credentials, custom driver data,
            // driver number and HTTPS port are copied unchanged, so whatever the command holds
            // ends up in the request body.
            var m = new HardwareSetupInformationModel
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

            await _communicator.SendAsync<HardwareSetupInformationModel>("api/commands/hardware/getsetupinformation", m).ConfigureAwait(false);
        }

        public override async Task Visit(GetAbsolutePtzPositionCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command).ConfigureAwait(false);
                return;
            }

            // The request names only the device, together with the token and caller context.
            var m = new GetAbsolutePtzPositionModel
            {
                Token = command.Token,
                DeviceId = command.DeviceId,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync<GetAbsolutePtzPositionModel>("api/commands/ptz/getabsoluteptzposition", m).ConfigureAwait(false);
        }

        public override async Task Visit(PtzReserveSessionCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command).ConfigureAwait(false);
                return;
            }

            // Reserve, release and stop all send the same identifiers: the token, the device, and
            // the user token tied to the PTZ session. Only the model type and the route differ
            // between them.
            var m = new PtzReserveSessionModel
            {
                Token = command.Token,
                DeviceId = command.DeviceId,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync<PtzReserveSessionModel>("api/commands/ptz/reservesession", m).ConfigureAwait(false);
        }

        public override async Task Visit(PtzReleaseSessionCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command).ConfigureAwait(false);
                return;
            }

            // Same fields as the reserve request; the release route alone distinguishes it.
            var m = new PtzReleaseSessionModel
            {
                Token = command.Token,
                DeviceId = command.DeviceId,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync<PtzReleaseSessionModel>("api/commands/ptz/releasesession", m).ConfigureAwait(false);
        }

        public override async Task Visit(PtzStopSessionCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command).ConfigureAwait(false);
                return;
            }

            // Same fields again, posted to the stop route.
            var m = new PtzStopSessionModel
            {
                Token = command.Token,
                DeviceId = command.DeviceId,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync<PtzStopSessionModel>("api/commands/ptz/stopsession", m).ConfigureAwait(false);
        }

        public override async Task Visit(SynchronizeDevicePresetsCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command).ConfigureAwait(false);
                return;
            }
            // Both the device id and the recorder id go into the request.
            var m = new SynchronizeDevicePresetsModel
            {
                Token = command.Token,
                DeviceId = command.DeviceId,
                RecorderId = command.RecorderId,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync<SynchronizeDevicePresetsModel>("api/commands/ptz/synchronizedevicepresets", m).ConfigureAwait(false);
        }

        public override async Task Visit(DatabaseOperationCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command).ConfigureAwait(false);
                return;
            }

            // The database operation type is mapped to its DTO form before the model is filled.
            var databaseOperation = DtoConvert.ToDatabaseOperationDto(command.DatabaseOperationType);

            // DeviceIds and TrackIds are turned into arrays because the model holds arrays. Empty
            // sequences become empty arrays, and a null sequence makes ToArray throw
            // ArgumentNullException before anything is sent.
            Guid[] devicesArray = command.DeviceIds.ToArray();
            Guid[] tracksArray = command.TrackIds.ToArray();
            // Both the single DeviceId and the DeviceIds array are set. Paths, archive and storage
            // ids are copied unchanged.
            var m = new DatabaseOperationModel
            {
                ArchiveDefinition = command.ArchiveDefinition,
                ArchiveId = command.ArchiveId,
                DatabaseOperation = databaseOperation,
                DeviceId = command.DeviceId,
                DeviceIds = devicesArray,
                NewPath = command.NewPath,
                Path = command.Path,
                RecorderId = command.RecorderId,
                StorageId = command.StorageId,
                Token = command.Token,
                TrackIds = tracksArray,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync<DatabaseOperationModel>("api/commands/database/databaseoperation", m).ConfigureAwait(false);
        }

        public override async Task Visit(PrepareMoveHardwareCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command).ConfigureAwait(false);
                return;
            }

            // TimeoutSeconds is copied unchanged, and no range check is applied here.
            var m = new PrepareMoveHardwareModel
            {
                Token = command.Token,
                HardwareId = command.HardwareId,
                TimeoutSeconds = command.TimeoutSeconds,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync<PrepareMoveHardwareModel>("api/commands/hardware/preparemove", m).ConfigureAwait(false);
        }

        public override async Task Visit(ChangeHardwarePasswordCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command).ConfigureAwait(false);
                return;
            }

            // The new password travels in the request body together with the target user name and
            // hardware id.
            var m = new ChangeHardwarePasswordModel
            {
                Token = command.Token,
                HardwareId = command.HardwareId,
                NewPassword = command.NewPassword,
                TargetUserName = command.TargetUserName,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync<ChangeHardwarePasswordModel>("api/commands/hardware/changehardwarepassword", m).ConfigureAwait(false);
        }

        public override async Task Visit(GetHardwareNetworkSettingsCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command).ConfigureAwait(false);
                return;
            }

            // Reading network settings needs only the hardware id. The matching set request below
            // adds the address, port, gateway and subnet mask.
            var m = new GetHardwareNetworkSettingsModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId
            };
            await _communicator.SendAsync<GetHardwareNetworkSettingsModel>("api/commands/hardware/gethardwarenetworksettings", m).ConfigureAwait(false);
        }

        public override async Task Visit(SetHardwareNetworkSettingsCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command).ConfigureAwait(false);
                return;
            }

            // Every network value is copied unchanged, and none is validated before sending.
            var m = new SetHardwareNetworkSettingsModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
                HardwareAddress = command.HardwareAddress,
                HardwarePort = command.HardwarePort,
                DefaultGateway = command.DefaultGateway,
                SubnetMask = command.SubnetMask
            };
            await _communicator.SendAsync<SetHardwareNetworkSettingsModel>("api/commands/hardware/sethardwarenetworksettings", m).ConfigureAwait(false);
        }

        public override async Task Visit(GetHardwareUsersCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command).ConfigureAwait(false);
                return;
            }

            // Listing users needs only the hardware id and the caller context.
            var m = new GetHardwareUsersModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId
            };
            await _communicator.SendAsync<GetHardwareUsersModel>("api/commands/hardware/gethardwareusers", m).ConfigureAwait(false);
        }

        public override async Task Visit(DeleteHardwareUserCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command).ConfigureAwait(false);
                return;
            }

            // The user to delete is identified by name on the given hardware.
            var m = new DeleteHardwareUserModel()
            {
                Token = command.Token,
                CallContext = _callContextInfo,
                HardwareId = command.HardwareId,
                UserName = command.UserName
            };
            await _communicator.SendAsync<DeleteHardwareUserModel>("api/commands/hardware/deletehardwareuser", m).ConfigureAwait(false);
        }

        public override async Task Visit(PingDeviceCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command).ConfigureAwait(false);
                return;
            }

            // Timeout is forwarded without conversion, so its unit is whatever unit the command
            // uses.
            var m = new PingDeviceModel
            {
                Token = command.Token,
                CallContext = _callContextInfo,
                DeviceAddress = command.DeviceAddress,
                RecorderId = command.RecorderId,
                Timeout = command.Timeout
            };
            await _communicator.SendAsync<PingDeviceModel>("api/commands/hardware/pingdevice", m).ConfigureAwait(false);
        }

        public override async Task Visit(AddHardwareUserCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command).ConfigureAwait(false);
                return;
            }

            // HardwareUserModel.FromHardwareUser converts the command's user into the wire model.
            // The initial-setup overload further down uses the same conversion.
            var m = new AddHardwareUserModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
                HardwareUser = HardwareUserModel.FromHardwareUser(command.HardwareUser)
            };
            await _communicator.SendAsync<AddHardwareUserModel>("api/commands/hardware/addhardwareuser", m).ConfigureAwait(false);
        }

        public override async Task Visit(QueryDeviceEvidenceLockSizesCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }

            // The model's own factory builds it from the whole command. CallContext and Token are
            // assigned afterwards, so these two always come from this translator and the command,
            // even if the factory had set them. This overload does not check _incompatible.
            var m = QueryDeviceEvidenceLockSizesModel.FromCommand(command);
            m.CallContext = _callContextInfo;
            m.Token = command.Token;

            await _communicator.SendAsync<QueryDeviceEvidenceLockSizesModel>("api/commands/database/querydeviceevidencelocksizes", m).ConfigureAwait(false);
        }

        public override async Task Visit(EvidenceLockOnOldRecorderCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }

            // Same pattern of factory first, then overwrite. Like the query above, this overload
            // sends regardless of _incompatible.
            var m = EvidenceLockOnOldRecorderModel.FromCommand(command);
            m.CallContext = _callContextInfo;
            m.Token = command.Token;

            await _communicator.SendAsync<EvidenceLockOnOldRecorderModel>("api/commands/database/evidencelockonoldrecorder", m).ConfigureAwait(false);
        }

        public override async Task Visit(SetupInitialHardwareUserCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command).ConfigureAwait(false);
                return;
            }

            // Combines the recorder, hardware URI, driver number and secure port with the
            // converted hardware user in one request.
            var m = new HardwareInitialSetupModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                RecorderId = command.RecorderId,
                HardwareUri = command.HardwareUri,
                DriverNumber = command.DriverNumber,
                HardwareUser = HardwareUserModel.FromHardwareUser(command.HardwareUser),
                SecurePort = command.SecurePort
            };
            await _communicator.SendAsync<HardwareInitialSetupModel>("api/commands/hardware/setupinitialhardwareuser", m).ConfigureAwait(false);
        }

        public override async Task Visit(FirmwareUpgradeCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command).ConfigureAwait(false);
                return;
            }

            // Only the file id is sent with this request, along with the hardware id and token.
            var m = new FirmwareUpgradeModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
                FileId = command.FileId
            };
            await _communicator.SendAsync<FirmwareUpgradeModel>("api/commands/hardware/firmwareupgrade", m).ConfigureAwait(false);
        }

        public override async Task Visit(FileUploadCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command).ConfigureAwait(false);
                return;
            }

            // Unlike the other overloads, this model is not posted on its own. It becomes the JSON
            // section of a multipart body.
            var m = new FileUploadModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token
            };

            var fileBackupFolder = ServerConfig.FileStorageFolderPath;

            // The stream is opened from the command's storage and disposed when the using block
            // ends. That happens only after SendRawAsync completes, so the send can read the whole
            // stream first.
            using (var fileStream = command.Storage.CreateStream())
            {
                var mpContent = new MultipartFormDataContent();
                // JsonMediaTypeFormatter serialises the model into its multipart section.
                ObjectContent objectContent = new ObjectContent<FileUploadModel>(m, new JsonMediaTypeFormatter());
                HttpContent fileSection;
                // When a progress sink is supplied, the stream is wrapped together with
                // command.UploadProgress; otherwise a plain StreamContent is used.
                if (command.UploadProgress != null)
                {
                    fileSection = new StreamContentWithProgress(fileStream, command.UploadProgress);
                }
                else
                {
                    fileSection = new StreamContent(fileStream);
                }
                // The JSON section is added before the file section, so the body holds the model
                // first and the payload second. The file section is given the name payload and the
                // file name firmware.
                mpContent.Add(objectContent);
                mpContent.Add(fileSection, "payload", "firmware");

                // SendRawAsync posts the prepared content as it is, instead of having a model
                // serialised the way SendAsync does.
                await _communicator.SendRawAsync("api/commands/hardware/fileupload", mpContent).ConfigureAwait(false);
            }
        }

        public override async Task Visit(CheckFilePresentOnRecorderCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command).ConfigureAwait(false);
                return;
            }

            // Only the file id is asked about, with the token and caller context.
            var m = new CheckFilePresentOnRecorderModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                FileId = command.FileId,
            };
            await _communicator.SendAsync<CheckFilePresentOnRecorderModel>("api/commands/hardware/checkfileonrecorder", m).ConfigureAwait(false);
        }

        public override async Task Visit(CheckExternalRecorderRegistrationCommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }
            if (_incompatible)
            {
                await OnCommandNotSupported(command).ConfigureAwait(false);
                return;
            }

            // The hardware id and the address are both copied into the registration check request.
            var m = new CheckExternalRecorderRegistrationModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
                Address = command.Address
            };
            await _communicator.SendAsync<CheckExternalRecorderRegistrationModel>("api/commands/hardware/checkexternalrecorderregistration", m).ConfigureAwait(false);
        }
        #endregion // Command Visits
    }
}
