/*
 * Receives recorder calls from other servers and turns each one into a command object for a shared
 * comm manager. Each command method converts its DTO arguments into internal command types, then
 * goes through ProcessCommand, which stamps the caller's token on the command and hands it on with
 * the call context. Replies travel the same way through ProcessResponse, each response method only
 * choosing the response type and payload. ProcessPendingTasks and IsConnectionAlive are the
 * exceptions: they build nothing and call the Recorder singleton directly. The object returns a
 * null lease, so its remoting lifetime does not expire on a timer.
 */
using System;

using VideoOS.Common;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Rule;
using VideoOS.Recorder.PrivateConfigXmlExtensions;
using DatabaseOperation = VideoOS.Common.Integration.Command.DatabaseOperation;

namespace VideoOS.Recorder
{
    /// <summary>
    /// As a MarshalByRefObject, callers in another application domain reach this one instance by
    /// reference, so every call shares the same _commManager.
    /// </summary>
    class RecorderCommObject: MarshalByRefObject, IRecorderComm131
    {
        /// <summary>
        /// Receives every command and response built here; it is assigned only in the constructor.
        /// </summary>
        private ICommManager _commManager;

        public RecorderCommObject(ICommManager commManager)
        {
            // No null check is made; a null manager would surface only as a NullReferenceException
            // at the first command or response.
            _commManager = commManager;
        }

        /// <summary>
        /// Obtain a lifetime service object to control the lifetime policy 
        /// for this instance. 
        /// </summary>
        public override object InitializeLifetimeService()
        {
            // Returning null designates an infinite non-expiring lease. 
            return null;
        }

        /// <summary>
        /// Funnel for the command methods below: the token is written onto the command first, so
        /// the command already carries it when the manager receives it together with the call
        /// context.
        /// </summary>
        private void ProcessCommand(Guid token, CommunicationCallContextDto callContextInfo, CommandBase command)
        {
            command.Token = token;
            _commManager.ProcessCommand(command, callContextInfo);
        }
        
        #region IRecorderComm131 interface methods
        /// <summary>
        /// Management Server may invoke this method to inform that this recorder may locally connect remote
        /// recorders
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        public void RecorderAttach(Guid token, CommunicationCallContextDto callContextInfo)
        {
            // The attach command carries no data of its own; only the token and call context go
            // with it.
            ProcessCommand(token, callContextInfo, new RecorderAttachCommand());
        }
        
        /// <summary>
        /// Receiving A event for triggering from Event Server.
        /// </summary>
        /// <param name="callContextInfo"></param>
        /// <param name="triggerEventCommandPackageDto"></param>
        public void TriggerCustomEventBulkCommand(Guid token, CommunicationCallContextDto callContextInfo, TriggerEventCommandPackageDto[] triggerEventCommandPackageDto)
        {
            // The whole DTO array is converted in one static call and then wrapped in a single
            // bulk command; unlike ExecuteRuleActions, no null check is made here.
            var commandPackages = TriggerEventCommandPackageDto.CreateCommandPackages(triggerEventCommandPackageDto);
            var command = new TriggerCustomEventBulkCommand(commandPackages);
            ProcessCommand(token, callContextInfo, command);
        }

        /// <summary>
        /// Management server invokes this method to request Recorder to start a hardware scan in the driver
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="recorderId"> </param>
        /// <param name="sessionId"> </param>
        /// <param name="hardwareScanOperationDto"> </param>
        /// <param name="credentialsXmlEncrypted"> </param>
        /// <param name="useDefaultCredentials"></param>
        /// <param name="prioritizedDriversXml"> </param>
        /// <param name="selectedDriversXml"> </param>
        /// <param name="addressIntervalsXml"> </param>
        /// <param name="addressDriverPairsXml"> </param>
        /// <param name="hostedScanParametersXmlEncrypted"> </param>
        public void HardwareScan(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Guid sessionId, HardwareScanOperationDto2 hardwareScanOperationDto,
            string credentialsXmlEncrypted,
            bool useDefaultCredentials,
            string prioritizedDriversXml,
            string selectedDriversXml,
            string addressIntervalsXml,
            string addressDriverPairsXml,
            string hostedScanParametersXmlEncrypted)
        {
            // The operation DTO is converted to the internal type first; the XML strings,
            // encrypted strings and the default-credentials flag go to HardwareScanCommand.Create
            // as they arrived.
            var hardwareScanOperation = VideoOS.Common.Integration.Communication.Internal.DtoConvert.ToHardwareScanOperation(hardwareScanOperationDto);
            var command = HardwareScanCommand.Create(
                                            recorderId, 
                                            sessionId, 
                                            hardwareScanOperation,
                                            credentialsXmlEncrypted, 
                                            useDefaultCredentials, 
                                            prioritizedDriversXml, 
                                            selectedDriversXml,
                                            addressIntervalsXml, 
                                            addressDriverPairsXml,
                                            hostedScanParametersXmlEncrypted);
            ProcessCommand(token, callContextInfo, command);
        }

