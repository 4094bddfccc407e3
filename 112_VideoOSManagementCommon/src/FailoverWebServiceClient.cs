using System;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// The FailoverWebServiceClient encapsulates the FailoverStatus web service.
    /// </summary>
    public class FailoverWebServiceClient
    {
        private ChannelFactory<IFailoverStatus> _failoverStatusFactory;

        private IFailoverStatus _failoverStatusSvc;

        private readonly string _serverName;

        /// <summary>
        /// Initializes a new instance of the FailoverWebServiceClient class.
        /// </summary>
        /// <param name="serverName">Server name to connect to.</param>
        public FailoverWebServiceClient(string serverName)
        {
            _serverName = serverName;
        }

        /// <summary>
        /// Connects to the web service.
        /// </summary>
        public void Initialize()
        {
            // The binding is read from the configuration section named
            // WSHttpBinding_IFailoverStatus, so that entry must exist; Windows message credentials
            // are then forced over whatever it holds.
            var binding = new WSHttpBinding("WSHttpBinding_IFailoverStatus")
            {
                Security =
                {
                    Message = { ClientCredentialType = MessageCredentialType.Windows }
                }
            };
            // The credentials of the account the process runs as are used for Windows
            // authentication.
            var netCredential = (NetworkCredential)CredentialCache.DefaultCredentials;

            var url = new UriBuilder(Uri.UriSchemeHttp,
                                             _serverName,
                                             8990,
                                             "FailoverStatus/").Uri;
            try
            {
                // The SPN identity lets Windows authentication check which account the server runs
                // as.
                var spn = SpnFactory.GetSpn(url);
                var address = new EndpointAddress(url, EndpointIdentity.CreateSpnIdentity(spn));
                _failoverStatusFactory = new ChannelFactory<IFailoverStatus>(binding, address);
                _failoverStatusFactory.Credentials.Windows.ClientCredential = netCredential;
                _failoverStatusFactory.Credentials.SupportInteractive = true;

                _failoverStatusSvc = _failoverStatusFactory.CreateChannel();
                // Probe call, so an unreachable or refusing server fails here and not in the first
                // GetFailoverStatus.
                _failoverStatusSvc.GetFailoverStatus();
            }
            catch (Exception)
            {
                // The factory is still null when the failure came before it was built.
                if (_failoverStatusFactory != null)
                {
                    _failoverStatusFactory.Abort();
                }
                throw;
            }
        }

        /// <summary>
        /// Valid only after Initialize has succeeded; before that the channel is null.
        /// </summary>
        public FailoverStatusDto GetFailoverStatus()
        {
            return _failoverStatusSvc.GetFailoverStatus();
        }

        /// <summary>
        /// Disconnects from the web service gracefully.
        /// </summary>
        public void Close()
        {
            _failoverStatusFactory.Close();
        }

        /// <summary>
        /// Immediatly disconnects the connection to the web, any processing is aborted.
        /// </summary>
        public void Abort()
        {
            _failoverStatusFactory.Abort();
        }
    }
}
