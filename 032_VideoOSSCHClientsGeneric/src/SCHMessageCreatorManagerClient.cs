using System.ServiceModel;
using System.ServiceModel.Channels;
using VideoOS.SCH.Clients.Generic.Contracts.schMain;

namespace VideoOS.SCH.Clients.Generic
{
	/// <summary>
	/// This class is used in the Channel factory to create a connection
	/// </summary>
	internal class SCHMessageCreatorManagerClient : ClientBase<ISCHMessageCreatorManager>, ISCHMessageCreatorManager, ISCHProxyClientBase
	{
		/// <summary>
		/// Store the ServiceBaseUrl for this service
		/// </summary>
		public string ServiceBaseUrl { get; set; }

		/// <summary>
		/// Each instace of this class will use this endpoint and binding configuration
		/// </summary>
		public SCHMessageCreatorManagerClient()
		{
		}

		/// <summary>
		/// Each instace of this class will use the endpoint and binding configuration specified
		/// </summary>
		public SCHMessageCreatorManagerClient(string endpointConfigurationName): base(endpointConfigurationName)
		{
		}

		/// <summary>
		/// Each instance of this class will setup a new binding and endpoint on the remoteAddress
		/// </summary>
		public SCHMessageCreatorManagerClient(Binding binding, EndpointAddress remoteAddress): base(binding, remoteAddress)
		{
		}

		/// <summary>
		/// Service operation CreateMessages
		/// </summary>
		public CreateMessagesMsgOut CreateMessages(SCHmessage[] Messages, string identityToken)
		{
			// Forwards straight to the WCF channel, which ClientBase opens on first use. Retries
			// are handled by the proxy, not here.
			return Channel.CreateMessages(Messages, identityToken);
		}
	}
}
