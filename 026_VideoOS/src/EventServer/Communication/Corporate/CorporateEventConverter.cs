/*
 * Translates between built-in event type GUIDs and two other forms: a display text, and a message
 * GUID from EventMessageIds. Three static, read-only lookup tables are filled once, when the class
 * is first used, and are only read after that, so every instance gives the same answers and
 * instances can be shared. ConvertToInternalEvent and ConvertToInternalEventId look up by event
 * type, and ConvertFromInternalEventId looks up in the reverse direction.
 * ConvertToStoredEventTypeId uses the source kind to choose between the hardware and device
 * variants of the two responding messages, which the reverse table cannot tell apart. A lookup
 * that finds nothing returns null or Guid.Empty rather than throwing, so callers must check the
 * result. The methods need no particular call order.
 */
extern alias Integration;
namespace VideoOS.EventServer.Communication.Corporate
{
    using System;
    using System.Collections.Generic;

    using Integration::VideoOS.Common.Integration.Definition.Event;
    using VideoOS.EventServer.Events.Domain;
    using VideoOS.EventServer.Events.Domain.Utils;
    using VideoOS.Platform;

    /// <summary>
    /// Implementation of ICorporateEventConverter public interface that is responsible for converting events.
    /// The conversion rely on hard coded values
    /// </summary>
    public class CorporateEventConverter : ICorporateEventConverter
    {
        /// <summary>
        /// Maps each built-in event type GUID to the text returned by ConvertToInternalEvent. The
        /// collection initializer calls Add for each entry, so a duplicated key makes the static
        /// initializer throw, and the class then fails on first use with a
        /// TypeInitializationException; check that a key is absent before adding a row. Texts may
        /// repeat: CommunicationError and HardwareCommunicationError both read "Not Responding",
        /// and CommunicationStarted and HardwareCommunicationStarted both read "Responding", so the
        /// text cannot identify the event type. Some values come from EventMessages instead of
        /// literals. The group comments are only for reading; entry order does not affect lookups.
        /// </summary>
        private static readonly Dictionary<Guid, string> BuiltInCorporateEventTypesToText = new Dictionary<Guid, string>
                                                            {
                                                                    // Operation
                                                                    { BuiltInEventTypes.EventIDs.PtzManualSessionStarted, "Ptz Manual Session Started" },
                                                                    { BuiltInEventTypes.EventIDs.PtzManualSessionStopped, "Ptz Manual Session Stopped" },
                                                                    { BuiltInEventTypes.EventIDs.LiveClientFeedRequested, "Live Client Feed Requested" },
                                                                    { BuiltInEventTypes.EventIDs.LiveClientFeedTerminated, "Live Client Feed Terminated" },
                                                                    { BuiltInEventTypes.EventIDs.MotionStarted, "Motion Detected" },
                                                                    { BuiltInEventTypes.EventIDs.MotionStopped, "Motion Stopped" },
                                                                    { BuiltInEventTypes.EventIDs.BookmarkReferenceRequested, "Bookmark Reference Requested" },
                                                                    { BuiltInEventTypes.EventIDs.MarkedDataReferenceRequested, "Marked Data Reference Requested" },
                                                                    { BuiltInEventTypes.EventIDs.RelativeTimerEvent, "Relative Timer Event" },
                                                                    { BuiltInEventTypes.EventIDs.PeriodicTimerEvent, "Periodic Timer Event" },
                                                                    { BuiltInEventTypes.EventIDs.RecordingStarted, "Recording Started" },
                                                                    { BuiltInEventTypes.EventIDs.RecordingStopped, "Recording Stopped" },
                                                                    
                                                                    // Database control
                                                                    { BuiltInEventTypes.EventIDs.DatabaseRepair, "Database being repaired" },
                                                                    { BuiltInEventTypes.EventIDs.DatabaseDiskFull, "Running Out of Disk Space" },
                                                                    { BuiltInEventTypes.EventIDs.DatabaseDiskUnavailable, "Recording Storage Failure: Disk Unavailable" },
                                                                    { BuiltInEventTypes.EventIDs.DatabaseDiskAvailable, "Recording Storage Disk Available" },
                                                                    { BuiltInEventTypes.EventIDs.ArchiveDiskUnavailable, "Archive Failure: Disk Unavailable" },
                                                                    { BuiltInEventTypes.EventIDs.ArchiveDiskAvailable, "Archive Disk Available" },
                                                                    { BuiltInEventTypes.EventIDs.DatabaseFullAutoArchive, "Database Full Auto Archive" },
                                                                    { BuiltInEventTypes.EventIDs.ArchiveNotFinished, "Archive Not Finished" },
                                                                    { BuiltInEventTypes.EventIDs.ManualRecordingStarted, "Manual Recording Started" },
                                                                    { BuiltInEventTypes.EventIDs.ManualRecordingStopped, "Manual Recording Stopped" },
                                                                    { BuiltInEventTypes.EventIDs.DatabaseDiskFullAutoArchive, "Database Disk Full - Auto Archiving" },
                                                                    { BuiltInEventTypes.EventIDs.DatabaseDeleteBeforeSetRetentionTime, "Database Deleting Recordings Before Set Retention Time" },
                                                                    { BuiltInEventTypes.EventIDs.DatabaseDeleteBeforeSetRetentionSize, "Database Deleting Recordings Before Set Retention Size" },
                                                                    { BuiltInEventTypes.EventIDs.HardwareSettingsChanged, "Hardware Settings Changed" },
                                                                    { BuiltInEventTypes.EventIDs.HardwareSettingsChangedError, "Hardware Settings Changed Error" },
                                                                    
                                                                    // Device control
                                                                    { BuiltInEventTypes.EventIDs.InputActivated, "Input Activated" },
                                                                    { BuiltInEventTypes.EventIDs.InputDeactivated, "Input Deactivated" },
                                                                    { BuiltInEventTypes.EventIDs.InputChanged, "Input Changed" },
                                                                    { BuiltInEventTypes.EventIDs.InputSensor, "Input Sensor" },
                                                                    { BuiltInEventTypes.EventIDs.OutputActivated, "Output Activated" },
                                                                    { BuiltInEventTypes.EventIDs.OutputDeactivated, "Output Deactivated" },
                                                                    { BuiltInEventTypes.EventIDs.OutputChanged, "Output Changed" },
                                                                    { BuiltInEventTypes.EventIDs.FeedOverflowStarted, "Feed Overflow Started" },
                                                                    { BuiltInEventTypes.EventIDs.FeedOverflowStopped, "Feed Overflow Stopped" },
                                                                    { BuiltInEventTypes.EventIDs.CommunicationError, "Not Responding" },
                                                                    { BuiltInEventTypes.EventIDs.CommunicationStarted, "Responding" },
                                                                    { BuiltInEventTypes.EventIDs.CommunicationStopped, "Communication Stopped" },
                                                                    { BuiltInEventTypes.EventIDs.DeviceSettingsChanged, "Settings Changed" },
                                                                    { BuiltInEventTypes.EventIDs.DeviceSettingsChangedError, "Settings Changed Error" },
                                                                    
                                                                    // Driver events
                                                                    { BuiltInEventTypes.EventIDs.MotionStartedDriver, "Motion Started Driver" },
                                                                    { BuiltInEventTypes.EventIDs.MotionStoppedDriver, "Motion Stopped Driver" },
                                                                    { BuiltInEventTypes.EventIDs.ArchivingFailedDriver, "Archiving Failed Driver" },
                                                                    { BuiltInEventTypes.EventIDs.DiskSpaceLowDriver, EventMessages.DiskSpaceLowDriver },
                                                                    { BuiltInEventTypes.EventIDs.DeviceWriteFailedDriver, "Device Write Failed Driver" },
                                                                    { BuiltInEventTypes.EventIDs.FeedOverflowStartedDriver, "Feed Overflow Started Driver" },
                                                                    { BuiltInEventTypes.EventIDs.FeedOverflowStoppedDriver, "Feed Overflow Stopped Driver" },
                                                                    { BuiltInEventTypes.EventIDs.DeviceSettingsChangedDriver, "Device Settings Changed Driver" },
                                                                    { BuiltInEventTypes.EventIDs.CommunicationErrorDriver, "Communication Error Driver" },
                                                                    
                                                                    // Hardware
                                                                    { BuiltInEventTypes.EventIDs.HardwareCommunicationError, "Not Responding" },
                                                                    { BuiltInEventTypes.EventIDs.HardwareCommunicationStarted, "Responding" },
                                                                    { BuiltInEventTypes.EventIDs.HardwareCommunicationStopped, EventMessages.HardwareCommunicationStopped },
                                                                    
                                                                    // Storage
                                                                    { BuiltInEventTypes.EventIDs.DatabaseDiskAvailableDriver, EventMessages.DatabaseDiskAvailableDriver },
                                                                    { BuiltInEventTypes.EventIDs.DatabaseDiskUnavailableDriver, EventMessages.DatabaseDiskUnavailableDriver },
                                                                    { BuiltInEventTypes.EventIDs.ArchiveDiskAvailableDriver, EventMessages.ArchiveDiskAvailableDriver },
                                                                    { BuiltInEventTypes.EventIDs.ArchiveDiskUnavailableDriver, EventMessages.ArchiveDiskUnavailableDriver },
                                                                    { BuiltInEventTypes.EventIDs.DatabaseDiskFullDriver, EventMessages.DatabaseDiskFullDriver },
                                                                    { BuiltInEventTypes.EventIDs.DatabaseFullAutoArchiveDriver, EventMessages.DatabaseFullAutoArchiveDriver },
                                                                    { BuiltInEventTypes.EventIDs.DatabaseDiskFullAutoArchiveDriver, EventMessages.DatabaseDiskFullAutoArchiveDriver },
                                                                    { BuiltInEventTypes.EventIDs.DatabaseDeleteBeforeSetRetentionTimeDriver, EventMessages.DatabaseDeleteBeforeSetRetentionTimeDriver },
                                                                    { BuiltInEventTypes.EventIDs.DatabaseDeleteBeforeSetRetentionSizeDriver, EventMessages.DatabaseDeleteBeforeSetRetentionSizeDriver },
                                                                    
                                                                    // Server
                                                                    { BuiltInEventTypes.EventIDs.FailoverStarted, "Failover Started" },
                                                                    { BuiltInEventTypes.EventIDs.FailoverStopped, "Failover Stopped" },
                                                                    { BuiltInEventTypes.EventIDs.CPUUsageCritical, "CPU Usage Critical" },
                                                                    { BuiltInEventTypes.EventIDs.CPUUsageNormal, "CPU Usage Normal" },
                                                                    { BuiltInEventTypes.EventIDs.CPUUsageWarning, "CPU Usage Warning" },
                                                                    { BuiltInEventTypes.EventIDs.CPUUsageUndefined, "CPU Usage Unknown" },
                                                                    { BuiltInEventTypes.EventIDs.FreeSpaceCritical, "Free Space Critical" },
                                                                    { BuiltInEventTypes.EventIDs.FreeSpaceNormal, "Free Space Normal" },
                                                                    { BuiltInEventTypes.EventIDs.FreeSpaceWarning, "Free Space Warning" },
                                                                    { BuiltInEventTypes.EventIDs.FreeSpaceUndefined, "Free Space Unknown" },
                                                                    { BuiltInEventTypes.EventIDs.LiveFPSCritical, "Live FPS Critical" },
                                                                    { BuiltInEventTypes.EventIDs.LiveFPSNormal, "Live FPS Normal" },
                                                                    { BuiltInEventTypes.EventIDs.LiveFPSWarning, "Live FPS Warning" },
                                                                    { BuiltInEventTypes.EventIDs.LiveFpsUndefined, "Live FPS Unknown" },
                                                                    { BuiltInEventTypes.EventIDs.MemoryUsageCritical, "Memory Usage Critical" },
                                                                    { BuiltInEventTypes.EventIDs.MemoryUsageNormal, "Memory Usage Normal" },
                                                                    { BuiltInEventTypes.EventIDs.MemoryUsageWarning, "Memory Usage Warning" },
                                                                    { BuiltInEventTypes.EventIDs.MemoryUsageUndefined, "Memory Usage Unknown" },
                                                                    { BuiltInEventTypes.EventIDs.RecordingFPSCritical, "Recording FPS Critical" },
                                                                    { BuiltInEventTypes.EventIDs.RecordingFPSNormal, "Recording FPS Normal" },
                                                                    { BuiltInEventTypes.EventIDs.RecordingFPSWarning, "Recording FPS Warning" },
                                                                    { BuiltInEventTypes.EventIDs.RecordingFPSUndefined, "Recording FPS Unknown" },
                                                                    { BuiltInEventTypes.EventIDs.RetentionTimeCritical, "Retention Time Critical" },
                                                                    { BuiltInEventTypes.EventIDs.RetentionTimeNormal, "Retention Time Normal" },
                                                                    { BuiltInEventTypes.EventIDs.RetentionTimeWarning, "Retention Time Warning" },
                                                                    { BuiltInEventTypes.EventIDs.RetentionTimeUndefined, "Retention Time Unknown" },
                                                                    { BuiltInEventTypes.EventIDs.UsedSpaceCritical, "Used Space Critical" },
                                                                    { BuiltInEventTypes.EventIDs.UsedSpaceNormal, "Used Space Normal" },
                                                                    { BuiltInEventTypes.EventIDs.UsedSpaceWarning, "Used Space Warning" },
                                                                    { BuiltInEventTypes.EventIDs.UsedSpaceUndefined, "Used Space Unknown" },
                                                                    { BuiltInEventTypes.EventIDs.ServiceAvailableCritical, "Service Available Critical" },
                                                                    { BuiltInEventTypes.EventIDs.ServiceAvailableNormal, EventMessages.ServiceAvailableNormal },
                                                                    { BuiltInEventTypes.EventIDs.ServiceAvailableUndefined, "Service Available Unknown" },
                                                                    { BuiltInEventTypes.EventIDs.GPUDecodingCritical, "GPU Decoding Critical" },
                                                                    { BuiltInEventTypes.EventIDs.GPUDecodingWarning, "GPU Decoding Warning" },
                                                                    { BuiltInEventTypes.EventIDs.GPUDecodingNormal, "GPU Decoding Normal" },
                                                                    { BuiltInEventTypes.EventIDs.GPUDecodingUndefined, "GPU Decoding Unknown" },
                                                                    { BuiltInEventTypes.EventIDs.GPURenderingCritical, "GPU Rendering Critical" },
                                                                    { BuiltInEventTypes.EventIDs.GPURenderingWarning, "GPU Rendering Warning" },
                                                                    { BuiltInEventTypes.EventIDs.GPURenderingNormal, "GPU Rendering Normal" },
                                                                    { BuiltInEventTypes.EventIDs.GPURenderingUndefined, "GPU Rendering Unknown" },
                                                                    { BuiltInEventTypes.EventIDs.GPUMemoryCritical, "GPU Memory Critical" },
                                                                    { BuiltInEventTypes.EventIDs.GPUMemoryWarning, "GPU Memory Warning" },
                                                                    { BuiltInEventTypes.EventIDs.GPUMemoryNormal, "GPU Memory Normal" },
                                                                    { BuiltInEventTypes.EventIDs.GPUMemoryUndefined, "GPU Memory Unknown" },
                                                                    { BuiltInEventTypes.EventIDs.AutomaticActivationFailed, "Automatic license activation failed" },
                                                        
                                                                    // Corporate
                                                                    { BuiltInEventTypes.EventIDs.ScheduledPasswordChangeStarted, "Scheduled password change started" },
                                                                    { BuiltInEventTypes.EventIDs.ScheduledPasswordChangeCompletedSuccessfully, "Scheduled password change completed successfully" },
                                                                    { BuiltInEventTypes.EventIDs.ScheduledPasswordChangeCompletedWithErrors, "Scheduled password change completed with errors" },
                                                                    { BuiltInEventTypes.EventIDs.ManagementServerFailoverNodeStarted, "Failover management server started" },
                                                                    { BuiltInEventTypes.EventIDs.SystemConfigurationChanged, "System configuration changed" },
                                                                    { BuiltInEventTypes.EventIDs.DrarivelItemPositionChanged, "DRARIVEL item position changed" },
                                                                    { BuiltInEventTypes.EventIDs.SmartWallChanged, "Smart Wall changed" },
                                                                    { BuiltInEventTypes.EventIDs.DeviceLicenseRemoved, "Device License Removed" },
                                                            };

