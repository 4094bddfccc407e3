using System;
using System.Globalization;
using System.Linq;

using VideoOS.Utilities.Validation;
using VideoOS.Shared.Log;

namespace VideoOS.RemoteClient.Application.Managers.AuditLog.ServerLogBodies
{
    /// <summary>
    /// Base class which allows a caller to create their own <see cref="AuditServerLogsBody"/>.
    /// </summary>
    public class AuditServerLogsBody
    {
        /// <summary>
        /// Internal setters let only the derived bodies in this assembly fill in the log type and
        /// localized description.
        /// </summary>
        internal string LogType { get; set; }

        /// <summary>
        /// Identifies the type of audit.
        /// </summary>
        public string LogEntryId { get; }

        internal string Description { get; set; }

        /// <summary>
        /// Identifies the level of this log entry.
        /// </summary>
        public LogLevel LogLevel { get; }

        /// <summary>
        /// The ID of the resource that triggered the audit, e.g. camera or microphone
        /// </summary>
        public string ResourceId { get; set; }

        /// <summary>
        /// The display name of the resource that triggered the audit log entry, e.g. a camera or microphone
        /// </summary>
        public string ResourceName { get; set; }

        /// <summary>
        /// The type of <see cref="ResourceId"/> that triggered the audit log entry.
        /// </summary>
        public ResourceType ResourceType { get; }

        /// <summary>
        /// Identifies the location of the source for the audit.
        /// </summary>
        public string ResourceLocation { get; set; }

        /// <summary>
        /// Identifies both the user, client IP and host name.
        /// </summary>
        public string UserCredentials { get; set; }

        /// <summary>
        /// Identifies the type of audit the entry pertains to.
        /// </summary>
        public AuditType AuditType { get; }

        /// <summary>
        /// Identifies if the <see cref="AuditType"/> was granted or denied.
        /// </summary>
        public AccessGranted AccessGranted { get; }

        /// <summary>
        /// Identifies the server's ID associated with the audit log.
        /// </summary>
        public Guid ServerId { get; }

        /// <summary>
        ///  Creates an instance of AuditServerLogsBody with all the required parameters.
        ///  Allows caller to create their own AuditServerLogsBody.
        /// </summary>
        /// <param name="logEntryId">Identifies the type of audit.</param>
        /// <param name="logLevel">Identifies the log level.</param>
        /// <param name="auditType">Identifies the type of audit the entry pertains to.</param>
        /// <param name="resourceType">The type of <see cref="ResourceId"/> that triggered the audit log entry.</param>
        /// <param name="accessGranted">Identifies if the <see cref="AuditType"/> was granted or denied.</param>
        /// <param name="serverId">Identifies the server's ID associated with the audit log.</param>
        public AuditServerLogsBody([VideoOS.UI.Common.WPF.Annotations.NotNull] string logEntryId, LogLevel logLevel, AuditType auditType, ResourceType resourceType, AccessGranted accessGranted, Guid serverId)
        {
            // The entry id is the only argument checked; the enums and server id are stored as
            // given.
            logEntryId.NullCheck(string.Empty);

            LogEntryId = logEntryId;
            LogLevel = logLevel;
            AuditType = auditType;
            ResourceType = resourceType;
            AccessGranted = accessGranted;
            ServerId = serverId;
        }
    }

    /// <summary>
    /// Entry for adding a PTZ preset; the preset name fills the localized template.
    /// </summary>
    internal class AuditServerLogsBodyAddPtzPreset : AuditServerLogsBody
    {
        public AuditServerLogsBodyAddPtzPreset(string resourceId, string resourceName, string resourceLocation, string ptzPresetName, Guid serverId) : base("AuditAddPtzPreset", VideoOS.RemoteClient.Application.Managers.AuditLog.LogLevel.Info, AuditType.PTZPresets, ResourceType.PTZPreset, AccessGranted.Granted, serverId)
        {
            ResourceId = resourceId;
            ResourceName = resourceName;
            ResourceLocation = resourceLocation;

            // The culture comes from the server the entry is sent to, so the text follows that
            // server's audit log language, not the client UI.
            var culture = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetAuditLogCulture(serverId);
            var descriptionTemplate = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetLocalizedString("AddPtzPreset", culture);
            // The template must use only {0}; a higher index would make string.Format throw
            // FormatException here, in the constructor.
            Description = string.Format(culture, descriptionTemplate, ptzPresetName);
        }
    }

    /// <summary>
    /// <see cref="AuditServerLogsBody"/> for Audit Log Entry Type: AuditUserCameraSnapshot.
    /// Generated when user export a snapshot from a live or playback video.
    /// </summary>
    public class AuditServerLogsBodyCameraSnapshot : AuditServerLogsBody
    {
        /// <summary>
        /// Snapshot date time
        /// </summary>
        public string ImageDateTime { get; }

        /// <summary>
        /// <see cref="AuditServerLogsBody"/> for ReportType = UserCameraSnapshot
        /// </summary>
        /// <param name="resourceId">The ID of the resource that triggered the audit log entry, e.g. a camera or microphone</param>
        /// <param name="resourceName">The display name of the resource that triggered the audit log entry, e.g. a camera or microphone</param>
        /// <param name="resourceLocation">Identifies the location of the source for the audit.</param>
        /// <param name="imageDateTime">The snapshot date time</param>
        /// <param name="serverId">Identifies the server's ID associated with the audit log.</param>
        public AuditServerLogsBodyCameraSnapshot(string resourceId,
        string resourceName,
        string resourceLocation,
        string imageDateTime, Guid serverId) : base("AuditUserCameraSnapshot", LogLevel.Info, AuditType.CameraSnapshot, ResourceType.Camera, AccessGranted.Granted, serverId)
        {
            // The snapshot time is kept as given and also put into the description as {0}.
            ResourceId = resourceId;
            ResourceName = resourceName;
            ResourceLocation = resourceLocation;
            ImageDateTime = imageDateTime;

            var culture = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetAuditLogCulture(serverId);
            var descriptionTemplate = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetLocalizedString("CameraSnapshot", culture);
            // imageDateTime is passed as an already formatted string, so culture does not change
            // how the time reads.
            Description = string.Format(culture, descriptionTemplate, imageDateTime);
        }
    }

