/*
 * Describes an archive database as a DatabaseStorageBase whose storage type is always
 * ArchiveStorage and whose instance folder is the folder given at construction. The base combines
 * Path with that folder to locate the data. It also keeps the RecordingStorage it belongs with,
 * and both that storage and the folder must be non-null.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Recorder.ObjectModel
{
    // Holds info about the archive database
    internal sealed class ArchiveStorage : DatabaseStorageBase
    {
        private readonly string _folder;

        public RecordingStorage RecordingStorage { get; private set; }

        public override StorageType StorageType { get { return StorageType.ArchiveStorage; } }
        public override string InstanceFolderName { get { return _folder; } }

        internal ArchiveStorage(Guid id, string name, string path, Guid bankId, string folder, 
            StorageState initialState, StorageMonitorOption monitorOption, RecordingStorage recordingStorage,
            IMediaDb mediaDb, IDatabase database)
            : base(id, name, path, bankId, initialState, monitorOption, mediaDb, database)
        {
            this._folder = folder ?? throw new ArgumentNullException("folder");
            this.RecordingStorage = recordingStorage ?? throw new ArgumentNullException("recordingStorage");
        }
    }
}
