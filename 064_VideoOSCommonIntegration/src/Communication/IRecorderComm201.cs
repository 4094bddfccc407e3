/*
 * Declares the recorder's void command methods and its token-keyed Process*Response handlers.
 * Every command leads with a Guid token and a CommunicationCallContextDto, and results can only
 * come back through the response methods, since nothing returns a value. IsConnectionAlive is the
 * only member that returns anything. Compared with IRecorderComm133, this interface adds seven
 * hardware-management commands covering per-user passwords, network settings, hardware users and
 * device pinging. Missing-XML-comment warnings are suppressed for the whole file.
 */
#pragma warning disable 1591

namespace VideoOS.Common.Integration.Communication
{
    using System;
    using VideoOS.Common.Integration.Command;

    /// <summary>
    /// Member names are unique here as well, so each call binds to exactly one signature.
    /// </summary>
    public interface IRecorderComm201
    {
        /// <summary>
        /// Carries nothing beyond the shared token and call context.
        /// </summary>
        void RecorderAttach(System.Guid token, CommunicationCallContextDto callContextInfo);

        void TriggerCustomEventBulkCommand(System.Guid token, CommunicationCallContextDto callContextInfo, TriggerEventCommandPackageDto[] eventCommands);

        /// <summary>
        /// token, recorderId and sessionId are adjacent Guids, and six strings follow later, so
        /// positional mistakes still compile.
        /// </summary>
        void HardwareScan(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid recorderId, System.Guid sessionId, HardwareScanOperationDto2 hardwareScanOperationDto, string credentialsXmlEncrypted, bool useDefaultCredentials, string prioritizedDriversXml, string selectedDriversXml, string addressIntervalsXml, string addressDriverPairsXml, string hostedScanParametersXmlEncrypted);

        void UpdateSystemConfiguration(System.Guid token, CommunicationCallContextDto callContextInfo, SystemConfigurationDto systemConfiguration);

        /// <summary>
        /// Identical parameters to UpdateSystemConfiguration; only the name differs.
        /// </summary>
        void ReplaceHardwareUpdateSystemConfiguration(System.Guid token, CommunicationCallContextDto callContextInfo, SystemConfigurationDto systemConfiguration);

        void UpdateSecurityConfiguration(System.Guid token, CommunicationCallContextDto callContextInfo, SecurityConfigurationDto securityConfiguration);

        /// <summary>
        /// senderTimeUtc is a DateTime whose Kind the signature leaves open.
        /// </summary>
        void ExecuteRuleActions(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, System.DateTime senderTimeUtc);

        void UpdateUserSecurityTokens(System.Guid token, CommunicationCallContextDto callContextInfo, SecurityTokenCollectionDto2 securityTokens);

        void GetHardwareSetupInformation(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid recorderId, System.Uri uri, string userName, string password, string customDriverData, int driverNumber, string acceptMacAddress, bool aacSupported);

        void GetAbsolutePtzPosition(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid deviceId);

        /// <summary>
        /// userToken is a string and is not the leading Guid token. The three PTZ session calls
        /// share this parameter list.
        /// </summary>
        void PtzReserveSession(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid deviceId, string userToken);

        void PtzReleaseSession(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid deviceId, string userToken);

        void PtzStopSession(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid deviceId, string userToken);

        void SynchronizeDevicePresets(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid recorderId, System.Guid deviceId);

        /// <summary>
        /// The signature does not tie databaseOperationType to the ids, paths and arrays it
        /// actually reads.
        /// </summary>
        void PerformDatabaseOperation(System.Guid token, CommunicationCallContextDto callContextInfo, DatabaseOperationDto databaseOperationType, System.Guid recorderId, System.Guid storageId, System.Guid archiveId, string path, bool newPath, string archiveDefinition, System.Guid deviceId, System.Guid[] deviceIds, System.Guid[] trackIds);

        void PerformFileSystemOperation(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid serverId, ServerFileSystemServerTypeDto serverType, ServerFileSystemOperationDto operation, string path);

