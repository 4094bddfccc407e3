/*
 * Holds the fixed text titles for event types as public string members, so code elsewhere can
 * refer to an event by one shared value instead of retyping the literal. Most members are const
 * literals, which C# copies into each calling assembly at compile time, so changing one means
 * rebuilding its callers. Some are static fields filled from EventServerResources when the class
 * is first used, so their text comes from that resource lookup rather than from this file. The
 * class has no methods, and nothing here connects one title to another.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Event.Server.Resources.Strings;

namespace VideoOS.EventServer.Utils
{
    /// <summary>
    /// Event messages to be used to standardize the use of messages generated using the EventTool
    /// </summary>
    public static class EventMessages
    {
        /// <summary>
        /// This attribute only tells code analysis not to flag "Ptz" as a misspelling; it has no
        /// effect at run time.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Ptz")]
        public const string PtzManualSessionStarted = "Ptz Manual Session Started";
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Ptz")]
        public const string PtzManualSessionStopped = "Ptz Manual Session Stopped";
        /// <summary>
        /// Start and stop titles come in pairs, so a caller that raises one usually needs the
        /// matching partner to close the state.
        /// </summary>
        public const string LiveClientFeedRequested = "Live Client Feed Requested";
        public const string LiveClientFeedTerminated = "Live Client Feed Terminated";
        /// <summary>
        /// The member name says Started but the text is "Motion Detected"; anything that compares
        /// against the text must use this value, not one built from the name.
        /// </summary>
        public const string MotionStarted = "Motion Detected";
        public const string MotionStopped = "Motion Stopped";
        public const string BookmarkReferenceRequested = "Bookmark Reference Requested";
        public const string MarkedDataReferenceRequested = "Marked Data Reference Requested";
        public const string RelativeTimerEvent = "Relative Timer Event";
        public const string PeriodicTimerEvent = "Periodic Timer Event";
        public const string RecordingStarted = "Recording Started";
        public const string RecordingStopped = "Recording Stopped";
        //Video storage management events
        public const string DatabaseRepair = "Database being repaired";
        /// <summary>
        /// Each storage title is a literal, so the text itself is the contract for any code that
        /// compares or stores it.
        /// </summary>
        public const string DatabaseDiskFull = "Running Out of Disk Space";
        public const string DatabaseDiskUnavailable = "Recording Storage Failure: Disk Unavailable";
        public const string DatabaseDiskAvailable = "Recording Storage Disk Available";
        public const string ArchiveDiskUnavailable = "Archive Failure: Disk Unavailable";
        public const string ArchiveDiskAvailable = "Archive Disk Available";
        public const string DatabaseFullAutoArchive = "Database Full Auto Archive";
        public const string ArchiveNotFinished = "Archive Not Finished";
        public const string ArchiveFailure = "Archive Failure";
        public const string ManualRecordingStarted = "Manual Recording Started";
        public const string ManualRecordingStopped = "Manual Recording Stopped";
        /// <summary>
        /// This is a static field, not a const: its value is read from EventServerResources when
        /// the type is initialized, so it cannot be used where a compile-time constant is required,
        /// such as a switch case label or an attribute argument.
        /// </summary>
        public static string DatabaseDiskFullDriver = EventServerResources.EventType_DatabaseDiskFullDriver;
        public const string DatabaseDiskFullAutoArchive = "Database Disk Full - Auto Archiving";
        public const string DatabaseDeleteBeforeSetRetentionTime = "Database Deleting Recordings Before Set Retention Time";
        public const string DatabaseDeleteBeforeSetRetentionSize = "Database Deleting Recordings Before Set Retention Size";
        public static string DatabaseFullAutoArchiveDriver = EventServerResources.EventType_DatabaseFullAutoArchiveDriver;
        /// <summary>
        /// The resource key ends in HW while the field name ends in Driver; the value comes from
        /// the key as written.
        /// </summary>
        public static string DatabaseDiskFullAutoArchiveDriver = EventServerResources.EventType_DatabaseDiskFullAutoArchivingHW;
        public static string DatabaseDeleteBeforeSetRetentionTimeDriver = EventServerResources.EventType_DatabaseDeletingRecordingsBeforeSetRetentionTimeHW;
        public static string DatabaseDeleteBeforeSetRetentionSizeDriver = EventServerResources.EventType_DatabaseDeletingRecordingsBeforeSetRetentionSizeHW;

        // Device event type titles
        public const string HardwareSettingsChanged = "Hardware Settings Changed";
        /// <summary>
        /// Each Error variant is a separate title from its base event, so a caller that handles
        /// both must match each one.
        /// </summary>
        public const string HardwareSettingsChangedError = "Hardware Settings Changed Error";
        public const string InputActivated = "Input Activated";
        public const string InputDeactivated = "Input Deactivated";
        public const string InputChanged = "Input Changed";
        public const string InputSensor = "Input Sensor";
        public const string OutputActivated = "Output Activated";
        public const string OutputDeactivated = "Output Deactivated";
        public const string OutputChanged = "Output Changed";
        public const string FeedOverflowStarted = "Feed Overflow Started";
        public const string FeedOverflowStopped = "Feed Overflow Stopped";
        /// <summary>
        /// The text "Not Responding" is the same as HardwareCommunicationError below, so a
        /// comparison by string alone cannot tell the device title from the hardware one.
        /// </summary>
        public const string CommunicationError = "Not Responding";
        /// <summary>
        /// The text "Responding" is the same as HardwareCommunicationStarted, so these two also
        /// cannot be told apart by value.
        /// </summary>
        public const string CommunicationStarted = "Responding";
        /// <summary>
        /// This is a literal, while HardwareCommunicationStopped is read from resources, so the two
        /// stop titles may differ in text.
        /// </summary>
        public const string CommunicationStopped = "Communication Stopped";
        public const string DeviceSettingsChanged = "Settings Changed";
        public const string DeviceSettingsChangedError = "Settings Changed Error";

        /// <summary>
        /// These Driver titles are literals, unlike the resource-backed Driver fields further down.
        /// </summary>
        public const string MotionStartedDriver = "Motion Started Driver";
        public const string MotionStoppedDriver = "Motion Stopped Driver";
        public const string ArchivingFailedDriver = "Archiving Failed Driver";
        public const string DeviceWriteFailedDriver = "Device Write Failed Driver";
        public const string FeedOverflowStartedDriver = "Feed Overflow Started Driver";
        public const string FeedOverflowStoppedDriver = "Feed Overflow Stopped Driver";
        public const string DeviceSettingsChangedDriver = "Device Settings Changed Driver";

        /// <summary>
        /// These two repeat the texts of CommunicationError and CommunicationStarted, so equal
        /// strings come from either name.
        /// </summary>
        public const string HardwareCommunicationError = "Not Responding";
        public const string HardwareCommunicationStarted = "Responding";
        /// <summary>
        /// This and the fields below are taken from the resource class during type initialization,
        /// like the other static fields.
        /// </summary>
        public static string DiskSpaceLowDriver = EventServerResources.EventType_DiskSpaceLowDriver;
        public static string HardwareCommunicationStopped = EventServerResources.EventType_HardwareCommunicationStopped;
        public static string DatabaseDiskAvailableDriver = EventServerResources.EventType_DatabaseDiskAvailableDriver;
        public static string DatabaseDiskUnavailableDriver = EventServerResources.EventType_DatabaseDiskUnavailableDriver;
        public static string ArchiveDiskAvailableDriver = EventServerResources.EventType_ArchiveDiskAvailableDriver;
        public static string ArchiveDiskUnavailableDriver = EventServerResources.EventType_ArchiveDiskUnavailableDriver;


        //System event titles
        public const string FailoverStarted = "Failover Started";
        /// <summary>
        /// The text mirrors FailoverStarted with only the final word changed.
        /// </summary>
        public const string FailoverStopped = "Failover Stopped";

        // External events
        public const string ExternalEvent = "External Event";

        // Enabled/Disabled
        public const string Enabled = "Enabled";
        /// <summary>
        /// The text is a single generic word, so it is not specific to one kind of item.
        /// </summary>
        public const string Disabled = "Disabled";

        //Health titles
        public const string ServerNotResponding = "Server Not Responding";
        /// <summary>
        /// This pairs with ServerNotResponding as its opposite state.
        /// </summary>
        public const string ServerResponding = "Server Responding";
        /// <summary>
        /// The Justification text is stored with the suppression, which here again only tells code
        /// analysis to accept "Cpu".
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cpu", Justification = "it is Cpu usage")]
        public const string CpuUsageCritical = "CPU Usage Critical";
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cpu", Justification = "it is Cpu usage")]
        public const string CpuUsageWarning = "CPU Usage Warning";
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cpu", Justification = "it is Cpu usage")]
        public const string CpuUsageNormal = "CPU Usage Normal";
        /// <summary>
        /// The health titles come in Critical, Warning and Normal triples for each measure.
        /// </summary>
        public const string FreeSpaceCritical = "Free Space Critical";
        public const string FreeSpaceWarning = "Free Space Warning";
        public const string FreeSpaceNormal = "Free Space Normal";
        public const string LiveFpsCritical = "Live FPS Critical";
        public const string LiveFpsWarning = "Live FPS Warning";
        public const string LiveFpsNormal = "Live FPS Normal";
        public const string MemoryUsageCritical = "Memory Usage Critical";
        public const string MemoryUsageWarning = "Memory Usage Warning";
        public const string MemoryUsageNormal = "Memory Usage Normal";
        public const string RecordingFpsCritical = "Recording FPS Critical";
        public const string RecordingFpsWarning = "Recording FPS Warning";
        public const string RecordingFpsNormal = "Recording FPS Normal";
        public const string RetentionTimeCritical = "Retention Time Critical";
        public const string RetentionTimeWarning = "Retention Time Warning";
        public const string RetentionTimeNormal = "Retention Time Normal";
        public const string UsedSpaceCritical = "Used Space Critical";
        public const string UsedSpaceWarning = "Used Space Warning";
        public const string UsedSpaceNormal = "Used Space Normal";
        /// <summary>
        /// The @ prefix makes this a verbatim string; it has no escape sequences, so its value is
        /// the same as a plain literal.
        /// </summary>
        public const string ServiceAvailableCritical = @"Service Available Critical";
        /// <summary>
        /// The Normal title here comes from resources while the Critical title above is a literal,
        /// so the pair does not follow one pattern.
        /// </summary>
        public static string ServiceAvailableNormal = EventServerResources.EventType_ServiceAvailableNormal;
        /// <summary>
        /// Unlike most titles, this text uses sentence case, so any comparison must match its exact
        /// capitalization.
        /// </summary>
        public const string AutomaticActivationFailed = @"Automatic license activation failed";
        public const string ScheduledPasswordChangeStarted = @"Scheduled password change started";
        /// <summary>
        /// The two completion titles differ only in their last words, so a prefix match on
        /// "Scheduled password change completed" would catch both.
        /// </summary>
        public const string ScheduledPasswordChangeCompletedSuccessfully = @"Scheduled password change completed successfully";
        public const string ScheduledPasswordChangeCompletedWithErrors = @"Scheduled password change completed with errors";

    }
}
