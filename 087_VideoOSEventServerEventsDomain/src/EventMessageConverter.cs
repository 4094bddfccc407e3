/*
 * Maps the display text of a fixed set of built-in events to the Guids held in EventMessageIds.
 * The table is built once when the class is first used and only read after that, and
 * ConvertToMessageId is its only way in. Many keys are the same strings as the constants in
 * EventMessages and EventServerEventMessages, so passing such a constant returns its Guid. Any
 * text not in the table, including null, comes back as Guid.Empty.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.Events.Domain.Utils;

namespace VideoOS.EventServer.Events.Domain
{
    public static class EventMessageConverter
    {
        /// <summary>
        /// Uses the default ordinal, case-sensitive string comparer, so "motion detected" does not
        /// match "Motion Detected". Each key must be distinct, because the initializer calls Add
        /// and a repeated key would throw while the type is being initialized. Several Guids in
        /// EventMessageIds, such as the audio ones, have no key here.
        /// </summary>
        private static readonly Dictionary<string, Guid> _builtInEventStrings =
            new Dictionary<string, Guid>
            {
                {"Disabled", EventMessageIds.Disabled},
                {"Enabled", EventMessageIds.Enabled},
                {"Not Responding", EventMessageIds.NotResponding},
                {"Responding", EventMessageIds.Responding},
                {"Motion Detected", EventMessageIds.MotionDetected},
                {"Motion Stopped", EventMessageIds.MotionEnd},
                {"External Event", EventMessageIds.ExternalEvent},
                {"Output Activated", EventMessageIds.OutputActivated},
                {"Output Deactivated", EventMessageIds.OutputDeactivated},
                {"Running Out of Disk Space", EventMessageIds.RunningOutOfDiskSpace},
                {"Archive Failure", EventMessageIds.ArchiveFailure},
                {"Server Not Responding", EventMessageIds.ServerNotResponding},
                {"Server Responding", EventMessageIds.ServerResponding},
                {"Database being repaired", EventMessageIds.DatabaseBeingRepaired},
                {"Archive Failure: Disk Unavailable", EventMessageIds.ArchiveFailureDiskUnavailable},
                {"Archive Disk Available", EventMessageIds.ArchiveDiskAvailable},
                {"Settings Changed", EventMessageIds.SettingsChanged},
                {"Settings Changed Error", EventMessageIds.SettingsChangedError},
                {"Input Activated", EventMessageIds.InputActivated},
                {"Input Deactivated", EventMessageIds.InputDeactivated},
                {"Recording Storage Failure: Disk Unavailable", EventMessageIds.DatabaseDiskUnavailable},
                {"Recording Storage Disk Available", EventMessageIds.DatabaseDiskAvailable},
                {"Scheduled password change started", EventMessageIds.ScheduledPasswordChangeStarted},
                {"Scheduled password change completed successfully", EventMessageIds.ScheduledPasswordChangeCompletedSuccessfully},
                {"Scheduled password change completed with errors", EventMessageIds.ScheduledPasswordChangeCompletedWithErrors},
                { "Failover management server started", EventMessageIds.ManagementServerFailoverNodeStarted }
            };

        public static Guid ConvertToMessageId(string triggeringEvent)
        {
            // The null check runs first because Dictionary.TryGetValue throws on a null key.
            // Example: "Not Responding" yields EventMessageIds.NotResponding, which is also what
            // EventMessages.CommunicationError and HardwareCommunicationError give, since both
            // hold that text.
            if (triggeringEvent != null && _builtInEventStrings.TryGetValue(triggeringEvent, out Guid eventMessage))
            {
                return eventMessage;
            }
            // Guid.Empty means the text was null or is not in the table.
            return Guid.Empty;
        }
    }
}
