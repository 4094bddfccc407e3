/*
 * Reads the disk usage of a recording or archive storage from StorageDiskInformation and copies it
 * into the StorageInformationInfo shape, with the four usage values under DiskUsage. A storage
 * with no information gives null.
 */
namespace VideoOS.Management.Server
{
    /// <summary>
    /// The disk usage of a storage as the old media storage service sends it; the work is done by
    /// <see cref="StorageDiskInformation"/>.
    /// </summary>
    internal static class StorageInformationOld
    {
        internal static StorageInformationInfo GetRecordingStorageInformation(IGeminiRequestContext requestContext, string recordingStorageId)
        {
            return ConvertToStorageInformationInfo(StorageDiskInformation.GetRecordingStorageInformation(requestContext, recordingStorageId));
        }

        internal static StorageInformationInfo GetArchiveStorageInformation(IGeminiRequestContext requestContext, string archiveStorageId)
        {
            return ConvertToStorageInformationInfo(StorageDiskInformation.GetArchiveStorageInformation(requestContext, archiveStorageId));
        }

        /// <summary>
        /// Only AvailableSpace, UsedSpace, LockedUsedSpace and LastUpdated are copied. The values
        /// pass through unchanged, so their units are those of StorageDiskInformation.
        /// </summary>
        private static StorageInformationInfo ConvertToStorageInformationInfo(StorageDiskInformation storageInformation)
        {
            // Null stays null, so a missing storage reaches the caller as null rather than as an
            // empty DiskUsage.
            if (storageInformation == null)
                return null;
            return new StorageInformationInfo
            {
                DiskUsage = new StorageDiskUsageInfo
                {
                    AvailableSpace = storageInformation.AvailableSpace,
                    UsedSpace = storageInformation.UsedSpace,
                    LockedUsedSpace = storageInformation.LockedUsedSpace,
                    LastUpdated = storageInformation.LastUpdated
                }
            };
        }
    }
}
