/*
 * Converts server-side recorder commands into request models and posts each one to a fixed route
 * of the recorder's web API through an ICommunicator. Translate is the entry point: it creates one
 * translator per call, lets the command dispatch itself to the matching Visit overload through
 * AcceptAsync, and reports success unless the not-supported callback it supplies is invoked. Each
 * Visit overload rejects a null command, copies the command's fields plus the stored call context
 * into a model, and, unless it stops early, awaits one send. Most overloads send nothing when the
 * client was flagged incompatible, but the event, rule action, file system, archiving and evidence
 * lock overloads send regardless of that flag. The using aliases make four model names resolve to
 * the Recorder models even though the Server models namespace is imported as well.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Formatting;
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
    /// Visitor class translating commands meant for VideoOS.RemoteClient.Recorder.WebApi (2.4.2) to web API format.
    /// </summary>
    internal sealed class CommandTranslator242WebApi : CommonCommandVisitorBaseAsync
    {
        /// <summary>
        /// Target of every request this class makes; all Visit overloads send through it and
        /// through nothing else.
        /// </summary>
        private ICommunicator _communicator;
        /// <summary>
        /// Attached unchanged as CallContext to every model built here, including the JSON part of
        /// the file upload.
        /// </summary>
        private CommunicationCallContextDto _callContextInfo;
        /// <summary>
        /// When true, each overload that checks it reports the command as unsupported and returns
        /// without building or sending a model; the overloads without that check ignore it.
        /// </summary>
        private bool _incompatible;

        /// <summary>
        /// Keeps the three values for the Visit overloads; the callback is handed to the base
        /// constructor, and the overloads here reach the not-supported path only through the
        /// inherited OnCommandNotSupported.
        /// </summary>
        public CommandTranslator242WebApi(ICommunicator communicator, CommunicationCallContextDto callContextInfo, bool incompatible, Func<IVisitableCommandAsync, System.Threading.Tasks.Task> onCommandNotSupported) : base(onCommandNotSupported)
        {
            _callContextInfo = callContextInfo;
            _incompatible = incompatible;
            _communicator = communicator;
        }

        /// <summary>
        /// Selectively translates supported commands directed to VideoOS.RemoteClient.Recorder.WebApi (2.4.2)
        /// </summary>
        /// <param name="communicator">Server side communicator for specified client</param>
        /// <param name="command">Command that will be conditionally translated to newer version</param>
        /// <param name="callContextInfo">Call context info for preservation</param>
        /// <param name="incompatible">True if client version is not compatible.</param>
        /// <returns>True if translation was successful, otherwise false</returns>
        public static async System.Threading.Tasks.Task<bool> Translate(ICommunicator communicator, CommandBase command, CommunicationCallContextDto callContextInfo, bool incompatible)
        {
            // Captured by the callback below. AcceptAsync is awaited before the flag is read, so a
            // callback fired during the visit is reflected in the returned value.
            var translationFailed = false;
            // A command without the async visitor interface cannot be dispatched, so it counts as
            // failed and nothing is sent.
            if (command is IVisitableCommandAsync visitableCommandAsync)
            {
                // AcceptAsync picks the Visit overload for the command's concrete type; a fresh
                // translator per call keeps this call's communicator, context and compatibility
                // flag separate from any other call.
                await visitableCommandAsync.AcceptAsync(new CommandTranslator242WebApi(communicator, callContextInfo, incompatible, c =>
                {
                    // Any invocation of this callback turns the result into false; it does nothing
                    // else and returns a completed task so the visit can continue.
                    translationFailed = true;
                    return System.Threading.Tasks.Task.CompletedTask;
                }));
            }
            else
            {
                translationFailed = true;
            }
            // True means only that the command was visited without the callback firing, not that
            // the recorder accepted the request; an exception from a send is not caught here and
            // propagates to the caller instead of yielding false.
            return !translationFailed;
        }

        /// <summary>
        /// Sends a whole batch of custom event triggers in one request; the batch carries the
        /// command's token and this translator's call context, while each entry keeps its own
        /// caller context. Not gated by the compatibility flag.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(TriggerCustomEventBulkCommand command)
        {
            if (command == null)
            {
                // Checked before any mapping so a null command fails with the parameter name and
                // no request is sent.
                throw new ArgumentNullException("command");
            }

            //EventCommand map
            var bulkCommands = command.Commands.Select(n =>
                new TriggerEventCommandPackageDto(
                    n.CommandBase,
                    new CommunicationCallContextDto(
                        n.CallContextInfo.UserSid,
                        n.CallContextInfo.UserDomainAccountName,
                        n.CallContextInfo.LocationIPAddress))).ToList();

            // Each entry's context was rebuilt from only the user SID, domain account name and IP
            // address, so no other field of the entry context is copied. ToList enumerates the
            // entries once; an empty list sends an empty batch, and a null Commands makes Select
            // throw ArgumentNullException.
            BulkEventModel bem = new BulkEventModel()
            {
                Token = command.Token,
                EventCommands = bulkCommands,
                CallContext = _callContextInfo
            };

            // The route string selects the recorder endpoint; the generic argument fixes the model
            // type handed to the communicator.
            await _communicator.SendAsync<BulkEventModel>("api/commands/events/triggercustomeventbulk", bem);
        }

        /// <summary>
        /// Sends one event to be raised as a global event for its source; not gated by the
        /// compatibility flag.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(TriggerEventAsGlobalCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // TriggerEventDto.Create turns the command's event into its transport form, while the
            // token and source id pass through unchanged.
            GlobalEventModel gem = new GlobalEventModel()
            {
                Token = command.Token,
                SourceId = command.SourceId,
                EventCommand = TriggerEventDto.Create(command.TriggerEvent),
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync<GlobalEventModel>("api/commands/events/triggerglobalevent", gem);
        }

        /// <summary>
        /// Forwards a set of rule action requests together with the sender's UTC time; not gated by
        /// the compatibility flag.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(ExecuteRuleActionsCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // An array of the same length is filled index by index, so order is kept: three
            // requests in give DTOs at positions 0, 1 and 2 in the same order. Zero requests send
            // an empty array; a null array throws NullReferenceException when Length is read.
            var ruleActionExecutionRquests = new RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];
            for (int i = 0; i < command.RuleActionExecutionRequests.Length; i++)
            {
                ruleActionExecutionRquests[i] = RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[i]);
            }

            // SenderUtcTime is copied as given; no conversion or check happens here.
            var executeRuleActionsModel = new ExecuteRuleActionsModel()
            {
                Token = command.Token,
                SourceId = command.SourceId,
                RuleActionExecutionRequest = ruleActionExecutionRquests,
                SenderUtcTime = command.SenderUtcTime,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync<ExecuteRuleActionsModel>("api/commands/recorder/executeruleactions", executeRuleActionsModel);
        }

        /// <summary>
        /// Requests a file system operation on a server; not gated by the compatibility flag.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(ServerFileSystemOperationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Server type and operation are converted by DtoConvert into their DTO forms before
            // the model is built; server id and path are copied as given.
            ServerFileSystemServerTypeDto serverTypeDto = DtoConvert.ToServerFileSystemServerTypeDto(command.ServerType);
            ServerFileSystemOperationDto operationDto = DtoConvert.ToServerFileSystemOperationDto(command.Operation);

            PerformFileSystemOperationModel pfo = new PerformFileSystemOperationModel()
            {
                ServerId = command.ServerId,
                Operation = operationDto,
                ServerType = serverTypeDto,
                Path = command.Path,
                CallContext = _callContextInfo,
                Token = command.Token
            };

            await _communicator.SendAsync<PerformFileSystemOperationModel>("api/commands/recorder/performfilesystemoperation", pfo);
        }

        /// <summary>
        /// Carries only the archive storage id, token and context; not gated by the compatibility
        /// flag.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(ActivateArchivingCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            ActivateArchiveModel aam = new ActivateArchiveModel()
            {
                ArchiveStorageId = command.ArchiveStorageId,
                Token = command.Token,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync<ActivateArchiveModel>("api/commands/database/activatearchiving", aam);
        }

        /// <summary>
        /// First of the overloads gated by the compatibility flag; the same check-then-return
        /// pattern repeats in every overload below that tests the flag.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(RecorderAttachCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Must run before the model is built; placing the send above it would deliver the
            // request to a client flagged incompatible.
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Attach carries nothing but the token and the call context.
            RecorderAttachModel ram = new RecorderAttachModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token
            };

            await _communicator.SendAsync<RecorderAttachModel>("api/commands/recorder/attach", ram);
        }

        /// <summary>
        /// Starts a hardware scan on a recorder; gated by the compatibility flag.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(HardwareScanCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The XML strings are forwarded as given and not parsed here; only the operation value
            // is converted, through DtoConvert.
            HardwareScanModel hardwareScan = new HardwareScanModel()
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

            await _communicator.SendAsync<HardwareScanModel>("api/commands/hardware/scan", hardwareScan);
        }

        /// <summary>
        /// Replaces hardware by sending a full system configuration; gated by the compatibility
        /// flag.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(ReplaceHardwareUpdateSystemConfigurationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The DataSet goes to the model constructor while the last and next update times are
            // copied; the same mapping is used by the configuration update overload below.
            SystemConfigurationModel scm = new SystemConfigurationModel(command.SystemConfigurationDto.DataSet)
            {
                LastUpdate = command.SystemConfigurationDto.LastUpdate,
                NextUpdate = command.SystemConfigurationDto.NextUpdate,
                Token = command.Token,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync<SystemConfigurationModel>("api/commands/configuration/replacehardware", scm);
        }

        /// <summary>
        /// Built exactly like the replace hardware request; the route is the only difference
        /// between the two.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(UpdateSystemConfigurationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            SystemConfigurationModel scm = new SystemConfigurationModel(command.SystemConfigurationDto.DataSet)
            {
                LastUpdate = command.SystemConfigurationDto.LastUpdate,
                NextUpdate = command.SystemConfigurationDto.NextUpdate,
                Token = command.Token,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync<SystemConfigurationModel>("api/commands/configuration/update", scm);
        }

        /// <summary>
        /// Sends the security configuration; gated by the compatibility flag.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(UpdateSecurityConfigurationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Same shape as the system configuration mapping: DataSet to the constructor, update
            // times copied.
            SecurityConfigurationModel scm = new SecurityConfigurationModel(command.SecurityConfigurationDto.DataSet)
            {
                LastUpdate = command.SecurityConfigurationDto.LastUpdate,
                NextUpdate = command.SecurityConfigurationDto.NextUpdate,
                Token = command.Token,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync<SecurityConfigurationModel>("api/commands/configuration/securityupdate", scm);
        }

        /// <summary>
        /// Sends the security token DTO of the command without converting it; gated by the
        /// compatibility flag.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(UpdateUserSecurityTokensCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            SecurityUserTokensModel sutm = new SecurityUserTokensModel()
            {
                Token = command.Token,
                SecurityTokensDto = command.SecurityTokensDto,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync<SecurityUserTokensModel>("api/commands/configuration/securityupdatetokens", sutm);
        }

        /// <summary>
        /// Requests setup information for a hardware address; gated by the compatibility flag.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(HardwareSetupInformationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The command's Uri becomes Address; credentials, driver number and port settings are
            // copied as given.
            HardwareSetupInformationModel hsi = new HardwareSetupInformationModel()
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
            await _communicator.SendAsync<HardwareSetupInformationModel>("api/commands/hardware/getsetupinformation", hsi);
        }

        /// <summary>
        /// Asks for a device's absolute PTZ position, identified only by device id; gated by the
        /// compatibility flag.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(GetAbsolutePtzPositionCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            GetAbsolutePtzPositionModel gapp = new GetAbsolutePtzPositionModel()
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync<GetAbsolutePtzPositionModel>("api/commands/ptz/getabsoluteptzposition", gapp);
        }

        /// <summary>
        /// Reserve, release and stop below send the same three fields, device id, token and
        /// UserToken, each to its own PTZ route; all three are gated by the compatibility flag.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(PtzReserveSessionCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            PtzReserveSessionModel prs = new PtzReserveSessionModel()
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync<PtzReserveSessionModel>("api/commands/ptz/reservesession", prs);
        }

        /// <summary>
        /// Same fields as reserve, sent to the release route.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(PtzReleaseSessionCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            PtzReleaseSessionModel prs = new PtzReleaseSessionModel()
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync<PtzReleaseSessionModel>("api/commands/ptz/releasesession", prs);
        }

        /// <summary>
        /// Same fields as reserve, sent to the stop route.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(PtzStopSessionCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            PtzStopSessionModel pss = new PtzStopSessionModel()
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync<PtzStopSessionModel>("api/commands/ptz/stopsession", pss);
        }

        /// <summary>
        /// Synchronizes presets of one device on one recorder; gated by the compatibility flag.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(SynchronizeDevicePresetsCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            SynchronizeDevicePresetsModel sdp = new SynchronizeDevicePresetsModel()
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                RecorderId = command.RecorderId,
                CallContext = _callContextInfo
            };
            await _communicator.SendAsync<SynchronizeDevicePresetsModel>("api/commands/ptz/synchronizedevicepresets", sdp);
        }

        /// <summary>
        /// Sends a database operation on a recorder; gated by the compatibility flag.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(DatabaseOperationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The operation type is converted by DtoConvert, and both id sequences are
            // materialized with ToArray so the model holds arrays. Empty sequences give empty
            // arrays, a null sequence makes ToArray throw ArgumentNullException, and the single
            // DeviceId is sent alongside the list.
            DatabaseOperationDto databaseOperationType = DtoConvert.ToDatabaseOperationDto(command.DatabaseOperationType);
            var devices = command.DeviceIds.ToArray();
            var tracks = command.TrackIds.ToArray();

            DatabaseOperationModel dom = new DatabaseOperationModel()
            {
                ArchiveDefinition = command.ArchiveDefinition,
                ArchiveId = command.ArchiveId,
                DatabaseOperation = databaseOperationType,
                DeviceId = command.DeviceId,
                DeviceIds = devices,
                NewPath = command.NewPath,
                Path = command.Path,
                RecorderId = command.RecorderId,
                StorageId = command.StorageId,
                Token = command.Token,
                TrackIds = tracks,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync<DatabaseOperationModel>("api/commands/database/databaseoperation", dom);
        }

        /// <summary>
        /// Prepares hardware for a move; TimeoutSeconds is copied without any range check here.
        /// Gated by the compatibility flag.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(PrepareMoveHardwareCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            PrepareMoveHardwareModel pmh = new PrepareMoveHardwareModel()
            {
                Token = command.Token,
                HardwareId = command.HardwareId,
                TimeoutSeconds = command.TimeoutSeconds,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync<PrepareMoveHardwareModel>("api/commands/hardware/preparemove", pmh);
        }

        /// <summary>
        /// Changes a hardware password; new password and target user name are copied as given.
        /// Gated by the compatibility flag.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(ChangeHardwarePasswordCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            ChangeHardwarePasswordModel chp = new ChangeHardwarePasswordModel()
            {
                Token = command.Token,
                HardwareId = command.HardwareId,
                NewPassword = command.NewPassword,
                TargetUserName = command.TargetUserName,
                CallContext = _callContextInfo
            };

            await _communicator.SendAsync<ChangeHardwarePasswordModel>("api/commands/hardware/changehardwarepassword", chp);
        }

        /// <summary>
        /// Asks for the network settings of one hardware id; gated by the compatibility flag.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(GetHardwareNetworkSettingsCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            GetHardwareNetworkSettingsModel ghns = new GetHardwareNetworkSettingsModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId
            };

            await _communicator.SendAsync<GetHardwareNetworkSettingsModel>("api/commands/hardware/gethardwarenetworksettings", ghns);
        }

        /// <summary>
        /// Sends new network settings; address, port, gateway and subnet mask are copied without
        /// validation here. Gated by the compatibility flag.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(SetHardwareNetworkSettingsCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            SetHardwareNetworkSettingsModel shns = new SetHardwareNetworkSettingsModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
                HardwareAddress = command.HardwareAddress,
                HardwarePort = command.HardwarePort,
                DefaultGateway = command.DefaultGateway,
                SubnetMask = command.SubnetMask,
            };

            await _communicator.SendAsync<SetHardwareNetworkSettingsModel>("api/commands/hardware/sethardwarenetworksettings", shns);
        }

        /// <summary>
        /// Asks for the users of one hardware id; gated by the compatibility flag.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(GetHardwareUsersCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            GetHardwareUsersModel ghu = new GetHardwareUsersModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId
            };

            await _communicator.SendAsync<GetHardwareUsersModel>("api/commands/hardware/gethardwareusers", ghu);
        }

        /// <summary>
        /// Deletes one named user from a hardware id; gated by the compatibility flag.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(DeleteHardwareUserCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            DeleteHardwareUserModel dhu = new DeleteHardwareUserModel()
            {
                Token = command.Token,
                CallContext = _callContextInfo,
                HardwareId = command.HardwareId,
                UserName = command.UserName
            };

            await _communicator.SendAsync<DeleteHardwareUserModel>("api/commands/hardware/deletehardwareuser", dhu);
        }

        /// <summary>
        /// Pings a device address from a recorder; Timeout is copied unchanged. Gated by the
        /// compatibility flag.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(PingDeviceCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            PingDeviceModel pdm = new PingDeviceModel()
            {
                Token = command.Token,
                CallContext = _callContextInfo,
                DeviceAddress = command.DeviceAddress,
                RecorderId = command.RecorderId,
                Timeout = command.Timeout
            };

            await _communicator.SendAsync<PingDeviceModel>("api/commands/hardware/pingdevice", pdm);
        }

        /// <summary>
        /// Adds a hardware user; gated by the compatibility flag.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(AddHardwareUserCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // HardwareUserModel.FromHardwareUser converts the command's user into its model form;
            // the same conversion is used by the initial user setup below.
            AddHardwareUserModel ahum = new AddHardwareUserModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
                HardwareUser = HardwareUserModel.FromHardwareUser(command.HardwareUser)
            };

            await _communicator.SendAsync<AddHardwareUserModel>("api/commands/hardware/addhardwareuser", ahum);
        }

        /// <summary>
        /// Not gated by the compatibility flag.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(QueryDeviceEvidenceLockSizesCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // FromCommand builds the model; CallContext and Token are assigned afterwards, so the
            // sent values are this translator's context and the command's token whatever
            // FromCommand set for them.
            QueryDeviceEvidenceLockSizesModel qdels = QueryDeviceEvidenceLockSizesModel.FromCommand(command);
            qdels.CallContext = _callContextInfo;
            qdels.Token = command.Token;

            await _communicator.SendAsync<QueryDeviceEvidenceLockSizesModel>("api/commands/database/querydeviceevidencelocksizes", qdels);
        }

        /// <summary>
        /// Not gated by the compatibility flag; same build-then-override order as the evidence lock
        /// size query.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(EvidenceLockOnOldRecorderCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            EvidenceLockOnOldRecorderModel elor = EvidenceLockOnOldRecorderModel.FromCommand(command);
            elor.CallContext = _callContextInfo;
            elor.Token = command.Token;

            await _communicator.SendAsync<EvidenceLockOnOldRecorderModel>("api/commands/database/evidencelockonoldrecorder", elor);
        }

        /// <summary>
        /// The second variant of the command has its own model and its own route, with the same
        /// build-then-override order for context and token.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(EvidenceLockOnOldRecorderCommand2 command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            EvidenceLockOnOldRecorder2Model elor = EvidenceLockOnOldRecorder2Model.FromCommand(command);
            elor.CallContext = _callContextInfo;
            elor.Token = command.Token;

            await _communicator.SendAsync<EvidenceLockOnOldRecorder2Model>("api/commands/database/evidencelockonoldrecorder2", elor);
        }

        /// <summary>
        /// Sets up the first hardware user; gated by the compatibility flag.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(SetupInitialHardwareUserCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The user goes through the same FromHardwareUser conversion as when adding a user;
            // URI, driver number and secure port are copied as given.
            HardwareInitialSetupModel his = new HardwareInitialSetupModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                RecorderId = command.RecorderId,
                HardwareUri = command.HardwareUri,
                DriverNumber = command.DriverNumber,
                HardwareUser = HardwareUserModel.FromHardwareUser(command.HardwareUser),
                SecurePort = command.SecurePort
            };

            await _communicator.SendAsync<HardwareInitialSetupModel>("api/commands/hardware/setupinitialhardwareuser", his);
        }

        /// <summary>
        /// Starts a firmware upgrade for a hardware id with a file id; gated by the compatibility
        /// flag.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(FirmwareUpgradeCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            FirmwareUpgradeModel fum = new FirmwareUpgradeModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
                FileId = command.FileId
            };

            await _communicator.SendAsync<FirmwareUpgradeModel>("api/commands/hardware/firmwareupgrade", fum);
        }

        /// <summary>
        /// Uploads a file as a multipart request instead of a single model; gated by the
        /// compatibility flag.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(FileUploadCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // This model carries only the token and context; the file itself travels as a separate
            // part.
            FileUploadModel fuModel = new FileUploadModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token
            };

            string fileStorageFolderPath = ServerConfig.FileStorageFolderPath;

            // The stream is disposed when the using block ends, which is after the awaited send
            // finishes, so it stays open for the whole upload.
            using (var fileStream = command.Storage.CreateStream())
            {
                var content = new MultipartFormDataContent();
                // The model is written as a JSON part with JsonMediaTypeFormatter.
                var stringContent = new ObjectContent<FileUploadModel>(fuModel, new JsonMediaTypeFormatter());

                HttpContent fileContent;
                // The progress-reporting stream wrapper is used only when a progress callback is
                // present; otherwise plain StreamContent wraps the stream.
                if (command.UploadProgress != null)
                {
                    fileContent = new StreamContentWithProgress(fileStream, command.UploadProgress);
                }
                else
                {
                    fileContent = new StreamContent(fileStream);
                }

                // The JSON part is added first without a form name; the file part follows under
                // the form name payload with the file name firmware.
                content.Add(stringContent);
                content.Add(fileContent, "payload", "firmware");

                // SendRawAsync is used because the body is already HttpContent rather than a model
                // to hand over.
                await _communicator.SendRawAsync("api/commands/hardware/fileupload", content);
            }
        }

        /// <summary>
        /// Asks whether a file id is present on the recorder; gated by the compatibility flag.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(CheckFilePresentOnRecorderCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            CheckFilePresentOnRecorderModel cfpor = new CheckFilePresentOnRecorderModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                FileId = command.FileId
            };

            await _communicator.SendAsync<CheckFilePresentOnRecorderModel>("api/commands/hardware/checkfileonrecorder", cfpor);
        }

        /// <summary>
        /// Checks an external recorder registration for a hardware id and address; gated by the
        /// compatibility flag.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(CheckExternalRecorderRegistrationCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            CheckExternalRecorderRegistrationModel cerrm = new CheckExternalRecorderRegistrationModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token,
                HardwareId = command.HardwareId,
                Address = command.Address
            };

            await _communicator.SendAsync<CheckExternalRecorderRegistrationModel>("api/commands/hardware/checkexternalrecorderregistration", cerrm);
        }
    }
}
