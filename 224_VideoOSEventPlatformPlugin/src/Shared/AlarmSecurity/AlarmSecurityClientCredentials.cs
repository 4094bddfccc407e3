using System;
using VideoOS.Event.PlatformPlugin.AlarmSecurityClient;
using VideoOS.Management.Common;
using VideoOS.Platform;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace VideoOS.Event.PlatformPlugin.Shared.AlarmSecurity
{
    /// <summary>
    /// Proxy class to be used by SC MeltaLio and MeltaLio Corporate. 
    /// This class simplifies the use of managed Security Service.
    /// </summary>
    public class AlarmSecurityClientCredentials : IAlarmSecurityClient
    {
        /// <summary>
        /// The same 500,000,000 limit is applied to the message size and to every reader quota,
        /// which allows very large user lists in a response.
        /// </summary>
        private const int MESSAGE_BUFFER_SIZE = 500000000;
        private const int MAX_ITEMS = 1000000;

        private AlarmSecurityClient.AlarmSecurityClient _client;
        private WSHttpBinding _binding;
        private string _alarmServiceUri;

        /// <summary>
        /// Constructor of the AlarmSecurityClientCredentials class.
        /// </summary>
        /// <param name="eventServerAddr">The IP and port in format "http://server:port"</param>
        public AlarmSecurityClientCredentials(string eventServerAddr)
        {
            _binding = new WSHttpBinding(SecurityMode.Message);

            _binding.MaxReceivedMessageSize = 500000000;
            _binding.MaxBufferPoolSize = 500000000;
            
            _binding.ReaderQuotas.MaxArrayLength = MESSAGE_BUFFER_SIZE;
            _binding.ReaderQuotas.MaxBytesPerRead = MESSAGE_BUFFER_SIZE;
            _binding.ReaderQuotas.MaxNameTableCharCount = MESSAGE_BUFFER_SIZE;
            _binding.ReaderQuotas.MaxDepth = MESSAGE_BUFFER_SIZE;
            _binding.ReaderQuotas.MaxStringContentLength = MESSAGE_BUFFER_SIZE;

            _binding.Security.Mode = SecurityMode.Message;
            _binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Windows; 
            _binding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.None;
            _binding.Security.Message.ClientCredentialType = MessageCredentialType.Windows; 
            // With no security context established, each call authenticates on its own, so a
            // recreated client needs no session state carried over.
            _binding.Security.Message.EstablishSecurityContext = false; 
            _binding.Security.Message.NegotiateServiceCredential = true;

            _alarmServiceUri = new Uri(new Uri(eventServerAddr), "Central/AlarmSecurityService").AbsoluteUri;
            CreateClient();
        }

        /// <summary>
        /// This method returns all users permitted on the given object for hierarchical node based security objects. 
        /// Currently cameras are the only supported hierarchal node based security objects.
        /// </summary>
        /// <param name="objectId">The object id of the hierarchical node based security object.</param>
        /// <returns>Returns an array of users with permissions on the given object.</returns>
        public VideoOS.Management.Common.Identity[] GetUsersPermittedByObject(string objectId)
        {
            int retries = 3;
            // There are at most three attempts. After each failed attempt except the last, the
            // client is rebuilt, because a failed WCF channel cannot be reused. The last failure
            // is rethrown to the caller.
            while (retries-- > 0)
            {
                try
                {
                    return _client.GetUsersPermittedByObject(objectId);
                }
                catch (Exception)
                {
                    if (retries == 0)
                        throw;
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// This function returns all the users that are have permissions on all the given list of object.
        /// </summary>
        /// <param name="objectIdList">Contains the list of Id of all objects to find permissions for</param>
        /// <returns>Returns an array of Identity that has permissions on all the given list of objects.</returns>
        public VideoOS.Management.Common.Identity[] GetUsersPermittedByObjectList(string[] objectIdList)
        {
            int retries = 3;
            while (retries-- > 0)
            {
                try
                {
                    return _client.GetUsersPermittedByObjectList(objectIdList);
                }
                catch (Exception)
                {
                    if (retries == 0)
                        throw;
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// This method returns all users permitted on a given object not necessarily a hierarchical node based security object.
        /// </summary>
        /// <param name="type">The object type</param>
        /// <returns>Always null.</returns>
        public VideoOS.Management.Common.Identity[] GetUsersPermittedByKind(Guid type)
        {
            return null;
        }

        /// <summary>
        /// This method returns all users permitted on a given object not necessarily a hierarchical node based security object.
        /// </summary>
        /// <param name="type">The object type</param>
        /// <param name="serverIds">Server GUIDs for servers for which overall objectype permissions are to be included</param>
        /// <returns>Always null.</returns>
        public VideoOS.Management.Common.Identity[] GetUsersPermittedByKind(Guid type, string[] serverIds)
        {
            return null;
        }

        /// <summary>
        /// This method returns all users present in user database
        /// </summary>
        /// <returns>Returns an array of users with permissions on the given object.</returns>
        public VideoOS.Management.Common.Identity[] GetAllUsers()
        {
            int retries = 3;
            while (retries-- > 0)
            {
                try
                {
                    return _client.GetAllUsers();
                }
                catch (Exception)
                {
                    if (retries == 0)
                        throw;
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// This method opens the client for communicating with the Alarm Security Service.
        /// </summary>
        public void OpenClient()
        {
            try
            {
                // Only a newly created client is opened; a client in any other state is left
                // alone.
                if (_client.State == CommunicationState.Created)
                {
                    _client.Open();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Gets the state of the client
        /// </summary>
        /// <value>The state.</value>
        public CommunicationState State
        {
            get
            {
                return _client.State;
            }
        }

        /// <summary>
        /// Close down all the communication to the alarm security service.
        /// </summary>
        public void Close()
        {
            // A faulted client is not closed here. When closing fails, Abort releases the channel
            // without throwing.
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
        /// Creates the client according to the values set from setup.
        /// </summary>
        private void CreateClient()
        {
            _client = new AlarmSecurityClient.AlarmSecurityClient(_binding,
            new EndpointAddress(new Uri(_alarmServiceUri),
                                                                EndpointIdentity.CreateSpnIdentity("CentralServerAlarmSecurity")));

            // The channel authenticates with the platform login credential, not the process
            // identity.
            _client.ClientCredentials.Windows.ClientCredential = EnvironmentManager.Instance.LoginNetworkCredential;

            // The item limit is raised on every operation so that large identity arrays can be
            // deserialized.
            foreach (OperationDescription op in _client.Endpoint.Contract.Operations)
            {
                DataContractSerializerOperationBehavior dataContractBehavior = op.Behaviors.Find<DataContractSerializerOperationBehavior>() as DataContractSerializerOperationBehavior;
                if (dataContractBehavior != null)
                {
                    dataContractBehavior.MaxItemsInObjectGraph = MAX_ITEMS;
                }
            }
        }
    }
}
