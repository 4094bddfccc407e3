/*
 * Database operations passed to PerformDatabaseOperation right after the call context; Undefined,
 * at 0, is the default.
 */
namespace VideoOS.Common.Integration.Communication
{
    using System;

    [Serializable]
    public enum DatabaseOperationDto
    {
        Undefined,
        /// <summary>
        /// The obsolete members still hold 1 and 2; removing them would renumber every later
        /// operation.
        /// </summary>
        [Obsolete("We need to keep this value only because it is used in legacy interfaces. It will never really be used for anything anymore.")]
        CreateStorage,
        [Obsolete("We need to keep this value only because it is used in legacy interfaces. It will never really be used for anything anymore.")]
        CreateArchive,
        VerifyPath,
        VerifyNewArchivePath,
        DeleteTable,
        DiskUsageInformationTablesPerStorage,
        FilterTrackIdsToThoseWithoutMediaOnRecorder,
        VerifyStorageAndArchiveOnline,
    }
}
