/*
 * Logs in to a corporate management server over HTTPS with Basic authentication through a WCF
 * client; it is the ILoginClient used when a plain user name is given. Callers set Url and
 * Credentials first. Login then looks up the Basic credential for Url, builds a transport-secured
 * binding from GetBinding and targets the service on Url's host. It opens the channel, calls
 * Login, and closes or aborts the channel afterwards. Failures surface as exceptions for the
 * caller to classify.
 */
namespace VideoOS.Mobile.InstallerWizard
{
    using System;
    using System.Diagnostics;
    using System.Net;
    using System.Net.Security;
    using System.Security.Cryptography.X509Certificates;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Xml;
    using VideoOS.Mobile.InstallerWizard.CorporateBasicLogin;
    using ServerCommandServiceClient = VideoOS.WebService.Common.ServerCommandService.ServerCommandServiceClient;

    // Login client using Basic authentication to setup Corporate system.
    public class BasicUserLoginClient : ILoginClient
    {
        private const string BASIC_USER_CORPORATE_SERVICE_FORMAT = "https://{0}/ManagementServer/ServerCommandService.svc";

        private string _sUrl;
        private ICredentials _credentials;

        public object Login(Guid instanceId, string currentToken)
        {
            // Sets the process-wide validation callback, so from here on every HTTPS request in
            // the process accepts a server certificate only when it reports no policy errors.
            ServicePointManager.ServerCertificateValidationCallback =
                (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;

            Uri uri = new UriBuilder(_sUrl).Uri;
            // Looks up the credential registered for this URL under the Basic scheme; LoginCheck
            // registers it against the server address, which is a prefix of Url.
            NetworkCredential serverCredentials = _credentials.GetCredential(uri, "Basic");
            if (serverCredentials == null)
            {
                Trace.WriteLine("Unable to find basic credentials for XPCO");
            }
            NetworkCredential networkCredential = new NetworkCredential(serverCredentials.UserName,
                serverCredentials.Password, "[BASIC]");

            // [BASIC] marker is needed so we know to only use BASIC authentication against HTTPS

            // Get Basic binding
            Binding binding = GetBinding(networkCredential, uri);

            // Build basic query URL
            string address = string.Format(BASIC_USER_CORPORATE_SERVICE_FORMAT, uri.Host);
            Uri u = new Uri(address);
            var endpointAddress = new EndpointAddress(u, EndpointIdentity.CreateSpnIdentity("host/localhost"));

            ServerCommandServiceClient wprClient =
                new ServerCommandServiceClient(binding, endpointAddress);

            string username;
            if (string.IsNullOrEmpty(networkCredential.Domain))
            {
                username = networkCredential.UserName;
            }
            else
            {
                // Domain is always "[BASIC]" at this point, so this branch is the one taken: user
                // "alice" is sent as "[BASIC]\alice".
                username = networkCredential.Domain + "\\" + networkCredential.UserName;
            }

            wprClient.ClientCredentials.UserName.UserName = username;
            wprClient.ClientCredentials.UserName.Password = networkCredential.Password;

            try
            {
                // Open WCF connection
                wprClient.Open();

                // Call Login
                return wprClient.Login(instanceId, currentToken);
            }
            finally
            {
                // Runs even when Open or Login throws, so the connection is closed (aborted when
                // faulted) and the exception still reaches LoginCheck for classification.
                if (wprClient.State == CommunicationState.Faulted)
                {
                    // Close on a faulted channel would throw and replace the original exception,
                    // so a faulted client is aborted instead.
                    wprClient.Abort();
                }
                else
                {
                    wprClient.Close();
                }
            }
        }

        /// <summary>
        /// Must be set before Login, which reads the Basic credential from it.
        /// </summary>
        public ICredentials Credentials
        {
            get
            {
                return _credentials;
            }
            set
            {
                _credentials = value;
            }
        }

        public string Url
        {
            get
            {
                return _sUrl;
            }
            set
            {
                _sUrl = value;
            }
        }

        // Build Binding
        internal Binding GetBinding(ICredentials credentials, Uri serverAddress)
        {
            // Transport mode with Basic client credentials sends the user name and password in the
            // HTTP Authorization header over TLS. Message size and reader quotas are raised to
            // their maximums so that large responses are not rejected.
            BasicHttpBinding binding =
                new BasicHttpBinding
                {
                    Security =
                    {
                        Mode = BasicHttpSecurityMode.Transport,
                        Transport =
                        {
                            ClientCredentialType = HttpClientCredentialType.Basic
                        }
                    },

                    MaxBufferPoolSize = int.MaxValue,

                    MaxReceivedMessageSize = int.MaxValue,

                    BypassProxyOnLocal = false,
                    HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
                    MessageEncoding = WSMessageEncoding.Text,
                    TextEncoding = System.Text.Encoding.UTF8,
                    UseDefaultWebProxy = true,
                    AllowCookies = false,

                    ReaderQuotas = XmlDictionaryReaderQuotas.Max
                };

            return binding;
        }
    }
}