        void TriggerEventAsGlobal(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid recorderSourceId, TriggerEventDto triggerEvent);

        void ActivateArchiving(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid archiveStorageId);

        /// <summary>
        /// deviceIds is string[] here, unlike the Guid[] arrays elsewhere in this interface.
        /// </summary>
        void PerformEvidenceLockOperation(System.Guid token, CommunicationCallContextDto callContextInfo, string id, string newStickerId, string[] deviceIds, string referenceId, string header, System.DateTime startTime, System.DateTime endTime, System.DateTime expiry, string group, string addedBy, EvidenceLockActionDto operation);

        void RestoreEvidenceLock(System.Guid token, CommunicationCallContextDto callContextInfo, EvidenceLockRestoreDataDto[] restoreData);

        /// <summary>
        /// The timeout is an int of seconds, whereas PingDevice takes a TimeSpan.
        /// </summary>
        void PrepareMoveHardware(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid hardwareId, int timeoutSeconds);

        void ChangeHardwarePassword(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid hardwareId, string password);

        /// <summary>
        /// password and targetUserName are adjacent strings, so swapping them still compiles.
        /// </summary>
        void ChangeHardwarePasswordOnSpecificUser(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid hardwareId, string password, string targetUserName);

        /// <summary>
        /// hardwarePort is int?, so a caller can pass null. The address, gateway and subnet mask
        /// are plain strings with no format enforced by the signature.
        /// </summary>
        void SetHardwareNetworkSettings(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid hardwareId, string hardwareAddress, int? hardwarePort, string defaultGateway, string subnetMask);

        /// <summary>
        /// Returns void, so the settings it reads cannot come back through this call.
        /// </summary>
        void GetHardwareNetworkSettings(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid hardwareId);

        /// <summary>
        /// Also void; the user list cannot arrive as a return value.
        /// </summary>
        void GetHardwareUsers(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid hardwareId);

        /// <summary>
        /// Addresses the device by a string deviceAddress, not by a Guid. The timeout is a
        /// TimeSpan, so thirty seconds is TimeSpan.FromSeconds(30), not 30.
        /// </summary>
        void PingDevice(System.Guid token, CommunicationCallContextDto callContextInfo, string deviceAddress, System.Guid recorderId, System.TimeSpan timeout);

        /// <summary>
        /// Takes the user as a HardwareUserDto, while DeleteHardwareUser identifies one by a
        /// userName string.
        /// </summary>
        void AddHardwareUser(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid hardwareId, HardwareUserDto hardwareUser);

        /// <summary>
        /// The user is matched by name only. The signature carries no user id.
        /// </summary>
        void DeleteHardwareUser(System.Guid token, CommunicationCallContextDto callContextInfo, System.Guid hardwareId, string userName);

        /// <summary>
        /// From here on this are the responses this recorder can handle
        /// </summary>
        void ProcessPendingTasks();

        /// <summary>
        /// Like the fail, timeout and heartbeat responses, this gets only the token.
        /// </summary>
        void ProcessSuccessResponse(System.Guid token);

        void ProcessFailResponse(System.Guid token);

        void ProcessBoolResponse(System.Guid token, bool value);

        /// <summary>
        /// errorCode is an int whose range the signature leaves open.
        /// </summary>
        void ProcessErrorResponse(System.Guid token, int errorCode, string message);

        void ProcessWarningResponse(System.Guid token, string message);

        /// <summary>
        /// The Exception object is passed whole.
        /// </summary>
        void ProcessExceptionResponse(System.Guid token, System.Exception ex);

        void ProcessTimeoutResponse(System.Guid token);

        /// <summary>
        /// Has the same single-token signature as the success, fail and timeout responses.
        /// </summary>
        void ProcessHeartbeatResponse(System.Guid token);

        /// <summary>
        /// Allows checking the connection to the Server
        /// </summary>
        bool IsConnectionAlive();
    }
}

#pragma warning restore 1591
