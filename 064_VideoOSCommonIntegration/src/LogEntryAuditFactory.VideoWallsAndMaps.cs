/*
 * Builds audit log records for management changes to devices, recording servers, video walls with
 * their presets and monitors, maps, client profiles and site hierarchy membership. Every factory
 * method here is static and keeps no state. Each one creates a new LogEntryAudit from a fixed
 * LogEntryId, SourceType.Server and AuditType.Management. It adds the caller's names, credentials
 * and address, and the affected object's Guid as text. It then fills Description with a message
 * formatted from a literal template and, in all but AuditSiteMasterDeleted, fills Arguments with
 * the same values in placeholder order. Only AuditSiteMasterAuthorizedDenied records
 * AccessGranted.Denied; the others record Granted, and nothing is shared between calls, so the
 * methods can be called in any order.
 */
using System;
using System.Globalization;

using VideoOS.Common.Integration;

// This file has been generated.
// Changes in this file will be lost after recompile if the templates change.

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// A generated factory of log messages.
    /// </summary>
    public static partial class LogEntryAuditFactory
    {
        /// <summary>
        /// Generated Method
        /// Description: "Field of view of device '{0}' changed to '{1}' degrees"
        /// </summary>
        public static LogEntryAudit AuditDeviceCoverageFieldOfViewChanged(System.Guid deviceId, string deviceName, string coverageFieldOfView, ResourceType deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // "Field of view of device '{0}' changed to '{1}' degrees"
            var LogEntry_AuditDeviceCoverageFieldOfViewChanged = new LogEntryAudit(LogEntryId.AuditDeviceCoverageFieldOfViewChanged, locationIPAddress, SourceType.Server, deviceName, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString(), AuditType.Management, AccessGranted.Granted);
            // The device name fills {0} and the caller's value fills {1}, so device "Cam1" with
            // "90" gives "Field of view of device 'Cam1' changed to '90' degrees". The value
            // arrives already as a string, so the caller does any number formatting;
            // CurrentCulture does not alter string arguments inserted this way.
            LogEntry_AuditDeviceCoverageFieldOfViewChanged.Description = string.Format(CultureInfo.CurrentCulture, "Field of view of device '{0}' changed to '{1}' degrees", deviceName, coverageFieldOfView);
            // Arguments holds the raw values in placeholder order, element i being exactly what
            // filled {i}; if the template on the line above gains, loses or reorders placeholders,
            // this array has to change the same way or the two no longer match.
            LogEntry_AuditDeviceCoverageFieldOfViewChanged.Arguments = new string[] {deviceName, coverageFieldOfView};
            // Each call returns a fresh instance owned by the caller; deviceType passes through
            // unchanged as the resource type, while the methods further down fix their resource
            // type themselves.
            return LogEntry_AuditDeviceCoverageFieldOfViewChanged;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "Device multicast changed on '{0}' to '{1}'"
        /// </summary>
        public static LogEntryAudit AuditDeviceMulticastEnabledChanged(System.Guid deviceId, string deviceName, string multicastEnabled, ResourceType deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // "Device multicast changed on '{0}' to '{1}'"
            var LogEntry_AuditDeviceMulticastEnabledChanged = new LogEntryAudit(LogEntryId.AuditDeviceMulticastEnabledChanged, locationIPAddress, SourceType.Server, deviceName, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString(), AuditType.Management, AccessGranted.Granted);
            // multicastEnabled is inserted as given, so "Cam1" and "True" give "Device multicast
            // changed on 'Cam1' to 'True'"; a null value would show as empty text in Description,
            // while Arguments keeps the null itself.
            LogEntry_AuditDeviceMulticastEnabledChanged.Description = string.Format(CultureInfo.CurrentCulture, "Device multicast changed on '{0}' to '{1}'", deviceName, multicastEnabled);
            // Two elements, device name first, matching {0} and {1} of the template.
            LogEntry_AuditDeviceMulticastEnabledChanged.Arguments = new string[] {deviceName, multicastEnabled};
            // The constructor received deviceName twice, as source name and as resource name, with
            // recordingServerName as the enclosing name, the same layout used by every device
            // method here.
            return LogEntry_AuditDeviceMulticastEnabledChanged;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "Timeout for manual PTZ session changed on '{0}' to '{1}'"
        /// </summary>
        public static LogEntryAudit AuditDevicePtzManuelSessionTimeoutChanged(System.Guid deviceId, string deviceName, string ptzManuelSessionTimeout, ResourceType deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // "Timeout for manual PTZ session changed on '{0}' to '{1}'"
            var LogEntry_AuditDevicePtzManuelSessionTimeoutChanged = new LogEntryAudit(LogEntryId.AuditDevicePtzManuelSessionTimeoutChanged, locationIPAddress, SourceType.Server, deviceName, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString(), AuditType.Management, AccessGranted.Granted);
            // The timeout text is inserted with no unit added, so "30" for "Cam1" gives "Timeout
            // for manual PTZ session changed on 'Cam1' to '30'"; whether the string carries a unit
            // is up to the caller.
            LogEntry_AuditDevicePtzManuelSessionTimeoutChanged.Description = string.Format(CultureInfo.CurrentCulture, "Timeout for manual PTZ session changed on '{0}' to '{1}'", deviceName, ptzManuelSessionTimeout);
            // The timeout text is stored only here and in Description; the constructor above does
            // not receive it.
            LogEntry_AuditDevicePtzManuelSessionTimeoutChanged.Arguments = new string[] {deviceName, ptzManuelSessionTimeout};
            // Returns the new entry; no logging happens inside this method, only construction.
            return LogEntry_AuditDevicePtzManuelSessionTimeoutChanged;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "Timeout for reserved PTZ session changed on '{0}' to '{1}'"
        /// </summary>
        public static LogEntryAudit AuditDevicePtzReservedSessionTimeoutChanged(System.Guid deviceId, string deviceName, string ptzReservedSessionTimeout, ResourceType deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // "Timeout for reserved PTZ session changed on '{0}' to '{1}'"
            var LogEntry_AuditDevicePtzReservedSessionTimeoutChanged = new LogEntryAudit(LogEntryId.AuditDevicePtzReservedSessionTimeoutChanged, locationIPAddress, SourceType.Server, deviceName, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString(), AuditType.Management, AccessGranted.Granted);
            // Same shape as the manual-session method: the device name is both source and resource
            // name in the constructor, and the reserved timeout text appears only in Description
            // and Arguments, e.g. "Cam1" and "60" give "Timeout for reserved PTZ session changed
            // on 'Cam1' to '60'".
            LogEntry_AuditDevicePtzReservedSessionTimeoutChanged.Description = string.Format(CultureInfo.CurrentCulture, "Timeout for reserved PTZ session changed on '{0}' to '{1}'", deviceName, ptzReservedSessionTimeout);
            // Device name at index 0, timeout text at index 1.
            LogEntry_AuditDevicePtzReservedSessionTimeoutChanged.Arguments = new string[] {deviceName, ptzReservedSessionTimeout};
            return LogEntry_AuditDevicePtzReservedSessionTimeoutChanged;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "Timeout for pause patrolling session changed on '{0}' to '{1}'"
        /// </summary>
        public static LogEntryAudit AuditDevicePtzExtendedManualSessionTimeoutChanged(System.Guid deviceId, string deviceName, string ptzExtendedManualSessionTimeout, ResourceType deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // "Timeout for pause patrolling session changed on '{0}' to '{1}'"
            var LogEntry_AuditDevicePtzExtendedManualSessionTimeoutChanged = new LogEntryAudit(LogEntryId.AuditDevicePtzExtendedManualSessionTimeoutChanged, locationIPAddress, SourceType.Server, deviceName, userCredentials, deviceType, deviceName, recordingServerName, deviceId.ToString(), AuditType.Management, AccessGranted.Granted);
            // The message text speaks of a pause patrolling session while the value comes from
            // ptzExtendedManualSessionTimeout and the entry uses
            // LogEntryId.AuditDevicePtzExtendedManualSessionTimeoutChanged; "Cam1" and "120" give
            // "Timeout for pause patrolling session changed on 'Cam1' to '120'".
            LogEntry_AuditDevicePtzExtendedManualSessionTimeoutChanged.Description = string.Format(CultureInfo.CurrentCulture, "Timeout for pause patrolling session changed on '{0}' to '{1}'", deviceName, ptzExtendedManualSessionTimeout);
            // Order matches the template: device name then timeout text.
            LogEntry_AuditDevicePtzExtendedManualSessionTimeoutChanged.Arguments = new string[] {deviceName, ptzExtendedManualSessionTimeout};
            return LogEntry_AuditDevicePtzExtendedManualSessionTimeoutChanged;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "Recording server '{0}' removed"
        /// </summary>
        public static LogEntryAudit AuditRecorderRemoved(System.Guid recordingServerId, string recordingServerName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // "Recording server '{0}' removed"
            var LogEntry_AuditRecorderRemoved = new LogEntryAudit(LogEntryId.AuditRecorderRemoved, locationIPAddress, SourceType.Server, recordingServerName, userCredentials, ResourceType.RecordingServers, recordingServerName, managementServerName, recordingServerId.ToString(), AuditType.Management, AccessGranted.Granted);
            // Recorder entries use the fixed ResourceType.RecordingServers with
            // managementServerName as the enclosing name; the template has only {0}, so "RS1"
            // gives "Recording server 'RS1' removed".
            LogEntry_AuditRecorderRemoved.Description = string.Format(CultureInfo.CurrentCulture, "Recording server '{0}' removed", recordingServerName);
            // A single-element array, because the template has one placeholder.
            LogEntry_AuditRecorderRemoved.Arguments = new string[] {recordingServerName};
            return LogEntry_AuditRecorderRemoved;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "Recording server '{0}' renamed to '{1}'"
        /// </summary>
        public static LogEntryAudit AuditRecorderRenamed(System.Guid recordingServerId, string recordingServerName, string newRecordingServerName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // "Recording server '{0}' renamed to '{1}'"
            var LogEntry_AuditRecorderRenamed = new LogEntryAudit(LogEntryId.AuditRecorderRenamed, locationIPAddress, SourceType.Server, recordingServerName, userCredentials, ResourceType.RecordingServers, recordingServerName, managementServerName, recordingServerId.ToString(), AuditType.Management, AccessGranted.Granted);
            // The constructor records the old name recordingServerName as source and resource
            // name; the new name appears only in the message and Arguments, so "RS1" and "RS2"
            // give "Recording server 'RS1' renamed to 'RS2'".
            LogEntry_AuditRecorderRenamed.Description = string.Format(CultureInfo.CurrentCulture, "Recording server '{0}' renamed to '{1}'", recordingServerName, newRecordingServerName);
            // Old name first, new name second, matching {0} and {1}.
            LogEntry_AuditRecorderRenamed.Arguments = new string[] {recordingServerName, newRecordingServerName};
            return LogEntry_AuditRecorderRenamed;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "{0} '{1}' created"
        /// </summary>
        public static LogEntryAudit AuditVideoWallCreated(System.Guid videoWallId, string videoWallName, string managementServerName, string oemSmartWallName, string userCredentials, string locationIPAddress)
        {
            // "{0} '{1}' created"
            var LogEntry_AuditVideoWallCreated = new LogEntryAudit(LogEntryId.AuditVideoWallCreated, locationIPAddress, SourceType.Server, videoWallName, userCredentials, ResourceType.SmartWall, videoWallName, managementServerName, videoWallId.ToString(), AuditType.Management, AccessGranted.Granted);
            // Placeholder order differs from parameter order here: oemSmartWallName fills {0} and
            // videoWallName {1}, so "Wall" and "Lobby" give "Wall 'Lobby' created". The entry's
            // resource type is fixed to ResourceType.SmartWall with managementServerName as the
            // enclosing name.
            LogEntry_AuditVideoWallCreated.Description = string.Format(CultureInfo.CurrentCulture, "{0} '{1}' created", oemSmartWallName, videoWallName);
            // Arguments follows placeholder order, not parameter order, so oemSmartWallName comes
            // first.
            LogEntry_AuditVideoWallCreated.Arguments = new string[] {oemSmartWallName, videoWallName};
            return LogEntry_AuditVideoWallCreated;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "{0} '{1}' deleted"
        /// </summary>
        public static LogEntryAudit AuditVideoWallDeleted(System.Guid videoWallId, string videoWallName, string managementServerName, string oemSmartWallName, string userCredentials, string locationIPAddress)
        {
            // "{0} '{1}' deleted"
            var LogEntry_AuditVideoWallDeleted = new LogEntryAudit(LogEntryId.AuditVideoWallDeleted, locationIPAddress, SourceType.Server, videoWallName, userCredentials, ResourceType.SmartWall, videoWallName, managementServerName, videoWallId.ToString(), AuditType.Management, AccessGranted.Granted);
            // Same layout as AuditVideoWallCreated with a different LogEntryId and verb; "Wall"
            // and "Lobby" give "Wall 'Lobby' deleted".
            LogEntry_AuditVideoWallDeleted.Description = string.Format(CultureInfo.CurrentCulture, "{0} '{1}' deleted", oemSmartWallName, videoWallName);
            // oemSmartWallName at index 0, wall name at index 1.
            LogEntry_AuditVideoWallDeleted.Arguments = new string[] {oemSmartWallName, videoWallName};
            return LogEntry_AuditVideoWallDeleted;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "{0} '{1}' renamed to '{2}'"
        /// </summary>
        public static LogEntryAudit AuditVideoWallRenamed(System.Guid videoWallId, string videoWallName, string newVideoWallName, string managementServerName, string oemSmartWallName, string userCredentials, string locationIPAddress)
        {
            // "{0} '{1}' renamed to '{2}'"
            var LogEntry_AuditVideoWallRenamed = new LogEntryAudit(LogEntryId.AuditVideoWallRenamed, locationIPAddress, SourceType.Server, videoWallName, userCredentials, ResourceType.SmartWall, videoWallName, managementServerName, videoWallId.ToString(), AuditType.Management, AccessGranted.Granted);
            // Three placeholders take oemSmartWallName, the old name and the new name, e.g. "Wall
            // 'Lobby' renamed to 'Atrium'"; the constructor still receives the old name
            // videoWallName as source and resource name.
            LogEntry_AuditVideoWallRenamed.Description = string.Format(CultureInfo.CurrentCulture, "{0} '{1}' renamed to '{2}'", oemSmartWallName, videoWallName, newVideoWallName);
            // The array grows to three elements to cover {0} through {2}.
            LogEntry_AuditVideoWallRenamed.Arguments = new string[] {oemSmartWallName, videoWallName, newVideoWallName};
            return LogEntry_AuditVideoWallRenamed;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "{0} preset '{1}' added to the '{2}' {0}"
        /// </summary>
        public static LogEntryAudit AuditVideoWallPresetAdded(System.Guid videoWallPresetId, string videoWallPresetName, string videoWallName, string oemSmartWallName, string userCredentials, string locationIPAddress)
        {
            // "{0} preset '{1}' added to the '{2}' {0}"
            var LogEntry_AuditVideoWallPresetAdded = new LogEntryAudit(LogEntryId.AuditVideoWallPresetAdded, locationIPAddress, SourceType.Server, videoWallPresetName, userCredentials, ResourceType.SmartWallPreset, videoWallPresetName, videoWallName, videoWallPresetId.ToString(), AuditType.Management, AccessGranted.Granted);
            // {0} appears twice in the template, so oemSmartWallName is printed twice: "Wall",
            // "Night" and "Lobby" give "Wall preset 'Night' added to the 'Lobby' Wall". Preset
            // entries use ResourceType.SmartWallPreset and pass videoWallName as the enclosing
            // name.
            LogEntry_AuditVideoWallPresetAdded.Description = string.Format(CultureInfo.CurrentCulture, "{0} preset '{1}' added to the '{2}' {0}", oemSmartWallName, videoWallPresetName, videoWallName);
            // Although {0} is used twice, oemSmartWallName appears once here, because one index
            // stands for one value; the array has three elements for the three distinct
            // placeholders.
            LogEntry_AuditVideoWallPresetAdded.Arguments = new string[] {oemSmartWallName, videoWallPresetName, videoWallName};
            return LogEntry_AuditVideoWallPresetAdded;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "{0} preset '{1}' for the '{2}' {0} deleted"
        /// </summary>
        public static LogEntryAudit AuditVideoWallPresetDeleted(System.Guid videoWallPresetId, string videoWallPresetName, string videoWallName, string oemSmartWallName, string userCredentials, string locationIPAddress)
        {
            // "{0} preset '{1}' for the '{2}' {0} deleted"
            var LogEntry_AuditVideoWallPresetDeleted = new LogEntryAudit(LogEntryId.AuditVideoWallPresetDeleted, locationIPAddress, SourceType.Server, videoWallPresetName, userCredentials, ResourceType.SmartWallPreset, videoWallPresetName, videoWallName, videoWallPresetId.ToString(), AuditType.Management, AccessGranted.Granted);
            // Same repeated {0} as the add case, so "Wall", "Night" and "Lobby" give "Wall preset
            // 'Night' for the 'Lobby' Wall deleted".
            LogEntry_AuditVideoWallPresetDeleted.Description = string.Format(CultureInfo.CurrentCulture, "{0} preset '{1}' for the '{2}' {0} deleted", oemSmartWallName, videoWallPresetName, videoWallName);
            // Three elements for {0}, {1} and {2}; the repeated {0} still maps to the single first
            // element.
            LogEntry_AuditVideoWallPresetDeleted.Arguments = new string[] {oemSmartWallName, videoWallPresetName, videoWallName};
            return LogEntry_AuditVideoWallPresetDeleted;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "{0} preset '{1}' for the '{2}' {0} monitor edited"
        /// </summary>
        public static LogEntryAudit AuditVideoWallMonitorPresetEdited(System.Guid videoWallPresetId, string videoWallPresetName, string videoWallMonitorName, string oemSmartWallName, string userCredentials, string locationIPAddress)
        {
            // "{0} preset '{1}' for the '{2}' {0} monitor edited"
            var LogEntry_AuditVideoWallMonitorPresetEdited = new LogEntryAudit(LogEntryId.AuditVideoWallMonitorPresetEdited, locationIPAddress, SourceType.Server, videoWallPresetName, userCredentials, ResourceType.SmartWallPreset, videoWallPresetName, videoWallMonitorName, videoWallPresetId.ToString(), AuditType.Management, AccessGranted.Granted);
            // The third value is a monitor name rather than a wall name, and the constructor also
            // receives it as the enclosing name; "Wall", "Night" and "Left" give "Wall preset
            // 'Night' for the 'Left' Wall monitor edited".
            LogEntry_AuditVideoWallMonitorPresetEdited.Description = string.Format(CultureInfo.CurrentCulture, "{0} preset '{1}' for the '{2}' {0} monitor edited", oemSmartWallName, videoWallPresetName, videoWallMonitorName);
            // Index 2 holds videoWallMonitorName, the value shown in the '{2}' slot.
            LogEntry_AuditVideoWallMonitorPresetEdited.Arguments = new string[] {oemSmartWallName, videoWallPresetName, videoWallMonitorName};
            return LogEntry_AuditVideoWallMonitorPresetEdited;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "{0} preset '{1}' renamed to '{2}'"
        /// </summary>
        public static LogEntryAudit AuditVideoWallPresetRenamed(System.Guid videoWallPresetId, string videoWallPresetName, string newVideoWallPresetName, string videoWallName, string oemSmartWallName, string userCredentials, string locationIPAddress)
        {
            // "{0} preset '{1}' renamed to '{2}'"
            var LogEntry_AuditVideoWallPresetRenamed = new LogEntryAudit(LogEntryId.AuditVideoWallPresetRenamed, locationIPAddress, SourceType.Server, videoWallPresetName, userCredentials, ResourceType.SmartWallPreset, videoWallPresetName, videoWallName, videoWallPresetId.ToString(), AuditType.Management, AccessGranted.Granted);
            // videoWallName reaches the constructor as the enclosing name but not the message,
            // which uses oemSmartWallName, the old preset name and the new one: "Wall preset
            // 'Night' renamed to 'Day'".
            LogEntry_AuditVideoWallPresetRenamed.Description = string.Format(CultureInfo.CurrentCulture, "{0} preset '{1}' renamed to '{2}'", oemSmartWallName, videoWallPresetName, newVideoWallPresetName);
            // Index 2 is the new preset name, while the constructor above only recorded the old
            // one.
            LogEntry_AuditVideoWallPresetRenamed.Arguments = new string[] {oemSmartWallName, videoWallPresetName, newVideoWallPresetName};
            return LogEntry_AuditVideoWallPresetRenamed;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "{0} preset '{1}' selected"
        /// </summary>
        public static LogEntryAudit AuditVideoWallPresetActivate(System.Guid videoWallPresetId, string videoWallPresetName, string videoWallName, string oemSmartWallName, string userCredentials, string locationIPAddress)
        {
            // "{0} preset '{1}' selected"
            var LogEntry_AuditVideoWallPresetActivate = new LogEntryAudit(LogEntryId.AuditVideoWallPresetActivate, locationIPAddress, SourceType.Server, videoWallPresetName, userCredentials, ResourceType.SmartWallPreset, videoWallPresetName, videoWallName, videoWallPresetId.ToString(), AuditType.Management, AccessGranted.Granted);
            // Only two placeholders are used; videoWallName goes to the constructor as the
            // enclosing name and does not appear in the text, so "Wall" and "Night" give "Wall
            // preset 'Night' selected".
            LogEntry_AuditVideoWallPresetActivate.Description = string.Format(CultureInfo.CurrentCulture, "{0} preset '{1}' selected", oemSmartWallName, videoWallPresetName);
            // Two elements, because the template has {0} and {1} only.
            LogEntry_AuditVideoWallPresetActivate.Arguments = new string[] {oemSmartWallName, videoWallPresetName};
            return LogEntry_AuditVideoWallPresetActivate;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "{0} monitor '{1}' created"
        /// </summary>
        public static LogEntryAudit AuditVideoWallMonitorAdded(System.Guid videoWallMonitorId, string videoWallMonitorName, string videoWallName, string oemSmartWallName, string userCredentials, string locationIPAddress)
        {
            // "{0} monitor '{1}' created"
            var LogEntry_AuditVideoWallMonitorAdded = new LogEntryAudit(LogEntryId.AuditVideoWallMonitorAdded, locationIPAddress, SourceType.Server, videoWallMonitorName, userCredentials, ResourceType.SmartWallMonitor, videoWallMonitorName, videoWallName, videoWallMonitorId.ToString(), AuditType.Management, AccessGranted.Granted);
            // Monitor entries use ResourceType.SmartWallMonitor with the wall name as the
            // enclosing name; the message names only the monitor, so "Wall" and "Left" give "Wall
            // monitor 'Left' created".
            LogEntry_AuditVideoWallMonitorAdded.Description = string.Format(CultureInfo.CurrentCulture, "{0} monitor '{1}' created", oemSmartWallName, videoWallMonitorName);
            // oemSmartWallName first, monitor name second, following placeholder order.
            LogEntry_AuditVideoWallMonitorAdded.Arguments = new string[] {oemSmartWallName, videoWallMonitorName};
            return LogEntry_AuditVideoWallMonitorAdded;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "{0} monitor '{1}' deleted"
        /// </summary>
        public static LogEntryAudit AuditVideoWallMonitorDeleted(System.Guid videoWallMonitorId, string videoWallMonitorName, string videoWallName, string oemSmartWallName, string userCredentials, string locationIPAddress)
        {
            // "{0} monitor '{1}' deleted"
            var LogEntry_AuditVideoWallMonitorDeleted = new LogEntryAudit(LogEntryId.AuditVideoWallMonitorDeleted, locationIPAddress, SourceType.Server, videoWallMonitorName, userCredentials, ResourceType.SmartWallMonitor, videoWallMonitorName, videoWallName, videoWallMonitorId.ToString(), AuditType.Management, AccessGranted.Granted);
            // Same layout as the monitor-added method with another LogEntryId and verb: "Wall
            // monitor 'Left' deleted".
            LogEntry_AuditVideoWallMonitorDeleted.Description = string.Format(CultureInfo.CurrentCulture, "{0} monitor '{1}' deleted", oemSmartWallName, videoWallMonitorName);
            LogEntry_AuditVideoWallMonitorDeleted.Arguments = new string[] {oemSmartWallName, videoWallMonitorName};
            return LogEntry_AuditVideoWallMonitorDeleted;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "{0} monitor '{1}' renamed to '{2}'"
        /// </summary>
        public static LogEntryAudit AuditVideoWallMonitorRenamed(System.Guid videoWallMonitorId, string videoWallMonitorName, string newVideoWallMonitorName, string videoWallName, string oemSmartWallName, string userCredentials, string locationIPAddress)
        {
            // "{0} monitor '{1}' renamed to '{2}'"
            var LogEntry_AuditVideoWallMonitorRenamed = new LogEntryAudit(LogEntryId.AuditVideoWallMonitorRenamed, locationIPAddress, SourceType.Server, videoWallMonitorName, userCredentials, ResourceType.SmartWallMonitor, videoWallMonitorName, videoWallName, videoWallMonitorId.ToString(), AuditType.Management, AccessGranted.Granted);
            // The old monitor name goes to the constructor, the new name only to {2} and
            // Arguments: "Wall monitor 'Left' renamed to 'Right'".
            LogEntry_AuditVideoWallMonitorRenamed.Description = string.Format(CultureInfo.CurrentCulture, "{0} monitor '{1}' renamed to '{2}'", oemSmartWallName, videoWallMonitorName, newVideoWallMonitorName);
            // Three elements, new monitor name last.
            LogEntry_AuditVideoWallMonitorRenamed.Arguments = new string[] {oemSmartWallName, videoWallMonitorName, newVideoWallMonitorName};
            return LogEntry_AuditVideoWallMonitorRenamed;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "{0} monitor '{1}' edited"
        /// </summary>
        public static LogEntryAudit AuditVideoWallMonitorEdited(System.Guid videoWallMonitorId, string videoWallMonitorName, string videoWallName, string oemSmartWallName, string userCredentials, string locationIPAddress)
        {
            // "{0} monitor '{1}' edited"
            var LogEntry_AuditVideoWallMonitorEdited = new LogEntryAudit(LogEntryId.AuditVideoWallMonitorEdited, locationIPAddress, SourceType.Server, videoWallMonitorName, userCredentials, ResourceType.SmartWallMonitor, videoWallMonitorName, videoWallName, videoWallMonitorId.ToString(), AuditType.Management, AccessGranted.Granted);
            // Two placeholders; videoWallName is kept only as the enclosing name in the
            // constructor, so "Wall" and "Left" give "Wall monitor 'Left' edited".
            LogEntry_AuditVideoWallMonitorEdited.Description = string.Format(CultureInfo.CurrentCulture, "{0} monitor '{1}' edited", oemSmartWallName, videoWallMonitorName);
            LogEntry_AuditVideoWallMonitorEdited.Arguments = new string[] {oemSmartWallName, videoWallMonitorName};
            return LogEntry_AuditVideoWallMonitorEdited;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "{0} '{1}' edited"
        /// </summary>
        public static LogEntryAudit AuditVideoWallEdited(System.Guid videoWallId, string videoWallName, string managementServerName, string oemSmartWallName, string userCredentials, string locationIPAddress)
        {
            // "{0} '{1}' edited"
            var LogEntry_AuditVideoWallEdited = new LogEntryAudit(LogEntryId.AuditVideoWallEdited, locationIPAddress, SourceType.Server, videoWallName, userCredentials, ResourceType.SmartWall, videoWallName, managementServerName, videoWallId.ToString(), AuditType.Management, AccessGranted.Granted);
            // A wall-level edit uses managementServerName as the enclosing name, like creating,
            // deleting and renaming the wall, whereas preset and monitor methods use a wall or
            // monitor name there; "Wall" and "Lobby" give "Wall 'Lobby' edited".
            LogEntry_AuditVideoWallEdited.Description = string.Format(CultureInfo.CurrentCulture, "{0} '{1}' edited", oemSmartWallName, videoWallName);
            // Same two-element order as the wall create and delete methods.
            LogEntry_AuditVideoWallEdited.Arguments = new string[] {oemSmartWallName, videoWallName};
            return LogEntry_AuditVideoWallEdited;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "Map '{0}' created with this image '{1}'"
        /// </summary>
        public static LogEntryAudit AuditMapCreated(System.Guid mapId, string mapName, string imageFileName, string mapServerName, string userCredentials, string locationIPAddress)
        {
            // "Map '{0}' created with this image '{1}'"
            var LogEntry_AuditMapCreated = new LogEntryAudit(LogEntryId.AuditMapCreated, locationIPAddress, SourceType.Server, mapServerName, userCredentials, ResourceType.Map, mapServerName, mapServerName, mapId.ToString(), AuditType.Management, AccessGranted.Granted);
            // Map entries pass mapServerName into all three name positions of the constructor, so
            // the map's own name and the image file name are recorded only in Description and
            // Arguments; "Floor1" and "plan.png" give "Map 'Floor1' created with this image
            // 'plan.png'".
            LogEntry_AuditMapCreated.Description = string.Format(CultureInfo.CurrentCulture, "Map '{0}' created with this image '{1}'", mapName, imageFileName);
            // mapName then imageFileName, matching {0} and {1}.
            LogEntry_AuditMapCreated.Arguments = new string[] {mapName, imageFileName};
            return LogEntry_AuditMapCreated;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "Map '{0}' deleted"
        /// </summary>
        public static LogEntryAudit AuditMapDeleted(System.Guid mapId, string mapName, string mapServerName, string userCredentials, string locationIPAddress)
        {
            // "Map '{0}' deleted"
            var LogEntry_AuditMapDeleted = new LogEntryAudit(LogEntryId.AuditMapDeleted, locationIPAddress, SourceType.Server, mapServerName, userCredentials, ResourceType.Map, mapServerName, mapServerName, mapId.ToString(), AuditType.Management, AccessGranted.Granted);
            // One placeholder and a one-element Arguments; in the constructor, mapId as text is
            // the only value that identifies the map itself, since the name slots hold
            // mapServerName. "Floor1" gives "Map 'Floor1' deleted".
            LogEntry_AuditMapDeleted.Description = string.Format(CultureInfo.CurrentCulture, "Map '{0}' deleted", mapName);
            LogEntry_AuditMapDeleted.Arguments = new string[] {mapName};
            return LogEntry_AuditMapDeleted;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "Map image for map '{0}' replaced with this image '{1}'"
        /// </summary>
        public static LogEntryAudit AuditMapImageReplaced(System.Guid mapId, string mapName, string imageFileName, string mapServerName, string userCredentials, string locationIPAddress)
        {
            // "Map image for map '{0}' replaced with this image '{1}'"
            var LogEntry_AuditMapImageReplaced = new LogEntryAudit(LogEntryId.AuditMapImageReplaced, locationIPAddress, SourceType.Server, mapServerName, userCredentials, ResourceType.Map, mapServerName, mapServerName, mapId.ToString(), AuditType.Management, AccessGranted.Granted);
            // Same argument layout as AuditMapCreated with a different LogEntryId: "Floor1" and
            // "plan2.png" give "Map image for map 'Floor1' replaced with this image 'plan2.png'".
            LogEntry_AuditMapImageReplaced.Description = string.Format(CultureInfo.CurrentCulture, "Map image for map '{0}' replaced with this image '{1}'", mapName, imageFileName);
            LogEntry_AuditMapImageReplaced.Arguments = new string[] {mapName, imageFileName};
            return LogEntry_AuditMapImageReplaced;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "Map '{0}' renamed to '{1}'"
        /// </summary>
        public static LogEntryAudit AuditMapRenamed(System.Guid mapId, string mapName, string newMapName, string mapServerName, string userCredentials, string locationIPAddress)
        {
            // "Map '{0}' renamed to '{1}'"
            var LogEntry_AuditMapRenamed = new LogEntryAudit(LogEntryId.AuditMapRenamed, locationIPAddress, SourceType.Server, mapServerName, userCredentials, ResourceType.Map, mapServerName, mapServerName, mapId.ToString(), AuditType.Management, AccessGranted.Granted);
            // Old name fills {0} and new name {1}, e.g. "Map 'Floor1' renamed to 'Ground'"; as
            // with the other map methods neither name reaches the constructor.
            LogEntry_AuditMapRenamed.Description = string.Format(CultureInfo.CurrentCulture, "Map '{0}' renamed to '{1}'", mapName, newMapName);
            LogEntry_AuditMapRenamed.Arguments = new string[] {mapName, newMapName};
            return LogEntry_AuditMapRenamed;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "Hot zone link to map '{0}' created on '{1}'"
        /// </summary>
        public static LogEntryAudit AuditMapHotZoneLinkCreated(System.Guid mapId, string hotZoneMapName, string hostMapName, string mapServerName, string userCredentials, string locationIPAddress)
        {
            // "Hot zone link to map '{0}' created on '{1}'"
            var LogEntry_AuditMapHotZoneLinkCreated = new LogEntryAudit(LogEntryId.AuditMapHotZoneLinkCreated, locationIPAddress, SourceType.Server, mapServerName, userCredentials, ResourceType.Map, mapServerName, mapServerName, mapId.ToString(), AuditType.Management, AccessGranted.Granted);
            // The message names two maps while the entry carries the single mapId: hotZoneMapName
            // fills {0} and hostMapName {1}, so "Floor2" and "Floor1" give "Hot zone link to map
            // 'Floor2' created on 'Floor1'".
            LogEntry_AuditMapHotZoneLinkCreated.Description = string.Format(CultureInfo.CurrentCulture, "Hot zone link to map '{0}' created on '{1}'", hotZoneMapName, hostMapName);
            // Hot zone target first, host map second.
            LogEntry_AuditMapHotZoneLinkCreated.Arguments = new string[] {hotZoneMapName, hostMapName};
            return LogEntry_AuditMapHotZoneLinkCreated;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "Hot zone link to map '{0}' removed from '{1}'"
        /// </summary>
        public static LogEntryAudit AuditMapHotZoneLinkRemoved(System.Guid mapId, string hotZoneMapName, string hostMapName, string mapServerName, string userCredentials, string locationIPAddress)
        {
            // "Hot zone link to map '{0}' removed from '{1}'"
            var LogEntry_AuditMapHotZoneLinkRemoved = new LogEntryAudit(LogEntryId.AuditMapHotZoneLinkRemoved, locationIPAddress, SourceType.Server, mapServerName, userCredentials, ResourceType.Map, mapServerName, mapServerName, mapId.ToString(), AuditType.Management, AccessGranted.Granted);
            // Same two-map layout as the link-created method: "Hot zone link to map 'Floor2'
            // removed from 'Floor1'".
            LogEntry_AuditMapHotZoneLinkRemoved.Description = string.Format(CultureInfo.CurrentCulture, "Hot zone link to map '{0}' removed from '{1}'", hotZoneMapName, hostMapName);
            LogEntry_AuditMapHotZoneLinkRemoved.Arguments = new string[] {hotZoneMapName, hostMapName};
            return LogEntry_AuditMapHotZoneLinkRemoved;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "'{0}' placed on map '{1}'"
        /// </summary>
        public static LogEntryAudit AuditMapDeviceServerPlaced(System.Guid mapId, string mapName, string serverDeviceName, string mapServerName, string userCredentials, string locationIPAddress)
        {
            // "'{0}' placed on map '{1}'"
            var LogEntry_AuditMapDeviceServerPlaced = new LogEntryAudit(LogEntryId.AuditMapDeviceServerPlaced, locationIPAddress, SourceType.Server, mapServerName, userCredentials, ResourceType.Map, mapServerName, mapServerName, mapId.ToString(), AuditType.Management, AccessGranted.Granted);
            // Placeholder order again differs from parameter order: serverDeviceName fills {0} and
            // mapName {1}, so "Cam1" on "Floor1" gives "'Cam1' placed on map 'Floor1'".
            LogEntry_AuditMapDeviceServerPlaced.Description = string.Format(CultureInfo.CurrentCulture, "'{0}' placed on map '{1}'", serverDeviceName, mapName);
            // serverDeviceName first even though mapName comes first in the parameter list.
            LogEntry_AuditMapDeviceServerPlaced.Arguments = new string[] {serverDeviceName, mapName};
            return LogEntry_AuditMapDeviceServerPlaced;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "'{0}' removed from map '{1}'"
        /// </summary>
        public static LogEntryAudit AuditMapDeviceServerRemoved(System.Guid mapId, string mapName, string serverDeviceName, string mapServerName, string userCredentials, string locationIPAddress)
        {
            // "'{0}' removed from map '{1}'"
            var LogEntry_AuditMapDeviceServerRemoved = new LogEntryAudit(LogEntryId.AuditMapDeviceServerRemoved, locationIPAddress, SourceType.Server, mapServerName, userCredentials, ResourceType.Map, mapServerName, mapServerName, mapId.ToString(), AuditType.Management, AccessGranted.Granted);
            // Mirrors the placement method with the removal verb: "'Cam1' removed from map
            // 'Floor1'".
            LogEntry_AuditMapDeviceServerRemoved.Description = string.Format(CultureInfo.CurrentCulture, "'{0}' removed from map '{1}'", serverDeviceName, mapName);
            LogEntry_AuditMapDeviceServerRemoved.Arguments = new string[] {serverDeviceName, mapName};
            return LogEntry_AuditMapDeviceServerRemoved;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "The {0} profile '{1}' created."
        /// </summary>
        public static LogEntryAudit AuditClientProfileCreated(System.Guid clientProfileId, string oemClientName, string clientProfileName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // "The {0} profile '{1}' created."
            var LogEntry_AuditClientProfileCreated = new LogEntryAudit(LogEntryId.AuditClientProfileCreated, locationIPAddress, SourceType.Server, clientProfileName, userCredentials, ResourceType.ClientProfiles, clientProfileName, managementServerName, clientProfileId.ToString(), AuditType.Management, AccessGranted.Granted);
            // oemClientName fills {0} and clientProfileName {1}, so "Client" and "Operators" give
            // "The Client profile 'Operators' created."; these entries use
            // ResourceType.ClientProfiles with managementServerName as the enclosing name.
            LogEntry_AuditClientProfileCreated.Description = string.Format(CultureInfo.CurrentCulture, "The {0} profile '{1}' created.", oemClientName, clientProfileName);
            // oemClientName at index 0, profile name at index 1.
            LogEntry_AuditClientProfileCreated.Arguments = new string[] {oemClientName, clientProfileName};
            return LogEntry_AuditClientProfileCreated;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "Settings for the {0} profile '{1}' changed."
        /// </summary>
        public static LogEntryAudit AuditClientProfileEdited(System.Guid clientProfileId, string oemClientName, string clientProfileName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // "Settings for the {0} profile '{1}' changed."
            var LogEntry_AuditClientProfileEdited = new LogEntryAudit(LogEntryId.AuditClientProfileEdited, locationIPAddress, SourceType.Server, clientProfileName, userCredentials, ResourceType.ClientProfiles, clientProfileName, managementServerName, clientProfileId.ToString(), AuditType.Management, AccessGranted.Granted);
            // Same values as the create case in a different sentence: "Settings for the Client
            // profile 'Operators' changed.".
            LogEntry_AuditClientProfileEdited.Description = string.Format(CultureInfo.CurrentCulture, "Settings for the {0} profile '{1}' changed.", oemClientName, clientProfileName);
            LogEntry_AuditClientProfileEdited.Arguments = new string[] {oemClientName, clientProfileName};
            return LogEntry_AuditClientProfileEdited;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "The {0} profile '{1}' deleted."
        /// </summary>
        public static LogEntryAudit AuditClientProfileDeleted(System.Guid clientProfileId, string oemClientName, string clientProfileName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // "The {0} profile '{1}' deleted."
            var LogEntry_AuditClientProfileDeleted = new LogEntryAudit(LogEntryId.AuditClientProfileDeleted, locationIPAddress, SourceType.Server, clientProfileName, userCredentials, ResourceType.ClientProfiles, clientProfileName, managementServerName, clientProfileId.ToString(), AuditType.Management, AccessGranted.Granted);
            // "Client" and "Operators" give "The Client profile 'Operators' deleted.".
            LogEntry_AuditClientProfileDeleted.Description = string.Format(CultureInfo.CurrentCulture, "The {0} profile '{1}' deleted.", oemClientName, clientProfileName);
            LogEntry_AuditClientProfileDeleted.Arguments = new string[] {oemClientName, clientProfileName};
            return LogEntry_AuditClientProfileDeleted;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "The {0} profile '{1}' renamed to '{2}'."
        /// </summary>
        public static LogEntryAudit AuditClientProfileRenamed(System.Guid clientProfileId, string oemClientName, string clientProfileName, string newClientProfileName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // "The {0} profile '{1}' renamed to '{2}'."
            var LogEntry_AuditClientProfileRenamed = new LogEntryAudit(LogEntryId.AuditClientProfileRenamed, locationIPAddress, SourceType.Server, clientProfileName, userCredentials, ResourceType.ClientProfiles, clientProfileName, managementServerName, clientProfileId.ToString(), AuditType.Management, AccessGranted.Granted);
            // The old profile name goes to the constructor and {1}, the new one only to {2}: "The
            // Client profile 'Operators' renamed to 'Supervisors'.".
            LogEntry_AuditClientProfileRenamed.Description = string.Format(CultureInfo.CurrentCulture, "The {0} profile '{1}' renamed to '{2}'.", oemClientName, clientProfileName, newClientProfileName);
            // Three elements, new profile name last.
            LogEntry_AuditClientProfileRenamed.Arguments = new string[] {oemClientName, clientProfileName, newClientProfileName};
            return LogEntry_AuditClientProfileRenamed;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "The site '{0}' on '{1}' was added to the hierarchy."
        /// </summary>
        public static LogEntryAudit AuditSiteSlaveCreated(System.Guid slaveSiteId, string slaveSiteName, string slaveSiteAddress, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // "The site '{0}' on '{1}' was added to the hierarchy."
            var LogEntry_AuditSiteSlaveCreated = new LogEntryAudit(LogEntryId.AuditSiteSlaveCreated, locationIPAddress, SourceType.Server, slaveSiteName, userCredentials, ResourceType.FederatedArchitecture, slaveSiteName, managementServerName, slaveSiteId.ToString(), AuditType.Management, AccessGranted.Granted);
            // slaveSiteName fills {0} and slaveSiteAddress {1}, inserted as given, so "SiteB" and
            // "hostB" give "The site 'SiteB' on 'hostB' was added to the hierarchy."; site entries
            // use ResourceType.FederatedArchitecture.
            LogEntry_AuditSiteSlaveCreated.Description = string.Format(CultureInfo.CurrentCulture, "The site '{0}' on '{1}' was added to the hierarchy.", slaveSiteName, slaveSiteAddress);
            // The address is stored only here and in Description; the constructor receives the
            // site name and managementServerName.
            LogEntry_AuditSiteSlaveCreated.Arguments = new string[] {slaveSiteName, slaveSiteAddress};
            return LogEntry_AuditSiteSlaveCreated;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "The site '{0}' on '{1}' was detached from hierarchy."
        /// </summary>
        public static LogEntryAudit AuditSiteSlaveDeleted(System.Guid slaveSiteId, string slaveSiteName, string slaveSiteAddress, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // "The site '{0}' on '{1}' was detached from hierarchy."
            var LogEntry_AuditSiteSlaveDeleted = new LogEntryAudit(LogEntryId.AuditSiteSlaveDeleted, locationIPAddress, SourceType.Server, slaveSiteName, userCredentials, ResourceType.FederatedArchitecture, slaveSiteName, managementServerName, slaveSiteId.ToString(), AuditType.Management, AccessGranted.Granted);
            // Same values as the added case: "The site 'SiteB' on 'hostB' was detached from
            // hierarchy.".
            LogEntry_AuditSiteSlaveDeleted.Description = string.Format(CultureInfo.CurrentCulture, "The site '{0}' on '{1}' was detached from hierarchy.", slaveSiteName, slaveSiteAddress);
            LogEntry_AuditSiteSlaveDeleted.Arguments = new string[] {slaveSiteName, slaveSiteAddress};
            return LogEntry_AuditSiteSlaveDeleted;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "Site detached from hierarchy."
        /// </summary>
        public static LogEntryAudit AuditSiteMasterDeleted(System.Guid masterSiteId, string masterSiteName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // "Site detached from hierarchy."
            return new LogEntryAudit(LogEntryId.AuditSiteMasterDeleted, locationIPAddress, SourceType.Server, masterSiteName, userCredentials, ResourceType.FederatedArchitecture, masterSiteName, managementServerName, masterSiteId.ToString(), AuditType.Management, AccessGranted.Granted) {Description = "Site detached from hierarchy."};
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "The site administrator accepted the inclusion of the site {0} in the hierarchy under {1}."
        /// </summary>
        public static LogEntryAudit AuditSiteMasterAuthorized(System.Guid masterSiteId, string masterSiteName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // "The site administrator accepted the inclusion of the site {0} in the hierarchy under {1}."
            var LogEntry_AuditSiteMasterAuthorized = new LogEntryAudit(LogEntryId.AuditSiteMasterAuthorized, locationIPAddress, SourceType.Server, masterSiteName, userCredentials, ResourceType.FederatedArchitecture, masterSiteName, managementServerName, masterSiteId.ToString(), AuditType.Management, AccessGranted.Granted);
            // managementServerName fills {0} and masterSiteName {1}, the reverse of the parameter
            // order, and this template does not quote them: "Child" and "Parent" give
            // "...inclusion of the site Child in the hierarchy under Parent.".
            LogEntry_AuditSiteMasterAuthorized.Description = string.Format(CultureInfo.CurrentCulture, "The site administrator accepted the inclusion of the site {0} in the hierarchy under {1}.", managementServerName, masterSiteName);
            // Arguments keeps the same reversed order, so element 0 is managementServerName, not
            // masterSiteName.
            LogEntry_AuditSiteMasterAuthorized.Arguments = new string[] {managementServerName, masterSiteName};
            return LogEntry_AuditSiteMasterAuthorized;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "The site administrator denied the inclusion of the site {0} in the hierarchy under {1}."
        /// </summary>
        public static LogEntryAudit AuditSiteMasterAuthorizedDenied(System.Guid masterSiteId, string masterSiteName, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // "The site administrator denied the inclusion of the site {0} in the hierarchy under {1}."
            var LogEntry_AuditSiteMasterAuthorizedDenied = new LogEntryAudit(LogEntryId.AuditSiteMasterAuthorizedDenied, locationIPAddress, SourceType.Server, masterSiteName, userCredentials, ResourceType.FederatedArchitecture, masterSiteName, managementServerName, masterSiteId.ToString(), AuditType.Management, AccessGranted.Denied);
            // The message layout matches the accepted case; the difference lies in the constructor
            // above, which passes AccessGranted.Denied, the only method in this class that does.
            LogEntry_AuditSiteMasterAuthorizedDenied.Description = string.Format(CultureInfo.CurrentCulture, "The site administrator denied the inclusion of the site {0} in the hierarchy under {1}.", managementServerName, masterSiteName);
            // managementServerName at index 0, masterSiteName at index 1, as in the accepted case.
            LogEntry_AuditSiteMasterAuthorizedDenied.Arguments = new string[] {managementServerName, masterSiteName};
            return LogEntry_AuditSiteMasterAuthorizedDenied;
        }
        
        /// <summary>
        /// Generated Method
        /// Description: "Surveillance system '{0}' renamed to '{1}'."
        /// </summary>
        public static LogEntryAudit AuditSiteRenamed(System.Guid siteId, string managementServerName, string newManagementServerName, string userCredentials, string locationIPAddress)
        {
            // "Surveillance system '{0}' renamed to '{1}'."
            var LogEntry_AuditSiteRenamed = new LogEntryAudit(LogEntryId.AuditSiteRenamed, locationIPAddress, SourceType.Server, newManagementServerName, userCredentials, ResourceType.ManagementServer, newManagementServerName, newManagementServerName, siteId.ToString(), AuditType.Management, AccessGranted.Granted);
            // The constructor receives newManagementServerName in all three name positions
            // together with ResourceType.ManagementServer, so the old name survives only in
            // Description and Arguments: "A" and "B" give "Surveillance system 'A' renamed to
            // 'B'.".
            LogEntry_AuditSiteRenamed.Description = string.Format(CultureInfo.CurrentCulture, "Surveillance system '{0}' renamed to '{1}'.", managementServerName, newManagementServerName);
            // Old name first, new name second, matching the template.
            LogEntry_AuditSiteRenamed.Arguments = new string[] {managementServerName, newManagementServerName};
            // Like every method here, returns a newly built entry and leaves recording it to the
            // caller.
            return LogEntry_AuditSiteRenamed;
        }
    }
}
