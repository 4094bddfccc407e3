using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace VideoOS.Platform.SDK.StatusClient;

/// <summary>
/// The <b>BaseEventMessageId</b> class is a data holder for the constant strings identifying the event messages defined in the system.
/// </summary>
public static class BaseEventMessageId
{
    /// <summary>
    /// PtzManualSessionStarted
    /// </summary>
    public const string PtzManualSessionStarted = "Ptz Manual Session Started";

    /// <summary>
    /// PtzManualSessionStopped
    /// </summary>
    public const string PtzManualSessionStopped = "Ptz Manual Session Stopped";

    /// <summary>
    /// LiveClientFeedRequested
    /// </summary>
    public const string LiveClientFeedRequested = "Live Client Feed Requested";

    /// <summary>
    /// LiveClientFeedTerminated
    /// </summary>
    public const string LiveClientFeedTerminated = "Live Client Feed Terminated";

    /// <summary>
    /// MotionStarted
    /// </summary>
    public const string MotionStarted = "Motion Detected";

    /// <summary>
    /// MotionStopped
    /// </summary>
    public const string MotionStopped = "Motion Stopped";

    /// <summary>
    /// BookmarkReferenceRequested
    /// </summary>
    public const string BookmarkReferenceRequested = "Bookmark Reference Requested";

    /// <summary>
    /// MarkedDataReferenceRequested
    /// </summary>
    public const string MarkedDataReferenceRequested = "Marked Data Reference Requested";

    /// <summary>
    /// RecordingsEvidenceLocked
    /// </summary>
    public static readonly string RecordingsEvidenceLocked = "Recordings Evidence Locked";

    /// <summary>
    /// RecordingsEvidenceUnlocked
    /// </summary>
    public static readonly string RecordingsEvidenceUnlocked = "Recordings Evidence Unlocked";

    /// <summary>
    /// EvidenceLockChanged
    /// </summary>
    public static readonly string EvidenceLockChanged = "Evidence Lock Changed";

    /// <summary>
    /// RelativeTimerEvent
    /// </summary>
    public const string RelativeTimerEvent = "Relative Timer Event";

    /// <summary>
    /// PeriodicTimerEvent
    /// </summary>
    public const string PeriodicTimerEvent = "Periodic Timer Event";

    /// <summary>
    /// RecordingStarted
    /// </summary>
    public const string RecordingStarted = "Recording Started";

    /// <summary>
    /// RecordingStopped
    /// </summary>
    public const string RecordingStopped = "Recording Stopped";

    /// <summary>
    /// ManualRecordingStarted
    /// </summary>
    public static readonly string ManualRecordingStarted = "Manual Recording Started";

    /// <summary>
    /// ManualRecordingStopped
    /// </summary>
    public static readonly string ManualRecordingStopped = "Manual Recording Stopped";

    /// <summary>
    /// DatabaseRepair
    /// </summary>
    public const string DatabaseRepair = "Database being repaired";

    /// <summary>
    /// DatabaseDiskFull
    /// </summary>
    public const string DatabaseDiskFull = "Running Out of Disk Space";
    
    /// <summary>
    /// DatabaseDiskUnavailable
    /// </summary>
    public const string DatabaseDiskUnavailable = "Database Failure: Disk Unavailable";

    /// <summary>
    /// DatabaseDiskAvailable
    /// </summary>
    public const string DatabaseDiskAvailable = "Database Disk Available";

    /// <summary>
    /// ArchiveDiskUnavailable
    /// </summary>
    public const string ArchiveDiskUnavailable = "Archive Failure: Disk Unavailable";

    /// <summary>
    /// ArchiveDiskAvailable
    /// </summary>
    public const string ArchiveDiskAvailable = "Archive Disk Available";

    /// <summary>
    /// DatabaseFullAutoArchive
    /// </summary>
    public const string DatabaseFullAutoArchive = "Database Full Auto Archive";

    /// <summary>
    /// DatabaseDiskFullAutoArchive
    /// </summary>
    public static readonly string DatabaseDiskFullAutoArchive = "Database Disk Full Auto Archive";

    /// <summary>
    /// ArchiveNotFinished
    /// </summary>
    public const string ArchiveNotFinished = "Archive Not Finished";
        
    /// <summary>
    /// DatabaseDeleteBeforeSetRetentionTime
    /// </summary>
    public static readonly string DatabaseDeleteBeforeSetRetentionTime = "DatabaseDeleteBeforeSetRetentionTime";

