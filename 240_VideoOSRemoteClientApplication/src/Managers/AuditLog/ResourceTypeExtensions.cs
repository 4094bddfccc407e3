/*
 * Turns a ResourceType value into localized display text for a given culture, using the same
 * lookup pattern as the audit type conversion. The audit log service manager is fetched, a switch
 * picks one resource key, and the SmartWallMonitor text has the SmartWall name formatted into it.
 * Unlisted values return their plain enum name.
 */
using System.Globalization;

using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Managers.AuditLog.ServerLogBodies;

namespace VideoOS.RemoteClient.Application.Managers.AuditLog
{
    /// <summary>
    /// Provides extension methods for the <see cref="ResourceType"/> enum.
    /// </summary>
    public static class ResourceTypeExtensions
    {
        /// <summary>
        /// Converts the <see cref="ResourceType"/> into a localized string.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public static string ToDisplayString(this ResourceType value, CultureInfo culture)
        {
            // This is read fresh on each call. A missing controller or manager surfaces as a
            // NullReferenceException here rather than as a fallback string.
            IAuditLogServiceManager auditLogServiceManager = Application.ControllerManager.ApplicationController.AuditLogServiceManager;

            switch (value)
            {
                case ResourceType.Camera:
                    return auditLogServiceManager.GetLocalizedString("Enum_ResourceType_Camera", culture);
                case ResourceType.Export:
                    return auditLogServiceManager.GetLocalizedString("Enum_ResourceType_Export", culture);
                case ResourceType.HotZone:
                    // Keys use their own spelling: HotZone maps to Hot_zone and SearchCategory
                    // maps to Search. A changed key must be matched in the resources, because it
                    // is not derived from the enum name.
                    return auditLogServiceManager.GetLocalizedString("Enum_ResourceType_Hot_zone", culture);
                case ResourceType.Microphone:
                    return auditLogServiceManager.GetLocalizedString("Enum_ResourceType_Microphone", culture);
                case ResourceType.PTZPreset:
                    return auditLogServiceManager.GetLocalizedString("Enum_ResourceType_PtzPreset", culture);
                case ResourceType.SearchCategory:
                    return auditLogServiceManager.GetLocalizedString("Enum_ResourceType_Search", culture);
                case ResourceType.Server:
                    return auditLogServiceManager.GetLocalizedString("Enum_ResourceType_Server", culture);
                case ResourceType.Speaker:
                    return auditLogServiceManager.GetLocalizedString("Enum_ResourceType_Speaker", culture);
                case ResourceType.SmartWallMonitor:
                    // The key says VideoWallMonitor while the enum says SmartWallMonitor. The
                    // template takes the SmartWall name as its only format argument.
                    return string.Format(culture, auditLogServiceManager.GetLocalizedString("Enum_ResourceType_VideoWallMonitor", culture),
                                OemResourceController.Instance.SmartWallName);
                default:
                    // Fallback: the member name, or the number for an undefined value, is returned
                    // untranslated.
                    return value.ToString();
            }
        }
    }
}
