/*
 * XML namespaces that service and data contracts are bound to. The namespace of a binding or
 * contract must equal the server's exactly, so changing any of these strings stops the matching
 * calls from being understood.
 */
namespace VideoOS.WebService.Common;

/// <summary>
/// Relevant Webservice namespaces
/// </summary>
internal static class WebServiceNamespaces
{
    internal const string ServerCommandService = "http://videoos.net/2/MeltaLioCSServerCommand";

    /// <summary>
    /// Paired entries such as ServerCommandService and ServerCommandServiceInternal are distinct
    /// strings and cannot be swapped for each other.
    /// </summary>
    internal const string ServerCommandServiceInternal = "http://schemas.datacontract.org/2004/07/VideoOS.Common.Proxy.Server";

    internal const string RecorderCommandService = "http://videoos.net/2/MeltaLioCSRecorderCommand";

    internal const string RecorderStatusService = "http://videoos.net/2/MeltaLioCSRecorderStatus";

    internal const string RecorderStatusService2 = "http://videoos.net/2/MeltaLioCSRecorderStatus2";

    internal const string ServiceRegistrationService = "http://videoos.net/2/MeltaLioCSServiceRegistration";

    internal const string ServiceRegistrationServiceSvc = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01";

    internal const string LogService = "http://videoos.net/2/MeltaLioLogService";

    internal const string SecurityService = "http://schemas.videoos/SecurityService/2008/05/Vmo/01";

    /// <summary>
    /// This is the same string that the data collector DataContract attributes repeat as a literal.
    /// </summary>
    internal const string ManagementCommon = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common";

    internal const string AuthorizationService = "http://videoos.net/2/MeltaLioCSAuthorization";

    internal const string ManagementDataCollectorService = "http://schemas.videoos/DataCollectorServerService/2020/03/Vmo/01";
}
