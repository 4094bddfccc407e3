using System;
using System.Linq;
using System.Net;
using VideoOS.Common.Integration.Persistence;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Interface for all calls to the communication server (version 5.0)
    /// </summary>
    public interface IRecorderComm50
    {
        /// <summary>
        /// This call is always done from the recorder, to the communication server, when the recorder is started, or the SDK need a connection to the communication server. 
        /// This call is also used for connection to alternate communication servers.
        /// The communication server data in both parameters sent should normally be ignored for this call, only the recorder specific part, or empty/null should be sent.
        /// </summary>
        /// <param name="completeConfiguration"></param>
        /// <returns></returns>
        RecorderSpecificConfigurationDto AttachRecorder(CompleteConfigurationDto completeConfiguration);

        /// <summary>
        /// This call is always done from the recorder, to communication servers, for the initial recorder attachement.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param> 
        void RecorderAttach(Guid token, CommunicationCallContextDto callContextInfo);

        /// <summary>
        /// This is done from the recorder to all communication servers, as remote events occur in the recorder, related to client trigger of custom events.
        /// Remote management for devices such as Manual recording start/stop, standard PTZ camera functions, and a few more.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="triggerEvent"></param>
        void TriggerCustomEvent(Guid token, CommunicationCallContextDto callContextInfo, TriggerEventDto triggerEvent);

        /// <summary>
        /// This is done from the recorder to all communication servers, for each recorder, during startup and on each security configuration update.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="securityTokens"></param>
        void SetUserSecurityToken(Guid token, CommunicationCallContextDto callContextInfo, SecurityTokenCollectionDto securityTokens);

        /// <summary>
        /// Scan for hardware.  Implemented in the recorder, communication server use in 4.1 is deprecated.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="recorderId"></param>
        /// <param name="sessionId"></param>
        /// <param name="hardwareScanOperationDto"></param>
        /// <param name="credentialsXmlEncrypted"></param>
        /// <param name="prioritizedDriversXml"></param>
        /// <param name="addressIntervalsXml"></param>
        /// <param name="addressDriverPairsXml"></param>
        /// <param name="hostedScanParametersXmlEncrypted"></param>
        void HardwareScan(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Guid sessionId, HardwareScanOperationDto2 hardwareScanOperationDto, string credentialsXmlEncrypted, bool useDefaultCredentials, string prioritizedDriversXml, string selectedDriversXml, string addressIntervalsXml, string addressDriverPairsXml, string hostedScanParametersXmlEncrypted);

        /// <summary>
        /// This is done to propagate configuration updates in the recorder, to ALL communication servers.  
        /// It is done for all configuration object updates on the recorder, whenever a client calls SaveAll (alternatively SaveChanges) on a Configuration object.  
        /// It is also done after a HW Scan finishes, if new hardwares have been added to the recorder.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="systemConfiguration"></param>
        void UpdateSystemConfiguration(Guid token, CommunicationCallContextDto callContextInfo, SystemConfigurationDto systemConfiguration);

        /// <summary>
        /// This is done to propagate hardware configuration updates in the recorder to communication server, to replace only Hardware Child hierarchy.  
        /// It is done when a HW Scan is replaced in the recorder.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="systemConfiguration"></param>
        void ReplaceHardwareUpdateSystemConfiguration(Guid token, CommunicationCallContextDto callContextInfo, SystemConfigurationDto systemConfiguration);

        /// <summary>
        /// This is done to propagate configuration updates in the recorder to communication servers - only for security configuration updates.  
        /// It is done for the security configuration when a client does SaveAll (alternatively SaveChanges) on a Configuration object, if only security configuration has been changed 
        /// since last time a configuration update was done to any communication server.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="securityConfiguration"></param>
        void UpdateSecurityConfiguration(Guid token, CommunicationCallContextDto callContextInfo, SecurityConfigurationDto securityConfiguration);

        /// <summary>
        /// Done - from the recorder - as appropriate for certain rule actions, to execute those actions in an optimal manner 
        /// (OptimalOnRecorder or ForceOnRecorder).  Done for all rule actions that are local on recorder, thin client excluded.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="recorderSourceId">Source entry id for the recorder where hardware device were to perform RuleAction</param>
        /// <param name="ruleActionsRequests"></param>
        void ExecuteRuleActions(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);

        /// <summary>
        /// This takes the same SecurityTokenCollectionDto as SetUserSecurityToken.
        /// </summary>
        void UpdateUserSecurityTokens(Guid token, CommunicationCallContextDto callContextInfo, SecurityTokenCollectionDto securityTokens);
        /// <summary>
        /// The answer to this call comes back through ProcessHardwareSetupInformationResponse,
        /// ProcessHardwareAlreadyAddedResponse or ProcessHardwareUnsupportedResponse on the server
        /// contracts.
        /// </summary>
        void GetHardwareSetupInformation(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Uri uri, string userName, string password, string customDriverData, int driverNumber, string acceptMacAddress);
        /// <summary>
        /// Synchronize device presets to recorder for camera specific presets (only supported for built-in Remote software, or from MeltaLio Smart Client 4.2)
        /// To start the task in the background - set HW Driver setting SynchronizeDevicePresetsInBackground to "true".
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="recorderId"></param>
        /// <param name="deviceId">The camera device id for which presets should be synchronized.</param>
        void SynchronizeDevicePresets(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Guid deviceId);

        /// <summary>
        /// The same signature serves every DatabaseOperationDto value. It carries both a single
        /// deviceId and a deviceIds array, plus storage, archive and path fields, whether or not
        /// the operation uses them.
        /// </summary>
        void PerformDatabaseOperation(Guid token, CommunicationCallContextDto callContextInfo, DatabaseOperationDto databaseOperationType, Guid recorderId, Guid storageId, Guid archiveId, string path, bool newPath, string archiveDefinition, Guid deviceId, Guid[] deviceIds);

        /// <summary>
        /// The whole move request travels in one MoveDeviceDto instead of loose parameters.
        /// </summary>
        void PerformMoveDeviceCopyData(Guid token, CommunicationCallContextDto callContextInfo, MoveDeviceDto dto);

        /// <summary>
        /// serverType says which kind of server serverId refers to, so the same id space is not
        /// assumed across server types.
        /// </summary>
        void PerformFileSystemOperation(Guid token, CommunicationCallContextDto callContextInfo, Guid serverId, ServerFileSystemServerTypeDto serverType, ServerFileSystemOperationDto operation, string path);

        /// <summary>
        /// Trigger of event in the recorder configuration.  Unless this function is supported, the event trigger in the recorder will fail.
        /// The event trigger is received by all communication servers.  
        /// This is also done from the Recorder SDK, if TriggerEvent is called - as part of IConfigurationChangeListener.RemoteRuleEventTrigger callback.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="recorderSourceId">Source entry id for the recorder where the rule event was triggered</param>
        /// <param name="triggerEvent"></param>
        void TriggerEventAsGlobal(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderSourceId, TriggerEventDto triggerEvent);

        /// <summary>
        /// The only target given is the archive storage id. No recorder id is passed.
        /// </summary>
        void ActivateArchiving(Guid token, CommunicationCallContextDto callContextInfo, Guid archiveStorageId);

        #region Response methods

        /// <summary>
        /// This takes no token, unlike every other response method, so it acts on the queue as a
        /// whole rather than answering one call.
        /// </summary>
        void ProcessPendingTasks();

        /// <summary>
        /// This function is regularly called from the recorder (each X seconds - X to be exposed as a configuration setting in the recorder), 
        /// for all commands in the recorder queue that has been cached and not yet processed by state server.   
        /// The responses indicate the state of these pending tasks or log activities in the recorders current configuration.
        /// </summary>
        /// <param name="token"></param>
        void ProcessSuccessResponse(Guid token);

        /// <summary>
        /// The token is the only link from this response back to the request it answers.
        /// </summary>
        void ProcessFailResponse(Guid token);

        /// <summary>
        /// This carries a result value besides the token. Keep it distinct from the success and
        /// fail responses, which carry none.
        /// </summary>
        void ProcessBoolResponse(Guid token, bool value);

        /// <summary>
        /// The message is free text for the error. No structured error data travels with it.
        /// </summary>
        void ProcessErrorResponse(Guid token, string message);

        /// <summary>
        /// A warning carries only a message, the same as an error, so the method name alone tells
        /// the two apart.
        /// </summary>
        void ProcessWarningResponse(Guid token, string message);

        /// <summary>
        /// The Exception object itself is passed, so its type must survive whatever transport
        /// carries the contract.
        /// </summary>
        void ProcessExceptionResponse(Guid token, Exception ex);

        /// <summary>
        /// The token is the only argument, so no elapsed time or limit is reported with a timeout.
        /// </summary>
        void ProcessTimeoutResponse(Guid token);

        /// <summary>
        /// The token is the only argument, so a heartbeat carries no state.
        /// </summary>
        void ProcessHeartBeatResponse(Guid token);

        #endregion
    }

    /// <summary>
    /// Interface for all calls to the communication server (version 6.0)
    /// </summary>
    public interface IRecorderComm60
    {
        /// <summary>
        /// This call is always done from the recorder, to the communication server, when the recorder is started, or the SDK need a connection to the communication server. 
        /// This call is also used for connection to alternate communication servers.
        /// The communication server data in both parameters sent should normally be ignored for this call, only the recorder specific part, or empty/null should be sent.
        /// </summary>
        /// <param name="completeConfiguration"></param>
        /// <returns></returns>
        RecorderSpecificConfigurationDto AttachRecorder(CompleteConfigurationDto completeConfiguration);

        /// <summary>
        /// This call is always done from the recorder, to communication servers, for the initial recorder attachement.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param> 
        void RecorderAttach(Guid token, CommunicationCallContextDto callContextInfo);

        /// <summary>
        /// This is done from the recorder to all communication servers, as remote events occur in the recorder, related to client trigger of custom events.
        /// Remote management for devices such as Manual recording start/stop, standard PTZ camera functions, and a few more.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="triggerEvent"></param>
        void TriggerCustomEvent(Guid token, CommunicationCallContextDto callContextInfo, TriggerEventDto triggerEvent);

        /// <summary>
        /// This is done from the recorder to all communication servers, for each recorder, during startup and on each security configuration update.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="securityTokens"></param>
        void SetUserSecurityToken(Guid token, CommunicationCallContextDto callContextInfo, SecurityTokenCollectionDto securityTokens);

        /// <summary>
        /// Scan for hardware.  Implemented in the recorder, communication server use in 4.1 is deprecated.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="recorderId"></param>
        /// <param name="sessionId"></param>
        /// <param name="hardwareScanOperationDto"></param>
        /// <param name="credentialsXmlEncrypted"></param>
        /// <param name="prioritizedDriversXml"></param>
        /// <param name="addressIntervalsXml"></param>
        /// <param name="addressDriverPairsXml"></param>
        /// <param name="hostedScanParametersXmlEncrypted"></param>
        void HardwareScan(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Guid sessionId, HardwareScanOperationDto2 hardwareScanOperationDto, string credentialsXmlEncrypted, bool useDefaultCredentials, string prioritizedDriversXml, string selectedDriversXml, string addressIntervalsXml, string addressDriverPairsXml, string hostedScanParametersXmlEncrypted);

        /// <summary>
        /// This is done to propagate configuration updates in the recorder, to ALL communication servers.  
        /// It is done for all configuration object updates on the recorder, whenever a client calls SaveAll (alternatively SaveChanges) on a Configuration object.  
        /// It is also done after a HW Scan finishes, if new hardwares have been added to the recorder.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="systemConfiguration"></param>
        void UpdateSystemConfiguration(Guid token, CommunicationCallContextDto callContextInfo, SystemConfigurationDto systemConfiguration);

        /// <summary>
        /// This is done to propagate hardware configuration updates in the recorder to communication server, to replace only Hardware Child hierarchy.  
        /// It is done when a HW Scan is replaced in the recorder.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="systemConfiguration"></param>
        void ReplaceHardwareUpdateSystemConfiguration(Guid token, CommunicationCallContextDto callContextInfo, SystemConfigurationDto systemConfiguration);

        /// <summary>
        /// This is done to propagate configuration updates in the recorder to communication servers - only for security configuration updates.  
        /// It is done for the security configuration when a client does SaveAll (alternatively SaveChanges) on a Configuration object, if only security configuration has been changed 
        /// since last time a configuration update was done to any communication server.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="securityConfiguration"></param>
        void UpdateSecurityConfiguration(Guid token, CommunicationCallContextDto callContextInfo, SecurityConfigurationDto securityConfiguration);

        /// <summary>
        /// Done - from the recorder - as appropriate for certain rule actions, to execute those actions in an optimal manner 
        /// (OptimalOnRecorder or ForceOnRecorder).  Done for all rule actions that are local on recorder, thin client excluded.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="recorderSourceId">Source entry id for the recorder where hardware device were to perform RuleAction</param>
        /// <param name="ruleActionsRequests"></param>
        void ExecuteRuleActions(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);

        /// <summary>
        /// This is identical in signature to the 5.0 contract.
        /// </summary>
        void UpdateUserSecurityTokens(Guid token, CommunicationCallContextDto callContextInfo, SecurityTokenCollectionDto securityTokens);
        /// <summary>
        /// This is identical in signature to the 5.0 contract.
        /// </summary>
        void GetHardwareSetupInformation(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Uri uri, string userName, string password, string customDriverData, int driverNumber, string acceptMacAddress);

        /// <summary>
        /// Synchronize device presets to recorder for camera specific presets (only supported for built-in Remote software, or from MeltaLio Smart Client 4.2)
        /// To start the task in the background - set HW Driver setting SynchronizeDevicePresetsInBackground to "true".
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="recorderId"></param>
        /// <param name="deviceId">The camera device id for which presets should be synchronized.</param>
        void SynchronizeDevicePresets(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Guid deviceId);

        /// <summary>
        /// The same signature serves every DatabaseOperationDto value. Unused fields are still
        /// passed.
        /// </summary>
        void PerformDatabaseOperation(Guid token, CommunicationCallContextDto callContextInfo, DatabaseOperationDto databaseOperationType, Guid recorderId, Guid storageId, Guid archiveId, string path, bool newPath, string archiveDefinition, Guid deviceId, Guid[] deviceIds);
        /// <summary>
        /// The whole move request travels in one MoveDeviceDto.
        /// </summary>
        void PerformMoveDeviceCopyData(Guid token, CommunicationCallContextDto callContextInfo, MoveDeviceDto dto);
        /// <summary>
        /// serverType qualifies serverId.
        /// </summary>
        void PerformFileSystemOperation(Guid token, CommunicationCallContextDto callContextInfo, Guid serverId, ServerFileSystemServerTypeDto serverType, ServerFileSystemOperationDto operation, string path);

        /// <summary>
        /// Trigger of event in the recorder configuration.  Unless this function is supported, the event trigger in the recorder will fail.
        /// The event trigger is received by all communication servers.  
        /// This is also done from the Recorder SDK, if TriggerEvent is called - as part of IConfigurationChangeListener.RemoteRuleEventTrigger callback.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="recorderSourceId">Source entry id for the recorder where the rule event was triggered</param>
        /// <param name="triggerEvent"></param>
        void TriggerEventAsGlobal(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderSourceId, TriggerEventDto triggerEvent);

        /// <summary>
        /// The only target given is the archive storage id.
        /// </summary>
        void ActivateArchiving(Guid token, CommunicationCallContextDto callContextInfo, Guid archiveStorageId);

        #region Response methods

        /// <summary>
        /// This function is regularly called from the recorder (each X seconds - X to be exposed as a configuration setting in the recorder), 
        /// for all commands in the recorder queue that has been cached and not yet processed by state server.   
        /// The responses indicate the state of these pending tasks or log activities in the recorders current configuration.
        /// </summary>
        void ProcessPendingTasks();

        /// <summary>
        /// The token is the only link from this response back to its request.
        /// </summary>
        void ProcessSuccessResponse(Guid token);

        /// <summary>
        /// A failure carries no reason. Use ProcessErrorResponse when a message is needed.
        /// </summary>
        void ProcessFailResponse(Guid token);

        /// <summary>
        /// The bool is the result value of the answered call.
        /// </summary>
        void ProcessBoolResponse(Guid token, bool value);

        /// <summary>
        /// The message is free text, with no structured error data.
        /// </summary>
        void ProcessErrorResponse(Guid token, string message);

        /// <summary>
        /// A warning carries only a message, the same as an error.
        /// </summary>
        void ProcessWarningResponse(Guid token, string message);

        /// <summary>
        /// The Exception object itself is passed, so its type must survive the transport.
        /// </summary>
        void ProcessExceptionResponse(Guid token, Exception ex);

        /// <summary>
        /// No duration or limit is reported with a timeout.
        /// </summary>
        void ProcessTimeoutResponse(Guid token);

        /// <summary>
        /// Spelled ProcessHeartbeatResponse with a lower-case "b" in the 6.0 and 7.0 contracts,
        /// while 5.0 and the server contracts use ProcessHeartBeatResponse. A name-based dispatcher
        /// or proxy must use the exact casing of the contract version it targets.
        /// </summary>
        void ProcessHeartbeatResponse(Guid token);

        /// <summary>
        /// This is done to check if the communication server connection is OK from the recorder.
        /// </summary>
        bool IsConnectionAlive();
        #endregion

    }

    /// <summary>
    /// Interface for all calls to the communication server (version 7.0)
    /// </summary>
    public interface IRecorderComm70
    {
        /// <summary>
        /// This call is always done from the recorder, to the communication server, when the recorder is started, or the SDK need a connection to the communication server. 
        /// This call is also used for connection to alternate communication servers.
        /// The communication server data in both parameters sent should normally be ignored for this call, only the recorder specific part, or empty/null should be sent.
        /// </summary>
        /// <param name="completeConfiguration"></param>
        /// <returns></returns>
        RecorderSpecificConfigurationDto AttachRecorder(CompleteConfigurationDto completeConfiguration);

        /// <summary>
        /// This call is always done from the recorder, to communication servers, for the initial recorder attachement.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param> 
        void RecorderAttach(Guid token, CommunicationCallContextDto callContextInfo);

        /// <summary>
        /// This is done from the recorder to all communication servers, as remote events occur in the recorder, related to client trigger of custom events.
        /// Remote management for devices such as Manual recording start/stop, standard PTZ camera functions, and a few more.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="triggerEvent"></param>
        void TriggerCustomEvent(Guid token, CommunicationCallContextDto callContextInfo, TriggerEventDto triggerEvent);

        /// <summary>
        /// This is done from the recorder to all communication servers, for each recorder, during startup and on each security configuration update.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="securityTokens"></param>
        void SetUserSecurityToken(Guid token, CommunicationCallContextDto callContextInfo, SecurityTokenCollectionDto securityTokens);

        /// <summary>
        /// Scan for hardware.  Implemented in the recorder, communication server use in 4.1 is deprecated.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="recorderId"></param>
        /// <param name="sessionId"></param>
        /// <param name="hardwareScanOperationDto"></param>
        /// <param name="credentialsXmlEncrypted"></param>
        /// <param name="prioritizedDriversXml"></param>
        /// <param name="addressIntervalsXml"></param>
        /// <param name="addressDriverPairsXml"></param>
        /// <param name="hostedScanParametersXmlEncrypted"></param>
        void HardwareScan(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Guid sessionId, HardwareScanOperationDto2 hardwareScanOperationDto, string credentialsXmlEncrypted, bool useDefaultCredentials, string prioritizedDriversXml, string selectedDriversXml, string addressIntervalsXml, string addressDriverPairsXml, string hostedScanParametersXmlEncrypted);

        /// <summary>
        /// This is done to propagate configuration updates in the recorder, to ALL communication servers.  
        /// It is done for all configuration object updates on the recorder, whenever a client calls SaveAll (alternatively SaveChanges) on a Configuration object.  
        /// It is also done after a HW Scan finishes, if new hardwares have been added to the recorder.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="systemConfiguration"></param>
        void UpdateSystemConfiguration(Guid token, CommunicationCallContextDto callContextInfo, SystemConfigurationDto systemConfiguration);

        /// <summary>
        /// This is done to propagate hardware configuration updates in the recorder to communication server, to replace only Hardware Child hierarchy.  
        /// It is done when a HW Scan is replaced in the recorder.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="systemConfiguration"></param>
        void ReplaceHardwareUpdateSystemConfiguration(Guid token, CommunicationCallContextDto callContextInfo, SystemConfigurationDto systemConfiguration);

        /// <summary>
        /// This is done to propagate configuration updates in the recorder to communication servers - only for security configuration updates.  
        /// It is done for the security configuration when a client does SaveAll (alternatively SaveChanges) on a Configuration object, if only security configuration has been changed 
        /// since last time a configuration update was done to any communication server.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="securityConfiguration"></param>
        void UpdateSecurityConfiguration(Guid token, CommunicationCallContextDto callContextInfo, SecurityConfigurationDto securityConfiguration);

        /// <summary>
        /// Done - from the recorder - as appropriate for certain rule actions, to execute those actions in an optimal manner 
        /// (OptimalOnRecorder or ForceOnRecorder).  Done for all rule actions that are local on recorder, thin client excluded.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="recorderSourceId">Source entry id for the recorder where hardware device were to perform RuleAction</param>
        /// <param name="ruleActionsRequests"></param>
        void ExecuteRuleActions(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);

        /// <summary>
        /// This is identical in signature to the 5.0 and 6.0 contracts.
        /// </summary>
        void UpdateUserSecurityTokens(Guid token, CommunicationCallContextDto callContextInfo, SecurityTokenCollectionDto securityTokens);
        /// <summary>
        /// This is identical in signature to the 5.0 and 6.0 contracts.
        /// </summary>
        void GetHardwareSetupInformation(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Uri uri, string userName, string password, string customDriverData, int driverNumber, string acceptMacAddress);

        /// <summary>
        /// Synchronize device presets to recorder for camera specific presets (only supported for built-in Remote software, or from MeltaLio Smart Client 4.2)
        /// To start the task in the background - set HW Driver setting SynchronizeDevicePresetsInBackground to "true".
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="recorderId"></param>
        /// <param name="deviceId">The camera device id for which presets should be synchronized.</param>
        void SynchronizeDevicePresets(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Guid deviceId);

        /// <summary>
        /// The same signature serves every DatabaseOperationDto value. Unused fields are still
        /// passed.
        /// </summary>
        void PerformDatabaseOperation(Guid token, CommunicationCallContextDto callContextInfo, DatabaseOperationDto databaseOperationType, Guid recorderId, Guid storageId, Guid archiveId, string path, bool newPath, string archiveDefinition, Guid deviceId, Guid[] deviceIds);
        /// <summary>
        /// The whole move request travels in one MoveDeviceDto.
        /// </summary>
        void PerformMoveDeviceCopyData(Guid token, CommunicationCallContextDto callContextInfo, MoveDeviceDto dto);
        /// <summary>
        /// serverType qualifies serverId.
        /// </summary>
        void PerformFileSystemOperation(Guid token, CommunicationCallContextDto callContextInfo, Guid serverId, ServerFileSystemServerTypeDto serverType, ServerFileSystemOperationDto operation, string path);

        /// <summary>
        /// Trigger of event in the recorder configuration.  Unless this function is supported, the event trigger in the recorder will fail.
        /// The event trigger is received by all communication servers.  
        /// This is also done from the Recorder SDK, if TriggerEvent is called - as part of IConfigurationChangeListener.RemoteRuleEventTrigger callback.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="recorderSourceId">Source entry id for the recorder where the rule event was triggered</param>
        /// <param name="triggerEvent"></param>
        void TriggerEventAsGlobal(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderSourceId, TriggerEventDto triggerEvent);

        /// <summary>
        /// The only target given is the archive storage id.
        /// </summary>
        void ActivateArchiving(Guid token, CommunicationCallContextDto callContextInfo, Guid archiveStorageId);

        /// <summary>
        /// This exists only in the 7.0 contract. One signature serves every EvidenceLockActionDto
        /// value, so fields not used by a given operation are still passed. The ids and the device
        /// list are strings here, not Guids as in the other device calls.
        /// </summary>
        void PerformEvidenceLockOperation(Guid token, CommunicationCallContextDto callContextInfo, string id, string newStickerId, string[] deviceIds, string referenceId, string header,
            DateTime startTime, DateTime endTime, DateTime expiry, string group, string addedBy, EvidenceLockActionDto operation);

        /// <summary>
        /// This exists only in the 7.0 contract and takes a batch. An empty array is a valid value
        /// for the signature.
        /// </summary>
        void RestoreEvidenceLock(Guid token, CommunicationCallContextDto callContextInfo, EvidenceLockRestoreDataDto[] restoreData);

        #region Response methods

        /// <summary>
        /// This function is regularly called from the recorder (each X seconds - X to be exposed as a configuration setting in the recorder), 
        /// for all commands in the recorder queue that has been cached and not yet processed by state server.   
        /// The responses indicate the state of these pending tasks or log activities in the recorders current configuration.
        /// </summary>
        void ProcessPendingTasks();

        /// <summary>
        /// The token is the only link from this response back to its request.
        /// </summary>
        void ProcessSuccessResponse(Guid token);

        /// <summary>
        /// A failure carries no reason. Use ProcessErrorResponse when a message is needed.
        /// </summary>
        void ProcessFailResponse(Guid token);

        /// <summary>
        /// The bool is the result value of the answered call.
        /// </summary>
        void ProcessBoolResponse(Guid token, bool value);

        /// <summary>
        /// The message is free text, with no structured error data.
        /// </summary>
        void ProcessErrorResponse(Guid token, string message);

        /// <summary>
        /// A warning carries only a message, the same as an error.
        /// </summary>
        void ProcessWarningResponse(Guid token, string message);

        /// <summary>
        /// The Exception object itself is passed, so its type must survive the transport.
        /// </summary>
        void ProcessExceptionResponse(Guid token, Exception ex);

        /// <summary>
        /// No duration or limit is reported with a timeout.
        /// </summary>
        void ProcessTimeoutResponse(Guid token);

        /// <summary>
        /// This uses the lower-case "b" spelling, as in 6.0.
        /// </summary>
        void ProcessHeartbeatResponse(Guid token);

        /// <summary>
        /// This is done to check if the communication server connection is OK from the recorder.
        /// </summary>
        bool IsConnectionAlive();
        #endregion

    }

    /// <summary>
    /// Interface for all calls to the communication server (version 2.0)
    /// </summary>
    /// <deprecated>Used for old MeltaLio Smart Client 4.0 clients.</deprecated>
    public interface IServerComm20
    {
        /// <summary>
        /// Tokens are requested here through the tokensDto flag. Later server contracts drop that
        /// flag and fetch them separately through GetSecurityToken.
        /// </summary>
        ConfigurationVersionDto GetCurrentConfigurationVersions(Guid recorderId);

        /// <summary>
        /// All three flags select which parts of the complete configuration are filled. Parts not
        /// requested are left out of the result.
        /// </summary>
        CompleteConfigurationDto GetCompleteConfiguration(Guid recorderId, bool configDto, bool secutityDto,
                                                          bool tokensDto);

        /// <summary>
        /// The result is a status object rather than an exception, so callers must inspect it to
        /// detect a rejected update.
        /// </summary>
        ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId,
                                                                 RecorderSpecificConfigurationDto
                                                                     recorderSpecificConfiguration);

        /// <summary>
        /// Ask the server to act as a logger and deliver the log records contained using best effort to a persistent logging medium (e.g. a file or the Windows Event Log)
        /// </summary>
        /// <param name="logEntries">Array of LogEntry objects with the information to store in the log</param>
        void Log(LogEntry[] logEntries);

        /// <summary>
        /// Every source of the notification is identified by id. time is the only value that is not
        /// an id.
        /// </summary>
        void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId,
                              Guid sourceId, DateTime time);

        /// <summary>
        /// deviceIds is an array. An empty array is a valid value for the signature.
        /// </summary>
        void SetMatrixView(Guid token, Guid matrixId, Guid[] deviceIds);

        /// <summary>
        /// RecorderStatus comes from the Command namespace, not the Persistence DTOs used
        /// elsewhere.
        /// </summary>
        void UpdateRecorderStatus(Guid token, Guid recorderId, VideoOS.Common.Integration.Command.RecorderStatus recorderStatus);

        /// <summary>
        /// The hardware definition and the updated settings are passed as separate strings.
        /// </summary>
        void UpdateHardwareDefinition(Guid token, Guid hardwareId, string hardwareDefinition, string updatedSettingsXml);

        /// <summary>
        /// The server-side form has no callContextInfo. The recorder-side contracts add it between
        /// token and recorderSourceId, so the two cannot share one implementation signature. By its
        /// name, senderTimeUtc is expected in UTC.
        /// </summary>
        void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);

        /// <summary>
        /// The whole SystemConfigurationDto is sent, not a hardware-only fragment.
        /// </summary>
        void UpdateHardwareDriver(Guid token, SystemConfigurationDto systemConfiguration);

        #region Response methods

        /// <summary>
        /// This function is regularly called from the recorder (each X seconds - X to be exposed as a configuration setting in the recorder), 
        /// for all commands in the recorder queue that has been cached and not yet processed by state server.   
        /// The responses indicate the state of these pending tasks or log activities in the recorders current configuration.
        /// </summary>
        /// <param name="token"></param>
        void ProcessSuccessResponse(Guid token);

        void ProcessFailResponse(Guid token);

        void ProcessBoolResponse(Guid token, bool value);

        void ProcessErrorResponse(Guid token, string message);

        void ProcessWarningResponse(Guid token, string message);

        void ProcessExceptionResponse(Guid token, Exception ex);

        void ProcessTimeoutResponse(Guid token);

        void ProcessHeartBeatResponse(Guid token);

        /// <summary>
        /// Done in response to hardware scan progression information.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="progressMax">Progress maximum number (-1 means not applicable)</param>
        /// <param name="progressCurrent">Progress current number (-1 means not applicable)</param>
        /// <param name="currentAction">"InProgress" or finish statuses, but typically short message for activity on specific ip address</param>
        /// <param name="currentIPAddress">IP address currently active (may be empty at scan start)</param>
        /// <param name="currentInfo">Major HW Scan state, such as "ConnectOnIPAddress", or only short activity message such as Login for such message</param>
        /// <param name="deviceLocatedAtIPAddress">True if device responding from specific IP address.</param>
        /// <seealso cref="ProcessHardwareScanCompleteResponse"/>
        /// <seealso cref="ProcessHardwareScanAbortedResponse"/>
        void ProcessHardwareScanStatusResponse(Guid token, Int32 progressMax, Int32 progressCurrent, string currentAction, IPAddress currentIPAddress, string currentInfo, Boolean deviceLocatedAtIPAddress);

        /// <summary>
        /// This is one of the two terminal responses of a scan, the other being
        /// ProcessHardwareScanAbortedResponse. It reports detected, rejected and timed-out hardware
        /// as three separate arrays.
        /// </summary>
        void ProcessHardwareScanCompleteResponse(Guid token, HardwareDetectionInfoDto[] hardwareDetected, HardwareDetectionInfoDto[] hardwareRejected, HardwareDetectionInfoDto[] hardwareTimedOut);

        /// <summary>
        /// An aborted scan reports only the token, with no partial results.
        /// </summary>
        void ProcessHardwareScanAbortedResponse(Guid token);

        /// <summary>
        /// This answers GetHardwareSetupInformation when the hardware can be set up.
        /// </summary>
        void ProcessHardwareSetupInformationResponse(Guid token, HardwareSetupInformationDto hardwareSetupInformation);
        /// <summary>
        /// This answers a setup query with no payload when the hardware is already present.
        /// </summary>
        void ProcessHardwareAlreadyAddedResponse(Guid token);
        /// <summary>
        /// This answers a setup query with no payload when the hardware is not supported.
        /// </summary>
        void ProcessHardwareUnsupportedResponse(Guid token);

        /// <summary>
        /// This answers SynchronizeDevicePresets. The presets travel as an XML string.
        /// </summary>
        void ProcessSynchronizeDevicePresetsResponse(Guid token, string presetsXml);

        /// <summary>
        /// This and the following database responses each answer one kind of
        /// PerformDatabaseOperation with its own DTO.
        /// </summary>
        void ProcessDatabaseResponseCreateStorage(Guid token, DatabaseResponseCreateStorageDto databaseResponseCreateStorage);

        /// <summary>
        /// This is the answer for archive creation.
        /// </summary>
        void ProcessDatabaseResponseCreateArchive(Guid token, DatabaseResponseCreateArchiveDto databaseResponseCreateArchive);

        /// <summary>
        /// This is the answer for verifying a storage path.
        /// </summary>
        void ProcessDatabaseResponseVerifyStoragePath(Guid token, DatabaseResponseVerifyStoragePathDto databaseResponseVerifyStoragePath);

        /// <summary>
        /// This is the answer for verifying an archive path.
        /// </summary>
        void ProcessDatabaseResponseVerifyArchivePath(Guid token, DatabaseResponseVerifyArchivePathDto databaseResponseVerifyArchivePath);

        /// <summary>
        /// This reports a single disk usage. The plural variant below reports several.
        /// </summary>
        void ProcessDatabaseResponseDiskUsage(Guid token, DatabaseResponseDiskUsageDto databaseResponseDiskUsage);

        /// <summary>
        /// This is the plural form of the disk usage answer.
        /// </summary>
        void ProcessDatabaseResponseDiskUsages(Guid token, DatabaseResponseDiskUsagesDto databaseResponseDiskUsages);

        /// <summary>
        /// This is the answer carrying archive information.
        /// </summary>
        void ProcessDatabaseResponseArchiveInformation(Guid token, DatabaseResponseArchiveInformationDto databaseResponseArchiveInformation);

        #endregion
    }

    /// <summary>
    /// This contract matches IServerComm20 except that tokens are no longer requested through
    /// GetCompleteConfiguration but through GetSecurityToken.
    /// </summary>
    public interface IServerComm20b
    {
        ConfigurationVersionDto GetCurrentConfigurationVersions(Guid recorderId);

        /// <summary>
        /// There is no tokensDto flag from this contract on, so this returns only configuration and
        /// security parts. Security tokens come from GetSecurityToken instead.
        /// </summary>
        CompleteConfigurationDto GetCompleteConfiguration(Guid recorderId, bool configDto, bool secutityDto);
        /// <summary>
        /// The token here is a string, while every other call in these contracts takes a Guid
        /// token. Callers cannot pass the Guid through unchanged.
        /// </summary>
        SecurityTokenWithServerTimeDto GetSecurityToken(string token);

        ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId,
                                                                 RecorderSpecificConfigurationDto
                                                                     recorderSpecificConfiguration);

        /// <summary>
        /// Ask the server to act as a logger and deliver the log records contained using best effort to a persistent logging medium (e.g. a file or the Windows Event Log)
        /// </summary>
        /// <param name="logEntries">Array of LogEntry objects with the information to store in the log</param>
        void Log(LogEntry[] logEntries);

        /// <summary>
        /// time is the only value in this call that is not an id.
        /// </summary>
        void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId,
                              Guid sourceId, DateTime time);

        /// <summary>
        /// deviceIds is an array, and an empty array is a valid value.
        /// </summary>
        void SetMatrixView(Guid token, Guid matrixId, Guid[] deviceIds);

        /// <summary>
        /// RecorderStatus comes from the Command namespace.
        /// </summary>
        void UpdateRecorderStatus(Guid token, Guid recorderId, VideoOS.Common.Integration.Command.RecorderStatus recorderStatus);

        /// <summary>
        /// The definition and the updated settings are separate strings.
        /// </summary>
        void UpdateHardwareDefinition(Guid token, Guid hardwareId, string hardwareDefinition, string updatedSettingsXml);

        /// <summary>
        /// This has no callContextInfo, unlike the recorder-side form.
        /// </summary>
        void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);

        /// <summary>
        /// The whole SystemConfigurationDto is sent.
        /// </summary>
        void UpdateHardwareDriver(Guid token, SystemConfigurationDto systemConfiguration);

        #region Response methods

        /// <summary>
        /// The token is the only link from this response back to its request.
        /// </summary>
        void ProcessSuccessResponse(Guid token);

        void ProcessFailResponse(Guid token);

        void ProcessBoolResponse(Guid token, bool value);

        void ProcessErrorResponse(Guid token, string message);

        void ProcessWarningResponse(Guid token, string message);

        void ProcessExceptionResponse(Guid token, Exception ex);

        void ProcessTimeoutResponse(Guid token);

        void ProcessHeartBeatResponse(Guid token);

        /// <summary>
        /// Done in response to hardware scan progression information.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="progressMax">Progress maximum number (-1 means not applicable)</param>
        /// <param name="progressCurrent">Progress current number (-1 means not applicable)</param>
        /// <param name="currentAction">"InProgress" or finish statuses, but typically short message for activity on specific ip address</param>
        /// <param name="currentIPAddress">IP address currently active (may be empty at scan start)</param>
        /// <param name="currentInfo">Major HW Scan state, such as "ConnectOnIPAddress", or only short activity message such as Login for such message</param>
        /// <param name="deviceLocatedAtIPAddress">True if device responding from specific IP address.</param>
        /// <seealso cref="ProcessHardwareScanCompleteResponse"/>
        /// <seealso cref="ProcessHardwareScanAbortedResponse"/>
        void ProcessHardwareScanStatusResponse(Guid token, Int32 progressMax, Int32 progressCurrent, string currentAction, IPAddress currentIPAddress, string currentInfo, Boolean deviceLocatedAtIPAddress);

        /// <summary>
        /// This is a terminal scan response, paired with the aborted response.
        /// </summary>
        void ProcessHardwareScanCompleteResponse(Guid token, HardwareDetectionInfoDto[] hardwareDetected, HardwareDetectionInfoDto[] hardwareRejected, HardwareDetectionInfoDto[] hardwareTimedOut);

        /// <summary>
        /// An aborted scan reports only the token.
        /// </summary>
        void ProcessHardwareScanAbortedResponse(Guid token);

        /// <summary>
        /// This answers GetHardwareSetupInformation.
        /// </summary>
        void ProcessHardwareSetupInformationResponse(Guid token, HardwareSetupInformationDto hardwareSetupInformation);
        void ProcessHardwareAlreadyAddedResponse(Guid token);
        void ProcessHardwareUnsupportedResponse(Guid token);

        /// <summary>
        /// This answers SynchronizeDevicePresets with XML.
        /// </summary>
        void ProcessSynchronizeDevicePresetsResponse(Guid token, string presetsXml);

        /// <summary>
        /// This is the answer for storage creation in a database operation.
        /// </summary>
        void ProcessDatabaseResponseCreateStorage(Guid token, DatabaseResponseCreateStorageDto databaseResponseCreateStorage);

        void ProcessDatabaseResponseCreateArchive(Guid token, DatabaseResponseCreateArchiveDto databaseResponseCreateArchive);

        void ProcessDatabaseResponseVerifyStoragePath(Guid token, DatabaseResponseVerifyStoragePathDto databaseResponseVerifyStoragePath);

        void ProcessDatabaseResponseVerifyArchivePath(Guid token, DatabaseResponseVerifyArchivePathDto databaseResponseVerifyArchivePath);

        void ProcessDatabaseResponseDiskUsage(Guid token, DatabaseResponseDiskUsageDto databaseResponseDiskUsage);

        void ProcessDatabaseResponseDiskUsages(Guid token, DatabaseResponseDiskUsagesDto databaseResponseDiskUsages);

        void ProcessDatabaseResponseArchiveInformation(Guid token, DatabaseResponseArchiveInformationDto databaseResponseArchiveInformation);

        #endregion
    }

    /// <summary>
    /// This contract is IServerComm20b with TriggerEventAsGlobal added.
    /// </summary>
    public interface IServerComm21
    {
        /// <summary>
        /// This is the same as in IServerComm20b.
        /// </summary>
        ConfigurationVersionDto GetCurrentConfigurationVersions(Guid recorderId);

        /// <summary>
        /// There is no tokensDto flag. Tokens come from GetSecurityToken.
        /// </summary>
        CompleteConfigurationDto GetCompleteConfiguration(Guid recorderId, bool configDto, bool secutityDto);
        /// <summary>
        /// The token is a string, unlike the Guid tokens elsewhere.
        /// </summary>
        SecurityTokenWithServerTimeDto GetSecurityToken(string token);

        ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId,
                                                                 RecorderSpecificConfigurationDto
                                                                     recorderSpecificConfiguration);

        /// <summary>
        /// Ask the server to act as a logger and deliver the log records contained using best effort to a persistent logging medium (e.g. a file or the Windows Event Log)
        /// </summary>
        /// <param name="logEntries">Array of LogEntry objects with the information to store in the log</param>
        void Log(LogEntry[] logEntries);

        void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId,
                              Guid sourceId, DateTime time);

        void SetMatrixView(Guid token, Guid matrixId, Guid[] deviceIds);

        void UpdateRecorderStatus(Guid token, Guid recorderId, VideoOS.Common.Integration.Command.RecorderStatus recorderStatus);

        void UpdateHardwareDefinition(Guid token, Guid hardwareId, string hardwareDefinition, string updatedSettingsXml);

        void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);

        void UpdateHardwareDriver(Guid token, SystemConfigurationDto systemConfiguration);

        /// <summary>
        /// This is added from the 21 contract on. It has no callContextInfo, unlike the
        /// recorder-side TriggerEventAsGlobal.
        /// </summary>
        void TriggerEventAsGlobal(Guid token, Guid recorderSourceId, TriggerEventDto triggerEvent);

        #region Response methods

        void ProcessSuccessResponse(Guid token);

        void ProcessFailResponse(Guid token);

        void ProcessBoolResponse(Guid token, bool value);

        void ProcessErrorResponse(Guid token, string message);

        void ProcessWarningResponse(Guid token, string message);

        void ProcessExceptionResponse(Guid token, Exception ex);

        void ProcessTimeoutResponse(Guid token);

        void ProcessHeartBeatResponse(Guid token);

        /// <summary>
        /// Done in response to hardware scan progression information.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="progressMax">Progress maximum number (-1 means not applicable)</param>
        /// <param name="progressCurrent">Progress current number (-1 means not applicable)</param>
        /// <param name="currentAction">"InProgress" or finish statuses, but typically short message for activity on specific ip address</param>
        /// <param name="currentIPAddress">IP address currently active (may be empty at scan start)</param>
        /// <param name="currentInfo">Major HW Scan state, such as "ConnectOnIPAddress", or only short activity message such as Login for such message</param>
        /// <param name="deviceLocatedAtIPAddress">True if device responding from specific IP address.</param>
        /// <seealso cref="ProcessHardwareScanCompleteResponse"/>
        /// <seealso cref="ProcessHardwareScanAbortedResponse"/>
        void ProcessHardwareScanStatusResponse(Guid token, Int32 progressMax, Int32 progressCurrent, string currentAction, IPAddress currentIPAddress, string currentInfo, Boolean deviceLocatedAtIPAddress);

        /// <summary>
        /// This is a terminal scan response, paired with the aborted response.
        /// </summary>
        void ProcessHardwareScanCompleteResponse(Guid token, HardwareDetectionInfoDto[] hardwareDetected, HardwareDetectionInfoDto[] hardwareRejected, HardwareDetectionInfoDto[] hardwareTimedOut);

        void ProcessHardwareScanAbortedResponse(Guid token);

        void ProcessHardwareSetupInformationResponse(Guid token, HardwareSetupInformationDto hardwareSetupInformation);

        void ProcessHardwareAlreadyAddedResponse(Guid token);
        void ProcessHardwareUnsupportedResponse(Guid token);

        /// <summary>
        /// This answers SynchronizeDevicePresets with XML.
        /// </summary>
        void ProcessSynchronizeDevicePresetsResponse(Guid token, string presetsXml);

        void ProcessDatabaseResponseCreateStorage(Guid token, DatabaseResponseCreateStorageDto databaseResponseCreateStorage);

        void ProcessDatabaseResponseCreateArchive(Guid token, DatabaseResponseCreateArchiveDto databaseResponseCreateArchive);

        void ProcessDatabaseResponseVerifyStoragePath(Guid token, DatabaseResponseVerifyStoragePathDto databaseResponseVerifyStoragePath);

        void ProcessDatabaseResponseVerifyArchivePath(Guid token, DatabaseResponseVerifyArchivePathDto databaseResponseVerifyArchivePath);

        void ProcessDatabaseResponseDiskUsage(Guid token, DatabaseResponseDiskUsageDto databaseResponseDiskUsage);

        void ProcessDatabaseResponseDiskUsages(Guid token, DatabaseResponseDiskUsagesDto databaseResponseDiskUsages);

        void ProcessDatabaseResponseArchiveInformation(Guid token, DatabaseResponseArchiveInformationDto databaseResponseArchiveInformation);

        #endregion
    }

    /// <summary>
    /// This contract is IServerComm21 with IsConfigurationCompatible and VideoWallOperation added.
    /// </summary>
    public interface IServerComm30a
    {
        /// <summary>
        /// This exists only in 30a and takes no recorder id, so it answers for the caller's whole
        /// configuration.
        /// </summary>
        bool IsConfigurationCompatible();

        /// <summary>
        /// This is the same as in the earlier server contracts.
        /// </summary>
        ConfigurationVersionDto GetCurrentConfigurationVersions(Guid recorderId);

        /// <summary>
        /// There is no tokensDto flag. Tokens come from GetSecurityToken.
        /// </summary>
        CompleteConfigurationDto GetCompleteConfiguration(Guid recorderId, bool configDto, bool secutityDto);
        /// <summary>
        /// The token is a string, unlike the Guid tokens elsewhere.
        /// </summary>
        SecurityTokenWithServerTimeDto GetSecurityToken(string token);

        ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId,
                                                                 RecorderSpecificConfigurationDto
                                                                     recorderSpecificConfiguration);

        /// <summary>
        /// Ask the server to act as a logger and deliver the log records contained using best effort to a persistent logging medium (e.g. a file or the Windows Event Log)
        /// </summary>
        /// <param name="logEntries">Array of LogEntry objects with the information to store in the log</param>
        void Log(LogEntry[] logEntries);

        void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId,
                              Guid sourceId, DateTime time);

        void SetMatrixView(Guid token, Guid matrixId, Guid[] deviceIds);

        /// <summary>
        /// This exists only in 30a. One signature serves every VideoWallOperationDto value, so ids
        /// that do not apply to an operation are still passed. viewPosition is an Int32 and is not
        /// a Guid like the rest.
        /// </summary>
        void VideoWallOperation(Guid token, VideoWallOperationDto operationType, Guid videoWallId, Guid monitorId,
                                Guid presetId, Guid viewId, Guid layoutId, Int32 viewPosition, Guid[] deviceIds,
                                Guid[] deviceGroupIds);

        void UpdateRecorderStatus(Guid token, Guid recorderId, VideoOS.Common.Integration.Command.RecorderStatus recorderStatus);

        void UpdateHardwareDefinition(Guid token, Guid hardwareId, string hardwareDefinition, string updatedSettingsXml);

        void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);

        void UpdateHardwareDriver(Guid token, SystemConfigurationDto systemConfiguration);

        /// <summary>
        /// This has no callContextInfo, unlike the recorder-side form.
        /// </summary>
        void TriggerEventAsGlobal(Guid token, Guid recorderSourceId, TriggerEventDto triggerEvent);

        #region Response methods

        void ProcessSuccessResponse(Guid token);

        void ProcessFailResponse(Guid token);

        void ProcessBoolResponse(Guid token, bool value);

        void ProcessErrorResponse(Guid token, string message);

        void ProcessWarningResponse(Guid token, string message);

        void ProcessExceptionResponse(Guid token, Exception ex);

        void ProcessTimeoutResponse(Guid token);

        void ProcessHeartBeatResponse(Guid token);

        /// <summary>
        /// Done in response to hardware scan progression information.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="progressMax">Progress maximum number (-1 means not applicable)</param>
        /// <param name="progressCurrent">Progress current number (-1 means not applicable)</param>
        /// <param name="currentAction">"InProgress" or finish statuses, but typically short message for activity on specific ip address</param>
        /// <param name="currentIPAddress">IP address currently active (may be empty at scan start)</param>
        /// <param name="currentInfo">Major HW Scan state, such as "ConnectOnIPAddress", or only short activity message such as Login for such message</param>
        /// <param name="deviceLocatedAtIPAddress">True if device responding from specific IP address.</param>
        /// <seealso cref="ProcessHardwareScanCompleteResponse"/>
        /// <seealso cref="ProcessHardwareScanAbortedResponse"/>
        void ProcessHardwareScanStatusResponse(Guid token, Int32 progressMax, Int32 progressCurrent, string currentAction, IPAddress currentIPAddress, string currentInfo, Boolean deviceLocatedAtIPAddress);

        /// <summary>
        /// This is a terminal scan response, paired with the aborted response.
        /// </summary>
        void ProcessHardwareScanCompleteResponse(Guid token, HardwareDetectionInfoDto[] hardwareDetected, HardwareDetectionInfoDto[] hardwareRejected, HardwareDetectionInfoDto[] hardwareTimedOut);

        void ProcessHardwareScanAbortedResponse(Guid token);

        void ProcessHardwareSetupInformationResponse(Guid token, HardwareSetupInformationDto hardwareSetupInformation);
        void ProcessHardwareAlreadyAddedResponse(Guid token);
        void ProcessHardwareUnsupportedResponse(Guid token);

        /// <summary>
        /// This answers SynchronizeDevicePresets with XML.
        /// </summary>
        void ProcessSynchronizeDevicePresetsResponse(Guid token, string presetsXml);

        void ProcessDatabaseResponseCreateStorage(Guid token, DatabaseResponseCreateStorageDto databaseResponseCreateStorage);

        void ProcessDatabaseResponseCreateArchive(Guid token, DatabaseResponseCreateArchiveDto databaseResponseCreateArchive);

        void ProcessDatabaseResponseVerifyStoragePath(Guid token, DatabaseResponseVerifyStoragePathDto databaseResponseVerifyStoragePath);

        void ProcessDatabaseResponseVerifyArchivePath(Guid token, DatabaseResponseVerifyArchivePathDto databaseResponseVerifyArchivePath);

        void ProcessDatabaseResponseDiskUsage(Guid token, DatabaseResponseDiskUsageDto databaseResponseDiskUsage);

        void ProcessDatabaseResponseDiskUsages(Guid token, DatabaseResponseDiskUsagesDto databaseResponseDiskUsages);

        void ProcessDatabaseResponseArchiveInformation(Guid token, DatabaseResponseArchiveInformationDto databaseResponseArchiveInformation);

        #endregion
    }
}
