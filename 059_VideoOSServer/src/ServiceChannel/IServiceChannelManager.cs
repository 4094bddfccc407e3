/*
 * Sends service channel messages about hardware moves, recorder activation, edge jobs, manual
 * recording state, changed recording ranges and retrieval tasks. The first two methods return a
 * Task that can be awaited, and the other four return nothing.
 */
using System;
using System.Threading.Tasks;

namespace VideoOS.Server.ServiceChannel
{
    internal interface IServiceChannelManager
    {
        System.Threading.Tasks.Task SendHardwareMovedMessageAsync(Guid hardwareId, Guid sourceRecordingServerId, Guid destinationRecordingServerId);
        Task SendRecordingServerActivatedMessageAsync(Guid recorderId, bool isCreated);
        void SendEdgeJobUpdated(Guid deviceId, DateTime startTime, DateTime endTime);
        void SendManualRecordingStateMessage(Guid deviceId, bool isManualRecording);
        void SendRecordingsChangedMessage(Guid deviceId, DateTime startTime, DateTime endTime);
        void SendRetrievalTaskChangedMessage(long taskId, EventAction eventAction);
    }
}
