/*
 * Base holder of the four reason strings shared by all command faults. Being abstract with a
 * protected constructor, it is never instantiated; the derived reason classes inherit these static
 * properties, so a name such as Unknown is also reachable through any of them.
 */
namespace VideoOS.EventServer.Shared.WebServiceCommandFaultException
{
    public abstract class CommonCommandFaultExceptionErrorReason
    {
        private static string _unknown = "Unknown";
        private static string _invalidAuthentication = "InvalidAuthentication";
        private static string _invalidTimeout = "InvalidTimeout";
        private static string _reloadRequired = "ReloadRequired";

        protected CommonCommandFaultExceptionErrorReason()
        {
        }

        public static string Unknown
        {
            get { return _unknown; }
        }

        public static string InvalidAuthentication
        {
            get { return _invalidAuthentication; }
        }

        public static string InvalidTimeout
        {
            get { return _invalidTimeout; }
        }

        public static string ReloadRequired
        {
            get { return _reloadRequired; }
        }
    }
}
