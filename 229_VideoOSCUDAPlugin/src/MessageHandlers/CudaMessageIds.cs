/*
 * Integer message ids used by CUDAMessageMap. Most fall in 1500 to 1516; ConnectionError (105),
 * DiskFreeSpace (156) and Generic (1599) fall outside that range. Ids 1511 to 1514 and 1516 come
 * from event mappings, and the rest except Generic come from state mappings. All values are
 * distinct, which SingleEvents relies on as a set.
 */
namespace VideoOS.CUDAPlugin.MessageHandlers
{
    public static class CudaMessageIds
    {
        public const int ArchiveUnavailable = 1501;

        public const int DatabaseUnavailable = 1502;

        public const int FailoverStarted = 1503;

        public const int ConnectionError = 105;

        public const int DbRepair = 1515;

        public const int Overflow = 1500;

        public const int ServerCpuUsage = 1504;

        public const int ServerMemoryUsage = 1505;

        public const int ServiceAvailable = 1506;

        public const int CameraLiveFps = 1507;

        public const int CameraRecordingFps = 1508;

        public const int CameraUsedSpace = 1509;

        public const int DiskFreeSpace = 156;

        public const int StorageRetentionTime = 1510;

        public const int ArchiveNotFinished = 1511;
        public const int DatabaseDiskFullAutoArchive = 1512;
        public const int DatabaseDiskFull = 1513;
        public const int DatabaseFullAutoArchive = 1514;
        public const int AutomaticActivationFailed = 1516;
        /// <summary>
        /// Not produced by either CUDAMessageMap table; it appears only in SingleEvents.
        /// </summary>
        public const int Generic = 1599;
    }
}