    /// <summary>
    /// Entry for deleting a PTZ preset, built the same way as the add entry.
    /// </summary>
    internal class AuditServerLogsBodyDeletePtzPreset : AuditServerLogsBody
    {
        public AuditServerLogsBodyDeletePtzPreset(string resourceId, string resourceName, string resourceLocation, string ptzPresetName, Guid serverId) : base("AuditDeletePtzPreset", VideoOS.RemoteClient.Application.Managers.AuditLog.LogLevel.Info, AuditType.PTZPresets, ResourceType.PTZPreset, AccessGranted.Granted, serverId)
        {
            ResourceId = resourceId;
            ResourceName = resourceName;
            ResourceLocation = resourceLocation;

            var culture = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetAuditLogCulture(serverId);
            var descriptionTemplate = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetLocalizedString("DeletePtzPreset", culture);
            Description = string.Format(culture, descriptionTemplate, ptzPresetName);
        }
    }

    /// <summary>
    /// <see cref="AuditServerLogsBody"/> for Audit Log Entry Type: AuditExportBegun.
    /// Generated when user export begins
    /// </summary>
    public class AuditServerLogsBodyExportBegun : AuditServerLogsBody
    {
        /// <summary>
        /// <see cref="AuditServerLogsBody"/> for ReportType = ExportBegun
        /// </summary>
        /// <param name="serverName">Identifies the location of the source for the audit.</param>
        /// <param name="exportName">Export name</param>
        /// <param name="intervalStartTime">Export search filter start time</param>
        /// <param name="intervalEndTime">Export search filter end time</param>
        /// <param name="exportToPath">Export location which user has input.</param>
        /// <param name="exportToOptics">Export to optical which user has input.</param>
        /// <param name="productName">Export application name</param>
        /// <param name="playerFormatDataIncludeFormat">Whether this format is included in export: true/false; Not applicable: ""</param>
        /// <param name="playerFormatDataEncryptData">Whether this format encrypts data: true/false; Not applicable: ""</param>
        /// <param name="playerFormatDataLockForReExport">Whether this format locks for re-export: true/false; Not applicable: ""</param>
        /// <param name="playerFormatDataHasComment">Whether this format has comment: true/false; Not applicable: ""</param>
        /// <param name="playerFormatDataSignData">Whether this format signs data: true/false; Not applicable: ""</param>
        /// <param name="videoClipFormatDataIncludeFormat">VideoClipFormat include format: true/false; Not applicable: ""</param>
        /// <param name="videoClipMergedFormatDataIncludeFormat">VideoClipMergedFormat include format: true/false; Not applicable: ""</param>
        /// <param name="stillImageFormatDataIncludeFormat">StillImageFormat include format: true/false; Not applicable: ""</param>
        /// <param name="deviceName1">Camera name</param>
        /// <param name="deviceName2">Camera name</param>
        /// <param name="deviceName3">Camera name</param>
        /// <param name="deviceName4">Camera name</param>
        /// <param name="deviceName5">Camera name</param>
        /// <param name="deviceName6">Camera name</param>
        /// <param name="deviceName7">Camera name</param>
        /// <param name="deviceName8">Camera name</param>
        /// <param name="deviceName9">Camera name</param>
        /// <param name="deviceName10">Camera name</param>
        /// <param name="deviceName11">Camera name</param>
        /// <param name="deviceName12">Camera name</param>
        /// <param name="deviceName13">Camera name</param>
        /// <param name="deviceName14">Camera name</param>
        /// <param name="deviceName15">Camera name</param>
        /// <param name="deviceName16">Camera name</param>
        /// <param name="deviceName17">Camera name</param>
        /// <param name="deviceName18">Camera name</param>
        /// <param name="deviceName19">Camera name</param>
        /// <param name="deviceName20">Camera name</param>
        /// <param name="deviceName21">Camera name</param>
        /// <param name="deviceName22">Camera name</param>
        /// <param name="deviceName23">Camera name</param>
        /// <param name="deviceName24">Camera name</param>
        /// <param name="deviceName25">Camera name</param>
        /// <param name="deviceName26">Camera name</param>
        /// <param name="deviceName27">Camera name</param>
        /// <param name="deviceName28">Camera name</param>
        /// <param name="deviceName29">Camera name</param>
        /// <param name="deviceName30">Camera name</param>
        /// <param name="serverId">Identifies the server's ID associated with the audit log.</param>
        public AuditServerLogsBodyExportBegun(
            string serverName,
            string exportName,
            DateTime intervalStartTime,
            DateTime intervalEndTime,
            string exportToPath,
            string exportToOptics,
            string productName,
            string playerFormatDataIncludeFormat,
            string playerFormatDataEncryptData,
            string playerFormatDataLockForReExport,
            string playerFormatDataHasComment,
            string playerFormatDataSignData,
            string videoClipFormatDataIncludeFormat,
            string videoClipMergedFormatDataIncludeFormat,
            string stillImageFormatDataIncludeFormat,
            string deviceName1,
            string deviceName2,
            string deviceName3,
            string deviceName4,
            string deviceName5,
            string deviceName6,
            string deviceName7,
            string deviceName8,
            string deviceName9,
            string deviceName10,
            string deviceName11,
            string deviceName12,
            string deviceName13,
            string deviceName14,
            string deviceName15,
            string deviceName16,
            string deviceName17,
            string deviceName18,
            string deviceName19,
            string deviceName20,
            string deviceName21,
            string deviceName22,
            string deviceName23,
            string deviceName24,
            string deviceName25,
            string deviceName26,
            string deviceName27,
            string deviceName28,
            string deviceName29,
            string deviceName30, Guid serverId) : base("AuditExportBegun", LogLevel.Info, AuditType.Export, ResourceType.Export, AccessGranted.Granted, serverId)
        {

            // Exports do not name a single resource, so id and name are empty and the server name
            // stands in as location.
            ResourceId = String.Empty;
            ResourceName = String.Empty;
            ResourceLocation = serverName;


            // Template arguments run {0} export name, {1}-{2} interval, {3}-{4} targets, {5}
            // product, {6}-{13} format flags, {14}-{43} device names; 44 values in all.
            var culture = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetAuditLogCulture(serverId);
            var descriptionTemplate = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetLocalizedString("ExportBegun", culture);
            // All thirty device slots are always passed, so an export of fewer cameras gives empty
            // or null names in the unused slots rather than a shorter argument list.
            Description = string.Format(
                    culture,
                    descriptionTemplate,
                    exportName,
                    LogServiceManager.DateTimeToLogText(intervalStartTime),
                    LogServiceManager.DateTimeToLogText(intervalEndTime),
                    exportToPath,
                    exportToOptics,
                    productName,
                    playerFormatDataIncludeFormat,
                    playerFormatDataEncryptData,
                    playerFormatDataLockForReExport,
                    playerFormatDataHasComment,
                    playerFormatDataSignData,
                    videoClipFormatDataIncludeFormat,
                    videoClipMergedFormatDataIncludeFormat,
                    stillImageFormatDataIncludeFormat,
                    deviceName1, deviceName2, deviceName3, deviceName4, deviceName5,
                    deviceName6, deviceName7, deviceName8, deviceName9, deviceName10,
                    deviceName11, deviceName12, deviceName13, deviceName14, deviceName15,
                    deviceName16, deviceName17, deviceName18, deviceName19, deviceName20,
                    deviceName21, deviceName22, deviceName23, deviceName24, deviceName25,
                    deviceName26, deviceName27, deviceName28, deviceName29, deviceName30);
        }
    }