        /// <summary>
        /// Wraps the configuration DTO as received; no conversion or validation happens here.
        /// </summary>
        public void UpdateSystemConfiguration(Guid token, CommunicationCallContextDto callContextInfo, SystemConfigurationDto systemConfiguration)
        {
            ProcessCommand(token, callContextInfo, new UpdateSystemConfigurationCommand(systemConfiguration));
        }
        
        /// <summary>
        /// Same shape as UpdateSystemConfiguration; only the command type differs, and that is the
        /// sole thing separating the two calls here.
        /// </summary>
        public void ReplaceHardwareUpdateSystemConfiguration(Guid token, CommunicationCallContextDto callContextInfo, SystemConfigurationDto systemConfiguration)
        {
            ProcessCommand(token, callContextInfo, new ReplaceHardwareUpdateSystemConfigurationCommand(systemConfiguration));
        }

        /// <summary>
        /// Security configuration is wrapped unchanged, like the system configuration above.
        /// </summary>
        public void UpdateSecurityConfiguration(Guid token, CommunicationCallContextDto callContextInfo, SecurityConfigurationDto securityConfiguration)
        {
            ProcessCommand(token, callContextInfo, new UpdateSecurityConfigurationCommand(securityConfiguration));
        }

        public void ExecuteRuleActions(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderSourceId,
            RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc)
        {
            // Null is refused up front because the loop reads Length; an empty array passes and
            // produces an empty request collection.
            if (ruleActionsRequests == null)
            {
                throw new ArgumentNullException("ruleActionsRequests");
            }
            // Conversion is one to one and in order: DTO i becomes element i, so three DTOs give a
            // three-element array for the command.
            var rulActionCollection = new RuleActionExecutionRequest[ruleActionsRequests.Length];
            for (int i = 0; i < ruleActionsRequests.Length; ++i)
            {
                RuleActionExecutionRequestDto ruleActionsRequest = ruleActionsRequests[i];
                rulActionCollection[i] = (RuleActionExecutionRequestDto.CreateRuleActionExecutionRequest(ruleActionsRequest));
            }
            // The source recorder id and senderTimeUtc go unchanged to the command creator along
            // with the converted requests.
            var command = Common.Integration.Communication.Internal.CommandCreator.CreateExecuteRuleActionsCommand(recorderSourceId, rulActionCollection, senderTimeUtc);
            ProcessCommand(token, callContextInfo, command);

        }
        
        /// <summary>
        /// The token collection DTO is passed into the command without conversion.
        /// </summary>
        public void UpdateUserSecurityTokens(Guid token, CommunicationCallContextDto callContextInfo, SecurityTokenCollectionDto2 securityTokens)
        {
            ProcessCommand(token, callContextInfo, new UpdateUserSecurityTokensCommand(securityTokens));
        }

        /// <summary>
        /// The address, username, password, driver number and flags go into the command exactly as
        /// given; nothing is checked here.
        /// </summary>
        public void GetHardwareSetupInformation(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Uri uri, string username, string password, string customDriverData, int driverNumber, string acceptMacAddress, bool aacSupported)
        {
            ProcessCommand(token, callContextInfo, new HardwareSetupInformationCommand(recorderId, uri, username, password, customDriverData, driverNumber, acceptMacAddress, aacSupported));
        }

        /// <summary>
        /// Both ids are passed through; the command alone decides what synchronizing involves.
        /// </summary>
        public void SynchronizeDevicePresets(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Guid deviceId)
        {
            ProcessCommand(token, callContextInfo, new SynchronizeDevicePresetsCommand(recorderId, deviceId));
        }

        public void GetAbsolutePtzPosition(Guid token, CommunicationCallContextDto callContextInfo, Guid deviceId)
        {
            // The PTZ methods build their commands through static Create factories rather than
            // constructors.
            ProcessCommand(token, callContextInfo, GetAbsolutePtzPositionCommand.Create(deviceId));
        }
        