        /// <summary>
        /// Maps a built-in event type GUID to its message GUID from EventMessageIds and is used by
        /// ConvertToInternalEventId. It covers far fewer types than the text table. Types such as
        /// FeedOverflowStarted, or the CPU, GPU and retention server events, have text but no row
        /// here, so ConvertToInternalEventId returns Guid.Empty for them while
        /// ConvertToInternalEvent still returns a description. Values may repeat:
        /// CommunicationError and HardwareCommunicationError both map to NotResponding, and
        /// CommunicationStarted and HardwareCommunicationStarted both map to Responding. Keys must
        /// be unique, for the same reason as in the text table.
        /// </summary>
        private static readonly Dictionary<Guid, Guid> BuiltInCorporateEventTypesToIds = new Dictionary<Guid, Guid>
                                                            {
                                                                    { BuiltInEventTypes.EventIDs.MotionStarted, EventMessageIds.MotionDetected },
                                                                    { BuiltInEventTypes.EventIDs.MotionStopped, EventMessageIds.MotionEnd },
                                                                    { BuiltInEventTypes.EventIDs.DatabaseRepair, EventMessageIds.DatabaseBeingRepaired },
                                                                    { BuiltInEventTypes.EventIDs.DatabaseDiskFull, EventMessageIds.RunningOutOfDiskSpace },
                                                                    { BuiltInEventTypes.EventIDs.ArchiveDiskUnavailable, EventMessageIds.ArchiveFailureDiskUnavailable },
                                                                    { BuiltInEventTypes.EventIDs.ArchiveDiskAvailable, EventMessageIds.ArchiveDiskAvailable },
                                                                    { BuiltInEventTypes.EventIDs.DatabaseDiskUnavailable, EventMessageIds.DatabaseDiskUnavailable },
                                                                    { BuiltInEventTypes.EventIDs.DatabaseDiskAvailable, EventMessageIds.DatabaseDiskAvailable },
                                                                    { BuiltInEventTypes.EventIDs.InputActivated, EventMessageIds.InputActivated },
                                                                    { BuiltInEventTypes.EventIDs.InputDeactivated, EventMessageIds.InputDeactivated },
                                                                    { BuiltInEventTypes.EventIDs.OutputActivated, EventMessageIds.OutputActivated },
                                                                    { BuiltInEventTypes.EventIDs.OutputDeactivated, EventMessageIds.OutputDeactivated },
                                                                    { BuiltInEventTypes.EventIDs.CommunicationError, EventMessageIds.NotResponding },
                                                                    { BuiltInEventTypes.EventIDs.CommunicationStarted, EventMessageIds.Responding },
                                                                    { BuiltInEventTypes.EventIDs.DeviceSettingsChanged, EventMessageIds.SettingsChanged },
                                                                    { BuiltInEventTypes.EventIDs.DeviceSettingsChangedError, EventMessageIds.SettingsChangedError },
                                                                    { BuiltInEventTypes.EventIDs.HardwareCommunicationError, EventMessageIds.NotResponding },
                                                                    { BuiltInEventTypes.EventIDs.HardwareCommunicationStarted, EventMessageIds.Responding },
                                                                    { BuiltInEventTypes.EventIDs.ScheduledPasswordChangeStarted, EventMessageIds.ScheduledPasswordChangeStarted },
                                                                    { BuiltInEventTypes.EventIDs.ScheduledPasswordChangeCompletedSuccessfully, EventMessageIds.ScheduledPasswordChangeCompletedSuccessfully },
                                                                    { BuiltInEventTypes.EventIDs.ScheduledPasswordChangeCompletedWithErrors, EventMessageIds.ScheduledPasswordChangeCompletedWithErrors },
                                                                    { BuiltInEventTypes.EventIDs.ManagementServerFailoverNodeStarted, EventMessageIds.ManagementServerFailoverNodeStarted },
                                                            };

