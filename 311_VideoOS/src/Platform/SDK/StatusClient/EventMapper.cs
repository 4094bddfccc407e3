/*
 * Translates between the guid ids of Event Status API events and BaseEventMessageId strings, in
 * both directions. One hand-written table in CreateStatusApiEventsToBaseEventMessageIdDictionary
 * is the only source for both maps. The forward map is that table; the reverse map is derived from
 * a second call to the same method by grouping on the string. Each map is built on its first
 * lookup and then shared by all callers for the life of the process.
 * StatusEventGuidToBaseEventMessageId adds a fallback over the forward Try method, and the reverse
 * lookup stands on its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.SDK.StatusClient;

/// <summary>
/// Holds only static members, so callers use it without an instance; all state lives in the two
/// Lazy fields below.
/// </summary>
public class EventMapper
{
    /// <summary>
    /// The forward map, guid to event string, built on first access to Value. Lazy's default mode
    /// runs the factory once even under concurrent first calls. If the factory throws, for example
    /// on a duplicate guid in the table, Lazy caches that exception and every later lookup rethrows
    /// it.
    /// </summary>
    private static readonly Lazy<Dictionary<Guid, string>> StatusApiEventsToBaseMessageIds =
        new Lazy<Dictionary<Guid, string>>(CreateStatusApiEventsToBaseEventMessageIdDictionary);

    /// <summary>
    /// The reverse map, event string to guid. It is built separately from the forward Lazy, so
    /// using one direction never forces construction of the other.
    /// </summary>
    private static readonly Lazy<Dictionary<string, Guid>> BaseMessageIdsToStatusApiEvents =
        new Lazy<Dictionary<string, Guid>>(CreateBaseEventMessageIdToStatusApiEventsDictionary);

    /// <summary>
    /// This will convert a known Id for an event in the Event Status API to the corresponding BaseEventMessageId constant.
    /// If the given id is unknown, <paramref name="eventName"/> will be empty and this method returns false. Otherwise it
    /// will be populated with the corresponding <see cref="BaseEventMessageId"/> constant and true will be returned.
    /// </summary>
    /// <param name="statusApiEventId">The guid that identifies the event in the Event Status API</param>
    /// <param name="eventName">The BaseEventMessageId constant that corresponds to the event id</param>
    /// <returns>A boolean indicating if a <see cref="BaseEventMessageId"/> constant was found for the given id</returns>
    public static bool TryConvertStatusEventGuidToBaseEventMessageId(Guid statusApiEventId, out string eventName)
    {
        // On a miss, TryGetValue sets eventName to the default for string, which is null, and the
        // method returns false. Guid.Empty is handled like any other key and only hits if the
        // table contains it.
        return StatusApiEventsToBaseMessageIds.Value.TryGetValue(statusApiEventId, out eventName);
    }

    /// <summary>
    /// This will convert a known Id for an event in the Event Status API to the corresponding BaseEventMessageId constant.
    /// If the given id is unknown, <paramref name="defaultName"/> will be returned.
    /// </summary>
    /// <param name="statusApiEventId">The guid that identifies the event in the Event Status API</param>
    /// <param name="defaultName">default BaseEventMessageId constant</param>
    /// <returns>The BaseEventMessageId constant that corresponds to the event id or the provided default name</returns>
    public static string StatusEventGuidToBaseEventMessageId(Guid statusApiEventId, string defaultName)
    {
        // Reuses the Try method so both public forward lookups share one map and give the same
        // answers for the same guid.
        if (TryConvertStatusEventGuidToBaseEventMessageId(statusApiEventId, out string converted))
        {
            // For example, the guid KnownStatusEvents.MotionStarted yields "Motion Detected", the
            // value of BaseEventMessageId.MotionStarted, not the text "Motion Started".
            return converted;
        }

        // The fallback is returned unchanged, so a null defaultName gives a null result for any
        // unmapped guid.
        return defaultName;
    }

    /// <summary>
    /// This will convert a known base event constant to an event id in the Event Status API.
    /// </summary>
    /// <param name="eventName">the base event constant to convert to an event status API id</param>
    /// <param name="statusApiEventId">the event status API id that corresponds to the base event contant</param>
    /// <returns>a bool indicating whether a conversion was found</returns>
    public static bool TryConvertBaseEventMessageIdToStatusEventGuid(string eventName, out Guid statusApiEventId)
    {
        // Keys are compared with the default ordinal, case-sensitive string comparer, so "motion
        // detected" does not match "Motion Detected". A null eventName makes TryGetValue throw
        // ArgumentNullException instead of returning false. Strings that appear in
        // BaseEventMessageId but not in the table, such as ExternalEvent, Enabled or
        // ServerResponding, return false with Guid.Empty.
        return BaseMessageIdsToStatusApiEvents.Value.TryGetValue(eventName, out statusApiEventId);
    }

    /// <summary>
    /// Inverts the forward table, which is many-to-one. CommunicationError and
    /// HardwareCommunicationError both map to "Not Responding", and CommunicationStarted and
    /// HardwareCommunicationStarted both map to "Responding". A plain ToDictionary on the values
    /// would therefore throw on the duplicate key.
    /// </summary>
    private static Dictionary<string, Guid> CreateBaseEventMessageIdToStatusApiEventsDictionary()
    {
        // GroupBy keeps source order inside each group, so First() picks the guid the forward
        // dictionary enumerates first for that string. For "Not Responding" there are two guids
        // and only one survives, so the other can never come back from a reverse lookup. This
        // calls the factory directly instead of reading the forward Lazy, which builds a fresh,
        // separate copy of the table.
        return CreateStatusApiEventsToBaseEventMessageIdDictionary()
            .GroupBy(kvp => kvp.Value)
            .ToDictionary(group => group.Key, group => group.First().Key);
    }

    /// <summary>
    /// Returns a new dictionary on every call. It is called once by each Lazy, so the table is
    /// built twice in total. Adding an event means adding one line here; both directions pick it
    /// up.
    /// </summary>
    private static Dictionary<Guid, string> CreateStatusApiEventsToBaseEventMessageIdDictionary()
    {
        // The collection initializer calls Add for each entry. Two entries with the same
        // KnownStatusEvents guid would throw ArgumentException when the map is first built, not at
        // compile time. Repeated string values are accepted here, but only one guid per string can
        // be reached from the reverse map.
        var dictionary = new Dictionary<Guid, string>
        {
            { KnownStatusEvents.PtzManualSessionStarted, BaseEventMessageId.PtzManualSessionStarted },
            { KnownStatusEvents.PtzManualSessionStopped, BaseEventMessageId.PtzManualSessionStopped },
            { KnownStatusEvents.LiveClientFeedRequested, BaseEventMessageId.LiveClientFeedRequested },
            { KnownStatusEvents.LiveClientFeedTerminated, BaseEventMessageId.LiveClientFeedTerminated },
            { KnownStatusEvents.MotionStarted, BaseEventMessageId.MotionStarted },
            { KnownStatusEvents.MotionStopped, BaseEventMessageId.MotionStopped },
            { KnownStatusEvents.BookmarkReferenceRequested, BaseEventMessageId.BookmarkReferenceRequested },
            { KnownStatusEvents.MarkedDataReferenceRequested, BaseEventMessageId.MarkedDataReferenceRequested },
            { KnownStatusEvents.RecordingsEvidenceLocked, BaseEventMessageId.RecordingsEvidenceLocked },
            { KnownStatusEvents.RecordingsEvidenceUnlocked, BaseEventMessageId.RecordingsEvidenceUnlocked },
            { KnownStatusEvents.EvidenceLockChanged, BaseEventMessageId.EvidenceLockChanged },
            { KnownStatusEvents.RelativeTimerEvent, BaseEventMessageId.RelativeTimerEvent },
            { KnownStatusEvents.PeriodicTimerEvent, BaseEventMessageId.PeriodicTimerEvent },
            { KnownStatusEvents.RecordingStarted, BaseEventMessageId.RecordingStarted },
            { KnownStatusEvents.RecordingStopped, BaseEventMessageId.RecordingStopped },
            { KnownStatusEvents.DatabaseRepair, BaseEventMessageId.DatabaseRepair },
            { KnownStatusEvents.DatabaseDiskFull, BaseEventMessageId.DatabaseDiskFull },
            { KnownStatusEvents.DatabaseDiskUnavailable, BaseEventMessageId.DatabaseDiskUnavailable },
            { KnownStatusEvents.DatabaseDiskAvailable, BaseEventMessageId.DatabaseDiskAvailable },
            { KnownStatusEvents.ArchiveDiskUnavailable, BaseEventMessageId.ArchiveDiskUnavailable },
            { KnownStatusEvents.ArchiveDiskAvailable, BaseEventMessageId.ArchiveDiskAvailable },
            { KnownStatusEvents.DatabaseFullAutoArchive, BaseEventMessageId.DatabaseFullAutoArchive },
            { KnownStatusEvents.ArchiveNotFinished, BaseEventMessageId.ArchiveNotFinished },
            { KnownStatusEvents.ManualRecordingStarted, BaseEventMessageId.ManualRecordingStarted },
            { KnownStatusEvents.ManualRecordingStopped, BaseEventMessageId.ManualRecordingStopped },
            { KnownStatusEvents.DatabaseDiskFullAutoArchiving, BaseEventMessageId.DatabaseDiskFullAutoArchive },
            { KnownStatusEvents.DatabaseDeletingRecordingsBeforeSetRetentionTime, BaseEventMessageId.DatabaseDeleteBeforeSetRetentionTime },
            { KnownStatusEvents.DatabaseDeletingRecordingsBeforeSetRetentionSize, BaseEventMessageId.DatabaseDeleteBeforeSetRetentionSize},
            { KnownStatusEvents.HardwareSettingsChanged, BaseEventMessageId.HardwareSettingsChanged },
            { KnownStatusEvents.HardwareSettingsChangedError, BaseEventMessageId.HardwareSettingsChangedError },
            { KnownStatusEvents.InputActivated, BaseEventMessageId.InputActivated },
            { KnownStatusEvents.InputDeactivated, BaseEventMessageId.InputDeactivated },
            { KnownStatusEvents.InputChanged, BaseEventMessageId.InputChanged },
            { KnownStatusEvents.InputSensor, BaseEventMessageId.InputSensor },
            { KnownStatusEvents.OutputActivated, BaseEventMessageId.OutputActivated },
            { KnownStatusEvents.OutputDeactivated, BaseEventMessageId.OutputDeactivated },
            { KnownStatusEvents.OutputChanged, BaseEventMessageId.OutputChanged },
            { KnownStatusEvents.FeedOverflowStarted, BaseEventMessageId.FeedOverflowStarted },
            { KnownStatusEvents.FeedOverflowStopped, BaseEventMessageId.FeedOverflowStopped },
            { KnownStatusEvents.CommunicationError, BaseEventMessageId.CommunicationError },
            { KnownStatusEvents.CommunicationStarted, BaseEventMessageId.CommunicationStarted },
            { KnownStatusEvents.CommunicationStopped, BaseEventMessageId.CommunicationStopped },
            { KnownStatusEvents.DeviceSettingsChanged, BaseEventMessageId.DeviceSettingsChanged },
            { KnownStatusEvents.DeviceSettingsChangedError, BaseEventMessageId.DeviceSettingsChangedError },
            { KnownStatusEvents.MotionStartedDriver, BaseEventMessageId.MotionStartedDriver },
            { KnownStatusEvents.MotionStoppedDriver, BaseEventMessageId.MotionStoppedDriver },
            { KnownStatusEvents.ArchivingFailedDriver, BaseEventMessageId.ArchivingFailedDriver },
            { KnownStatusEvents.DiskSpaceLowDriver, BaseEventMessageId.DiskSpaceLowDriver },
            { KnownStatusEvents.DeviceWriteFailedDriver, BaseEventMessageId.DeviceWriteFailedDriver },
            { KnownStatusEvents.FeedOverflowStartedDriver, BaseEventMessageId.FeedOverflowStartedDriver },
            { KnownStatusEvents.FeedOverflowStoppedDriver, BaseEventMessageId.FeedOverflowStoppedDriver },
            { KnownStatusEvents.DeviceSettingsChangedDriver, BaseEventMessageId.DeviceSettingsChangedDriver },
            { KnownStatusEvents.HardwareCommunicationError, BaseEventMessageId.HardwareCommunicationError },
            { KnownStatusEvents.HardwareCommunicationStarted, BaseEventMessageId.HardwareCommunicationStarted },
            { KnownStatusEvents.HardwareCommunicationStopped, BaseEventMessageId.HardwareCommunicationStopped },
            { KnownStatusEvents.DatabaseDiskAvailableDriver, BaseEventMessageId.DatabaseDiskAvailableDriver },
            { KnownStatusEvents.DatabaseDiskUnavailableDriver, BaseEventMessageId.DatabaseDiskUnavailableDriver },
            { KnownStatusEvents.ArchiveDiskAvailableDriver, BaseEventMessageId.ArchiveDiskAvailableDriver },
            { KnownStatusEvents.ArchiveDiskUnavailableDriver, BaseEventMessageId.ArchiveDiskUnavailableDriver },
            { KnownStatusEvents.DatabaseDiskFullDriver, BaseEventMessageId.DatabaseDiskFullDriver },
            { KnownStatusEvents.DatabaseFullAutoArchiveDriver, BaseEventMessageId.DatabaseFullAutoArchiveDriver },
            { KnownStatusEvents.DatabaseDeleteBeforeSetRetentionTimeDriver, BaseEventMessageId.DatabaseDeleteBeforeSetRetentionTimeDriver },
            { KnownStatusEvents.DatabaseDeleteBeforeSetRetentionSizeDriver, BaseEventMessageId.DatabaseDeleteBeforeSetRetentionSizeDriver},
            { KnownStatusEvents.FailoverStarted, BaseEventMessageId.FailoverStarted },
            { KnownStatusEvents.FailoverStopped, BaseEventMessageId.FailoverStopped },
            { KnownStatusEvents.ResetDeviceConnection, BaseEventMessageId.ResetDeviceConnection },
            { KnownStatusEvents.SystemMonitorCpuUsageCritical, BaseEventMessageId.SystemMonitorCpuUsageCritical },
            { KnownStatusEvents.SystemMonitorCpuUsageWarning, BaseEventMessageId.SystemMonitorCpuUsageWarning },
            { KnownStatusEvents.SystemMonitorCpuUsageNormal, BaseEventMessageId.SystemMonitorCpuUsageNormal },
            { KnownStatusEvents.SystemMonitorMemoryUsageCritical, BaseEventMessageId.SystemMonitorMemoryUsageCritical },
            { KnownStatusEvents.SystemMonitorMemoryUsageWarning, BaseEventMessageId.SystemMonitorMemoryUsageWarning },
            { KnownStatusEvents.SystemMonitorMemoryUsageNormal, BaseEventMessageId.SystemMonitorMemoryUsageNormal },
            { KnownStatusEvents.SystemMonitorUsedSpaceCritical, BaseEventMessageId.SystemMonitorUsedSpaceCritical },
            { KnownStatusEvents.SystemMonitorUsedSpaceWarning, BaseEventMessageId.SystemMonitorUsedSpaceWarning },
            { KnownStatusEvents.SystemMonitorUsedSpaceNormal, BaseEventMessageId.SystemMonitorUsedSpaceNormal },
            { KnownStatusEvents.SystemMonitorLiveFpsCritical, BaseEventMessageId.SystemMonitorLiveFpsCritical },
            { KnownStatusEvents.SystemMonitorLiveFpsWarning, BaseEventMessageId.SystemMonitorLiveFpsWarning },
            { KnownStatusEvents.SystemMonitorLiveFpsNormal, BaseEventMessageId.SystemMonitorLiveFpsNormal },
            { KnownStatusEvents.SystemMonitorRecordingFpsCritical, BaseEventMessageId.SystemMonitorRecordingFpsCritical },
            { KnownStatusEvents.SystemMonitorRecordingFpsWarning, BaseEventMessageId.SystemMonitorRecordingFpsWarning },
            { KnownStatusEvents.SystemMonitorRecordingFpsNormal, BaseEventMessageId.SystemMonitorRecordingFpsNormal },
            { KnownStatusEvents.SystemMonitorFreeSpaceCritical, BaseEventMessageId.SystemMonitorFreeSpaceCritical },
            { KnownStatusEvents.SystemMonitorFreeSpaceWarning, BaseEventMessageId.SystemMonitorFreeSpaceWarning },
            { KnownStatusEvents.SystemMonitorFreeSpaceNormal, BaseEventMessageId.SystemMonitorFreeSpaceNormal },
            { KnownStatusEvents.SystemMonitorRetentionTimeCritical, BaseEventMessageId.SystemMonitorRetentionTimeCritical },
            { KnownStatusEvents.SystemMonitorRetentionTimeWarning, BaseEventMessageId.SystemMonitorRetentionTimeWarning },
            { KnownStatusEvents.SystemMonitorRetentionTimeNormal, BaseEventMessageId.SystemMonitorRetentionTimeNormal },
            { KnownStatusEvents.SystemMonitorServiceAvailableCritical, BaseEventMessageId.SystemMonitorServiceAvailableCritical },
            { KnownStatusEvents.SystemMonitorServiceAvailableNormal, BaseEventMessageId.SystemMonitorServiceAvailableNormal },
        };

        // The caller owns this instance. Because each call returns its own dictionary, changes
        // made by the reverse builder cannot affect the forward map.
        return dictionary;
    }
}
