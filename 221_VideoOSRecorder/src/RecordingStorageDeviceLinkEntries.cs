/*
 * Stores links between a device and its recording storage in a linked list with two indexes, one
 * keyed by device id and one by storage id. Each device may appear in only one link, while a
 * storage can hold many devices. Adding a second link for the same device throws before either
 * index changes, so the two indexes stay in step. For example, (D1,S1) and (D2,S1) can both be
 * stored, and a query for S1 returns both, but adding (D1,S2) afterwards throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Common.Integration;

namespace VideoOS.Recorder
{
    internal sealed class RecordingStorageDeviceLink
    {
        public Guid DeviceId { get; private set; }
        public Guid RecordingStorageId { get; private set; }

        public RecordingStorageDeviceLink(Guid deviceId, Guid recordingStorageId)
        {
            DeviceId = deviceId;
            RecordingStorageId = recordingStorageId;
        }
    }

    internal sealed class RecordingStorageDeviceLinkEntries : LinkedListWithIndexesBase<RecordingStorageDeviceLink>
    {
        private LinkedListIndex<Guid, RecordingStorageDeviceLink> indexOnDeviceId;
        private LinkedListIndex<Guid, RecordingStorageDeviceLink> indexOnRecordingStorageId;

        public RecordingStorageDeviceLinkEntries()
        {
            indexOnDeviceId = new LinkedListIndex<Guid, RecordingStorageDeviceLink>(d => d.DeviceId);
            indexOnRecordingStorageId = new LinkedListIndex<Guid, RecordingStorageDeviceLink>(d => d.RecordingStorageId);
        }

        public IEnumerable<RecordingStorageDeviceLink> QueryByRecordingStorageId(Guid recordingStorageId)
        {
            // ToList copies the matches, so the caller gets a snapshot that later additions or
            // removals do not change.
            return indexOnRecordingStorageId.GetItemsByKey(recordingStorageId).Select(e => e.Value).ToList();
        }

        public RecordingStorageDeviceLink QueryByDeviceId(Guid deviceId)
        {
            // Returns null when the device has no link. Because of the uniqueness rule, at most
            // one link can match.
            return indexOnDeviceId.GetItemsByKey(deviceId).Select(e => e.Value).FirstOrDefault();
        }

        /// <summary>
        /// Entries are matched by DeviceId alone, so two links with the same device but different
        /// storages count as the same entry.
        /// </summary>
        protected override LinkedListNode<RecordingStorageDeviceLink> FindEntry(RecordingStorageDeviceLink item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));

            // Uniqness enforced on device field
            return indexOnDeviceId.GetItemsByKey(item.DeviceId).FirstOrDefault();
        }

        protected override void AddEntryToIndexes(LinkedListNode<RecordingStorageDeviceLink> entry)
        {
            if (entry == null)
                throw new ArgumentNullException(nameof(entry));

            // The duplicate check runs before either AddItem, so a rejected entry leaves both
            // indexes untouched.
            var hardwares = indexOnDeviceId.GetItemsByKey(entry.Value.DeviceId);
            if (hardwares.Any())
                throw new ArgumentException("Device id is not unique", nameof(entry));

            indexOnDeviceId.AddItem(entry);
            indexOnRecordingStorageId.AddItem(entry);
        }

        protected override void RemoveEntryFromIndexes(LinkedListNode<RecordingStorageDeviceLink> entry)
        {
            indexOnDeviceId.RemoveItem(entry);
            indexOnRecordingStorageId.RemoveItem(entry);
        }
    }
}
