/*
 * Declares the WCF service contract for a service registry. Callers register or unregister a
 * service instance by its type and instance Guids, with URIs, name, description and custom data.
 * They can also list the registered services and read or replace one instance's custom data.
 */
using System;
using System.ServiceModel;

namespace VideoOS.SCH.Clients.Generic.Contracts
{
	[ServiceContract(Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration")]
	public interface IServiceRegistration
	{
		/// <summary>
		/// The URIs travel as ArrayOfString rather than string[], so the list serializes under this
		/// contract's namespace.
		/// </summary>
		[OperationContract(Action = "http://videoos.net/2/MeltaLioCSServiceRegistration/RegisterService")]
		bool RegisterService(Guid type, Guid instance, ArrayOfString uri, string name, string description, string customData);

		[OperationContract(Action = "http://videoos.net/2/MeltaLioCSServiceRegistration/UnregisterService")]
		void UnregisterService(Guid instance);

		[OperationContract(Action = "http://videoos.net/2/MeltaLioCSServiceRegistration/GetServices")]
		ServiceInfo[] GetServices();

		[OperationContract(Action = "http://videoos.net/2/MeltaLioCSServiceRegistration/SetServiceData")]
		bool SetServiceData(Guid instance, string customData);

		[OperationContract(Action = "http://videoos.net/2/MeltaLioCSServiceRegistration/GetServiceData")]
		string GetServiceData(Guid instance);
	}
}
