/*
 * Turns an AccessGranted value into display text for an audit log entry. It looks up a localized
 * resource string for the given culture through the application's audit log service manager.
 */
namespace VideoOS.RemoteClient.Application.Managers.AuditLog
{
    using System.Globalization;
    using VideoOS.Shared.Log;

    public static class AccessGrantedExtensions
    {
        public static string ToDisplayString(this AccessGranted value, CultureInfo culture)
        {
            // The manager is resolved from the global application controller on every call. Its
            // GetLocalizedString returns an empty string, never null, when a key has no resource.
            IAuditLogServiceManager auditLogServiceManager = Application.ControllerManager.ApplicationController.AuditLogServiceManager;
            string accessGrantedString;

            switch (value)
            {
                case AccessGranted.Default:
                    accessGrantedString = auditLogServiceManager.GetLocalizedString("Enum_AccessGranted_Default", culture);
                    break;

                case AccessGranted.Granted:
                    accessGrantedString = auditLogServiceManager.GetLocalizedString("Enum_AccessGranted_Granted", culture);
                    break;

                case AccessGranted.Denied:
                    accessGrantedString = auditLogServiceManager.GetLocalizedString("Enum_AccessGranted_Denied", culture);
                    break;

                // Values other than the three known members skip the resource lookup and use the
                // enum's own ToString text.
                default:
                    accessGrantedString = value.ToString();
                    break;
            }

            return accessGrantedString;
        }
    }
}
