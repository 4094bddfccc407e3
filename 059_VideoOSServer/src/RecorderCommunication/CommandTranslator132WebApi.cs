/*
 * Turns command objects into request models and posts each one to a fixed relative route through
 * an ICommunicator. Translate is the entry point: a command that supports async visiting calls
 * back into the Visit overload for its concrete type, and a command that doesn't is reported as a
 * failure straight away. Each handler rejects a null command, builds a model that copies the
 * command's Token and data, attaches the shared call context held by the instance, and awaits
 * SendAsync. Most handlers first check the incompatible flag and go to the not-supported path
 * instead of sending. The first five handlers don't check it and always send.
 */
#pragma warning disable

 

using System;

using System.Collections.Generic;

using System.Linq;

using System.Threading.Tasks;

using VideoOS.Common.Integration;

using VideoOS.Common.Integration.Command;

using VideoOS.Common.Integration.Communication;

using VideoOS.Common.Integration.Communication.Internal;

using VideoOS.Common.Integration.WebApi.Models.Recorder;



namespace VideoOS.Server.RecorderCommunication;



/// <summary>
/// A new instance is built for each Translate call, so the communicator, call context and flag only
/// live for one command.
/// </summary>
internal sealed class CommandTranslator132WebApi : CommonCommandVisitorBaseAsync
{
    /// <summary>
    /// Every handler sends through this communicator. Failures from SendAsync are not caught here,
    /// so they reach whoever awaited Translate.
    /// </summary>
    private readonly ICommunicator _communicator;

    /// <summary>
    /// Set as CallContext on every model this class builds. In the bulk event handler it is the
    /// outer context only, since each packaged event gets its own context.
    /// </summary>
    private readonly CommunicationCallContextDto _callContextInfo;

    /// <summary>
    /// Only the constructor assigns this. When true, the handlers that check it send nothing and
    /// take the not-supported path instead.
    /// </summary>
    private bool _incompatible;

    /// <summary>
    /// The not-supported delegate goes to the base class, which keeps it. The other three arguments
    /// are stored for the handlers.
    /// </summary>
    public CommandTranslator132WebApi(ICommunicator communicator, CommunicationCallContextDto callContextInfo, bool incompatible, Func<IVisitableCommandAsync, Task> onCommandNotSupported)
        : base(onCommandNotSupported)
    {
        _callContextInfo = callContextInfo;
        _incompatible = incompatible;
        _communicator = communicator;
    }

    /// <summary>
    /// Returns true when the command was dispatched and the failure delegate never ran during
    /// AcceptAsync. Example: a visitable command with incompatible set to false reaches a handler
    /// that sends normally, so the flag stays false and the result is true. Exceptions thrown while
    /// sending propagate and produce no result.
    /// </summary>
    public static async Task<bool> Translate(ICommunicator communicator, CommandBase command, CommunicationCallContextDto callContextInfo, bool incompatible)
    {
        // A local captured by the delegate below. Because AcceptAsync is awaited, the flag is read
        // only after dispatch has finished.
        bool translationFailed = false;
        // A command that isn't IVisitableCommandAsync can't be dispatched at all, so it counts as
        // untranslatable without calling the communicator.
        if (command is IVisitableCommandAsync visitableCommand)
        {
            // The delegate only records the failure and returns a completed task. How the command
            // is handled beyond that is left to the caller through the returned bool.
            await visitableCommand.AcceptAsync(new CommandTranslator132WebApi(communicator, callContextInfo, incompatible, delegate
            {
                translationFailed = true;
                return Task.CompletedTask;
            }));
        }
        else
        {
            translationFailed = true;
        }
        // Inverted so that true means the command was handed on rather than rejected.
        return !translationFailed;
    }