    /// <summary>
    /// DatabaseDeleteBeforeSetRetentionSize
    /// </summary>
    public static readonly string DatabaseDeleteBeforeSetRetentionSize = "DatabaseDeleteBeforeSetRetentionSize";

    /// <summary>
    /// ArchiveFailure
    /// </summary>
    public const string ArchiveFailure = "Archive Failure";

    /// <summary>
    /// HardwareSettingsChanged
    /// </summary>
    public const string HardwareSettingsChanged = "Hardware Settings Changed";

    /// <summary>
    /// HardwareSettingsChangedError
    /// </summary>
    public const string HardwareSettingsChangedError = "Hardware Settings Changed Error";

    /// <summary>
    /// InputActivated
    /// </summary>
    public const string InputActivated = "Input Activated";

    /// <summary>
    /// InputDeactivated
    /// </summary>
    public const string InputDeactivated = "Input Deactivated";

    /// <summary>
    /// InputChanged
    /// </summary>
    public const string InputChanged = "Input Changed";

    /// <summary>
    /// InputSensor
    /// </summary>
    public const string InputSensor = "Input Sensor";

    /// <summary>
    /// OutputActivated
    /// </summary>
    public const string OutputActivated = "Output Activated";

    /// <summary>
    /// OutputDeactivated
    /// </summary>
    public const string OutputDeactivated = "Output Deactivated";

    /// <summary>
    /// OutputChanged
    /// </summary>
    public const string OutputChanged = "Output Changed";

    /// <summary>
    /// FeedOverflowStarted
    /// </summary>
    public const string FeedOverflowStarted = "Feed Overflow Started";

    /// <summary>
    /// FeedOverflowStopped
    /// </summary>
    public const string FeedOverflowStopped = "Feed Overflow Stopped";

    /// <summary>
    /// CommunicationError
    /// </summary>
    public const string CommunicationError = "Not Responding";

    /// <summary>
    /// CommunicationStarted
    /// </summary>
    public const string CommunicationStarted = "Responding";

    /// <summary>
    /// CommunicationStopped
    /// </summary>
    public const string CommunicationStopped = "Communication Stopped";

    /// <summary>
    /// DeviceSettingsChanged
    /// </summary>
    public const string DeviceSettingsChanged = "Settings Changed";

    /// <summary>
    /// DeviceSettingsChangedError
    /// </summary>
    public const string DeviceSettingsChangedError = "Settings Changed Error";

    /// <summary>
    /// MotionStartedDriver
    /// </summary>
    public const string MotionStartedDriver = "Motion Started Driver";

    /// <summary>
    /// MotionStoppedDriver
    /// </summary>
    public const string MotionStoppedDriver = "Motion Stopped Driver";

    /// <summary>
    /// ArchivingFailedDriver
    /// </summary>
    public const string ArchivingFailedDriver = "Archiving Failed Driver";

    /// <summary>
    /// DiskSpaceLowDriver
    /// </summary>
    public const string DiskSpaceLowDriver = "Disk Space Low Driver";

    /// <summary>
    /// DeviceWriteFailedDriver
    /// </summary>
    public const string DeviceWriteFailedDriver = "Device Write Failed Driver";

    /// <summary>
    /// FeedOverflowStartedDriver
    /// </summary>
    public const string FeedOverflowStartedDriver = "Feed Overflow Started Driver";

    /// <summary>
    /// FeedOverflowStoppedDriver
    /// </summary>
    public const string FeedOverflowStoppedDriver = "Feed Overflow Stopped Driver";

    /// <summary>
    /// DeviceSettingsChangedDriver
    /// </summary>
    public const string DeviceSettingsChangedDriver = "Device Settings Changed Driver";

    /// <summary>
    /// HardwareCommunicationError
    /// </summary>
    public const string HardwareCommunicationError = "Not Responding";

    /// <summary>
    /// HardwareCommunicationStarted
    /// </summary>
    public const string HardwareCommunicationStarted = "Responding";

    /// <summary>
    /// HardwareCommunicationStopped
    /// </summary>
    public const string HardwareCommunicationStopped = "Hardware Communication Stopped";

    /// <summary>
    /// DatabaseDiskAvailableDriver
    /// </summary>
    public const string DatabaseDiskAvailableDriver = "Database Disk Available Driver";

    /// <summary>
    /// DatabaseDiskUnavailableDriver
    /// </summary>
    public const string DatabaseDiskUnavailableDriver = "Database Disk Unavailable Driver";

