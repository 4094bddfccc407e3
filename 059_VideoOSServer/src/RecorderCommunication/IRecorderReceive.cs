/*
 * Declares what a recorder service's entry receives from that service: commands, responses, log
 * entries, task progress and status data, plus requests for tokens, configuration, track filtering
 * and driver numbers. RecorderCommManager routes each incoming call by service id to the matching
 * entry's receiver.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// What a recorder service sends to the server: commands and responses, log entries, task
    /// progress, status data, and its requests for tokens, configuration and driver numbers.
    /// </summary>
    internal interface IRecorderReceive
    {
        /// <summary>
        /// RecorderCommManager passes a new server service call context with each command.
        /// </summary>
        void ProcessReceivedCommand(CommandBase command, ICallContextInfo callContextInfo);
        void ProcessReceivedResponse(ResponseBase response);
        SecurityTokenWithServerTimeDto2 GetSecurityToken(string token);
        CompleteConfigurationDto GetCompleteConfigurationDto(bool configDto, bool securityDto, bool tokensDto);
        ConfigurationVersionDto GetCurrentConfigurationVersions();
        ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid targetRecorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration, bool forceUpdate);
        void Log(LogEntry[] logEntries);
        ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber);
        ServerTaskDto[] GetRecorderTasksWithPendingStop();
        void RemoveRecorderTask(long taskId);
        /// <summary>
        /// Progress updates and stop requests also get a server service call context from
        /// RecorderCommManager.
        /// </summary>
        void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime, ICallContextInfo callContext);
        void StopRecorderTask(long taskId, ICallContextInfo callContext);
        void UpdateStatusData(string infoType, string data);
        void PromoteNewEncryptionPassword(Guid recordingStorageId);
        Guid[] FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(Guid recorderId, Guid[] trackIds);
        /// <summary>
        /// RecorderCommManager passes the sending service's own id together with its driver
        /// numbers.
        /// </summary>
        IDictionary<Guid, int> UpdateDriverNumbers(Guid serviceId, IDictionary<Guid, int> driverNumbers);
    }
}
