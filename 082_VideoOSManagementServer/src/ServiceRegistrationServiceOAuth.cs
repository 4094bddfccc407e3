namespace VideoOS.Management.Server
{
	/// <summary>
	/// SOAP interface for the ServiceRegistration, when oAuth authorization is required.
	/// </summary>
	internal class ServiceRegistrationServiceOAuth : ServiceRegistrationService
	{
    }
}