    /// <summary>
    /// ArchiveDiskAvailableDriver
    /// </summary>
    public const string ArchiveDiskAvailableDriver = "Archive Disk Available Driver";

    /// <summary>
    /// ArchiveDiskUnavailableDriver
    /// </summary>
    public const string ArchiveDiskUnavailableDriver = "Archive Disk Unavailable Driver";

    /// <summary>
    /// DatabaseDiskFullDriver
    /// </summary>
    public const string DatabaseDiskFullDriver = "Database Disk Full Driver";

    /// <summary>
    /// DatabaseFullAutoArchiveDriver
    /// </summary>
    public const string DatabaseFullAutoArchiveDriver = "Database Full Auto Archive Driver";

    /// <summary>
    /// DatabaseDeleteBeforeSetRetentionTimeDriver
    /// </summary>
    public static readonly string DatabaseDeleteBeforeSetRetentionTimeDriver = "DatabaseDeleteBeforeSetRetentionTimeDriver";

    /// <summary>
    /// DatabaseDeleteBeforeSetRetentionSizeDriver
    /// </summary>
    public static readonly string DatabaseDeleteBeforeSetRetentionSizeDriver = "DatabaseDeleteBeforeSetRetentionSizeDriver";

    /// <summary>
    /// FailoverStarted
    /// </summary>
    public const string FailoverStarted = "Failover Started";

    /// <summary>
    /// FailoverStopped
    /// </summary>
    public const string FailoverStopped = "Failover Stopped";

    /// <summary>
    /// ExternalEvent
    /// </summary>
    public const string ExternalEvent = "External Event";

    /// <summary>
    /// Enabled
    /// </summary>
    public const string Enabled = "Enabled";

    /// <summary>
    /// Disabled
    /// </summary>
    public const string Disabled = "Disabled";

    /// <summary>
    /// ServerNotResponding
    /// </summary>
    public const string ServerNotResponding = "Server Not Responding";

    /// <summary>
    /// ServerResponding
    /// </summary>
    public const string ServerResponding = "Server Responding";

    /// <summary>
    /// ResetDeviceConnection
    /// </summary>
    public static readonly string ResetDeviceConnection = "ResetDeviceConnection";

    /// <summary>
    /// SystemMonitorCpuUsageCritical
    /// </summary>
    public static readonly string SystemMonitorCpuUsageCritical = "SystemMonitorCpuUsageCritical";

    /// <summary>
    /// SystemMonitorCpuUsageWarning
    /// </summary>
    public static readonly string SystemMonitorCpuUsageWarning = "SystemMonitorCpuUsageWarning";

    /// <summary>
    /// SystemMonitorCpuUsageNormal
    /// </summary>
    public static readonly string SystemMonitorCpuUsageNormal = "SystemMonitorCpuUsageNormal";

    /// <summary>
    /// SystemMonitorMemoryUsageCritical
    /// </summary>
    public static readonly string SystemMonitorMemoryUsageCritical = "SystemMonitorMemoryUsageCritical";

    /// <summary>
    /// SystemMonitorMemoryUsageWarning
    /// </summary>
    public static readonly string SystemMonitorMemoryUsageWarning = "SystemMonitorMemoryUsageWarning";

    /// <summary>
    /// SystemMonitorMemoryUsageNormal
    /// </summary>
    public static readonly string SystemMonitorMemoryUsageNormal = "SystemMonitorMemoryUsageNormal";

    /// <summary>
    /// SystemMonitorUsedSpaceCritical
    /// </summary>
    public static readonly string SystemMonitorUsedSpaceCritical = "SystemMonitorUsedSpaceCritical";

    /// <summary>
    /// SystemMonitorUsedSpaceWarning
    /// </summary>
    public static readonly string SystemMonitorUsedSpaceWarning = "SystemMonitorUsedSpaceWarning";

    /// <summary>
    /// SystemMonitorUsedSpaceNormal
    /// </summary>
    public static readonly string SystemMonitorUsedSpaceNormal = "SystemMonitorUsedSpaceNormal";

    /// <summary>
    /// SystemMonitorLiveFpsCritical
    /// </summary>
    public static readonly string SystemMonitorLiveFpsCritical = "SystemMonitorLiveFpsCritical";

    /// <summary>
    /// SystemMonitorLiveFpsWarning
    /// </summary>
    public static readonly string SystemMonitorLiveFpsWarning = "SystemMonitorLiveFpsWarning";

