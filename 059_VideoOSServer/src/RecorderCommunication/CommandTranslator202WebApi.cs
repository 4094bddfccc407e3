/*
 * Turns command objects into WebApi request models and posts each one to a relative
 * "api/commands/..." path through an ICommunicator. Translate is the entry point: it builds a
 * fresh translator holding the communicator, the call context and the incompatible flag, and the
 * command's AcceptAsync routes it to the Visit overload for its concrete type. Each Visit
 * null-checks the command, builds one model and awaits a single SendAsync. Every model carries the
 * command's Token and the call context captured at construction. When the incompatible flag is
 * set, most visits send nothing and hand the command to the base class's OnCommandNotSupported
 * instead; the event, rule-action, file-system, archiving and evidence-lock visits send regardless
 * of the flag.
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
    /// CommandTranslator to WebApi 2.0.2 payload format. 
    /// Implements a visitor taking command objects and passing the payload from them to a communicator.
    /// Simple command payload type translation based on command type and destination base address.
    /// </summary>
    internal sealed class CommandTranslator202WebApi : CommonCommandVisitorBaseAsync
    {
        /// <summary>
        /// Receives every payload. Each Visit ends by awaiting exactly one SendAsync on it, unless
        /// the visit returns early through the not-supported path.
        /// </summary>
        private readonly ICommunicator _communicator;
        /// <summary>
        /// Assigned to the CallContext of every top-level payload. The bulk event visit still gives
        /// each inner event its own context, built from that event's package.
        /// </summary>
        private readonly CommunicationCallContextDto _callContextInfo;
        /// <summary>
        /// When true, the guarded Visit overloads post nothing and pass the command to
        /// OnCommandNotSupported. The unguarded overloads never read it.
        /// </summary>
        private readonly bool _incompatible;

        /// <summary>
        /// Create a new CommandTranslator
        /// </summary>
        /// <param name="communicator"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="incompatible"></param>
        /// <param name="onCommandNotSupported"></param>
        public CommandTranslator202WebApi(ICommunicator communicator, CommunicationCallContextDto callContextInfo, bool incompatible, Func<IVisitableCommandAsync, Task> onCommandNotSupported) : base(onCommandNotSupported)
        {
            // All three values stay fixed for the translator's lifetime and are shared by every
            // Visit. The not-supported callback is handed to the base constructor rather than
            // stored in a field here.
            _callContextInfo = callContextInfo;
            _incompatible = incompatible;
            _communicator = communicator;
        }

        /// <summary>
        /// Translate a command and send it to a communication object.
        /// </summary>
        /// <param name="communicator">Communicator the translated payload is sent through.</param>
        /// <param name="command">Command to translate. Null not allowed.</param>
        /// <param name="callContextInfo"></param>
        /// <param name="incompatible"></param>
        /// <returns>true if translation was successful, false otherwise.</returns>
        public static async Task<bool> Translate(ICommunicator communicator, CommandBase command, CommunicationCallContextDto callContextInfo, bool incompatible)
        {
            // Set to true only by the callback below or by a non-visitable command. Exceptions
            // thrown during a visit, such as a null-argument error or a failing SendAsync, are not
            // caught here and propagate to the caller rather than producing false.
            bool translationFailed = false;

            // Only commands that implement IVisitableCommandAsync can be dispatched. Any other
            // CommandBase counts as a failed translation, and the communicator is never touched.
            if (command is IVisitableCommandAsync visitableCommand)
            {
                // A new translator per call keeps the context and flag of separate translations
                // apart. The lambda captures translationFailed, so a not-supported report made
                // through the base class during AcceptAsync can still be read after the await
                // finishes.
                await visitableCommand.AcceptAsync(new CommandTranslator202WebApi(communicator, callContextInfo, incompatible, c =>
                {
                    // This path sends no payload; it only marks the command as untranslated and
                    // completes at once.
                    translationFailed = true;
                    return Task.CompletedTask;
                }));
            }
            else
            {
                translationFailed = true;
            }
            // True means the visit finished without a not-supported report, for example a
            // PingDeviceCommand with incompatible false that was posted. False covers both a
            // non-visitable command and a guarded command sent while incompatible is true.
            return !translationFailed;
        }

        /// <summary>
        /// Visit a TriggerCustomEventBulkCommand
        /// </summary>
        /// <param name="command">Command to visit. Null not allowed.</param>
        public override async Task Visit(TriggerCustomEventBulkCommand command)
        {
            // Every Visit overload starts with this guard. A null command therefore throws before
            // anything is sent, even when the translator is flagged incompatible.
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // Each inner package is rebuilt rather than forwarded as it is. Every event gets a new
            // call context made from its own package's user SID, domain account name and IP
            // address.
            var list = new List<TriggerEventCommandPackageDto>();
            // Package order is kept in the list. An empty Commands sequence still produces a
            // request, with an empty EventCommands list.
            foreach (var triggerEventCommandPackage in command.Commands)
            {
                list.Add(new TriggerEventCommandPackageDto(triggerEventCommandPackage.CommandBase, new CommunicationCallContextDto(triggerEventCommandPackage.CallContextInfo.UserSid, triggerEventCommandPackage.CallContextInfo.UserDomainAccountName, triggerEventCommandPackage.CallContextInfo.LocationIPAddress)));
            }

            // The outer CallContext is the translator's and is separate from the per-event
            // contexts in the list. With three packages from two users, the request holds three
            // inner contexts plus one outer context.
            BulkEventModel bulkEventModel = new BulkEventModel()
            {
                Token = command.Token,
                EventCommands = list,
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/events/triggercustomeventbulk", bulkEventModel);
        }

        /// <summary>
        /// Not guarded by the incompatible flag, so this event is posted even to a translator built
        /// with incompatible true.
        /// </summary>
        public override async Task Visit(TriggerEventAsGlobalCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // The trigger event is converted with TriggerEventDto.Create, and SourceId travels
            // beside it unchanged.
            var payload = new GlobalEventModel()
            {
                Token = command.Token,
                SourceId = command.SourceId,
                EventCommand = TriggerEventDto.Create(command.TriggerEvent),
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/events/triggerglobalevent", payload);
        }

        /// <summary>
        /// Not guarded by the incompatible flag, so rule actions are always posted once the command
        /// is non-null.
        /// </summary>
        public override async Task Visit(ExecuteRuleActionsCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            // The output array has the same length as the input, and index i of the output is
            // built from index i of the input, so request order is preserved. An empty input sends
            // an empty array.
            RuleActionExecutionRequestDto[] requests = new RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];
            for (int i = 0; i < command.RuleActionExecutionRequests.Length; i++)
            {
                requests[i] = RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[i]);
            }

            // SenderUtcTime is passed through exactly as the command holds it; nothing here
            // converts or checks it.
            var payload = new ExecuteRuleActionsModel()
            {
                Token = command.Token,
                SourceId = command.SourceId,
                RuleActionExecutionRequest = requests,
                SenderUtcTime = command.SenderUtcTime,
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/recorder/executeruleactions", payload);
        }

        /// <summary>
        /// Not guarded by the incompatible flag.
        /// </summary>
        public override async Task Visit(ServerFileSystemOperationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            // Server type and operation are mapped to their DTO forms through DtoConvert before
            // the payload is built. Path and ServerId are copied unchanged.
            var serverType = DtoConvert.ToServerFileSystemServerTypeDto(command.ServerType);
            var operation = DtoConvert.ToServerFileSystemOperationDto(command.Operation);

            var payload = new PerformFileSystemOperationModel
            {
                ServerId = command.ServerId,
                Operation = operation,
                ServerType = serverType,
                Path = command.Path,
                CallContext = _callContextInfo,
                Token = command.Token,
            };

            await _communicator.SendAsync("api/commands/recorder/performfilesystemoperation", payload);
        }

        /// <summary>
        /// Not guarded by the incompatible flag.
        /// </summary>
        public override async Task Visit(ActivateArchivingCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // The archive storage id is the only field copied from the command besides the Token.
            var payload = new ActivateArchiveModel()
            {
                ArchiveStorageId = command.ArchiveStorageId,
                Token = command.Token,
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/database/activatearchiving", payload);
        }

        public override async Task Visit(RecorderAttachCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // Same guard as in every later overload except the two evidence-lock visits. While
            // incompatible is true, the method returns right after OnCommandNotSupported, so no
            // payload is built or posted.
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Apart from the shared Token and call context, the attach request carries no other
            // fields.
            var payload = new RecorderAttachModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
            };

            await _communicator.SendAsync("api/commands/recorder/attach", payload);
        }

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

            // The XML-string parameters are forwarded as opaque strings without parsing. Only the
            // scan operation is converted through DtoConvert; the flags, recorder id and session
            // id are copied one to one.
            var payload = new HardwareScanModel()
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

            await _communicator.SendAsync("api/commands/hardware/scan", payload);
        }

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

            // Built exactly like the UpdateSystemConfigurationCommand payload below. On the wire
            // the two commands differ only by the endpoint path.
            var payload = new SystemConfigurationModel(command.SystemConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SystemConfigurationDto.LastUpdate,
                NextUpdate = command.SystemConfigurationDto.NextUpdate,
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/configuration/replacehardware", payload);
        }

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

            // The DataSet goes to the model constructor, while the last and next update times are
            // set as properties from the same DTO.
            var payload = new SystemConfigurationModel(command.SystemConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SystemConfigurationDto.LastUpdate,
                NextUpdate = command.SystemConfigurationDto.NextUpdate,
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/configuration/update", payload);
        }

        /// <summary>
        /// Visit an UpdateSecurityConfigurationCommand.
        /// </summary>
        /// <param name="command">Command to visit. Null not allowed.</param>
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

            // Same shape as the system configuration payload, but built from the
            // SecurityConfigurationModel type and the security DTO's DataSet and update times.
            var payload = new SecurityConfigurationModel(command.SecurityConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SecurityConfigurationDto.LastUpdate,
                NextUpdate = command.SecurityConfigurationDto.NextUpdate,
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/configuration/securityupdate", payload);
        }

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

            // The security tokens DTO is assigned directly, without any conversion.
            var payload = new SecurityUserTokensModel
            {
                Token = command.Token,
                SecurityTokensDto = command.SecurityTokensDto,
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/configuration/securityupdatetokens", payload);
        }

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

            // The command's Uri becomes the model's Address. The credentials, driver data, driver
            // number, MAC acceptance, AAC flag and HTTPS port are copied one to one.
            var payload = new HardwareSetupInformationModel()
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

            await _communicator.SendAsync("api/commands/hardware/getsetupinformation", payload);
        }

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

            // Only the device id identifies the target of the position query.
            var payload = new GetAbsolutePtzPositionModel
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/ptz/getabsoluteptzposition", payload);
        }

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

            // Reserve, release and stop each carry the same three values: DeviceId, the command
            // Token and a separate UserToken. Only the model type and endpoint differ between
            // them.
            var payload = new PtzReserveSessionModel()
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                UserToken = command.UserToken,
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/ptz/reservesession", payload);
        }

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

            // Same fields as the reserve request, posted to the release endpoint.
            var payload = new PtzReleaseSessionModel
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                UserToken = command.UserToken,
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/ptz/releasesession", payload);
        }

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

            // Same fields as the reserve request, posted to the stop endpoint.
            var payload = new PtzStopSessionModel()
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                UserToken = command.UserToken,
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/ptz/stopsession", payload);
        }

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

            // Both DeviceId and RecorderId are sent with the preset synchronization request.
            var payload = new SynchronizeDevicePresetsModel()
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                RecorderId = command.RecorderId,
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/ptz/synchronizedevicepresets", payload);
        }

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

            // The operation type is mapped through DtoConvert. DeviceIds and TrackIds are copied
            // into new arrays with ToArray, so the payload holds fixed arrays rather than the
            // command's sequences. A null sequence would throw ArgumentNullException here, before
            // anything is sent.
            var databaseOperation = DtoConvert.ToDatabaseOperationDto(command.DatabaseOperationType);
            var deviceIds = command.DeviceIds.ToArray();
            var trackIds = command.TrackIds.ToArray();

            // The single DeviceId and the DeviceIds array are both sent; this code does not choose
            // between them.
            var payload = new DatabaseOperationModel()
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
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/database/databaseoperation", payload);
        }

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

            // TimeoutSeconds is passed through unchanged; no range is checked here.
            var payload = new PrepareMoveHardwareModel()
            {
                Token = command.Token,
                HardwareId = command.HardwareId,
                TimeoutSeconds = command.TimeoutSeconds,
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/hardware/preparemove", payload);
        }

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

            // The new password and target user name are copied as given into the request.
            var payload = new ChangeHardwarePasswordModel
            {
                Token = command.Token,
                HardwareId = command.HardwareId,
                NewPassword = command.NewPassword,
                TargetUserName = command.TargetUserName,
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/hardware/changehardwarepassword", payload);
        }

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

            // Only the hardware id identifies the target of this query.
            var payload = new GetHardwareNetworkSettingsModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
            };

            await _communicator.SendAsync("api/commands/hardware/gethardwarenetworksettings", payload);
        }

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

            // Address, port, gateway and subnet mask are copied as given; none of them is
            // validated or converted here.
            var payload = new SetHardwareNetworkSettingsModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
                HardwareAddress = command.HardwareAddress,
                HardwarePort = command.HardwarePort,
                DefaultGateway = command.DefaultGateway,
                SubnetMask = command.SubnetMask,

            };

            await _communicator.SendAsync("api/commands/hardware/sethardwarenetworksettings", payload);
        }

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

            // Only the hardware id identifies the target of this query.
            var payload = new GetHardwareUsersModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
            };

            await _communicator.SendAsync("api/commands/hardware/gethardwareusers", payload);
        }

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

            // The user to delete is named by UserName on the hardware identified by HardwareId.
            var payload = new DeleteHardwareUserModel
            {
                Token = command.Token,
                CallContext = _callContextInfo,
                HardwareId = command.HardwareId,
                UserName = command.UserName,
            };

            await _communicator.SendAsync("api/commands/hardware/deletehardwareuser", payload);
        }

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

            // DeviceAddress and Timeout are passed through unchanged, together with the recorder
            // id.
            var payload = new PingDeviceModel
            {
                Token = command.Token,
                CallContext = _callContextInfo,
                DeviceAddress = command.DeviceAddress,
                RecorderId = command.RecorderId,
                Timeout = command.Timeout,
            };

            await _communicator.SendAsync("api/commands/hardware/pingdevice", payload);
        }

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

            // HardwareUserModel.FromHardwareUser converts the command's hardware user into its
            // WebApi model. The initial-setup visit below uses the same conversion.
            var payload = new AddHardwareUserModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
                HardwareUser = HardwareUserModel.FromHardwareUser(command.HardwareUser)
            };

            await _communicator.SendAsync("api/commands/hardware/addhardwareuser", payload);
        }

        /// <summary>
        /// Not guarded by the incompatible flag, so the size query is posted regardless.
        /// </summary>
        public override async Task Visit(QueryDeviceEvidenceLockSizesCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // FromCommand builds the rest of the model. CallContext and Token are assigned
            // afterwards, so they replace whatever FromCommand may have put in those two
            // properties.
            var payload = QueryDeviceEvidenceLockSizesModel.FromCommand(command);
            payload.CallContext = _callContextInfo;
            payload.Token = command.Token;

            await _communicator.SendAsync("api/commands/database/querydeviceevidencelocksizes", payload);
        }

        /// <summary>
        /// Not guarded by the incompatible flag.
        /// </summary>
        public override async Task Visit(EvidenceLockOnOldRecorderCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // Same pattern as the evidence-lock size query: the model comes from FromCommand, then
            // the translator's call context and the command Token are written over it.
            var payload = EvidenceLockOnOldRecorderModel.FromCommand(command);
            payload.CallContext = _callContextInfo;
            payload.Token = command.Token;

            await _communicator.SendAsync("api/commands/database/evidencelockonoldrecorder", payload);
        }

        public override async Task Visit(SetupInitialHardwareUserCommand command)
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

            // Combines the recorder id, hardware URI and driver number with the converted hardware
            // user into a single setup request.
            var payload = new HardwareInitialSetupModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                RecorderId = command.RecorderId,
                HardwareUri = command.HardwareUri,
                DriverNumber = command.DriverNumber,
                HardwareUser = HardwareUserModel.FromHardwareUser(command.HardwareUser),
            };

            await _communicator.SendAsync("api/commands/hardware/setupinitialhardwareuser", payload);
        }
    }
}
