/*
 * Builds audit log records for management changes, for live access to cameras, microphones,
 * speakers and metadata, and for browsing and playback of recordings, with one static factory
 * method per event. Every method calls the LogEntryAudit constructor with a fixed LogEntryId,
 * SourceType.Server, an AuditType, an AccessGranted value and a new empty string array, then adds
 * the readable text. Methods that format their text also fill Arguments with the same strings, in
 * placeholder order, so the text and its parts travel together. The others set only a fixed
 * Description through an object initializer. The methods shown keep no state, so calls are
 * independent and may come in any order.
 */
namespace VideoOS.Common.Integration
{
    using System;
    using System.Globalization;

    public static partial class LogEntryAuditFactory
    {


        /// <summary>
        /// Records that a basic user was enabled. The user name fills both the fourth and the
        /// seventh constructor positions, sid is passed through unchanged as the identifier, and
        /// the management server name takes the server position.
        /// </summary>
        public static LogEntryAudit AuditBasicUserEnabled(string sid, string userName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // The trailing empty array is created anew on each call, so no two records share the
            // same instance.
            var logEntry = new LogEntryAudit(LogEntryId.AuditBasicUserEnabled, locationIPAddress, SourceType.Server, userName, userCredentials, ResourceType.BasicUser, userName, managementServerName, sid, AuditType.Management, AccessGranted.Granted, new string[] { });
            // The escaped quotes are ordinary apostrophes, so a userName of operator1 yields Basic
            // user 'operator1' is now enabled. A null userName is rendered by string.Format as an
            // empty string, which gives ''.
            logEntry.Description = string.Format(CultureInfo.CurrentCulture, "Basic user \'{0}\' is now enabled.", userName);
            // Arguments holds exactly the one value substituted for {0}, so a consumer can rebuild
            // or translate the text without parsing Description. A null name stays null here even
            // though the text shows it as empty.
            logEntry.Arguments = new string[1] { userName };
            return logEntry;
        }

        /// <summary>
        /// Same shape as the enable record, differing only in LogEntryId and text. Nothing in this
        /// method changes the user's password; it only produces a record saying a change is
        /// required.
        /// </summary>
        public static LogEntryAudit AuditBasicUserForcePasswordChange(string sid, string userName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            var logEntry = new LogEntryAudit(LogEntryId.AuditBasicUserForcePasswordChange, locationIPAddress, SourceType.Server, userName, userCredentials, ResourceType.BasicUser, userName, managementServerName, sid, AuditType.Management, AccessGranted.Granted, new string[] { });
            // Braces inside userName are copied literally, because string.Format parses
            // placeholders only in the format string and not in the inserted values.
            logEntry.Description = string.Format(CultureInfo.CurrentCulture, "Basic user \'{0}\' must change password.", userName);
            logEntry.Arguments = new string[1] { userName };
            return logEntry;
        }

        /// <summary>
        /// The marked-data factories for update, delete and create share one layout: the name goes
        /// in both name positions, id is passed through as a string, and the management server
        /// takes the server position.
        /// </summary>
        public static LogEntryAudit AuditMarkedDataUpdate(string id, string name, string managementServerName, string userCredentials, string locationIPAddress)
        {
            var logEntry = new LogEntryAudit(LogEntryId.AuditMarkedDataUpdate, locationIPAddress, SourceType.Server, name, userCredentials, ResourceType.MarkedData, name, managementServerName, id, AuditType.Management, AccessGranted.Granted, new string[] { });
            // The update text begins with The while the delete and create texts do not, so
            // matching on LogEntryId avoids depending on this wording.
            logEntry.Description = string.Format(CultureInfo.CurrentCulture, "The marked data (with evidence locks or bookmarks) \'{0}\' was updated.", name);
            logEntry.Arguments = new string[1] { name };
            return logEntry;
        }

        public static LogEntryAudit AuditMarkedDataDeleted(string id, string name, string managementServerName, string userCredentials, string locationIPAddress)
        {
            var logEntry = new LogEntryAudit(LogEntryId.AuditMarkedDataDeleted, locationIPAddress, SourceType.Server, name, userCredentials, ResourceType.MarkedData, name, managementServerName, id, AuditType.Management, AccessGranted.Granted, new string[] { });
            // Description and Arguments are assigned after construction, so they replace whatever
            // the constructor may have stored in those properties.
            logEntry.Description = string.Format(CultureInfo.CurrentCulture, "Marked data (with evidence locks or bookmarks) \'{0}\' was deleted.", name);
            logEntry.Arguments = new string[1] { name };
            return logEntry;
        }

