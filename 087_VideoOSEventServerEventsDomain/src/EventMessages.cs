/*
 * Collects the event texts used by the event server as string constants, grouped by area, and adds
 * them to the few texts inherited from EventServerEventMessages. Most members are const, so their
 * values are built into any code that uses them at compile time. The members at the end are static
 * fields that take their text from EventResources when the class is first initialized. Some texts
 * are also keys in EventMessageConverter's table and so map to a Guid, while others have no
 * mapping there. A few constants share the same text, so comparing a string against them cannot
 * tell which one it came from.
 */
using VideoOS.EventServer.Events.Domain.Resources;

namespace VideoOS.EventServer.Events.Domain
{
    /// <summary>
    /// Inheriting EventServerEventMessages lets callers reach ExternalEvent, Enabled, Disabled and
    /// the server responding texts through EventMessages as well.
    /// </summary>
    public class EventMessages : EventServerEventMessages
    {
        /// <summary>
        /// Ptz Manual Session Started - obsolete - do not use
        /// </summary>
        public const string PtzManualSessionStarted = "Ptz Manual Session Started";
        /// <summary>
        /// Ptz Manual Session Stopped - obsolete - do not use
        /// </summary>
        public const string PtzManualSessionStopped = "Ptz Manual Session Stopped";

        /// <summary>
        /// Live Client Feed Requested - obsolete - do not use
        /// </summary>
        public const string LiveClientFeedRequested = "Live Client Feed Requested"; //NOT_INTERNATIONALIZED
        /// <summary>
        /// Live Client Feed Terminated - obsolete - do not use
        /// </summary>
        public const string LiveClientFeedTerminated = "Live Client Feed Terminated"; //NOT_INTERNATIONALIZED

        // Motion
        public const string MotionStarted = "Motion Detected";
        /// <summary>
        /// Both motion texts are keys in EventMessageConverter, mapping to
        /// EventMessageIds.MotionDetected and MotionEnd. The Guid name MotionEnd differs from the
        /// constant name MotionStopped.
        /// </summary>
        public const string MotionStopped = "Motion Stopped";

        // Referenced data
        /// <summary>
        /// Bookmark Reference Requested - obsolete - do not use
        /// </summary>
        public const string BookmarkReferenceRequested = "Bookmark Reference Requested"; //NOT_INTERNATIONALIZED
        /// <summary>
        /// Marked Data Reference Requested - obsolete - do not use
        /// </summary>
        public const string MarkedDataReferenceRequested = "Marked Data Reference Requested"; //NOT_INTERNATIONALIZED

        // Timers
        /// <summary>
        /// Relative Timer Event - obsolete - do not use
        /// </summary>
        public const string RelativeTimerEvent = "Relative Timer Event"; //NOT_INTERNATIONALIZED
        /// <summary>
        /// Periodic Timer Event - obsolete - do not use
        /// </summary>
        public const string PeriodicTimerEvent = "Periodic Timer Event"; //NOT_INTERNATIONALIZED

        // Recording
        /// <summary>
        /// Recording Started - obsolete - do not use
        /// </summary>
        public const string RecordingStarted = "Recording Started";
        /// <summary>
        /// Recording Stopped - obsolete - do not use
        /// </summary>
        public const string RecordingStopped = "Recording Stopped";

        // Database
        public const string DatabaseRepair = "Database being repaired";
        /// <summary>
        /// The name says disk full, but the text is "Running Out of Disk Space", which is the key
        /// for EventMessageIds.RunningOutOfDiskSpace.
        /// </summary>
        public const string DatabaseDiskFull = "Running Out of Disk Space";
        /// <summary>
        /// This text and DatabaseDiskAvailable below are converter keys, mapping to
        /// DatabaseDiskUnavailable and DatabaseDiskAvailable in EventMessageIds.
        /// </summary>
        public const string DatabaseDiskUnavailable = "Recording Storage Failure: Disk Unavailable";
        public const string DatabaseDiskAvailable = "Recording Storage Disk Available";
        /// <summary>
        /// Maps to EventMessageIds.ArchiveFailureDiskUnavailable, and the next line maps to
        /// ArchiveDiskAvailable.
        /// </summary>
        public const string ArchiveDiskUnavailable = "Archive Failure: Disk Unavailable";
        public const string ArchiveDiskAvailable = "Archive Disk Available";
        /// <summary>
        /// Has no entry in EventMessageConverter, so converting this text gives Guid.Empty. It is
        /// also a different string from DatabaseDiskFullAutoArchive further down.
        /// </summary>
        public const string DatabaseFullAutoArchive = "Database Full Auto Archive";
        public const string ArchiveNotFinished = "Archive Not Finished";
        /// <summary>
        /// A converter key, but it is only an exact match: "Archive Failure: Disk Unavailable" is a
        /// separate key with its own Guid.
        /// </summary>
        public const string ArchiveFailure = "Archive Failure";