    public override async Task Visit(TriggerCustomEventBulkCommand command)
    {
        if (command == null)
        {
            throw new ArgumentNullException("command");
        }
        // Each package in the bulk command becomes one DTO. An empty Commands sequence gives an
        // empty list, which is still sent.
        List<TriggerEventCommandPackageDto> eventCommands = new List<TriggerEventCommandPackageDto>();
        foreach (VideoOS.Common.Integration.Command.CommandPackage commandPackage in command.Commands)
        {
            // The package's own caller identity (SID, domain account name and IP address) is
            // copied into a fresh context. Each event therefore keeps the originator of that
            // event, not the context of this translator. A package with a null CallContextInfo
            // throws NullReferenceException here before anything is sent.
            eventCommands.Add(new TriggerEventCommandPackageDto(commandPackage.CommandBase, new CommunicationCallContextDto(commandPackage.CallContextInfo.UserSid, commandPackage.CallContextInfo.UserDomainAccountName, commandPackage.CallContextInfo.LocationIPAddress)));
        }
        // The bulk model carries the outer Token and call context alongside the per-event list.
        BulkEventModel model = new BulkEventModel
        {
            Token = ((CommandBase)command).Token,
            EventCommands = eventCommands,
            CallContext = _callContextInfo
        };
        await _communicator.SendAsync("api/commands/events/triggercustomeventbulk", model);
    }

    public override async Task Visit(TriggerEventAsGlobalCommand command)
    {
        if (command == null)
        {
            throw new ArgumentNullException("command");
        }
        // The single trigger event is converted with TriggerEventDto.Create, and SourceId is
        // passed along next to it.
        GlobalEventModel model = new GlobalEventModel
        {
            Token = ((CommandBase)command).Token,
            SourceId = command.SourceId,
            EventCommand = TriggerEventDto.Create(command.TriggerEvent),
            CallContext = _callContextInfo
        };
        await _communicator.SendAsync("api/commands/events/triggerglobalevent", model);
    }

