using System.ServiceModel;
using System.ServiceModel.Channels;
using VideoOS.SCH.Clients.Generic.Contracts.schMain;

namespace VideoOS.SCH.Clients.Generic
{
	/// <summary>
	/// This class is used in the Channel factory to create a connection
	/// </summary>
	internal class SCHOperationInfoManagerClient : ClientBase<ISCHOperationInfoManager>, ISCHOperationInfoManager, ISCHProxyClientBase
	{
		/// <summary>
		/// Store the ServiceBaseUrl for this service
		/// </summary>
		public string ServiceBaseUrl { get; set; }

		/// <summary>
		/// Each instace of this class will use this endpoint and binding configuration
		/// </summary>
		public SCHOperationInfoManagerClient()
		{
		}

		/// <summary>
		/// Each instace of this class will use the endpoint and binding configuration specified
		/// </summary>
		public SCHOperationInfoManagerClient(string endpointConfigurationName): base(endpointConfigurationName)
		{
		}

		/// <summary>
		/// Each instance of this class will setup a new binding and endpoint on the remoteAddress
		/// </summary>
		public SCHOperationInfoManagerClient(Binding binding, EndpointAddress remoteAddress): base(binding, remoteAddress)
		{
		}

		/// <summary>
		/// Service operation GetConnectedClients
		/// </summary>
		public GetConnectedClientsMsgOut GetConnectedClients(string identityToken)
		{
			// Forwards to the channel; retries are handled by the proxy.
			return Channel.GetConnectedClients(identityToken);
		}

		/// <summary>
		/// Service operation GetAllMatchOperators
		/// </summary>
		public GetAllMatchOperatorsMsgOut GetAllMatchOperators(string identityToken)
		{
			// Forwards to the channel; retries are handled by the proxy.
			return Channel.GetAllMatchOperators(identityToken);
		}
	}
}