    /// <summary>
    /// <see cref="AuditServerLogsBody"/> for Audit Log Entry Type: AuditExportCanceled.
    /// Generated when export by user is cancelled.
    /// </summary>
    public class AuditServerLogsBodyExportCanceled : AuditServerLogsBody
    {
        /// <summary>
        /// <see cref="AuditServerLogsBody"/> for ReportType = ExportCancelled
        /// </summary>
        /// <param name="serverName">Identifies the location of the source for the audit.</param>
        /// <param name="exportName">Export name</param>
        /// <param name="intervalStartTime">Export search filter start time</param>
        /// <param name="intervalEndTime">Export search filter end time</param>
        /// <param name="exportToPath">Export location which user has input.</param>
        /// <param name="exportToOptics">Export to optical which user has input.</param>
        /// <param name="productName">Export application name</param>
        /// <param name="playerFormatDataIncludeFormat">Whether this format is included in export: true/false; Not applicable: ""</param>
        /// <param name="playerFormatDataEncryptData">Whether this format encrypts data: true/false; Not applicable: ""</param>
        /// <param name="playerFormatDataLockForReExport">Whether this format locks for re-export: true/false; Not applicable: ""</param>
        /// <param name="playerFormatDataHasComment">Whether this format has comment: true/false; Not applicable: ""</param>
        /// <param name="playerFormatDataSignData">Whether this format signs data: true/false; Not applicable: ""</param>
        /// <param name="videoClipFormatDataIncludeFormat">VideoClipFormat include format: true/false; Not applicable: ""</param>
        /// <param name="videoClipMergedFormatDataIncludeFormat">VideoClipMergedFormat include format: true/false; Not applicable: ""</param>
        /// <param name="stillImageFormatDataIncludeFormat">StillImageFormat include format: true/false; Not applicable: ""</param>
        /// <param name="deviceName1">Camera name</param>
        /// <param name="deviceName2">Camera name</param>
        /// <param name="deviceName3">Camera name</param>
        /// <param name="deviceName4">Camera name</param>
        /// <param name="deviceName5">Camera name</param>
        /// <param name="deviceName6">Camera name</param>
        /// <param name="deviceName7">Camera name</param>
        /// <param name="deviceName8">Camera name</param>
        /// <param name="deviceName9">Camera name</param>
        /// <param name="deviceName10">Camera name</param>
        /// <param name="deviceName11">Camera name</param>
        /// <param name="deviceName12">Camera name</param>
        /// <param name="deviceName13">Camera name</param>
        /// <param name="deviceName14">Camera name</param>
        /// <param name="deviceName15">Camera name</param>
        /// <param name="deviceName16">Camera name</param>
        /// <param name="deviceName17">Camera name</param>
        /// <param name="deviceName18">Camera name</param>
        /// <param name="deviceName19">Camera name</param>
        /// <param name="deviceName20">Camera name</param>
        /// <param name="deviceName21">Camera name</param>
        /// <param name="deviceName22">Camera name</param>
        /// <param name="deviceName23">Camera name</param>
        /// <param name="deviceName24">Camera name</param>
        /// <param name="deviceName25">Camera name</param>
        /// <param name="deviceName26">Camera name</param>
        /// <param name="deviceName27">Camera name</param>
        /// <param name="deviceName28">Camera name</param>
        /// <param name="deviceName29">Camera name</param>
        /// <param name="deviceName30">Camera name</param>
        /// <param name="serverId">Identifies the server's ID associated with the audit log.</param>
        public AuditServerLogsBodyExportCanceled(
            string serverName,
            string exportName,
            DateTime intervalStartTime,
            DateTime intervalEndTime,
            string exportToPath,
            string exportToOptics,
            string productName,
            string playerFormatDataIncludeFormat,
            string playerFormatDataEncryptData,
            string playerFormatDataLockForReExport,
            string playerFormatDataHasComment,
            string playerFormatDataSignData,
            string videoClipFormatDataIncludeFormat,
            string videoClipMergedFormatDataIncludeFormat,
            string stillImageFormatDataIncludeFormat,
            string deviceName1,
            string deviceName2,
            string deviceName3,
            string deviceName4,
            string deviceName5,
            string deviceName6,
            string deviceName7,
            string deviceName8,
            string deviceName9,
            string deviceName10,
            string deviceName11,
            string deviceName12,
            string deviceName13,
            string deviceName14,
            string deviceName15,
            string deviceName16,
            string deviceName17,
            string deviceName18,
            string deviceName19,
            string deviceName20,
            string deviceName21,
            string deviceName22,
            string deviceName23,
            string deviceName24,
            string deviceName25,
            string deviceName26,
            string deviceName27,
            string deviceName28,
            string deviceName29,
            string deviceName30, Guid serverId) : base("AuditExportCanceled", LogLevel.Error, AuditType.Export, ResourceType.Export, AccessGranted.Granted, serverId)
        {
            // Cancelled exports are logged at Error level but still as granted access.
            ResourceId = String.Empty;
            ResourceName = String.Empty;
            ResourceLocation = serverName;

            // Argument order must match the ExportCanceled template, which shares the 44-slot
            // layout of the other export entries.
            var culture = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetAuditLogCulture(serverId);
            var descriptionTemplate = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetLocalizedString("ExportCanceled", culture);
            Description = string.Format(
                    culture,
                    descriptionTemplate,
                    exportName,
                    LogServiceManager.DateTimeToLogText(intervalStartTime),
                    LogServiceManager.DateTimeToLogText(intervalEndTime),
                    exportToPath,
                    exportToOptics,
                    productName,
                    playerFormatDataIncludeFormat,
                    playerFormatDataEncryptData,
                    playerFormatDataLockForReExport,
                    playerFormatDataHasComment,
                    playerFormatDataSignData,
                    videoClipFormatDataIncludeFormat,
                    videoClipMergedFormatDataIncludeFormat,
                    stillImageFormatDataIncludeFormat,
                    deviceName1, deviceName2, deviceName3, deviceName4, deviceName5,
                    deviceName6, deviceName7, deviceName8, deviceName9, deviceName10,
                    deviceName11, deviceName12, deviceName13, deviceName14, deviceName15,
                    deviceName16, deviceName17, deviceName18, deviceName19, deviceName20,
                    deviceName21, deviceName22, deviceName23, deviceName24, deviceName25,
                    deviceName26, deviceName27, deviceName28, deviceName29, deviceName30);
        }
    }