    public override async Task Visit(ExecuteRuleActionsCommand command)
    {
        if (command == null)
        {
            throw new ArgumentNullException("command");
        }
        // The DTO array is sized to the request array and filled by index, so order and count
        // match. For example, three requests give three DTOs in the same positions. A null request
        // array throws NullReferenceException on Length.
        RuleActionExecutionRequestDto[] ruleActionExecutionRequestDtos = new RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];
        for (int i = 0; i < command.RuleActionExecutionRequests.Length; i++)
        {
            ruleActionExecutionRequestDtos[i] = RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[i]);
        }
        ExecuteRuleActionsModel model = new ExecuteRuleActionsModel
        {
            Token = ((CommandBase)command).Token,
            SourceId = command.SourceId,
            RuleActionExecutionRequest = ruleActionExecutionRequestDtos,
            SenderUtcTime = command.SenderUtcTime,
            CallContext = _callContextInfo
        };
        await _communicator.SendAsync("api/commands/recorder/executeruleactions", model);
    }

    public override async Task Visit(ServerFileSystemOperationCommand command)
    {
        if (command == null)
        {
            throw new ArgumentNullException("command");
        }
        // The server type and the operation are mapped to their DTO forms before the model is
        // built. The mapping happens only inside these extension methods.
        ServerFileSystemServerTypeDto serverType = command.ServerType.ToServerFileSystemServerTypeDto();
        ServerFileSystemOperationDto operation = command.Operation.ToServerFileSystemOperationDto();
        PerformFileSystemOperationModel model = new PerformFileSystemOperationModel
        {
            Token = ((CommandBase)command).Token,
            ServerId = command.ServerId,
            Operation = operation,
            ServerType = serverType,
            Path = command.Path,
            CallContext = _callContextInfo
        };
        await _communicator.SendAsync("api/commands/recorder/performfilesystemoperation", model);
    }

    public override async Task Visit(ActivateArchivingCommand command)
    {
        if (command == null)
        {
            throw new ArgumentNullException("command");
        }
        // Only the archive storage id is forwarded, besides Token and context.
        ActivateArchiveModel model = new ActivateArchiveModel
        {
            Token = ((CommandBase)command).Token,
            ArchiveStorageId = command.ArchiveStorageId,
            CallContext = _callContextInfo
        };
        await _communicator.SendAsync("api/commands/database/activatearchiving", model);
    }

    public override async Task Visit(RecorderAttachCommand command)
    {
        if (command == null)
        {
            throw new ArgumentNullException("command");
        }
        // When the flag is set, the command is handed to the base class's not-supported handler
        // and the method returns. Nothing is posted to the attach route in that case.
        if (_incompatible)
        {
            await OnCommandNotSupported(command);
            return;
        }
        // The attach request carries nothing but the Token and the call context.
        RecorderAttachModel model = new RecorderAttachModel
        {
            CallContext = _callContextInfo,
            Token = ((CommandBase)command).Token
        };
        await _communicator.SendAsync("api/commands/recorder/attach", model);
    }

    public override async Task Visit(HardwareScanCommand command)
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
        // Scan settings are forwarded as the XML strings the command already holds, without
        // parsing. Only the operation is converted, through ToHardwareScanOperationDto.
        HardwareScanModel model = new HardwareScanModel
        {
            Token = ((CommandBase)command).Token,
            RecorderId = command.RecorderId,
            SessionId = command.SessionId,
            UseDefaultCredentials = command.UseDefaultCredentials,
            CredentialsXml = command.CredentialsXml,
            AddressIntervalsXml = command.AddressIntervalsXml,
            AddressDriverPairsXml = command.AddressDriverPairsXml,
            PrioritizedDriversXml = command.PrioritizedDriversXml,
            SelectedDriversXml = command.SelectedDriversXml,
            HostedScanParametersXml = command.HostedScanParametersXml,
            HardwareScanOperationDto = command.Operation.ToHardwareScanOperationDto(),
            CallContext = _callContextInfo
        };
        await _communicator.SendAsync("api/commands/hardware/scan", model);
    }

    public override async Task Visit(ReplaceHardwareUpdateSystemConfigurationCommand command)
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
        // The configuration data set and timestamps are read through the
        // UpdateSystemConfigurationCommand view of this command. The model type is the same as for
        // a plain update, but the route differs, so the server can tell a hardware replacement
        // from a regular update.
        SystemConfigurationModel model = new SystemConfigurationModel(((UpdateSystemConfigurationCommand)command).SystemConfigurationDto.DataSet)
        {
            Token = ((CommandBase)command).Token,
            LastUpdate = ((UpdateSystemConfigurationCommand)command).SystemConfigurationDto.LastUpdate,
            NextUpdate = ((UpdateSystemConfigurationCommand)command).SystemConfigurationDto.NextUpdate,
            CallContext = _callContextInfo
        };
        await _communicator.SendAsync("api/commands/configuration/replacehardware", model);
    }

    public override async Task Visit(UpdateSystemConfigurationCommand command)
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
        // The model is constructed from the configuration DataSet. LastUpdate and NextUpdate then
        // mark the time window this update covers.
        SystemConfigurationModel model = new SystemConfigurationModel(command.SystemConfigurationDto.DataSet)
        {
            Token = ((CommandBase)command).Token,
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
            throw new ArgumentNullException("command");
        }
        if (_incompatible)
        {
            await OnCommandNotSupported(command);
            return;
        }
        // This follows the same construction as the system configuration update, but uses the
        // security configuration's DataSet and timestamps and the securityupdate route.
        SecurityConfigurationModel model = new SecurityConfigurationModel(command.SecurityConfigurationDto.DataSet)
        {
            Token = ((CommandBase)command).Token,
            LastUpdate = command.SecurityConfigurationDto.LastUpdate,
            NextUpdate = command.SecurityConfigurationDto.NextUpdate,
            CallContext = _callContextInfo
        };
        await _communicator.SendAsync("api/commands/configuration/securityupdate", model);
    }

    public override async Task Visit(UpdateUserSecurityTokensCommand command)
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
        // The security tokens DTO from the command is placed on the model as the same reference,
        // with no conversion.
        SecurityUserTokensModel model = new SecurityUserTokensModel
        {
            Token = ((CommandBase)command).Token,
            SecurityTokensDto = command.SecurityTokensDto,
            CallContext = _callContextInfo
        };
        await _communicator.SendAsync("api/commands/configuration/securityupdatetokens", model);
    }

    public override async Task Visit(HardwareSetupInformationCommand command)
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
        // The command's Uri becomes Address. The credentials and driver settings are copied field
        // by field with no checks, so whatever the command holds is what gets sent.
        HardwareSetupInformationModel model = new HardwareSetupInformationModel
        {
            Token = ((CommandBase)command).Token,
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

    public override async Task Visit(GetAbsolutePtzPositionCommand command)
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
        // Only the device id identifies the PTZ device whose absolute position is requested.
        GetAbsolutePtzPositionModel model = new GetAbsolutePtzPositionModel
        {
            Token = ((CommandBase)command).Token,
            DeviceId = command.DeviceId,
            CallContext = _callContextInfo
        };
        await _communicator.SendAsync("api/commands/ptz/getabsoluteptzposition", model);
    }

    public override async Task Visit(PtzReserveSessionCommand command)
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
        // Reserve, release and stop build identical shapes of model (DeviceId plus UserToken) and
        // differ only in model type and route. The UserToken ties the request to the session
        // holder.
        PtzReserveSessionModel model = new PtzReserveSessionModel
        {
            Token = ((CommandBase)command).Token,
            DeviceId = command.DeviceId,
            UserToken = command.UserToken,
            CallContext = _callContextInfo
        };
        await _communicator.SendAsync("api/commands/ptz/reservesession", model);
    }

    public override async Task Visit(PtzReleaseSessionCommand command)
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
        PtzReleaseSessionModel model = new PtzReleaseSessionModel
        {
            Token = ((CommandBase)command).Token,
            DeviceId = command.DeviceId,
            UserToken = command.UserToken,
            CallContext = _callContextInfo
        };
        await _communicator.SendAsync("api/commands/ptz/releasesession", model);
    }

    public override async Task Visit(PtzStopSessionCommand command)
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
        PtzStopSessionModel model = new PtzStopSessionModel
        {
            Token = ((CommandBase)command).Token,
            DeviceId = command.DeviceId,
            UserToken = command.UserToken,
            CallContext = _callContextInfo
        };
        await _communicator.SendAsync("api/commands/ptz/stopsession", model);
    }

    public override async Task Visit(SynchronizeDevicePresetsCommand command)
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
        // Both RecorderId and DeviceId are sent, so the preset sync is aimed at one device on one
        // recorder.
        SynchronizeDevicePresetsModel model = new SynchronizeDevicePresetsModel
        {
            Token = ((CommandBase)command).Token,
            RecorderId = command.RecorderId,
            DeviceId = command.DeviceId,
            CallContext = _callContextInfo
        };
        await _communicator.SendAsync("api/commands/ptz/synchronizedevicepresets", model);
    }

    public override async Task Visit(DatabaseOperationCommand command)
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
        // The operation type is mapped to its DTO enum before the model is built.
        DatabaseOperationDto databaseOperation = command.DatabaseOperationType.ToDatabaseOperationDto();
        // ToArray turns both id sequences into arrays for the model. If either sequence is null,
        // Enumerable.ToArray throws ArgumentNullException, and nothing is sent.
        Guid[] deviceIds = command.DeviceIds.ToArray();
        Guid[] trackIds = command.TrackIds.ToArray();
        DatabaseOperationModel model = new DatabaseOperationModel
        {
            Token = ((CommandBase)command).Token,
            ArchiveDefinition = command.ArchiveDefinition,
            ArchiveId = command.ArchiveId,
            DatabaseOperation = databaseOperation,
            DeviceId = command.DeviceId,
            DeviceIds = deviceIds,
            NewPath = command.NewPath,
            Path = command.Path,
            RecorderId = command.RecorderId,
            StorageId = command.StorageId,
            TrackIds = trackIds,
            CallContext = _callContextInfo
        };
        await _communicator.SendAsync("api/commands/database/databaseoperation", model);
    }

    public override async Task Visit(PrepareMoveHardwareCommand command)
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
        // TimeoutSeconds is forwarded as given, with no range check in this method.
        PrepareMoveHardwareModel model = new PrepareMoveHardwareModel
        {
            Token = ((CommandBase)command).Token,
            HardwareId = command.HardwareId,
            TimeoutSeconds = command.TimeoutSeconds,
            CallContext = _callContextInfo
        };
        await _communicator.SendAsync("api/commands/hardware/preparemove", model);
    }

    public override async Task Visit(ChangeHardwarePasswordCommand command)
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
        // The new password is placed on the model as plain data, keyed by HardwareId, and posted
        // to the hardware route.
        ChangeHardwarePasswordModel model = new ChangeHardwarePasswordModel
        {
            Token = ((CommandBase)command).Token,
            HardwareId = command.HardwareId,
            NewPassword = command.NewPassword,
            CallContext = _callContextInfo
        };
        await _communicator.SendAsync("api/commands/hardware/changehardwarepassword", model);
    }
}
