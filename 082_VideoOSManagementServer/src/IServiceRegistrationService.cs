using System;
using System.ServiceModel;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// The contract for the web service with functions to service registration
	/// </summary>
#pragma warning disable SA1600
	[ServiceContract(Namespace = "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01")]
	// NOT PUBLIC: Version 7 - Generate for Management Server
	// - make backward in time compatible are OK
	internal interface IServiceRegistrationService
	{
		[OperationContract]
		bool RegisterService(Guid type, Guid instance, string[] uri, string name, string description, string customData);

		/// <summary>
		/// Same as RegisterService, plus an endpointDefinition string stored with the registration.
		/// </summary>
		[OperationContract]
		bool RegisterServiceWithEndpoints(Guid type, Guid instance, string[] uri, string name, string description, string customData, string endpointDefinition);

		[OperationContract]
		void UnregisterService(Guid instance);

		/// <summary>
		/// Toggles the service by instance id without unregistering it. Disabled services are left
		/// out of GetServices.
		/// </summary>
		[OperationContract]
		void EnableService(Guid instance, bool enabled);

		[OperationContract]
		VideoOS.WebService.Common.ServiceRegistrationService.ServiceInfo[] GetServices();

		/// <summary>
		/// Use this instead of GetServices when disabled registrations must be listed too.
		/// </summary>
		[OperationContract]
		VideoOS.WebService.Common.ServiceRegistrationService.ServiceInfo[] GetServicesIncludingDisabled();

		/// <summary>
		/// Replaces the customData stored for the instance; GetServiceData reads it back.
		/// </summary>
		[OperationContract]
		bool SetServiceData(Guid instance, string customData);

		[OperationContract]
		string GetServiceData(Guid instance);
	}
#pragma warning restore SA1600
}
