/*
 * A Guid-keyed collection of archive storages, each keyed by its Id, with a lookup that does not
 * throw and a read-only view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VideoOS.Recorder.ObjectModel
{
    class ArchiveStorageCollection: KeyedCollection<Guid, ArchiveStorage>
    {
        public ArchiveStorageCollection() : base()
        {
        }

        protected override Guid GetKeyForItem(ArchiveStorage archiveStorage)
        {
            if (archiveStorage == null)
            {
                // A null item has no key, so adding null throws instead of being stored.
                throw new ArgumentNullException(nameof(archiveStorage));
            }
            return archiveStorage.Id;
        }

        public bool TryGet(Guid id, out ArchiveStorage archiveStorage)
        {
            // The base class can leave its lookup dictionary null, for example while the
            // collection is empty, so this reports not found instead of dereferencing null.
            if (Dictionary == null)
            {
                archiveStorage = null;
                return false;
            }

            return Dictionary.TryGetValue(id, out archiveStorage);
        }

        public IReadOnlyCollection<ArchiveStorage> AsReadonly()
        {
            // Wraps the inner list without copying, so the view reflects later adds and removes.
            return new ReadOnlyCollection<ArchiveStorage>(Items);
        }
    }
}