        /// <summary>
        /// Reserve, release and stop each pair the device id with the caller's user token, so the
        /// three commands share the same two inputs.
        /// </summary>
        public void PtzReserveSession(Guid token, CommunicationCallContextDto callContextInfo, Guid deviceId, string userToken)
        {
            ProcessCommand(token, callContextInfo, PtzReserveSessionCommand.Create(deviceId, userToken));
        }

        public void PtzReleaseSession(Guid token, CommunicationCallContextDto callContextInfo, Guid deviceId, string userToken)
        {
            ProcessCommand(token, callContextInfo, PtzReleaseSessionCommand.Create(deviceId, userToken));
        }

        public void PtzStopSession(Guid token, CommunicationCallContextDto callContextInfo, Guid deviceId, string userToken)
        {
            ProcessCommand(token, callContextInfo, PtzStopSessionCommand.Create(deviceId, userToken));
        }
        
        public void PerformDatabaseOperation(Guid token, CommunicationCallContextDto callContextInfo, DatabaseOperationDto databaseOperationType, Guid recorderId, Guid storageId, Guid archiveId, string path, bool newPath, string archiveDefinition, Guid deviceId, Guid[] deviceIds, Guid[] trackIds)
        {
            // The DTO enum is mapped to the internal DatabaseOperation before the command is
            // built; every other argument passes through unchanged.
            var operation = Common.Integration.Communication.Internal.DtoConvert.ToDatabaseOperation(databaseOperationType);
            // The trailing false is fixed here, so callers of this interface cannot set that flag.
            var command = Common.Integration.Communication.Internal.CommandCreator.CreateDatabaseOperationCommand(operation, recorderId, storageId, archiveId, path, newPath, archiveDefinition, deviceId, deviceIds, trackIds, false /*archiveTypeNotSpecified*/);
            ProcessCommand(token, callContextInfo, command);
        }

        public void PerformEvidenceLockOperation(Guid token, CommunicationCallContextDto callContextInfo, 
            string id, string newStickerId, string[] deviceIds, string referenceId,
            string header, DateTime startTime, DateTime endTime, 
            DateTime expiry, string group, string addedBy,
            EvidenceLockActionDto operationDto)
        {
            // Only the action DTO is converted; the ids, sticker, times, group and author go
            // straight into EvidenceLockCommand.
            var operation = Common.Integration.Communication.Internal.DtoConvert.ToEvidenceLockAction(operationDto);
            ProcessCommand(token, callContextInfo, new EvidenceLockCommand(id, newStickerId, deviceIds, referenceId, header, startTime, endTime, expiry, group, addedBy, operation));            
        }

        public void RestoreEvidenceLock(Guid token, CommunicationCallContextDto callContextInfo, EvidenceLockRestoreDataDto[] restoreDataType)
        {
            // Same pattern as ExecuteRuleActions: null is refused because Length is read, and each
            // DTO is converted into the slot with the same index.
            if (restoreDataType == null)
            {
                throw new ArgumentNullException("restoreDataType");
            }
            var lockRestoreDataCollection = new VideoOS.Common.Integration.Command.EvidenceLockRestoreData[restoreDataType.Length];
            for (int i = 0; i < restoreDataType.Length; ++i)
            {
                lockRestoreDataCollection[i] = (EvidenceLockRestoreDataDto.CreateEvidenceLockRestoreData(restoreDataType[i]));
            }
            var command = Common.Integration.Communication.Internal.CommandCreator.CreateRestoreEvidenceLockCommand(lockRestoreDataCollection);
            ProcessCommand(token, callContextInfo, command);
        }

        public void PerformFileSystemOperation(Guid token, CommunicationCallContextDto callContextInfo, Guid serverId, ServerFileSystemServerTypeDto serverType, ServerFileSystemOperationDto operation, string path)
        {
            // Both the server type and the operation DTOs are converted before the creator is
            // called with the target path.
            var serverFileSystemServerType = Common.Integration.Communication.Internal.DtoConvert.ToServerFileSystemServerType(serverType);
            var serverFileSystemOperation = Common.Integration.Communication.Internal.DtoConvert.ToServerFileSystemOperation(operation);
            var command = Common.Integration.Communication.Internal.CommandCreator.CreateServerFileSystemOperationCommand(serverId, serverFileSystemServerType, serverFileSystemOperation, path);
            ProcessCommand(token, callContextInfo, command);            
        }