    /// <summary>
    /// <see cref="AuditServerLogsBody"/> for Audit Log Entry Type: AuditExportCompleted.
    /// Generated when user export is completed.
    /// </summary>
    public class AuditServerLogsBodyExportCompleted : AuditServerLogsBody
    {
        /// <summary>
        /// <see cref="AuditServerLogsBody"/> for ReportType = ExportCompleted
        /// </summary>
        /// <param name="serverName">Identifies the location of the source for the audit.</param>
        /// <param name="exportName">Export name</param>
        /// <param name="intervalStartTime">Export search filter start time</param>
        /// <param name="intervalEndTime">Export search filter end time</param>
        /// <param name="exportToPath">Export location which user has input.</param>
        /// <param name="exportToOptics">Export to optical which user has input.</param>
        /// <param name="productName">Export application name</param>
        /// <param name="playerFormatDataIncludeFormat">Whether this format is included in export: true/false; Not applicable: ""</param>
        /// <param name="playerFormatDataEncryptData">Whether this format encrypts data: true/false; Not applicable: ""</param>
        /// <param name="playerFormatDataLockForReExport">Whether this format locks for re-export: true/false; Not applicable: ""</param>
        /// <param name="playerFormatDataHasComment">Whether this format has comment: true/false; Not applicable: ""</param>
        /// <param name="playerFormatDataSignData">Whether this format signs data: true/false; Not applicable: ""</param>
        /// <param name="videoClipFormatDataIncludeFormat">VideoClipFormat include format: true/false; Not applicable: ""</param>
        /// <param name="videoClipMergedFormatDataIncludeFormat">VideoClipMergedFormat include format: true/false; Not applicable: ""</param>
        /// <param name="stillImageFormatDataIncludeFormat">StillImageFormat include format: true/false; Not applicable: ""</param>
        /// <param name="deviceName1">Camera name</param>
        /// <param name="deviceName2">Camera name</param>
        /// <param name="deviceName3">Camera name</param>
        /// <param name="deviceName4">Camera name</param>
        /// <param name="deviceName5">Camera name</param>
        /// <param name="deviceName6">Camera name</param>
        /// <param name="deviceName7">Camera name</param>
        /// <param name="deviceName8">Camera name</param>
        /// <param name="deviceName9">Camera name</param>
        /// <param name="deviceName10">Camera name</param>
        /// <param name="deviceName11">Camera name</param>
        /// <param name="deviceName12">Camera name</param>
        /// <param name="deviceName13">Camera name</param>
        /// <param name="deviceName14">Camera name</param>
        /// <param name="deviceName15">Camera name</param>
        /// <param name="deviceName16">Camera name</param>
        /// <param name="deviceName17">Camera name</param>
        /// <param name="deviceName18">Camera name</param>
        /// <param name="deviceName19">Camera name</param>
        /// <param name="deviceName20">Camera name</param>
        /// <param name="deviceName21">Camera name</param>
        /// <param name="deviceName22">Camera name</param>
        /// <param name="deviceName23">Camera name</param>
        /// <param name="deviceName24">Camera name</param>
        /// <param name="deviceName25">Camera name</param>
        /// <param name="deviceName26">Camera name</param>
        /// <param name="deviceName27">Camera name</param>
        /// <param name="deviceName28">Camera name</param>
        /// <param name="deviceName29">Camera name</param>
        /// <param name="deviceName30">Camera name</param>
        /// <param name="serverId">Identifies the server's ID associated with the audit log.</param>
        public AuditServerLogsBodyExportCompleted(
            string serverName,
            string exportName,
            DateTime intervalStartTime,
            DateTime intervalEndTime,
            string exportToPath,
            string exportToOptics,
            string productName,
            string playerFormatDataIncludeFormat,
            string playerFormatDataEncryptData,
            string playerFormatDataLockForReExport,
            string playerFormatDataHasComment,
            string playerFormatDataSignData,
            string videoClipFormatDataIncludeFormat,
            string videoClipMergedFormatDataIncludeFormat,
            string stillImageFormatDataIncludeFormat,
            string deviceName1,
            string deviceName2,
            string deviceName3,
            string deviceName4,
            string deviceName5,
            string deviceName6,
            string deviceName7,
            string deviceName8,
            string deviceName9,
            string deviceName10,
            string deviceName11,
            string deviceName12,
            string deviceName13,
            string deviceName14,
            string deviceName15,
            string deviceName16,
            string deviceName17,
            string deviceName18,
            string deviceName19,
            string deviceName20,
            string deviceName21,
            string deviceName22,
            string deviceName23,
            string deviceName24,
            string deviceName25,
            string deviceName26,
            string deviceName27,
            string deviceName28,
            string deviceName29,
            string deviceName30, Guid serverId) : base("AuditExportCompleted", LogLevel.Info, AuditType.Export, ResourceType.Export, AccessGranted.Granted, serverId)
        {
            // Only the completed export is logged at Info; the canceled, denied and failed ones
            // use Error.
            ResourceId = String.Empty;
            ResourceName = String.Empty;
            ResourceLocation = serverName;

            // Argument order must match the ExportCompleted template, in the same 44-slot layout.
            var culture = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetAuditLogCulture(serverId);
            var descriptionTemplate = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetLocalizedString("ExportCompleted", culture);
            Description = string.Format(
                    culture,
                    descriptionTemplate,
                    exportName,
                    LogServiceManager.DateTimeToLogText(intervalStartTime),
                    LogServiceManager.DateTimeToLogText(intervalEndTime),
                    exportToPath,
                    exportToOptics,
                    productName,
                    playerFormatDataIncludeFormat,
                    playerFormatDataEncryptData,
                    playerFormatDataLockForReExport,
                    playerFormatDataHasComment,
                    playerFormatDataSignData,
                    videoClipFormatDataIncludeFormat,
                    videoClipMergedFormatDataIncludeFormat,
                    stillImageFormatDataIncludeFormat,
                    deviceName1, deviceName2, deviceName3, deviceName4, deviceName5,
                    deviceName6, deviceName7, deviceName8, deviceName9, deviceName10,
                    deviceName11, deviceName12, deviceName13, deviceName14, deviceName15,
                    deviceName16, deviceName17, deviceName18, deviceName19, deviceName20,
                    deviceName21, deviceName22, deviceName23, deviceName24, deviceName25,
                    deviceName26, deviceName27, deviceName28, deviceName29, deviceName30);
        }
    }

