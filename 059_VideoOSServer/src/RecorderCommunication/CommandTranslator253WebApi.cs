/*
 * Turns command objects into requests for a recording server's web API by acting as a visitor.
 * Translate checks that a command can be visited asynchronously, builds a translator for it and
 * lets the command dispatch itself to the matching Visit overload. Each overload rejects a null
 * command. Most overloads report the command as not supported when the translator was built for an
 * incompatible recorder; otherwise they copy the command's fields and the shared call context into
 * a request model and send it to a fixed route through the communicator. Any call of the
 * not-supported callback marks the translation as failed, and Translate returns false. File upload
 * is the exception to the request shape: it streams a multipart body through SendRawAsync.
 */
using System.Collections.Generic;
using System;
using System.Web.Services.Protocols;
using System.Xml;
using VideoOS.Common.Communication;
using VideoOS.Platform.Util;
using System.Linq;
using Microsoft.Extensions.Logging;
using System.IO;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Properties;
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
    /// Implementation of the visitor base that sends commands to Recording Servers through their web API.
    /// Commands that require a compatible recorder are reported as not supported when the recorder is incompatible.
    /// </summary>
    internal sealed class CommandTranslator253WebApi : VideoOS.Common.Integration.Command.CommonCommandVisitorBaseAsync
    {
        /// <summary>
        /// Sends every request built here; each Visit overload awaits exactly one send, or none
        /// when the command is refused.
        /// </summary>
        private VideoOS.Common.Integration.ICommunicator _communicator;
        /// <summary>
        /// Call context of the caller, attached as CallContext to every request model this class
        /// builds, including the outer model of a bulk event send.
        /// </summary>
        private VideoOS.Common.Integration.CommunicationCallContextDto _callContextInfo;
        /// <summary>
        /// Fixed for the translator's lifetime. The overloads for events, rule actions, file-system
        /// operations, archiving and evidence locks never read it and always send.
        /// </summary>
        private bool _incompatible;
        

        /// <summary>
        /// The callback goes to the base class, and OnCommandNotSupported invokes it. Translate
        /// supplies a callback that only records failure, so refusing a command does not throw.
        /// </summary>
        public CommandTranslator253WebApi(VideoOS.Common.Integration.ICommunicator communicator, VideoOS.Common.Integration.CommunicationCallContextDto callContextInfo, bool incompatible, Func<VideoOS.Common.Integration.Command.IVisitableCommandAsync, System.Threading.Tasks.Task> onCommandNotSupported)
            : base(onCommandNotSupported)
        {
            _callContextInfo = callContextInfo;
            _incompatible = incompatible;
            _communicator = communicator;
        }

        /// <summary>
        /// Returns true when the command was dispatched and never reported as not supported, and
        /// false otherwise. Exceptions thrown by a Visit overload or by the communicator propagate
        /// to the caller instead of producing false.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> Translate(VideoOS.Common.Integration.ICommunicator communicator, VideoOS.Common.Integration.Command.CommandBase command, VideoOS.Common.Integration.CommunicationCallContextDto callContextInfo, bool incompatible)
        {
            // Captured by the callback lambda below. AcceptAsync is awaited before the flag is
            // read, so any callback call made during the visit is already recorded.
            bool translationFailed = false;
            // A null command does not match this type pattern, so it takes the else branch. For
            // example, Translate(c, null, ctx, false) returns false without throwing.
            if (command is VideoOS.Common.Integration.Command.IVisitableCommandAsync basicCommand)
            {
                // A new translator is built for each call, so the communicator, context and
                // compatibility flag apply to this one command only. The callback returns an
                // already completed task, so awaiting it inside Visit does not wait.
                await basicCommand.AcceptAsync(new CommandTranslator253WebApi(communicator, callContextInfo, incompatible, c => { translationFailed = true; return System.Threading.Tasks.Task.CompletedTask; }));
            }
            else
            {
                // Commands without asynchronous visitor support cannot be dispatched and count as
                // a failed translation.
                translationFailed = true;
            }
            // Inverts the flag, so the result is true only when nothing reported the command as
            // unsupported.
            return !translationFailed;
        }

        /// <summary>
        /// Sends a batch of event triggers in one request. Each entry keeps its own caller
        /// identity, and the batch as a whole carries this translator's context.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(TriggerCustomEventBulkCommand command)
        {
            // Every overload begins with this guard and throws ArgumentNullException when command
            // is null.
            if (command == null)
                throw new ArgumentNullException("command");

            // Each package's call context is rebuilt as a new DTO from its user SID, domain
            // account name and location IP address. The list keeps the order of command.Commands,
            // and an empty batch sends an empty list.
            var eventCommands = new List<VideoOS.Common.Integration.Communication.TriggerEventCommandPackageDto>();
            foreach (var commandPackage in command.Commands)
            {
                eventCommands.Add(
                    new VideoOS.Common.Integration.Communication.TriggerEventCommandPackageDto(commandPackage.CommandBase,
                    new VideoOS.Common.Integration.CommunicationCallContextDto(commandPackage.CallContextInfo.UserSid, commandPackage.CallContextInfo.UserDomainAccountName, commandPackage.CallContextInfo.LocationIPAddress)));
            }
            // The outer CallContext is the translator's context, not any one package's. Token
            // identifies the whole batch.
            await _communicator.SendAsync("api/commands/events/triggercustomeventbulk",
                    new BulkEventModel
                    {
                        Token = command.Token,
                        EventCommands = eventCommands,
                        CallContext = _callContextInfo
                    }
                );
        }

        /// <summary>
        /// Wraps a single event trigger for global handling. TriggerEventDto.Create converts the
        /// command's event into its transfer form before sending.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(TriggerEventAsGlobalCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            await _communicator.SendAsync("api/commands/events/triggerglobalevent", 
                new GlobalEventModel()
                {
                    Token = command.Token,
                    CallContext = _callContextInfo,
                    SourceId = command.SourceId,
                    EventCommand = VideoOS.Common.Integration.Communication.TriggerEventDto.Create(command.TriggerEvent)
                }
            );
        }

        /// <summary>
        /// Runs rule actions on the recorder. The requests are converted one by one, and
        /// SenderUtcTime is forwarded unchanged.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(ExecuteRuleActionsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            // The array is sized to the request count and filled by index, so order is kept. For
            // example, three requests produce three DTOs at indexes 0, 1 and 2. A zero-length
            // input sends an empty array.
            var ruleActionExecutionRequestDtos = new VideoOS.Common.Integration.Communication.RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];
            for (var i = 0; i < command.RuleActionExecutionRequests.Length; i++)
            {
                ruleActionExecutionRequestDtos[i] = VideoOS.Common.Integration.Communication.RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[i]);
            }
            await _communicator.SendAsync("api/commands/recorder/executeruleactions", 
                new ExecuteRuleActionsModel()
                {
                    Token = command.Token,
                    CallContext = _callContextInfo,
                    SourceId = command.SourceId,
                    RuleActionExecutionRequest = ruleActionExecutionRequestDtos,
                    SenderUtcTime = command.SenderUtcTime
                }
            );
        }

        /// <summary>
        /// Asks the recorder to perform a file-system operation on a path. The server type and
        /// operation arrive as command values and are converted to their DTO forms before sending.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(ServerFileSystemOperationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            // Convert to proper datacontracts
            var serverType = VideoOS.Common.Integration.Communication.Internal.DtoConvert.ToServerFileSystemServerTypeDto(command.ServerType);
            // Both conversions happen before the send, so a conversion that throws stops the
            // request from being sent.
            var operation = VideoOS.Common.Integration.Communication.Internal.DtoConvert.ToServerFileSystemOperationDto(command.Operation);

            // Path is forwarded as given; this method applies no normalisation or checking to it.
            await _communicator.SendAsync("api/commands/recorder/performfilesystemoperation",
                new PerformFileSystemOperationModel
                {
                    CallContext = _callContextInfo,
                    Token = command.Token,
                    ServerId = command.ServerId,
                    Operation = operation,
                    ServerType = serverType,
                    Path = command.Path
                }
            );
        }

        /// <summary>
        /// Starts archiving for the storage named by ArchiveStorageId. Like the event overloads
        /// above, it does not check compatibility.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(ActivateArchivingCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            await _communicator.SendAsync("api/commands/database/activatearchiving",
                new ActivateArchiveModel 
                {
                    Token = command.Token,
                    CallContext = _callContextInfo,
                    ArchiveStorageId = command.ArchiveStorageId
                }
            );
        }

        /// <summary>
        /// Attaches the recorder, using only the token and call context.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(RecorderAttachCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            // Same pattern in every guarded overload: report the command through the base callback
            // and return without sending anything. Through Translate, this makes the result false.
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Nothing besides the token and context is sent; the route alone identifies the
            // operation.
            await _communicator.SendAsync("api/commands/recorder/attach",
                new RecorderAttachModel
                {
                    CallContext = _callContextInfo,
                    Token = command.Token
                }
            );
        }

        /// <summary>
        /// Forwards a hardware scan request. The address, driver, credential and hosted-scan
        /// settings are passed through as XML strings without being parsed here.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(HardwareScanCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            // An incompatible recorder never receives a scan request from this method.
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Only Operation is converted, through DtoConvert. Every other field, including
            // SessionId and the port and credential flags, is copied directly.
            await _communicator.SendAsync("api/commands/hardware/scan",
                new HardwareScanModel
                {
                    CallContext = _callContextInfo,
                    Token = command.Token,
                    AddressDriverPairsXml = command.AddressDriverPairsXml,
                    AddressIntervalsXml = command.AddressIntervalsXml,
                    CredentialsXml = command.CredentialsXml,
                    HardwareScanOperationDto = VideoOS.Common.Integration.Communication.Internal.DtoConvert.ToHardwareScanOperationDto(command.Operation),
                    HostedScanParametersXml = command.HostedScanParametersXml,
                    PrioritizedDriversXml = command.PrioritizedDriversXml,
                    RecorderId = command.RecorderId,
                    SelectedDriversXml = command.SelectedDriversXml,
                    SessionId = command.SessionId,
                    UseDefaultCredentials = command.UseDefaultCredentials,
                    UseSecurePort = command.UseSecurePort
                }
            );
        }

        /// <summary>
        /// Uses the same model as a plain configuration update, built from the configuration
        /// DataSet with LastUpdate and NextUpdate copied; only the route differs.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(ReplaceHardwareUpdateSystemConfigurationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // The DataSet is passed to the model constructor, while token, timestamps and context
            // are set by the initializer.
            await _communicator.SendAsync("api/commands/configuration/replacehardware",
                new SystemConfigurationModel(command.SystemConfigurationDto.DataSet) 
                {
                    Token = command.Token,
                    LastUpdate = command.SystemConfigurationDto.LastUpdate,
                    NextUpdate = command.SystemConfigurationDto.NextUpdate,
                    CallContext = _callContextInfo
                }
            );
        }

        /// <summary>
        /// Pushes a system configuration update. The model has the same shape as the
        /// replace-hardware request above but goes to a different route.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(UpdateSystemConfigurationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // LastUpdate and NextUpdate come from the configuration DTO, not from the command
            // itself.
            await _communicator.SendAsync("api/commands/configuration/update",
                new SystemConfigurationModel(command.SystemConfigurationDto.DataSet) 
                {
                    Token = command.Token,
                    LastUpdate = command.SystemConfigurationDto.LastUpdate,
                    NextUpdate = command.SystemConfigurationDto.NextUpdate,
                    CallContext = _callContextInfo
                }
            );
        }

        /// <summary>
        /// Security counterpart of the configuration update: a security DataSet plus its LastUpdate
        /// and NextUpdate values, sent to a separate route.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(UpdateSecurityConfigurationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            await _communicator.SendAsync("api/commands/configuration/securityupdate",
                 new SecurityConfigurationModel(command.SecurityConfigurationDto.DataSet)
                 {
                     Token = command.Token,
                     LastUpdate = command.SecurityConfigurationDto.LastUpdate,
                     NextUpdate = command.SecurityConfigurationDto.NextUpdate,
                     CallContext = _callContextInfo
                 }
            );
        }

        /// <summary>
        /// Sends the user security tokens DTO as is, without conversion.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(UpdateUserSecurityTokensCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            await _communicator.SendAsync("api/commands/configuration/securityupdatetokens",
                 new SecurityUserTokensModel()
                 {
                     Token = command.Token,
                     SecurityTokensDto = command.SecurityTokensDto,
                     CallContext = _callContextInfo
                 }
            );
        }

        /// <summary>
        /// Requests setup information for hardware reachable at a URI, with the credentials and
        /// driver details supplied by the command.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(HardwareSetupInformationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // command.Uri is sent under the model's Address field, and the password travels in the
            // request body together with the other fields.
            await _communicator.SendAsync("api/commands/hardware/getsetupinformation",
                new HardwareSetupInformationModel 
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
                }
            );
        }

        /// <summary>
        /// Requests a device's absolute PTZ position. The awaited send gives no value that this
        /// method reads.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(GetAbsolutePtzPositionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            await _communicator.SendAsync("api/commands/ptz/getabsoluteptzposition",
                new GetAbsolutePtzPositionModel
                {
                    Token = command.Token,
                    DeviceId = command.DeviceId,
                    CallContext = _callContextInfo
                }
            );
        }

        /// <summary>
        /// Reserve, release and stop below share one request shape (DeviceId, UserToken, token,
        /// context) and differ only in route.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(PtzReserveSessionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            await _communicator.SendAsync("api/commands/ptz/reservesession",
                new PtzReserveSessionModel 
                {
                    Token = command.Token,
                    DeviceId = command.DeviceId,
                    UserToken = command.UserToken,
                    CallContext = _callContextInfo
                }
            );
        }

        /// <summary>
        /// Releases a PTZ session for the device, identified by the same DeviceId and UserToken
        /// pair used to reserve it.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(PtzReleaseSessionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            await _communicator.SendAsync("api/commands/ptz/releasesession",
                new PtzReleaseSessionModel 
                {
                    Token = command.Token,
                    DeviceId = command.DeviceId,
                    UserToken = command.UserToken,
                    CallContext = _callContextInfo
                }
            );
        }

        /// <summary>
        /// Stops a PTZ session with the same request shape as reserve and release.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(PtzStopSessionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            await _communicator.SendAsync("api/commands/ptz/stopsession",
                new PtzStopSessionModel 
                {
                    Token = command.Token,
                    DeviceId = command.DeviceId,
                    UserToken = command.UserToken,
                    CallContext = _callContextInfo
                }
            );
        }

        /// <summary>
        /// Sends both the device id and the recorder id, so the request names the recorder
        /// explicitly as well as the device.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(SynchronizeDevicePresetsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            await _communicator.SendAsync("api/commands/ptz/synchronizedevicepresets",
                new SynchronizeDevicePresetsModel 
                {
                    Token = command.Token,
                    DeviceId = command.DeviceId,
                    RecorderId = command.RecorderId,
                    CallContext = _callContextInfo
                }
            );
        }

        /// <summary>
        /// Forwards a database operation on storage, archives or devices. Paths, ids and the
        /// archive definition are passed through unchanged.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(DatabaseOperationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Convert to proper datacontracts
            VideoOS.Common.Integration.Communication.DatabaseOperationDto databaseOperation = VideoOS.Common.Integration.Communication.Internal.DtoConvert.ToDatabaseOperationDto(command.DatabaseOperationType);

            // ToArray copies the device and track sequences into arrays for the request model.
            // Either sequence being null makes ToArray throw ArgumentNullException, and nothing is
            // sent.
            var deviceIds = command.DeviceIds.ToArray();
            var trackIds = command.TrackIds.ToArray();
            
            // DeviceId and DeviceIds are sent side by side, so the request can carry both a single
            // device and a list of devices.
            await _communicator.SendAsync("api/commands/database/databaseoperation", 
                new DatabaseOperationModel 
                {
                    Token = command.Token,
                    DatabaseOperation = databaseOperation,
                    Path = command.Path,
                    NewPath = command.NewPath,
                    ArchiveId = command.ArchiveId,
                    StorageId = command.StorageId,
                    DeviceId = command.DeviceId,
                    DeviceIds = deviceIds,
                    TrackIds = trackIds,
                    ArchiveDefinition = command.ArchiveDefinition,
                    RecorderId = command.RecorderId,
                    CallContext = _callContextInfo
                }
            );
        }

        /// <summary>
        /// Prepares hardware for a move. TimeoutSeconds is forwarded unchanged and is not checked
        /// against any range here.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(PrepareMoveHardwareCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }
            
            await _communicator.SendAsync("api/commands/hardware/preparemove",
                new PrepareMoveHardwareModel 
                {
                    Token = command.Token,
                    HardwareId = command.HardwareId,
                    TimeoutSeconds = command.TimeoutSeconds,
                    CallContext = _callContextInfo
                }
            );
        }

        /// <summary>
        /// Changes the password of a named account on the hardware. The new password is sent in the
        /// request body.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(ChangeHardwarePasswordCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            await _communicator.SendAsync("api/commands/hardware/changehardwarepassword",
                new ChangeHardwarePasswordModel 
                {
                    Token = command.Token,
                    HardwareId = command.HardwareId,
                    NewPassword = command.NewPassword,
                    TargetUserName = command.TargetUserName,
                    CallContext = _callContextInfo
                }
            );
        }

        /// <summary>
        /// Reads network settings for the hardware, identified by HardwareId alone.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(GetHardwareNetworkSettingsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            await _communicator.SendAsync("api/commands/hardware/gethardwarenetworksettings",
                new GetHardwareNetworkSettingsModel 
                {
                    Token = command.Token,
                    HardwareId = command.HardwareId,
                    CallContext = _callContextInfo
                }
            );
        }

        /// <summary>
        /// Writes address, port, default gateway and subnet mask for the hardware in one request.
        /// No field is checked here.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(SetHardwareNetworkSettingsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            await _communicator.SendAsync("api/commands/hardware/sethardwarenetworksettings",
                new SetHardwareNetworkSettingsModel 
                {
                    Token = command.Token,
                    HardwareId = command.HardwareId,
                    HardwareAddress = command.HardwareAddress,
                    HardwarePort = command.HardwarePort,
                    DefaultGateway = command.DefaultGateway,
                    SubnetMask = command.SubnetMask,
                    CallContext = _callContextInfo
                }
            );
        }

        /// <summary>
        /// Lists the user accounts on the hardware, identified by HardwareId alone.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(GetHardwareUsersCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            await _communicator.SendAsync("api/commands/hardware/gethardwareusers",
                new GetHardwareUsersModel 
                {
                    Token = command.Token,
                    HardwareId = command.HardwareId,
                    CallContext = _callContextInfo
                }
            );
        }

        /// <summary>
        /// Removes one account, named by UserName, from the hardware.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(DeleteHardwareUserCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            await _communicator.SendAsync("api/commands/hardware/deletehardwareuser",
                new DeleteHardwareUserModel 
                {
                    Token = command.Token,
                    HardwareId = command.HardwareId,
                    UserName = command.UserName,
                    CallContext = _callContextInfo
                }
            );
        }

        /// <summary>
        /// Pings a device address from the named recorder, forwarding the command's Timeout
        /// unchanged.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(PingDeviceCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            await _communicator.SendAsync("api/commands/hardware/pingdevice",
                new PingDeviceModel 
                {
                    Token = command.Token,
                    DeviceAddress = command.DeviceAddress,
                    RecorderId = command.RecorderId,
                    Timeout = command.Timeout,
                    CallContext = _callContextInfo
                }
            );
        }

        /// <summary>
        /// The hardware user is converted through HardwareUserModel.FromHardwareUser, the same
        /// conversion used for initial hardware user setup.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(AddHardwareUserCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            await _communicator.SendAsync("api/commands/hardware/addhardwareuser",
                new AddHardwareUserModel 
                {
                    Token = command.Token,
                    HardwareId = command.HardwareId,
                    HardwareUser = HardwareUserModel.FromHardwareUser(command.HardwareUser),
                    CallContext = _callContextInfo
                }
            );
        }

        /// <summary>
        /// Builds the model with a factory from the command. CallContext and Token are assigned
        /// after the factory call, so these values are the ones sent. No compatibility check is
        /// made.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(QueryDeviceEvidenceLockSizesCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            // The factory runs first; the assignments below set context and token on the model it
            // returns.
            var model = QueryDeviceEvidenceLockSizesModel.FromCommand(command);
            model.CallContext = _callContextInfo;
            model.Token = command.Token;
            await _communicator.SendAsync("api/commands/database/querydeviceevidencelocksizes", model);
        }

        /// <summary>
        /// Same factory-then-assign pattern as the evidence lock size query; it sends to the
        /// evidencelockonoldrecorder route without a compatibility check.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(EvidenceLockOnOldRecorderCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            var model = EvidenceLockOnOldRecorderModel.FromCommand(command);
            model.CallContext = _callContextInfo;
            model.Token = command.Token;
            await _communicator.SendAsync("api/commands/database/evidencelockonoldrecorder", model);
        }

        /// <summary>
        /// Second variant of the evidence lock request, with its own model factory and route; it
        /// also skips the compatibility check.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(EvidenceLockOnOldRecorderCommand2 command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            var model = EvidenceLockOnOldRecorder2Model.FromCommand(command);
            model.CallContext = _callContextInfo;
            model.Token = command.Token;
            await _communicator.SendAsync("api/commands/database/evidencelockonoldrecorder2", model);
        }

        /// <summary>
        /// Sets up the first user account on hardware that is addressed by URI and driver number,
        /// since it is not identified by a hardware id.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(SetupInitialHardwareUserCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // SecurePort is forwarded as given; the user is converted with the same helper as
            // AddHardwareUser.
            await _communicator.SendAsync("api/commands/hardware/setupinitialhardwareuser",
                new HardwareInitialSetupModel 
                {
                    Token = command.Token,
                    RecorderId = command.RecorderId,
                    HardwareUri = command.HardwareUri,
                    DriverNumber = command.DriverNumber,
                    HardwareUser = HardwareUserModel.FromHardwareUser(command.HardwareUser),
                    SecurePort = command.SecurePort,
                    CallContext = _callContextInfo
                }
            );
        }

        /// <summary>
        /// Only the FileId is sent; this request itself carries no file content.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(FirmwareUpgradeCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            await _communicator.SendAsync("api/commands/hardware/firmwareupgrade",
                new FirmwareUpgradeModel
                {
                    Token = command.Token,
                    HardwareId = command.HardwareId,
                    FileId = command.FileId,
                    CallContext = _callContextInfo
                }
            );
        }

        /// <summary>
        /// Unlike the other overloads, sends a multipart body: one JSON part holding the token and
        /// context, and one part holding the streamed file.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(FileUploadCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            // Only the token and context are placed in the JSON part; the file bytes travel in a
            // separate part.
            var requestModel = new FileUploadModel
            {
                Token = command.Token,
                CallContext = _callContextInfo
            };
            string tempFolder = ServerConfig.FileStorageFolderPath;
            // The storage stream is disposed when this block ends, so the send is awaited inside
            // it while the stream can still be read.
            using (Stream fileStream = command.Storage.CreateStream())
            {
                // A multipart form body lets the JSON metadata and the raw file share one request.
                var multipartContent = new System.Net.Http.MultipartFormDataContent();
                // The request model is serialised as JSON through JsonMediaTypeFormatter when the
                // content is written.
                var requestModelContent = new System.Net.Http.ObjectContent<FileUploadModel>(requestModel,
                    new System.Net.Http.Formatting.JsonMediaTypeFormatter());
                System.Net.Http.HttpContent content;
                // When the command has an UploadProgress callback, the stream is wrapped so
                // progress can be reported while the body is written; otherwise a plain
                // StreamContent is used.
                if (command.UploadProgress != null)
                    content = new StreamContentWithProgress(fileStream, command.UploadProgress);
                else
                    content = new System.Net.Http.StreamContent(fileStream);

                // The JSON part is added first and without a name; the file part follows, named
                // "payload" with the file name "firmware".
                multipartContent.Add(requestModelContent);
                multipartContent.Add(content, "payload", "firmware");
                // SendRawAsync is used because the body is already-built HTTP content rather than
                // a model to serialise.
                await _communicator.SendRawAsync("api/commands/hardware/fileupload",
                    multipartContent
                );
            }
        }

        /// <summary>
        /// Checks whether the recorder already holds the file with the given FileId.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(CheckFilePresentOnRecorderCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            await _communicator.SendAsync("api/commands/hardware/checkfileonrecorder",
                new CheckFilePresentOnRecorderModel
                {
                    Token = command.Token,
                    FileId = command.FileId,
                    CallContext = _callContextInfo
                }
            );
        }

        /// <summary>
        /// Checks the registration of an external recorder at the given address for the hardware,
        /// sending both HardwareId and Address.
        /// </summary>
        public override async System.Threading.Tasks.Task Visit(CheckExternalRecorderRegistrationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (_incompatible)
            {
                await OnCommandNotSupported(command);
                return;
            }

            await _communicator.SendAsync("api/commands/hardware/checkexternalrecorderregistration",
                new CheckExternalRecorderRegistrationModel 
                {
                    Token = command.Token,
                    HardwareId = command.HardwareId,
                    Address = command.Address,
                    CallContext = _callContextInfo
                }
            );
        }

    }
}
