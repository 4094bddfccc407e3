/*
 * Holds the XML namespace strings of the SOAP services. Because they are compile-time constants,
 * they can also appear in attribute arguments.
 */
namespace VideoOS.Web.Services
{
    internal static class Namespaces
    {
        internal const string ServerCommandService = "http://vms.example/2/MeltaLioCSServerCommand";
        internal const string RecorderCommandService = "http://vms.example/2/MeltaLioCSRecorderCommand";
        internal const string RecorderStatusService = "http://vms.example/2/MeltaLioCSRecorderStatus";
        /// <summary>
        /// This is a namespace separate from RecorderStatusService, which keeps the two status
        /// services apart.
        /// </summary>
        internal const string RecorderStatusService2 = "http://vms.example/2/MeltaLioCSRecorderStatus2";
        internal const string ServiceRegistrationService = "http://vms.example/2/MeltaLioCSServiceRegistration";
        internal const string LogService = "http://vms.example/2/MeltaLioLogService";
        internal const string AuthorizationService = "http://vms.example/2/MeltaLioCSAuthorization";
    }
}