    /// <summary>
    /// <see cref="AuditServerLogsBody"/> for Audit Log Entry Type: AuditExportDenied.
    /// Generated when user export is denied.
    /// </summary>
    public class AuditServerLogsBodyExportDenied : AuditServerLogsBody
    {
        /// <summary>
        /// <see cref="AuditServerLogsBody"/> for ReportType = ExportDenied
        /// </summary>
        /// <param name="serverName">Identifies the location of the source for the audit.</param>
        /// <param name="exportName">Export name</param>
        /// <param name="intervalStartTime">Export search filter start time</param>
        /// <param name="intervalEndTime">Export search filter end time</param>
        /// <param name="exportToPath">Export location which user has input.</param>
        /// <param name="exportToOptics">Export to optical which user has input.</param>
        /// <param name="productName">Export application name</param>
        /// <param name="playerFormatDataIncludeFormat">Whether this format is included in export: true/false; Not applicable: ""</param>
        /// <param name="playerFormatDataEncryptData">Whether this format encrypts data: true/false; Not applicable: ""</param>
        /// <param name="playerFormatDataLockForReExport">Whether this format locks for re-export: true/false; Not applicable: ""</param>
        /// <param name="playerFormatDataHasComment">Whether this format has comment: true/false; Not applicable: ""</param>
        /// <param name="playerFormatDataSignData">Whether this format signs data: true/false; Not applicable: ""</param>
        /// <param name="videoClipFormatDataIncludeFormat">VideoClipFormat include format: true/false; Not applicable: ""</param>
        /// <param name="videoClipMergedFormatDataIncludeFormat">VideoClipMergedFormat include format: true/false; Not applicable: ""</param>
        /// <param name="stillImageFormatDataIncludeFormat">StillImageFormat include format: true/false; Not applicable: ""</param>
        /// <param name="deviceName1">Camera name</param>
        /// <param name="deviceName2">Camera name</param>
        /// <param name="deviceName3">Camera name</param>
        /// <param name="deviceName4">Camera name</param>
        /// <param name="deviceName5">Camera name</param>
        /// <param name="deviceName6">Camera name</param>
        /// <param name="deviceName7">Camera name</param>
        /// <param name="deviceName8">Camera name</param>
        /// <param name="deviceName9">Camera name</param>
        /// <param name="deviceName10">Camera name</param>
        /// <param name="deviceName11">Camera name</param>
        /// <param name="deviceName12">Camera name</param>
        /// <param name="deviceName13">Camera name</param>
        /// <param name="deviceName14">Camera name</param>
        /// <param name="deviceName15">Camera name</param>
        /// <param name="deviceName16">Camera name</param>
        /// <param name="deviceName17">Camera name</param>
        /// <param name="deviceName18">Camera name</param>
        /// <param name="deviceName19">Camera name</param>
        /// <param name="deviceName20">Camera name</param>
        /// <param name="deviceName21">Camera name</param>
        /// <param name="deviceName22">Camera name</param>
        /// <param name="deviceName23">Camera name</param>
        /// <param name="deviceName24">Camera name</param>
        /// <param name="deviceName25">Camera name</param>
        /// <param name="deviceName26">Camera name</param>
        /// <param name="deviceName27">Camera name</param>
        /// <param name="deviceName28">Camera name</param>
        /// <param name="deviceName29">Camera name</param>
        /// <param name="deviceName30">Camera name</param>
        /// <param name="serverId">Identifies the server's ID associated with the audit log.</param>
        public AuditServerLogsBodyExportDenied(
            string serverName,
            string exportName,
            DateTime intervalStartTime,
            DateTime intervalEndTime,
            string exportToPath,
            string exportToOptics,
            string productName,
            string playerFormatDataIncludeFormat,
            string playerFormatDataEncryptData,
            string playerFormatDataLockForReExport,
            string playerFormatDataHasComment,
            string playerFormatDataSignData,
            string videoClipFormatDataIncludeFormat,
            string videoClipMergedFormatDataIncludeFormat,
            string stillImageFormatDataIncludeFormat,
            string deviceName1,
            string deviceName2,
            string deviceName3,
            string deviceName4,
            string deviceName5,
            string deviceName6,
            string deviceName7,
            string deviceName8,
            string deviceName9,
            string deviceName10,
            string deviceName11,
            string deviceName12,
            string deviceName13,
            string deviceName14,
            string deviceName15,
            string deviceName16,
            string deviceName17,
            string deviceName18,
            string deviceName19,
            string deviceName20,
            string deviceName21,
            string deviceName22,
            string deviceName23,
            string deviceName24,
            string deviceName25,
            string deviceName26,
            string deviceName27,
            string deviceName28,
            string deviceName29,
            string deviceName30, Guid serverId) : base("AuditExportDenied", LogLevel.Error, AuditType.Export, ResourceType.Export, AccessGranted.Denied, serverId)
        {
            // Denied is the only export entry that records AccessGranted.Denied.
            ResourceId = String.Empty;
            ResourceName = String.Empty;
            ResourceLocation = serverName;

            // Argument order must match the ExportDenied template, in the same 44-slot layout.
            var culture = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetAuditLogCulture(serverId);
            var descriptionTemplate = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetLocalizedString("ExportDenied", culture);
            Description = string.Format(
                    culture,
                    descriptionTemplate,
                    exportName,
                    LogServiceManager.DateTimeToLogText(intervalStartTime),
                    LogServiceManager.DateTimeToLogText(intervalEndTime),
                    exportToPath,
                    exportToOptics,
                    productName,
                    playerFormatDataIncludeFormat,
                    playerFormatDataEncryptData,
                    playerFormatDataLockForReExport,
                    playerFormatDataHasComment,
                    playerFormatDataSignData,
                    videoClipFormatDataIncludeFormat,
                    videoClipMergedFormatDataIncludeFormat,
                    stillImageFormatDataIncludeFormat,
                    deviceName1, deviceName2, deviceName3, deviceName4, deviceName5,
                    deviceName6, deviceName7, deviceName8, deviceName9, deviceName10,
                    deviceName11, deviceName12, deviceName13, deviceName14, deviceName15,
                    deviceName16, deviceName17, deviceName18, deviceName19, deviceName20,
                    deviceName21, deviceName22, deviceName23, deviceName24, deviceName25,
                    deviceName26, deviceName27, deviceName28, deviceName29, deviceName30);
        }
    }

