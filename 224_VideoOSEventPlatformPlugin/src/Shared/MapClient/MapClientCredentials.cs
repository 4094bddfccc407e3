using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using VideoOS.Event.PlatformPlugin.MapClient;
using VideoOS.Platform;

namespace VideoOS.Event.PlatformPlugin.Shared.MapClient
{
    /// <summary>
    /// Class for wrapping map client request that uses https and windows login credentials
    /// </summary>
    public class MapClientCredentials : IMapClient
    {
        /// <summary>
        /// Raises WCF's default object-graph limit so large map trees can be deserialized.
        /// </summary>
        private const int MAX_ITEMS = 1000000;
        /// <summary>
        /// Gets the event server version.
        /// </summary>
        /// <value>The event server version <see cref="EventServerAPIVersions"/></value>
        public int EventServerVersion { get; private set; }
        // Represents the map client
        private MapCommandCredentialsClient _client;
        // Represents the bindings for the service
        private readonly WSHttpBinding _binding;
        // Represents the map command https address
        private readonly string _mapServiceUri;

        // Represents the message buffer size 
        private readonly int MESSAGE_BUFFER_SIZE = 500000000;

        /// <summary>
        /// Initialize a new instance of the <see cref="MapClientCredentials"/> class.
        /// </summary>
        /// <param name="serverId">The server id <see cref="ServerId"/></param>
        /// <param name="eventServerAddr">The event server address</param>
        /// <param name="eventServerVersion">The event server api version used on the server</param>
        public MapClientCredentials(ServerId serverId, string eventServerAddr, int eventServerVersion)
        {
            // Message security with Windows credentials; the transport settings below do not apply
            // in this mode.
            _binding = new WSHttpBinding(SecurityMode.Message);

            // Set maximum message size
            _binding.MaxReceivedMessageSize = MESSAGE_BUFFER_SIZE;
            _binding.MaxBufferPoolSize = MESSAGE_BUFFER_SIZE;
            _binding.ReaderQuotas.MaxArrayLength = MESSAGE_BUFFER_SIZE;
            _binding.ReaderQuotas.MaxBytesPerRead = MESSAGE_BUFFER_SIZE;
            _binding.ReaderQuotas.MaxNameTableCharCount = MESSAGE_BUFFER_SIZE;
            _binding.ReaderQuotas.MaxDepth = MESSAGE_BUFFER_SIZE;
            _binding.ReaderQuotas.MaxStringContentLength = MESSAGE_BUFFER_SIZE;

            _binding.Security.Mode = SecurityMode.Message;
            _binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Windows;
            _binding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.None;
            _binding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
            // No security session is kept, so each call authenticates on its own and a failed call
            // leaves no session behind.
            _binding.Security.Message.EstablishSecurityContext = false;
            _binding.Security.Message.NegotiateServiceCredential = true;

            // The relative path is resolved against the event server address. An address without a
            // trailing slash loses its last path segment.
            _mapServiceUri = new Uri(new Uri(eventServerAddr), @"Central/MapServiceCredentials").AbsoluteUri;

            EventServerVersion = eventServerVersion;

            CreateClient();
        }

        /// <summary>
        /// Method for creating the client. 
        /// Used when retry is used.
        /// </summary>
        private void CreateClient()
        {
            // The SPN identity has to match the one the server registers, or Windows negotiation
            // fails.
            _client = new MapCommandCredentialsClient(_binding, 
                new EndpointAddress(new Uri(_mapServiceUri), 
                EndpointIdentity.CreateSpnIdentity("CentralServerMapCommandCredentials")));

            // Uses the network credential of the current login, so map calls run as the signed-in
            // user.
            _client.ClientCredentials.Windows.ClientCredential = VideoOS.Platform.EnvironmentManager.Instance.LoginNetworkCredential;
            // MaxItemsInObjectGraph is set per operation, and only on operations that use the
            // DataContract serializer.
            foreach (OperationDescription op in _client.Endpoint.Contract.Operations)
            {
                DataContractSerializerOperationBehavior dataContractBehavior =
                    op.Behaviors.Find<DataContractSerializerOperationBehavior>() as
                    DataContractSerializerOperationBehavior;
                if (dataContractBehavior != null)
                {
                    dataContractBehavior.MaxItemsInObjectGraph = MAX_ITEMS;
                }
            }
        }

        /// <summary>
        /// Gets all objects of the specified type.
        /// </summary>
        /// <param name="type">The type to search for</param>
        /// <param name="relationType">The relation type</param>
        /// <param name="ID">The object to search for</param>
        /// <param name="maxLevels">The maximum levels to search</param>
        /// <param name="includeRoot">true means include the ID element</param>
        /// <returns>List of all the child of the specific type</returns>
        public TypeForTree[] GetAllObjectsOfType(Guid type, Guid relationType, string ID, int maxLevels, bool includeRoot)
        {
            // Three tries in all. The first two failures rebuild the client, since a faulted WCF
            // channel cannot be used again; the third failure rethrows the exception.
            int attemptCounter = 3;
            while (attemptCounter-- > 0)
            {
                try
                {
                    return _client.GetAllObjectsOfType(type, relationType, ID, maxLevels, includeRoot);
                }
                catch (Exception)
                {
                    if (attemptCounter == 0)
                        throw;
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// Opens the command client
        /// </summary>
        public void Open()
        {
            try
            {
                if (_client.State == CommunicationState.Opening && _client.State == CommunicationState.Opened)
                {
                    _client.Open();
                    if (_client.State == CommunicationState.Opening)
                    {
                        CommunicationState t = _client.State;
                    }
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                // ignore
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Closes the command client
        /// </summary>
        public void Close()
        {
            // Only an opened channel is closed. If Close fails, the channel is aborted so its
            // resources are still released.
            if (_client.State == CommunicationState.Opened)
            {
                try
                {
                    _client.Close();
                }
                catch (Exception)
                {
                    _client.Abort();
                }
            }
        }
        /// <summary>
        /// Gets the current communication state (Open, Opening, Failed, Closed etc.)
        /// </summary>
        public CommunicationState State
        {
            get { return _client.State; }
        }
    }
}
