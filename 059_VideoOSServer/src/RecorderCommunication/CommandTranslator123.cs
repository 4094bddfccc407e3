/*
 * Turns a command object into a call on an IRecorderComm123 proxy by double dispatch: a command's
 * Accept picks the matching Visit overload, and that overload unpacks the command's fields,
 * converts enums and collections to DTO form and makes one proxy call. The static Translate method
 * is the entry point; it builds a throwaway visitor per command and uses the base class's
 * not-supported callback to learn whether the command went through. Each visitor holds the proxy,
 * the caller's call context and an incompatible flag for its whole life. Many overloads check that
 * flag first and report the command as unsupported instead of calling the proxy; the others always
 * forward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Communication.Internal;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Command visitor that translate commands to be sent through a <see cref="IRecorderComm123"/>
    /// </summary>
    public class CommandTranslator123 : CommonCommandVisitorBase
    {
        /// <summary>
        /// Proxy that every Visit overload forwards to; a visitor never calls it more than once per
        /// visited command.
        /// </summary>
        private readonly Common.Integration.Communication.IRecorderComm123 _recorderCommunication;
        /// <summary>
        /// Passed as the second argument of every proxy call, so all forwarded commands carry the
        /// context of the caller of Translate.
        /// </summary>
        private readonly VideoOS.Common.Integration.CommunicationCallContextDto _callContextInfo;
        /// <summary>
        /// When true, overloads that test it report the command through OnCommandNotSupported and
        /// make no proxy call; overloads that don't test it forward regardless.
        /// </summary>
        private readonly bool _incompatible;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandTranslator123"/> class.
        /// </summary>
        /// <param name="recorderCommunication">The recorder communication.</param>
        /// <param name="callContextInfo">The call context information.</param>
        /// <param name="incompatible">if set to <c>true</c> [incompatible].</param>
        /// <param name="onCommandNotSupported"></param>
        public CommandTranslator123(Common.Integration.Communication.IRecorderComm123 recorderCommunication, VideoOS.Common.Integration.CommunicationCallContextDto callContextInfo, bool incompatible, Action<IVisitableCommand> onCommandNotSupported)
            : base(onCommandNotSupported)
        {
            _recorderCommunication = recorderCommunication;
            _callContextInfo = callContextInfo;
            _incompatible = incompatible;
        }

		/// <summary>
		/// Translates the specified command.
		/// </summary>
		/// <param name="command">The command.</param>
		/// <param name="proxyObject">The recorder communication.</param>
		/// <param name="callContextInfo">The call context information.</param>
		/// <param name="incompatible">if set to <c>true</c> [incompatible].</param>
		/// <returns>Whether or not the translation failed</returns>
		public static bool Translate(CommandBase command, Common.Integration.Communication.IRecorderComm123 proxyObject, VideoOS.Common.Integration.CommunicationCallContextDto callContextInfo, bool incompatible)
		{
		    // Local captured by the callback lambda below, so a callback raised anywhere during
		    // Accept flips it before the return.
		    var translationFailed = false;
			// Only IVisitableCommand instances can be dispatched; any other CommandBase counts as
			// a failed translation with no proxy call.
			if (command is IVisitableCommand visitableCommand)
			{
				// A new visitor per call means no state carries over between translations; the
				// lambda is handed to the base class as the not-supported handler.
				visitableCommand.Accept(new CommandTranslator123(proxyObject, callContextInfo, incompatible, c =>
				    {
				        translationFailed = true;
				    }));
			}
			else
			{
			    // Example: a CommandBase subclass that doesn't implement IVisitableCommand ends
			    // here, and the method returns false.
			    translationFailed = true;
			}
		    // Inverted, so the result is true when the command was translated and false when it
		    // was reported unsupported or wasn't visitable.
		    return !translationFailed;
		}

        /// <summary>
        /// Every command field is passed through unchanged except CommandAction, which is mapped to
        /// its DTO enum by DtoConvert.
        /// </summary>
        public override void Visit(EvidenceLockCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            // The return keeps the proxy call below from running once the command has been
            // reported unsupported.
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }

            _recorderCommunication.PerformEvidenceLockOperation(command.Token, _callContextInfo, command.Id, command.NewStickerId, command.DeviceIds,
                command.ReferenceId, command.Header, command.StartTime, command.EndTime, command.ExpiryDate, command.Group, command.AddedBy,
                VideoOS.Common.Integration.Communication.Internal.DtoConvert.ToEvidenceLockActionDto(command.CommandAction));
        }

        public override void Visit(RestoreEvidenceLockCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            if (_incompatible)
            {
                OnCommandNotSupported(command);
                return;
            }

            // Each restore-data item is converted with EvidenceLockRestoreDataDto.Create, and
            // ToArray runs that conversion before the proxy call; an empty RestoreData sends an
            // empty array.
            _recorderCommunication.RestoreEvidenceLock(command.Token, _callContextInfo,
                command.RestoreData.Select(EvidenceLockRestoreDataDto.Create).ToArray());
        }

        /// <summary>
        /// Doesn't check the incompatible flag, so bulk events are always forwarded.
        /// </summary>
        public override void Visit(TriggerCustomEventBulkCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // One package DTO per inner command, in the same order as command.Commands.
            var eventDestinations = new List<TriggerEventCommandPackageDto>();
            foreach (var commandPackage in command.Commands)
            {
                // Each inner package keeps its own call context (user SID, domain account and IP
                // address) copied into a new DTO, separate from the visitor's context used for the
                // outer call.
                eventDestinations.Add(new TriggerEventCommandPackageDto(commandPackage.CommandBase, new VideoOS.Common.Integration.CommunicationCallContextDto(commandPackage.CallContextInfo.UserSid, commandPackage.CallContextInfo.UserDomainAccountName, commandPackage.CallContextInfo.LocationIPAddress)));
            }
            // The outer call uses the bulk command's token and this visitor's context, while the
            // array carries the per-package contexts built above.
            _recorderCommunication.TriggerCustomEventBulkCommand(command.Token, _callContextInfo, eventDestinations.ToArray());
        }

        public override void Visit(TriggerEventAsGlobalCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // The trigger event is converted to its DTO form; the source id and token pass through
            // unchanged.
            _recorderCommunication.TriggerEventAsGlobal(command.Token, _callContextInfo, command.SourceId, TriggerEventDto.Create(command.TriggerEvent));
        }

        /// <summary>
        /// Always forwarded, whatever the incompatible flag says.
        /// </summary>
        public override void Visit(ExecuteRuleActionsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // Sized to the request array so the index loop fills every slot; zero requests send an
            // empty array.
            var actionRequests = new RuleActionExecutionRequestDto[command.RuleActionExecutionRequests.Length];
            for (var i = 0; i < command.RuleActionExecutionRequests.Length; i++)
                actionRequests[i] = RuleActionExecutionRequestDto.Create(command.RuleActionExecutionRequests[i]); 

            // The sender's UTC time goes along with the converted requests.
            _recorderCommunication.ExecuteRuleActions(command.Token, _callContextInfo, command.SourceId, actionRequests, command.SenderUtcTime);
        }

        public override void Visit(ServerFileSystemOperationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // Both enums are converted to their DTO counterparts before the call; the path is
            // passed as given.
            var serverType = command.ServerType.ToServerFileSystemServerTypeDto();
            var operation = command.Operation.ToServerFileSystemOperationDto();
            _recorderCommunication.PerformFileSystemOperation(command.Token, _callContextInfo, command.ServerId, serverType, operation, command.Path);
        }

        public override void Visit(ActivateArchivingCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // Always forwarded; only the archive storage id travels with the token and context.
            _recorderCommunication.ActivateArchiving(command.Token, _callContextInfo, command.ArchiveStorageId);
        }

        public override void Visit(RecorderAttachCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // From here to the end of the class, every overload has the same shape: null check,
            // then either report unsupported or make one proxy call.
            if (_incompatible)
            {
                OnCommandNotSupported(command);
            }
            else
            {
                _recorderCommunication.RecorderAttach(command.Token, _callContextInfo);
            }
        }

        public override void Visit(HardwareScanCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
            }
            else
            {
                // The scan operation enum is converted; credentials and the driver, address and
                // hosted-scan parameters are passed on as the XML strings held in the command.
                var operation = command.Operation.ToHardwareScanOperationDto();
                _recorderCommunication.HardwareScan(command.Token, _callContextInfo, command.RecorderId, command.SessionId, operation, command.CredentialsXml, command.UseDefaultCredentials, command.PrioritizedDriversXml, command.SelectedDriversXml, command.AddressIntervalsXml, command.AddressDriverPairsXml, command.HostedScanParametersXml);
            }
        }

        public override void Visit(ReplaceHardwareUpdateSystemConfigurationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
            }
            else
            {
                // The configuration DTO on the command is passed through without conversion.
                _recorderCommunication.ReplaceHardwareUpdateSystemConfiguration(command.Token, _callContextInfo, command.SystemConfigurationDto);
            }
        }

        public override void Visit(UpdateSystemConfigurationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
            }
            else
            {
                _recorderCommunication.UpdateSystemConfiguration(command.Token, _callContextInfo, command.SystemConfigurationDto);
            }
        }

        public override void Visit(UpdateSecurityConfigurationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
            }
            else
            {
                _recorderCommunication.UpdateSecurityConfiguration(command.Token, _callContextInfo, command.SecurityConfigurationDto);
            }
        }

        public override void Visit(UpdateUserSecurityTokensCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
            }
            else
            {
                // The tokens DTO is forwarded as held on the command.
                _recorderCommunication.UpdateUserSecurityTokens(command.Token, _callContextInfo, command.SecurityTokensDto);
            }
        }

        public override void Visit(HardwareSetupInformationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
            }
            else
            {
                // Connection details, including the user name and password, are forwarded exactly
                // as the command holds them.
                _recorderCommunication.GetHardwareSetupInformation(command.Token, _callContextInfo,
                    command.RecorderId, command.Uri, command.UserName, command.Password,
                    command.CustomDriverData, command.DriverNumber, command.AcceptMacAddress,
                    command.AacSupported);
            }
        }

        public override void Visit(GetAbsolutePtzPositionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
            }
            else
            {
                // Only the device id is needed to ask for the absolute position.
                _recorderCommunication.GetAbsolutePtzPosition(command.Token, _callContextInfo, command.DeviceId);
            }
        }

        public override void Visit(PtzReserveSessionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
            }
            else
            {
                // Reserve, release and stop all pass the device id together with the user token
                // that identifies the session holder.
                _recorderCommunication.PtzReserveSession(command.Token, _callContextInfo, command.DeviceId, command.UserToken);
            }
        }

        public override void Visit(PtzReleaseSessionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
            }
            else
            {
                _recorderCommunication.PtzReleaseSession(command.Token, _callContextInfo, command.DeviceId, command.UserToken);
            }
        }

        public override void Visit(PtzStopSessionCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
            }
            else
            {
                _recorderCommunication.PtzStopSession(command.Token, _callContextInfo, command.DeviceId,
                    command.UserToken);
            }
        }

        public override void Visit(SynchronizeDevicePresetsCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
            }
            else
            {
                // Both recorder id and device id are sent so the recorder can find the presets to
                // synchronize.
                _recorderCommunication.SynchronizeDevicePresets(command.Token, _callContextInfo, command.RecorderId, command.DeviceId);
            }
        }

        public override void Visit(DatabaseOperationCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
            }
            else
            {
                // The operation type is converted to its DTO enum before the call.
                var databaseOperationDto = command.DatabaseOperationType.ToDatabaseOperationDto();

                // ToArray materializes both id sequences before the remote call, so later changes
                // to the command's collections don't affect what is sent.
                var deviceIds = command.DeviceIds.ToArray(); 
                var trackIds = command.TrackIds.ToArray();
                
                _recorderCommunication.PerformDatabaseOperation(command.Token, _callContextInfo, databaseOperationDto, command.RecorderId, command.StorageId,
                    command.ArchiveId, command.Path, command.NewPath, command.ArchiveDefinition,
                    command.DeviceId, deviceIds, trackIds);
            }
        }

        public override void Visit(PrepareMoveHardwareCommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            if (_incompatible)
            {
                OnCommandNotSupported(command);
            }
            else
            {
                // The timeout is passed in seconds, as held on the command.
                _recorderCommunication.PrepareMoveHardware(command.Token, _callContextInfo, command.HardwareId, command.TimeoutSeconds);
            }
        }
    }
}