        // Snapshot
        /// <summary>
        /// Manual Recording Started - obsolete - do not use
        /// </summary>
        public const string ManualRecordingStarted = "Manual Recording Started";
        /// <summary>
        /// Manual Recording Stopped - obsolete - do not use
        /// </summary>
        public const string ManualRecordingStopped = "Manual Recording Stopped";

        // Disk
        /// <summary>
        /// Used by server itself
        /// </summary>
        public const string DatabaseDiskFullAutoArchive = "Database Disk Full - Auto Archiving"; // Used by server itself
        /// <summary>
        /// Used by server itself
        /// </summary>
        public const string DatabaseDeleteBeforeSetRetentionTime = "Database Deleting Recordings Before Set Retention Time"; // Used by server itself
        /// <summary>
        /// Used by server itself
        /// </summary>
        public const string DatabaseDeleteBeforeSetRetentionSize = "Database Deleting Recordings Before Set Retention Size"; // Used by server itself

        // Device configurations
        public const string HardwareSettingsChanged = "Hardware Settings Changed";
        /// <summary>
        /// These hardware texts are not converter keys. Only DeviceSettingsChanged's "Settings
        /// Changed" maps to EventMessageIds.SettingsChanged.
        /// </summary>
        public const string HardwareSettingsChangedError = "Hardware Settings Changed Error";

        // Device hardware configured & hardware driven events (IO, comm, general)
        public const string InputActivated = "Input Activated";
        /// <summary>
        /// The activated and deactivated texts are converter keys, while InputChanged and
        /// InputSensor below have no Guid mapping.
        /// </summary>
        public const string InputDeactivated = "Input Deactivated";
        public const string InputChanged = "Input Changed"; //NOT_INTERNATIONALIZED
        public const string InputSensor = "Input Sensor"; //NOT_INTERNATIONALIZED

        /// <summary>
        /// Output activated and deactivated map to Guids in the converter. OutputChanged and both
        /// feed overflow texts do not.
        /// </summary>
        public const string OutputActivated = "Output Activated";
        public const string OutputDeactivated = "Output Deactivated";
        public const string OutputChanged = "Output Changed"; //NOT_INTERNATIONALIZED
        public const string FeedOverflowStarted = "Feed Overflow Started";
        public const string FeedOverflowStopped = "Feed Overflow Stopped";

        /// <summary>
        /// The device communication texts are the plain "Not Responding" and "Responding" strings,
        /// the same text that the hardware constants further down carry.
        /// </summary>
        public const string CommunicationError = "Not Responding";
        public const string CommunicationErrorDriver = "Communication Error Driver";
        public const string CommunicationStarted = "Responding";
        /// <summary>
        /// Unlike CommunicationError, this text is not a converter key.
        /// </summary>
        public const string CommunicationStopped = "Communication Stopped"; //NOT_INTERNATIONALIZED
        /// <summary>
        /// These two texts map to EventMessageIds.SettingsChanged and SettingsChangedError.
        /// </summary>
        public const string DeviceSettingsChanged = "Settings Changed";
        public const string DeviceSettingsChangedError = "Settings Changed Error";

        // Device driven events - new for Device Driven Events (DDEs)
        public const string MotionStartedDriver = "Motion Started Driver";
        /// <summary>
        /// The texts ending in "Driver" are separate strings from the non-driver events of the same
        /// name, so comparing against one never matches the other.
        /// </summary>
        public const string MotionStoppedDriver = "Motion Stopped Driver";

