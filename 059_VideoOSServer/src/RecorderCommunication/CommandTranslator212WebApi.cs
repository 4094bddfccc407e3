/*
 * Turns command objects into Web API requests. Translate wraps a command in a new instance of this
 * visitor, and the command's AcceptAsync dispatches to the matching Visit overload. Each overload
 * checks its argument, then copies the command's fields, the shared call context and the command's
 * Token into a request model, and awaits the communicator's send to a fixed relative route. Most
 * overloads first check the incompatible flag and, if it is set, report the command through the
 * not-supported callback instead of sending anything. Translate turns that callback, or a command
 * that is not visitable, into a false result.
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
    /// A visitor built for one translation: Translate creates a fresh instance per command, so the
    /// three fields below hold per-call state and are set only in the constructor.
    /// </summary>
    internal sealed class CommandTranslator212WebApi : CommonCommandVisitorBaseAsync
    {
        /// <summary>
        /// Transport for every request; each Visit overload awaits exactly one SendAsync or
        /// SendRawAsync call on it.
        /// </summary>
        private ICommunicator _communicator;

        /// <summary>
        /// Call context attached as CallContext to every outgoing model, including the bulk event
        /// model, whose inner packages carry their own contexts.
        /// </summary>
        private CommunicationCallContextDto _callContextInfo;

        /// <summary>
        /// When true, the Visit overloads that test it skip sending and call OnCommandNotSupported
        /// instead; the event, rule action, file system, archiving and evidence lock overloads
        /// ignore it and send regardless.
        /// </summary>
        private bool _incompatible;

        /// <summary>
        /// The callback goes to the base class, which exposes it as OnCommandNotSupported; it is
        /// the only way a Visit overload signals that a command was not translated.
        /// </summary>
        public CommandTranslator212WebApi(ICommunicator communicator, CommunicationCallContextDto callContextInfo, bool incompatible,
            Func<IVisitableCommandAsync, Task> onCommandNotSupported)
            : base(onCommandNotSupported)
        {
            _callContextInfo = callContextInfo;
            _incompatible = incompatible;
            _communicator = communicator;
        }

        /// <summary>
        /// Returns true when the command was dispatched and nothing reported it as unsupported,
        /// false otherwise; exceptions from validation or sending are not caught here and propagate
        /// to the caller.
        /// </summary>
        public static async Task<bool> Translate(ICommunicator communicator, CommandBase command,
            CommunicationCallContextDto callContextInfo, bool incompatible)
        {
            // Captured by the lambda below, so a callback raised anywhere during the awaited
            // AcceptAsync is visible when the result is computed.
            bool translationFailed = false;
            // Only commands implementing IVisitableCommandAsync can reach a Visit overload; any
            // other CommandBase is counted as a failure without being sent.
            if (command is IVisitableCommandAsync visitableCommand)
            {
                // AcceptAsync selects the Visit overload for the command's runtime type; the
                // awaited task completes after that overload's send, or after the callback, has
                // finished.
                await visitableCommand.AcceptAsync(new CommandTranslator212WebApi(communicator, callContextInfo, incompatible,
                    (c) =>
                    {
                        // Only records the failure and completes at once, so an unsupported
                        // command yields false from Translate instead of an exception.
                        translationFailed = true;
                        return Task.CompletedTask;
                    }
                ));
            }
            else
            {
                // A non-visitable command sends nothing, so Translate returns false.
                translationFailed = true;
            }

            // Inverted because the flag tracks failure; for example, an incompatible translator
            // given a PingDeviceCommand sets the flag through the callback and Translate returns
            // false.
            return !translationFailed;
        }

        /// <summary>
        /// Sends a batch of events in one request; there is no incompatibility check here, so it is
        /// sent whatever the flag says.
        /// </summary>
        public override async Task Visit(TriggerCustomEventBulkCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");

            // Each inner command keeps its own caller identity, separate from the translator-wide
            // context set on the model below.
            var commandPackages = new List<TriggerEventCommandPackageDto>();
            foreach (var commandPackage in command.Commands)
            {
                // A new CommunicationCallContextDto is built from the package's user SID, domain
                // account name and IP address, so only those three fields reach the request; a
                // package with a null CallContextInfo throws NullReferenceException here.
                commandPackages.Add(new TriggerEventCommandPackageDto(commandPackage.CommandBase, new CommunicationCallContextDto(commandPackage.CallContextInfo.UserSid, commandPackage.CallContextInfo.UserDomainAccountName, commandPackage.CallContextInfo.LocationIPAddress)));
            }
            // An empty Commands collection still produces a request, with an empty EventCommands
            // list.
            var model = new BulkEventModel
            {
                Token = command.Token,
                EventCommands = commandPackages,
                CallContext = _callContextInfo,
            };
            await _communicator.SendAsync("api/commands/events/triggercustomeventbulk", model);
        }
        /// <summary>
        /// Wraps a single trigger event with its source id; TriggerEventDto.Create converts the
        /// command's event into its transfer form before sending.
        /// </summary>
        public override async Task Visit(TriggerEventAsGlobalCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");

            var model = new GlobalEventModel
            {
                Token = command.Token,
                SourceId = command.SourceId,
                EventCommand = TriggerEventDto.Create(command.TriggerEvent),
                CallContext = _callContextInfo,
            };
            await _communicator.SendAsync("api/commands/events/triggerglobalevent", model);
        }
        /// <summary>
        /// Converts each rule action execution request one by one, keeping their order, and sends
        /// them together with the sender's UTC time.
        /// </summary>
        public override async Task Visit(ExecuteRuleActionsCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");

            // The array is sized to the source length, so index i of the result matches index i of
            // the command; an empty source sends an empty array.
            var reqs = new RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];
            for (int i = 0; i < command.RuleActionExecutionRequests.Length; i++)
            {
                reqs[i] = RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[i]);
            }
            var model = new ExecuteRuleActionsModel
            {
                Token = command.Token,
                SourceId = command.SourceId,
                RuleActionExecutionRequest = reqs,
                SenderUtcTime = command.SenderUtcTime,
                CallContext = _callContextInfo,
            };
            await _communicator.SendAsync("api/commands/recorder/executeruleactions", model);
        }

        /// <summary>
        /// The command's server type and operation are converted to transfer enums by extension
        /// methods before the model is built; the path is passed through unchanged.
        /// </summary>
        public override async Task Visit(ServerFileSystemOperationCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");

            var serverType = command.ServerType.ToServerFileSystemServerTypeDto();
            var operation = command.Operation.ToServerFileSystemOperationDto();

            var model = new PerformFileSystemOperationModel()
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
        /// Only the archive storage id, token and call context are sent; like the other early
        /// overloads, this one sends even when the translator is marked incompatible.
        /// </summary>
        public override async Task Visit(ActivateArchivingCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");

            var model = new ActivateArchiveModel()
            {
                ArchiveStorageId = command.ArchiveStorageId,
                Token = command.Token,
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/database/activatearchiving", model);
        }

        /// <summary>
        /// Sends only the token and call context; the target is decided by the communicator, not by
        /// the model.
        /// </summary>
        public override async Task Visit(RecorderAttachCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");
            // This guard pattern recurs in the remaining overloads: the callback makes Translate
            // return false, and the return skips building and sending the model.
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new RecorderAttachModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token
            };

            await _communicator.SendAsync("api/commands/recorder/attach", model);
        }

        /// <summary>
        /// The scan parameters stay as XML strings and are copied as-is; only the scan operation is
        /// converted to its transfer enum.
        /// </summary>
        public override async Task Visit(HardwareScanCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");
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
                HardwareScanOperationDto = command.Operation.ToHardwareScanOperationDto(),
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
        /// Builds the same SystemConfigurationModel as the update overload below from the
        /// configuration's DataSet and its LastUpdate and NextUpdate values; the two differ only in
        /// the route they post to.
        /// </summary>
        public override async Task Visit(ReplaceHardwareUpdateSystemConfigurationCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new VideoOS.Common.Integration.WebApi.Models.Recorder.SystemConfigurationModel(command.SystemConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SystemConfigurationDto.LastUpdate,
                NextUpdate = command.SystemConfigurationDto.NextUpdate,
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/configuration/replacehardware", model);
        }

        /// <summary>
        /// The configuration DataSet goes to the model's constructor, while the update window
        /// values and the context are set as initializer properties.
        /// </summary>
        public override async Task Visit(UpdateSystemConfigurationCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new VideoOS.Common.Integration.WebApi.Models.Recorder.SystemConfigurationModel(command.SystemConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SystemConfigurationDto.LastUpdate,
                NextUpdate = command.SystemConfigurationDto.NextUpdate,
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/configuration/update", model);
        }

        /// <summary>
        /// Same shape as the system configuration overloads, but uses the security configuration
        /// DTO and its own security update route.
        /// </summary>
        public override async Task Visit(UpdateSecurityConfigurationCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }
            var model = new VideoOS.Common.Integration.WebApi.Models.Recorder.SecurityConfigurationModel(command.SecurityConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SecurityConfigurationDto.LastUpdate,
                NextUpdate = command.SecurityConfigurationDto.NextUpdate,
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/configuration/securityupdate", model);
        }

        /// <summary>
        /// The security tokens DTO is passed through as-is, without conversion.
        /// </summary>
        public override async Task Visit(UpdateUserSecurityTokensCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }
            var model = new SecurityUserTokensModel()
            {
                Token = command.Token,
                SecurityTokensDto = command.SecurityTokensDto,
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/configuration/securityupdatetokens", model);
        }
        
        /// <summary>
        /// Sends connection details for one device, including its credentials and HTTPS port; the
        /// command's Uri goes into the model's Address field.
        /// </summary>
        public override async Task Visit(HardwareSetupInformationCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }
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
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/hardware/getsetupinformation", model);
        }

        /// <summary>
        /// Asks for a device's absolute PTZ position using only the device id, token and context.
        /// </summary>
        public override async Task Visit(GetAbsolutePtzPositionCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }
            var model = new GetAbsolutePtzPositionModel
            {
                Token = command.Token,
                DeviceId = command.DeviceId,
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/ptz/getabsoluteptzposition", model);
        }

        /// <summary>
        /// Reserve, release and stop share one shape: device id plus the UserToken that names the
        /// session holder, each sent to its own PTZ route.
        /// </summary>
        public override async Task Visit(PtzReserveSessionCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");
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
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/ptz/reservesession", model);
        }

        /// <summary>
        /// Uses the same UserToken field as reserve, so release refers to the same session owner.
        /// </summary>
        public override async Task Visit(PtzReleaseSessionCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");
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
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/ptz/releasesession", model);
        }

        /// <summary>
        /// Same fields as reserve and release; only the route differs.
        /// </summary>
        public override async Task Visit(PtzStopSessionCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");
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
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/ptz/stopsession", model);
        }

        /// <summary>
        /// Carries both the device id and the recorder id, so the receiver can tell which recorder
        /// owns the device whose presets are synchronized.
        /// </summary>
        public override async Task Visit(SynchronizeDevicePresetsCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");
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
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/ptz/synchronizedevicepresets", model);
        }

        /// <summary>
        /// The single model covers every database operation type; which fields matter depends on
        /// the converted operation, and all of them are copied whether set or not.
        /// </summary>
        public override async Task Visit(DatabaseOperationCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }
            var databaseOperation = command.DatabaseOperationType.ToDatabaseOperationDto();
            // ToArray fixes the device and track id sequences before serialization; a null
            // sequence throws ArgumentNullException here, before anything is sent.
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
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/database/databaseoperation", model);
        }

        /// <summary>
        /// TimeoutSeconds is copied unchanged along with the hardware id.
        /// </summary>
        public override async Task Visit(PrepareMoveHardwareCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }
            var model = new PrepareMoveHardwareModel
            {
                Token = command.Token,
                HardwareId = command.HardwareId,
                TimeoutSeconds = command.TimeoutSeconds,
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/hardware/preparemove", model);
        }

        /// <summary>
        /// Sends the new password and the target user name for the given hardware.
        /// </summary>
        public override async Task Visit(ChangeHardwarePasswordCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");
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
                CallContext = _callContextInfo,
            };

            await _communicator.SendAsync("api/commands/hardware/changehardwarepassword", model);
        }

        /// <summary>
        /// A read request that needs only the hardware id; any result arrives through the
        /// communicator, not from this method.
        /// </summary>
        public override async Task Visit(GetHardwareNetworkSettingsCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");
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
        /// Address, port, gateway and subnet mask are copied without validation.
        /// </summary>
        public override async Task Visit(SetHardwareNetworkSettingsCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");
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
        /// Lists users for one hardware unit by its id.
        /// </summary>
        public override async Task Visit(GetHardwareUsersCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");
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
        /// Names the user to remove by UserName within the given hardware.
        /// </summary>
        public override async Task Visit(DeleteHardwareUserCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");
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
                UserName = command.UserName,
            };

            await _communicator.SendAsync("api/commands/hardware/deletehardwareuser", model);
        }

        /// <summary>
        /// Timeout is passed through unchanged, along with the device address and the recorder id.
        /// </summary>
        public override async Task Visit(PingDeviceCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");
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
        /// The hardware user is converted by HardwareUserModel.FromHardwareUser before it is placed
        /// in the model.
        /// </summary>
        public override async Task Visit(AddHardwareUserCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");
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
                HardwareUser = HardwareUserModel.FromHardwareUser(command.HardwareUser),
            };

            await _communicator.SendAsync("api/commands/hardware/addhardwareuser", model);
        }

        /// <summary>
        /// The model comes from a factory and is then given the translator's context and the
        /// command's token, so those two values are set after FromCommand runs; there is no
        /// incompatibility check here.
        /// </summary>
        public override async Task Visit(QueryDeviceEvidenceLockSizesCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");

            var model = QueryDeviceEvidenceLockSizesModel.FromCommand(command);
            model.CallContext = _callContextInfo;
            model.Token = command.Token;

            await _communicator.SendAsync("api/commands/database/querydeviceevidencelocksizes", model);
        }

        /// <summary>
        /// Follows the same factory-then-assign order as the evidence lock size query, and also
        /// sends whatever the incompatible flag says.
        /// </summary>
        public override async Task Visit(EvidenceLockOnOldRecorderCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");

            var model = EvidenceLockOnOldRecorderModel.FromCommand(command);
            model.CallContext = _callContextInfo;
            model.Token = command.Token;

            await _communicator.SendAsync("api/commands/database/evidencelockonoldrecorder", model);
        }

        /// <summary>
        /// Uses the same HardwareUserModel conversion as AddHardwareUser, together with the
        /// hardware URI, driver number and secure port for first-time setup.
        /// </summary>
        public override async Task Visit(SetupInitialHardwareUserCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");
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
        /// Refers to the firmware only by FileId; the file content is sent separately by the file
        /// upload overload.
        /// </summary>
        public override async Task Visit(FirmwareUpgradeCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }
            var model = new FirmwareUpgradeModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
                FileId = command.FileId,
            };

            await _communicator.SendAsync("api/commands/hardware/firmwareupgrade", model);
        }

        /// <summary>
        /// Unlike the other overloads, this one sends raw multipart content: a JSON part with the
        /// model and a stream part with the file.
        /// </summary>
        public override async Task Visit(FileUploadCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }
            var model = new FileUploadModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
            };
            // The stream is disposed when the using block ends, which is after the awaited send
            // has finished, so the whole body can be read before it is closed.
            using (var fileStream = command.Storage.CreateStream())
            {
                var multipartContent = new MultipartFormDataContent();
                // The model gets its own JSON formatter because SendRawAsync receives finished
                // HttpContent rather than a model to serialize.
                var modelContent = new ObjectContent<FileUploadModel>(model, new JsonMediaTypeFormatter());
                HttpContent payloadContent;
                // With a progress reporter the stream is wrapped so the upload reports progress;
                // without one a plain StreamContent is used.
                if (command.UploadProgress != null)
                {
                    payloadContent = new StreamContentWithProgress(fileStream, command.UploadProgress);
                }
                else
                {
                    payloadContent = new StreamContent(fileStream);
                }
                // The model part is added before the payload, which goes under form name "payload"
                // with file name "firmware".
                multipartContent.Add(modelContent);
                multipartContent.Add(payloadContent, "payload", "firmware");
                await _communicator.SendRawAsync("api/commands/hardware/fileupload", multipartContent);
            }
        }

        /// <summary>
        /// Checks by FileId whether the target already holds a file, for example one sent by the
        /// upload overload above.
        /// </summary>
        public override async Task Visit(CheckFilePresentOnRecorderCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new CheckFilePresentOnRecorderModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                FileId = command.FileId,
            };

            await _communicator.SendAsync("api/commands/hardware/checkfileonrecorder", model);
        }

        /// <summary>
        /// Sends the hardware id and address so the receiver can check an external recorder's
        /// registration.
        /// </summary>
        public override async Task Visit(CheckExternalRecorderRegistrationCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new CheckExternalRecorderRegistrationModel()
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
