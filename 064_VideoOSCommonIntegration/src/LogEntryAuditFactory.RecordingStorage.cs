/*
 * Builds audit log entries for configuration changes: recording storages and archives, per-device
 * recording options, fisheye lens settings, configuration export and restore, remote connect
 * servers and hardware, basic users, site information and role retention options. Each static
 * factory passes several values to the LogEntryAudit constructor: its event's LogEntryId, the
 * caller's address and credentials, SourceType.Server, a resource type, the affected object's
 * name, a server name and an id string. It then sets an English Description and, for all but three
 * methods, an Arguments array. No method keeps state or calls another, so they can be called in
 * any order. Callers pick the method that matches the change and hand the result on.
 */
using System;
using System.Globalization;

namespace VideoOS.Common.Integration {
    public static partial class LogEntryAuditFactory
    {
        /// <summary>
        /// Records a new storage on a recording server. The storage name fills both the source and
        /// resource name slots, and the recording server name fills the server slot. storageId
        /// becomes the id string in Guid's default 32-digit hyphenated form. The seven storage and
        /// archive methods after this one use the same slot layout and differ only in LogEntryId
        /// and text.
        /// </summary>
        public static LogEntryAudit AuditRecordingStorageCreated(System.Guid storageId, string recordingStorageName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // string.Format writes a null name as an empty string, so a null recordingStorageName
            // yields "Storage '' added." while Arguments still holds null. Every format argument
            // is already a string, so CurrentCulture has no effect on the text here. Arguments
            // holds the substituted values in placeholder order, so entry i matches {i}.
            return new LogEntryAudit(LogEntryId.AuditRecordingStorageCreated, locationIPAddress, SourceType.Server, recordingStorageName, userCredentials, ResourceType.Storage, recordingStorageName, recordingServerName, storageId.ToString()) { Description = string.Format(CultureInfo.CurrentCulture, "Storage '{0}' added.", recordingStorageName), Arguments = new string[] { recordingStorageName } };
        }
        /// <summary>
        /// The text names only the storage that was edited, not which settings changed; nothing
        /// about the changed values is passed in.
        /// </summary>
        public static LogEntryAudit AuditRecordingStorageEdited(System.Guid storageId, string recordingStorageName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditRecordingStorageEdited, locationIPAddress, SourceType.Server, recordingStorageName, userCredentials, ResourceType.Storage, recordingStorageName, recordingServerName, storageId.ToString()) { Description = string.Format(CultureInfo.CurrentCulture, "Storage settings in '{0}' edited.", recordingStorageName), Arguments = new string[] { recordingStorageName } };
        }
        /// <summary>
        /// The id and name are written the same way as on creation, so creation, edit and deletion
        /// entries for the same Guid carry the same id string.
        /// </summary>
        public static LogEntryAudit AuditRecordingStorageDeleted(System.Guid storageId, string recordingStorageName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditRecordingStorageDeleted, locationIPAddress, SourceType.Server, recordingStorageName, userCredentials, ResourceType.Storage, recordingStorageName, recordingServerName, storageId.ToString()) { Description = string.Format(CultureInfo.CurrentCulture, "Storage '{0}' deleted.", recordingStorageName), Arguments = new string[] { recordingStorageName } };
        }
        /// <summary>
        /// oldPath and newPath reach only Description and Arguments; the constructor sees just the
        /// storage name, the server name and the id.
        /// </summary>
        public static LogEntryAudit AuditRecordingStorageMoved(System.Guid storageId, string recordingStorageName, string oldPath, string newPath, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // For storage "Main" moved from "D:\rec" to "E:\rec", the text reads "Storage 'Main'
            // moved from 'D:\rec' to 'E:\rec'." and Arguments is {"Main", "D:\rec", "E:\rec"}.
            return new LogEntryAudit(LogEntryId.AuditRecordingStorageMoved, locationIPAddress, SourceType.Server, recordingStorageName, userCredentials, ResourceType.Storage, recordingStorageName, recordingServerName, storageId.ToString()) { Description = string.Format(CultureInfo.CurrentCulture, "Storage '{0}' moved from '{1}' to '{2}'.", recordingStorageName, oldPath, newPath), Arguments = new string[] { recordingStorageName, oldPath, newPath } };
        }
        /// <summary>
        /// The archive is described inside its parent storage. archiveStorageName appears only in
        /// the text and Arguments, while the source, resource and id slots belong to the recording
        /// storage, so archive entries are filed under the storage's id.
        /// </summary>
        public static LogEntryAudit AuditRecordingStorageAddArchive(System.Guid storageId, string archiveStorageName, string recordingStorageName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // Placeholder order is archive first, then storage, and Arguments follows that order:
            // archive "Arc1" added to "Main" gives {"Arc1", "Main"}.
            return new LogEntryAudit(LogEntryId.AuditRecordingStorageAddArchive, locationIPAddress, SourceType.Server, recordingStorageName, userCredentials, ResourceType.Storage, recordingStorageName, recordingServerName, storageId.ToString()) { Description = string.Format(CultureInfo.CurrentCulture, "Archive '{0}' added to '{1}'.", archiveStorageName, recordingStorageName), Arguments = new string[] { archiveStorageName, recordingStorageName } };
        }
        public static LogEntryAudit AuditRecordingStorageEditArchive(System.Guid storageId, string archiveStorageName, string recordingStorageName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditRecordingStorageEditArchive, locationIPAddress, SourceType.Server, recordingStorageName, userCredentials, ResourceType.Storage, recordingStorageName, recordingServerName, storageId.ToString()) { Description = string.Format(CultureInfo.CurrentCulture, "Archive '{0}' in '{1}' edited.", archiveStorageName, recordingStorageName), Arguments = new string[] { archiveStorageName, recordingStorageName } };
        }
        /// <summary>
        /// Combines the archive layout with the move layout. Four values reach the text, in the
        /// order archive, storage, old path, new path, while the constructor still sees only the
        /// recording storage.
        /// </summary>
        public static LogEntryAudit AuditRecordingStorageArchiveMoved(System.Guid storageId, string archiveStorageName, string recordingStorageName, string oldPath, string newPath, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // For archive "Arc1" in "Main" moved from "F:\a" to "G:\a", the text reads "Archive
            // 'Arc1' in 'Main' moved from 'F:\a' to 'G:\a'." and Arguments has four entries in
            // that same order.
            return new LogEntryAudit(LogEntryId.AuditRecordingStorageArchiveMoved, locationIPAddress, SourceType.Server, recordingStorageName, userCredentials, ResourceType.Storage, recordingStorageName, recordingServerName, storageId.ToString()) { Description = string.Format(CultureInfo.CurrentCulture, "Archive '{0}' in '{1}' moved from '{2}' to '{3}'.", archiveStorageName, recordingStorageName, oldPath, newPath), Arguments = new string[] { archiveStorageName, recordingStorageName, oldPath, newPath } };
        }
        public static LogEntryAudit AuditRecordingStorageDeleteArchive(System.Guid storageId, string archiveStorageName, string recordingStorageName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The wording puts the storage after "from" rather than "to" or "in", but the argument
            // order is still archive, then storage.
            return new LogEntryAudit(LogEntryId.AuditRecordingStorageDeleteArchive, locationIPAddress, SourceType.Server, recordingStorageName, userCredentials, ResourceType.Storage, recordingStorageName, recordingServerName, storageId.ToString()) { Description = string.Format(CultureInfo.CurrentCulture, "Archive '{0}' deleted from '{1}'.", archiveStorageName, recordingStorageName), Arguments = new string[] { archiveStorageName, recordingStorageName } };
        }
        /// <summary>
        /// Switches from the storage layout to a device layout. The device name fills the source
        /// and resource name slots, deviceId fills the id slot, and the caller's deviceType becomes
        /// the resource type, so one method serves any device kind the caller passes. The chosen
        /// storage name appears only in the text and Arguments.
        /// </summary>
        public static LogEntryAudit AuditDeviceRecordingStorageSelected(System.Guid deviceId, string deviceName, ResourceType deviceType, string recordingStorageName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // Arguments is {storage, device}, matching the text's placeholder order, even though
            // the constructor slots describe the device.
            return new LogEntryAudit(LogEntryId.AuditDeviceRecordingStorageSelected, locationIPAddress, SourceType.Server, deviceName, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString()) { Description = string.Format(CultureInfo.CurrentCulture, "Storage '{0}' selected for recording on '{1}'.", recordingStorageName, deviceName), Arguments = new string[] { recordingStorageName, deviceName } };
        }
        /// <summary>
        /// Enabled and disabled are separate methods with separate LogEntryIds rather than one
        /// method with a flag. This method and the next eight device methods share the device
        /// layout and put only the device name in Arguments.
        /// </summary>
        public static LogEntryAudit AuditDeviceRecordingEnabled(System.Guid deviceId, string deviceName, ResourceType deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditDeviceRecordingEnabled, locationIPAddress, SourceType.Server, deviceName, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString()) { Description = string.Format(CultureInfo.CurrentCulture, "Recording enabled on '{0}'.", deviceName), Arguments = new string[] { deviceName } };
        }
        public static LogEntryAudit AuditDeviceRecordingDisabled(System.Guid deviceId, string deviceName, ResourceType deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditDeviceRecordingDisabled, locationIPAddress, SourceType.Server, deviceName, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString()) { Description = string.Format(CultureInfo.CurrentCulture, "Recording disabled on '{0}'.", deviceName), Arguments = new string[] { deviceName } };
        }
        /// <summary>
        /// The description spells it "Pre-buffer", so a text search for the identifier's spelling
        /// would not match the stored text.
        /// </summary>
        public static LogEntryAudit AuditDeviceRecordingPrebufferEnabled(System.Guid deviceId, string deviceName, ResourceType deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditDeviceRecordingPrebufferEnabled, locationIPAddress, SourceType.Server, deviceName, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString()) { Description = string.Format(CultureInfo.CurrentCulture, "Pre-buffer enabled on '{0}'.", deviceName), Arguments = new string[] { deviceName } };
        }
        public static LogEntryAudit AuditDeviceRecordingPrebufferDisabled(System.Guid deviceId, string deviceName, ResourceType deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditDeviceRecordingPrebufferDisabled, locationIPAddress, SourceType.Server, deviceName, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString()) { Description = string.Format(CultureInfo.CurrentCulture, "Pre-buffer disabled on '{0}'.", deviceName), Arguments = new string[] { deviceName } };
        }
        /// <summary>
        /// The identifiers say EdgeStorage but the description says "Remote recording", so the
        /// stored text and the LogEntryId use different terms for this setting.
        /// </summary>
        public static LogEntryAudit AuditDeviceRecordingEdgeStorageEnabled(System.Guid deviceId, string deviceName, ResourceType deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditDeviceRecordingEdgeStorageEnabled, locationIPAddress, SourceType.Server, deviceName, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString()) { Description = string.Format(CultureInfo.CurrentCulture, "Remote recording enabled on '{0}'.", deviceName), Arguments = new string[] { deviceName } };
        }
        public static LogEntryAudit AuditDeviceRecordingEdgeStorageDisabled(System.Guid deviceId, string deviceName, ResourceType deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditDeviceRecordingEdgeStorageDisabled, locationIPAddress, SourceType.Server, deviceName, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString()) { Description = string.Format(CultureInfo.CurrentCulture, "Remote recording disabled on '{0}'.", deviceName), Arguments = new string[] { deviceName } };
        }
        /// <summary>
        /// Playback of remote recording has its own pair of ids, separate from the enable and
        /// disable pair above. Turning on recording and turning on its playback therefore produce
        /// two different entries.
        /// </summary>
        public static LogEntryAudit AuditDeviceRecordingEdgeStoragePlaybackEnabled(System.Guid deviceId, string deviceName, ResourceType deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditDeviceRecordingEdgeStoragePlaybackEnabled, locationIPAddress, SourceType.Server, deviceName, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString()) { Description = string.Format(CultureInfo.CurrentCulture, "Playback of remote recording enabled on '{0}'.", deviceName), Arguments = new string[] { deviceName } };
        }
        public static LogEntryAudit AuditDeviceRecordingEdgeStoragePlaybackDisabled(System.Guid deviceId, string deviceName, ResourceType deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditDeviceRecordingEdgeStoragePlaybackDisabled, locationIPAddress, SourceType.Server, deviceName, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString()) { Description = string.Format(CultureInfo.CurrentCulture, "Playback of remote recording disabled on '{0}'.", deviceName), Arguments = new string[] { deviceName } };
        }
        /// <summary>
        /// A retrieval request is logged as a single event with no opposite method. The text
        /// records only that retrieval was requested, not a time range or an outcome, since none is
        /// passed in.
        /// </summary>
        public static LogEntryAudit AuditDeviceRequestEdgeStorageRetrieval(System.Guid deviceId, string deviceName, ResourceType deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditDeviceRequestEdgeStorageRetrieval, locationIPAddress, SourceType.Server, deviceName, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString()) { Description = string.Format(CultureInfo.CurrentCulture, "Retrieval of remote recordings requested on '{0}'.", deviceName), Arguments = new string[] { deviceName } };
        }
        /// <summary>
        /// The three fisheye lens methods take no resource type parameter and always pass
        /// ResourceType.Camera, unlike the recording methods above. Otherwise they use the device
        /// layout, with only the device name in Arguments.
        /// </summary>
        public static LogEntryAudit AuditDevice360LensSettingsEnabled(System.Guid deviceId, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditDevice360LensSettingsEnabled, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Camera, deviceName, recordingServerName, deviceId.ToString()) { Description = string.Format(CultureInfo.CurrentCulture, "Fisheye lens settings enabled on '{0}'.", deviceName), Arguments = new string[] { deviceName } };
        }
        public static LogEntryAudit AuditDevice360LensSettingsDisabled(System.Guid deviceId, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditDevice360LensSettingsDisabled, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Camera, deviceName, recordingServerName, deviceId.ToString()) { Description = string.Format(CultureInfo.CurrentCulture, "Fisheye lens settings disabled on '{0}'.", deviceName), Arguments = new string[] { deviceName } };
        }
        /// <summary>
        /// Changed is a third event beside enabled and disabled. Its text does not record which
        /// lens values changed, since none are passed in.
        /// </summary>
        public static LogEntryAudit AuditDevice360LensSettingsChanged(System.Guid deviceId, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditDevice360LensSettingsChanged, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Camera, deviceName, recordingServerName, deviceId.ToString()) { Description = string.Format(CultureInfo.CurrentCulture, "Fisheye lens settings changed on '{0}'.", deviceName), Arguments = new string[] { deviceName } };
        }
        /// <summary>
        /// Configuration export has no single affected object. managementServerName fills the
        /// source name, resource name and server slots, the resource type is ResourceType.System,
        /// and the id string is Guid.Empty's string form rather than an object's id.
        /// </summary>
        public static LogEntryAudit AuditConfigurationExported(string managementServerName, string userCredentials, string locationIPAddress)
        {
            // Description is a fixed sentence, not a format, and Arguments is left unset, so
            // LogEntryAudit's own default for it applies. This entry, the restore entry and the
            // report export entry are the only ones here built this way.
            return new LogEntryAudit(LogEntryId.AuditConfigurationExported, locationIPAddress, SourceType.Server, managementServerName, userCredentials, ResourceType.System, managementServerName, managementServerName, System.Guid.Empty.ToString()) { Description = "System configuration was exported." };
        }
        /// <summary>
        /// Restore uses the same layout as export; only the LogEntryId and the fixed text differ.
        /// </summary>
        public static LogEntryAudit AuditConfigurationRestored(string managementServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditConfigurationRestored, locationIPAddress, SourceType.Server, managementServerName, userCredentials, ResourceType.System, managementServerName, managementServerName, System.Guid.Empty.ToString()) { Description = "System configuration was restored." };
        }
        /// <summary>
        /// Remote connect servers carry an int id. int.ToString() formats it with the current
        /// culture's number format, unlike the Guid ids above. managementServerName fills the
        /// server slot and ResourceType.RemoteConnectServer is the resource type.
        /// </summary>
        public static LogEntryAudit AuditHostingServerAdded(int hostingServerId, string hostingServerName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // Id 7 named "RC1" gives id string "7", the text "Remote connect server 'RC1' added."
            // and Arguments {"RC1"}. The deleted variant below says "removed" in its text, though
            // its identifier says Deleted.
            return new LogEntryAudit(LogEntryId.AuditHostingServerAdded, locationIPAddress, SourceType.Server, hostingServerName, userCredentials, ResourceType.RemoteConnectServer, hostingServerName, managementServerName, hostingServerId.ToString()) { Description = string.Format(CultureInfo.CurrentCulture, "Remote connect server '{0}' added.", hostingServerName), Arguments = new string[] { hostingServerName } };
        }
        public static LogEntryAudit AuditHostingServerModified(int hostingServerId, string hostingServerName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditHostingServerModified, locationIPAddress, SourceType.Server, hostingServerName, userCredentials, ResourceType.RemoteConnectServer, hostingServerName, managementServerName, hostingServerId.ToString()) { Description = string.Format(CultureInfo.CurrentCulture, "Remote connect server '{0}' modified.", hostingServerName), Arguments = new string[] { hostingServerName } };
        }
        public static LogEntryAudit AuditHostingServerDeleted(int hostingServerId, string hostingServerName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditHostingServerDeleted, locationIPAddress, SourceType.Server, hostingServerName, userCredentials, ResourceType.RemoteConnectServer, hostingServerName, managementServerName, hostingServerId.ToString()) { Description = string.Format(CultureInfo.CurrentCulture, "Remote connect server '{0}' removed.", hostingServerName), Arguments = new string[] { hostingServerName } };
        }
        /// <summary>
        /// Hosted hardware follows the hosting server layout with
        /// ResourceType.RemoteConnectHardware. Add, modify and delete each record only the hardware
        /// name in Arguments.
        /// </summary>
        public static LogEntryAudit AuditHostedHardwareAdded(int hostedHardwareId, string hostedHardwareName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditHostedHardwareAdded, locationIPAddress, SourceType.Server, hostedHardwareName, userCredentials, ResourceType.RemoteConnectHardware, hostedHardwareName, managementServerName, hostedHardwareId.ToString()) { Description = string.Format(CultureInfo.CurrentCulture, "Remote connect hardware '{0}' added.", hostedHardwareName), Arguments = new string[] { hostedHardwareName } };
        }
        public static LogEntryAudit AuditHostedHardwareModified(int hostedHardwareId, string hostedHardwareName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditHostedHardwareModified, locationIPAddress, SourceType.Server, hostedHardwareName, userCredentials, ResourceType.RemoteConnectHardware, hostedHardwareName, managementServerName, hostedHardwareId.ToString()) { Description = string.Format(CultureInfo.CurrentCulture, "Remote connect hardware '{0}' modified.", hostedHardwareName), Arguments = new string[] { hostedHardwareName } };
        }
        /// <summary>
        /// On rename, the old name fills the source and resource name slots and the new name
        /// appears only in the text and Arguments. The entry therefore stays filed under the name
        /// the object had before the change.
        /// </summary>
        public static LogEntryAudit AuditHostedHardwareRenamed(int hostedHardwareId, string hostedHardwareName, string newHostedHardwareName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // Old name "HW1" renamed to "HW2" gives "Remote connect hardware 'HW1' renamed to
            // 'HW2'." and Arguments {"HW1", "HW2"}.
            return new LogEntryAudit(LogEntryId.AuditHostedHardwareRenamed, locationIPAddress, SourceType.Server, hostedHardwareName, userCredentials, ResourceType.RemoteConnectHardware, hostedHardwareName, managementServerName, hostedHardwareId.ToString()) { Description = string.Format(CultureInfo.CurrentCulture, "Remote connect hardware '{0}' renamed to '{1}'.", hostedHardwareName, newHostedHardwareName), Arguments = new string[] { hostedHardwareName, newHostedHardwareName } };
        }
        public static LogEntryAudit AuditHostedHardwareDeleted(int hostedHardwareId, string hostedHardwareName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditHostedHardwareDeleted, locationIPAddress, SourceType.Server, hostedHardwareName, userCredentials, ResourceType.RemoteConnectHardware, hostedHardwareName, managementServerName, hostedHardwareId.ToString()) { Description = string.Format(CultureInfo.CurrentCulture, "Remote connect hardware '{0}' removed.", hostedHardwareName), Arguments = new string[] { hostedHardwareName } };
        }
        /// <summary>
        /// Mirrors the hardware rename for a remote connect server: the old name goes in the name
        /// slots, the new name only in the text and Arguments, and the int id becomes the id
        /// string.
        /// </summary>
        public static LogEntryAudit AuditHostingServerRenamed(int hostingServerId, string hostingServerName, string newHostingServerName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditHostingServerRenamed, locationIPAddress, SourceType.Server, hostingServerName, userCredentials, ResourceType.RemoteConnectServer, hostingServerName, managementServerName, hostingServerId.ToString()) { Description = string.Format(CultureInfo.CurrentCulture, "Remote connect server '{0}' renamed to '{1}'.", hostingServerName, newHostingServerName), Arguments = new string[] { hostingServerName, newHostingServerName } };
        }
        /// <summary>
        /// Follows the export layout exactly: management server name in all three name slots,
        /// ResourceType.System, Guid.Empty's string as id, fixed text and no Arguments.
        /// </summary>
        public static LogEntryAudit AuditConfigReportExported(string managementServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditConfigReportExported, locationIPAddress, SourceType.Server, managementServerName, userCredentials, ResourceType.System, managementServerName, managementServerName, System.Guid.Empty.ToString()) { Description = "Configuration report exported." };
        }
        /// <summary>
        /// Basic users are identified by the sid string, passed to the id slot as given with no
        /// parsing or checks, so a null or empty sid reaches LogEntryAudit unchanged. The user name
        /// fills both name slots and the resource type is ResourceType.BasicUser.
        /// </summary>
        public static LogEntryAudit AuditBasicUserCreated(string sid, string userName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // Created, deleted, edited, password changed and locked out all share this layout and
            // put only the user name in Arguments.
            return new LogEntryAudit(LogEntryId.AuditBasicUserCreated, locationIPAddress, SourceType.Server, userName, userCredentials, ResourceType.BasicUser, userName, managementServerName, sid) { Description = string.Format(CultureInfo.CurrentCulture, "Basic user '{0}' created.", userName), Arguments = new string[] { userName } };
        }
        public static LogEntryAudit AuditBasicUserDeleted(string sid, string userName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditBasicUserDeleted, locationIPAddress, SourceType.Server, userName, userCredentials, ResourceType.BasicUser, userName, managementServerName, sid) { Description = string.Format(CultureInfo.CurrentCulture, "Basic user '{0}' deleted.", userName), Arguments = new string[] { userName } };
        }
        public static LogEntryAudit AuditBasicUserEdited(string sid, string userName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditBasicUserEdited, locationIPAddress, SourceType.Server, userName, userCredentials, ResourceType.BasicUser, userName, managementServerName, sid) { Description = string.Format(CultureInfo.CurrentCulture, "The settings for basic user '{0}' are changed.", userName), Arguments = new string[] { userName } };
        }
        /// <summary>
        /// As in the other renames, the source and resource name slots hold the old user name.
        /// newUserName appears only as the second placeholder and the second entry of Arguments.
        /// </summary>
        public static LogEntryAudit AuditBasicUserRenamed(string sid, string userName, string newUserName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditBasicUserRenamed, locationIPAddress, SourceType.Server, userName, userCredentials, ResourceType.BasicUser, userName, managementServerName, sid) { Description = string.Format(CultureInfo.CurrentCulture, "Basic user '{0}' renamed to '{1}'.", userName, newUserName), Arguments = new string[] { userName, newUserName } };
        }
        /// <summary>
        /// The text states only that the password changed. No password value is a parameter, so
        /// none can reach the entry.
        /// </summary>
        public static LogEntryAudit AuditBasicUserPasswordChanged(string sid, string userName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditBasicUserPasswordChanged, locationIPAddress, SourceType.Server, userName, userCredentials, ResourceType.BasicUser, userName, managementServerName, sid) { Description = string.Format(CultureInfo.CurrentCulture, "The password for basic user '{0}' is changed.", userName), Arguments = new string[] { userName } };
        }
        /// <summary>
        /// Site information entries use ResourceType.SiteInfo, take the given id string as is, and
        /// put the name in both name slots; details is the value placed in the text. Name "Contact"
        /// with details "Desk 4" gives "The site information 'Contact' is created with value 'Desk
        /// 4'" and Arguments {"Contact", "Desk 4"}.
        /// </summary>
        public static LogEntryAudit AuditBasicInfoCreated(string id, string name, string details, string managementServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditBasicInfoCreated, locationIPAddress, SourceType.Server, name, userCredentials, ResourceType.SiteInfo, name, managementServerName, id) { Description = string.Format(CultureInfo.CurrentCulture, "The site information '{0}' is created with value '{1}'", name, details), Arguments = new string[] { name, details } };
        }
        /// <summary>
        /// Deletion takes no details, so only the name reaches the text and Arguments.
        /// </summary>
        public static LogEntryAudit AuditBasicInfoDeleted(string id, string name, string managementServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditBasicInfoDeleted, locationIPAddress, SourceType.Server, name, userCredentials, ResourceType.SiteInfo, name, managementServerName, id) { Description = string.Format(CultureInfo.CurrentCulture, "The site information '{0}' is deleted.", name), Arguments = new string[] { name } };
        }
        /// <summary>
        /// Same layout as creation with the edit wording. details is the new value only; the
        /// previous value is not a parameter and is not recorded.
        /// </summary>
        public static LogEntryAudit AuditBasicInfoEdited(string id, string name, string details, string managementServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditBasicInfoEdited, locationIPAddress, SourceType.Server, name, userCredentials, ResourceType.SiteInfo, name, managementServerName, id) { Description = string.Format(CultureInfo.CurrentCulture, "The settings for the site information '{0}' is changed to '{1}'", name, details), Arguments = new string[] { name, details } };
        }
        /// <summary>
        /// Lockout uses the basic user layout. The sid and user name identify the locked account,
        /// and they are kept apart from userCredentials, which describes the caller.
        /// </summary>
        public static LogEntryAudit AuditBasicUserLockedOut(string sid, string userName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            return new LogEntryAudit(LogEntryId.AuditBasicUserLockedOut, locationIPAddress, SourceType.Server, userName, userCredentials, ResourceType.BasicUser, userName, managementServerName, sid) { Description = string.Format(CultureInfo.CurrentCulture, "Basic user '{0}' is locked out.", userName), Arguments = new string[] { userName } };
        }
        /// <summary>
        /// No object id is passed. RoleName fills the source name, resource name and id slots, and
        /// the resource type is ResourceType.RetentionOptionRoleRelation, so entries for one role
        /// share its name as their id string. RetentionName appears only in the text and Arguments.
        /// </summary>
        public static LogEntryAudit AuditRetentionOptionRoleRelationUpdated(string RoleName, string RetentionName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // Role "Operators" with option "30 days" gives "The default evidence lock time option
            // for the role 'Operators' was changed to '30 days'" and Arguments {"Operators", "30
            // days"}. A null RetentionName is written as an empty quoted value in the text.
            return new LogEntryAudit(LogEntryId.AuditRetentionOptionRoleRelationUpdated, locationIPAddress, SourceType.Server, RoleName, userCredentials, ResourceType.RetentionOptionRoleRelation, RoleName, managementServerName, RoleName) { Description = string.Format(CultureInfo.CurrentCulture, "The default evidence lock time option for the role '{0}' was changed to '{1}'", RoleName, RetentionName), Arguments = new string[] { RoleName, RetentionName } };
        }
    }
}
