/*
 * Declares online checks for storages and archives, by device, by id or all together, plus a
 * lookup from device to storage id.
 */
using System;

namespace VideoOS.Recorder
{
    interface IStorageAvailability
    {
        Guid FindStorageIdForDevice(Guid deviceId);
        bool IsStorageOnlineForDevice(Guid deviceId);
        bool IsStorageOnline(Guid storageId);
        bool IsArchiveOnline(Guid archiveId);
        bool AreAllStoragesOnline();
        bool AreAllStoragesAndArchivesOnline();
    }
}
