/*
 * Carries availability data in two immutable forms: one storage's id, type, availability and mount
 * status, and a summary of three all-storage flags. The shown storage base raises the per-storage
 * form from its IsAvailable setter only when the stored tri-state value changes, passing the mount
 * status read at that moment.
 */
using System;

namespace VideoOS.Recorder.ObjectModel
{
    /// <summary>
    /// Provides data for the availability change event.
    /// </summary>
    internal sealed class AvailabilityChangeEventArgs : EventArgs
    {
        public Guid StorageId { get; private set; }
        public StorageType StorageType { get; private set; }
        public bool IsAvailable { get; private set; }
        /// <summary>
        /// False when the storage was in ArchiveUnmounted or InitialArchiveUnmounted as the event
        /// was built; any other state counts as mounted.
        /// </summary>
        public bool IsMounted { get; private set; }

        public AvailabilityChangeEventArgs(Guid storageId, StorageType storageType, bool isAvailable, bool isMounted)
        {
            this.StorageId = storageId;
            this.StorageType = storageType;
            this.IsAvailable = isAvailable;
            this.IsMounted = isMounted;
        }
    }

    /// <summary>
    /// Provides data for the storage overall availability change event.
    /// </summary>
    internal sealed class OverallAvailabilityChangeEventArgs : EventArgs
    {
        public bool AllStorageAreAvailable { get; private set; }
        public bool AllArchiveStorageAreAvailable { get; private set; }
        public bool AllArchiveStorageAreMounted { get; private set; }

        public OverallAvailabilityChangeEventArgs(bool allStorageAreAvailable, bool allArchiveStorageAreAvailable, bool allArchiveStorageAreMounted)
        {
            AllStorageAreAvailable = allStorageAreAvailable;
            AllArchiveStorageAreAvailable = allArchiveStorageAreAvailable;
            AllArchiveStorageAreMounted = allArchiveStorageAreMounted;
        }
    }
}