    /// <summary>
    /// <see cref="AuditServerLogsBody"/> for Audit Log Entry Type: AuditExportFailed.
    /// Generated when user export is failed.
    /// </summary>
    public class AuditServerLogsBodyExportFailed : AuditServerLogsBody
    {
        /// <summary>
        /// <see cref="AuditServerLogsBody"/> for ReportType = ExportFailed
        /// </summary>
        /// <param name="serverName">Identifies the location of the source for the audit.</param>
        /// <param name="exportName">Export name</param>
        /// <param name="intervalStartTime">Export search filter start time</param>
        /// <param name="intervalEndTime">Export search filter end time</param>
        /// <param name="exportToPath">Export location which user has input.</param>
        /// <param name="exportToOptics">Export to optical which user has input.</param>
        /// <param name="productName">Export application name</param>
        /// <param name="playerFormatDataIncludeFormat">Whether this format is included in export: true/false; Not applicable: ""</param>
        /// <param name="playerFormatDataEncryptData">Whether this format encrypts data: true/false; Not applicable: ""</param>
        /// <param name="playerFormatDataLockForReExport">Whether this format locks for re-export: true/false; Not applicable: ""</param>
        /// <param name="playerFormatDataHasComment">Whether this format has comment: true/false; Not applicable: ""</param>
        /// <param name="playerFormatDataSignData">Whether this format signs data: true/false; Not applicable: ""</param>
        /// <param name="videoClipFormatDataIncludeFormat">VideoClipFormat include format: true/false; Not applicable: ""</param>
        /// <param name="videoClipMergedFormatDataIncludeFormat">VideoClipMergedFormat include format: true/false; Not applicable: ""</param>
        /// <param name="stillImageFormatDataIncludeFormat">StillImageFormat include format: true/false; Not applicable: ""</param>
        /// <param name="deviceName1">Camera name</param>
        /// <param name="deviceName2">Camera name</param>
        /// <param name="deviceName3">Camera name</param>
        /// <param name="deviceName4">Camera name</param>
        /// <param name="deviceName5">Camera name</param>
        /// <param name="deviceName6">Camera name</param>
        /// <param name="deviceName7">Camera name</param>
        /// <param name="deviceName8">Camera name</param>
        /// <param name="deviceName9">Camera name</param>
        /// <param name="deviceName10">Camera name</param>
        /// <param name="deviceName11">Camera name</param>
        /// <param name="deviceName12">Camera name</param>
        /// <param name="deviceName13">Camera name</param>
        /// <param name="deviceName14">Camera name</param>
        /// <param name="deviceName15">Camera name</param>
        /// <param name="deviceName16">Camera name</param>
        /// <param name="deviceName17">Camera name</param>
        /// <param name="deviceName18">Camera name</param>
        /// <param name="deviceName19">Camera name</param>
        /// <param name="deviceName20">Camera name</param>
        /// <param name="deviceName21">Camera name</param>
        /// <param name="deviceName22">Camera name</param>
        /// <param name="deviceName23">Camera name</param>
        /// <param name="deviceName24">Camera name</param>
        /// <param name="deviceName25">Camera name</param>
        /// <param name="deviceName26">Camera name</param>
        /// <param name="deviceName27">Camera name</param>
        /// <param name="deviceName28">Camera name</param>
        /// <param name="deviceName29">Camera name</param>
        /// <param name="deviceName30">Camera name</param>
        /// <param name="serverId">Identifies the server's ID associated with the audit log.</param>
        public AuditServerLogsBodyExportFailed(
            string serverName,
            string exportName,
            DateTime intervalStartTime,
            DateTime intervalEndTime,
            string exportToPath,
            string exportToOptics,
            string productName,
            string playerFormatDataIncludeFormat,
            string playerFormatDataEncryptData,
            string playerFormatDataLockForReExport,
            string playerFormatDataHasComment,
            string playerFormatDataSignData,
            string videoClipFormatDataIncludeFormat,
            string videoClipMergedFormatDataIncludeFormat,
            string stillImageFormatDataIncludeFormat,
            string deviceName1,
            string deviceName2,
            string deviceName3,
            string deviceName4,
            string deviceName5,
            string deviceName6,
            string deviceName7,
            string deviceName8,
            string deviceName9,
            string deviceName10,
            string deviceName11,
            string deviceName12,
            string deviceName13,
            string deviceName14,
            string deviceName15,
            string deviceName16,
            string deviceName17,
            string deviceName18,
            string deviceName19,
            string deviceName20,
            string deviceName21,
            string deviceName22,
            string deviceName23,
            string deviceName24,
            string deviceName25,
            string deviceName26,
            string deviceName27,
            string deviceName28,
            string deviceName29,
            string deviceName30, Guid serverId) : base("AuditExportFailed", LogLevel.Error, AuditType.Export, ResourceType.Export, AccessGranted.Granted, serverId)
        {
            // A failed export is Error level but recorded as granted, since access was not the
            // reason.
            ResourceId = String.Empty;
            ResourceName = String.Empty;
            ResourceLocation = serverName;

            // Argument order must match the ExportFailed template, in the same 44-slot layout.
            var culture = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetAuditLogCulture(serverId);
            var descriptionTemplate = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetLocalizedString("ExportFailed", culture);
            Description = string.Format(
                    culture,
                    descriptionTemplate,
                    exportName,
                    LogServiceManager.DateTimeToLogText(intervalStartTime),
                    LogServiceManager.DateTimeToLogText(intervalEndTime),
                    exportToPath,
                    exportToOptics,
                    productName,
                    playerFormatDataIncludeFormat,
                    playerFormatDataEncryptData,
                    playerFormatDataLockForReExport,
                    playerFormatDataHasComment,
                    playerFormatDataSignData,
                    videoClipFormatDataIncludeFormat,
                    videoClipMergedFormatDataIncludeFormat,
                    stillImageFormatDataIncludeFormat,
                    deviceName1, deviceName2, deviceName3, deviceName4, deviceName5,
                    deviceName6, deviceName7, deviceName8, deviceName9, deviceName10,
                    deviceName11, deviceName12, deviceName13, deviceName14, deviceName15,
                    deviceName16, deviceName17, deviceName18, deviceName19, deviceName20,
                    deviceName21, deviceName22, deviceName23, deviceName24, deviceName25,
                    deviceName26, deviceName27, deviceName28, deviceName29, deviceName30);
        }
    }