        public static LogEntryAudit AuditMarkedDataCreated(string id, string name, string managementServerName, string userCredentials, string locationIPAddress)
        {
            var logEntry = new LogEntryAudit(LogEntryId.AuditMarkedDataCreated, locationIPAddress, SourceType.Server, name, userCredentials, ResourceType.MarkedData, name, managementServerName, id, AuditType.Management, AccessGranted.Granted, new string[] { });
            logEntry.Description = string.Format(CultureInfo.CurrentCulture, "Marked data (with evidence locks or bookmarks) \'{0}\' was created.", name);
            logEntry.Arguments = new string[1] { name };
            return logEntry;
        }

        /// <summary>
        /// Threshold records use ResourceType.PerformanceCounterRule even though their text speaks
        /// of a system dashboard threshold, so a search by resource type has to use that enum
        /// value.
        /// </summary>
        public static LogEntryAudit AuditPerfCountStateRuleCreated(string id, string name, string managementServerName, string userCredentials, string locationIPAddress)
        {
            var logEntry = new LogEntryAudit(LogEntryId.AuditPerfCountStateRuleCreated, locationIPAddress, SourceType.Server, name, userCredentials, ResourceType.PerformanceCounterRule, name, managementServerName, id, AuditType.Management, AccessGranted.Granted, new string[] { });
            logEntry.Description = string.Format(CultureInfo.CurrentCulture, "The system dashboard threshold \'{0}\' was created.", name);
            logEntry.Arguments = new string[1] { name };
            return logEntry;
        }

        public static LogEntryAudit AuditPerfCountStateRuleUpdated(string id, string name, string managementServerName, string userCredentials, string locationIPAddress)
        {
            var logEntry = new LogEntryAudit(LogEntryId.AuditPerfCountStateRuleUpdated, locationIPAddress, SourceType.Server, name, userCredentials, ResourceType.PerformanceCounterRule, name, managementServerName, id, AuditType.Management, AccessGranted.Granted, new string[] { });
            logEntry.Description = string.Format(CultureInfo.CurrentCulture, "The system dashboard threshold \'{0}\' was updated.", name);
            logEntry.Arguments = new string[1] { name };
            return logEntry;
        }

        public static LogEntryAudit AuditPerfCountStateRuleDeleted(string id, string name, string managementServerName, string userCredentials, string locationIPAddress)
        {
            var logEntry = new LogEntryAudit(LogEntryId.AuditPerfCountStateRuleDeleted, locationIPAddress, SourceType.Server, name, userCredentials, ResourceType.PerformanceCounterRule, name, managementServerName, id, AuditType.Management, AccessGranted.Granted, new string[] { });
            logEntry.Description = string.Format(CultureInfo.CurrentCulture, "The system dashboard threshold \'{0}\' was deleted.", name);
            logEntry.Arguments = new string[1] { name };
            return logEntry;
        }

        /// <summary>
        /// Dashboard configuration records follow the same layout with
        /// ResourceType.SystemDashboardConfiguration. Update, delete and create differ only in
        /// LogEntryId and in the verb of the text.
        /// </summary>
        public static LogEntryAudit AuditSystemDashboardConfigurationUpdated(string id, string name, string managementServerName, string userCredentials, string locationIPAddress)
        {
            var logEntry = new LogEntryAudit(LogEntryId.AuditSystemDashboardConfigurationUpdated, locationIPAddress, SourceType.Server, name, userCredentials, ResourceType.SystemDashboardConfiguration, name, managementServerName, id, AuditType.Management, AccessGranted.Granted, new string[] { });
            logEntry.Description = string.Format(CultureInfo.CurrentCulture, "The system dashboard configuration \'{0}\' was updated.", name);
            logEntry.Arguments = new string[1] { name };
            return logEntry;
        }

