/*
 * Declares the internal abstractions that the retrieval manager works against. Each is implemented
 * by a facade over a VmoClient object, so the manager depends only on these members and not on the
 * client library types.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.VmoClient;

namespace VideoOS.Platform.SDK.RemoteRetrievalTasks
{
    internal interface IDevice
    {
        IRemoteRetrievalTask RequestEdgeStorageRetrieval(DateTime start, DateTime end, string metadata);
        Guid Id { get; }
        /// <summary>
        /// Id of the recording server holding the device, used as the key for grouping tasks.
        /// </summary>
        Guid RecorderId { get; }
    }

    internal interface IManagementServer
    {
        IList<IRecordingServer> RecordingServers { get; }

        IRecordingServer GetRecordingServerById(Guid recordingServerGuid);
    }

    internal interface IRecordingServer
    {
        IList<IRemoteRetrievalTask> ServerTasks { get; }
        Guid Id { get; }

        void RefreshServerTasks();
    }

    internal interface IRemoteRetrievalTask
    {
        Guid DeviceId { get; }
        string DeviceName { get; }
        DateTime EdgeStartTime { get; }
        DateTime EdgeEndTime { get; }
        string Metadata { get; }
        /// <summary>
        /// Server task identifier; RetrievalTask compares it together with DeviceId to decide
        /// equality.
        /// </summary>
        long Id { get; }
        AsyncTaskStatus Status { get; }
        int PercentCompleted { get; }

        void Stop();
        void Refresh();

        void Cleanup();
    }

    internal interface IRepositories
    {
        IDevice GetDeviceById(Guid deviceId);
    }
}
