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
    /// Encapsulates basic communication with the Recorder.
    /// </summary>
    internal sealed class CommandTranslator222WebApi : CommonCommandVisitorBaseAsync
    {
        /// <summary>
        /// Every handler sends through this communicator; none of them reassigns it.
        /// </summary>
        private ICommunicator _communicator;
        /// <summary>
        /// Attached as CallContext to every model sent, so each request carries the caller of this
        /// translation, not a per-command identity.
        /// </summary>
        private CommunicationCallContextDto _callContextInfo;
        /// <summary>
        /// Fixed for the lifetime of the translator. Most handlers check it first and report the
        /// command as unsupported instead of sending. The event, rule action, file system,
        /// archiving and evidence lock handlers skip this check and send even to an incompatible
        /// recorder.
        /// </summary>
        private readonly bool _incompatible;

        /// <summary>
        /// Initializes the <see cref="CommandTranslator222WebApi" />.
        /// </summary>
        /// <param name="communicator"> Communicator to use when communicating to the recorder.</param>
        /// <param name="callContextInfo"> Calling user identification info.</param>
        /// <param name="incompatible"> Recorder is incompatible</param>
        /// <param name="onCommandNotSupported"> A function invoked when a command is not supported. </param>
        public CommandTranslator222WebApi(ICommunicator communicator, CommunicationCallContextDto callContextInfo, bool incompatible, Func<IVisitableCommandAsync, Task> onCommandNotSupported)
            : base(onCommandNotSupported)
        {
            _callContextInfo = callContextInfo;
            _incompatible = incompatible;
            _communicator = communicator;
        }

        /// <summary>
        /// Visits the given command and translates it to the Recorders native format.
        /// </summary>
        /// <param name="communicator"> Communicator to use when commanding the recorder.</param>
        /// <param name="command"> Command to execute on recorder.</param>
        /// <param name="callContextInfo"> Calling user identification info.</param>
        /// <param name="incompatible"> Incompatible recorder</param>
        /// <returns>True if a suitable translation could be found, or false if not.</returns>
        public static async Task<bool> Translate(ICommunicator communicator, CommandBase command, CommunicationCallContextDto callContextInfo, bool incompatible)
        {
            bool translationFailed = false;

            // Only commands implementing IVisitableCommandAsync can be dispatched; any other
            // CommandBase reports false without contacting the recorder.
            if (command is IVisitableCommandAsync visitableCommand)
            {
                // A new translator is created per call, so the captured flag and call context
                // belong to this call only. The callback runs whenever a Visit method calls
                // OnCommandNotSupported, for example when the recorder is incompatible; it only
                // records the failure and sends nothing.
                await visitableCommand.AcceptAsync(new CommandTranslator222WebApi(communicator, callContextInfo, incompatible, (c) =>
                {
                    // The callback runs while AcceptAsync is awaited, so the flag is set before
                    // the return below reads it.
                    translationFailed = true;
                    return Task.CompletedTask;
                }));
            }
            else
            {
                translationFailed = true;
            }

            // True means the command was dispatched to a handler that did not report it as
            // unsupported; it says nothing about whether the recorder accepted the request.
            return !translationFailed;
        }

        /// <summary>
        /// Executes the given command extracting parameters and sends it to the recorder.
        /// </summary>
        /// <param name="command">The command to be executed.</param>
        public override async Task Visit(TriggerCustomEventBulkCommand command)
        {
            // A null command throws before any model is built or request sent. Every handler below
            // follows the same rule.
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            var translatedCommands = new List<TriggerEventCommandPackageDto>();
            // Each package keeps its own caller identity: a fresh call context is built from that
            // package's user SID, domain account name and IP address. The bulk model's own
            // CallContext is still the translator's caller. An empty Commands list sends a bulk
            // model with no event commands.
            foreach (var sourceCommandPackage in command.Commands)
            {
                // Throws NullReferenceException if a package has no CallContextInfo, before
                // anything is sent.
                translatedCommands.Add(new TriggerEventCommandPackageDto(sourceCommandPackage.CommandBase, new CommunicationCallContextDto(sourceCommandPackage.CallContextInfo.UserSid, sourceCommandPackage.CallContextInfo.UserDomainAccountName, sourceCommandPackage.CallContextInfo.LocationIPAddress)));
            }
            var model = new BulkEventModel
            {
                Token = command.Token,
                EventCommands = translatedCommands,
                CallContext = _callContextInfo
            };
            // The call completes when SendAsync completes. Any exception from the communicator
            // propagates to the caller of Translate.
            await _communicator.SendAsync("api/commands/events/triggercustomeventbulk", model);
        }

        /// <summary>
        /// Executes the given command extracting parameters and sends it to the recorder.
        /// </summary>
        /// <param name="command">The command to be executed.</param>
        public override async Task Visit(TriggerEventAsGlobalCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            var model = new GlobalEventModel
            {
                Token = command.Token,
                SourceId = command.SourceId,
                EventCommand = TriggerEventDto.Create(command.TriggerEvent),
                CallContext = _callContextInfo
            };
            // The single trigger event is converted to its DTO before sending; the source ID
            // travels alongside it.
            await _communicator.SendAsync("api/commands/events/triggerglobalevent", model);
        }

        /// <summary>
        /// Executes the given command extracting parameters and sends it to the recorder.
        /// </summary>
        /// <param name="command">The command to be executed.</param>
        public override async Task Visit(ExecuteRuleActionsCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            // The DTO array has the same length and order as the source requests, so index i here
            // matches index i in the command. An empty source array sends an empty array.
            var ruleActionExecutionRequests = new RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];
            for (var counter = 0; counter < command.RuleActionExecutionRequests.Length; counter++)
            {
                ruleActionExecutionRequests[counter] = RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[counter]);
            }

            var model = new ExecuteRuleActionsModel
            {
                Token = command.Token,
                SourceId = command.SourceId,
                RuleActionExecutionRequest = ruleActionExecutionRequests,
                SenderUtcTime = command.SenderUtcTime,
                CallContext = _callContextInfo
            };
            // The sender time is forwarded unchanged, so the recorder receives the time the sender
            // stamped, not the time of sending.
            await _communicator.SendAsync("api/commands/recorder/executeruleactions", model);
        }

        /// <summary>
        /// Visits the command and performs the specific operation.
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(ServerFileSystemOperationCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            // Both enum conversions run before sending; a value they cannot map fails before any
            // request is made.
            var serverType = DtoConvert.ToServerFileSystemServerTypeDto(command.ServerType);
            var operationType = DtoConvert.ToServerFileSystemOperationDto(command.Operation);

            var model = new PerformFileSystemOperationModel
            {
                ServerId = command.ServerId,
                Operation = operationType,
                ServerType = serverType,
                Path = command.Path,
                CallContext = _callContextInfo,
                Token = command.Token,
            };
            await _communicator.SendAsync("api/commands/recorder/performfilesystemoperation", model);
        }

        /// <summary>
        /// Visits the command and performs the specific operation.
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(ActivateArchivingCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            var model = new ActivateArchiveModel
            {
                ArchiveStorageId = command.ArchiveStorageId,
                Token = command.Token,
                CallContext = _callContextInfo                
            };
            // This handler runs even for an incompatible recorder, since it has no compatibility
            // check.
            await _communicator.SendAsync("api/commands/database/activatearchiving", model);
        }

        /// <summary>
        /// Visits the command and performs the specific operation.
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(RecorderAttachCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }
            // Checked after the null test, so a null command throws even when the recorder is
            // incompatible. When incompatible, the handler returns immediately and nothing is
            // sent.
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
            // The attach request carries only the caller context and the command token.
            await _communicator.SendAsync("api/commands/recorder/attach", model);
        }

        /// <summary>
        /// Visits the command and performs the specific operation.
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(HardwareScanCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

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
            // The XML fragments are forwarded as strings without parsing or validation here.
            await _communicator.SendAsync("api/commands/hardware/scan", model);
        }

        /// <summary>
        /// Visits the command and performs the specific operation.
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(ReplaceHardwareUpdateSystemConfigurationCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The model is constructed from the configuration DataSet. A null
            // SystemConfigurationDto throws NullReferenceException here, after the compatibility
            // check but before sending.
            var model = new SystemConfigurationModel(command.SystemConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SystemConfigurationDto.LastUpdate, 
                NextUpdate = command.SystemConfigurationDto.NextUpdate,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/configuration/replacehardware", model);
        }

        /// <summary>
        /// Visits the command and performs the specific operation.
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(UpdateSystemConfigurationCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Same shape as the hardware replacement request; only the endpoint differs.
            var model = new SystemConfigurationModel(command.SystemConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SystemConfigurationDto.LastUpdate,
                NextUpdate = command.SystemConfigurationDto.NextUpdate,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/configuration/update", model);
        }

        /// <summary>
        /// Visits the command and performs the specific operation.
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(UpdateSecurityConfigurationCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // A null SecurityConfigurationDto throws NullReferenceException here, before sending.
            var model = new SecurityConfigurationModel(command.SecurityConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SecurityConfigurationDto.LastUpdate,
                NextUpdate = command.SecurityConfigurationDto.NextUpdate,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/configuration/securityupdate", model);
        }

        /// <summary>
        /// Visits the command and performs the specific operation.
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(UpdateUserSecurityTokensCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new SecurityUserTokensModel
            {
                Token = command.Token,
                SecurityTokensDto = command.SecurityTokensDto,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/configuration/securityupdatetokens", model);
        }

        /// <summary>
        /// Visits the command and performs the specific operation.
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(HardwareSetupInformationCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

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

        /// <summary>
        /// Visits the command and performs the specific operation.
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(GetAbsolutePtzPositionCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new GetAbsolutePtzPositionModel
            {
                Token = command.Token,
                DeviceId = command.DeviceId,
                CallContext = _callContextInfo
            };
            // The request carries only the device ID, token and caller context.
            await _communicator.SendAsync("api/commands/ptz/getabsoluteptzposition", model);
        }

        /// <summary>
        /// Visits the command and performs the specific operation.
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(PtzReserveSessionCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new PtzReserveSessionModel
            {
                Token = command.Token,
                DeviceId = command.DeviceId,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };
            // The reserve, release and stop session requests share the same fields: device, user
            // token, token and caller context.
            await _communicator.SendAsync("api/commands/ptz/reservesession", model);
        }

        /// <summary>
        /// Visits the command and performs the specific operation.
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(PtzReleaseSessionCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new PtzReleaseSessionModel
            {
                Token = command.Token,
                DeviceId = command.DeviceId,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/ptz/releasesession", model);
        }

        /// <summary>
        /// Visits the command and performs the specific operation.
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(PtzStopSessionCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new PtzStopSessionModel
            {
                Token = command.Token,
                DeviceId = command.DeviceId,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/ptz/stopsession", model);
        }

        /// <summary>
        /// Visits the command and performs the specific operation.
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(SynchronizeDevicePresetsCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new SynchronizeDevicePresetsModel
            {
                Token = command.Token,
                DeviceId = command.DeviceId,
                RecorderId = command.RecorderId,
                CallContext = _callContextInfo
            };
            // Both the device and the recorder IDs are sent with the preset synchronization
            // request.
            await _communicator.SendAsync("api/commands/ptz/synchronizedevicepresets", model);
        }

        /// <summary>
        /// Visits the command and performs the specific operation
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(DatabaseOperationCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Conversion happens before the model is built; an unmapped operation type fails here,
            // before any request is sent.
            var operationType = DtoConvert.ToDatabaseOperationDto(command.DatabaseOperationType);
            // ToArray throws ArgumentNullException when DeviceIds or TrackIds is null, so both
            // collections must be present even when empty.
            var deviceIdsArray = command.DeviceIds.ToArray();
            var trackIdsArray = command.TrackIds.ToArray();

            var model = new DatabaseOperationModel() 
            {
                Token = command.Token,
                ArchiveDefinition = command.ArchiveDefinition,
                ArchiveId = command.ArchiveId,
                DatabaseOperation = operationType,
                DeviceId = command.DeviceId,
                DeviceIds = deviceIdsArray,
                NewPath = command.NewPath,
                Path = command.Path,
                RecorderId = command.RecorderId,
                StorageId = command.StorageId,
                TrackIds = trackIdsArray,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/database/databaseoperation", model);
        }

        /// <summary>
        /// Visits the command and performs the specific operation
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(PrepareMoveHardwareCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new PrepareMoveHardwareModel() 
            {
                Token = command.Token,
                HardwareId = command.HardwareId,
                TimeoutSeconds = command.TimeoutSeconds,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/hardware/preparemove", model);
        }

        /// <summary>
        /// Visits the command and performs the specific operation.
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(ChangeHardwarePasswordCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new ChangeHardwarePasswordModel
            {
                Token = command.Token,
                HardwareId = command.HardwareId,
                NewPassword = command.NewPassword,
                TargetUserName = command.TargetUserName,
                CallContext = _callContextInfo
            };

            // The new password and target user name are forwarded as given.
            await _communicator.SendAsync("api/commands/hardware/changehardwarepassword", model);
        }

        /// <summary>
        /// Visits the command and performs the specific operation.
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(GetHardwareNetworkSettingsCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new GetHardwareNetworkSettingsModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
            };

            await _communicator.SendAsync("api/commands/hardware/gethardwarenetworksettings", model);
        }

        /// <summary>
        /// Visits the command and performs the specific operation.
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(SetHardwareNetworkSettingsCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new SetHardwareNetworkSettingsModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
                HardwareAddress = command.HardwareAddress,
                HardwarePort = command.HardwarePort,
                DefaultGateway = command.DefaultGateway,
                SubnetMask = command.SubnetMask
            };

            // The address, port, gateway and subnet mask are forwarded as given, without
            // validation here.
            await _communicator.SendAsync("api/commands/hardware/sethardwarenetworksettings", model);
        }

        /// <summary>
        /// Visits the command and performs the specific operation.
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(GetHardwareUsersCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new GetHardwareUsersModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
            };

            await _communicator.SendAsync("api/commands/hardware/gethardwareusers", model);
        }

        /// <summary>
        /// Visits the command and performs the specific operation.
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(DeleteHardwareUserCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new DeleteHardwareUserModel
            {
                Token = command.Token,
                CallContext = _callContextInfo,
                HardwareId = command.HardwareId,
                UserName = command.UserName
            };
            await _communicator.SendAsync("api/commands/hardware/deletehardwareuser", model);
        }

        /// <summary>
        /// Visits the command and performs the specific operation.
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(PingDeviceCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new PingDeviceModel
            {
                Token = command.Token,
                CallContext = _callContextInfo,
                DeviceAddress = command.DeviceAddress,
                RecorderId = command.RecorderId,
                Timeout = command.Timeout,
            };
            await _communicator.SendAsync("api/commands/hardware/pingdevice", model);
        }

        /// <summary>
        /// Visits the command and performs the specific operation.
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(AddHardwareUserCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new AddHardwareUserModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
                HardwareUser = HardwareUserModel.FromHardwareUser(command.HardwareUser)
            };

            await _communicator.SendAsync("api/commands/hardware/addhardwareuser", model);
        }

        /// <summary>
        /// Visits the command and performs the specific operation.
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(QueryDeviceEvidenceLockSizesCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            // FromCommand builds the model from the command, then CallContext and Token are
            // overwritten here. Whatever FromCommand assigned to them, the translator's caller and
            // the command token are what is sent.
            var model = QueryDeviceEvidenceLockSizesModel.FromCommand(command);
            model.CallContext = _callContextInfo;
            model.Token = command.Token;

            await _communicator.SendAsync("api/commands/database/querydeviceevidencelocksizes", model);
        }

        /// <summary>
        /// Visits the command and performs the specific operation.
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(EvidenceLockOnOldRecorderCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }

            // Same pattern as the device evidence lock size query: CallContext and Token set after
            // FromCommand take precedence.
            var model = EvidenceLockOnOldRecorderModel.FromCommand(command);
            model.CallContext = _callContextInfo;
            model.Token = command.Token;

            await _communicator.SendAsync("api/commands/database/evidencelockonoldrecorder", model);
        }

        /// <summary>
        /// Visits the command and performs the specific operation.
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(SetupInitialHardwareUserCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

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

        /// <summary>
        /// Visits the command and performs the specific operation.
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(FirmwareUpgradeCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new FirmwareUpgradeModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
                FileId = command.FileId
            };

            // Refers by FileId to a file sent earlier through the file upload request.
            await _communicator.SendAsync("api/commands/hardware/firmwareupgrade", model);
        }

        /// <summary>
        /// Visits the command and performs the specific operation.
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(FileUploadCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new FileUploadModel
            {
                CallContext = _callContextInfo,
                Token = command.Token
            };

            var tempDirectory = ServerConfig.FileStorageFolderPath;
            // The stream must stay open until SendRawAsync has finished reading it, which is why
            // the send is awaited inside the using block. The stream is disposed only after the
            // upload completes or throws.
            using (var fileStream = command.Storage.CreateStream())
            {
                // The multipart body holds two parts: first the JSON model with call context and
                // token, then the file bytes.
                var formData = new MultipartFormDataContent();
                var jsonHeader = new ObjectContent<FileUploadModel>(model, new JsonMediaTypeFormatter());

                HttpContent fileContent;
                // The progress-reporting content wraps the same stream; it is used only when the
                // caller supplied a progress sink, otherwise plain StreamContent is sent.
                if (command.UploadProgress != null)
                {
                    fileContent = new StreamContentWithProgress(fileStream, command.UploadProgress);
                }
                else
                {
                    fileContent = new StreamContent(fileStream);
                }

                formData.Add(jsonHeader);
                // The part name "payload" and file name "firmware" are fixed for every upload,
                // whatever file the storage holds.
                formData.Add(fileContent, "payload", "firmware");

                // The raw variant is used because the body is already-built multipart content
                // rather than a model to serialize.
                await _communicator.SendRawAsync("api/commands/hardware/fileupload", formData);
            }
        }

        /// <summary>
        /// Visits the command and performs the specific operation.
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(CheckFilePresentOnRecorderCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new CheckFilePresentOnRecorderModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                FileId = command.FileId
            };

            // Only the file ID is sent to check whether the file is present on the recorder.
            await _communicator.SendAsync("api/commands/hardware/checkfileonrecorder", model);
        }

        /// <summary>
        /// Visits the command and performs the specific operation.
        /// </summary>
        /// <param name="command"> Command to visit. </param>
        public override async Task Visit(CheckExternalRecorderRegistrationCommand command)
        {
            if (command == null) { throw new ArgumentNullException(nameof(command)); }
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new CheckExternalRecorderRegistrationModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
                Address = command.Address
            };

            // The hardware ID and address are both sent in the external recorder registration
            // check.
            await _communicator.SendAsync("api/commands/hardware/checkexternalrecorderregistration", model);
        }
    }
}