        /// <summary>
        /// Maps a message GUID back to an event type. ConvertFromInternalEventId uses it, and
        /// GetMessagesId enumerates its keys. It is not an exact inverse of the type-to-message
        /// table. NotResponding and Responding each come from two event types, but only one can be
        /// returned, and this table picks CommunicationError and CommunicationStarted. The hardware
        /// variants are recovered only by ConvertToStoredEventTypeId, which also receives the
        /// source kind. ServerNotResponding and ServerResponding have rows here, but they are not
        /// values in the forward table, so they resolve to a type while no type resolves to them.
        /// Example: HardwareCommunicationError becomes NotResponding through
        /// ConvertToInternalEventId, and NotResponding then becomes CommunicationError here.
        /// </summary>
        private static readonly Dictionary<Guid, Guid> BuiltInIdsToCorporateEventTypes = new Dictionary<Guid, Guid>
                                                            {
                                                                    { EventMessageIds.ServerNotResponding, BuiltInEventTypes.EventIDs.CommunicationError },
                                                                    { EventMessageIds.ServerResponding, BuiltInEventTypes.EventIDs.CommunicationStarted },
                                                                    { EventMessageIds.MotionDetected, BuiltInEventTypes.EventIDs.MotionStarted },
                                                                    { EventMessageIds.MotionEnd, BuiltInEventTypes.EventIDs.MotionStopped },
                                                                    { EventMessageIds.DatabaseBeingRepaired, BuiltInEventTypes.EventIDs.DatabaseRepair },
                                                                    { EventMessageIds.RunningOutOfDiskSpace, BuiltInEventTypes.EventIDs.DatabaseDiskFull },
                                                                    { EventMessageIds.ArchiveFailureDiskUnavailable, BuiltInEventTypes.EventIDs.ArchiveDiskUnavailable },
                                                                    { EventMessageIds.ArchiveDiskAvailable, BuiltInEventTypes.EventIDs.ArchiveDiskAvailable },
                                                                    { EventMessageIds.DatabaseDiskUnavailable, BuiltInEventTypes.EventIDs.DatabaseDiskUnavailable },
                                                                    { EventMessageIds.DatabaseDiskAvailable, BuiltInEventTypes.EventIDs.DatabaseDiskAvailable },
                                                                    { EventMessageIds.InputActivated, BuiltInEventTypes.EventIDs.InputActivated },
                                                                    { EventMessageIds.InputDeactivated, BuiltInEventTypes.EventIDs.InputDeactivated },
                                                                    { EventMessageIds.OutputActivated, BuiltInEventTypes.EventIDs.OutputActivated },
                                                                    { EventMessageIds.OutputDeactivated, BuiltInEventTypes.EventIDs.OutputDeactivated },
                                                                    { EventMessageIds.NotResponding, BuiltInEventTypes.EventIDs.CommunicationError },
                                                                    { EventMessageIds.Responding, BuiltInEventTypes.EventIDs.CommunicationStarted },
                                                                    { EventMessageIds.SettingsChanged, BuiltInEventTypes.EventIDs.DeviceSettingsChanged },
                                                                    { EventMessageIds.SettingsChangedError, BuiltInEventTypes.EventIDs.DeviceSettingsChangedError },
                                                                    { EventMessageIds.ScheduledPasswordChangeStarted, BuiltInEventTypes.EventIDs.ScheduledPasswordChangeStarted },
                                                                    { EventMessageIds.ScheduledPasswordChangeCompletedSuccessfully, BuiltInEventTypes.EventIDs.ScheduledPasswordChangeCompletedSuccessfully },
                                                                    { EventMessageIds.ScheduledPasswordChangeCompletedWithErrors, BuiltInEventTypes.EventIDs.ScheduledPasswordChangeCompletedWithErrors },
                                                                    { EventMessageIds.ManagementServerFailoverNodeStarted, BuiltInEventTypes.EventIDs.ManagementServerFailoverNodeStarted },
                                                            };

