/*
 * XML namespace URIs for the web services, covering server and recorder commands, two recorder
 * status contracts, service registration, logging and authorization.
 */
namespace VideoOS.Web.Services
{
	/// <summary>
	/// Without an access modifier this class is internal to its assembly.
	/// </summary>
	static class Namespaces
	{
		internal const string ServerCommandService =	"http://videoos.net/2/MeltaLioCSServerCommand";
		internal const string RecorderCommandService =	"http://videoos.net/2/MeltaLioCSRecorderCommand";
		internal const string RecorderStatusService =	"http://videoos.net/2/MeltaLioCSRecorderStatus";
		/// <summary>
		/// This URI differs from RecorderStatusService, so the second status contract has a
		/// namespace of its own.
		/// </summary>
		internal const string RecorderStatusService2 =	"http://videoos.net/2/MeltaLioCSRecorderStatus2";
		internal const string ServiceRegistrationService = "http://videoos.net/2/MeltaLioCSServiceRegistration";
		internal const string LogService =				"http://videoos.net/2/MeltaLioLogService";
		internal const string AuthorizationService =	"http://videoos.net/2/MeltaLioCSAuthorization";
	}
}
