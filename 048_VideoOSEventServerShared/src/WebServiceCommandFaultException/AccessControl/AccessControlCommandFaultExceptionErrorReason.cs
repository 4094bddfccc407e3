/*
 * Supplies the access-control reason strings carried in ErrorReason, on top of the common ones
 * inherited from CommonCommandFaultExceptionErrorReason. The private constructor and sealed class
 * leave only the static properties usable; the private fields are set solely by their
 * initializers.
 */
namespace VideoOS.EventServer.Shared.WebServiceCommandFaultException.AccessControl
{
    public sealed class AccessControlCommandFaultExceptionErrorReason : CommonCommandFaultExceptionErrorReason
    {
        private static string _personalizedConfigurationLoadError = "PersonalizedConfigurationLoadError";
        private static string _useAccessControlError = "UseAccessControlError";
        private AccessControlCommandFaultExceptionErrorReason()
        {
        }

        public static string PersonalizedConfigurationLoadError
        {
            get { return _personalizedConfigurationLoadError; }
        }

        public static string UseAccessControlError
        {
            get { return _useAccessControlError; }
        }
    }
}
