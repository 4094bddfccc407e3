using System;
using System.Net;
using System.ServiceModel;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.ICPDriver.Proxies.Server
{
    /// <summary>
    /// The remote system's server command service, as the driver uses it: log on (or refresh a
    /// token) and log off. A call that does not reach the service answers null (log on) or does
    /// nothing (log off), so that the driver retries on its token timer.
    /// </summary>
    internal class ServerCommandServiceWrapper : IDisposable
    {
        private const string Path = "ServerCommandService/servercommandservice.asmx";

        /// <summary>One instance id for the driver's process, under which its tokens are issued.</summary>
        private static readonly Guid InstanceId = Guid.NewGuid();

        private readonly ServerCommandServiceClient _client;

        public ServerCommandServiceWrapper(Uri uri, ICredentials credentials)
        {
            bool windows = credentials.GetCredential(uri, "Negotiate") != null;
            var binding = new BasicHttpBinding(uri.Scheme == Uri.UriSchemeHttps ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.TransportCredentialOnly);
            binding.Security.Transport.ClientCredentialType = windows ? HttpClientCredentialType.Windows : HttpClientCredentialType.Basic;
            binding.MaxReceivedMessageSize = int.MaxValue;
            _client = new ServerCommandServiceClient(binding, new EndpointAddress(new Uri(uri, Path)));
            NetworkCredential credential = credentials.GetCredential(uri, windows ? "Negotiate" : "Basic");
            if (windows)
                _client.ClientCredentials.Windows.ClientCredential = credential;
            else
            {
                _client.ClientCredentials.UserName.UserName = credential.UserName;
                _client.ClientCredentials.UserName.Password = credential.Password;
            }
        }

        /// <summary>Logs on for a new token.</summary>
        public LoginInfo Login()
        {
            return Login(string.Empty);
        }

        /// <summary>Logs on again with the current token, which refreshes it.</summary>
        public LoginInfo Login(string currentToken)
        {
            try
            {
                return _client.Login(InstanceId, currentToken ?? string.Empty);
            }
            catch (CommunicationException)
            {
                return null;
            }
            catch (TimeoutException)
            {
                return null;
            }
        }

        public void Logout(string token)
        {
            try
            {
                _client.Logout(InstanceId, token ?? string.Empty);
            }
            catch (CommunicationException)
            {
            }
            catch (TimeoutException)
            {
            }
        }

        /// <summary>The PTZ presets of a device of the remote system.</summary>
        public PresetInfo[] GetPresets(string token, Guid deviceId)
        {
            return _client.GetPresets(token, deviceId);
        }

        public void Dispose()
        {
            if (_client.State == CommunicationState.Faulted)
                _client.Abort();
            else
                ((IDisposable)_client).Dispose();
        }
    }
}