    /// <summary>
    /// <see cref="AuditServerLogsBody"/> for Audit Log Entry Type: AuditMapNavigationServerChanged.
    /// Generated when user open a map and visible cameras have camera from different recording servers
    /// </summary>
    public class AuditServerLogsBodyMapServerChanged : AuditServerLogsBody
    {
        /// <summary>
        /// <see cref="AuditServerLogsBody"/> for ReportType = MapServerChanged
        /// </summary>
        /// <param name="resourceId">The ID of the resource that triggered the audit log entry, e.g. a camera or microphone</param>
        /// <param name="resourceName">The display name of the resource that triggered the audit log entry, e.g. a camera or microphone</param>
        /// <param name="resourceLocation">Identifies the location of the source for the audit.</param>
        /// <param name="idOfOldServer">Old Recording server ID</param>
        /// <param name="serverNameOfNewServer">New Recording server name</param>
        public AuditServerLogsBodyMapServerChanged(
            string resourceId,
            string resourceName,
            string resourceLocation,
            Guid idOfOldServer,
            string serverNameOfNewServer) : base("AuditMapNavigationServerChanged", LogLevel.Info, AuditType.MapControl, ResourceType.HotZone, AccessGranted.Granted, idOfOldServer)
        {
            // The old server id is both the entry's server id and the source of its culture; the
            // new server appears only by name in the text.
            ResourceId = resourceId;
            ResourceName = resourceName;
            ResourceLocation = resourceLocation;

            // Culture is looked up for the old server, so the text is in that server's audit
            // language.
            var culture = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetAuditLogCulture(idOfOldServer);
            var descriptionTemplate = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetLocalizedString("MapNavigationServerChanged", culture);
            Description = string.Format(culture, descriptionTemplate, serverNameOfNewServer);
        }
    }

    /// <summary>
    /// <see cref="AuditServerLogsBody"/> for Audit Log Entry Type: AuditUserPrinting.
    /// Generated when user print an image from a live or playback video.
    /// </summary>
    public class AuditServerLogsBodyPrint : AuditServerLogsBody
    {
        /// <summary>
        /// <see cref="AuditServerLogsBody"/> for ReportType = UserPrinting
        /// </summary>
        /// <param name="resourceId">The ID of the resource that triggered the audit log entry, e.g. a camera or microphone</param>
        /// <param name="resourceName">The display name of the resource that triggered the audit log entry, e.g. a camera or microphone</param>
        /// <param name="resourceLocation">Identifies the location of the source for the audit.</param>
        /// <param name="imageDateTime">Snapshot date time. </param>
        /// <param name="serverId">Identifies the server's ID associated with the audit log.</param>
        public AuditServerLogsBodyPrint(
            string resourceId,
            string resourceName,
            string resourceLocation,
            string imageDateTime, Guid serverId) : base("AuditUserPrinting", LogLevel.Info, AuditType.Print, ResourceType.Camera, AccessGranted.Granted, serverId)
        {
            // Printing records the image time the same way the snapshot entry does.
            ResourceId = resourceId;
            ResourceName = resourceName;
            ResourceLocation = resourceLocation;

            var culture = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetAuditLogCulture(serverId);
            var descriptionTemplate = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetLocalizedString("Print", culture);
            Description = string.Format(culture, descriptionTemplate, imageDateTime);
        }
    }

    /// <summary>
    /// Entry for lifting a privacy mask; the authorizing user fills {0} of the template.
    /// </summary>
    internal class AuditServerLogsBodyPrivacyProtectionLifted : AuditServerLogsBody
    {
        internal AuditServerLogsBodyPrivacyProtectionLifted(string resourceId, string resourceName, string resourceLocation, Guid serverId, string authUser)
            : base("AuditPrivacyProtectionLifted", VideoOS.RemoteClient.Application.Managers.AuditLog.LogLevel.Info, AuditType.PrivacyMasking, ResourceType.Camera, AccessGranted.Granted, serverId)
        {
            // Resource fields describe the camera whose mask was lifted.
            ResourceId = resourceId;
            ResourceName = resourceName;
            ResourceLocation = resourceLocation;

            var culture = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetAuditLogCulture(serverId);
            var descriptionTemplate = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetLocalizedString("CameraPrivacyProtectionLifted", culture);
            Description = string.Format(culture, descriptionTemplate, authUser);
        }
    }

