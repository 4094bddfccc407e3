using System;
using System.Globalization;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Creates audit log entries.
    /// </summary>
    public static partial class LogEntryAuditFactory
    {
        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="deviceName">The device name.</param>
        /// <param name="sequenceStart">The sequence start.</param>
        /// <param name="sequenceEnd">The sequence end.</param>
        /// <param name="recordingServerName">The recording server name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditExportMetadataToDBWithEncryption(Guid deviceId, string deviceName, DateTime sequenceStart, DateTime sequenceEnd, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The timestamps are formatted with the invariant culture and a fixed "yyyy-MM-dd
            // HH:mm:ss" pattern, so the text does not depend on the server's regional settings.
            // For example, 2 March 2021 at 14:05:09.750 becomes "2021-03-02 14:05:09" in every
            // culture. Fractional seconds are dropped, and no time zone or offset is written, so
            // two starts within the same second look the same. The same formatted strings appear
            // in Description and, in the same order, in Arguments. If the pattern or the order
            // changes in one place, it should change in the other too. Every call passes the
            // device name both as the source name and as the resource name, and passes the
            // recording server name after them. The device Guid goes in as its default "D" text, a
            // 36-character hyphenated form such as "00000000-0000-0000-0000-000000000000". Unlike
            // the completed and cancelled entries, the description says the export has started,
            // even though the entry id names a database export.
            return new LogEntryAudit(LogEntryId.AuditExportMetadataToDBWithEncryption, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Metadata, deviceName, recordingServerName, deviceId.ToString(), AuditType.Export, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture, "Database export started. With encryption. Sequence '{0}' to '{1}'", sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)),
                Arguments = new [] { sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) }
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="deviceName">The device name.</param>
        /// <param name="sequenceStart">The sequence start.</param>
        /// <param name="sequenceEnd">The sequence end.</param>
        /// <param name="recordingServerName">The recording server name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditExportMetadataCompleted(Guid deviceId, string deviceName, DateTime sequenceStart, DateTime sequenceEnd, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // This entry has the same positional layout and timestamp formatting as the
            // database-export entry, so entries for one export can be matched on the device id
            // text and on the sequence strings. Only the entry id and the wording of the
            // description differ. The sequence values are plain DateTime values, formatted as
            // given, so the pattern neither converts nor marks UTC or local time. Callers have to
            // keep the same time basis across the start, completed and cancelled entries of one
            // export.
            return new LogEntryAudit(LogEntryId.AuditExportMetadataCompleted, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Metadata, deviceName, recordingServerName, deviceId.ToString(), AuditType.Export, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture, "Export completed. Sequence '{0}' to '{1}'", sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)),
                Arguments = new [] { sequenceStart.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), sequenceEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) }
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="deviceName">The device name.</param>
        /// <param name="recordingServerName">The recording server name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditExportMetadataCancelled(Guid deviceId, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // There is no time range here, so Arguments is never set. The description is a fixed
            // string with no placeholders. The access value stays Granted, the same as for a
            // successful export, so the entry id is the only thing that tells a cancellation apart
            // from a completion.
            return new LogEntryAudit(LogEntryId.AuditExportMetadataCancelled, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Metadata, deviceName, recordingServerName, deviceId.ToString(), AuditType.Export, AccessGranted.Granted)
            {
                Description = "Export cancelled."
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="videoWallMonitorId">The Smart Wall monitor id.</param>
        /// <param name="videoWallMonitorName">The Smart Wall monitor name.</param>
        /// <param name="videoWallName">The Smart Wall name.</param>
        /// <param name="cameraName">The camera name.</param>
        /// <param name="position">The position.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditVideoWallMonitorCameraRemoved(Guid videoWallMonitorId, string videoWallMonitorName, string videoWallName, string cameraName, string position, string userCredentials, string locationIPAddress)
        {
            // Position is a string, not a number, so it goes into the text exactly as the caller
            // formats it. Every Smart Wall entry follows one layout: the monitor name is both the
            // source and the resource name, the wall name comes next, and the monitor Guid text is
            // the resource id. The camera is not the resource of this entry. Its name appears only
            // in Description and Arguments, in the order camera then position, matching {0} and
            // {1}.
            return new LogEntryAudit(LogEntryId.AuditVideoWallMonitorCameraRemoved, locationIPAddress, SourceType.Server, videoWallMonitorName, userCredentials, ResourceType.SmartWallMonitor, videoWallMonitorName, videoWallName, videoWallMonitorId.ToString(), AuditType.SmartWallControl, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture, "Camera '{0}' removed from position '{1}'", cameraName, position),
                Arguments = new [] { cameraName, position }
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="videoWallMonitorId">The Smart Wall monitor id.</param>
        /// <param name="videoWallMonitorName">The Smart Wall monitor name.</param>
        /// <param name="layoutName">The layout name.</param>
        /// <param name="videoWallName">The Smart Wall name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditVideoWallMonitorLayoutChanged(Guid videoWallMonitorId, string videoWallMonitorName, string layoutName, string videoWallName, string userCredentials, string locationIPAddress)
        {
            // The layout name is placed in the text exactly as given. A null layoutName becomes
            // empty quotes in Description, because string.Format writes null arguments as empty
            // text. Arguments still holds the null itself.
            return new LogEntryAudit(LogEntryId.AuditVideoWallMonitorLayoutChanged, locationIPAddress, SourceType.Server, videoWallMonitorName, userCredentials, ResourceType.SmartWallMonitor, videoWallMonitorName, videoWallName, videoWallMonitorId.ToString(), AuditType.SmartWallControl, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture, "Layout changed to '{0}'", layoutName),
                Arguments = new [] { layoutName }
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="videoWallMonitorId">The Smart Wall monitor id.</param>
        /// <param name="videoWallMonitorName">The Smart Wall monitor name.</param>
        /// <param name="videoWallName">The Smart Wall name.</param>
        /// <param name="cameraName">The camera name.</param>
        /// <param name="position">The position.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditVideoWallMonitorLayoutCameraChanged(Guid videoWallMonitorId, string videoWallMonitorName, string videoWallName, string cameraName, string position, string userCredentials, string locationIPAddress)
        {
            // The wording differs from the removal entry only in "placed at" versus "removed
            // from". The argument order, camera then position, is the same in both, so anything
            // that reads Arguments by index can handle both entries alike.
            return new LogEntryAudit(LogEntryId.AuditVideoWallMonitorLayoutCameraChanged, locationIPAddress, SourceType.Server, videoWallMonitorName, userCredentials, ResourceType.SmartWallMonitor, videoWallMonitorName, videoWallName, videoWallMonitorId.ToString(), AuditType.SmartWallControl, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture, "Camera '{0}' placed at position '{1}'", cameraName, position),
                Arguments = new [] { cameraName, position }
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="videoWallMonitorId">The Smart Wall monitor id.</param>
        /// <param name="videoWallMonitorName">The Smart Wall monitor name.</param>
        /// <param name="videoWallName">The Smart Wall name.</param>
        /// <param name="position">The position.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditVideoWallMonitorLayoutPositionCleared(Guid videoWallMonitorId, string videoWallMonitorName, string videoWallName, string position, string userCredentials, string locationIPAddress)
        {
            // Only the position is recorded. Which camera was cleared is not part of this entry.
            return new LogEntryAudit(LogEntryId.AuditVideoWallMonitorLayoutPositionCleared, locationIPAddress, SourceType.Server, videoWallMonitorName, userCredentials, ResourceType.SmartWallMonitor, videoWallMonitorName, videoWallName, videoWallMonitorId.ToString(), AuditType.SmartWallControl, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture, "Position '{0}' cleared", position),
                Arguments = new [] { position }
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="videoWallMonitorId">The Smart Wall monitor id.</param>
        /// <param name="videoWallMonitorName">The Smart Wall monitor name.</param>
        /// <param name="videoWallName">The Smart Wall name.</param>
        /// <param name="presetName">The preset name.</param>
        /// <param name="oemSmartWallName">The Oem smart wall name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditVideoWallMonitorLayoutPresetActivated(Guid videoWallMonitorId, string videoWallMonitorName, string videoWallName, string presetName, string oemSmartWallName, string userCredentials, string locationIPAddress)
        {
            // The OEM wall name comes first in Arguments, before the preset name, matching {0} and
            // {1} in the format. It is inserted without quotes, while the preset name is quoted.
            return new LogEntryAudit(LogEntryId.AuditVideoWallMonitorLayoutPresetActivated, locationIPAddress, SourceType.Server, videoWallMonitorName, userCredentials, ResourceType.SmartWallMonitor, videoWallMonitorName, videoWallName, videoWallMonitorId.ToString(), AuditType.SmartWallControl, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture, "{0} preset '{1}' selected", oemSmartWallName, presetName),
                Arguments = new [] { oemSmartWallName, presetName }
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="videoWallMonitorId">The Smart Wall monitor id.</param>
        /// <param name="videoWallMonitorName">The Smart Wall monitor name.</param>
        /// <param name="videoWallName">The Smart Wall name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditVideoWallMonitorLayoutCleared(Guid videoWallMonitorId, string videoWallMonitorName, string videoWallName, string userCredentials, string locationIPAddress)
        {
            // This is a fixed description without Arguments, the same pattern as other entries
            // that have no variable detail.
            return new LogEntryAudit(LogEntryId.AuditVideoWallMonitorLayoutCleared, locationIPAddress, SourceType.Server, videoWallMonitorName, userCredentials, ResourceType.SmartWallMonitor, videoWallMonitorName, videoWallName, videoWallMonitorId.ToString(), AuditType.SmartWallControl, AccessGranted.Granted)
            {
                Description = "Layout cleared"
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="videoWallMonitorId">The Smart Wall monitor id.</param>
        /// <param name="videoWallMonitorName">The Smart Wall monitor name.</param>
        /// <param name="videoWallName">The Smart Wall name.</param>
        /// <param name="sourceMonitorName">The source monitor name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditVideoWallMonitorLayoutMonitorApplied(Guid videoWallMonitorId, string videoWallMonitorName, string videoWallName, string sourceMonitorName, string userCredentials, string locationIPAddress)
        {
            // The source monitor name fills the same wording slot as the view name in the
            // view-applied entry. The two entries can only be told apart by their entry ids.
            return new LogEntryAudit(LogEntryId.AuditVideoWallMonitorLayoutMonitorApplied, locationIPAddress, SourceType.Server, videoWallMonitorName, userCredentials, ResourceType.SmartWallMonitor, videoWallMonitorName, videoWallName, videoWallMonitorId.ToString(), AuditType.SmartWallControl, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture, "View '{0}' applied to layout", sourceMonitorName),
                Arguments = new [] { sourceMonitorName }
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="videoWallMonitorId">The Smart Wall monitor id.</param>
        /// <param name="videoWallMonitorName">The Smart Wall monitor name.</param>
        /// <param name="videoWallName">The Smart Wall name.</param>
        /// <param name="sourceViewName">The source view name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditVideoWallMonitorLayoutViewApplied(Guid videoWallMonitorId, string videoWallMonitorName, string videoWallName, string sourceViewName, string userCredentials, string locationIPAddress)
        {
            // The source view name is the only argument. The target monitor is identified by the
            // resource fields, not by the description text.
            return new LogEntryAudit(LogEntryId.AuditVideoWallMonitorLayoutViewApplied, locationIPAddress, SourceType.Server, videoWallMonitorName, userCredentials, ResourceType.SmartWallMonitor, videoWallMonitorName, videoWallName, videoWallMonitorId.ToString(), AuditType.SmartWallControl, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture, "View '{0}' applied to layout", sourceViewName),
                Arguments = new [] { sourceViewName }
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="videoWallMonitorId">The Smart Wall monitor id.</param>
        /// <param name="videoWallMonitorName">The Smart Wall monitor name.</param>
        /// <param name="videoWallName">The Smart Wall name.</param>
        /// <param name="message">The message.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditVideoWallTextViewItemCreated(Guid videoWallMonitorId, string videoWallMonitorName, string videoWallName, string message, string userCredentials, string locationIPAddress)
        {
            // The message text is inserted verbatim between quotes. Quotes or line breaks inside
            // the message appear unchanged in Description, and the unchanged message is also kept
            // as the single argument.
            return new LogEntryAudit(LogEntryId.AuditVideoWallTextViewItemCreated, locationIPAddress, SourceType.Server, videoWallMonitorName, userCredentials, ResourceType.SmartWallMonitor, videoWallMonitorName, videoWallName, videoWallMonitorId.ToString(), AuditType.SmartWallControl, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture, "Text message ('{0}') displayed", message),
                Arguments = new [] { message }
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="mapId">The map id.</param>
        /// <param name="mapName">The map name.</param>
        /// <param name="mapServerName">The map server name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditMapDisplayed(Guid mapId, string mapName, string mapServerName, string userCredentials, string locationIPAddress)
        {
            // The map server name fills all three name positions: source, resource name and the
            // following server field. The map itself is identified only by the map Guid text and
            // by the map name in Description and Arguments.
            return new LogEntryAudit(LogEntryId.AuditMapDisplayed, locationIPAddress, SourceType.Server, mapServerName, userCredentials, ResourceType.Map, mapServerName, mapServerName, mapId.ToString(), AuditType.MapViewing, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture, "Map '{0}' displayed", mapName),
                Arguments = new [] { mapName }
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="deviceName">The device name.</param>
        /// <param name="deviceType">The device type.</param>
        /// <param name="refId">The bookmark reference id.</param>
        /// <param name="headline">The headline.</param>
        /// <param name="beginTime">The bookmark begin time in utc.</param>
        /// <param name="triggerTime">The bookmark trigger time in utc.</param>
        /// <param name="endTime">The bookmark end time in utc.</param>
        /// <param name="recordingServerName">The recording server name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditBookmarkCreated(Guid deviceId, string deviceName, ResourceType deviceType, string refId, string headline, DateTime beginTime, DateTime triggerTime, DateTime endTime, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The device type comes from the caller instead of being fixed, so one method covers
            // bookmarks on any kind of device. The three times are documented as UTC, and the
            // description says "(utc)". The formatting itself does not convert anything, so
            // callers must pass UTC values for that label to hold. Arguments holds five items, in
            // the order refId, headline, begin, trigger, end, matching placeholders {0} to {4}. A
            // change to the template has to keep the array in step with it.
            return new LogEntryAudit(LogEntryId.AuditBookmarkCreated, locationIPAddress, SourceType.Server, deviceName, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString(), AuditType.Bookmark, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture, "Bookmark '{0}' added. Headline: '{1}', clip start time: '{2}' (utc), bookmark time: '{3}' (utc), clip end time: '{4}' (utc).", refId, headline, beginTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), triggerTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)),
                Arguments = new [] { refId, headline, beginTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), triggerTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) }
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="deviceName">The device name.</param>
        /// <param name="deviceType">The device type.</param>
        /// <param name="refId">The bookmark reference id.</param>
        /// <param name="headline">The headline.</param>
        /// <param name="beginTime">The bookmark begin time in utc.</param>
        /// <param name="triggerTime">The bookmark trigger time in utc.</param>
        /// <param name="endTime">The bookmark end time in utc.</param>
        /// <param name="recordingServerName">The recording server name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditBookmarkEdited(Guid deviceId, string deviceName, ResourceType deviceType, string refId, string headline, DateTime beginTime, DateTime triggerTime, DateTime endTime, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // This entry is the same as the bookmark-created entry except for its id and the word
            // "changed". It records the new values after the edit; the previous values are not
            // kept.
            return new LogEntryAudit(LogEntryId.AuditBookmarkEdited, locationIPAddress, SourceType.Server, deviceName, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString(), AuditType.Bookmark, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture, "Bookmark '{0}' changed. Headline: '{1}', clip start time: '{2}' (utc), bookmark time: '{3}' (utc), clip end time: '{4}' (utc).", refId, headline, beginTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), triggerTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)),
                Arguments = new [] { refId, headline, beginTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), triggerTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) }
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="deviceName">The device name.</param>
        /// <param name="deviceType">The device type.</param>
        /// <param name="refId">The bookmark reference id.</param>
        /// <param name="recordingServerName">The recording server name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditBookmarkDeleted(Guid deviceId, string deviceName, ResourceType deviceType, string refId, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // A deletion records only the reference id. The headline and times of the removed
            // bookmark are not part of the entry.
            return new LogEntryAudit(LogEntryId.AuditBookmarkDeleted, locationIPAddress, SourceType.Server, deviceName, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString(), AuditType.Bookmark, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture, "Bookmark '{0}' deleted.", refId),
                Arguments = new [] { refId }
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="deviceName">The device name.</param>
        /// <param name="deviceType">The device type.</param>
        /// <param name="refId">The bookmark reference ids separated by commas.</param>
        /// <param name="recordingServerName">The recording server name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditBookmarkViewed(Guid deviceId, string deviceName, ResourceType deviceType, string refId, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // refId can hold several reference ids joined by commas. It is kept as one string, in
            // one argument slot, not split into separate items. For example, "b1,b2" gives
            // "Bookmark(s) viewed: 'b1,b2'." and an Arguments array of length 1.
            return new LogEntryAudit(LogEntryId.AuditBookmarkViewed, locationIPAddress, SourceType.Server, deviceName, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString(), AuditType.Bookmark, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture, "Bookmark(s) viewed: '{0}'.", refId),
                Arguments = new [] { refId }
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="deviceName">The device name.</param>
        /// <param name="deviceType">The device type.</param>
        /// <param name="recordingServerName">The recording server name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditManualRecordingStarted(Guid deviceId, string deviceName, ResourceType deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The device type is supplied by the caller, as for bookmarks. A fixed description,
            // with no Arguments, is enough because the device is named in the resource fields.
            return new LogEntryAudit(LogEntryId.AuditManualRecordingStarted, locationIPAddress, SourceType.Server, deviceName, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString(), AuditType.ManualRecording, AccessGranted.Granted)
            {
                Description = "Manual recording started."
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="deviceName">The device name.</param>
        /// <param name="deviceType">The device type.</param>
        /// <param name="recordingServerName">The recording server name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditManualRecordingStopped(Guid deviceId, string deviceName, ResourceType deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The stop entry mirrors the start entry field for field. The two are paired only
            // through the entry id and the device id text.
            return new LogEntryAudit(LogEntryId.AuditManualRecordingStopped, locationIPAddress, SourceType.Server, deviceName, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString(), AuditType.ManualRecording, AccessGranted.Granted)
            {
                Description = "Manual recording stopped."
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="id">The search id.</param>
        /// <param name="name">The search name.</param>
        /// <param name="managementServerName">The Management Server name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditSearchCreated(Guid id, string name, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // For saved searches, the search name is both the source and the resource name. The
            // Management Server name takes the place used by the recording server elsewhere.
            return new LogEntryAudit(LogEntryId.AuditSearchCreated, locationIPAddress, SourceType.Server, name, userCredentials, ResourceType.SaveSearches, name, managementServerName, id.ToString(), AuditType.SaveSearches, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture, "Search '{0}' saved.", name),
                Arguments = new [] { name }
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="id">The search id.</param>
        /// <param name="name">The search name.</param>
        /// <param name="managementServerName">The Management Server name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditSearchEdited(Guid id, string name, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // The layout is the same as for a created search. Only the id and the verb differ.
            return new LogEntryAudit(LogEntryId.AuditSearchEdited, locationIPAddress, SourceType.Server, name, userCredentials, ResourceType.SaveSearches, name, managementServerName, id.ToString(), AuditType.SaveSearches, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture, "Search '{0}' edited.", name),
                Arguments = new [] { name }
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="id">The search id.</param>
        /// <param name="name">The search name.</param>
        /// <param name="managementServerName">The Management Server name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditSearchDeleted(Guid id, string name, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // The search name is recorded at deletion time, so it still shows up after the search
            // no longer exists.
            return new LogEntryAudit(LogEntryId.AuditSearchDeleted, locationIPAddress, SourceType.Server, name, userCredentials, ResourceType.SaveSearches, name, managementServerName, id.ToString(), AuditType.SaveSearches, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture, "Search '{0}' deleted.", name),
                Arguments = new [] { name }
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="id">The search id.</param>
        /// <param name="newName">The new search name.</param>
        /// <param name="oldName">The old search name.</param>
        /// <param name="managementServerName">The Management Server name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditSearchRenamed(Guid id, string newName, string oldName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // The new name is used as the source and resource name, so this entry groups with
            // later entries for the renamed search. The old name is kept only in Description and
            // Arguments. The argument order, old then new, matches the "renamed to" wording.
            return new LogEntryAudit(LogEntryId.AuditSearchRenamed, locationIPAddress, SourceType.Server, newName, userCredentials, ResourceType.SaveSearches, newName, managementServerName, id.ToString(), AuditType.SaveSearches, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture, "Search '{0}' renamed to '{1}'.", oldName, newName),
                Arguments = new [] { oldName, newName }
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="id">The metadata search category id.</param>
        /// <param name="categoryName">The metadata search category name.</param>
        /// <param name="managementServerName">The Management Server name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditMetadataSearchCategoryIsEnabled(string id, string categoryName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // The id arrives as a string and is passed through unchanged, unlike the Guid ids
            // elsewhere, which are converted with ToString. Its format depends entirely on the
            // caller.
            return new LogEntryAudit(LogEntryId.AuditMetadataSearchCategoryIsEnabled, locationIPAddress, SourceType.Server, categoryName, userCredentials, ResourceType.MetadataSearch, categoryName, managementServerName, id, AuditType.MetadataSearch, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture, "Visibility of search category '{0}' enabled", categoryName),
                Arguments = new [] { categoryName }
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="id">The metadata search category id.</param>
        /// <param name="categoryName">The metadata search category name.</param>
        /// <param name="managementServerName">The Management Server name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditMetadataSearchCategoryIsDisabled(string id, string categoryName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // This is the disabled counterpart of the entry above and has the same fields. Only
            // the id and the final word differ.
            return new LogEntryAudit(LogEntryId.AuditMetadataSearchCategoryIsDisabled, locationIPAddress, SourceType.Server, categoryName, userCredentials, ResourceType.MetadataSearch, categoryName, managementServerName, id, AuditType.MetadataSearch, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture, "Visibility of search category '{0}' disabled", categoryName),
                Arguments = new [] { categoryName }
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="id">The metadata search filter id.</param>
        /// <param name="filterName">The metadata search filter name.</param>
        /// <param name="managementServerName">The Management Server name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditMetadataSearchFilterIsEnabled(string id, string filterName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // Filters and categories share ResourceType.MetadataSearch and
            // AuditType.MetadataSearch. Only the entry id and the word "filter" in the text tell
            // them apart.
            return new LogEntryAudit(LogEntryId.AuditMetadataSearchFilterIsEnabled, locationIPAddress, SourceType.Server, filterName, userCredentials, ResourceType.MetadataSearch, filterName, managementServerName, id, AuditType.MetadataSearch, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture, "Visibility of search filter '{0}' enabled", filterName),
                Arguments = new [] { filterName }
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="id">The metadata search filter id.</param>
        /// <param name="filterName">The metadata search filter name.</param>
        /// <param name="managementServerName">The Management Server name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditMetadataSearchFilterIsDisabled(string id, string filterName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // This is the disabled counterpart of the filter-enabled entry, with the same layout.
            return new LogEntryAudit(LogEntryId.AuditMetadataSearchFilterIsDisabled, locationIPAddress, SourceType.Server, filterName, userCredentials, ResourceType.MetadataSearch, filterName, managementServerName, id, AuditType.MetadataSearch, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture, "Visibility of search filter '{0}' disabled", filterName),
                Arguments = new [] { filterName }
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="resourceId">The identity provider resource id.</param>
        /// <param name="identityProviderName">The identity provider name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditIdentityProviderAdministratorLoginFailed(Guid resourceId, string identityProviderName, string userCredentials, string locationIPAddress)
        {
            // The access value is Denied and the audit type is Security, not Login. This is one of
            // the entries outside the usual Granted path, so it can be selected as a rejected
            // administrator attempt. The identity provider name fills both name positions.
            return new LogEntryAudit(LogEntryId.AuditIdentityProviderAdministratorLoginFailed, locationIPAddress, SourceType.IdentityProvider, identityProviderName, userCredentials, ResourceType.IdentityProvider, identityProviderName, identityProviderName, resourceId.ToString(), AuditType.Security, AccessGranted.Denied)
            {
                Description = "Administrator login was rejected by the Identity Provider. Access denied."
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="resourceId">The identity provider resource id.</param>
        /// <param name="identityProviderName">The identity provider name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditUserLoggedIn(Guid resourceId, string identityProviderName, string userCredentials, string locationIPAddress)
        {
            // A successful login uses AuditType.Login with Granted. Failed basic-user logins also
            // use the Login type, but with Denied.
            return new LogEntryAudit(LogEntryId.AuditUserLoggedIn, locationIPAddress, SourceType.IdentityProvider, identityProviderName, userCredentials, ResourceType.IdentityProvider, identityProviderName, identityProviderName, resourceId.ToString(), AuditType.Login, AccessGranted.Granted)
            {
                Description = "User was authenticated by the Identity Provider. Authentication succeeded."
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="sid">The basic user sid.</param>
        /// <param name="userName">The basic user name.</param>
        /// <param name="identityProviderName">The identity provider name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditBasicUserLoginFailedPasswordChange(string sid, string userName, string identityProviderName, string userCredentials, string locationIPAddress)
        {
            // The basic user name is the resource name, and the identity provider name is the
            // source name. The sid string is passed through as the resource id without conversion.
            // Access is Denied even though the password may be correct; the description states
            // that a password change is required.
            return new LogEntryAudit(LogEntryId.AuditBasicUserLoginFailedPasswordChange, locationIPAddress, SourceType.IdentityProvider, identityProviderName, userCredentials, ResourceType.BasicUser, userName, identityProviderName, sid, AuditType.Login, AccessGranted.Denied)
            {
                Description = string.Format(CultureInfo.CurrentCulture, "Login by basic user '{0}' failed. The password must be changed.", userName),
                Arguments = new [] { userName }
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="sid">The basic user sid.</param>
        /// <param name="userName">The basic user name.</param>
        /// <param name="identityProviderName">The identity provider name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditBasicUserLoginFailed(string sid, string userName, string identityProviderName, string userCredentials, string locationIPAddress)
        {
            // The layout is the same as for the password-change failure. Only the entry id and the
            // reason sentence differ.
            return new LogEntryAudit(LogEntryId.AuditBasicUserLoginFailed, locationIPAddress, SourceType.IdentityProvider, identityProviderName, userCredentials, ResourceType.BasicUser, userName, identityProviderName, sid, AuditType.Login, AccessGranted.Denied)
            {
                Description = string.Format(CultureInfo.CurrentCulture, "Login by basic user '{0}' failed. The password is invalid.", userName),
                Arguments = new [] { userName }
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="sid">The basic user sid.</param>
        /// <param name="userName">The basic user name.</param>
        /// <param name="identityProviderName">The identity provider name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditBasicUserSystemLockedOut(string sid, string userName, string identityProviderName, string userCredentials, string locationIPAddress)
        {
            // A lockout is recorded with AuditType.Security, not Login, even though it follows
            // failed logins. Filters that select on the audit type will therefore not find
            // lockouts among login entries.
            return new LogEntryAudit(LogEntryId.AuditBasicUserSystemLockedOut, locationIPAddress, SourceType.IdentityProvider, identityProviderName, userCredentials, ResourceType.BasicUser, userName, identityProviderName, sid, AuditType.Security, AccessGranted.Denied)
            {
                Description = string.Format(CultureInfo.CurrentCulture, "Basic user '{0}' has been locked out by the system due to too many failed login attempts.", userName),
                Arguments = new [] { userName }
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="identityProviderName">The identity provider name.</param>
        /// <param name="clientId">The registered service client id.</param>
        /// <param name="clientName">The registered service client name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditIdentityProviderRegistrationSuccess(string identityProviderName, string clientId, string clientName, string userCredentials, string locationIPAddress)
        {
            // The client name is the resource name, and the client id string is the resource id,
            // passed through as given. The identity provider name is both the source and the
            // following server field.
            return new LogEntryAudit(LogEntryId.AuditIdentityProviderRegistrationSuccess, locationIPAddress, SourceType.IdentityProvider, identityProviderName, userCredentials, ResourceType.ServiceRegistration, clientName, identityProviderName, clientId, AuditType.Management, AccessGranted.Granted)
            {
                Description = "Service registered successfully."
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="identityProviderName">The identity provider name.</param>
        /// <param name="clientId">The registered service client id.</param>
        /// <param name="clientName">The registered service client name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditIdentityProviderRegistrationChanged(string identityProviderName, string clientId, string clientName, string userCredentials, string locationIPAddress)
        {
            // This entry has the same layout as a successful registration. The changed values are
            // not recorded, only the fact that the registration changed.
            return new LogEntryAudit(LogEntryId.AuditIdentityProviderRegistrationChanged, locationIPAddress, SourceType.IdentityProvider, identityProviderName, userCredentials, ResourceType.ServiceRegistration, clientName, identityProviderName, clientId, AuditType.Management, AccessGranted.Granted)
            {
                Description = "Service registration changed successfully."
            };
        }

        /// <summary>
        /// Creates an instance of a LogEntryAudit.
        /// </summary>
        /// <param name="sid">The basic user sid.</param>
        /// <param name="userName">The basic user name.</param>
        /// <param name="identityProviderName">The identity provider name.</param>
        /// <param name="userCredentials">The name of the user performing the operation.</param>
        /// <param name="locationIPAddress">The local IP address of the client application</param>
        /// <returns>An instance of a LogEntryAudit.</returns>
        public static LogEntryAudit AuditBasicUserChangeOwnPassword(string sid, string userName, string identityProviderName, string userCredentials, string locationIPAddress)
        {
            // Here the user name, not the identity provider name, is passed as the source name.
            // That differs from the other basic-user entries, so filters grouping on the source
            // will place this entry under the user. The identity provider name moves to the field
            // after the resource name.
            return new LogEntryAudit(LogEntryId.AuditBasicUserChangeOwnPassword, locationIPAddress, SourceType.IdentityProvider, userName, userCredentials, ResourceType.BasicUser, userName, identityProviderName, sid, AuditType.Management, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture, "The password for basic user '{0}' is changed.", userName),
                Arguments = new [] { userName }
            };
        }
    }
}
