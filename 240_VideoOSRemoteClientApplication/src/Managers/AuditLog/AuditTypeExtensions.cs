/*
 * Turns an AuditType value into display text for a given culture. It looks up one fixed resource
 * key per case through the audit log service manager. The VideoWallControl text is a template that
 * gets the SmartWall name formatted into it. Values without a case return their enum name, which
 * is not localized.
 */
using System.Globalization;

using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Managers.AuditLog.ServerLogBodies;
using VideoOS.Shared.Log;

namespace VideoOS.RemoteClient.Application.Managers.AuditLog
{
    /// <summary>
    /// Provides extension methods for the <see cref="AuditType"/> enum
    /// </summary>
    public static class AuditTypeExtensions
    {
        /// <summary>
        /// Converts the <paramref name="value"/> <see cref="AuditType"/> into a string based on the provided <see cref="CultureInfo"/>.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public static string ToDisplayString(this AuditType value, CultureInfo culture)
        {
            // This is fetched on every call with no null checks along the chain, so the
            // application controller and its audit log service manager must exist before this
            // runs.
            IAuditLogServiceManager auditLogServiceManager = Application.ControllerManager.ApplicationController.AuditLogServiceManager;

            switch (value)
            {
                // Resource keys do not always match the enum names: PrivacyMasking uses
                // CameraPrivacyProtection and Logout uses UserLogOut. Renaming an enum member
                // therefore leaves its key unchanged.
                case AuditType.PrivacyMasking:
                    return auditLogServiceManager.GetLocalizedString("Enum_AuditType_CameraPrivacyProtection", culture);
                case AuditType.CameraSnapshot:
                    return auditLogServiceManager.GetLocalizedString("Enum_AuditType_CameraSnapshot", culture);
                case AuditType.Export:
                    return auditLogServiceManager.GetLocalizedString("Enum_AuditType_Export", culture);
                case AuditType.MapControl:
                    return auditLogServiceManager.GetLocalizedString("Enum_AuditType_MapControl", culture);
                case AuditType.Print:
                    return auditLogServiceManager.GetLocalizedString("Enum_AuditType_Print", culture);
                case AuditType.PTZPresets:
                    return auditLogServiceManager.GetLocalizedString("Enum_AuditType_PtzPresets", culture);
                case AuditType.Search:
                    return auditLogServiceManager.GetLocalizedString("Enum_AuditType_Search", culture);
                case AuditType.Logout:
                    return auditLogServiceManager.GetLocalizedString("Enum_AuditType_UserLogOut", culture);
                case AuditType.VideoWallControl:
                    // The localized template receives the SmartWall name as format argument 0. A
                    // template that refers to a higher index would make string.Format throw a
                    // FormatException.
                    return string.Format(culture,
                                         auditLogServiceManager.GetLocalizedString("Enum_AuditType_VideoWallControl", culture),
                                         OemResourceController.Instance.SmartWallName);
                default:
                    // Any member without a case returns its name as written, or its number for an
                    // undefined value, in every culture.
                    return value.ToString();
            }
        }
    }
}