    /// <summary>
    /// SystemMonitorLiveFpsNormal
    /// </summary>
    public static readonly string SystemMonitorLiveFpsNormal = "SystemMonitorLiveFpsNormal";

    /// <summary>
    /// SystemMonitorRecordingFpsCritical
    /// </summary>
    public static readonly string SystemMonitorRecordingFpsCritical = "SystemMonitorRecordingFpsCritical";

    /// <summary>
    /// SystemMonitorRecordingFpsWarning
    /// </summary>
    public static readonly string SystemMonitorRecordingFpsWarning = "SystemMonitorRecordingFpsWarning";

    /// <summary>
    /// SystemMonitorRecordingFpsNormal
    /// </summary>
    public static readonly string SystemMonitorRecordingFpsNormal = "SystemMonitorRecordingFpsNormal";

    /// <summary>
    /// SystemMonitorFreeSpaceCritical
    /// </summary>
    public static readonly string SystemMonitorFreeSpaceCritical = "SystemMonitorFreeSpaceCritical";

    /// <summary>
    /// SystemMonitorFreeSpaceWarning
    /// </summary>
    public static readonly string SystemMonitorFreeSpaceWarning = "SystemMonitorFreeSpaceWarning";

    /// <summary>
    /// SystemMonitorFreeSpaceNormal
    /// </summary>
    public static readonly string SystemMonitorFreeSpaceNormal = "SystemMonitorFreeSpaceNormal";

    /// <summary>
    /// SystemMonitorRetentionTimeCritical
    /// </summary>
    public static readonly string SystemMonitorRetentionTimeCritical = "SystemMonitorRetentionTimeCritical";

    /// <summary>
    /// SystemMonitorRetentionTimeWarning
    /// </summary>
    public static readonly string SystemMonitorRetentionTimeWarning = "SystemMonitorRetentionTimeWarning";

    /// <summary>
    /// SystemMonitorRetentionTimeNormal
    /// </summary>
    public static readonly string SystemMonitorRetentionTimeNormal = "SystemMonitorRetentionTimeNormal";

    /// <summary>
    /// SystemMonitorServiceAvailableCritical
    /// </summary>
    public static readonly string SystemMonitorServiceAvailableCritical = "SystemMonitorServiceAvailableCritical";

    /// <summary>
    /// SystemMonitorServiceAvailableNormal
    /// </summary>
    public static readonly string SystemMonitorServiceAvailableNormal = "SystemMonitorServiceAvailableNormal";

    /// <summary>
    /// AutomaticActivationFailed
    /// </summary>
    public static readonly string AutomaticActivationFailed = "AutomaticActivationFailed";

    /// <summary>
    /// Built on first use and then kept for the process. The default Lazy mode is thread-safe, so
    /// concurrent first calls still run CreateEventList only once.
    /// </summary>
    private static readonly Lazy<List<string>> EventNames = new(CreateEventList);

    /// <summary>
    /// Get all known event constants defined in the Event Server
    /// </summary>
    /// <returns></returns>
    public static IEnumerable<string> GetAllEvents()
    {
        // Every caller gets the same cached list instance, not a copy.
        return EventNames.Value;
    }

    /// <summary>
    /// Builds the list by reflection, so a new public string constant shows up in GetAllEvents
    /// without any other change. Only true const fields pass the filter: IsLiteral is set only for
    /// const, and IsInitOnly is set only for readonly fields. The static readonly members are
    /// therefore never listed. That covers RecordingsEvidenceLocked, ManualRecordingStarted,
    /// DatabaseDiskFullAutoArchive, ResetDeviceConnection, AutomaticActivationFailed and all
    /// SystemMonitor values, even though EventMapper maps many of them. To list a value here, it
    /// has to be declared const.
    /// </summary>
    private static List<string> CreateEventList()
    {
        // Values are not de-duplicated. CommunicationError and HardwareCommunicationError share
        // "Not Responding", and CommunicationStarted and HardwareCommunicationStarted share
        // "Responding", so each of those strings appears twice. The list order follows GetFields,
        // which does not promise declaration order. GetValue(null) works because the fields are
        // static. The type filter keeps the Cast to string from failing if a non-string constant
        // is ever added.
        return typeof(BaseEventMessageId)
            .GetFields(BindingFlags.Static | BindingFlags.Public)
            .Where(fi => fi.IsLiteral && !fi.IsInitOnly)
            .Where(fi => fi.FieldType == typeof(string))
            .Select(fi => fi.GetValue(null))
            .Cast<string>()
            .ToList();
    }
}
