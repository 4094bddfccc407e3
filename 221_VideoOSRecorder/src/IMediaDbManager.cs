/*
 * Contract for managing recording and archive storages in the media database and the devices
 * assigned to them. It extends IStorageAvailability and exposes read-only collections of both
 * storage kinds. Storages are added, removed and looked up by id through Try-style lookups.
 * Devices are added to a recording storage, removed, or moved to another, and the manager also
 * exposes an initial storage id and the token handler.
 */
using System;
using System.Collections.Generic;

using VideoOS.Database;

namespace VideoOS.Recorder
{
    /// <summary>
    /// The interface used for managing storages in the media db
    /// </summary>
    internal interface IMediaDbManager : IStorageAvailability
    {
        IReadOnlyCollection<ObjectModel.RecordingStorage> RecordingStorages { get; }
        IReadOnlyCollection<ObjectModel.ArchiveStorage> ArchiveStorages { get; }
        Guid InitialStorageId { get; }
        IMediaDbTokenHandler MediaDbTokenHandler { get; }

        void AddDevice(Guid deviceId, Guid recordingStorage);

        void RemoveDevice(Guid deviceId);

        void MoveDevice(Guid deviceId, Guid recordingStorageId);

        ObjectModel.RecordingStorage AddRecordingStorage(Guid id, string name, string path, Guid bankId);

        void RemoveRecordingStorage(Guid id);

        bool TryGetRecordingStorage(Guid id, out ObjectModel.RecordingStorage recordingStorage);

        ObjectModel.ArchiveStorage AddArchiveStorage(Guid id, string name, string path, string folder, Guid recordingStorageId, Guid bankId, bool mounted);
        void RemoveArchiveStorage(Guid id);
        bool TryGetArchiveStorage(Guid archiveStorageId, out ObjectModel.ArchiveStorage archiveStorage);

        ArchiveLinkProgress[] RequestArchiveInformation();
    }
}