    /// <summary>
    /// <see cref="AuditServerLogsBody"/> for Audit Log Entry Type: AuditSearchStarted.
    /// Generated when user starts a search for video.
    /// </summary>
    public class AuditServerLogsBodySearchStarted : AuditServerLogsBody
    {
        /// <summary>
        /// <see cref="AuditServerLogsBody"/> for ReportType = SearchStarted
        /// </summary>
        /// <param name="resourceId">The ID of the resource that triggered the audit log entry, e.g. a camera or microphone</param>
        /// <param name="resourceName">The display name of the resource that triggered the audit log entry, e.g. a camera or microphone</param>
        /// <param name="resourceLocation">Identifies the location of the source for the audit.</param>
        /// <param name="serverId">Identifies the server's ID associated with the audit log.</param>
        /// <param name="startTime">Search filter start time</param>
        /// <param name="endTime">Search filter end time</param>
        /// <param name="cameraNames">Camera names</param>
        /// <param name="definitionsList">Search categories</param>
        /// <param name="maxCameraNames">The max number of cameras accepted</param>
        /// <param name="maxDefinitions">The max number of Search categories accepted</param>
        public AuditServerLogsBodySearchStarted(
            string resourceId,
            string resourceName,
            string resourceLocation,
            Guid serverId,
            string startTime,
            string endTime,
            string[] cameraNames,
            string[] definitionsList,
            int maxCameraNames,
            int maxDefinitions) : base("AuditSearchStarted", LogLevel.Info, AuditType.Search, ResourceType.SearchCategory, AccessGranted.Granted, serverId)
        {
            // The arrays are padded so the template always gets a fixed count of placeholders.
            ResourceId = resourceId;
            ResourceName = resourceName;
            ResourceLocation = resourceLocation;

            // Example: with max 3 and ["A"], the camera slots become "A", "", "" so the
            // definitions always start at the same index.
            string[] cameraNamesWithEmptyValues = EnsureArraySize(cameraNames, maxCameraNames);
            string[] definitionsListWithEmptyValues = EnsureArraySize(definitionsList, maxDefinitions);

            var culture = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetAuditLogCulture(serverId);
            var descriptionTemplate = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetLocalizedString("SearchStarted", culture);
            // The flattened array is the params argument: {0} start, {1} end, then maxCameraNames
            // cameras, then the definitions.
            Description = string.Format(culture, descriptionTemplate,
                new object[] { startTime, endTime }
                .Concat(cameraNamesWithEmptyValues)
                .Concat(definitionsListWithEmptyValues).ToArray());
        }

        /// <summary>
        /// Returns an array of at least requiredSize items; longer input is returned unchanged, not
        /// cut to size.
        /// </summary>
        private static string[] EnsureArraySize(string[] array, int requiredSize)
        {
            // A null array becomes requiredSize empty strings, so every slot still formats as
            // empty text.
            if (array == null)
            {
                return Enumerable.Repeat(string.Empty, requiredSize).ToArray();
            }

            // An array that is long enough is the caller's own instance; extra items push the
            // definitions to later template indexes.
            if (array.Length >= requiredSize)
            {
                return array;
            }

            // A shorter array is copied into a new one, so the caller's array is never modified.
            var result = new string[requiredSize];
            Array.Copy(array, result, array.Length);
            for (int i = array.Length; i < requiredSize; i++)
            {
                result[i] = string.Empty;
            }
            return result;
        }
    }

    /// <summary>
    /// Video wall entries use Guid.Empty for the server, so culture lookup and the server id are
    /// not tied to a recording server.
    /// </summary>
    internal class AuditServerLogsBodySmartWallCameraPlaced : AuditServerLogsBody
    {
        public AuditServerLogsBodySmartWallCameraPlaced(string resourceId, string resourceName, string resourceLocation, string cameraName, int position)
            : base("AuditSmartWallCameraPlaced", VideoOS.RemoteClient.Application.Managers.AuditLog.LogLevel.Info, AuditType.VideoWallControl,
             ResourceType.SmartWallMonitor, AccessGranted.Granted, Guid.Empty)
        {
            ResourceId = resourceId;
            ResourceName = resourceName;
            ResourceLocation = resourceLocation;

            var culture = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetAuditLogCulture(Guid.Empty);
            var descriptionTemplate = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetLocalizedString("MonitorLayoutCameraPlaced", culture);
            // The position is formatted invariantly so the number has no culture-specific digits
            // or separators.
            Description = string.Format(culture, descriptionTemplate, cameraName, position.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Same as the camera placement entry, but for a view item placed on a wall monitor.
    /// </summary>
    internal class AuditServerLogsBodySmartWallViewItemPlaced : AuditServerLogsBody
    {
        public AuditServerLogsBodySmartWallViewItemPlaced(string resourceId, string resourceName, string resourceLocation, string viewItemName, int position)
            : base("AuditSmartWallViewItemPlaced", VideoOS.RemoteClient.Application.Managers.AuditLog.LogLevel.Info, AuditType.VideoWallControl,
             ResourceType.SmartWallMonitor, AccessGranted.Granted, Guid.Empty)
        {
            ResourceId = resourceId;
            ResourceName = resourceName;
            ResourceLocation = resourceLocation;

            var culture = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetAuditLogCulture(Guid.Empty);
            var descriptionTemplate = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetLocalizedString("MonitorLayoutViewItemPlaced", culture);
            // The view item name is {0} and the invariant position is {1}.
            Description = string.Format(culture, descriptionTemplate, viewItemName, position.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Entry for renaming a PTZ preset; the preset name fills {0}.
    /// </summary>
    internal class AuditServerLogsBodyUpdatePtzPresetName : AuditServerLogsBody
    {
        public AuditServerLogsBodyUpdatePtzPresetName(string resourceId, string resourceName, string resourceLocation, string ptzPresetName, Guid serverId) : base("AuditUpdatePtzPresetName", VideoOS.RemoteClient.Application.Managers.AuditLog.LogLevel.Info, AuditType.PTZPresets, ResourceType.PTZPreset, AccessGranted.Granted, serverId)
        {
            ResourceId = resourceId;
            ResourceName = resourceName;
            ResourceLocation = resourceLocation;

            // Culture follows the target server, as in the other PTZ preset entries.
            var culture = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetAuditLogCulture(serverId);
            var descriptionTemplate = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetLocalizedString("UpdatePtzPresetName", culture);
            Description = string.Format(culture, descriptionTemplate, ptzPresetName);
        }
    }
}
