/*
 * Declares the calls a connected service makes into the server. Each takes a serviceId as its
 * first argument to name the caller. They cover delivering responses and commands, reading
 * configuration, versions and security tokens, writing logs and status data, and listing,
 * updating, stopping and removing recorder tasks.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Server.RecorderCommunication
{
    internal interface IServerComm
    {
        void ProcessReceivedResponse(Guid serviceId, ResponseBase response);

        bool IsConfigurationCompatible(Guid serviceId);
        ConfigurationVersionDto GetCurrentConfigurationVersions(Guid serviceId);
        /// <summary>
        /// The three booleans select which parts go into the returned complete configuration.
        /// </summary>
        CompleteConfigurationDto GetCompleteConfigurationDto(Guid serviceId, bool configDto, bool securityDto, bool tokensDto);
        SecurityTokenWithServerTimeDto2 GetSecurityToken(Guid serviceId, string token);
        ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid serviceId, Guid targetRecorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration, bool forceUpdate);

        void Log(Guid serviceId, LogEntry[] logEntries);

        void ProcessReceivedCommand(Guid serviceId, CommandBase command);

        void UpdateEventSubscriptionState(Guid serviceId, bool state);

        /// <summary>
        /// Takes the previous sequence number the caller holds, so that polling can continue from a
        /// known point.
        /// </summary>
        ServerTaskDto[] GetRecorderTasks(Guid serviceId, long previousSequenceNumber);

        ServerTaskDto[] GetRecorderTasksWithPendingStop(Guid serviceId);

        void RemoveRecorderTask(Guid serviceId, long taskId);

        void UpdateRecorderTaskProgress(Guid serviceId, long taskId, int percentComplete, string details, int status, DateTime endTime);

        void StopRecorderTask(Guid serviceId, long taskId);

        void PromoteNewEncryptionPassword(Guid serviceId, Guid recordingStorageId);

        void UpdateRecorderStatusData(Guid serviceId, string infoType, string data);

        /// <summary>
        /// The calling service and the recorder that the track ids concern are separate arguments,
        /// so one service can ask about another recorder.
        /// </summary>
        Guid[] FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(Guid serviceId, Guid targetRecorderId,
                                                                     Guid[] trackIds);

        IDictionary<Guid, int> UpdateDrivers(Guid serviceId, IDictionary<Guid, int> drivers);
    }
}
