/*
 * Builds an Info-level, access-granted audit log entry for a PTZ preset position update, with the
 * description text localized for the audit log of the given server.
 */
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Managers.AuditLog;
using System;
using VideoOS.RemoteClient.Application.Managers.AuditLog.resources;
using VideoOS.Shared.Log;

namespace VideoOS.RemoteClient.Application.Managers.AuditLog.ServerLogBodies
{
    /// <summary>
    /// Update PTZ preset position
    /// </summary>
    internal class AuditServerLogsBodyUpdatePtzPresetPosition : AuditServerLogsBody
    {
        public AuditServerLogsBodyUpdatePtzPresetPosition(string resourceId, string resourceName, string resourceLocation, string ptzPresetName, Guid serverId)
            : base("AuditUpdatePtzPresetPosition", LogLevel.Info, AuditType.PTZPresets, ResourceType.PTZPreset, AccessGranted.Granted, serverId)
        {
            ResourceId = resourceId;
            ResourceName = resourceName;
            ResourceLocation = resourceLocation;

            // The culture is looked up per serverId so both the resource lookup and the formatting
            // below follow that server's audit log culture rather than the thread's culture.
            var culture = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetAuditLogCulture(serverId);
            // nameof yields the key "UpdatePtzPresetPosition", so the lookup uses the server
            // culture instead of Strings.Culture.
            var description = Application.ControllerManager.ApplicationController.AuditLogServiceManager.GetLocalizedString(nameof(Strings.UpdatePtzPresetPosition), culture);
            // ptzPresetName is format argument 0; a localized string referencing a higher index
            // makes string.Format throw FormatException.
            Description = string.Format(culture, description, ptzPresetName);
        }
    }
}