        /// <summary>
        /// Converts an event based on its id to its description text.
        /// </summary>
        /// <param name="triggeringEvent">The event to be converted.</param>
        /// <returns>The text representing the description of the event.</returns>
        public string ConvertToInternalEvent(Guid triggeringEvent)
        {
            // TryGetValue makes a single lookup and does not throw the KeyNotFoundException that
            // the indexer would throw for an unknown key. Any GUID that is not listed in the text
            // table misses, including Guid.Empty and message ids from EventMessageIds passed in by
            // mistake.
            if (!BuiltInCorporateEventTypesToText.TryGetValue(triggeringEvent, out var res))
            {
                // A miss gives null, not an empty string and not the GUID as text, so callers that
                // display or concatenate the result need a null check. Returning res would give
                // the same null, because TryGetValue sets it to its default on a miss.
                return null;
            }

            // On a hit, the string stored in the table is returned as it is. The table never
            // changes after initialization, so one event type always gives the same text. Example:
            // MotionStarted gives "Motion Detected", not "Motion Started", and MotionStopped gives
            // "Motion Stopped".
            return res;
        }

        /// <summary>
        /// Converts the ID of the specified triggering event to its corresponding internal event ID.
        /// </summary>
        /// <param name="triggeringEvent">The triggering event to convert.</param>
        /// <returns>The internal event ID corresponding to the specified triggering event.</returns>
        public Guid ConvertToInternalEventId(Guid triggeringEvent)
        {
            // Looks up the message GUID for an event type in BuiltInCorporateEventTypesToIds only.
            // A type with a description in the text table but no row in the id table still misses.
            // Example: InputChanged has text but no message id.
            if (!BuiltInCorporateEventTypesToIds.TryGetValue(triggeringEvent, out var res))
            {
                // Guid.Empty stands for "no message id", because Guid is a value type and cannot
                // be null. Callers should compare the result with Guid.Empty before passing it on
                // or storing it.
                return Guid.Empty;
            }

            // Example: HardwareCommunicationStarted resolves to Responding, the same id that
            // CommunicationStarted resolves to, so this step loses the difference between hardware
            // and device. Only ConvertToStoredEventTypeId, given the source kind, can restore it.
            return res;
        }

