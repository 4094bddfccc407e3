/*
 * Holds namespace strings for the web service contracts. Each const is inlined at compile time,
 * and a service and its clients match only when they use exactly the same string.
 */
namespace VideoOS.Web.Services
{
    static class Namespaces
    {
        internal const string ServerCommandService = "http://videoos.net/2/MeltaLioCSServerCommand";
        internal const string RecorderCommandService = "http://videoos.net/2/MeltaLioCSRecorderCommand";
        internal const string RecorderStatusService = "http://videoos.net/2/MeltaLioCSRecorderStatus";
        /// <summary>
        /// RecorderStatusService2 is a different string from RecorderStatusService, so the two name
        /// distinct contracts.
        /// </summary>
        internal const string RecorderStatusService2 = "http://videoos.net/2/MeltaLioCSRecorderStatus2";
        internal const string ServiceRegistrationService = "http://videoos.net/2/MeltaLioCSServiceRegistration";
        internal const string LogService = "http://videoos.net/2/MeltaLioLogService";
        internal const string AuthorizationService = "http://videoos.net/2/MeltaLioCSAuthorization";
    }
}
