/*
 * Turns server-side recorder commands into Web API request models and sends each one through an
 * ICommunicator to its own route under "api/commands/". The static Translate method is the entry
 * point. It builds a translator holding the communicator, the caller's call context and an
 * incompatibility flag, then lets the command accept that translator as its visitor. Each Visit
 * overload rejects a null command, then either hands the command to the base class's not-supported
 * path (when built as incompatible) or copies the command's fields and the shared call context
 * into a model and awaits the send. File upload is the one exception: it builds a multipart body
 * with a JSON part and a stream part and sends it raw. The three fields are set once in the
 * constructor and read by every Visit, and Translate creates a new translator for each call.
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
using VideoOS.Server.BackupRestoreComponent;
using VideoOS.Server.RecorderCommunication;
namespace VideoOS.Server.RecorderCommunication
{
  /// <summary>
  /// Async command visitor that maps each supported command type to a request model and route; it
  /// is sealed and internal, and it is only created through Translate or the public constructor
  /// with all four values supplied.
  /// </summary>
  internal sealed class CommandTranslator232WebApi : CommonCommandVisitorBaseAsync
  {
    /// <summary>
    /// Transport used by every Visit overload; the model is sent with SendAsync, or with
    /// SendRawAsync for file uploads.
    /// </summary>
    private ICommunicator _communicator;
    /// <summary>
    /// Call context of the whole translation, copied into the CallContext property of every model
    /// built here; the bulk event path also builds separate per-event contexts.
    /// </summary>
    private CommunicationCallContextDto _callContextInfo;
    /// <summary>
    /// When true, the Visit overloads that check it route their command to OnCommandNotSupported
    /// instead of sending. The event, rule-action, file-system, archiving and evidence-lock
    /// overloads never read it, so they still send.
    /// </summary>
    private bool _incompatible;
    /// <summary>
    /// Stores the collaborators for later Visit calls; onCommandNotSupported goes to the base
    /// class, which is where the not-supported path reports to the caller.
    /// </summary>
    public CommandTranslator232WebApi(
      ICommunicator communicator,
      CommunicationCallContextDto callContextInfo,
      bool incompatible,
      Func<IVisitableCommandAsync, Task> onCommandNotSupported)
      : base(onCommandNotSupported)
    {
      this._callContextInfo = callContextInfo;
      this._incompatible = incompatible;
      this._communicator = communicator;
    }

    /// <summary>
    /// Returns true when the command was handed to the translator and nothing reported it as
    /// unsupported, and false otherwise. Exceptions thrown inside a Visit overload, such as
    /// ArgumentNullException or a failure from the communicator, are not caught here and reach the
    /// caller instead of becoming false.
    /// </summary>
    public static async Task<bool> Translate(
      ICommunicator communicator,
      CommandBase command,
      CommunicationCallContextDto callContextInfo,
      bool incompatible)
    {
      // Local flag captured by the lambda below; since a fresh translator and lambda are made for
      // each call, one translation's result never leaks into another.
      bool translationFailed = false;
      // Only commands that implement IVisitableCommandAsync can be dispatched; any other
      // CommandBase skips the visitor entirely and is reported as a failed translation.
      if (command is IVisitableCommandAsync visitableCommandAsync)
        await visitableCommandAsync.AcceptAsync((ICommonCommandVisitorAsync) new CommandTranslator232WebApi(communicator, callContextInfo, incompatible, (Func<IVisitableCommandAsync, Task>) (c =>
        {
          // Reached when the base class invokes the not-supported callback, for example after an
          // incompatible-mode Visit calls OnCommandNotSupported; the callback does no work of its
          // own and only marks the result.
          translationFailed = true;
          return Task.CompletedTask;
        })));
      else
        translationFailed = true;
      // The flag is read only after AcceptAsync has been awaited, so any callback raised during
      // the visit has already run.
      return !translationFailed;
    }

    /// <summary>
    /// Sends many custom events in one request: each inner package keeps its own command and a call
    /// context rebuilt from its user SID, domain account name and IP address, while the outer model
    /// carries the translator's context.
    /// </summary>
    public override async Task Visit(TriggerCustomEventBulkCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      List<TriggerEventCommandPackageDto> eventCommands = new List<TriggerEventCommandPackageDto>();
      // Order of command.Commands is kept, so three packages in produce a list of three DTOs in
      // the same order; an empty Commands collection sends a bulk model with an empty list.
      foreach (VideoOS.Common.Integration.Command.CommandPackage command1 in command.Commands)
      {
        // A new CommunicationCallContextDto is created from three fields of the package's own
        // context, so only those three values travel per event.
        eventCommands.Add(new TriggerEventCommandPackageDto(command1.CommandBase, new CommunicationCallContextDto(command1.CallContextInfo.UserSid, command1.CallContextInfo.UserDomainAccountName, command1.CallContextInfo.LocationIPAddress)));
      }
      // The bulk model's CallContext is the translator's context, which is separate from the
      // per-event contexts built in the loop.
      BulkEventModel bulkEventModel = new BulkEventModel()
      {
        Token = command.Token,
        EventCommands = (IEnumerable<TriggerEventCommandPackageDto>) eventCommands,
        CallContext = this._callContextInfo
      };
      await this._communicator.SendAsync<BulkEventModel>("api/commands/events/triggercustomeventbulk", bulkEventModel);
    }

    /// <summary>
    /// Sends a single trigger event as a global event; the event itself is converted with
    /// TriggerEventDto.Create and sent together with the command's SourceId.
    /// </summary>
    public override async Task Visit(TriggerEventAsGlobalCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      GlobalEventModel modelDto = new GlobalEventModel()
      {
        Token = command.Token,
        SourceId = command.SourceId,
        EventCommand = TriggerEventDto.Create(command.TriggerEvent),
        CallContext = this._callContextInfo
      };
      await this._communicator.SendAsync<GlobalEventModel>("api/commands/events/triggerglobalevent", modelDto);
    }

    /// <summary>
    /// Converts every rule action request to its DTO and sends them with the source ID and the
    /// sender's UTC time in one model.
    /// </summary>
    public override async Task Visit(ExecuteRuleActionsCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      // The DTO array is sized to the input, so each index is filled exactly once; for a command
      // with 3 requests, indexes 0, 1 and 2 each get the Create result of the request at the same
      // index, and an empty input gives an empty array rather than null.
      RuleActionExecutionRequestDto[] array = new RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];
      for (int index = 0; index < command.RuleActionExecutionRequests.Length; ++index)
        array[index] = RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[index]);
      ExecuteRuleActionsModel modelDto = new ExecuteRuleActionsModel()
      {
        Token = command.Token,
        SourceId = command.SourceId,
        RuleActionExecutionRequest = (IEnumerable<RuleActionExecutionRequestDto>) array,
        SenderUtcTime = command.SenderUtcTime,
        CallContext = this._callContextInfo
      };
      await this._communicator.SendAsync<ExecuteRuleActionsModel>("api/commands/recorder/executeruleactions", modelDto);
    }

    /// <summary>
    /// Asks the recorder to run a file-system operation on a path; the server type and operation
    /// enums are mapped to their DTO forms before the model is built.
    /// </summary>
    public override async Task Visit(ServerFileSystemOperationCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      // DtoConvert maps the command's enum values into the wire enums, so the model never carries
      // the command's own enum types.
      ServerFileSystemServerTypeDto toServerFileSystemServerTypeDto = DtoConvert.ToServerFileSystemServerTypeDto(command.ServerType);
      ServerFileSystemOperationDto systemOperationDto = DtoConvert.ToServerFileSystemOperationDto(command.Operation);
      PerformFileSystemOperationModel systemOperationModel = new PerformFileSystemOperationModel()
      {
        ServerId = command.ServerId,
        Operation = systemOperationDto,
        ServerType = toServerFileSystemServerTypeDto,
        Path = command.Path,
        CallContext = this._callContextInfo,
        Token = command.Token
      };
      await this._communicator.SendAsync<PerformFileSystemOperationModel>("api/commands/recorder/performfilesystemoperation", systemOperationModel);
    }

    /// <summary>
    /// Sends the archive storage ID to the database archiving route; this overload, like the event
    /// ones, ignores the incompatibility flag.
    /// </summary>
    public override async Task Visit(ActivateArchivingCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      ActivateArchiveModel modelDto = new ActivateArchiveModel()
      {
        Token = command.Token,
        ArchiveStorageId = command.ArchiveStorageId,
        CallContext = this._callContextInfo
      };
      await this._communicator.SendAsync<ActivateArchiveModel>("api/commands/database/activatearchiving", modelDto);
    }

    /// <summary>
    /// From here on, most overloads share one shape: null check, incompatibility check, then build
    /// and send a model. In incompatible mode nothing is sent and Translate reports false.
    /// </summary>
    public override async Task Visit(RecorderAttachCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      // In incompatible mode nothing is sent; the command goes to the base class's not-supported
      // handling instead.
      if (this._incompatible)
      {
        await this.OnCommandNotSupported((IVisitableCommandAsync) command);
      }
      else
      {
        RecorderAttachModel modelDto = new RecorderAttachModel()
        {
          CallContext = this._callContextInfo,
          Token = command.Token
        };
        await this._communicator.SendAsync<RecorderAttachModel>("api/commands/recorder/attach", modelDto);
      }
    }

    /// <summary>
    /// Forwards a hardware scan request; the address, driver, credential and scan-parameter inputs
    /// are passed on as the XML strings the command already holds, without parsing.
    /// </summary>
    public override async Task Visit(HardwareScanCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      if (this._incompatible)
      {
        await this.OnCommandNotSupported((IVisitableCommandAsync) command);
      }
      else
      {
        // Only the operation is converted (through DtoConvert); every other property is copied
        // as-is, including the secure-port and default-credentials flags.
        HardwareScanModel hardwareScanModel = new HardwareScanModel()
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
          CallContext = this._callContextInfo
        };
        await this._communicator.SendAsync<HardwareScanModel>("api/commands/hardware/scan", hardwareScanModel);
      }
    }

    /// <summary>
    /// Builds exactly the same model as the plain configuration update below; only the route
    /// ("replacehardware" instead of "update") tells the recorder which operation to run.
    /// </summary>
    public override async Task Visit(ReplaceHardwareUpdateSystemConfigurationCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      if (this._incompatible)
      {
        await this.OnCommandNotSupported((IVisitableCommandAsync) command);
      }
      else
      {
        // The DataSet is passed to the model constructor, and the last and next update values of
        // the same DTO are set alongside it, so all three come from one SystemConfigurationDto.
        SystemConfigurationModel configurationModel = new SystemConfigurationModel(command.SystemConfigurationDto.DataSet)
        {
          Token = command.Token,
          LastUpdate = command.SystemConfigurationDto.LastUpdate,
          NextUpdate = command.SystemConfigurationDto.NextUpdate,
          CallContext = this._callContextInfo
        };
        await this._communicator.SendAsync<SystemConfigurationModel>("api/commands/configuration/replacehardware", configurationModel);
      }
    }

    /// <summary>
    /// Sends a system configuration update; the model is built the same way as in the
    /// replace-hardware overload above.
    /// </summary>
    public override async Task Visit(UpdateSystemConfigurationCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      if (this._incompatible)
      {
        await this.OnCommandNotSupported((IVisitableCommandAsync) command);
      }
      else
      {
        SystemConfigurationModel configurationModel = new SystemConfigurationModel(command.SystemConfigurationDto.DataSet)
        {
          Token = command.Token,
          LastUpdate = command.SystemConfigurationDto.LastUpdate,
          NextUpdate = command.SystemConfigurationDto.NextUpdate,
          CallContext = this._callContextInfo
        };
        await this._communicator.SendAsync<SystemConfigurationModel>("api/commands/configuration/update", configurationModel);
      }
    }

    /// <summary>
    /// Same pattern as the system configuration update, but it uses the security configuration DTO
    /// and model and the "securityupdate" route.
    /// </summary>
    public override async Task Visit(UpdateSecurityConfigurationCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      if (this._incompatible)
      {
        await this.OnCommandNotSupported((IVisitableCommandAsync) command);
      }
      else
      {
        // The security DataSet goes through the model constructor, and the last and next update
        // values are taken from the same DTO.
        SecurityConfigurationModel configurationModel = new SecurityConfigurationModel(command.SecurityConfigurationDto.DataSet)
        {
          Token = command.Token,
          LastUpdate = command.SecurityConfigurationDto.LastUpdate,
          NextUpdate = command.SecurityConfigurationDto.NextUpdate,
          CallContext = this._callContextInfo
        };
        await this._communicator.SendAsync<SecurityConfigurationModel>("api/commands/configuration/securityupdate", configurationModel);
      }
    }

    /// <summary>
    /// Passes the command's SecurityTokensDto through unchanged with the token and call context.
    /// </summary>
    public override async Task Visit(UpdateUserSecurityTokensCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      if (this._incompatible)
      {
        await this.OnCommandNotSupported((IVisitableCommandAsync) command);
      }
      else
      {
        SecurityUserTokensModel securityUserTokensModel = new SecurityUserTokensModel()
        {
          Token = command.Token,
          SecurityTokensDto = command.SecurityTokensDto,
          CallContext = this._callContextInfo
        };
        await this._communicator.SendAsync<SecurityUserTokensModel>("api/commands/configuration/securityupdatetokens", securityUserTokensModel);
      }
    }

    /// <summary>
    /// Requests setup information for one device address; the command's Uri becomes the model's
    /// Address, and the credentials, driver number and port are copied unchanged.
    /// </summary>
    public override async Task Visit(HardwareSetupInformationCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      if (this._incompatible)
      {
        await this.OnCommandNotSupported((IVisitableCommandAsync) command);
      }
      else
      {
        HardwareSetupInformationModel setupInformationModel = new HardwareSetupInformationModel()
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
          CallContext = this._callContextInfo
        };
        await this._communicator.SendAsync<HardwareSetupInformationModel>("api/commands/hardware/getsetupinformation", setupInformationModel);
      }
    }

    /// <summary>
    /// Asks for the absolute PTZ position of one device; only the device ID, token and call context
    /// are sent.
    /// </summary>
    public override async Task Visit(GetAbsolutePtzPositionCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      if (this._incompatible)
      {
        await this.OnCommandNotSupported((IVisitableCommandAsync) command);
      }
      else
      {
        GetAbsolutePtzPositionModel absolutePtzPositionModel = new GetAbsolutePtzPositionModel()
        {
          DeviceId = command.DeviceId,
          Token = command.Token,
          CallContext = this._callContextInfo
        };
        await this._communicator.SendAsync<GetAbsolutePtzPositionModel>("api/commands/ptz/getabsoluteptzposition", absolutePtzPositionModel);
      }
    }

    /// <summary>
    /// Reserve, release and stop PTZ sessions all send the device ID together with the user token,
    /// which the command supplies separately from Token.
    /// </summary>
    public override async Task Visit(PtzReserveSessionCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      if (this._incompatible)
      {
        await this.OnCommandNotSupported((IVisitableCommandAsync) command);
      }
      else
      {
        PtzReserveSessionModel ptzReserveSessionModel = new PtzReserveSessionModel()
        {
          DeviceId = command.DeviceId,
          Token = command.Token,
          UserToken = command.UserToken,
          CallContext = this._callContextInfo
        };
        await this._communicator.SendAsync<PtzReserveSessionModel>("api/commands/ptz/reservesession", ptzReserveSessionModel);
      }
    }

    /// <summary>
    /// Mirror of the reserve overload on the "releasesession" route, with the same three command
    /// fields copied.
    /// </summary>
    public override async Task Visit(PtzReleaseSessionCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      if (this._incompatible)
      {
        await this.OnCommandNotSupported((IVisitableCommandAsync) command);
      }
      else
      {
        PtzReleaseSessionModel releaseSessionModel = new PtzReleaseSessionModel()
        {
          DeviceId = command.DeviceId,
          Token = command.Token,
          UserToken = command.UserToken,
          CallContext = this._callContextInfo
        };
        await this._communicator.SendAsync<PtzReleaseSessionModel>("api/commands/ptz/releasesession", releaseSessionModel);
      }
    }

    /// <summary>
    /// Same field set as reserve and release, sent to the "stopsession" route.
    /// </summary>
    public override async Task Visit(PtzStopSessionCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      if (this._incompatible)
      {
        await this.OnCommandNotSupported((IVisitableCommandAsync) command);
      }
      else
      {
        PtzStopSessionModel ptzStopSessionModel = new PtzStopSessionModel()
        {
          DeviceId = command.DeviceId,
          Token = command.Token,
          UserToken = command.UserToken,
          CallContext = this._callContextInfo
        };
        await this._communicator.SendAsync<PtzStopSessionModel>("api/commands/ptz/stopsession", ptzStopSessionModel);
      }
    }

    /// <summary>
    /// Sends the device and recorder IDs so the recorder can synchronize that device's presets.
    /// </summary>
    public override async Task Visit(SynchronizeDevicePresetsCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      if (this._incompatible)
      {
        await this.OnCommandNotSupported((IVisitableCommandAsync) command);
      }
      else
      {
        SynchronizeDevicePresetsModel synchronizeDevicePresetsModel = new SynchronizeDevicePresetsModel()
        {
          DeviceId = command.DeviceId,
          Token = command.Token,
          RecorderId = command.RecorderId,
          CallContext = this._callContextInfo
        };
        await this._communicator.SendAsync<SynchronizeDevicePresetsModel>("api/commands/ptz/synchronizedevicepresets", synchronizeDevicePresetsModel);
      }
    }

    /// <summary>
    /// Covers several database operations in one model; which one is meant is given by the
    /// converted DatabaseOperationType, and fields not used by that operation are still copied.
    /// </summary>
    public override async Task Visit(DatabaseOperationCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      if (this._incompatible)
      {
        await this.OnCommandNotSupported((IVisitableCommandAsync) command);
      }
      else
      {
        // Converts the command's operation type to the wire enum before the model is built.
        DatabaseOperationDto toDatabaseOperationDto = DtoConvert.ToDatabaseOperationDto(command.DatabaseOperationType);
        // Both ID sequences are copied into arrays so that the model holds a fixed snapshot; a
        // null DeviceIds or TrackIds makes ToArray throw ArgumentNullException before anything is
        // sent.
        Guid[] array1 = command.DeviceIds.ToArray<Guid>();
        Guid[] array2 = command.TrackIds.ToArray<Guid>();
        DatabaseOperationModel databaseOperationModel = new DatabaseOperationModel()
        {
          ArchiveDefinition = command.ArchiveDefinition,
          ArchiveId = command.ArchiveId,
          DatabaseOperation = toDatabaseOperationDto,
          DeviceId = command.DeviceId,
          DeviceIds = (IEnumerable<Guid>) array1,
          NewPath = command.NewPath,
          Path = command.Path,
          RecorderId = command.RecorderId,
          StorageId = command.StorageId,
          Token = command.Token,
          TrackIds = (IEnumerable<Guid>) array2,
          CallContext = this._callContextInfo
        };
        await this._communicator.SendAsync<DatabaseOperationModel>("api/commands/database/databaseoperation", databaseOperationModel);
      }
    }

    /// <summary>
    /// Sends the hardware ID and the timeout in seconds, as given by the command, to the
    /// prepare-move route.
    /// </summary>
    public override async Task Visit(PrepareMoveHardwareCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      if (this._incompatible)
      {
        await this.OnCommandNotSupported((IVisitableCommandAsync) command);
      }
      else
      {
        PrepareMoveHardwareModel hardwareModel = new PrepareMoveHardwareModel()
        {
          Token = command.Token,
          HardwareId = command.HardwareId,
          TimeoutSeconds = command.TimeoutSeconds,
          CallContext = this._callContextInfo
        };
        await this._communicator.SendAsync<PrepareMoveHardwareModel>("api/commands/hardware/preparemove", hardwareModel);
      }
    }

    /// <summary>
    /// Sends the new password and the target user name for one hardware ID in the request model.
    /// </summary>
    public override async Task Visit(ChangeHardwarePasswordCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      if (this._incompatible)
      {
        await this.OnCommandNotSupported((IVisitableCommandAsync) command);
      }
      else
      {
        ChangeHardwarePasswordModel passwordModel = new ChangeHardwarePasswordModel()
        {
          Token = command.Token,
          HardwareId = command.HardwareId,
          NewPassword = command.NewPassword,
          TargetUserName = command.TargetUserName,
          CallContext = this._callContextInfo
        };
        await this._communicator.SendAsync<ChangeHardwarePasswordModel>("api/commands/hardware/changehardwarepassword", passwordModel);
      }
    }

    /// <summary>
    /// Only the hardware ID is needed to read its network settings.
    /// </summary>
    public override async Task Visit(GetHardwareNetworkSettingsCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      if (this._incompatible)
      {
        await this.OnCommandNotSupported((IVisitableCommandAsync) command);
      }
      else
      {
        GetHardwareNetworkSettingsModel networkSettingsModel = new GetHardwareNetworkSettingsModel()
        {
          Token = command.Token,
          HardwareId = command.HardwareId,
          CallContext = this._callContextInfo
        };
        await this._communicator.SendAsync<GetHardwareNetworkSettingsModel>("api/commands/hardware/gethardwarenetworksettings", networkSettingsModel);
      }
    }

    /// <summary>
    /// Copies the address, port, gateway and subnet mask exactly as the command holds them.
    /// </summary>
    public override async Task Visit(SetHardwareNetworkSettingsCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      if (this._incompatible)
      {
        await this.OnCommandNotSupported((IVisitableCommandAsync) command);
      }
      else
      {
        SetHardwareNetworkSettingsModel networkSettingsModel = new SetHardwareNetworkSettingsModel()
        {
          Token = command.Token,
          HardwareId = command.HardwareId,
          HardwareAddress = command.HardwareAddress,
          HardwarePort = command.HardwarePort,
          DefaultGateway = command.DefaultGateway,
          SubnetMask = command.SubnetMask,
          CallContext = this._callContextInfo
        };
        await this._communicator.SendAsync<SetHardwareNetworkSettingsModel>("api/commands/hardware/sethardwarenetworksettings", networkSettingsModel);
      }
    }

    /// <summary>
    /// Queries the users configured on one piece of hardware, identified by its ID.
    /// </summary>
    public override async Task Visit(GetHardwareUsersCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      if (this._incompatible)
      {
        await this.OnCommandNotSupported((IVisitableCommandAsync) command);
      }
      else
      {
        GetHardwareUsersModel hardwareUsersModel = new GetHardwareUsersModel()
        {
          Token = command.Token,
          HardwareId = command.HardwareId,
          CallContext = this._callContextInfo
        };
        await this._communicator.SendAsync<GetHardwareUsersModel>("api/commands/hardware/gethardwareusers", hardwareUsersModel);
      }
    }

    /// <summary>
    /// Identifies the user to delete by hardware ID and user name.
    /// </summary>
    public override async Task Visit(DeleteHardwareUserCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      if (this._incompatible)
      {
        await this.OnCommandNotSupported((IVisitableCommandAsync) command);
      }
      else
      {
        DeleteHardwareUserModel hardwareUserModel = new DeleteHardwareUserModel()
        {
          Token = command.Token,
          CallContext = this._callContextInfo,
          HardwareId = command.HardwareId,
          UserName = command.UserName
        };
        await this._communicator.SendAsync<DeleteHardwareUserModel>("api/commands/hardware/deletehardwareuser", hardwareUserModel);
      }
    }

    /// <summary>
    /// Sends the device address, recorder ID and timeout so the recorder can ping the device.
    /// </summary>
    public override async Task Visit(PingDeviceCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      if (this._incompatible)
      {
        await this.OnCommandNotSupported((IVisitableCommandAsync) command);
      }
      else
      {
        PingDeviceModel pingDeviceModel = new PingDeviceModel()
        {
          Token = command.Token,
          CallContext = this._callContextInfo,
          DeviceAddress = command.DeviceAddress,
          RecorderId = command.RecorderId,
          Timeout = command.Timeout
        };
        await this._communicator.SendAsync<PingDeviceModel>("api/commands/hardware/pingdevice", pingDeviceModel);
      }
    }

    /// <summary>
    /// The hardware user is converted with HardwareUserModel.FromHardwareUser, the same conversion
    /// used for the initial-user setup further down.
    /// </summary>
    public override async Task Visit(AddHardwareUserCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      if (this._incompatible)
      {
        await this.OnCommandNotSupported((IVisitableCommandAsync) command);
      }
      else
      {
        AddHardwareUserModel addHardwareUserModel = new AddHardwareUserModel()
        {
          CallContext = this._callContextInfo,
          Token = command.Token,
          HardwareId = command.HardwareId,
          HardwareUser = HardwareUserModel.FromHardwareUser(command.HardwareUser)
        };
        await this._communicator.SendAsync<AddHardwareUserModel>("api/commands/hardware/addhardwareuser", addHardwareUserModel);
      }
    }

    /// <summary>
    /// The model is built by FromCommand; the incompatibility flag is not checked here.
    /// </summary>
    public override async Task Visit(QueryDeviceEvidenceLockSizesCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      QueryDeviceEvidenceLockSizesModel deviceEvidenceLockSizes = QueryDeviceEvidenceLockSizesModel.FromCommand(command);
      // Call context and token are assigned after FromCommand, so these values are the ones sent
      // whatever FromCommand put in them.
      deviceEvidenceLockSizes.CallContext = this._callContextInfo;
      deviceEvidenceLockSizes.Token = command.Token;
      await this._communicator.SendAsync<QueryDeviceEvidenceLockSizesModel>("api/commands/database/querydeviceevidencelocksizes", deviceEvidenceLockSizes);
    }

    /// <summary>
    /// Same build-then-override pattern as the evidence lock size query, sent to the
    /// "evidencelockonoldrecorder" route.
    /// </summary>
    public override async Task Visit(EvidenceLockOnOldRecorderCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      EvidenceLockOnOldRecorderModel recorderModel = EvidenceLockOnOldRecorderModel.FromCommand(command);
      recorderModel.CallContext = this._callContextInfo;
      recorderModel.Token = command.Token;
      await this._communicator.SendAsync<EvidenceLockOnOldRecorderModel>("api/commands/database/evidencelockonoldrecorder", recorderModel);
    }

    /// <summary>
    /// Variant of the previous overload that uses its own command type, model and
    /// "evidencelockonoldrecorder2" route, with the same assignment order.
    /// </summary>
    public override async Task Visit(EvidenceLockOnOldRecorderCommand2 command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      EvidenceLockOnOldRecorder2Model recorder2Model = EvidenceLockOnOldRecorder2Model.FromCommand(command);
      recorder2Model.CallContext = this._callContextInfo;
      recorder2Model.Token = command.Token;
      await this._communicator.SendAsync<EvidenceLockOnOldRecorder2Model>("api/commands/database/evidencelockonoldrecorder2", recorder2Model);
    }

    /// <summary>
    /// Sets up the first hardware user by sending the recorder ID, hardware URI, driver number and
    /// secure port, together with the converted user.
    /// </summary>
    public override async Task Visit(SetupInitialHardwareUserCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      if (this._incompatible)
      {
        await this.OnCommandNotSupported((IVisitableCommandAsync) command);
      }
      else
      {
        HardwareInitialSetupModel initialSetupModel = new HardwareInitialSetupModel()
        {
          CallContext = this._callContextInfo,
          Token = command.Token,
          RecorderId = command.RecorderId,
          HardwareUri = command.HardwareUri,
          DriverNumber = command.DriverNumber,
          HardwareUser = HardwareUserModel.FromHardwareUser(command.HardwareUser),
          SecurePort = command.SecurePort
        };
        await this._communicator.SendAsync<HardwareInitialSetupModel>("api/commands/hardware/setupinitialhardwareuser", initialSetupModel);
      }
    }

    /// <summary>
    /// Only the hardware ID and a file ID are sent, so the file must already be known to the
    /// recorder under that ID, for example after a file upload.
    /// </summary>
    public override async Task Visit(FirmwareUpgradeCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      if (this._incompatible)
      {
        await this.OnCommandNotSupported((IVisitableCommandAsync) command);
      }
      else
      {
        FirmwareUpgradeModel firmwareUpgradeModel = new FirmwareUpgradeModel()
        {
          CallContext = this._callContextInfo,
          Token = command.Token,
          HardwareId = command.HardwareId,
          FileId = command.FileId
        };
        await this._communicator.SendAsync<FirmwareUpgradeModel>("api/commands/hardware/firmwareupgrade", firmwareUpgradeModel);
      }
    }

    /// <summary>
    /// Sends a stream as a multipart request through SendRawAsync instead of a single JSON model.
    /// </summary>
    public override async Task Visit(FileUploadCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      if (this._incompatible)
      {
        await this.OnCommandNotSupported((IVisitableCommandAsync) command);
      }
      else
      {
        // This model carries only the token and call context; it becomes the JSON part of the
        // multipart body.
        FileUploadModel fileUploadModel = new FileUploadModel()
        {
          CallContext = this._callContextInfo,
          Token = command.Token
        };
        string fileStorageFolderPath = ServerConfig.FileStorageFolderPath;
        // The stream stays open until the awaited send finishes, because the await is inside the
        // using block; it is disposed after SendRawAsync completes or throws.
        using (Stream stream = command.Storage.CreateStream())
        {
          // Multipart body with two parts: the JSON model first, then the file stream.
          MultipartFormDataContent content = new MultipartFormDataContent();
          // The model is serialized as JSON with JsonMediaTypeFormatter, whatever the communicator
          // uses for SendAsync.
          ObjectContent<FileUploadModel> objectContent = new ObjectContent<FileUploadModel>(fileUploadModel, (MediaTypeFormatter) new JsonMediaTypeFormatter());
          // When the command has an UploadProgress target, the stream is wrapped in
          // StreamContentWithProgress so the upload can be reported; otherwise a plain
          // StreamContent is used.
          HttpContent streamContent = command.UploadProgress != null ? (HttpContent) new StreamContentWithProgress(stream, command.UploadProgress) : new StreamContent(stream);
          content.Add((HttpContent) objectContent);
          // The stream part is named "payload" with file name "firmware"; the receiving route
          // reads the file by these names, so changing them changes the request format.
          content.Add(streamContent, "payload", "firmware");
          await this._communicator.SendRawAsync("api/commands/hardware/fileupload", (HttpContent) content);
        }
      }
    }

    /// <summary>
    /// Sends the file ID so the recorder can report whether that file is present.
    /// </summary>
    public override async Task Visit(CheckFilePresentOnRecorderCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      if (this._incompatible)
      {
        await this.OnCommandNotSupported((IVisitableCommandAsync) command);
      }
      else
      {
        CheckFilePresentOnRecorderModel presentOnRecorderModel = new CheckFilePresentOnRecorderModel()
        {
          CallContext = this._callContextInfo,
          Token = command.Token,
          FileId = command.FileId
        };
        await this._communicator.SendAsync<CheckFilePresentOnRecorderModel>("api/commands/hardware/checkfileonrecorder", presentOnRecorderModel);
      }
    }

    /// <summary>
    /// Sends the hardware ID and address for an external recorder registration check.
    /// </summary>
    public override async Task Visit(CheckExternalRecorderRegistrationCommand command)
    {
      if (command == null)
        throw new ArgumentNullException(nameof (command));
      if (this._incompatible)
      {
        await this.OnCommandNotSupported((IVisitableCommandAsync) command);
      }
      else
      {
        CheckExternalRecorderRegistrationModel registrationModel = new CheckExternalRecorderRegistrationModel()
        {
          CallContext = this._callContextInfo,
          Token = command.Token,
          HardwareId = command.HardwareId,
          Address = command.Address
        };
        await this._communicator.SendAsync<CheckExternalRecorderRegistrationModel>("api/commands/hardware/checkexternalrecorderregistration", registrationModel);
      }
    }
  }
}
