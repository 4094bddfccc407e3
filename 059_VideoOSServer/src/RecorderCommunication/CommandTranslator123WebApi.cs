/*
 * Translates command objects into blocking web API requests to a recorder. Translate wraps a
 * command in this visitor, and each Visit overload copies the command's fields into a request
 * model. It stamps that model with the call context captured at construction and posts it to a
 * fixed relative route through the communicator, waiting for the send to finish. When the
 * incompatibility flag is set, most overloads report the command through the unsupported-command
 * callback instead of sending it. The five event, rule-action, file-system and archiving overloads
 * skip that check and always send. The callback is also how Translate learns of failure: it sets a
 * captured local that becomes the boolean result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Communication.Internal;
using VideoOS.Common.Integration.WebApi.Models.Recorder;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Translate a command to a web api method
    /// </summary>
    public class CommandTranslator123WebApi : CommonCommandVisitorBase
    {
        /// <summary>
        /// Channel used by every Visit overload to post its model; set once in the constructor and
        /// shared by all requests made through this instance.
        /// </summary>
        private ICommunicator _communicator;
        /// <summary>
        /// Caller context attached to each outgoing model as CallContext; the bulk event overload
        /// also builds separate per-item contexts from each inner command.
        /// </summary>
        private CommunicationCallContextDto _callContextInfo;
        /// <summary>
        /// When true, the overloads that check it call OnCommandNotSupported and return without
        /// sending anything; the first five overloads ignore it.
        /// </summary>
        private bool _incompatible;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="communicator">Communicator to use when sending command</param>
        /// <param name="callContextInfo">Call context information</param>
        /// <param name="incompatible">Indicates if the remote server is incompatible (version, product, etc)</param>
        /// <param name="onCommandNotSupported">Method that handles unsupported commands</param>
        public CommandTranslator123WebApi(ICommunicator communicator, CommunicationCallContextDto callContextInfo, bool incompatible, Action<IVisitableCommand> onCommandNotSupported) : base(onCommandNotSupported)
        {
            // The callback goes to the base, which exposes it as OnCommandNotSupported; the three
            // other values are kept for the Visit overloads, which read them but never change
            // them.
            _callContextInfo = callContextInfo;
            _incompatible = incompatible;
            _communicator = communicator;
        }

        /// <summary>
        /// Translate a command object to something the data receiver can handle
        /// </summary>
        /// <param name="communicator">Communicator to use when sending command</param>
        /// <param name="command">Object to translate</param>
        /// <param name="callContextInfo">Call context information</param>
        /// <param name="incompatible">Indicates if the remote server is incompatible (version, product, etc)</param>
        public static bool Translate(ICommunicator communicator, CommandBase command, CommunicationCallContextDto callContextInfo, bool incompatible)
        {
            // Stays false unless the unsupported callback fires or the command cannot be visited;
            // an exception thrown by a send escapes this method instead of setting it.
            bool translationFailed = false;
            // Only commands implementing IVisitableCommand can dispatch to the matching Visit
            // overload; anything else, including a null command, takes the else branch.
            var visitableCommand = command as IVisitableCommand;
            if (visitableCommand != null)
            {
                // Accept picks the Visit overload for the command's runtime type, so the request
                // is sent during this call. The lambda closes over translationFailed, so any
                // OnCommandNotSupported call sets the local read below. Example: a
                // RecorderAttachCommand with incompatible true makes the callback run, and
                // Translate returns false.
                visitableCommand.Accept(
                    new CommandTranslator123WebApi(communicator, callContextInfo, incompatible, c => { translationFailed = true; }));
            }
            else
            {
                // A non-visitable command is counted as a failed translation without touching the
                // communicator.
                translationFailed = true;
            }
            // Returns true when the command was handed to a Visit overload that did not report it
            // unsupported, and false otherwise.
            return translationFailed ? false : true;
        }

        /// <inheritdoc/>
        public override void Visit(TriggerCustomEventBulkCommand command)
        {
            // The same null guard opens every overload, so a direct call with null fails before
            // any model is built or sent.
            if (command == null)
                throw new ArgumentNullException("command");

            // One package per inner command; each keeps its own user SID, domain account and IP
            // address rather than inheriting this translator's context.
            var dtoList = new List<TriggerEventCommandPackageDto>();
            // An empty Commands collection still produces a request, with an empty EventCommands
            // list.
            foreach(var item in command.Commands)
            {
                // A new call context DTO is built from each item's CallContextInfo fields, so an
                // item whose CallContextInfo is null throws here and nothing is sent.
                dtoList.Add(new TriggerEventCommandPackageDto(item.CommandBase, new CommunicationCallContextDto(item.CallContextInfo.UserSid, item.CallContextInfo.UserDomainAccountName, item.CallContextInfo.LocationIPAddress)));
            }

            // The outer CallContext is this translator's context, separate from the per-item
            // contexts inside EventCommands.
            var model = new BulkEventModel() {
                Token = command.Token,
                EventCommands = dtoList,
                CallContext = _callContextInfo
            };
            // Wait blocks until the send task finishes; if the task faults, Wait throws an
            // AggregateException out of Visit and Translate. The string result of the task is
            // never read.
            _communicator.Send<string, BulkEventModel>("api/commands/events/triggercustomeventbulk", model).Wait();
        }

        /// <inheritdoc/>
        public override void Visit(TriggerEventAsGlobalCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            // TriggerEventDto.Create converts the single wrapped event; SourceId and the token
            // pass through unchanged.
            var model = new GlobalEventModel()
            {
                Token = command.Token,

                SourceId = command.SourceId,
                EventCommand = TriggerEventDto.Create(command.TriggerEvent),

                CallContext = _callContextInfo
            };
            // This overload never checks the incompatibility flag, so a global event is sent even
            // to a server marked incompatible.
            _communicator.Send<string, GlobalEventModel>("api/commands/events/triggerglobalevent", model).Wait();
        }

        /// <inheritdoc/>
        public override void Visit(ExecuteRuleActionsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            // The DTO array has exactly the source array's length, so an empty source sends an
            // empty request list, and a null source throws before sending.
            var requests = new RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];
            for (int i = 0; i < command.RuleActionExecutionRequests.Length; i++)
            {
                // Each request is converted by index, so the order of the original requests is
                // kept in the model.
                requests[i] = RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[i]);
            }

            var model = new ExecuteRuleActionsModel()
            {
                Token = command.Token,

                SourceId = command.SourceId,
                RuleActionExecutionRequest = requests,
                SenderUtcTime = command.SenderUtcTime,

                CallContext = _callContextInfo
            };

            _communicator.Send<string, ExecuteRuleActionsModel>("api/commands/recorder/executeruleactions", model).Wait();
        }

        /// <inheritdoc/>
        public override void Visit(ServerFileSystemOperationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            // Both enums are mapped to their DTO forms before the model is built; these
            // conversions run before any request is made, so a failure in them sends nothing.
            var serverType = DtoConvert.ToServerFileSystemServerTypeDto(command.ServerType);
            var operation = DtoConvert.ToServerFileSystemOperationDto(command.Operation);

            var model = new PerformFileSystemOperationModel()
            {
                ServerId = command.ServerId,
                Operation = operation,
                ServerType = serverType,
                Path = command.Path,

                CallContext = _callContextInfo,
                Token = command.Token
            };
            _communicator.Send<string, PerformFileSystemOperationModel>("api/commands/recorder/performfilesystemoperation", model).Wait();
        }

        /// <inheritdoc/>
        public override void Visit(ActivateArchivingCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            // Only the archive storage ID, token and call context are sent; like the overloads
            // above, this one sends regardless of the incompatibility flag.
            var model = new ActivateArchiveModel()
            {
                ArchiveStorageId = command.ArchiveStorageId,
                Token = command.Token,
                CallContext = _callContextInfo
            };
            _communicator.Send<string, ActivateArchiveModel>("api/commands/database/activatearchiving", model).Wait();
        }

        /// <inheritdoc/>
        public override void Visit(RecorderAttachCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            // From here on, each overload rejects commands for incompatible servers. The callback
            // sets Translate's failure flag, and the early return makes sure no request goes out.
            if (_incompatible)
            {
                OnCommandNotSupported(command); // Not supported
                return;
            }

            var model = new RecorderAttachModel()
            {
                CallContext = _callContextInfo,
                Token = command.Token
            };

            _communicator.Send<string, RecorderAttachModel>("api/commands/recorder/attach", model).Wait();
        }

        /// <inheritdoc/>
        public override void Visit(HardwareScanCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                OnCommandNotSupported(command); // Not supported
                return;
            }

            // Most fields are passed through as the command's XML or encrypted strings without
            // being parsed here; only Operation is converted to its DTO enum.
            var model = new HardwareScanModel()
            {
                AddressDriverPairsXml = command.AddressDriverPairsXml,
                AddressIntervalsXml = command.AddressIntervalsXml,
                CredentialsXmlEncrypted = command.CredentialsXmlEncrypted,
                HardwareScanOperationDto = DtoConvert.ToHardwareScanOperationDto(command.Operation),
                HostedScanParametersXmlEncrypted = command.HostedScanParametersXmlEncrypted,
                PrioritizedDriversXml = command.PrioritizedDriversXml,
                RecorderId = command.RecorderId,
                SelectedDriversXml = command.SelectedDriversXml,
                SessionId = command.SessionId,
                Token = command.Token,
                UseDefaultCredentials = command.UseDefaultCredentials,
                CallContext = _callContextInfo
            };

            _communicator.Send<string, HardwareScanModel>("api/commands/hardware/scan", model).Wait();
        }

        /// <inheritdoc/>
        public override void Visit(ReplaceHardwareUpdateSystemConfigurationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                OnCommandNotSupported(command); // Not supported
                return;
            }

            // The model takes the configuration DataSet through its constructor, and the update
            // timestamps are copied from the same DTO. A null SystemConfigurationDto throws here,
            // after the compatibility check.
            var model = new SystemConfigurationModel(command.SystemConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SystemConfigurationDto.LastUpdate,
                NextUpdate = command.SystemConfigurationDto.NextUpdate,
                CallContext = _callContextInfo
            };
            // Uses the same model type as the plain configuration update below; only the route
            // differs, replacehardware instead of update.
            _communicator.Send<string, SystemConfigurationModel>("api/commands/configuration/replacehardware", model).Wait();
        }

        /// <inheritdoc/>
        public override void Visit(UpdateSystemConfigurationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                OnCommandNotSupported(command); // Not supported
                return;
            }

            // Built exactly like the replace-hardware model above, so changes to one mapping
            // should usually be mirrored in the other.
            var model = new SystemConfigurationModel(command.SystemConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SystemConfigurationDto.LastUpdate,
                NextUpdate = command.SystemConfigurationDto.NextUpdate,
                CallContext = _callContextInfo
            };
            _communicator.Send<string, SystemConfigurationModel>("api/commands/configuration/update", model).Wait();
        }

        /// <inheritdoc/>
        public override void Visit(UpdateSecurityConfigurationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                OnCommandNotSupported(command); // Not supported
                return;
            }

            // Mirrors the system configuration mapping but reads from SecurityConfigurationDto and
            // goes to the security update route.
            var model = new SecurityConfigurationModel(command.SecurityConfigurationDto.DataSet)
            {
                Token = command.Token,
                LastUpdate = command.SecurityConfigurationDto.LastUpdate,
                NextUpdate = command.SecurityConfigurationDto.NextUpdate,
                CallContext = _callContextInfo
            };
            _communicator.Send<string, SecurityConfigurationModel>("api/commands/configuration/securityupdate", model).Wait();
        }

        /// <inheritdoc/>
        public override void Visit(UpdateUserSecurityTokensCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                OnCommandNotSupported(command); // Not supported
                return;
            }

            // SecurityTokensDto is assigned as it stands, with no per-item conversion, unlike the
            // list and array mappings elsewhere in this class.
            var model = new SecurityUserTokensModel()
            {
                Token = command.Token,
                SecurityTokensDto = command.SecurityTokensDto,
                CallContext = _callContextInfo
            };
            _communicator.Send<string, SecurityUserTokensModel>("api/commands/configuration/securityupdatetokens", model).Wait();
        }

        /// <inheritdoc/>
        public override void Visit(HardwareSetupInformationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                OnCommandNotSupported(command); // Not supported
                return;
            }

            // The command's Uri goes into the model's Address property; credentials and driver
            // data are copied unchanged.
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
            _communicator.Send<string, HardwareSetupInformationModel>("api/commands/hardware/getsetupinformation", model).Wait();
        }

        /// <inheritdoc/>
        public override void Visit(GetAbsolutePtzPositionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                OnCommandNotSupported(command); // Not supported
                return;
            }

            // The PTZ overloads identify the target by DeviceId; this one sends no user token,
            // unlike the reserve, release and stop session overloads.
            var model = new GetAbsolutePtzPositionModel()
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                CallContext = _callContextInfo
            };
            _communicator.Send<string, GetAbsolutePtzPositionModel>("api/commands/ptz/getabsoluteptzposition", model).Wait();
        }
        /// <inheritdoc/>
        public override void Visit(PtzReserveSessionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                OnCommandNotSupported(command); // Not supported
                return;
            }

            // UserToken is sent alongside the command Token, so the reserve, release and stop
            // requests each carry both values.
            var model = new PtzReserveSessionModel()
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };
            _communicator.Send<string, PtzReserveSessionModel>("api/commands/ptz/reservesession", model).Wait();
        }

        /// <inheritdoc/>
        public override void Visit(PtzReleaseSessionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                OnCommandNotSupported(command); // Not supported
                return;
            }

            // Same shape as the reserve model; only the model type and route tell the release
            // request apart.
            var model = new PtzReleaseSessionModel()
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };
            _communicator.Send<string, PtzReleaseSessionModel>("api/commands/ptz/releasesession", model).Wait();
        }

        /// <inheritdoc/>
        public override void Visit(PtzStopSessionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                OnCommandNotSupported(command); // Not supported
                return;
            }

            // Same shape as reserve and release; the stop request differs only in model type and
            // route.
            var model = new PtzStopSessionModel()
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                UserToken = command.UserToken,
                CallContext = _callContextInfo
            };
            _communicator.Send<string, PtzStopSessionModel>("api/commands/ptz/stopsession", model).Wait();
        }
        /// <inheritdoc/>
        public override void Visit(SynchronizeDevicePresetsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                OnCommandNotSupported(command); // Not supported
                return;
            }

            // RecorderId is sent along with DeviceId for preset synchronization, unlike the PTZ
            // session models.
            var model = new SynchronizeDevicePresetsModel()
            {
                DeviceId = command.DeviceId,
                Token = command.Token,
                RecorderId = command.RecorderId,
                CallContext = _callContextInfo
            };
            _communicator.Send<string, SynchronizeDevicePresetsModel>("api/commands/ptz/synchronizedevicepresets", model).Wait();
        }

        /// <inheritdoc/>
        public override void Visit(DatabaseOperationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                OnCommandNotSupported(command); // Not supported
                return;
            }

            // The operation enum is mapped to its DTO before the ID collections are copied.
            var operation = DtoConvert.ToDatabaseOperationDto(command.DatabaseOperationType);
            // ToArray copies DeviceIds and TrackIds into new arrays, so later changes to the
            // command's collections do not reach the model. If either collection is null, the LINQ
            // call throws ArgumentNullException before anything is sent.
            var deviceIds = command.DeviceIds.ToArray();
            var trackIds = command.TrackIds.ToArray();

            // Single-item IDs (DeviceId, ArchiveId, StorageId, RecorderId) and paths are copied
            // alongside the arrays. Which of them matter depends on the operation type, which is
            // not checked here.
            var model = new DatabaseOperationModel()
            {
                ArchiveDefinition = command.ArchiveDefinition,
                ArchiveId = command.ArchiveId,
                DatabaseOperation = operation,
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
            _communicator.Send<string, DatabaseOperationModel>("api/commands/database/databaseoperation", model).Wait();
        }

        /// <inheritdoc/>
        public override void Visit(EvidenceLockCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                OnCommandNotSupported(command); // Not supported
                return;
            }

            // Only the action is converted to a DTO enum; every other field, including DeviceIds,
            // is assigned directly from the command.
            var operation = DtoConvert.ToEvidenceLockActionDto(command.CommandAction);

            var model = new EvidenceLockOperationModel()
            {
                AddedBy = command.AddedBy,
                DeviceIds = command.DeviceIds,
                EndTime = command.EndTime,
                EvidenceLockAction = operation,
                ExpiryDate = command.ExpiryDate,
                Group = command.Group,
                Header = command.Header,
                Id = command.Id,
                NewStickerId = command.NewStickerId,
                ReferenceId = command.ReferenceId,
                StartTime = command.StartTime,

                Token = command.Token,
                CallContext = _callContextInfo
            };
            _communicator.Send<string, EvidenceLockOperationModel>("api/commands/database/evidencelockoperation", model).Wait();
        }

        /// <inheritdoc/>
        public override void Visit(RestoreEvidenceLockCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                OnCommandNotSupported(command); // Not supported
                return;
            }

            // The array is sized from RestoreData.Count and filled by index, so the collection
            // must support indexing. An empty collection sends an empty EvidenceLocks array.
            var dtoRestoreData = new EvidenceLockRestoreDataDto[command.RestoreData.Count];
            for (int i = 0; i < command.RestoreData.Count; i++)
            {
                // Each restore entry is converted on its own with
                // EvidenceLockRestoreDataDto.Create, keeping the original order.
                dtoRestoreData[i] = EvidenceLockRestoreDataDto.Create(command.RestoreData[i]);
            }

            var model = new EvidenceLockRestoreModel()
            {
                EvidenceLocks = dtoRestoreData,

                Token = command.Token,
                CallContext = _callContextInfo
            };
            _communicator.Send<string, EvidenceLockRestoreModel>("api/commands/database/restoreevidencelock", model).Wait();
        }

        /// <inheritdoc/>
        public override void Visit(PrepareMoveHardwareCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                OnCommandNotSupported(command); // Not supported
                return;
            }

            // TimeoutSeconds is passed through unchanged; the value is not validated or converted
            // here.
            var model = new PrepareMoveHardwareModel()
            {
                HardwareId = command.HardwareId,
                TimeoutSeconds = command.TimeoutSeconds,

                Token = command.Token,
                CallContext = _callContextInfo
            };
            _communicator.Send<string, PrepareMoveHardwareModel>("api/commands/hardware/preparemove", model).Wait();
        }

        /// <inheritdoc/>
        public override void Visit(AutomaticDiscoveryCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (_incompatible)
            {
                OnCommandNotSupported(command); // Not supported
                return;
            }

            // Unlike every other model in this class, no CallContext is assigned here; only the
            // token is sent to the discovery route.
            var model = new AutomaticDiscoveryModel()
            {
                Token = command.Token
            };
            // Like the other overloads, this send blocks until the request finishes, so Translate
            // returns only after discovery has been posted.
            _communicator.Send<string, AutomaticDiscoveryModel>("api/commands/hardware/automaticdiscovery", model).Wait();
        }
    }
}