        public static LogEntryAudit AuditSystemDashboardConfigurationDeleted(string id, string name, string managementServerName, string userCredentials, string locationIPAddress)
        {
            var logEntry = new LogEntryAudit(LogEntryId.AuditSystemDashboardConfigurationDeleted, locationIPAddress, SourceType.Server, name, userCredentials, ResourceType.SystemDashboardConfiguration, name, managementServerName, id, AuditType.Management, AccessGranted.Granted, new string[] { });
            logEntry.Description = string.Format(CultureInfo.CurrentCulture, "The system dashboard configuration \'{0}\' was deleted.", name);
            logEntry.Arguments = new string[1] { name };
            return logEntry;
        }

        public static LogEntryAudit AuditSystemDashboardConfigurationCreated(string id, string name, string managementServerName, string userCredentials, string locationIPAddress)
        {
            var logEntry = new LogEntryAudit(LogEntryId.AuditSystemDashboardConfigurationCreated, locationIPAddress, SourceType.Server, name, userCredentials, ResourceType.SystemDashboardConfiguration, name, managementServerName, id, AuditType.Management, AccessGranted.Granted, new string[] { });
            logEntry.Description = string.Format(CultureInfo.CurrentCulture, "The system dashboard configuration \'{0}\' was created.", name);
            logEntry.Arguments = new string[1] { name };
            return logEntry;
        }

        /// <summary>
        /// Describes a hardware move between recording servers. hardwareId becomes its default Guid
        /// string of 32 hex digits in hyphenated groups. The source server fills the server
        /// position, and the destination appears only in the text and in Arguments.
        /// </summary>
        public static LogEntryAudit AuditHardwareMoved(Guid hardwareId, string hardwareName, string fromRecordingServerName, string toRecordingServerName, string userCredentials, string locationIPAddress)
        {
            var logEntry = new LogEntryAudit(LogEntryId.AuditHardwareMoved, locationIPAddress, SourceType.Server, hardwareName, userCredentials, ResourceType.Hardware, hardwareName, fromRecordingServerName, hardwareId.ToString(), AuditType.Management, AccessGranted.Granted, new string[] { });
            // The two placeholders map to two Arguments entries in the same order: {0} is the
            // hardware name and {1} the destination server. For example, Cam A and RS2 give a text
            // ending in to the recording server 'RS2'.
            logEntry.Description = string.Format(CultureInfo.CurrentCulture, "User initiated a move of the hardware \'{0}\' to the recording server \'{1}\'.", hardwareName, toRecordingServerName);
            logEntry.Arguments = new string[2] { hardwareName, toRecordingServerName };
            return logEntry;
        }

        /// <summary>
        /// Unlike the move record, the server named in the text is the same server passed to the
        /// constructor, so both places name the server that holds the hardware.
        /// </summary>
        public static LogEntryAudit AuditHardwarePasswordChanged(Guid hardwareId, string hardwareName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            var logEntry = new LogEntryAudit(LogEntryId.AuditHardwarePasswordChanged, locationIPAddress, SourceType.Server, hardwareName, userCredentials, ResourceType.Hardware, hardwareName, recordingServerName, hardwareId.ToString(), AuditType.Management, AccessGranted.Granted, new string[] { });
            // The method takes no password value, so the record says a change was started but not
            // what the password became.
            logEntry.Description = string.Format(CultureInfo.CurrentCulture, "User initiated a password change of the hardware \'{0}\' on recording server \'{1}\'.", hardwareName, recordingServerName);
            logEntry.Arguments = new string[2] { hardwareName, recordingServerName };
            return logEntry;
        }

        /// <summary>
        /// Automatic activation records carry no formatted text. The management server name fills
        /// the fourth, seventh and eighth positions. Description is a fixed sentence set in the
        /// object initializer, and Arguments is left as the constructor made it.
        /// </summary>
        public static LogEntryAudit AuditAutomaticactivationEnabled(Guid resourceId, string managementServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditAutomaticactivationEnabled, locationIPAddress, SourceType.Server, managementServerName, userCredentials, ResourceType.ManagementServer, managementServerName, managementServerName, resourceId.ToString(), AuditType.Management, AccessGranted.Granted, new string[] { }) { Description = "Automatic activation is enabled." };
        }

