/*
 * Static lookup tables that turn platform states and events into CUDA message descriptions.
 * StateToCudaMap is keyed by a StateInfo pair of state type and state value and depends on
 * StateInfo's value equality. EventToCudaMap and EventsToMessageMap are keyed by event GUIDs
 * declared here. SingleEvents lists message ids, and StateTypeToSourceKindMap gives each mapped
 * state type a camera or server source kind. A state or event whose key is absent from a map has
 * no mapping. Every table is filled once by its static field initializer.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;

namespace VideoOS.CUDAPlugin.MessageHandlers
{
    public static class CUDAMessageMap
    {
        /// <summary>
        /// Fixed GUIDs, grouped by condition into pairs or triples. Five of them key EventToCudaMap
        /// and EventsToMessageMap below and are looked up by value, so changing one loses its
        /// mapping. This pair covers communication error and started.
        /// </summary>
        public static readonly Guid CommunicationError = new Guid("A334AF1C-4B4B-4957-9E5F-AB8CA07FEAB6");
        public static readonly Guid CommunicationStarted = new Guid("DD3E6464-7DC0-405A-A92F-6150587563E8");

        /// <summary>
        /// Start and stop pair for feed overflow.
        /// </summary>
        public static readonly Guid FeedOverflowStarted = new Guid("536AD730-05AE-42CD-B14C-07B07C293E79");
        public static readonly Guid FeedOverflowStopped = new Guid("247FEF11-15DB-4C99-99DB-DE5475EAE443");

        /// <summary>
        /// Unavailable and available pairs for the archive and database disks, plus
        /// ArchiveNotFinished, one of the five mapped events (message id 1511).
        /// </summary>
        public static readonly Guid ArchiveDiskUnavailable = new Guid("72C29AAE-DDB2-46df-B6FD-7F728A85F292");
        public static readonly Guid ArchiveDiskAvailable = new Guid("B7F0003B-1392-450e-B6CC-9BBE6E7DF065");
        public static readonly Guid DatabaseDiskUnavailable = new Guid("29986AA1-924B-4c8d-AAC7-A876883DC82C");
        public static readonly Guid DatabaseDiskAvailable = new Guid("FAB03C4D-0589-48c8-9328-E28B76C95AF0");
        public static readonly Guid ArchiveNotFinished = new Guid("4DA7CFF5-BF0D-46D9-8B35-85F3288904F4");

        /// <summary>
        /// Three database-full variants, which EventToCudaMap maps to ids 1514, 1513 and 1512 in
        /// that order.
        /// </summary>
        public static readonly Guid DatabaseFullAutoArchive = new Guid("1FDE8231-F0E4-4919-AED1-B2B142D11E54");
        public static readonly Guid DatabaseDiskFull = new Guid("A4935AA3-C4B6-42A3-B4C5-6D4C20B043CF");
        public static readonly Guid DatabaseDiskFullAutoArchive = new Guid("59ED52FD-A07D-4EDD-8BD6-24D0420CEA34");

        /// <summary>
        /// Maps to message id 1516 and to AutomaticActivationFailedStr.
        /// </summary>
        public static readonly Guid AutomaticActivationFailed = new Guid("D85E2670-F19E-4932-B217-D8AAFFAFF4A3");

        /// <summary>
        /// Database repair and failover start and stop identifiers; none of these three keys a map
        /// in this class.
        /// </summary>
        public static readonly Guid DatabaseRepair = new Guid("B6C4B695-7404-414D-A229-33BF83FFE255");
        public static readonly Guid FailoverStarted = new Guid("F951B1F0-2FED-48F7-88D3-49EB5999C923");
        public static readonly Guid FailoverStopped = new Guid("C7B9227A-8E11-451B-BC9C-8EA659731012");

        /// <summary>
        /// Threshold triples of Critical, Normal and Warning for CPU, free space, live FPS, memory,
        /// recording FPS, retention time and used space; ServiceAvailable has only Critical and
        /// Normal. None of these keys a map in this class.
        /// </summary>
        public static readonly Guid CPUUsageCritical = new Guid("1B36A57E-B656-402E-81E2-E4B873201F06");
        public static readonly Guid CPUUsageNormal = new Guid("727A8D92-75FD-424F-A2D7-EDDBBBC84305");
        public static readonly Guid CPUUsageWarning = new Guid("8E98B3E2-D0EA-4608-AD4D-66FCBB422A62");
        public static readonly Guid FreeSpaceCritical = new Guid("F80AF822-6A89-4C2F-AB38-B55D0D2CD13A");
        public static readonly Guid FreeSpaceNormal = new Guid("C9FFDF1E-3766-49C8-BC84-91E95C2E5225");
        public static readonly Guid FreeSpaceWarning = new Guid("B3862572-A265-4A2D-B847-1BE7AFE5610E");
        public static readonly Guid LiveFPSCritical = new Guid("A4CC82CE-B91D-4CC3-96B0-75B527C5F8F4");
        public static readonly Guid LiveFPSNormal = new Guid("E14E849F-7355-4D03-97FE-77C292FE01C7");
        public static readonly Guid LiveFPSWarning = new Guid("54CDA1C8-FB7F-4DAB-B506-B0AD707F2B86");
        public static readonly Guid MemoryUsageCritical = new Guid("363741CF-4D7A-426D-9FE2-A201C4DB51C0");
        public static readonly Guid MemoryUsageNormal = new Guid("2457EF7A-5742-4550-9948-AD5CC51D0645");
        public static readonly Guid MemoryUsageWarning = new Guid("0C5B3A2D-F60F-4CF0-A99C-1D62DCAEE5B4");
        public static readonly Guid RecordingFPSCritical = new Guid("7A60A969-E2B9-4F47-84E7-A2F6D07C56FD");
        public static readonly Guid RecordingFPSNormal = new Guid("839754E6-82AF-44FC-9E2F-437413D602D6");
        public static readonly Guid RecordingFPSWarning = new Guid("C93E7128-BD54-43AA-9FB2-971E7926D14B");
        public static readonly Guid RetentionTimeCritical = new Guid("D1603FBE-4BB8-49EB-9928-0E8EB3C736CE");
        public static readonly Guid RetentionTimeNormal = new Guid("11C329C1-B36E-4F3F-9AB9-9B3A462DC0DA");
        public static readonly Guid RetentionTimeWarning = new Guid("5851E907-35CD-480D-9198-669E9BD8610A");
        public static readonly Guid UsedSpaceCritical = new Guid("766CF688-F3E2-4D2F-8D08-012193783739");
        public static readonly Guid UsedSpaceNormal = new Guid("C8E0A296-43C7-48CC-825D-74B90B6CBDE6");
        public static readonly Guid UsedSpaceWarning = new Guid("E68C0857-8D86-4190-B528-96AF21BE0F62");
        public static readonly Guid ServiceAvailableCritical = new Guid("2FE3A39D-7ACF-436C-9552-67FDF9978A69");
        public static readonly Guid ServiceAvailableNormal = new Guid("6EF169EC-4B56-48E4-A8AA-65A07D0C35DC");
        
        /// <summary>
        /// Identifier for an external event; it has no entry in this class's maps.
        /// </summary>
        public static readonly Guid ExternalEvent = new Guid("0FCB1955-0E80-4FD4-A78A-DB47EE89700C");

        /// <summary>
        /// Values of EventsToMessageMap, each stored under the GUID with the matching name.
        /// </summary>
        public const string AutomaticActivationFailedStr = "Automatic license activation failed";
        public const string DatabaseFullAutoArchiveStr = "Database Full Auto Archive";
        public const string DatabaseDiskFullStr = "Running Out of Disk Space";
        public const string DatabaseDiskFullAutoArchiveStr = "Database Disk Full - Auto Archiving";
        public const string ArchiveNotFinishedStr = "Archive Not Finished";

        //mapping all combinations of event stateinfo
        public static Dictionary<StateInfo, CUDAInfo> StateToCudaMap =
            new Dictionary<StateInfo, CUDAInfo>()
            {
                {new StateInfo(10, 7), new CUDAInfo(CudaMessageIds.ConnectionError, CUDAType.Camera, active: true)},
                {new StateInfo(10, 3), new CUDAInfo(CudaMessageIds.DbRepair, CUDAType.Camera, active: true)},
                {new StateInfo(10, 6), new CUDAInfo(-1, CUDAType.Camera, active: false)},
                {new StateInfo(10, 4), new CUDAInfo(CudaMessageIds.Overflow, CUDAType.Camera, active: true)},
                {new StateInfo(10, 1), new CUDAInfo(-1, CUDAType.Camera, active: false)},
                {new StateInfo(10, 2), new CUDAInfo(-1, CUDAType.Camera, active: false)},
                {new StateInfo(10, 0), new CUDAInfo(-1, CUDAType.Camera, active: false)},
                {new StateInfo(10, 5), new CUDAInfo(-1, CUDAType.Camera, active: false)},
                
                {new StateInfo(1, 3), new CUDAInfo(CudaMessageIds.ServerCpuUsage, CUDAType.System, active: true)},
                {new StateInfo(1, 2), new CUDAInfo(CudaMessageIds.ServerCpuUsage, CUDAType.System, active: true)},
                {new StateInfo(1, 1), new CUDAInfo(CudaMessageIds.ServerCpuUsage, CUDAType.System, active: false)},
                {new StateInfo(1, 0), new CUDAInfo(CudaMessageIds.ServerCpuUsage, CUDAType.System, active: false)},
                {new StateInfo(1, 4), new CUDAInfo(CudaMessageIds.ServerCpuUsage, CUDAType.System, active: false)},
                
                {new StateInfo(2, 3), new CUDAInfo(CudaMessageIds.ServerMemoryUsage, CUDAType.System, active: true)},
                {new StateInfo(2, 2), new CUDAInfo(CudaMessageIds.ServerMemoryUsage, CUDAType.System, active: true)},
                {new StateInfo(2, 1), new CUDAInfo(CudaMessageIds.ServerMemoryUsage, CUDAType.System, active: false)},
                {new StateInfo(2, 0), new CUDAInfo(CudaMessageIds.ServerMemoryUsage, CUDAType.System, active: false)},
                {new StateInfo(2, 4), new CUDAInfo(CudaMessageIds.ServerMemoryUsage, CUDAType.System, active: false)},
                
                {new StateInfo(8, 3), new CUDAInfo(CudaMessageIds.ServiceAvailable, CUDAType.System, active: true)},
                {new StateInfo(8, 2), new CUDAInfo(CudaMessageIds.ServiceAvailable, CUDAType.System, active: true)},
                {new StateInfo(8, 1), new CUDAInfo(CudaMessageIds.ServiceAvailable, CUDAType.System, active: false)},
                {new StateInfo(8, 0), new CUDAInfo(CudaMessageIds.ServiceAvailable, CUDAType.System, active: false)},
                {new StateInfo(8, 4), new CUDAInfo(CudaMessageIds.ServiceAvailable, CUDAType.System, active: false)},
                
                {new StateInfo(3, 3), new CUDAInfo(CudaMessageIds.CameraLiveFps, CUDAType.System, active: true)},
                {new StateInfo(3, 2), new CUDAInfo(CudaMessageIds.CameraLiveFps, CUDAType.System, active: true)},
                {new StateInfo(3, 1), new CUDAInfo(CudaMessageIds.CameraLiveFps, CUDAType.System, active: false)},
                {new StateInfo(3, 0), new CUDAInfo(CudaMessageIds.CameraLiveFps, CUDAType.System, active: false)},
                {new StateInfo(3, 4), new CUDAInfo(CudaMessageIds.CameraLiveFps, CUDAType.System, active: false)},
                
                {new StateInfo(4, 3), new CUDAInfo(CudaMessageIds.CameraRecordingFps, CUDAType.System, active: true)},
                {new StateInfo(4, 2), new CUDAInfo(CudaMessageIds.CameraRecordingFps, CUDAType.System, active: true)},
                {new StateInfo(4, 1), new CUDAInfo(CudaMessageIds.CameraRecordingFps, CUDAType.System, active: false)},
                {new StateInfo(4, 0), new CUDAInfo(CudaMessageIds.CameraRecordingFps, CUDAType.System, active: false)},
                {new StateInfo(4, 4), new CUDAInfo(CudaMessageIds.CameraRecordingFps, CUDAType.System, active: false)},
                
                {new StateInfo(5, 3), new CUDAInfo(CudaMessageIds.CameraUsedSpace, CUDAType.System, active: true)},
                {new StateInfo(5, 2), new CUDAInfo(CudaMessageIds.CameraUsedSpace, CUDAType.System, active: true)},
                {new StateInfo(5, 1), new CUDAInfo(CudaMessageIds.CameraUsedSpace, CUDAType.System, active: false)},
                {new StateInfo(5, 0), new CUDAInfo(CudaMessageIds.CameraUsedSpace, CUDAType.System, active: false)},
                {new StateInfo(5, 4), new CUDAInfo(CudaMessageIds.CameraUsedSpace, CUDAType.System, active: false)},
                
                {new StateInfo(6, 3), new CUDAInfo(CudaMessageIds.DiskFreeSpace, CUDAType.System, active: true)},
                {new StateInfo(6, 2), new CUDAInfo(CudaMessageIds.DiskFreeSpace, CUDAType.System, active: true)},
                {new StateInfo(6, 1), new CUDAInfo(CudaMessageIds.DiskFreeSpace, CUDAType.System, active: false)},
                {new StateInfo(6, 0), new CUDAInfo(CudaMessageIds.DiskFreeSpace, CUDAType.System, active: false)},
                {new StateInfo(6, 4), new CUDAInfo(CudaMessageIds.DiskFreeSpace, CUDAType.System, active: false)},
                
                {new StateInfo(7, 3), new CUDAInfo(CudaMessageIds.StorageRetentionTime, CUDAType.System, active: true)},
                {new StateInfo(7, 2), new CUDAInfo(CudaMessageIds.StorageRetentionTime, CUDAType.System, active: true)},
                {new StateInfo(7, 1), new CUDAInfo(CudaMessageIds.StorageRetentionTime, CUDAType.System, active: false)},
                {new StateInfo(7, 0), new CUDAInfo(CudaMessageIds.StorageRetentionTime, CUDAType.System, active: false)},
                {new StateInfo(7, 4), new CUDAInfo(CudaMessageIds.StorageRetentionTime, CUDAType.System, active: false)},
                
                {new StateInfo(11, 3), new CUDAInfo(CudaMessageIds.ArchiveUnavailable, CUDAType.System, active: true)},
                {new StateInfo(11, 2), new CUDAInfo(CudaMessageIds.ArchiveUnavailable, CUDAType.System, active: true)},
                {new StateInfo(11, 1), new CUDAInfo(CudaMessageIds.ArchiveUnavailable, CUDAType.System, active: false)},
                {new StateInfo(11, 0), new CUDAInfo(CudaMessageIds.ArchiveUnavailable, CUDAType.System, active: false)},
                {new StateInfo(11, 4), new CUDAInfo(CudaMessageIds.ArchiveUnavailable, CUDAType.System, active: false)},
                
                {new StateInfo(12, 3), new CUDAInfo(CudaMessageIds.DatabaseUnavailable, CUDAType.System, active: true)},
                {new StateInfo(12, 2), new CUDAInfo(CudaMessageIds.DatabaseUnavailable, CUDAType.System, active: true)},
                {new StateInfo(12, 1), new CUDAInfo(CudaMessageIds.DatabaseUnavailable, CUDAType.System, active: false)},
                {new StateInfo(12, 0), new CUDAInfo(CudaMessageIds.DatabaseUnavailable, CUDAType.System, active: false)},
                {new StateInfo(12, 4), new CUDAInfo(CudaMessageIds.DatabaseUnavailable, CUDAType.System, active: false)},
                
                {new StateInfo(14, 3), new CUDAInfo(CudaMessageIds.FailoverStarted, CUDAType.System, active: true)},
                {new StateInfo(14, 2), new CUDAInfo(CudaMessageIds.FailoverStarted, CUDAType.System, active: true)},
                {new StateInfo(14, 1), new CUDAInfo(CudaMessageIds.FailoverStarted, CUDAType.System, active: false)},
                {new StateInfo(14, 0), new CUDAInfo(CudaMessageIds.FailoverStarted, CUDAType.System, active: false)},
                {new StateInfo(14, 4), new CUDAInfo(CudaMessageIds.FailoverStarted, CUDAType.System, active: false)},
            };

        /// <summary>
        /// StateToCudaMap has two patterns. State type 10 covers values 0 to 7 with
        /// CUDAType.Camera: 7 maps to ConnectionError (105), 3 to DbRepair and 4 to Overflow, all
        /// active, while 0, 1, 2, 5 and 6 map to id -1, inactive. StateInfoFactory keys type 10 by
        /// trigger value. Every other type covers values 0 to 4 under one id with CUDAType.System,
        /// where 2 and 3 are active. For example, (1, 3) gives 1504 active and (1, 1) gives 1504
        /// inactive. Here, five event GUIDs each map to an active System message.
        /// </summary>
        public static Dictionary<Guid, CUDAInfo> EventToCudaMap =
            new Dictionary<Guid, CUDAInfo>()
            {
                {ArchiveNotFinished, new CUDAInfo(CudaMessageIds.ArchiveNotFinished, CUDAType.System, active: true)},
                {DatabaseDiskFullAutoArchive, new CUDAInfo(CudaMessageIds.DatabaseDiskFullAutoArchive, CUDAType.System, active: true)},
                {DatabaseDiskFull, new CUDAInfo(CudaMessageIds.DatabaseDiskFull, CUDAType.System, active: true)},
                {DatabaseFullAutoArchive, new CUDAInfo(CudaMessageIds.DatabaseFullAutoArchive, CUDAType.System, active: true)},
                {AutomaticActivationFailed, new CUDAInfo(CudaMessageIds.AutomaticActivationFailed, CUDAType.System, active: true)}
            };

        /// <summary>
        /// Display text for exactly the five GUIDs in EventToCudaMap, so an event found in one map
        /// is also found in the other.
        /// </summary>
        public static Dictionary<Guid, string> EventsToMessageMap =
            new Dictionary<Guid, string>
            {
                {AutomaticActivationFailed, AutomaticActivationFailedStr},
                {DatabaseFullAutoArchive, DatabaseFullAutoArchiveStr},
                {DatabaseDiskFull, DatabaseDiskFullStr},
                {DatabaseDiskFullAutoArchive, DatabaseDiskFullAutoArchiveStr},
                {ArchiveNotFinished, ArchiveNotFinishedStr}
            };

        /// <summary>
        /// Message ids treated as single events: the five ids reached through EventToCudaMap, plus
        /// Generic (1599). No id produced by StateToCudaMap is in this set. For example, 1504 from
        /// state (1, 3) is absent, but 1513 from DatabaseDiskFull is present.
        /// </summary>
        public static HashSet<int> SingleEvents =
            new HashSet<int>
            {
                CudaMessageIds.ArchiveNotFinished,
                CudaMessageIds.DatabaseDiskFullAutoArchive,
                CudaMessageIds.DatabaseDiskFull,
                CudaMessageIds.DatabaseFullAutoArchive,
                CudaMessageIds.AutomaticActivationFailed,
                CudaMessageIds.Generic
            };

        /// <summary>
        /// Source kind per state type: 3, 4, 5 and 10 are cameras, and 1, 2, 6, 7, 8, 11, 12 and 14
        /// are servers. The twelve keys are exactly the state types in StateToCudaMap. Types 3, 4
        /// and 5 resolve to Kind.Camera here, while their StateToCudaMap entries use
        /// CUDAType.System, so source kind and CUDA type are separate classifications. For example,
        /// type 6 is Kind.Server and maps to DiskFreeSpace (156).
        /// </summary>
        public static Dictionary<int, Guid> StateTypeToSourceKindMap =
            new Dictionary<int, Guid>
            {
                {3, Kind.Camera},
                {4, Kind.Camera},
                {10, Kind.Camera},
                {5, Kind.Camera},
                {6, Kind.Server},
                {1, Kind.Server},
                {2, Kind.Server},
                {8, Kind.Server},
                {7, Kind.Server},
                {12, Kind.Server},
                {11, Kind.Server},
                {14, Kind.Server}
            };
    }
}