        public const string ArchivingFailedDriver = "Archiving Failed Driver";
        public const string DeviceWriteFailedDriver = "Device Write Failed Driver";

        public const string FeedOverflowStartedDriver = "Feed Overflow Started Driver";
        public const string FeedOverflowStoppedDriver = "Feed Overflow Stopped Driver";

        public const string DeviceSettingsChangedDriver = "Device Settings Changed Driver";

        // Hardware comm and general
        public const string HardwareCommunicationError = "Not Responding";
        /// <summary>
        /// Same values as CommunicationError and CommunicationStarted, so both pairs convert to
        /// EventMessageIds.NotResponding and Responding.
        /// </summary>
        public const string HardwareCommunicationStarted = "Responding";

        // Failover
        public const string FailoverStarted = "Failover Started";
        /// <summary>
        /// Neither failover text is a converter key, so FailoverManagementServerStarted is the only
        /// failover text in this class that maps to a Guid.
        /// </summary>
        public const string FailoverStopped = "Failover Stopped";

        // CPU Usage
        public const string CpuUsageCritical = "CPU Usage Critical";
        /// <summary>
        /// Each monitored metric below has its own group of texts built as "&lt;metric&gt;
        /// &lt;state&gt;". The state is one of Critical, Warning, Normal or Unknown, and the
        /// constant for the last state is named Undefined.
        /// </summary>
        public const string CpuUsageWarning = "CPU Usage Warning";
        public const string CpuUsageNormal = "CPU Usage Normal";
        /// <summary>
        /// The text says "Unknown" although the constant is named Undefined, so search by text and
        /// by name separately.
        /// </summary>
        public const string CpuUsageUndefined = "CPU Usage Unknown";

        // Free space
        public const string FreeSpaceCritical = "Free Space Critical";
        public const string FreeSpaceWarning = "Free Space Warning";
        public const string FreeSpaceNormal = "Free Space Normal";
        /// <summary>
        /// Same naming as the other groups: the Undefined constant holds the text "Free Space
        /// Unknown".
        /// </summary>
        public const string FreeSpaceUndefined = "Free Space Unknown";

        // Live fps
        public const string LiveFpsCritical = "Live FPS Critical";
        public const string LiveFpsWarning = "Live FPS Warning";
        public const string LiveFpsNormal = "Live FPS Normal";
        public const string LiveFpsUndefined = "Live FPS Unknown";

        // Memory usage
        public const string MemoryUsageCritical = "Memory Usage Critical";
        public const string MemoryUsageWarning = "Memory Usage Warning";
        public const string MemoryUsageNormal = "Memory Usage Normal";
        public const string MemoryUsageUndefined = "Memory Usage Unknown";

        // Recording fps
        public const string RecordingFpsCritical = "Recording FPS Critical";
        public const string RecordingFpsWarning = "Recording FPS Warning";
        public const string RecordingFpsNormal = "Recording FPS Normal";
        public const string RecordingFpsUndefined = "Recording FPS Unknown";

        // Retention time
        public const string RetentionTimeCritical = "Retention Time Critical";
        public const string RetentionTimeWarning = "Retention Time Warning";
        public const string RetentionTimeNormal = "Retention Time Normal";
        /// <summary>
        /// The name is spelled RetentionTimeUndefned, and code that refers to it must use that
        /// spelling.
        /// </summary>
        public const string RetentionTimeUndefned = "Retention Time Unknown";

        // Used space
        public const string UsedSpaceCritical = "Used Space Critical";
        public const string UsedSpaceWarning = "Used Space Warning";
        public const string UsedSpaceNormal = "Used Space Normal";
        public const string UsedSpaceUndefined = "Used Space Unknown";

        // Servie available
        public const string ServiceAvailableCritical = "Service Available Critical";
        /// <summary>
        /// This group has no const for Normal. ServiceAvailableNormal is a static field from
        /// EventResources at the end of the class, so it cannot be used as a switch case label the
        /// way these consts can.
        /// </summary>
        public const string ServiceAvailableUndefined = "Service Available Unknown";

