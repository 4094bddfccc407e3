/*
 * Wraps a WCF client channel for IServerProxyService. The constructor checks the URI and Windows
 * credential, builds a WSHttpBinding with message-level Windows security, and creates one
 * ChannelFactory plus one channel, which the three public methods call directly. Dispose closes
 * the channel and then the factory, and nulls both fields.
 */
using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Xml;

namespace VideoOS.Installer.UI.Framework.Backup
{
    public class ServerProxyServiceClient : IServerProxyService, IDisposable
    {
        public ServerProxyServiceClient(Uri serviceUri, NetworkCredential credential)
        {
            Init(serviceUri, credential);
        }

        /// <summary>
        /// Forwards to the single channel built in Init, so any communication or timeout exception
        /// reaches the caller unchanged.
        /// </summary>
        public void SendCommand(Guid proxyId, CommandBase command)
        {
            _serverProxyService.SendCommand(proxyId, command);
        }

        public string GetServerVersion()
        {
            return _serverProxyService.GetServerVersion();
        }

        public ResponseBase[] GetResponses(Guid proxyId, TimeSpan timeout)
        {
            return _serverProxyService.GetResponses(proxyId, timeout);
        }

        private void Init(Uri serviceUri, NetworkCredential credential)
        {
            if (serviceUri == null)
            {
                throw new ArgumentNullException("serviceUri");
            }

            if (credential == null)
            {
                throw new ArgumentNullException("credential");
            }

            var endpoint = new EndpointAddress(serviceUri);

            // use a generic http binding...

            var binding = GetWSHttpBinding();

            _factory = new ChannelFactory<IServerProxyService>(binding, endpoint);
            // The credential is set on the factory before CreateChannel, so the channel carries
            // it; SupportInteractive false stops WCF from showing a credential prompt.
            _factory.Credentials.Windows.ClientCredential = credential;
            _factory.Credentials.SupportInteractive = false;
            _serverProxyService = _factory.CreateChannel();
        }

        private static Binding GetWSHttpBinding()
        {
            // Int.MaxValue message sizes and maximum reader quotas let large response arrays
            // through, and ten-minute timeouts cover slow calls. With the reliable session
            // disabled, its Ordered and InactivityTimeout settings have no effect.
            var wsHttpBinding = new WSHttpBinding
            {
                Security = {
                    Message = {
                            ClientCredentialType = MessageCredentialType.Windows
                        }
                },
                MaxBufferPoolSize = int.MaxValue,
                MaxReceivedMessageSize = int.MaxValue,
                CloseTimeout = TimeSpan.FromMinutes(10),
                ReceiveTimeout = TimeSpan.FromMinutes(10),
                SendTimeout = TimeSpan.FromMinutes(10),
                ReliableSession =
                {
                    Ordered = true,
                    InactivityTimeout = TimeSpan.FromMinutes(10),
                    Enabled = false
                },
                BypassProxyOnLocal = false,
                TransactionFlow = false,
                HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
                MessageEncoding = WSMessageEncoding.Text,
                TextEncoding = Encoding.UTF8,
                UseDefaultWebProxy = true,
                AllowCookies = false,
                ReaderQuotas = XmlDictionaryReaderQuotas.Max
            };
            return wsHttpBinding;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // The channel is closed before the factory that created it.
                    CloseOrAbort(_serverProxyService as IClientChannel);
                    CloseOrAbort(_factory);
                }

                _serverProxyService = null;
                _factory = null;
                _disposed = true;
            }
        }

        /// <summary>
        /// Close throws on a Faulted object, so Abort is used for that state. If a normal Close
        /// fails with a communication error or timeout, Abort still frees the object, and any other
        /// exception type propagates.
        /// </summary>
        private static void CloseOrAbort(ICommunicationObject communicationObject)
        {
            if (communicationObject == null)
            {
                return;
            }

            try
            {
                if (communicationObject.State == CommunicationState.Faulted)
                {
                    communicationObject.Abort();
                }
                else
                {
                    communicationObject.Close();
                }
            }
            catch (CommunicationException)
            {
                communicationObject.Abort();
            }
            catch (TimeoutException)
            {
                communicationObject.Abort();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Set once by Dispose(bool), so later Dispose calls skip the cleanup.
        /// </summary>
        private bool _disposed = false;
        private ChannelFactory<IServerProxyService> _factory;
        private IServerProxyService _serverProxyService;
    }
}