        /// <summary>
        /// Converts an internal event ID to the corresponding corporate event ID.
        /// </summary>
        /// <param name="messageId">The internal event ID.</param>
        /// <returns>The corresponding corporate event ID.</returns>
        public Guid ConvertFromInternalEventId(Guid messageId)
        {
            // Reverse lookup from a message GUID to an event type through
            // BuiltInIdsToCorporateEventTypes. A message id with no row in that table misses,
            // whether or not it is defined in EventMessageIds.
            if (!BuiltInIdsToCorporateEventTypes.TryGetValue(messageId, out var res))
            {
                // Uses the same miss convention as ConvertToInternalEventId: Guid.Empty is
                // returned and no exception is thrown, so an unknown message id cannot be told
                // apart from a lookup that was never attempted.
                return Guid.Empty;
            }

            // For the responding messages, the result is always the device variant. NotResponding
            // and ServerNotResponding both give CommunicationError, and Responding and
            // ServerResponding both give CommunicationStarted. When the source kind is known and
            // the hardware variant matters, use ConvertToStoredEventTypeId for those two messages.
            return res;
        }

        /// <summary>
        /// Converts the internal message to the stored corporate event type id.
        /// </summary>
        /// <remarks>
        /// For example, hardware-oriented events are converted to their corresponding event IDs in the internal event storage.
        /// </remarks>
        /// <param name="messageId">The message id to convert.</param>
        /// <param name="sourceKind">The source kind.</param>
        /// <returns>The converted message id, or the input message id if no corresponding event ID is found.</returns>
        public Guid ConvertToStoredEventTypeId(Guid messageId, Guid sourceKind)
        {
            // Only the kind decides between the hardware and device variants. Kind.Hardware
            // selects the hardware event type, and every other kind, including Guid.Empty, selects
            // the device event type. The flag is computed once and then read by both branches
            // below.
            bool isHardwareEvent = sourceKind == Kind.Hardware;

            // Responding is one of the two message ids that are shared by two event types in the
            // type-to-message table. It is therefore resolved from the kind rather than from a
            // table. Example: Responding with Kind.Hardware gives HardwareCommunicationStarted,
            // and Responding with any other kind gives CommunicationStarted.
            if (messageId == EventMessageIds.Responding)
            {
                // This returns the event type that ConvertToInternalEventId turned into Responding
                // for a source of the same kind. A round trip through the two methods therefore
                // gives back the original type for both variants, provided the caller passes the
                // kind of the source that raised the event.
                return isHardwareEvent ? BuiltInEventTypes.EventIDs.HardwareCommunicationStarted : BuiltInEventTypes.EventIDs.CommunicationStarted;
            }

            // NotResponding is handled the same way as Responding and is the only other message
            // checked here. Example: NotResponding with Kind.Hardware gives
            // HardwareCommunicationError, and with any other kind it gives CommunicationError.
            if (messageId == EventMessageIds.NotResponding)
            {
                // Both possible results have rows in the text table, and both read "Not
                // Responding". The stored type therefore differs by source kind while
                // ConvertToInternalEvent shows the same description for either.
                return isHardwareEvent ? BuiltInEventTypes.EventIDs.HardwareCommunicationError : BuiltInEventTypes.EventIDs.CommunicationError;
            }

            // Every other message id passes through unchanged, even an id that has a reverse
            // mapping. MotionDetected comes back as MotionDetected, not MotionStarted, and
            // ServerNotResponding and ServerResponding are not translated here either, although
            // ConvertFromInternalEventId would map them. The result is a translated event type
            // only for the two responding messages.
            return messageId;
        }

        /// <summary>
        /// Gets the ids of all messages.
        /// </summary>
        /// <returns>An enumerable collection of message ids.</returns>
        public static IEnumerable<Guid> GetMessagesId()
        {
            // Returns the keys of the reverse table, which is every message id that
            // ConvertFromInternalEventId can resolve, including ServerNotResponding and
            // ServerResponding. Keys is a view over the static dictionary rather than a copy. The
            // dictionary is never changed after initialization, so enumerating the view, even from
            // several threads, sees the same set each time. Dictionary does not promise an
            // enumeration order, so callers should not depend on the order in which the ids
            // appear.
            return BuiltInIdsToCorporateEventTypes.Keys;
        }
    }
}