        // GPU performance decoding
        public const string GPUDecodingCritical = "GPU Decoding Critical";
        public const string GPUDecodingWarning = "GPU Decoding Warning";
        public const string GPUDecodingNormal = "GPU Decoding Normal";
        /// <summary>
        /// The three GPU groups (decoding, rendering and memory) follow the same four-state pattern
        /// as the groups above.
        /// </summary>
        public const string GPUDecodingUndefined = "GPU Decoding Unknown";

        // GPU performance rendering
        public const string GPURenderingCritical = "GPU Rendering Critical";
        public const string GPURenderingWarning = "GPU Rendering Warning";
        public const string GPURenderingNormal = "GPU Rendering Normal";
        public const string GPURenderingUndefined = "GPU Rendering Unknown";

        // GPU performance Memory
        public const string GPUMemoryCritical = "GPU Memory Critical";
        public const string GPUMemoryWarning = "GPU Memory Warning";
        public const string GPUMemoryNormal = "GPU Memory Normal";
        public const string GPUMemoryUndefined = "GPU Memory Unknown";

        // License
        public const string AutomaticActivationFailed = "Automatic license activation failed";
        /// <summary>
        /// A converter key mapping to EventMessageIds.ManagementServerFailoverNodeStarted.
        /// AutomaticActivationFailed has no mapping.
        /// </summary>
        public const string FailoverManagementServerStarted = "Failover management server started";

        /// <summary>
        /// All three password change texts are converter keys with matching Guids in
        /// EventMessageIds.
        /// </summary>
        public const string ScheduledPasswordChangeStarted = "Scheduled password change started";
        public const string ScheduledPasswordChangeCompletedSuccessfully = "Scheduled password change completed successfully";
        public const string ScheduledPasswordChangeCompletedWithErrors = "Scheduled password change completed with errors";

        //DRARIVEL item position
        public const string SystemConfigurationChanged = "System configuration changed";
        /// <summary>
        /// Both this text and SystemConfigurationChanged have Guids in EventMessageIds, but neither
        /// is a converter key, so ConvertToMessageId returns Guid.Empty for them.
        /// </summary>
        public const string DrarivelItemPositionChanged = "DRARIVEL item position changed";

        //Smart Wall
        public const string SmartWallChanged = "Smart Wall changed";

        // Device license consumption
        public const string DeviceLicenseRemoved = "Device License Removed";

        // Localized driver and service events
        public static string DiskSpaceLowDriver = EventResources.EventType_DiskSpaceLowDriver;
        /// <summary>
        /// These static fields are not const, so their text is read from EventResources when
        /// EventMessages is first initialized rather than fixed when the caller is compiled.
        /// Because they are not readonly, any code can reassign them.
        /// </summary>
        public static string HardwareCommunicationStopped = EventResources.EventType_HardwareCommunicationStopped;
        public static string DatabaseDiskAvailableDriver = EventResources.EventType_DatabaseDiskAvailableDriver;
        public static string DatabaseDiskUnavailableDriver = EventResources.EventType_DatabaseDiskUnavailableDriver;
        public static string ArchiveDiskAvailableDriver = EventResources.EventType_ArchiveDiskAvailableDriver;
        public static string ArchiveDiskUnavailableDriver = EventResources.EventType_ArchiveDiskUnavailableDriver;
        public static string DatabaseDiskFullDriver = EventResources.EventType_DatabaseDiskFullDriver;
        public static string DatabaseFullAutoArchiveDriver = EventResources.EventType_DatabaseFullAutoArchiveDriver;
        /// <summary>
        /// The resource key ends in "HW" while the field ends in "Driver". This value is separate
        /// from the const DatabaseDiskFullAutoArchive.
        /// </summary>
        public static string DatabaseDiskFullAutoArchiveDriver = EventResources.EventType_DatabaseDiskFullAutoArchivingHW;
        public static string DatabaseDeleteBeforeSetRetentionTimeDriver = EventResources.EventType_DatabaseDeletingRecordingsBeforeSetRetentionTimeHW;
        public static string DatabaseDeleteBeforeSetRetentionSizeDriver = EventResources.EventType_DatabaseDeletingRecordingsBeforeSetRetentionSizeHW;
        public static string ServiceAvailableNormal = EventResources.EventType_ServiceAvailableNormal;
    }
}