        public void TriggerEventAsGlobal(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderSourceId,
            TriggerEventDto triggerEvent)
        {
            // The DTO becomes an internal trigger event first, then is paired with the source
            // recorder id in the command.
            var triggerEventAsGlobal = TriggerEventDto.CreateTriggerEvent(triggerEvent);
            var command = new TriggerEventAsGlobalCommand(recorderSourceId, triggerEventAsGlobal);
            ProcessCommand(token, callContextInfo, command);
        }

        /// <summary>
        /// Activates archiving on an archive storage on this recording server.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="archiveStorageId"></param>
        public void ActivateArchiving(Guid token, CommunicationCallContextDto callContextInfo, Guid archiveStorageId)
        {
            // Only the archive storage id is needed to build the command.
            var archivingCommand = new ActivateArchivingCommand(archiveStorageId);
            ProcessCommand(token, callContextInfo, archivingCommand);
        }

        /// <summary>
        /// Prepare recording server to getting hardware moved.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="hardwareId"></param>
        /// <param name="timeoutSeconds">How long the prepare moving hardware will stay in effect unless it gets confirmed.</param>
        public void PrepareMoveHardware(Guid token, CommunicationCallContextDto callContextInfo, Guid hardwareId, int timeoutSeconds)
        {
            // timeoutSeconds is not range-checked here, so zero or a negative value reaches the
            // command as given.
            var prepareMoveHardwareCommand = new PrepareMoveHardwareCommand(hardwareId, timeoutSeconds);
            ProcessCommand(token, callContextInfo, prepareMoveHardwareCommand);
        }

        public void GetAutoDiscoveredDevices(Guid token, CommunicationCallContextDto callContextInfo)
        {
            // The discovery command takes no arguments; the token and call context identify the
            // request.
            var AutomaticDiscoveryCommand = new AutomaticDiscoveryCommand();
            ProcessCommand(token, callContextInfo, AutomaticDiscoveryCommand);
        }

        /// <summary>
        /// Builds no command and bypasses the comm manager, working on the singleton's task manager
        /// directly; tasks that are available are checked before tasks that are stopping.
        /// </summary>
        public void ProcessPendingTasks()
        {
            Recorder.Instance.TaskManager.CheckForTasksAvailable();
            Recorder.Instance.TaskManager.CheckForStoppingTasks();
        }

        public bool IsConnectionAlive()
        {
            // Reports alive for as long as the singleton recorder is not closing; the comm manager
            // is not consulted.
            return !Recorder.Instance.IsClosing;
        }
        #endregion

        /// <summary>
        /// Reply counterpart of ProcessCommand: the token is written first so the response already
        /// carries it when the manager receives it.
        /// </summary>
        private void ProcessResponse(Guid token, ResponseBase response)
        {
            response.Token = token;
            _commManager.ProcessResponse(response);
        }
        #region Response methods
        public void ProcessSuccessResponse(Guid token)
        {
            // Each method below only picks the response type and its payload; all of them share
            // ProcessResponse.
            ProcessResponse(token,new SuccessResponse());
        }

        public void ProcessFailResponse(Guid token)
        {
            ProcessResponse(token, new FailResponse());
        }

        public void ProcessBoolResponse(Guid token, bool value)
        {
            ProcessResponse(token, new BoolResponse(value));
        }

        /// <summary>
        /// The error code and message go into the response as given, with no mapping.
        /// </summary>
        public void ProcessErrorResponse(Guid token, int errorCode, string message)
        {
            ProcessResponse(token, new ErrorResponse(errorCode, message));
        }

        public void ProcessWarningResponse(Guid token, String message)
        {
            ProcessResponse(token, new WarningResponse(message));
        }

        public void ProcessExceptionResponse(Guid token, Exception ex)
        {
            // The exception object itself is wrapped, not just its message.
            ProcessResponse(token, new ExceptionResponse(ex));
        }

        public void ProcessTimeoutResponse(Guid token)
        {
            // A timeout response carries no payload beyond the token.
            ProcessResponse(token, new TimeoutResponse());
        }

        public void ProcessHeartbeatResponse(Guid token)
        {
            // The heartbeat goes through the same path as every other response.
            ProcessResponse(token, new HeartBeatResponse());
        }
        #endregion
    }
}
