using System;
using System.Collections.Generic;
using System.ServiceModel;
using VideoOS.Platform.Login;

namespace VideoOS.Platform.Proxy.AlarmClient
{
    /// <summary>
    /// Hands out one alarm client per server: a client of the event server's alarm service
    /// (Central/AlarmService beside the event server's registered address), logged in with the
    /// server's cached credentials. A closed or faulted client is replaced on the next call.
    /// </summary>
    public class AlarmClientManager
    {
        private readonly Dictionary<ServerId, IAlarmClient> _clients = new Dictionary<ServerId, IAlarmClient>();
        private readonly object _lockObject = new object();

        public IAlarmClient GetAlarmClient(ServerId serverId)
        {
            lock (_lockObject)
            {
                IAlarmClient client;
                if (_clients.TryGetValue(serverId, out client) &&
                    client.State != CommunicationState.Closed && client.State != CommunicationState.Faulted)
                {
                    return client;
                }
                client = new AlarmServiceClient(serverId);
                _clients[serverId] = client;
                return client;
            }
        }

        private static Uri FindEventServerUri(ServerId serverId)
        {
            foreach (Configuration.ServiceURIInfo service in Configuration.Instance.GetRegisteredServiceUriInfo(Configuration.MAPServiceId, serverId))
            {
                foreach (string uri in service.UriArray)
                {
                    if (Uri.TryCreate(uri, UriKind.Absolute, out Uri result))
                        return result;
                }
            }
            throw new DRARIVELException("Event server not found in registered services");
        }

        /// <summary>
        /// The alarm service's client with the open and close calls of IAlarmClient; the alarm
        /// calls are the service client's own.
        /// </summary>
        private class AlarmServiceClient : AlarmCommandClient, IAlarmClient
        {
            public AlarmServiceClient(ServerId serverId)
                : base(CreateBinding(), new EndpointAddress(new Uri(FindEventServerUri(serverId), "Central/AlarmService")))
            {
                ClientCredentials.Windows.ClientCredential = LoginSettingsCache.GetNetworkCredential(serverId);
            }

            private static BasicHttpBinding CreateBinding()
            {
                BasicHttpBinding binding = new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue, MaxBufferSize = int.MaxValue };
                binding.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
                binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Ntlm;
                return binding;
            }

            public void OpenClient()
            {
                Open();
            }

            public void CloseClient()
            {
                Close();
            }
        }
    }
}
