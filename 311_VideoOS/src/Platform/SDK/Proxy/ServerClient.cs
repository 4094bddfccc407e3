// What the management server tells about itself, as the login servers and site discovery read it.
global using ServerInformation = VideoOS.Management.Client.Proxy.ServerInformation;

using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using VideoOS.Management.Client.Proxy;
using VideoOS.Platform.Login;
using VideoOS.Platform.SDK.Util;

namespace VideoOS.Platform.SDK.Proxy
{
    /// <summary>
    /// The management server's server service (ManagementServer/ServerService.svc) for one login: checks the
    /// login and tells who the server is.
    /// </summary>
    internal sealed class ServerClient : IDisposable
    {
        private readonly LoginSettings _loginSettings;
        private readonly Binding _binding;
        private ServerServiceClient _client;

        internal ServerClient(LoginSettings loginSettings, Binding binding)
        {
            _loginSettings = loginSettings;
            _binding = binding;
        }

        /// <summary>
        /// Makes the client for the server of the login: bearer tokens from its token cache where it has one,
        /// else its Windows or basic credential.
        /// </summary>
        internal void Initialize()
        {
            Dispose();
            var uri = new UriBuilder(_loginSettings.Uri) { Path = "/ManagementServer/ServerService.svc" }.Uri;
            _client = new ServerServiceClient(_binding, new EndpointAddress(uri, new SpnEndpointIdentity(VideoOS.Platform.Util.SpnFactory.GetSpn(uri))));
            ManagementServerWcfHelper.SetupCertificateValidation(_client);
            if (_loginSettings.IdentityTokenCache != null)
            {
                ManagementServerWcfHelper.ConfigureEndpoint(_client.Endpoint, _loginSettings.IdentityTokenCache);
                return;
            }

            var networkCredential = _loginSettings.NetworkCredential
                                    ?? _loginSettings.CredentialCache?.GetCredential(_loginSettings.Uri, _loginSettings.IsBasicUser ? "Basic" : "Negotiate");
            if (networkCredential == null)
                return;
            if (_loginSettings.IsBasicUser)
            {
                _client.ClientCredentials.UserName.UserName = networkCredential.UserName;
                _client.ClientCredentials.UserName.Password = networkCredential.Password;
            }
            else
            {
                _client.ClientCredentials.Windows.ClientCredential = networkCredential;
            }
        }

        internal string CheckAuthentication()
        {
            return _client.CheckAuthentication();
        }

        internal ServerInformation GetServerInformation()
        {
            return _client.GetServerInformation();
        }

        public void Dispose()
        {
            if (_client != null)
            {
                ManagementServerWcfHelper.DisposeSoapClient(_client);
                _client = null;
            }
        }
    }
}
