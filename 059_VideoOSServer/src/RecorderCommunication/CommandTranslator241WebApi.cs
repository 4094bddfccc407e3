/*
 * Turns recorder-bound commands into Web API requests. Each Visit override validates its command,
 * copies the command's fields into a request model, stamps the model with the shared call context
 * and the command's token, and posts it to a fixed relative route through the communicator.
 * Translate is the entry point: it builds a translator for one command, lets the command dispatch
 * itself through AcceptAsync to the matching Visit, and reports false when the command is not
 * visitable or is routed to the not-supported callback. The incompatible flag is fixed at
 * construction; when set, most visits skip sending and report the command as unsupported. The
 * event, rule-action, file-system, archiving and evidence-lock visits send regardless of the flag,
 * and file upload alone posts multipart content through SendRawAsync.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
    /// Visitor with one async Visit per handled command type. Translate creates a new instance for
    /// each command. Besides the base-class callback, it holds only the three values set in the
    /// constructor, so every visit on one instance shares the same transport, call context and
    /// compatibility decision.
    /// </summary>
    internal sealed class CommandTranslator241WebApi : CommonCommandVisitorBaseAsync
    {
        /// <summary>
        /// Transport for every request. Each visit awaits exactly one send on it, so an exception
        /// from the send surfaces to whoever awaited the visit rather than being swallowed here.
        /// </summary>
        private ICommunicator _communicator;
        /// <summary>
        /// Attached as CallContext to every model built by this instance. In the bulk event visit
        /// it is the batch-level context, while each inner event carries its own separately rebuilt
        /// context.
        /// </summary>
        private CommunicationCallContextDto _callContextInfo;
        /// <summary>
        /// When true, the visits that check it build nothing and send nothing, and pass the command
        /// to OnCommandNotSupported instead. It is assigned only in the constructor, so one
        /// translator never mixes both behaviours.
        /// </summary>
        private bool _incompatible;

        /// <summary>
        /// The not-supported callback is handed to the base class. Translate supplies one that
        /// marks the translation as failed, which is how an unsupported command turns into a false
        /// result.
        /// </summary>
        public CommandTranslator241WebApi(ICommunicator communicator, CommunicationCallContextDto callContextInfo, bool incompatible,
            Func<IVisitableCommandAsync, Task> onCommandNotSupported) : base(onCommandNotSupported)
        {
            _callContextInfo = callContextInfo;
            _incompatible = incompatible;
            _communicator = communicator;
        }

        /// <summary>
        /// Returns true only if the command was visitable and no visit reported it unsupported.
        /// Example: with incompatible set, a PingDeviceCommand reaches the callback,
        /// translationFailed becomes true, and the method returns false. A
        /// TriggerEventAsGlobalCommand ignores the flag, is sent, and yields true. Exceptions
        /// thrown while sending are not caught here, so they propagate to the caller instead of
        /// becoming false.
        /// </summary>
        public static async Task<bool> Translate(ICommunicator communicator, CommandBase command, CommunicationCallContextDto callContextInfo, bool incompatible)
        {
            // The lambda below captures this local, so the callback can flip it while AcceptAsync
            // runs. It is read only after AcceptAsync has completed, so a callback invoked during
            // the visit is always seen.
            bool translationFailed = false;

            if (command is IVisitableCommandAsync visitable)
            {
                // AcceptAsync dispatches to the Visit overload that matches the command's runtime
                // type. Awaiting it means the send has finished, or thrown, before the result is
                // computed. The lambda returns a completed task because it only records the
                // failure.
                await visitable.AcceptAsync(new CommandTranslator241WebApi(communicator, callContextInfo, incompatible, c =>
                {
                    translationFailed = true;
                    return Task.CompletedTask;
                }));
            }
            else
                translationFailed = true;

            // A command without the async visitor interface cannot be translated at all, so it
            // counts as failed in the same way as one reported unsupported.
            return !translationFailed;
        }

        /// <summary>
        /// Sends a batch of custom events in one request. Each inner call context is rebuilt from
        /// only three values: user SID, domain account name and IP address. The model's own
        /// CallContext is this translator's. Batch order is kept, and an empty batch still produces
        /// a request with an empty list. This visit does not check the incompatible flag.
        /// </summary>
        public override  async Task Visit(TriggerCustomEventBulkCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            List<TriggerEventCommandPackageDto> eventCommands = new List<TriggerEventCommandPackageDto>();
            // A null Commands collection, or an item whose CallContextInfo is null, throws here
            // before anything is sent.
            foreach (var item in command.Commands)
            {
                eventCommands.Add(new TriggerEventCommandPackageDto(item.CommandBase,
                    new CommunicationCallContextDto(item.CallContextInfo.UserSid, item.CallContextInfo.UserDomainAccountName, item.CallContextInfo.LocationIPAddress)));
            }

            BulkEventModel model = new BulkEventModel
            {
                Token = command.Token,
                EventCommands = eventCommands,
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync<BulkEventModel>("api/commands/events/triggercustomeventbulk", model);
        }

        /// <summary>
        /// Sent even when the recorder is flagged incompatible. The trigger event is converted with
        /// TriggerEventDto.Create, and SourceId and Token are copied unchanged.
        /// </summary>
        public override async Task Visit(TriggerEventAsGlobalCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            GlobalEventModel model = new GlobalEventModel
            {
                Token = command.Token,
                SourceId = command.SourceId,
                EventCommand = TriggerEventDto.Create(command.TriggerEvent),
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync<GlobalEventModel>("api/commands/events/triggerglobalevent", model);
        }

        /// <summary>
        /// Converts the rule action requests position by position, so requests[i] always
        /// corresponds to the command's i-th request. For example, three requests give a
        /// three-element array in the same order, and zero give an empty array that is still sent.
        /// SenderUtcTime is forwarded unchanged, and the incompatible flag is not checked.
        /// </summary>
        public override async Task Visit(ExecuteRuleActionsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            // The array is sized once from the source length and filled by index, so the output
            // length always equals the input length.
            RuleActionExecutionRequestDto[] requests = new RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];
            for (int i = 0; i < command.RuleActionExecutionRequests.Length; i++)
            {
                requests[i] = RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[i]);
            }

            ExecuteRuleActionsModel model = new ExecuteRuleActionsModel
            {
                Token = command.Token,
                SourceId = command.SourceId,
                RuleActionExecutionRequest = requests,
                SenderUtcTime = command.SenderUtcTime,
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync<ExecuteRuleActionsModel>("api/commands/recorder/executeruleactions", model);
        }

        /// <summary>
        /// Server type and operation are mapped to their DTO enums through DtoConvert before the
        /// model is built, and the path is passed as given. This visit is not gated by the
        /// incompatible flag.
        /// </summary>
        public override async Task Visit(ServerFileSystemOperationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            ServerFileSystemServerTypeDto serverType = DtoConvert.ToServerFileSystemServerTypeDto(command.ServerType);
            ServerFileSystemOperationDto operation = DtoConvert.ToServerFileSystemOperationDto(command.Operation);

            PerformFileSystemOperationModel model = new PerformFileSystemOperationModel()
            {
                ServerId = command.ServerId,
                Operation = operation,
                ServerType = serverType,
                Path = command.Path,
                CallContext = _callContextInfo,
                Token = command.Token,
            };
            
            await _communicator.SendAsync<PerformFileSystemOperationModel>("api/commands/recorder/performfilesystemoperation", model);
        }

        /// <summary>
        /// Carries only the archive storage id besides token and call context, and is sent
        /// regardless of the incompatible flag.
        /// </summary>
        public override async Task Visit(ActivateArchivingCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            ActivateArchiveModel model = new ActivateArchiveModel()
            {
                ArchiveStorageId = command.ArchiveStorageId,
                Token = command.Token,
                CallContext = _callContextInfo,
            }; 
            
            await _communicator.SendAsync<ActivateArchiveModel>("api/commands/database/activatearchiving", model);
        }

        /// <summary>
        /// First of the visits guarded by the incompatible flag. When the flag is set, the command
        /// goes to OnCommandNotSupported and the method returns before any model exists, so nothing
        /// reaches the recorder.
        /// </summary>
        public override async Task Visit(RecorderAttachCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            // The return after the callback matters: without it the command would be both reported
            // unsupported and sent, and Translate would return false for a request that actually
            // went out.
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            RecorderAttachModel model = new RecorderAttachModel()
            {
                CallContext = _callContextInfo, 
                Token = command.Token,
            };
            
            await _communicator.SendAsync<RecorderAttachModel>("api/commands/recorder/attach", model);
        }

        /// <summary>
        /// The scan inputs, meaning address/driver pairs, address intervals, credentials, hosted
        /// parameters and driver lists, travel as XML strings copied unchanged. Only the operation
        /// is converted, through DtoConvert. The secure-port and default-credential switches are
        /// passed through as booleans.
        /// </summary>
        public override async Task Visit(HardwareScanCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            HardwareScanModel model = new HardwareScanModel()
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

            await _communicator.SendAsync<HardwareScanModel>("api/commands/hardware/scan", model);
        }

        /// <summary>
        /// Replace-hardware and plain update both build a SystemConfigurationModel and differ only
        /// in route. The data set goes to the model's constructor, while the last and next update
        /// values are copied into properties. A null SystemConfigurationDto throws before sending.
        /// </summary>
        public override async Task Visit(ReplaceHardwareUpdateSystemConfigurationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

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

            await _communicator.SendAsync<SystemConfigurationModel>("api/commands/configuration/replacehardware", model);
        }

        /// <summary>
        /// Builds the same model as the replace-hardware visit but posts it to the update route. A
        /// change to how one builds its SystemConfigurationModel should be mirrored in the other.
        /// </summary>
        public override async Task Visit(UpdateSystemConfigurationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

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

            await _communicator.SendAsync<SystemConfigurationModel>("api/commands/configuration/update", model);
        }

        /// <summary>
        /// Security counterpart of the configuration update. The security data set goes to the
        /// SecurityConfigurationModel constructor and its timestamps are copied, so a null
        /// SecurityConfigurationDto throws before any send.
        /// </summary>
        public override async Task Visit(UpdateSecurityConfigurationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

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

            await _communicator.SendAsync<SecurityConfigurationModel>("api/commands/configuration/securityupdate", model);
        }

        /// <summary>
        /// Forwards the security tokens DTO as it is, without conversion, together with token and
        /// call context.
        /// </summary>
        public override async Task Visit(UpdateUserSecurityTokensCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            SecurityUserTokensModel model = new SecurityUserTokensModel()
            {
                Token = command.Token,
                SecurityTokensDto = command.SecurityTokensDto,

                CallContext = _callContextInfo,
            };
            
            await _communicator.SendAsync<SecurityUserTokensModel>("api/commands/configuration/securityupdatetokens", model);
        }

        /// <summary>
        /// The command's Uri is copied into the model's Address, so the names differ across the
        /// mapping. Credentials, custom driver data, driver number, MAC acceptance, AAC support and
        /// HTTPS port are copied unchanged.
        /// </summary>
        public override async Task Visit(HardwareSetupInformationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            HardwareSetupInformationModel model = new HardwareSetupInformationModel()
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
            
            await _communicator.SendAsync<HardwareSetupInformationModel>("api/commands/hardware/getsetupinformation", model);
        }

        /// <summary>
        /// Asks for a PTZ device's absolute position. Besides token and call context, only the
        /// device id is sent.
        /// </summary>
        public override async Task Visit(GetAbsolutePtzPositionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            GetAbsolutePtzPositionModel model = new GetAbsolutePtzPositionModel()
            {
                Token = command.Token,
                DeviceId = command.DeviceId,
                CallContext = _callContextInfo,
            };
            
            await _communicator.SendAsync<GetAbsolutePtzPositionModel>("api/commands/ptz/getabsoluteptzposition", model);
        }

        /// <summary>
        /// The reserve, release and stop visits for PTZ sessions all fill the same fields, token,
        /// device id and user token, and differ only in model type and route.
        /// </summary>
        public override async Task Visit(PtzReserveSessionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            PtzReserveSessionModel model = new PtzReserveSessionModel()
            {
                Token = command.Token,
                DeviceId = command.DeviceId,
                UserToken = command.UserToken,
                CallContext = _callContextInfo,
            };
            
            await _communicator.SendAsync<PtzReserveSessionModel>("api/commands/ptz/reservesession", model);
        }

        /// <summary>
        /// Release counterpart of the reserve visit, with the same fields and the same guard.
        /// </summary>
        public override async Task Visit(PtzReleaseSessionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            PtzReleaseSessionModel model = new PtzReleaseSessionModel()
            {
                Token = command.Token,
                DeviceId = command.DeviceId,
                UserToken = command.UserToken,
                CallContext = _callContextInfo,
            };
            
            await _communicator.SendAsync<PtzReleaseSessionModel>("api/commands/ptz/releasesession", model);
        }

        /// <summary>
        /// Stop counterpart, with the same fields and the same guard.
        /// </summary>
        public override async Task Visit(PtzStopSessionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            PtzStopSessionModel model = new PtzStopSessionModel()
            {
                Token = command.Token,
                DeviceId = command.DeviceId,
                UserToken = command.UserToken,
                CallContext = _callContextInfo,
            };
            
            await _communicator.SendAsync<PtzStopSessionModel>("api/commands/ptz/stopsession", model);
        }

        /// <summary>
        /// Sends both the device id and the recorder id for preset synchronisation.
        /// </summary>
        public override async Task Visit(SynchronizeDevicePresetsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            SynchronizeDevicePresetsModel model = new SynchronizeDevicePresetsModel()
            {
                Token = command.Token,
                DeviceId = command.DeviceId,
                RecorderId = command.RecorderId,
                CallContext = _callContextInfo,
            };
            
            await _communicator.SendAsync<SynchronizeDevicePresetsModel>("api/commands/ptz/synchronizedevicepresets", model);
        }

        /// <summary>
        /// The operation type is converted through DtoConvert. The model carries both a single
        /// DeviceId and a DeviceIds array, and both are copied, along with the archive, storage,
        /// recorder and path values.
        /// </summary>
        public override async Task Visit(DatabaseOperationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            DatabaseOperationDto operation = DtoConvert.ToDatabaseOperationDto(command.DatabaseOperationType);
            // DeviceIds and TrackIds are materialised into arrays so the model holds its own
            // copies at send time. A null collection throws here, before the request is built.
            var deviceIds = command.DeviceIds.ToArray();
            var trackIds = command.TrackIds.ToArray();

            DatabaseOperationModel model = new DatabaseOperationModel()
            {
                ArchiveDefinition = command.ArchiveDefinition,
                ArchiveId = command.ArchiveId,
                DatabaseOperation = operation,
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
            
            await _communicator.SendAsync<DatabaseOperationModel>("api/commands/database/databaseoperation", model);
        }

        /// <summary>
        /// Prepares a hardware move. TimeoutSeconds is passed through unchanged and is not checked
        /// for range here.
        /// </summary>
        public override async Task Visit(PrepareMoveHardwareCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            PrepareMoveHardwareModel model = new PrepareMoveHardwareModel()
            {
                Token = command.Token,
                
                HardwareId = command.HardwareId,
                TimeoutSeconds = command.TimeoutSeconds,
                CallContext = _callContextInfo,
            };
            
            await _communicator.SendAsync<PrepareMoveHardwareModel>("api/commands/hardware/preparemove", model);
        }

        /// <summary>
        /// The new password and target user name are copied into the model exactly as given, with
        /// no validation in this method.
        /// </summary>
        public override async Task Visit(ChangeHardwarePasswordCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            ChangeHardwarePasswordModel model = new ChangeHardwarePasswordModel()
            {
                Token = command.Token,
                
                HardwareId = command.HardwareId,
                NewPassword = command.NewPassword,
                TargetUserName = command.TargetUserName,
                CallContext = _callContextInfo,
            };
            
            await _communicator.SendAsync<ChangeHardwarePasswordModel>("api/commands/hardware/changehardwarepassword", model);
        }

        /// <summary>
        /// Requests network settings for one piece of hardware, identified only by its id.
        /// </summary>
        public override async Task Visit(GetHardwareNetworkSettingsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            GetHardwareNetworkSettingsModel model = new GetHardwareNetworkSettingsModel()
            {
                Token = command.Token,
                
                HardwareId = command.HardwareId,
                CallContext = _callContextInfo,
            };
            
            await _communicator.SendAsync<GetHardwareNetworkSettingsModel>("api/commands/hardware/gethardwarenetworksettings", model);
        }

        /// <summary>
        /// Address, port, default gateway and subnet mask are copied as given; nothing here checks
        /// that they form a consistent network configuration.
        /// </summary>
        public override async Task Visit(SetHardwareNetworkSettingsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            SetHardwareNetworkSettingsModel model = new SetHardwareNetworkSettingsModel()
            {
                Token = command.Token,
                HardwareId = command.HardwareId,
                HardwareAddress = command.HardwareAddress,
                HardwarePort = command.HardwarePort,
                DefaultGateway = command.DefaultGateway,
                SubnetMask = command.SubnetMask,
                
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync<SetHardwareNetworkSettingsModel>("api/commands/hardware/sethardwarenetworksettings", model);
        }

        /// <summary>
        /// Requests the user list of one piece of hardware, identified only by its id.
        /// </summary>
        public override async Task Visit(GetHardwareUsersCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            GetHardwareUsersModel model = new GetHardwareUsersModel()
            {
                Token = command.Token,
                HardwareId = command.HardwareId,
                CallContext = _callContextInfo,
            };
            
            await _communicator.SendAsync<GetHardwareUsersModel>("api/commands/hardware/gethardwareusers", model);
        }

        /// <summary>
        /// Deletes one hardware user, identified by hardware id and user name.
        /// </summary>
        public override async Task Visit(DeleteHardwareUserCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            DeleteHardwareUserModel model = new DeleteHardwareUserModel()
            {
                Token = command.Token,
                
                HardwareId = command.HardwareId,
                UserName = command.UserName, 
                CallContext = _callContextInfo,
            };
            
            await _communicator.SendAsync<DeleteHardwareUserModel>("api/commands/hardware/deletehardwareuser", model);
        }

        /// <summary>
        /// Passes the device address, recorder id and timeout unchanged.
        /// </summary>
        public override async Task Visit(PingDeviceCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            PingDeviceModel model = new PingDeviceModel()
            {
                Token = command.Token,
                DeviceAddress = command.DeviceAddress,
                RecorderId = command.RecorderId,
                Timeout = command.Timeout,
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync<PingDeviceModel>("api/commands/hardware/pingdevice", model);
        }

        /// <summary>
        /// The hardware user is converted with HardwareUserModel.FromHardwareUser before it is
        /// sent.
        /// </summary>
        public override async Task Visit(AddHardwareUserCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            AddHardwareUserModel model = new AddHardwareUserModel()
            {
                Token = command.Token,
                
                HardwareId = command.HardwareId,
                HardwareUser = HardwareUserModel.FromHardwareUser(command.HardwareUser), 
                CallContext = _callContextInfo,
            };
            
            await _communicator.SendAsync<AddHardwareUserModel>("api/commands/hardware/addhardwareuser", model);
        }

        /// <summary>
        /// Evidence-lock size queries are not gated by the incompatible flag. The model comes from
        /// FromCommand, and CallContext and Token are assigned afterwards, so they always hold this
        /// translator's context and the command's token, whatever the factory filled in.
        /// </summary>
        public override async Task Visit(QueryDeviceEvidenceLockSizesCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            QueryDeviceEvidenceLockSizesModel model = QueryDeviceEvidenceLockSizesModel.FromCommand(command);
            model.CallContext = _callContextInfo;
            model.Token = command.Token;
            
            await _communicator.SendAsync<QueryDeviceEvidenceLockSizesModel>("api/commands/database/querydeviceevidencelocksizes", model);
        }

        /// <summary>
        /// Follows the same FromCommand-then-stamp pattern as the size query, with no compatibility
        /// guard.
        /// </summary>
        public override async Task Visit(EvidenceLockOnOldRecorderCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            EvidenceLockOnOldRecorderModel model = EvidenceLockOnOldRecorderModel.FromCommand(command);
            model.CallContext = _callContextInfo;
            model.Token = command.Token;
            
            await _communicator.SendAsync<EvidenceLockOnOldRecorderModel>("api/commands/database/evidencelockonoldrecorder", model);
        }

        /// <summary>
        /// Second old-recorder evidence-lock variant, using its own model type and route but the
        /// same stamping order and the same lack of a guard.
        /// </summary>
        public override async Task Visit(EvidenceLockOnOldRecorderCommand2 command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            EvidenceLockOnOldRecorder2Model model = EvidenceLockOnOldRecorder2Model.FromCommand(command);
            model.CallContext = _callContextInfo;
            model.Token = command.Token;
            
            await _communicator.SendAsync<EvidenceLockOnOldRecorder2Model>("api/commands/database/evidencelockonoldrecorder2", model);
        }

        /// <summary>
        /// Initial user setup sends the recorder id, hardware URI, driver number and secure-port
        /// setting. The hardware user is converted with HardwareUserModel.FromHardwareUser, as in
        /// the add-user visit.
        /// </summary>
        public override async Task Visit(SetupInitialHardwareUserCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            HardwareInitialSetupModel model = new HardwareInitialSetupModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token,

                RecorderId = command.RecorderId,
                HardwareUri = command.HardwareUri,
                DriverNumber = command.DriverNumber,
                HardwareUser = HardwareUserModel.FromHardwareUser(command.HardwareUser),
                SecurePort = command.SecurePort
            };
            
            await _communicator.SendAsync<HardwareInitialSetupModel>("api/commands/hardware/setupinitialhardwareuser", model);
        }

        /// <summary>
        /// Sends only the hardware id and file id; no file contents travel in this request.
        /// </summary>
        public override async Task Visit(FirmwareUpgradeCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            FirmwareUpgradeModel model = new FirmwareUpgradeModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                
                HardwareId = command.HardwareId,
                FileId = command.FileId,
            };

            await _communicator.SendAsync<FirmwareUpgradeModel>("api/commands/hardware/firmwareupgrade", model);
        }

        /// <summary>
        /// Unlike the other visits, this one posts multipart form data through SendRawAsync: a JSON
        /// part holding the token and call context, followed by the stream read from
        /// command.Storage. It is still guarded by the incompatible flag.
        /// </summary>
        public override async Task Visit(FileUploadCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            FileUploadModel fileUploadModel = new FileUploadModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token
            };

            string fileStorageFolderPath = ServerConfig.FileStorageFolderPath;
            // The send is awaited inside the using block, so the stream stays open until
            // SendRawAsync finishes. Moving the await outside the block would dispose the stream
            // before its content is read.
            using (Stream fileStream = command.Storage.CreateStream())
            {
                MultipartFormDataContent content = new MultipartFormDataContent();
                // The model part is serialised as JSON by JsonMediaTypeFormatter.
                ObjectContent<FileUploadModel> modelContent =
                    new ObjectContent<FileUploadModel>(fileUploadModel, new JsonMediaTypeFormatter());
                HttpContent dataContent;
                // When a progress sink is supplied, the stream is wrapped in
                // StreamContentWithProgress so upload progress can be reported; otherwise a plain
                // StreamContent is used.
                if (command.UploadProgress != null)
                    dataContent = new StreamContentWithProgress(fileStream, command.UploadProgress);
                else
                    dataContent = new StreamContent(fileStream);
                // The model part is added first and the data part second, so the multipart body
                // lists them in that order. The data part is named payload, with the file name
                // firmware.
                content.Add(modelContent);
                content.Add(dataContent, "payload", "firmware");

                await _communicator.SendRawAsync("api/commands/hardware/fileupload", content);
            }
        }

        /// <summary>
        /// Only the file id is sent, together with token and call context.
        /// </summary>
        public override async Task Visit(CheckFilePresentOnRecorderCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            CheckFilePresentOnRecorderModel model = new CheckFilePresentOnRecorderModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token,

                FileId = command.FileId,
            };

            await _communicator.SendAsync<CheckFilePresentOnRecorderModel>("api/commands/hardware/checkfileonrecorder", model);
        }

        /// <summary>
        /// Sends the hardware id and address for the registration check.
        /// </summary>
        public override async Task Visit(CheckExternalRecorderRegistrationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            CheckExternalRecorderRegistrationModel model = new CheckExternalRecorderRegistrationModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token,

                HardwareId = command.HardwareId,
                Address = command.Address,
            };

            await _communicator.SendAsync<CheckExternalRecorderRegistrationModel>("api/commands/hardware/checkexternalrecorderregistration", model);
        }
    }
}
