/*
 * Turns server commands into request models and passes each to the communicator under a fixed
 * route string, with one Visit overload per command type. Translate is the entry point: it builds
 * a fresh translator from the communicator, the caller's call context and an incompatibility flag,
 * and hands it to the command's AcceptAsync. It then reports whether the command was translated.
 * Each overload rejects a null command, builds a model carrying the command's Token and the
 * translator's call context, and awaits SendAsync. The five overloads for event triggering, rule
 * actions, file system operations and archiving ignore the incompatibility flag; every other
 * overload refuses through OnCommandNotSupported when the flag is set.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.WebApi.Models.Recorder;
using VideoOS.Common.Integration.WebApi.Models.Server;
using SystemConfigurationModel = VideoOS.Common.Integration.WebApi.Models.Recorder.SystemConfigurationModel;
using SecurityConfigurationModel = VideoOS.Common.Integration.WebApi.Models.Recorder.SecurityConfigurationModel;
using GlobalEventModel = VideoOS.Common.Integration.WebApi.Models.Recorder.GlobalEventModel;
using ExecuteRuleActionsModel = VideoOS.Common.Integration.WebApi.Models.Recorder.ExecuteRuleActionsModel;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Visitor over command types. One instance serves one Translate call, so its three fields are
    /// fixed for the whole visit.
    /// </summary>
    internal sealed class CommandTranslator201WebApi : CommonCommandVisitorBaseAsync
    {
        /// <summary>
        /// Destination for every model built here. Each overload makes exactly one SendAsync call
        /// on it unless the command is refused.
        /// </summary>
        private readonly ICommunicator _communicator;
        /// <summary>
        /// Caller's context, attached unchanged as CallContext to every model this class builds.
        /// The bulk event overload also uses it as the outer context while giving each inner event
        /// its own rebuilt context.
        /// </summary>
        private readonly CommunicationCallContextDto _callContextInfo;
        /// <summary>
        /// When true, every overload from RecorderAttachCommand onward refuses its command instead
        /// of sending. The five overloads above that one never read it.
        /// </summary>
        private readonly bool _incompatible;

        /// <summary>
        /// The onCommandNotSupported callback is passed straight to the base class and is not
        /// stored here. The other three arguments are kept for the Visit overloads.
        /// </summary>
        public CommandTranslator201WebApi(ICommunicator communicator, CommunicationCallContextDto callContextInfo, bool incompatible, Func<IVisitableCommandAsync, Task> onCommandNotSupported) : base(onCommandNotSupported)
        {
            _callContextInfo = callContextInfo;
            _incompatible = incompatible;
            _communicator = communicator;
        }

        /// <summary>
        /// Returns true when the command was accepted and no overload reported it as unsupported.
        /// Example: a CommandBase that is not IVisitableCommandAsync returns false without touching
        /// the communicator. A RecorderAttachCommand with incompatible set to true reaches the
        /// refusal path and also yields false. Exceptions from the null checks or from SendAsync
        /// are not caught here and propagate to the caller.
        /// </summary>
        public static async Task<bool> Translate(ICommunicator communicator, CommandBase command, CommunicationCallContextDto callContextInfo, bool incompatible)
        {
            // Captured by the lambda below, so a refusal raised during the awaited AcceptAsync is
            // visible when the result is computed.
            var translationFailed = false;
            // Only visitable commands can reach a Visit overload. Any other command type is
            // treated as a translation failure.
            if (command is IVisitableCommandAsync visitableCommand)
                await visitableCommand.AcceptAsync(new CommandTranslator201WebApi(communicator, callContextInfo, incompatible, c =>
                {
                    // The lambda is passed to the base class as onCommandNotSupported. Running it
                    // is the only way a visitable command turns into a false result.
                    translationFailed = true;
                    // Nothing asynchronous is needed for the refusal itself, so a completed task
                    // is returned.
                    return Task.CompletedTask;
                }));
            else
                translationFailed = true;

            // Read only after AcceptAsync has been awaited, so any refusal during the visit has
            // already set the flag.
            return !translationFailed;
        }

        /// <summary>
        /// Sends several custom events in one model. No incompatibility check is made, so this
        /// overload sends even when the translator was built with incompatible set to true.
        /// </summary>
        public override async Task Visit(TriggerCustomEventBulkCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // Gives each inner event a fresh call context copied from its own user SID, domain
            // account name and IP address, not the translator's context. The order of the
            // command's Commands is kept. An empty Commands collection yields an empty list, and
            // the model is still sent.
            var events = command.Commands.Select(c => new TriggerEventCommandPackageDto(c.CommandBase, new CommunicationCallContextDto(c.CallContextInfo.UserSid, c.CallContextInfo.UserDomainAccountName, c.CallContextInfo.LocationIPAddress))).ToList();

            // The outer CallContext is the translator's context, while each entry in EventCommands
            // keeps its own per-event context built above.
            var model = new BulkEventModel
            {
                Token = command.Token,
                EventCommands = events,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/events/triggercustomeventbulk", model);
        }

        /// <summary>
        /// Sends a single event with its source id. This overload sends regardless of the
        /// incompatibility flag.
        /// </summary>
        public override async Task Visit(TriggerEventAsGlobalCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // TriggerEventDto.Create converts the command's event into its transfer form before it
            // is placed in the model.
            var model = new GlobalEventModel
            {
                Token = command.Token,
                SourceId = command.SourceId,
                EventCommand = TriggerEventDto.Create(command.TriggerEvent),
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/events/triggerglobalevent", model);
        }

        /// <summary>
        /// Sends a batch of rule-action requests with the sender's UTC time. The incompatibility
        /// flag is not consulted here.
        /// </summary>
        public override async Task Visit(ExecuteRuleActionsCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // The target array is sized to match the source array exactly, so indices correspond
            // one to one.
            var ruleActionExecutionRequests = new RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];
            // Example: three requests in the command produce three DTOs at indices 0, 1 and 2 in
            // the same order. An empty array produces an empty array, and the model is still sent.
            for (var i = 0; i < command.RuleActionExecutionRequests.Length; i++)
            {
                // Each request is converted separately by RuleActionExecutionRequestDto.Create.
                ruleActionExecutionRequests[i] = RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[i]);
            }

            var model = new ExecuteRuleActionsModel
            {
                Token = command.Token,
                SourceId = command.SourceId,
                RuleActionExecutionRequest = ruleActionExecutionRequests,
                SenderUtcTime = command.SenderUtcTime,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/recorder/executeruleactions", model);
        }

        /// <summary>
        /// Sends a file system operation for the given server and path. This overload never checks
        /// the incompatibility flag.
        /// </summary>
        public override async Task Visit(ServerFileSystemOperationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // The server type and the operation are converted to their DTO forms by DtoConvert
            // before the model is built. The model holds only these converted values, not the
            // command's own values.
            var nativeServerType = Common.Integration.Communication.Internal.DtoConvert.ToServerFileSystemServerTypeDto(command.ServerType);
            var nativeOperation = Common.Integration.Communication.Internal.DtoConvert.ToServerFileSystemOperationDto(command.Operation);

            var model = new PerformFileSystemOperationModel
            {
                ServerId = command.ServerId,
                Operation = nativeOperation,
                ServerType = nativeServerType,
                Path = command.Path,
                CallContext = _callContextInfo,
                Token = command.Token
            };

            await _communicator.SendAsync("api/commands/recorder/performfilesystemoperation", model);
        }

        /// <summary>
        /// Sends archiving activation for one archive storage. Like the four overloads above it,
        /// this one ignores the incompatibility flag.
        /// </summary>
        public override async Task Visit(ActivateArchivingCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            var model = new ActivateArchiveModel()
            {
                ArchiveStorageId = command.ArchiveStorageId,
                Token = command.Token,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/database/activatearchiving", model);
        }

        /// <summary>
        /// From here on, every overload first rejects null and then refuses the command when
        /// _incompatible is set, so nothing is sent in that case.
        /// </summary>
        public override async Task Visit(RecorderAttachCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // The check comes after the null check, so a null command throws even on an
            // incompatible translator.
            if (_incompatible)
            {
                // Refusal goes through the base callback and returns early. When called from
                // Translate, this makes Translate return false.
                await OnCommandNotSupported(command);
                return;
            }

            // Attach carries no payload beyond the token and the call context.
            var model = new RecorderAttachModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token
            };
            await _communicator.SendAsync("api/commands/recorder/attach", model);
        }

        /// <summary>
        /// Sends a hardware scan request. Most of its inputs are XML strings copied through
        /// unchanged.
        /// </summary>
        public override async Task Visit(HardwareScanCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Only the operation is converted, via DtoConvert. All other fields, including the XML
            // strings and credentials settings, are copied directly from the command.
            var model = new HardwareScanModel()
            {
                AddressDriverPairsXml = command.AddressDriverPairsXml,
                AddressIntervalsXml = command.AddressIntervalsXml,
                CredentialsXml = command.CredentialsXml,
                HardwareScanOperationDto = Common.Integration.Communication.Internal.DtoConvert.ToHardwareScanOperationDto(command.Operation),
                HostedScanParametersXml = command.HostedScanParametersXml,
                PrioritizedDriversXml = command.PrioritizedDriversXml,
                RecorderId = command.RecorderId,
                SelectedDriversXml = command.SelectedDriversXml,
                SessionId = command.SessionId,
                Token = command.Token,
                UseDefaultCredentials = command.UseDefaultCredentials,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/hardware/scan", model);
        }

        /// <summary>
        /// Sends a system configuration for hardware replacement. It builds the same model as
        /// UpdateSystemConfigurationCommand and differs only in the route string.
        /// </summary>
        public override async Task Visit(ReplaceHardwareUpdateSystemConfigurationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The DataSet goes through the model constructor. LastUpdate and NextUpdate come from
            // the same configuration DTO.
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
        /// Same model shape as the replace-hardware overload above, sent to the plain configuration
        /// update route.
        /// </summary>
        public override async Task Visit(UpdateSystemConfigurationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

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
        /// Sends the security configuration. It mirrors the system configuration overloads but uses
        /// SecurityConfigurationModel built from the security DTO's DataSet.
        /// </summary>
        public override async Task Visit(UpdateSecurityConfigurationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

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
        /// Sends user security tokens. The command's SecurityTokensDto is placed in the model
        /// as-is, without conversion.
        /// </summary>
        public override async Task Visit(UpdateUserSecurityTokensCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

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
        /// Sends a request for hardware setup information. The command's Uri is placed in the
        /// model's Address field, and the credentials, driver number and driver data are copied
        /// directly.
        /// </summary>
        public override async Task Visit(HardwareSetupInformationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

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
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/hardware/getsetupinformation", model);
        }

        /// <summary>
        /// Sends a request for a device's absolute PTZ position. Only the device id is added beyond
        /// the token and the call context.
        /// </summary>
        public override async Task Visit(GetAbsolutePtzPositionCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new GetAbsolutePtzPositionModel
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/ptz/getabsoluteptzposition", model);
        }

        /// <summary>
        /// Reserve, release and stop all build a model from the same three fields, DeviceId, Token
        /// and UserToken. They differ only in model type and route.
        /// </summary>
        public override async Task Visit(PtzReserveSessionCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new PtzReserveSessionModel
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/ptz/reservesession", model);
        }

        /// <summary>
        /// Same shape as the reserve overload, sent to the release-session route.
        /// </summary>
        public override async Task Visit(PtzReleaseSessionCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new PtzReleaseSessionModel
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/ptz/releasesession", model);
        }

        /// <summary>
        /// Same shape as the reserve and release overloads, sent to the stop-session route.
        /// </summary>
        public override async Task Visit(PtzStopSessionCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new PtzStopSessionModel
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/ptz/stopsession", model);
        }

        /// <summary>
        /// Sends a preset synchronization request that names both the device and its recorder.
        /// </summary>
        public override async Task Visit(SynchronizeDevicePresetsCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new SynchronizeDevicePresetsModel
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                RecorderId = command.RecorderId,
                CallContext = _callContextInfo,
            };
            await _communicator.SendAsync("api/commands/ptz/synchronizedevicepresets", model);
        }

        /// <summary>
        /// Sends a database operation. The operation type is converted, and the id sequences are
        /// copied into arrays.
        /// </summary>
        public override async Task Visit(DatabaseOperationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The operation type is converted by DtoConvert, so the model never holds the
            // command's own enum value.
            var nativeType = Common.Integration.Communication.Internal.DtoConvert.ToDatabaseOperationDto(command.DatabaseOperationType);

            // DeviceIds and TrackIds are turned into arrays before the model is built, so the
            // model holds fixed arrays rather than the command's sequences. A null sequence makes
            // these calls throw before anything is sent.
            var deviceIds = command.DeviceIds.ToArray();
            var trackIds = command.TrackIds.ToArray();
            // Carries both a single DeviceId and the DeviceIds array, together with the archive,
            // storage, recorder and both path values, all copied as they are.
            var model = new DatabaseOperationModel()
            {
                ArchiveDefinition = command.ArchiveDefinition,
                ArchiveId = command.ArchiveId,
                DatabaseOperation = nativeType,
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
        /// Sends a prepare-move request for one piece of hardware, with the timeout in seconds
        /// taken from the command.
        /// </summary>
        public override async Task Visit(PrepareMoveHardwareCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new PrepareMoveHardwareModel()
            {
                HardwareId = command.HardwareId,
                TimeoutSeconds = command.TimeoutSeconds,
                Token = command.Token,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/hardware/preparemove", model);
        }

        /// <summary>
        /// Sends a password change for a named user on one piece of hardware.
        /// </summary>
        public override async Task Visit(ChangeHardwarePasswordCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new ChangeHardwarePasswordModel
            {
                HardwareId = command.HardwareId,
                NewPassword = command.NewPassword,
                TargetUserName = command.TargetUserName,
                Token = command.Token,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/hardware/changehardwarepassword", model);
        }

        /// <summary>
        /// Requests the current network settings of one piece of hardware, identified only by its
        /// id.
        /// </summary>
        public override async Task Visit(GetHardwareNetworkSettingsCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new GetHardwareNetworkSettingsModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId
            };
            await _communicator.SendAsync("api/commands/hardware/gethardwarenetworksettings", model);
        }

        /// <summary>
        /// Sends new network settings for one piece of hardware. Address, port, gateway and subnet
        /// mask are copied without validation here.
        /// </summary>
        public override async Task Visit(SetHardwareNetworkSettingsCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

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
            await _communicator.SendAsync("api/commands/hardware/sethardwarenetworksettings", model);
        }

        /// <summary>
        /// Requests the list of users on one piece of hardware.
        /// </summary>
        public override async Task Visit(GetHardwareUsersCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new GetHardwareUsersModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId
            };
            await _communicator.SendAsync("api/commands/hardware/gethardwareusers", model);
        }

        /// <summary>
        /// Sends a request to delete the named user from one piece of hardware.
        /// </summary>
        public override async Task Visit(DeleteHardwareUserCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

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
        /// Sends a ping request for a device address, using the command's recorder id and timeout.
        /// </summary>
        public override async Task Visit(PingDeviceCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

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
                Timeout = command.Timeout
            };
            await _communicator.SendAsync("api/commands/hardware/pingdevice", model);
        }

        /// <summary>
        /// Sends a request to add a user to one piece of hardware.
        /// </summary>
        public override async Task Visit(AddHardwareUserCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The command's HardwareUser is converted through HardwareUserModel.FromHardwareUser;
            // the other fields are copied directly.
            var model = new AddHardwareUserModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
                HardwareUser = HardwareUserModel.FromHardwareUser(command.HardwareUser)
            };
            await _communicator.SendAsync("api/commands/hardware/addhardwareuser", model);
        }
    }
}