        /// <summary>
        /// Disabled counterpart of the previous record; only the LogEntryId and the fixed text
        /// differ.
        /// </summary>
        public static LogEntryAudit AuditAutomaticactivationDisabled(Guid resourceId, string managementServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditAutomaticactivationDisabled, locationIPAddress, SourceType.Server, managementServerName, userCredentials, ResourceType.ManagementServer, managementServerName, managementServerName, resourceId.ToString(), AuditType.Management, AccessGranted.Granted, new string[] { }) { Description = "Automatic activation is disabled." };
        }

        /// <summary>
        /// Records a change of the online activation credentials. Like its two neighbours, it logs
        /// only that the event happened and carries no credential text.
        /// </summary>
        public static LogEntryAudit AuditAutomaticactivationCredentialsChanged(Guid resourceId, string managementServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditAutomaticactivationCredentialsChanged, locationIPAddress, SourceType.Server, managementServerName, userCredentials, ResourceType.ManagementServer, managementServerName, managementServerName, resourceId.ToString(), AuditType.Management, AccessGranted.Granted, new string[] { }) { Description = "The credentials for online activation have been changed." };
        }

        /// <summary>
        /// The audio message records for create, content change and delete use
        /// ResourceType.AudioMessage. Each puts the message name in both name positions and passes
        /// the string id through unchanged.
        /// </summary>
        public static LogEntryAudit AuditAudioMessageCreated(string id, string name, string managementServerName, string userCredentials, string locationIPAddress)
        {
            var logEntry = new LogEntryAudit(LogEntryId.AuditAudioMessageCreated, locationIPAddress, SourceType.Server, name, userCredentials, ResourceType.AudioMessage, name, managementServerName, id, AuditType.Management, AccessGranted.Granted, new string[] { });
            // The created and deleted texts have no was, while the content-change text uses is
            // changed, so matching on LogEntryId avoids depending on this wording.
            logEntry.Description = string.Format(CultureInfo.CurrentCulture, "Audio message \'{0}\' created.", name);
            logEntry.Arguments = new string[1] { name };
            return logEntry;
        }

        public static LogEntryAudit AuditAudioMessageContentChanged(string id, string name, string managementServerName, string userCredentials, string locationIPAddress)
        {
            var logEntry = new LogEntryAudit(LogEntryId.AuditAudioMessageContentChanged, locationIPAddress, SourceType.Server, name, userCredentials, ResourceType.AudioMessage, name, managementServerName, id, AuditType.Management, AccessGranted.Granted, new string[] { });
            logEntry.Description = string.Format(CultureInfo.CurrentCulture, "The content of the audio message \'{0}\' is changed.", name);
            logEntry.Arguments = new string[1] { name };
            return logEntry;
        }

        public static LogEntryAudit AuditAudioMessageDeleted(string id, string name, string managementServerName, string userCredentials, string locationIPAddress)
        {
            var logEntry = new LogEntryAudit(LogEntryId.AuditAudioMessageDeleted, locationIPAddress, SourceType.Server, name, userCredentials, ResourceType.AudioMessage, name, managementServerName, id, AuditType.Management, AccessGranted.Granted, new string[] { });
            logEntry.Description = string.Format(CultureInfo.CurrentCulture, "Audio message \'{0}\' deleted.", name);
            logEntry.Arguments = new string[1] { name };
            return logEntry;
        }

        /// <summary>
        /// The pre-configuration record puts the recording server name in the fourth position and
        /// the hardware address in the seventh, whereas the hardware move record uses the hardware
        /// name in both. hardwareId is already a string and is stored without parsing or
        /// formatting.
        /// </summary>
        public static LogEntryAudit AuditHardwarePreConfigurationStarted(string hardwareId, string hardwareAddress, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            var logEntry = new LogEntryAudit(LogEntryId.AuditHardwarePreConfigurationStarted, locationIPAddress, SourceType.Server, recordingServerName, userCredentials, ResourceType.Hardware, hardwareAddress, recordingServerName, hardwareId, AuditType.Management, AccessGranted.Granted, new string[] { });
            // {0} is the hardware address and {1} the server, which matches the order of Arguments
            // below.
            logEntry.Description = string.Format(CultureInfo.CurrentCulture, "User initiated pre-configuration of credentials for hardware \'{0}\' on recording server \'{1}\'.", hardwareAddress, recordingServerName);
            logEntry.Arguments = new string[2] { hardwareAddress, recordingServerName };
            return logEntry;
        }

        /// <summary>
        /// The firmware update record uses the same layout as the pre-configuration record, so only
        /// LogEntryId and the text tell the two apart.
        /// </summary>
        public static LogEntryAudit AuditHardwareFirmwareUpdateStarted(string hardwareId, string hardwareAddress, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            var logEntry = new LogEntryAudit(LogEntryId.AuditHardwareFirmwareUpdateStarted, locationIPAddress, SourceType.Server, recordingServerName, userCredentials, ResourceType.Hardware, hardwareAddress, recordingServerName, hardwareId, AuditType.Management, AccessGranted.Granted, new string[] { });
            logEntry.Description = string.Format(CultureInfo.CurrentCulture, "User initiated firmware update for hardware \'{0}\' on recording server \'{1}\'.", hardwareAddress, recordingServerName);
            logEntry.Arguments = new string[2] { hardwareAddress, recordingServerName };
            return logEntry;
        }

        /// <summary>
        /// A file transfer to a recorder has no separate file name. fileId fills both the seventh
        /// position and the identifier position, and the recording server name fills the fourth and
        /// server positions.
        /// </summary>
        public static LogEntryAudit AuditFileTransferToRecorderStarted(string fileId, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            var logEntry = new LogEntryAudit(LogEntryId.AuditFileTransferToRecorderStarted, locationIPAddress, SourceType.Server, recordingServerName, userCredentials, ResourceType.Storage, fileId, recordingServerName, fileId, AuditType.Management, AccessGranted.Granted, new string[] { });
            logEntry.Description = string.Format(CultureInfo.CurrentCulture, "User initiated transfer of file \'{0}\' to recording server \'{1}\'.", fileId, recordingServerName);
            logEntry.Arguments = new string[2] { fileId, recordingServerName };
            return logEntry;
        }

        /// <summary>
        /// In the upload record, managementClientName fills every name, server and identifier
        /// position in the constructor. The target file name and the size reach the record only
        /// through the text and Arguments.
        /// </summary>
        public static LogEntryAudit AuditFileUploadStarted(string targetFileName, string size, string managementClientName, string userCredentials, string locationIPAddress)
        {
            var logEntry = new LogEntryAudit(LogEntryId.AuditFileUploadStarted, locationIPAddress, SourceType.Server, managementClientName, userCredentials, ResourceType.Storage, managementClientName, managementClientName, managementClientName, AuditType.Management, AccessGranted.Granted, new string[] { });
            // size is already a string and is inserted verbatim, so any unit or formatting must
            // come from the caller. For example, 1024 yields size 1024. with no unit.
            logEntry.Description = string.Format(CultureInfo.CurrentCulture, "User initiated a file upload to the server. Target file name \'{0}\', size {1}.", targetFileName, size);
            logEntry.Arguments = new string[2] { targetFileName, size };
            return logEntry;
        }

        /// <summary>
        /// A generic live feed record whose ResourceType and AuditType come from the caller, so one
        /// method serves any device kind. The access value is always Granted, and deviceId is
        /// stored in its default Guid string form.
        /// </summary>
        public static LogEntryAudit AuditClientLiveFeedRequested(Guid deviceId, string deviceName, ResourceType deviceType, AuditType auditType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The object initializer runs after the constructor, so the Description it assigns is
            // the final value on the returned record.
            return new LogEntryAudit(LogEntryId.AuditClientLiveFeedRequested, locationIPAddress, SourceType.Server, deviceName, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString(), auditType, AccessGranted.Granted, new string[] { }) { Description = "Client live feed requested." };
        }

        /// <summary>
        /// Termination counterpart with the same caller-chosen types. Its fixed Description does
        /// not name the device, which is recorded only through the name and id positions.
        /// </summary>
        public static LogEntryAudit AuditClientLiveFeedTerminated(Guid deviceId, string deviceName, ResourceType deviceType, AuditType auditType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditClientLiveFeedTerminated, locationIPAddress, SourceType.Server, deviceName, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString(), auditType, AccessGranted.Granted, new string[] { }) { Description = "Client live feed terminated." };
        }

        /// <summary>
        /// Camera live records fix ResourceType.Camera and AuditType.LiveVideo. The started and
        /// ended variants log Granted, while the two denied variants below log
        /// AccessGranted.Denied.
        /// </summary>
        public static LogEntryAudit AuditLiveCameraStarted(Guid deviceId, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The fixed texts in these device-specific records end without a period, unlike the
            // generic requested and terminated texts above, so exact text comparisons between the
            // two families do not match.
            return new LogEntryAudit(LogEntryId.AuditLiveCameraStarted, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Camera, deviceName, recordingServerName, deviceId.ToString(), AuditType.LiveVideo, AccessGranted.Granted, new string[] { }) { Description = "Client live feed requested" };
        }

        public static LogEntryAudit AuditLiveCameraEnded(Guid deviceId, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditLiveCameraEnded, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Camera, deviceName, recordingServerName, deviceId.ToString(), AuditType.LiveVideo, AccessGranted.Granted, new string[] { }) { Description = "Client live feed terminated" };
        }

        /// <summary>
        /// A plain denial and a time-based denial use separate LogEntryId values with the same
        /// Denied access value, so the reason for refusal is carried by the id and the text.
        /// </summary>
        public static LogEntryAudit AuditLiveCameraDenied(Guid deviceId, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // Apart from LogEntryId and text, only AccessGranted.Denied differs from the started
            // record, so the device, the server and the requester are still logged when access is
            // refused.
            return new LogEntryAudit(LogEntryId.AuditLiveCameraDenied, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Camera, deviceName, recordingServerName, deviceId.ToString(), AuditType.LiveVideo, AccessGranted.Denied, new string[] { }) { Description = "Client live feed denied" };
        }

        public static LogEntryAudit AuditLiveCameraDeniedTimeBased(Guid deviceId, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The time-based reason lives only in its own LogEntryId and text. Filtering on
            // AccessGranted.Denied alone returns both plain and time-based camera refusals.
            return new LogEntryAudit(LogEntryId.AuditLiveCameraDeniedTimeBased, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Camera, deviceName, recordingServerName, deviceId.ToString(), AuditType.LiveVideo, AccessGranted.Denied, new string[] { }) { Description = "Client live feed denied due to time based security restrictions" };
        }

        /// <summary>
        /// Microphone records fix ResourceType.Microphone and AuditType.LiveAudio. Their time-based
        /// denial is defined further down, after the speaker records.
        /// </summary>
        public static LogEntryAudit AuditLiveMicrophoneStarted(Guid deviceId, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditLiveMicrophoneStarted, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Microphone, deviceName, recordingServerName, deviceId.ToString(), AuditType.LiveAudio, AccessGranted.Granted, new string[] { }) { Description = "Client live feed requested" };
        }

        public static LogEntryAudit AuditLiveMicrophoneEnded(Guid deviceId, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditLiveMicrophoneEnded, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Microphone, deviceName, recordingServerName, deviceId.ToString(), AuditType.LiveAudio, AccessGranted.Granted, new string[] { }) { Description = "Client live feed terminated" };
        }

        public static LogEntryAudit AuditLiveMicrophoneDenied(Guid deviceId, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditLiveMicrophoneDenied, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Microphone, deviceName, recordingServerName, deviceId.ToString(), AuditType.LiveAudio, AccessGranted.Denied, new string[] { }) { Description = "Client live feed denied" };
        }

        /// <summary>
        /// Speak-to-speaker records share ResourceType.Speaker and AuditType.LiveAudio with the
        /// AuditLiveSpeaker records below, so only LogEntryId and the text tell the two groups
        /// apart.
        /// </summary>
        public static LogEntryAudit AuditLiveSpeakToSpeakerStarted(Guid deviceId, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditLiveSpeakToSpeakerStarted, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Speaker, deviceName, recordingServerName, deviceId.ToString(), AuditType.LiveAudio, AccessGranted.Granted, new string[] { }) { Description = "Start speaking to speakers" };
        }

        public static LogEntryAudit AuditLiveSpeakToSpeakerEnded(Guid deviceId, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditLiveSpeakToSpeakerEnded, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Speaker, deviceName, recordingServerName, deviceId.ToString(), AuditType.LiveAudio, AccessGranted.Granted, new string[] { }) { Description = "Stop speaking to speakers" };
        }

        public static LogEntryAudit AuditLiveSpeakToSpeakerDenied(Guid deviceId, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditLiveSpeakToSpeakerDenied, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Speaker, deviceName, recordingServerName, deviceId.ToString(), AuditType.LiveAudio, AccessGranted.Denied, new string[] { }) { Description = "Speaking to speaker denied" };
        }

        /// <summary>
        /// Speaker live feed records reuse the camera texts word for word, so the device kind is
        /// known only from ResourceType.Speaker and LogEntryId.
        /// </summary>
        public static LogEntryAudit AuditLiveSpeakerStarted(Guid deviceId, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditLiveSpeakerStarted, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Speaker, deviceName, recordingServerName, deviceId.ToString(), AuditType.LiveAudio, AccessGranted.Granted, new string[] { }) { Description = "Client live feed requested" };
        }

        public static LogEntryAudit AuditLiveSpeakerEnded(Guid deviceId, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditLiveSpeakerEnded, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Speaker, deviceName, recordingServerName, deviceId.ToString(), AuditType.LiveAudio, AccessGranted.Granted, new string[] { }) { Description = "Client live feed terminated" };
        }

        public static LogEntryAudit AuditLiveSpeakerDenied(Guid deviceId, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditLiveSpeakerDenied, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Speaker, deviceName, recordingServerName, deviceId.ToString(), AuditType.LiveAudio, AccessGranted.Denied, new string[] { }) { Description = "Client live feed denied" };
        }

        /// <summary>
        /// Time-based denial for microphones, grouped here with the other time-based variants
        /// rather than with the microphone records above.
        /// </summary>
        public static LogEntryAudit AuditLiveMicrophoneDeniedTimeBased(Guid deviceId, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditLiveMicrophoneDeniedTimeBased, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Microphone, deviceName, recordingServerName, deviceId.ToString(), AuditType.LiveAudio, AccessGranted.Denied, new string[] { }) { Description = "Client live feed denied due to time based security restrictions" };
        }

        /// <summary>
        /// This text uses the singular restriction, while the other time-based denials say
        /// restrictions.
        /// </summary>
        public static LogEntryAudit AuditLiveSpeakToSpeakerDeniedTimeBased(Guid deviceId, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditLiveSpeakToSpeakerDeniedTimeBased, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Speaker, deviceName, recordingServerName, deviceId.ToString(), AuditType.LiveAudio, AccessGranted.Denied, new string[] { }) { Description = "Speech denied due to time based security restriction" };
        }

        public static LogEntryAudit AuditLiveSpeakerDeniedTimeBased(Guid deviceId, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditLiveSpeakerDeniedTimeBased, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Speaker, deviceName, recordingServerName, deviceId.ToString(), AuditType.LiveAudio, AccessGranted.Denied, new string[] { }) { Description = "Client live feed denied due to time based security restrictions" };
        }

        /// <summary>
        /// Metadata live records fix ResourceType.Metadata and AuditType.LiveMetadata. They follow
        /// the same started, ended, denied and time-based pattern as the camera records.
        /// </summary>
        public static LogEntryAudit AuditLiveMetadataStarted(Guid deviceId, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditLiveMetadataStarted, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Metadata, deviceName, recordingServerName, deviceId.ToString(), AuditType.LiveMetadata, AccessGranted.Granted, new string[] { }) { Description = "Client live feed requested" };
        }

        public static LogEntryAudit AuditLiveMetadataEnded(Guid deviceId, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditLiveMetadataEnded, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Metadata, deviceName, recordingServerName, deviceId.ToString(), AuditType.LiveMetadata, AccessGranted.Granted, new string[] { }) { Description = "Client live feed terminated" };
        }

        public static LogEntryAudit AuditLiveMetadataDenied(Guid deviceId, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditLiveMetadataDenied, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Metadata, deviceName, recordingServerName, deviceId.ToString(), AuditType.LiveMetadata, AccessGranted.Denied, new string[] { }) { Description = "Client live feed denied" };
        }

        public static LogEntryAudit AuditLiveMetadataDeniedTimeBased(Guid deviceId, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // Last of the time-based denials. Together with the camera, microphone,
            // speak-to-speaker and speaker variants, every live device kind here has one.
            return new LogEntryAudit(LogEntryId.AuditLiveMetadataDeniedTimeBased, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Metadata, deviceName, recordingServerName, deviceId.ToString(), AuditType.LiveMetadata, AccessGranted.Denied, new string[] { }) { Description = "Client live feed denied due to time based security restrictions" };
        }

        /// <summary>
        /// Records the retrieval of a list of recording sequences. The count and both times are
        /// converted to strings with invariant culture at each use, so the text and Arguments get
        /// identical values regardless of the server's regional settings.
        /// </summary>
        public static LogEntryAudit AuditRecordingSequencesRequested(Guid deviceId, string cameraName, int count, DateTime startTime, DateTime endTime, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            var logEntry = new LogEntryAudit(LogEntryId.AuditRecordingSequencesRequested, locationIPAddress, SourceType.Server, cameraName, userCredentials, ResourceType.Camera, cameraName, recordingServerName, deviceId.ToString(), AuditType.RecordingSequences, AccessGranted.Granted, new string[] { });
            // Times use yyyy-MM-dd HH:mm:ss, a 24-hour, zero-padded form with no fractional
            // seconds or offset, so 9:05:03 in the afternoon appears as 21:05:03.
            // DateTime.ToString does no time-zone conversion, so the values must already be in UTC
            // as the text states. The count uses invariant formatting, so 1500 appears as 1500
            // with no group separator.
            logEntry.Description = string.Format(CultureInfo.CurrentCulture, "Recording sequence list retrieved. {0} instances from {1} to {2} (UTC time)", count.ToString(CultureInfo.InvariantCulture), startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
            // Arguments repeats the three conversions in placeholder order: count, start, end.
            // Changing the format in only one of the two places would make the text and Arguments
            // disagree.
            logEntry.Arguments = new string[3] { count.ToString(CultureInfo.InvariantCulture), startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) };
            return logEntry;
        }

        /// <summary>
        /// A playback browse record that, like the generic live feed records, takes ResourceType
        /// and AuditType from the caller. startTime and endTime are not compared, so a reversed
        /// range is logged as given.
        /// </summary>
        public static LogEntryAudit AuditClientBrowseSequence(Guid deviceId, string deviceName, DateTime startTime, DateTime endTime, ResourceType deviceType, AuditType auditType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            var logEntry = new LogEntryAudit(LogEntryId.AuditClientBrowseSequence, locationIPAddress, SourceType.Server, deviceName, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString(), auditType, AccessGranted.Granted, new string[] { });
            // Both times are already strings, so CurrentCulture in the outer Format call does not
            // change them. Unlike the other two time-range records, this text does not mention
            // UTC.
            logEntry.Description = string.Format(CultureInfo.CurrentCulture, "Playback of recorded sequence from \'{0}\' to \'{1}\' started.", startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
            // Arguments has just two entries, start then end. The device name is not among them
            // and is recorded only through the constructor.
            logEntry.Arguments = new string[2] { startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) };
            return logEntry;
        }

        /// <summary>
        /// A camera playback record with ResourceType.Camera and AuditType.PlaybackVideo fixed. Its
        /// text and Arguments use the same date format as the two records above.
        /// </summary>
        public static LogEntryAudit AuditPlaybackCameraRecordings(Guid deviceId, string deviceName, DateTime startTime, DateTime endTime, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            var logEntry = new LogEntryAudit(LogEntryId.AuditPlaybackCameraRecordings, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Camera, deviceName, recordingServerName, deviceId.ToString(), AuditType.PlaybackVideo, AccessGranted.Granted, new string[] { });
            // {0} and {1} receive the start and end strings in that order. An end earlier than the
            // start is not checked and is logged as passed.
            logEntry.Description = string.Format(CultureInfo.CurrentCulture, "Playing back recorded images \'{0}\' to \'{1}\' (UTC time).", startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
            logEntry.Arguments = new string[2] { startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) };
            return logEntry;
        }
    }
}
