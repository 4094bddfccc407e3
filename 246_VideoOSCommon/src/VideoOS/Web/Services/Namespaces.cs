/*
 * Holds the XML namespace URIs used by the server, recorder and authorization service contracts as
 * constants visible only within this assembly. The authorization URI matches the one written
 * directly in the XmlType attributes of Identity and its enums.
 */
namespace VideoOS.Web.Services
{
    internal static class Namespaces
    {
        // Server
        internal const string ServerCommandService = "http://videoos.net/2/MeltaLioCSServerCommand";
        
        // Recorder
        internal const string RecorderCommandService = "http://videoos.net/2/MeltaLioCSRecorderCommand";
        internal const string RecorderStatusService = "http://videoos.net/2/MeltaLioCSRecorderStatus";
        internal const string RecorderStatusService2 = "http://videoos.net/2/MeltaLioCSRecorderStatus2";

        // Other shared services
        internal const string AuthorizationService = "http://videoos.net/2/MeltaLioCSAuthorization";
    }
}
