/*
 * Declares the service contract for a registration service. A service is registered by type and
 * instance Guid together with its URIs, name, description and custom data, and is unregistered by
 * instance. All registered services can be listed as ServiceInfo records, and one instance's
 * custom data can be read or replaced. Each operation carries an explicit SOAP action.
 */
using System;
using System.ServiceModel;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts
{
	[ServiceContract(Namespace="http://videoos.net/2/MeltaLioCSServiceRegistration")]
	public interface IServiceRegistration
	{
		[OperationContract(Action="http://videoos.net/2/MeltaLioCSServiceRegistration/RegisterService")]
		bool RegisterService(Guid type, Guid instance, ArrayOfString uri, string name, string description, string customData);

		[OperationContract(Action="http://videoos.net/2/MeltaLioCSServiceRegistration/UnregisterService")]
		void UnregisterService(Guid instance);

		[OperationContract(Action="http://videoos.net/2/MeltaLioCSServiceRegistration/GetServices")]
		ServiceInfo[] GetServices();

		[OperationContract(Action="http://videoos.net/2/MeltaLioCSServiceRegistration/SetServiceData")]
		bool SetServiceData(Guid instance, string customData);

		[OperationContract(Action="http://videoos.net/2/MeltaLioCSServiceRegistration/GetServiceData")]
		string GetServiceData(Guid instance);
	}
}
