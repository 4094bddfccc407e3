/*
 * Converts server-side commands into Web API request models and sends each one to a recorder
 * through an ICommunicator, using the visitor pattern from CommonCommandVisitorBaseAsync. Callers
 * use the static Translate method, which builds a translator for a single command and lets the
 * command dispatch itself to the matching Visit overload. Each overload checks for null, builds a
 * request model, attaches the call context and the command token, and awaits a send to a fixed
 * relative endpoint. When the translator is built with the incompatible flag, most overloads do
 * not send and instead report the command as unsupported. Translate turns that report into a false
 * result.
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
using PerformFileSystemOperationModel = VideoOS.Common.Integration.WebApi.Models.Recorder.PerformFileSystemOperationModel;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Visitor that maps each supported command type to one request model and one endpoint path. An
    /// instance keeps no state that changes between calls, so one instance can visit one command
    /// per Translate call.
    /// </summary>
    internal sealed class CommandTranslator231WebApi : CommonCommandVisitorBaseAsync
    {
        /// <summary>
        /// Transport that every Visit overload sends through; each command is posted to a relative
        /// "api/commands/..." path on it.
        /// </summary>
        private ICommunicator _communicator;
        /// <summary>
        /// Caller identity attached as CallContext to every outgoing model. In the bulk event
        /// overload it is the outer context only; each inner event carries its own context.
        /// </summary>
        private CommunicationCallContextDto _callContextInfo;

        /// <summary>
        /// When true, most overloads skip sending and call OnCommandNotSupported instead. The bulk
        /// event, global event, rule action, file system, archiving and evidence lock overloads
        /// ignore this flag and always send.
        /// </summary>
        private bool _incompatible;

        /// <summary>
        /// The callback goes to the base class, which exposes it through OnCommandNotSupported; the
        /// other three arguments are kept as they are for the Visit overloads.
        /// </summary>
        public CommandTranslator231WebApi(ICommunicator communicator, CommunicationCallContextDto callContextInfo, bool incompatible, Func<IVisitableCommandAsync, Task> onCommandNotSupported) : base(onCommandNotSupported)
        {
            _callContextInfo = callContextInfo;
            _incompatible = incompatible;
            _communicator = communicator;
        }

        /// <summary>
        /// Returns true when the command was handed to a visitor and the not-supported callback
        /// never ran during that visit. It returns false when the command cannot be visited or is
        /// reported unsupported. Exceptions from the send are not caught here and propagate to the
        /// caller instead of producing false.
        /// </summary>
        public static async Task<bool> Translate(ICommunicator communicator, CommandBase command, CommunicationCallContextDto callContextInfo, bool incompatible)
        {
            // Captured by the lambda below and read only after AcceptAsync has completed, so it
            // reflects every callback raised during the visit.
            var translationFailed = false;
            if (command is IVisitableCommandAsync visitableCommand)
            {
                // AcceptAsync picks the Visit overload for the command's runtime type; awaiting it
                // means the send (or the unsupported report) has finished before the flag is read.
                await visitableCommand.AcceptAsync(new CommandTranslator231WebApi(communicator, callContextInfo, incompatible, c =>
                {
                    // Any not-supported report marks the whole translation as failed. Nothing is
                    // sent for that command by this overload.
                    translationFailed = true;
                    return Task.CompletedTask;
                }));
            }
            else
            {
                // Commands that do not implement the async visitor interface cannot be translated,
                // so they are reported as failed without touching the communicator.
                translationFailed = true;
            }

            // Example: an incompatible translator visiting a RecorderAttachCommand triggers the
            // callback, the flag becomes true, and the method returns false.
            return !translationFailed;
        }

        /// <summary>
        /// Packs several custom event triggers into one request. Each inner event keeps its own
        /// caller identity, while the envelope carries this translator's context.
        /// </summary>
        public override async Task Visit(TriggerCustomEventBulkCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            var eventCommands = new List<TriggerEventCommandPackageDto>();
            // An empty Commands collection still produces a request whose event list is empty. A
            // null collection, or a null CallContextInfo on an item, throws before anything is
            // sent.
            foreach (var commandInLoop in command.Commands)
            {
                // Builds a new context DTO from the user SID, domain account name and IP address
                // of each inner command. Only those three values travel with each event.
                eventCommands.Add(new TriggerEventCommandPackageDto(commandInLoop.CommandBase, new CommunicationCallContextDto(commandInLoop.CallContextInfo.UserSid, commandInLoop.CallContextInfo.UserDomainAccountName, commandInLoop.CallContextInfo.LocationIPAddress)));
            }

            var model = new BulkEventModel { Token = command.Token, EventCommands = eventCommands, CallContext = _callContextInfo };

            await _communicator.SendAsync("api/commands/events/triggercustomeventbulk", model);
        }

        /// <summary>
        /// Sends a single event to be raised as a global event on the recorder, tagged with the
        /// source that raised it.
        /// </summary>
        public override async Task Visit(TriggerEventAsGlobalCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // TriggerEventDto.Create turns the command's event into its transport form. SourceId
            // and Token are copied unchanged.
            var model = new GlobalEventModel { Token = command.Token, SourceId = command.SourceId, EventCommand = TriggerEventDto.Create(command.TriggerEvent), CallContext = _callContextInfo };

            await _communicator.SendAsync("api/commands/events/triggerglobalevent", model);
        }

        /// <summary>
        /// Forwards rule action requests together with the sender's UTC time, so the receiver can
        /// see when the actions were issued.
        /// </summary>
        public override async Task Visit(ExecuteRuleActionsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // The DTO array has the same length as the request array and keeps its order. For
            // example, three requests become entries 0, 1 and 2 in the same positions.
            var ruleActions = new RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];
            for (int i = 0; i < command.RuleActionExecutionRequests.Length; i++)
            {
                // Each request is converted one at a time; a null RuleActionExecutionRequests
                // array throws when its Length is read above.
                ruleActions[i] = RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[i]);
            }

            var model = new ExecuteRuleActionsModel { Token = command.Token, SourceId = command.SourceId, RuleActionExecutionRequest = ruleActions, SenderUtcTime = command.SenderUtcTime, CallContext = _callContextInfo };

            await _communicator.SendAsync("api/commands/recorder/executeruleactions", model);
        }

        /// <summary>
        /// Asks the recorder to perform a file system operation on a path. Server type and
        /// operation enums are converted to their DTO forms before the request is built.
        /// </summary>
        public override async Task Visit(ServerFileSystemOperationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            var serverType = DtoConvert.ToServerFileSystemServerTypeDto(command.ServerType);
            var operation = DtoConvert.ToServerFileSystemOperationDto(command.Operation);
            var model = new PerformFileSystemOperationModel() { CallContext = _callContextInfo, Token = command.Token, ServerId = command.ServerId, Operation = operation, ServerType = serverType, Path = command.Path};

            await _communicator.SendAsync("api/commands/recorder/performfilesystemoperation", model);
        }

        /// <summary>
        /// Activates archiving for one archive storage, identified by ArchiveStorageId.
        /// </summary>
        public override async Task Visit(ActivateArchivingCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            var model = new ActivateArchiveModel { ArchiveStorageId = command.ArchiveStorageId, Token = command.Token, CallContext = _callContextInfo };

            await _communicator.SendAsync("api/commands/database/activatearchiving", model);
        }

        /// <summary>
        /// From here on, each overload that checks _incompatible returns early through
        /// OnCommandNotSupported. Nothing is built or sent on that path, and Translate reports
        /// false.
        /// </summary>
        public override async Task Visit(RecorderAttachCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Attach needs no data beyond the token and the call context.
            var model = new RecorderAttachModel { CallContext = _callContextInfo, Token = command.Token };

            await _communicator.SendAsync("api/commands/recorder/attach", model);
        }

        /// <summary>
        /// Sends a hardware scan request. Most scan parameters are XML strings that are passed
        /// through without parsing here.
        /// </summary>
        public override async Task Visit(HardwareScanCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Only the scan operation is converted, to its DTO enum. Every XML field, the
            // credential flags, the session and the recorder ID are copied as they are.
            var model = new HardwareScanModel { AddressDriverPairsXml = command.AddressDriverPairsXml, AddressIntervalsXml = command.AddressIntervalsXml, CredentialsXml = command.CredentialsXml, HardwareScanOperationDto = DtoConvert.ToHardwareScanOperationDto(command.Operation), HostedScanParametersXml = command.HostedScanParametersXml, PrioritizedDriversXml = command.PrioritizedDriversXml, RecorderId = command.RecorderId, SelectedDriversXml = command.SelectedDriversXml, SessionId = command.SessionId, Token = command.Token, UseDefaultCredentials = command.UseDefaultCredentials, UseSecurePort = command.UseSecurePort, CallContext = _callContextInfo };

            await _communicator.SendAsync("api/commands/hardware/scan", model);
        }

        /// <summary>
        /// Same model shape as UpdateSystemConfigurationCommand but a different endpoint. Only the
        /// endpoint path tells the recorder that this update comes from a hardware replacement.
        /// </summary>
        public override async Task Visit(ReplaceHardwareUpdateSystemConfigurationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The configuration DataSet goes to the model constructor. The LastUpdate and
            // NextUpdate timestamps are copied from the same DTO, so they describe that DataSet.
            var model = new SystemConfigurationModel(command.SystemConfigurationDto.DataSet) { Token = command.Token, LastUpdate = command.SystemConfigurationDto.LastUpdate, NextUpdate = command.SystemConfigurationDto.NextUpdate, CallContext = _callContextInfo };

            await _communicator.SendAsync("api/commands/configuration/replacehardware", model);
        }

        /// <summary>
        /// Regular system configuration push; it builds the model exactly as the replace-hardware
        /// overload above does.
        /// </summary>
        public override async Task Visit(UpdateSystemConfigurationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new SystemConfigurationModel(command.SystemConfigurationDto.DataSet) { Token = command.Token, LastUpdate = command.SystemConfigurationDto.LastUpdate, NextUpdate = command.SystemConfigurationDto.NextUpdate, CallContext = _callContextInfo };

            await _communicator.SendAsync("api/commands/configuration/update", model);
        }

        /// <summary>
        /// Pushes the security configuration DataSet and its update timestamps, using the same
        /// pattern as the system configuration overloads.
        /// </summary>
        public override async Task Visit(UpdateSecurityConfigurationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new SecurityConfigurationModel(command.SecurityConfigurationDto.DataSet) { Token = command.Token, LastUpdate = command.SecurityConfigurationDto.LastUpdate, NextUpdate = command.SecurityConfigurationDto.NextUpdate, CallContext = _callContextInfo };

            await _communicator.SendAsync("api/commands/configuration/securityupdate", model);
        }

        /// <summary>
        /// Sends the user security tokens DTO as it is, without conversion.
        /// </summary>
        public override async Task Visit(UpdateUserSecurityTokensCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new SecurityUserTokensModel { Token = command.Token, SecurityTokensDto = command.SecurityTokensDto, CallContext = _callContextInfo };

            await _communicator.SendAsync("api/commands/configuration/securityupdatetokens", model);
        }

        /// <summary>
        /// Asks the recorder for setup information about a device. The command's Uri is sent under
        /// the Address property, together with credentials, driver number and HTTPS port.
        /// </summary>
        public override async Task Visit(HardwareSetupInformationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new HardwareSetupInformationModel { Token = command.Token, RecorderId = command.RecorderId, Address = command.Uri, UserName = command.UserName, Password = command.Password, CustomDriverData = command.CustomDriverData, DriverNumber = command.DriverNumber, AcceptMacAddress = command.AcceptMacAddress, AacSupported = command.AacSupported, HttpsPort = command.HttpsPort, CallContext = _callContextInfo };

            await _communicator.SendAsync("api/commands/hardware/getsetupinformation", model);
        }

        /// <summary>
        /// Requests the current absolute PTZ position of a single device.
        /// </summary>
        public override async Task Visit(GetAbsolutePtzPositionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new GetAbsolutePtzPositionModel { DeviceId = command.DeviceId, Token = command.Token, CallContext = _callContextInfo };

            await _communicator.SendAsync("api/commands/ptz/getabsoluteptzposition", model);
        }

        /// <summary>
        /// Reserve, release and stop each send the device ID plus the user token, so the recorder
        /// can match them to the same PTZ session owner.
        /// </summary>
        public override async Task Visit(PtzReserveSessionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new PtzReserveSessionModel { DeviceId = command.DeviceId, Token = command.Token, UserToken = command.UserToken, CallContext = _callContextInfo };

            await _communicator.SendAsync("api/commands/ptz/reservesession", model);
        }

        /// <summary>
        /// Releases a PTZ session previously reserved for the same device and user token.
        /// </summary>
        public override async Task Visit(PtzReleaseSessionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new PtzReleaseSessionModel { DeviceId = command.DeviceId, Token = command.Token, UserToken = command.UserToken, CallContext = _callContextInfo };

            await _communicator.SendAsync("api/commands/ptz/releasesession", model);
        }

        /// <summary>
        /// Stops a PTZ session for the given device and user token.
        /// </summary>
        public override async Task Visit(PtzStopSessionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new PtzStopSessionModel { DeviceId = command.DeviceId, Token = command.Token, UserToken = command.UserToken, CallContext = _callContextInfo };

            await _communicator.SendAsync("api/commands/ptz/stopsession", model);
        }

        /// <summary>
        /// Asks a recorder to synchronize the PTZ presets of one device.
        /// </summary>
        public override async Task Visit(SynchronizeDevicePresetsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new SynchronizeDevicePresetsModel { DeviceId = command.DeviceId, Token = command.Token, RecorderId = command.RecorderId, CallContext = _callContextInfo };

            await _communicator.SendAsync("api/commands/ptz/synchronizedevicepresets", model);
        }

        /// <summary>
        /// Generic database operation; one model carries fields for several operation types, and
        /// unused fields are sent as the command holds them.
        /// </summary>
        public override async Task Visit(DatabaseOperationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The operation type is converted to its DTO enum before it goes on the wire.
            var dbtype = DtoConvert.ToDatabaseOperationDto(command.DatabaseOperationType);
            // DeviceIds and TrackIds are copied into arrays here so the model holds fixed arrays;
            // a null collection throws at this point before any send.
            var ids = command.DeviceIds.ToArray();
            var tracks = command.TrackIds.ToArray();
            var model = new DatabaseOperationModel { ArchiveDefinition = command.ArchiveDefinition, ArchiveId = command.ArchiveId, DatabaseOperation = dbtype, DeviceId = command.DeviceId, DeviceIds = ids, NewPath = command.NewPath, Path = command.Path, RecorderId = command.RecorderId, StorageId = command.StorageId, Token = command.Token, TrackIds = tracks, CallContext = _callContextInfo };

            await _communicator.SendAsync("api/commands/database/databaseoperation", model);
        }

        /// <summary>
        /// Asks the recorder to prepare a hardware move, with a timeout given in seconds.
        /// </summary>
        public override async Task Visit(PrepareMoveHardwareCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new PrepareMoveHardwareModel { Token = command.Token, HardwareId = command.HardwareId, TimeoutSeconds = command.TimeoutSeconds, CallContext = _callContextInfo };

            await _communicator.SendAsync("api/commands/hardware/preparemove", model);
        }

        /// <summary>
        /// Changes the password of one named user on a hardware device.
        /// </summary>
        public override async Task Visit(ChangeHardwarePasswordCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new ChangeHardwarePasswordModel { Token = command.Token, HardwareId = command.HardwareId, NewPassword = command.NewPassword, TargetUserName = command.TargetUserName, CallContext = _callContextInfo };

            await _communicator.SendAsync("api/commands/hardware/changehardwarepassword", model);
        }

        /// <summary>
        /// The network settings getter and setter share the HardwareId key. The setter adds the
        /// address, port, gateway and subnet mask.
        /// </summary>
        public override async Task Visit(GetHardwareNetworkSettingsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new GetHardwareNetworkSettingsModel { CallContext = _callContextInfo, Token = command.Token, HardwareId = command.HardwareId };

            await _communicator.SendAsync("api/commands/hardware/gethardwarenetworksettings", model);
        }

        /// <summary>
        /// Sends new network settings (address, port, default gateway, subnet mask) for one
        /// hardware device.
        /// </summary>
        public override async Task Visit(SetHardwareNetworkSettingsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new SetHardwareNetworkSettingsModel { CallContext = _callContextInfo, Token = command.Token, HardwareId = command.HardwareId, HardwareAddress = command.HardwareAddress, HardwarePort = command.HardwarePort, DefaultGateway = command.DefaultGateway, SubnetMask = command.SubnetMask };

            await _communicator.SendAsync("api/commands/hardware/sethardwarenetworksettings", model);
        }

        /// <summary>
        /// Requests the user list of one hardware device.
        /// </summary>
        public override async Task Visit(GetHardwareUsersCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new GetHardwareUsersModel { CallContext = _callContextInfo, Token = command.Token, HardwareId = command.HardwareId };

            await _communicator.SendAsync("api/commands/hardware/gethardwareusers", model);
        }

        /// <summary>
        /// Deletes the named user from one hardware device.
        /// </summary>
        public override async Task Visit(DeleteHardwareUserCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new DeleteHardwareUserModel { Token = command.Token, CallContext = _callContextInfo, HardwareId = command.HardwareId, UserName = command.UserName };

            await _communicator.SendAsync("api/commands/hardware/deletehardwareuser", model);
        }

        /// <summary>
        /// Asks a recorder to ping a device address, using the timeout given by the command.
        /// </summary>
        public override async Task Visit(PingDeviceCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new PingDeviceModel { Token = command.Token, CallContext = _callContextInfo, DeviceAddress = command.DeviceAddress, RecorderId = command.RecorderId, Timeout = command.Timeout };

            await _communicator.SendAsync("api/commands/hardware/pingdevice", model);
        }

        /// <summary>
        /// Adds a user to a hardware device.
        /// </summary>
        public override async Task Visit(AddHardwareUserCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // HardwareUserModel.FromHardwareUser converts the command's user into the wire model.
            // The initial setup overload below uses the same conversion.
            var model = new AddHardwareUserModel { CallContext = _callContextInfo, Token = command.Token, HardwareId = command.HardwareId, HardwareUser = HardwareUserModel.FromHardwareUser(command.HardwareUser) };

            await _communicator.SendAsync("api/commands/hardware/addhardwareuser", model);
        }

        /// <summary>
        /// The evidence lock overloads build their models with FromCommand and do not check
        /// _incompatible, so they always send.
        /// </summary>
        public override async Task Visit(QueryDeviceEvidenceLockSizesCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // FromCommand fills the model from the command's own fields.
            var model = QueryDeviceEvidenceLockSizesModel.FromCommand(command);
            // CallContext and Token are assigned after FromCommand. This ensures the translator's
            // context and the command token are the values sent, whatever FromCommand set.
            model.CallContext = _callContextInfo;
            model.Token = command.Token;
            await this._communicator.SendAsync("api/commands/database/querydeviceevidencelocksizes", model);
        }

        /// <summary>
        /// Same pattern as above for the first form of the old-recorder evidence lock command.
        /// </summary>
        public override async Task Visit(EvidenceLockOnOldRecorderCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            var model = EvidenceLockOnOldRecorderModel.FromCommand(command);
            model.CallContext = _callContextInfo;
            model.Token = command.Token;
            await this._communicator.SendAsync("api/commands/database/evidencelockonoldrecorder", model);
        }

        /// <summary>
        /// The second form of the command has its own model type and endpoint path, ending in "2".
        /// </summary>
        public override async Task Visit(EvidenceLockOnOldRecorderCommand2 command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            var model = EvidenceLockOnOldRecorder2Model.FromCommand(command);
            model.CallContext = _callContextInfo;
            model.Token = command.Token;
            await this._communicator.SendAsync("api/commands/database/evidencelockonoldrecorder2", model);
        }

        /// <summary>
        /// Creates the first user on newly found hardware, addressed by URI and driver number,
        /// optionally through the secure port.
        /// </summary>
        public override async Task Visit(SetupInitialHardwareUserCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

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
        /// Starts a firmware upgrade on a hardware device, using a file already identified by
        /// FileId.
        /// </summary>
        public override async Task Visit(FirmwareUpgradeCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new FirmwareUpgradeModel { CallContext = _callContextInfo, Token = command.Token, HardwareId = command.HardwareId, FileId = command.FileId };

            await _communicator.SendAsync("api/commands/hardware/firmwareupgrade", model);
        }

        /// <summary>
        /// Uploads a file as a multipart request and not as a plain model. This is the only
        /// overload that uses SendRawAsync.
        /// </summary>
        public override async Task Visit(FileUploadCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new FileUploadModel { CallContext = _callContextInfo, Token = command.Token };

            var path = ServerConfig.FileStorageFolderPath;

            // The send is awaited inside the using block, so the stream stays open until
            // SendRawAsync has finished; it is disposed only after the upload completes.
            using (var fileStream = command.Storage.CreateStream())
            {
                // The form holds two parts: the JSON model first, then the file stream.
                var formDataContent = new MultipartFormDataContent();

                // The model is serialized as JSON with JsonMediaTypeFormatter, so the receiver can
                // read the token and context from this form part.
                var modelContent = new ObjectContent<FileUploadModel>(model, new JsonMediaTypeFormatter());
                HttpContent fileContent;
                // With a progress reporter, the stream is wrapped so upload progress is reported;
                // without one, plain StreamContent is used.
                if (command.UploadProgress != null)
                {
                    fileContent = new StreamContentWithProgress(fileStream, command.UploadProgress);
                }
                else
                {
                    fileContent = new StreamContent(fileStream);
                }

                formDataContent.Add(modelContent);
                // The file part is sent under the form field name "payload" with the file name
                // "firmware".
                formDataContent.Add(fileContent, "payload", "firmware");
                await _communicator.SendRawAsync("api/commands/hardware/fileupload", formDataContent);
            }
        }

        /// <summary>
        /// Checks whether the file with the given FileId is already present on the recorder.
        /// </summary>
        public override async Task Visit(CheckFilePresentOnRecorderCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new CheckFilePresentOnRecorderModel { CallContext = _callContextInfo, Token = command.Token, FileId = command.FileId };

            await _communicator.SendAsync("api/commands/hardware/checkfileonrecorder", model);
        }

        /// <summary>
        /// Asks about the registration of an external recorder, identified by hardware ID and
        /// address.
        /// </summary>
        public override async Task Visit(CheckExternalRecorderRegistrationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            var model = new CheckExternalRecorderRegistrationModel { CallContext = _callContextInfo, Token = command.Token, HardwareId = command.HardwareId, Address = command.Address };

            await _communicator.SendAsync("api/commands/hardware/checkexternalrecorderregistration", model);
        }
    }
}
