/*
 * Keeps recording storages in insertion order while indexing them by their Id, and gives a
 * failure-tolerant lookup and a read-only view over the same items.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VideoOS.Recorder.ObjectModel
{
    class RecordingStorageCollection: KeyedCollection<Guid, RecordingStorage>
    {
        public RecordingStorageCollection() : base()
        {
        }

        protected override Guid GetKeyForItem(RecordingStorage recordingStorage)
        {
            if (recordingStorage == null)
            {
                // Rejects null here because the key is read from the item, so a null recording
                // storage can never be added.
                throw new ArgumentNullException(nameof(recordingStorage));
            }
            return recordingStorage.Id;
        }

        public bool TryGet(Guid id, out RecordingStorage recordingStorage)
        {
            // Lookup dictionary can be null, for example before any item is added, and that case
            // reports not found.
            if (Dictionary == null)
            {
                recordingStorage = null;
                return false;
            }

            return Dictionary.TryGetValue(id, out recordingStorage);
        }

        public IReadOnlyCollection<RecordingStorage> AsReadonly()
        {
            // A view over the live inner list rather than a snapshot.
            return new ReadOnlyCollection<RecordingStorage>(Items);
        }
    }
}
