/*
 * Translates common command objects into recorder Web API request models and sends each one to a
 * fixed relative route through the supplied communicator. Translate creates one visitor instance
 * per command, and AcceptAsync dispatches to the matching Visit overload. Each overload
 * null-checks the command, copies its fields into a model stamped with the command's Token and the
 * shared call context, and awaits the send. When the visitor is built with incompatible set, most
 * overloads hand the command to the not-supported path instead of sending; the event, rule action,
 * file system, archiving and evidence lock overloads send regardless. The not-supported callback
 * created in Translate raises a captured flag, which becomes the boolean result.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
    /// Visitor whose Visit overloads each map one command type to one route and model. It holds no
    /// per-command state beyond what the constructor receives, so an instance translates whatever
    /// command accepts it with the same communicator, context and compatibility flag.
    /// </summary>
    internal sealed class CommandTranslator223WebApi : CommonCommandVisitorBaseAsync
    {
        /// <summary>
        /// Transport for every request; it is assigned only in the constructor, and each Visit
        /// overload awaits exactly one SendAsync or SendRawAsync call on it.
        /// </summary>
        private ICommunicator _communicator;
        /// <summary>
        /// Attached unchanged as CallContext to every model this instance builds, so all requests
        /// from one Translate call carry the same identity. The bulk event overload is the one
        /// place where per-package contexts are built as well.
        /// </summary>
        private readonly CommunicationCallContextDto _callContextInfo;
        /// <summary>
        /// When true, each overload that checks it skips building a model and reports the command
        /// as not supported; the seven overloads without that check send anyway.
        /// </summary>
        private readonly bool _incompatible;
        
        /// <summary>
        /// The callback is handed to the base class, and the overloads here reach it through
        /// OnCommandNotSupported; no translation work happens in the constructor.
        /// </summary>
        public CommandTranslator223WebApi(ICommunicator communicator, CommunicationCallContextDto callContextInfo, bool incompatible, Func<IVisitableCommandAsync, Task> onCommandNotSupported)
            : base(onCommandNotSupported)
        {
            _callContextInfo = callContextInfo;
            _incompatible = incompatible;
            _communicator = communicator;
        }

        /// <summary>
        /// Translate a common command object into the corresponding command to the recorder
        /// </summary>
        /// <param name="communicator">The communicator object to be used</param>
        /// <param name="command">The common command to translate</param>
        /// <param name="callContextInfo">Context information for the command (credentials etc.)</param>
        /// <param name="incompatible">True if target recorder cannot process new message format</param>
        /// <returns>True if translation and send was OK; false if command not supported</returns>
        public static async Task<bool> Translate(ICommunicator communicator, CommandBase command, CommunicationCallContextDto callContextInfo, bool incompatible)
        {
            // Captured by the lambda below, so the callback can set it while AcceptAsync runs; the
            // await completes before the flag is read.
            var translationFailed = false;
            
            // A command that does not implement the async visitor interface cannot be dispatched
            // to any overload, so it is counted as a failure without contacting the recorder.
            if (command is IVisitableCommandAsync visitableCommand)
            {
                // The lambda only records the failure and returns a completed task, so an
                // unsupported command ends quietly as a false result instead of an exception.
                // Exceptions thrown by a Visit overload or by the send still propagate out of
                // Translate.
                await visitableCommand.AcceptAsync(new CommandTranslator223WebApi(communicator, callContextInfo, incompatible, c =>
                    {
                        translationFailed = true;
                        return Task.CompletedTask;
                    }));
            }
            else
            {
                // Non-visitable commands take this branch; nothing is sent.
                translationFailed = true;
            }
            // Inverts the flag: true means the overload ran without calling the not-supported
            // path. For example, a RecorderAttachCommand with incompatible set returns false, and
            // one sent normally returns true.
            return !translationFailed;
        }

        /// <summary>
        /// Repackages each queued event trigger with its own caller context, wraps the list
        /// together with the bulk command's token and this visitor's context, and posts them as one
        /// request.
        /// </summary>
        public override async Task Visit(TriggerCustomEventBulkCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // Convert to list as array not serialized properly in Owin
            List<TriggerEventCommandPackageDto> eventCommands = new List<TriggerEventCommandPackageDto>();
            // An empty Commands collection still produces a request with an empty list; a null
            // collection would throw a NullReferenceException from the foreach before anything is
            // sent.
            foreach (var commandPackage in command.Commands)
            {
                // Each package's context is rebuilt from only its user SID, domain account name
                // and IP address, so the recorder sees the originating user of each event rather
                // than the sender of the bulk request.
                eventCommands.Add(new TriggerEventCommandPackageDto(commandPackage.CommandBase, new CommunicationCallContextDto(commandPackage.CallContextInfo.UserSid, commandPackage.CallContextInfo.UserDomainAccountName, commandPackage.CallContextInfo.LocationIPAddress)));
            }
            // The outer CallContext is this visitor's context, while each inner package keeps its
            // own context, so one request can carry two levels of identity.
            BulkEventModel bulkEventModel = new BulkEventModel
            {
                Token = command.Token,
                EventCommands = eventCommands,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/events/triggercustomeventbulk", bulkEventModel);
        }
        
        public override async Task Visit(TriggerEventAsGlobalCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // The trigger event is converted to its DTO form by TriggerEventDto.Create; SourceId
            // travels beside it in the model, not inside the event DTO.
            var globalEvent = new GlobalEventModel
            {
                Token = command.Token,
                SourceId = command.SourceId,
                EventCommand = TriggerEventDto.Create(command.TriggerEvent),
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/events/triggerglobalevent", globalEvent);
        }

        public override async Task Visit(ExecuteRuleActionsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // The DTO array has the same length as the request array, so zero requests yield an
            // empty array that is still sent.
            var executeRuleActions = new RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];
            
            // Position-for-position conversion keeps the order: with three requests, request 0
            // becomes DTO 0, request 1 becomes DTO 1 and request 2 becomes DTO 2.
            for (int r = 0; r < command.RuleActionExecutionRequests.Length; r++)
            {
                executeRuleActions[r] = RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[r]);
            }
            // SenderUtcTime is copied from the command unchanged, so the timestamp set by the
            // sender reaches the recorder as is.
            var ruleActionsModel = new ExecuteRuleActionsModel
            {
                Token = command.Token,
                SourceId = command.SourceId,
                RuleActionExecutionRequest = executeRuleActions,
                SenderUtcTime = command.SenderUtcTime,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync( "api/commands/recorder/executeruleactions", ruleActionsModel);
        }

        /// <summary>
        /// There is no compatibility check here, so this operation is posted even when
        /// _incompatible is true.
        /// </summary>
        public override async Task Visit(ServerFileSystemOperationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // Both enums are mapped to their transport DTO forms through extension methods before
            // the model is built; an unmapped value fails in those conversions, before any send.
            ServerFileSystemServerTypeDto serverType = command.ServerType.ToServerFileSystemServerTypeDto();
            ServerFileSystemOperationDto serverFileSystemOperation = command.Operation.ToServerFileSystemOperationDto();
            var performServerFilesystemOperation = new PerformFileSystemOperationModel
            {
                ServerId = command.ServerId,
                Operation = serverFileSystemOperation,
                ServerType = serverType,
                Path = command.Path,
                CallContext = _callContextInfo,
                Token = command.Token
            };
            await _communicator.SendAsync("api/commands/recorder/performfilesystemoperation", performServerFilesystemOperation);
        }

        public override async Task Visit(ActivateArchivingCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // Archiving activation needs only the storage identifier plus the standard token and
            // context; this overload also ignores the compatibility flag.
            var activateArchive = new ActivateArchiveModel
            {
                ArchiveStorageId = command.ArchiveStorageId,
                Token = command.Token,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/database/activatearchiving", activateArchive);
        }

        public override async Task Visit(RecorderAttachCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));
            // Same guard as in every overload that checks compatibility: report through the base
            // not-supported path and return so that no request reaches an incompatible recorder.
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }
            RecorderAttachModel attachModel =
                new RecorderAttachModel
                {
                    CallContext = _callContextInfo,
                    Token = command.Token,
                };
            await _communicator.SendAsync("api/commands/recorder/attach", attachModel);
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
            // The XML-valued scan parameters are forwarded as opaque strings with no parsing here;
            // only the operation enum is converted.
            HardwareScanModel hardwareScanModel =
                new HardwareScanModel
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
                    CallContext = _callContextInfo
                };
            await _communicator.SendAsync("api/commands/hardware/scan", hardwareScanModel);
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
            // ReplaceHardware and the plain configuration update build an identical
            // SystemConfigurationModel from the DTO's DataSet and its LastUpdate/NextUpdate
            // values; they differ only in the route they post to.
            var dataSetModel = new SystemConfigurationModel(command.SystemConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SystemConfigurationDto.LastUpdate,
                NextUpdate = command.SystemConfigurationDto.NextUpdate,
                CallContext = _callContextInfo
            };
            // The route is the only thing that tells the recorder this configuration accompanies a
            // hardware replacement.
            await _communicator.SendAsync("api/commands/configuration/replacehardware", dataSetModel);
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
            // Same model as the replace-hardware overload, posted to the general update route.
            var dataSetModel = new SystemConfigurationModel(command.SystemConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SystemConfigurationDto.LastUpdate,
                NextUpdate = command.SystemConfigurationDto.NextUpdate,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/configuration/update", dataSetModel);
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
            // Mirrors the system configuration overloads but uses the security configuration model
            // and DTO, so the two data sets travel on separate routes.
            var dataSetModel = new SecurityConfigurationModel(command.SecurityConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SecurityConfigurationDto.LastUpdate,
                NextUpdate = command.SecurityConfigurationDto.NextUpdate,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/configuration/securityupdate", dataSetModel);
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
            // The security tokens DTO is placed in the model as received, without conversion.
            var commandModel = new SecurityUserTokensModel()
            {
                Token = command.Token,
                SecurityTokensDto = command.SecurityTokensDto,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/configuration/securityupdatetokens", commandModel);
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
            // The command's Uri becomes the model's Address, and the user name and password are
            // forwarded in the request body together with the driver options.
            var requestHardwareSetupInformation = new HardwareSetupInformationModel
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
            await _communicator.SendAsync("api/commands/hardware/getsetupinformation", requestHardwareSetupInformation);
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
            // Only the device id is needed; the recorder is asked for the PTZ position, and
            // nothing here reads a result back.
            var getAbsolutePositionModel = new GetAbsolutePtzPositionModel
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/ptz/getabsoluteptzposition", getAbsolutePositionModel);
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
            // Reserve, release and stop all send DeviceId plus the command's UserToken, which is
            // separate from the request Token; they differ only in route.
            var ptzReserveSession = new PtzReserveSessionModel
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/ptz/reservesession", ptzReserveSession);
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
            // Uses the same fields as the reserve request so the recorder can match the release to
            // the user token that reserved the device.
            var ptzReleaseSession = new PtzReleaseSessionModel
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/ptz/releasesession", ptzReleaseSession);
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
            // Posted to the stop route with the same device and user token fields as reserve and
            // release.
            var ptzStopSession = new PtzStopSessionModel
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/ptz/stopsession", ptzStopSession);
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
            // Carries both device and recorder identifiers so the recorder can locate the device
            // whose presets are synchronized.
            var presetsModel = new SynchronizeDevicePresetsModel
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                RecorderId = command.RecorderId,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/ptz/synchronizedevicepresets", presetsModel);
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
            // The operation type is converted to its DTO enum, and both id sequences are copied
            // into arrays before the model is built, so the model holds fixed arrays rather than
            // the command's sequences.
            var databaseOperation = command.DatabaseOperationType.ToDatabaseOperationDto();
            // A null DeviceIds or TrackIds would throw here, before any request is sent.
            var deviceIds = command.DeviceIds.ToArray();
            var trackIds = command.TrackIds.ToArray();
            // One model serves every database operation; fields that do not apply to the chosen
            // operation are still copied as the command holds them.
            var databaseOperationModel = new DatabaseOperationModel()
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
            await _communicator.SendAsync("api/commands/database/databaseoperation", databaseOperationModel);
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
            // TimeoutSeconds is passed through as given; no range is enforced here.
            var prepareMove = new PrepareMoveHardwareModel
            {
                Token = command.Token,
                HardwareId = command.HardwareId,
                TimeoutSeconds = command.TimeoutSeconds,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/hardware/preparemove", prepareMove);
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
            // TargetUserName selects the account on the hardware whose password is replaced with
            // NewPassword.
            var changePassword = new ChangeHardwarePasswordModel()
            {
                Token = command.Token,
                HardwareId = command.HardwareId,
                NewPassword = command.NewPassword,
                TargetUserName = command.TargetUserName,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/hardware/changehardwarepassword", changePassword);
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
            // Reading network settings needs only the hardware id.
            var networkSettings = new GetHardwareNetworkSettingsModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId
            };
            await _communicator.SendAsync("api/commands/hardware/gethardwarenetworksettings", networkSettings);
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
            // Address, port, gateway and subnet mask are sent together as one request, with no
            // validation here.
            var setNetworkSettings = new SetHardwareNetworkSettingsModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
                HardwareAddress = command.HardwareAddress,
                HardwarePort = command.HardwarePort,
                DefaultGateway = command.DefaultGateway,
                SubnetMask = command.SubnetMask
            };
            await _communicator.SendAsync("api/commands/hardware/sethardwarenetworksettings", setNetworkSettings);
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
            var hardwareUsers = new GetHardwareUsersModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId
            };
            await _communicator.SendAsync("api/commands/hardware/gethardwareusers", hardwareUsers);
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
            // The hardware user to remove is identified by user name within the given hardware.
            var deleteHardwareUser = new DeleteHardwareUserModel
            {
                Token = command.Token,
                CallContext = _callContextInfo,
                HardwareId = command.HardwareId,
                UserName = command.UserName
            };
            await _communicator.SendAsync("api/commands/hardware/deletehardwareuser", deleteHardwareUser);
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
            // The Timeout value is copied as given, and the recorder id names the recorder that
            // performs the ping.
            var pingDevice = new PingDeviceModel
            {
                Token = command.Token,
                CallContext = _callContextInfo,
                DeviceAddress = command.DeviceAddress,
                RecorderId = command.RecorderId,
                Timeout = command.Timeout
            };
            await _communicator.SendAsync("api/commands/hardware/pingdevice", pingDevice);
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
            // The hardware user object is converted to its transport model through
            // HardwareUserModel.FromHardwareUser rather than sent directly.
            var addHardwareUser = new AddHardwareUserModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
                HardwareUser = HardwareUserModel.FromHardwareUser(command.HardwareUser)
            };
            await _communicator.SendAsync("api/commands/hardware/addhardwareuser", addHardwareUser);
        }

        public override async Task Visit(QueryDeviceEvidenceLockSizesCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // The factory builds the model from the command, then CallContext and Token are set
            // afterwards, so these two values always come from this visitor and the command,
            // whatever the factory filled in.
            var queryEvidenceSizes = QueryDeviceEvidenceLockSizesModel.FromCommand(command);
            queryEvidenceSizes.CallContext = _callContextInfo;
            queryEvidenceSizes.Token = command.Token;
            await _communicator.SendAsync("api/commands/database/querydeviceevidencelocksizes", queryEvidenceSizes);
        }

        /// <summary>
        /// Another overload without the compatibility check; it is built for older recorders and is
        /// sent regardless of _incompatible.
        /// </summary>
        public override async Task Visit(EvidenceLockOnOldRecorderCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // Same pattern as the size query: factory-built model, then context and token assigned
            // before sending.
            var setDeviceEvidenceLock = EvidenceLockOnOldRecorderModel.FromCommand(command);
            setDeviceEvidenceLock.CallContext = _callContextInfo;
            setDeviceEvidenceLock.Token = command.Token;
            await _communicator.SendAsync("api/commands/database/evidencelockonoldrecorder", setDeviceEvidenceLock);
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
            // Sets up the first hardware user from the URI, driver number and secure port; the
            // user goes through the same conversion as in the add-user overload.
            var setupInitialHardware = new HardwareInitialSetupModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                RecorderId = command.RecorderId,
                HardwareUri = command.HardwareUri,
                DriverNumber = command.DriverNumber,
                HardwareUser = HardwareUserModel.FromHardwareUser(command.HardwareUser),
                SecurePort = command.SecurePort
            };
            await _communicator.SendAsync("api/commands/hardware/setupinitialhardwareuser", setupInitialHardware);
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
            // The upgrade names the firmware by FileId, so the file is expected to be on the
            // recorder already, for example through the upload and check-file overloads below.
            var firmwareUpgrade = new FirmwareUpgradeModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
                FileId = command.FileId
            };
            await _communicator.SendAsync("api/commands/hardware/firmwareupgrade", firmwareUpgrade);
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

            // The JSON model holds only token and context; the file bytes travel as a separate
            // multipart part.
            var firmwareUpload = new FileUploadModel
            {
               CallContext = _callContextInfo,
               Token = command.Token
            };

            // The stream is disposed when the method exits, which is after the awaited
            // SendRawAsync has finished reading it.
            using var fileStream = command.Storage.CreateStream();
            var formDataContent = new System.Net.Http.MultipartFormDataContent();
            // Serializes the model to JSON as its own part of the multipart body.
            var stringContent = new System.Net.Http.ObjectContent<FileUploadModel>(firmwareUpload, new System.Net.Http.Formatting.JsonMediaTypeFormatter());

            System.Net.Http.HttpContent fileStreamContent;
            // When a progress reporter is supplied, the stream is wrapped so upload progress can
            // be reported; otherwise a plain StreamContent is used.
            if(command.UploadProgress != null)
            {
                fileStreamContent = new StreamContentWithProgress(fileStream, command.UploadProgress);
            }
            else
            {
                fileStreamContent = new System.Net.Http.StreamContent(fileStream);
            }

            // The JSON part is added first, then the file part with form name "payload" and file
            // name "firmware"; the parts appear in the body in this order.
            formDataContent.Add(stringContent);
            formDataContent.Add(fileStreamContent, "payload", "firmware");
            // SendRawAsync is used because the multipart body is already built here, unlike the
            // model-based SendAsync calls elsewhere.
            await _communicator.SendRawAsync("api/commands/hardware/fileupload", formDataContent);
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
            // Asks the recorder about a file by its id, the same id that the firmware upgrade
            // request uses.
            var checkOnRecorder = new CheckFilePresentOnRecorderModel
            {
                Token = command.Token,
                CallContext = _callContextInfo,
                FileId = command.FileId
            };
            await _communicator.SendAsync("api/commands/hardware/checkfileonrecorder", checkOnRecorder);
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
            // Combines the hardware id and an address in one registration check request.
            var checkRegistration = new CheckExternalRecorderRegistrationModel
            {
                Token = command.Token,
                CallContext = _callContextInfo,
                HardwareId = command.HardwareId,
                Address = command.Address
            };
            await _communicator.SendAsync("api/commands/hardware/checkexternalrecorderregistration", checkRegistration);
        }
    }
}
