#pragma warning disable 1591

namespace VideoOS.Common.Integration.Communication
{
    using System;
    using VideoOS.Common.Integration.Command;

    /// <summary>
    /// No member is generic or overloaded, so each name maps to exactly one signature.
    /// </summary>
    public interface IRecorderComm132
    {
        /// <summary>
        /// Takes only the two leading parameters that every command shares.
        /// </summary>
        void RecorderAttach(System.Guid token, CommunicationCallContextDto callContextInfo);

        /// <summary>
        /// The signature allows both null and an empty eventCommands array, so an implementation
        /// has to decide how to treat each.
        /// </summary>
        void TriggerCustomEventBulkCommand(System.Guid token, CommunicationCallContextDto callContextInfo, TriggerEventCommandPackageDto[] eventCommands);

        /// <summary>
        /// token, recorderId and sessionId are three Guids in a row, and six later arguments are
        /// strings, so a swapped argument still compiles. Only credentialsXmlEncrypted and
        /// hostedScanParametersXmlEncrypted carry the Encrypted suffix.
        /// </summary>
        void HardwareScan(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid recorderId, System.Guid sessionId, HardwareScanOperationDto2 hardwareScanOperationDto, string credentialsXmlEncrypted, bool useDefaultCredentials, string prioritizedDriversXml, string selectedDriversXml, string addressIntervalsXml, string addressDriverPairsXml, string hostedScanParametersXmlEncrypted);

        void UpdateSystemConfiguration(System.Guid token, CommunicationCallContextDto callContextInfo, SystemConfigurationDto systemConfiguration);

        /// <summary>
        /// Has exactly the same parameter list as UpdateSystemConfiguration, so calling the wrong
        /// one compiles without complaint.
        /// </summary>
        void ReplaceHardwareUpdateSystemConfiguration(System.Guid token, CommunicationCallContextDto callContextInfo, SystemConfigurationDto systemConfiguration);

        void UpdateSecurityConfiguration(System.Guid token, CommunicationCallContextDto callContextInfo, SecurityConfigurationDto securityConfiguration);

        /// <summary>
        /// senderTimeUtc is a plain DateTime, and its Kind is not constrained by the signature.
        /// </summary>
        void ExecuteRuleActions(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, System.DateTime senderTimeUtc);

        void UpdateUserSecurityTokens(System.Guid token, CommunicationCallContextDto callContextInfo, SecurityTokenCollectionDto2 securityTokens);

        /// <summary>
        /// The password is a plain string between userName and customDriverData. driverNumber is
        /// the only int and aacSupported the only bool.
        /// </summary>
        void GetHardwareSetupInformation(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid recorderId, System.Uri uri, string userName, string password, string customDriverData, int driverNumber, string acceptMacAddress, bool aacSupported);

        void GetAbsolutePtzPosition(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid deviceId);

        /// <summary>
        /// userToken is a string separate from the leading Guid token. The reserve, release and
        /// stop calls share this exact parameter list.
        /// </summary>
        void PtzReserveSession(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid deviceId, string userToken);

        void PtzReleaseSession(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid deviceId, string userToken);

        void PtzStopSession(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid deviceId, string userToken);

        void SynchronizeDevicePresets(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid recorderId, System.Guid deviceId);

        /// <summary>
        /// The signature does not say which of the storage, archive and device ids a given
        /// databaseOperationType uses. deviceId is single, while deviceIds and trackIds are arrays.
        /// </summary>
        void PerformDatabaseOperation(System.Guid token, CommunicationCallContextDto callContextInfo, DatabaseOperationDto databaseOperationType, System.Guid recorderId, System.Guid storageId, System.Guid archiveId, string path, bool newPath, string archiveDefinition, System.Guid deviceId, System.Guid[] deviceIds, System.Guid[] trackIds);

        void PerformFileSystemOperation(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid serverId, ServerFileSystemServerTypeDto serverType, ServerFileSystemOperationDto operation, string path);

        void TriggerEventAsGlobal(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid recorderSourceId, TriggerEventDto triggerEvent);

        void ActivateArchiving(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid archiveStorageId);

        /// <summary>
        /// deviceIds is string[] here, not Guid[] as in PerformDatabaseOperation. startTime,
        /// endTime and expiry are adjacent DateTime values, so swapping endTime and expiry would
        /// still compile.
        /// </summary>
        void PerformEvidenceLockOperation(System.Guid token, CommunicationCallContextDto callContextInfo, string id, string newStickerId, string[] deviceIds, string referenceId, string header, System.DateTime startTime, System.DateTime endTime, System.DateTime expiry, string group, string addedBy, EvidenceLockActionDto operation);

        void RestoreEvidenceLock(System.Guid token, CommunicationCallContextDto callContextInfo, EvidenceLockRestoreDataDto[] restoreData);

        /// <summary>
        /// The timeout is an int count of seconds, so two minutes is passed as 120.
        /// </summary>
        void PrepareMoveHardware(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid hardwareId, int timeoutSeconds);

        void ChangeHardwarePassword(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid hardwareId, string password);

        /// <summary>
        /// From here on this are the responses this recorder can handle
        /// </summary>
        void ProcessPendingTasks();

        /// <summary>
        /// Like the fail, timeout and heartbeat responses, this receives nothing but the token.
        /// </summary>
        void ProcessSuccessResponse(System.Guid token);

        void ProcessFailResponse(System.Guid token);

        void ProcessBoolResponse(System.Guid token, bool value);

        /// <summary>
        /// errorCode is an int whose range the signature does not limit, and message may be any
        /// string, including null.
        /// </summary>
        void ProcessErrorResponse(System.Guid token, int errorCode, string message);

        void ProcessWarningResponse(System.Guid token, string message);

        /// <summary>
        /// The Exception object itself crosses the interface, not just its message text.
        /// </summary>
        void ProcessExceptionResponse(System.Guid token, System.Exception ex);

        void ProcessTimeoutResponse(System.Guid token);

        void ProcessHeartbeatResponse(System.Guid token);

        /// <summary>
        /// Allows checking the connection to the Server
        /// </summary>
        bool IsConnectionAlive();
    }
}

#pragma warning restore 1591
