/*
 * Wraps a WCF ActionCommandClient that sends action executions and rule-configuration changes to
 * the action service of the registered Event Server. The proxy is built in the constructor and
 * again on each reconnect, using the first address of the current Event Server registration as
 * rewritten by ClientAddress. Calls go through the base class Retry, which closes the proxy on a
 * faulted channel, builds a new one and tries again. With no Event Server registered, the proxy
 * stays null and both calls return without sending anything.
 */
using System;
using System.Net;
using System.ServiceModel;
using VideoOS.Event.Server.WebService.Action.Client;
using VideoOS.Management.Common;

namespace VideoOS.Server.DRARIVEL
{
    internal sealed class ActionClientCredentials : AbstractEventServerClient, IDisposable
    {
        private ActionCommandClient _client;
        private bool _disposed;
        
        public ActionClientCredentials()
        {
            CreateClient();
        }

        public void ExecuteAction(ActionExecutionParams actionParameters)
        {
            Retry(() => { _client?.ExecuteAction(actionParameters); });
        }

        public void RuleConfigurationChanged()
        {
            Retry(() => { _client?.RuleConfigurationChanged(); });
        }

        /// <summary>
        /// Reads the registration on every call, so a reconnect picks up a changed address. With no
        /// address, _client is left as it is, which is null both at construction and after
        /// CloseClient.
        /// </summary>
        private ActionCommandClient CreateClient()
        {
            var address = EventServerAddress;
            if (address != null)
            {
                _client = CreateClient(address);
                Microsoft.Extensions.Logging.LoggerExtensions.LogInformation(Server.Instance.Logger, "ActionCommandClient created: {Uri}", address.AbsoluteUri);
                return _client;
            }

            return null;
        }

        /// <summary>
        /// Keeps the scheme, host and port of the registered address and replaces its path with
        /// Central/ActionService.
        /// </summary>
        protected override Uri ClientAddress(Uri eventServerAddress)
        {
            UriBuilder b = new UriBuilder(eventServerAddress);
            b.Path = "Central/ActionService";

            Uri client = b.Uri;
            return client;
        }

        internal static ActionCommandClient CreateClient(Uri eventServerAddress)
        {
            // An https address gets transport security plus Windows message credentials; any other
            // scheme gets message security alone.
            var wsHttpBinding = BindingFactory.CreateWSHttpBindingCredentials(eventServerAddress.Scheme == Uri.UriSchemeHttps);
            var spn = SpnFactory.GetSpn(eventServerAddress);
            var client = new ActionCommandClient(wsHttpBinding,
                new EndpointAddress(eventServerAddress, EndpointIdentity.CreateSpnIdentity(spn)));
            // Authenticates as the account the server process runs under.
            client.ClientCredentials.Windows.ClientCredential = CredentialCache.DefaultNetworkCredentials;

            return client;
        }

        protected override void RecreateClient()
        {
            CreateClient();
        }

        protected override void CloseClient()
        {
            ShutdownClient(_client);
            _client = null;
        }

        public override CommunicationState State => _client?.State ?? CommunicationState.Closed;

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    try
                    {
                        // Closing a faulted client would throw, so it is only aborted below.
                        if (State != CommunicationState.Faulted)
                            _client?.Close();
                    }
                    finally
                    {
                        // Aborts whatever Close left open, including a faulted proxy and a Close
                        // that threw.
                        if (State != CommunicationState.Closed)
                            _client?.Abort();
                    }
                }
            }

            // Set even when disposing is false, so a later call does nothing.
            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
