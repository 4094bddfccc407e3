using VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain;
using System.ServiceModel.Channels;
using System.ServiceModel;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient
{
    /// <summary>
    /// Service C# Client for SCHOperationInfoManager
    /// </summary>   
	internal sealed class SCHOperationInfoManagerClient : ClientBase<ISCHOperationInfoManager>, ISCHOperationInfoManager
	{
		/// <summary>
		/// ServiceBaseUrl
		/// </summary>
		public string ServiceBaseUrl { get; set; }

		/// <summary>
		/// SCHOperationInfoManagerClient
		/// </summary>
		public SCHOperationInfoManagerClient()
		{
		}

		/// <summary>
		/// SCHOperationInfoManagerClient
		/// </summary>
		/// <param name="endpointConfigurationName">ep</param>
		public SCHOperationInfoManagerClient(string endpointConfigurationName) : 
				base(endpointConfigurationName)
		{
		}

		/// <summary>
		/// Construct a new client
		/// </summary>
        /// <param name="binding">Binding to use</param>
		/// <param name="remoteAddress">Destination address</param>
		public SCHOperationInfoManagerClient(Binding binding, EndpointAddress remoteAddress) : 
				base(binding, remoteAddress)
		{
        }

        /// <summary>
        /// Invoke GetConnectedClientsAsync
        /// </summary>
        /// <param name="identityToken">User IdP token conrurrently associated with the client</param>
        /// <returns>GetConnectedClientsMsgOut</returns>
        public System.Threading.Tasks.Task<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.GetConnectedClientsMsgOut> GetConnectedClientsAsync(string identityToken)
        {
            // Forwards straight to the ClientBase channel; faults surface in the returned task.
            return Channel.GetConnectedClientsAsync(identityToken);
        }

        /// <summary>
        /// Invoke GetAllMatchOperatorsAsync
        /// </summary>
        /// <param name="identityToken">User IdP token conrurrently associated with the client</param>
        /// <returns>GetAllMatchOperatorsMsgOut</returns>
        public System.Threading.Tasks.Task<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.GetAllMatchOperatorsMsgOut> GetAllMatchOperatorsAsync(string identityToken)
        {
            // Same pass-through; only the identity token is sent, with no session.
            return Channel.GetAllMatchOperatorsAsync(identityToken);
        }
	}
}
