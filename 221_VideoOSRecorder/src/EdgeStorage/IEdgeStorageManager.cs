/*
 * Declares two edge-storage contracts. One cleans up jobs from an array of media status entries;
 * the other returns the storage limit configuration for a hardware id.
 */
using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder.EdgeStorage
{
    interface IEdgeStorageManager
    {
        void CleanUpJobs(MediaStatusEntry2[] mediaStatus);
    }

    interface IEdgeStorageLimitConfigurationProvider
    {
        EdgeStorageLimitConfiguration GetEdgeStorageLimitConfiguration(Guid hardwareId);
    }
}
