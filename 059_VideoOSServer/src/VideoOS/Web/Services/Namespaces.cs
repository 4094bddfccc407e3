/*
 * Holds compile-time string constants with the XML namespaces of the server command, recorder
 * command, recorder status, service registration, log and authorization web services.
 */
using System.CodeDom.Compiler;

namespace VideoOS.Web.Services
{
    internal static class Namespaces
    {
        // Namespaces
        internal const string ServerCommandService = "http://vendor.example/2/MeltaLioCSServerCommand";
        internal const string RecorderCommandService = "http://vendor.example/2/MeltaLioCSRecorderCommand";
        internal const string RecorderStatusService = "http://vendor.example/2/MeltaLioCSRecorderStatus";
        /// <summary>
        /// A separate namespace for a second recorder status contract, kept next to the first one.
        /// </summary>
        internal const string RecorderStatusService2 = "http://vendor.example/2/MeltaLioCSRecorderStatus2";
        internal const string ServiceRegistrationService = "http://vendor.example/2/MeltaLioCSServiceRegistration";
        internal const string LogService = "http://vendor.example/2/MeltaLioLogService";
        internal const string AuthorizationService = "http://vendor.example/2/MeltaLioCSAuthorization";
    }
}
