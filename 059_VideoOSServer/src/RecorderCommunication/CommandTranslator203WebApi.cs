/*
 * Translates server-side command objects into Web API request models and posts each one to a fixed
 * recorder route through an ICommunicator. Translate is the entry point: it wraps the command in a
 * new translator and lets the command pick the matching Visit overload through AcceptAsync. Each
 * Visit rejects a null command, and most of them refuse to send when the recorder is flagged
 * incompatible. Otherwise a Visit copies the command's fields, plus the shared call context, into
 * a model and awaits SendAsync. A refusal goes through the callback handed to the base class, and
 * Translate turns that callback into a false return value.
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
    /// Visitor holding one communicator, one call context and one compatibility flag for a single
    /// translation; Translate creates a fresh instance for every command, so nothing is shared
    /// between commands.
    /// </summary>
    internal sealed class CommandTranslator203WebApi : CommonCommandVisitorBaseAsync
    {
        /// <summary>
        /// Transport used by every Visit; the translator only builds models and hands them to it,
        /// so routing and serialization are its concern.
        /// </summary>
        private readonly ICommunicator _communicator;
        /// <summary>
        /// Call context attached to every outgoing model, so the recorder receives the caller's
        /// identity alongside each request.
        /// </summary>
        private readonly CommunicationCallContextDto _callContextInfo;
        /// <summary>
        /// When true, every Visit that checks it reports the command as unsupported instead of
        /// sending it. The two event triggers, rule actions, file system operations, archiving
        /// activation and both evidence lock commands ignore this flag and are sent regardless.
        /// </summary>
        private readonly bool _incompatible;

        /// <summary>
        /// The callback is passed to the base class and reached here through OnCommandNotSupported;
        /// Translate supplies one that records the failure.
        /// </summary>
        public CommandTranslator203WebApi(ICommunicator communicator, CommunicationCallContextDto callContextInfo, bool incompatible, Func<IVisitableCommandAsync, Task> onCommandNotSupported)
            : base(onCommandNotSupported)
        {
            _callContextInfo = callContextInfo;
            _incompatible = incompatible;
            _communicator = communicator;
        }

        /// <summary>
        /// Returns true when the command was dispatched without the unsupported callback firing,
        /// and false otherwise. Exceptions, including ArgumentNullException from a Visit and
        /// anything thrown by SendAsync, are not caught here and reach the caller.
        /// </summary>
        public static async Task<bool> Translate(ICommunicator communicator, CommandBase command, CommunicationCallContextDto callContextInfo, bool incompatible)
        {
            // Starts optimistic; only the non-visitable branch or the callback can flip it.
            bool translationFailed = false;
            if (command is IVisitableCommandAsync visitableCommandAsync)
            {
                // The lambda captures the local flag. Because AcceptAsync is awaited before the
                // flag is read, a callback raised anywhere during the visit is already reflected
                // in the returned value.
                await visitableCommandAsync.AcceptAsync(new CommandTranslator203WebApi(communicator, callContextInfo, incompatible, c =>
                {
                    translationFailed = true;
                    return Task.CompletedTask;
                }));
            }
            else
            {
                // A command that cannot accept an async visitor is never sent and counts as a
                // failed translation.
                translationFailed = true;
            }
            // Example: with _incompatible true, Visit(RecorderAttachCommand) calls the callback
            // and returns early, so translationFailed is true and the method returns false without
            // sending any request.
            return !translationFailed;

        }

        ///<inheritdoc/>
        public override async Task Visit(TriggerCustomEventBulkCommand command)
        {
            // A null command throws rather than going through the unsupported callback, so
            // Translate propagates it instead of returning false.
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            // Each package keeps its own command and gets a new CommunicationCallContextDto copied
            // from its own user SID, domain account name and IP address. The translator's context
            // goes only on the outer model. An empty Commands collection still sends a bulk model
            // with an empty list.
            var list = new List<TriggerEventCommandPackageDto>();

            foreach (var commandPackage in command.Commands)
            {
                // Every package must carry a CallContextInfo, since its members are read directly.
                list.Add(new TriggerEventCommandPackageDto(commandPackage.CommandBase, new CommunicationCallContextDto(commandPackage.CallContextInfo.UserSid, commandPackage.CallContextInfo.UserDomainAccountName, commandPackage.CallContextInfo.LocationIPAddress)));
            }

            BulkEventModel model = new BulkEventModel
            {
                Token = command.Token,
                EventCommands = list,
                CallContext = _callContextInfo
            };
            // Sent even when the recorder is flagged incompatible; this overload has no
            // compatibility gate.
            await _communicator.SendAsync("api/commands/events/triggercustomeventbulk", model);
        }
        ///<inheritdoc/>
        public override async Task Visit(TriggerEventAsGlobalCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            var model = new GlobalEventModel
            {
                Token = command.Token,
                SourceId = command.SourceId,
                EventCommand = TriggerEventDto.Create(command.TriggerEvent),
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/events/triggerglobalevent", model);
        }
        ///<inheritdoc/>
        public override async Task Visit(ExecuteRuleActionsCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // The result array has the same length and order as the request array, and each
            // element is converted with RuleActionExecutionRequestDto.Create. A zero-length input
            // produces an empty array that is still sent.
            var ruleActionExecutionRequests = new RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];
            for (int ii = 0; ii < command.RuleActionExecutionRequests.Length; ii++)
            {
                ruleActionExecutionRequests[ii] = RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[ii]);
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
        ///<inheritdoc/>
        public override async Task Visit(ServerFileSystemOperationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            // Both enums are mapped to their DTO forms first, because the model carries the DTO
            // types rather than the command's own types.
            var serverType = DtoConvert.ToServerFileSystemServerTypeDto(command.ServerType);
            var operation = DtoConvert.ToServerFileSystemOperationDto(command.Operation);
            var model = new PerformFileSystemOperationModel
            {
                ServerId = command.ServerId,
                Token = command.Token,
                Operation = operation,
                ServerType = serverType,
                Path = command.Path,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/recorder/performfilesystemoperation", model);
        }
        ///<inheritdoc/>
        public override async Task Visit(ActivateArchivingCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            // Only the target archive storage id and the token are sent; there is no compatibility
            // gate.
            var model = new ActivateArchiveModel
            {
                Token = command.Token,
                ArchiveStorageId = command.ArchiveStorageId,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/database/activatearchiving", model);
        }
        ///<inheritdoc/>
        public override async Task Visit(RecorderAttachCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            // Refuses before any model is built: the unsupported callback runs, nothing is sent,
            // and Translate returns false. The same pattern repeats in every Visit below that
            // checks _incompatible.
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
        ///<inheritdoc/>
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

            // The operation enum is mapped to its DTO. All the XML fragments and credential flags
            // are passed through untouched as the command holds them.
            var hardwareScanOperation = DtoConvert.ToHardwareScanOperationDto(command.Operation);
            var model = new HardwareScanModel
            {
                AddressDriverPairsXml = command.AddressDriverPairsXml,
                AddressIntervalsXml = command.AddressIntervalsXml,
                CredentialsXml = command.CredentialsXml,
                Token = command.Token,
                HardwareScanOperationDto = hardwareScanOperation,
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
        /// <summary>
        /// Builds exactly the same model as the UpdateSystemConfigurationCommand overload; only the
        /// route differs, which is how the recorder tells a hardware replacement apart from an
        /// ordinary configuration update.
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

            // The model is constructed from the configuration DataSet, and the LastUpdate and
            // NextUpdate times come from the same DTO so they stay paired with that data.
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
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Same model shape as the replace-hardware case, sent to the plain update route.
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
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Security configuration follows the system configuration pattern, using
            // SecurityConfigurationModel built from its own DataSet and update times.
            var model = new SecurityConfigurationModel(command.SecurityConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SecurityConfigurationDto.LastUpdate,
                NextUpdate = command.SecurityConfigurationDto.NextUpdate,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/configuration/securityupdate", model);
        }
        /*
            Frombody Object needed => SecurityUserTokensModel 
             {
                 SecurityTokensDto => From UpdateUserSecurityTokensCommand.SecurityTokensDto
             }
        */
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

            // The tokens DTO is forwarded as the same object the command holds, with no conversion
            // step.
            var model = new SecurityUserTokensModel
            {
                Token = command.Token,
                SecurityTokensDto = command.SecurityTokensDto,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync("api/commands/configuration/securityupdatetokens", model);
        }
        ///<inheritdoc/>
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

            // The command's Uri is sent as Address. The user name, password and driver fields are
            // copied as they are, so the recorder can query setup information for that device.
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
        ///<inheritdoc/>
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
            // Only the device id identifies the camera whose absolute PTZ position is requested.
            var model = new GetAbsolutePtzPositionModel
            {
                Token = command.Token,
                DeviceId = command.DeviceId,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/ptz/getabsoluteptzposition", model);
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
            // UserToken is separate from the command Token and identifies the session owner for
            // reservation; release and stop below send the same three identifiers.
            var model = new PtzReserveSessionModel
            {
                Token = command.Token,
                DeviceId = command.DeviceId,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/ptz/reservesession", model);
        }
        ///<inheritdoc/>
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
            // Release uses the same device and user token pairing as reservation, so the recorder
            // can match it to the reserved session.
            var model = new PtzReleaseSessionModel
            {
                Token = command.Token,
                DeviceId = command.DeviceId,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/ptz/releasesession", model);
        }

        ///<inheritdoc/>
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
            // Stopping a session carries the same identifiers as reservation and release.
            var model = new PtzStopSessionModel
            {
                Token = command.Token,
                DeviceId = command.DeviceId,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/ptz/stopsession", model);
        }
        ///<inheritdoc/>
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
            // Both the device and the recorder id are sent so the presets are synchronized for the
            // right device on the right recorder.
            var model = new SynchronizeDevicePresetsModel
            {
                Token = command.Token,
                DeviceId = command.DeviceId,
                RecorderId = command.RecorderId,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/ptz/synchronizedevicepresets", model);
        }
        ///<inheritdoc/>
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

            // The operation type is mapped to its DTO form. DeviceIds and TrackIds are
            // materialized with ToArray, so each sequence is enumerated once here. A null sequence
            // makes ToArray throw ArgumentNullException before anything is sent.
            var databaseOperationType = DtoConvert.ToDatabaseOperationDto(command.DatabaseOperationType);
            var deviceIds = command.DeviceIds.ToArray();
            Guid[] trackIds = command.TrackIds.ToArray();
            // The model carries both a single DeviceId and the DeviceIds array, and both are
            // filled from the command.
            var model = new DatabaseOperationModel
            {
                ArchiveDefinition = command.ArchiveDefinition,
                ArchiveId = command.ArchiveId,
                DatabaseOperation = databaseOperationType,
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
        /*
            Frombody Object needed => PrepareMoveHardwareModel
                {
                    HardwareId     => From PrepareMoveHardwareCommand.HardwareId
                    TimeoutSeconds => From PrepareMoveHardwareCommand.TimeoutSeconds
                    Token          => From PrepareMoveHardwareCommand.CommandBase.Token
                }

         */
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
            // The timeout in seconds is forwarded as given and is not checked or converted here.
            var model = new PrepareMoveHardwareModel
            {
                HardwareId = command.HardwareId,
                TimeoutSeconds = command.TimeoutSeconds,
                Token = command.Token,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync("api/commands/hardware/preparemove", model);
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
            // TargetUserName selects the account on the hardware whose password is replaced with
            // NewPassword.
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
            // Only the hardware id is needed to read the current network settings.
            var model = new GetHardwareNetworkSettingsModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId
            };

            await _communicator.SendAsync("api/commands/hardware/gethardwarenetworksettings", model);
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
            // Address, port, gateway and subnet mask are sent together, so the recorder receives a
            // complete set of network settings in one request.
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
            // Listing users needs only the hardware id, mirroring the network settings read above.
            var model = new GetHardwareUsersModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId
            };

            await _communicator.SendAsync("api/commands/hardware/gethardwareusers", model);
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
            // The user to delete is identified by name on the given hardware.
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
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }
            // The device address and timeout are forwarded unchanged, and RecorderId tells the
            // receiver which recorder's network view to use.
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
            // The hardware user is converted through HardwareUserModel.FromHardwareUser before
            // being placed in the model.
            var model = new AddHardwareUserModel
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
                HardwareUser = HardwareUserModel.FromHardwareUser(command.HardwareUser)
            };

            await _communicator.SendAsync("api/commands/hardware/addhardwareuser", model);
        }
        public override async Task Visit(QueryDeviceEvidenceLockSizesCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // The model is built by its own factory from the command. CallContext and Token are
            // then assigned afterwards, so these two values always come from this translator and
            // the command, whatever the factory set. There is no compatibility gate.
            var model = QueryDeviceEvidenceLockSizesModel.FromCommand(command);
            model.CallContext = _callContextInfo;
            model.Token = command.Token;
            await _communicator.SendAsync("api/commands/database/querydeviceevidencelocksizes", model);
        }
        public override async Task Visit(EvidenceLockOnOldRecorderCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // Same factory-then-override pattern as the evidence lock size query, and it is also
            // sent regardless of the incompatibility flag.
            var model = EvidenceLockOnOldRecorderModel.FromCommand(command);
            model.CallContext = _callContextInfo;
            model.Token = command.Token;
            await _communicator.SendAsync("api/commands/database/evidencelockonoldrecorder", model);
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
            // Combines the recorder, the hardware URI, the driver number and a converted hardware
            // user. SecurePort is forwarded so the recorder knows which port to use for the
            // initial user setup.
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
    }
}
