/*
 * Sends event and item-change notifications to an event server over a Windows-authenticated WCF
 * channel, passing each call through the inherited Retry. The constructor builds the channel from
 * the inherited EventServerAddress. RecreateClient, CloseClient and State are the overrides
 * through which the base class can rebuild, drop and inspect that channel. Dispose closes the
 * channel gracefully and falls back to aborting it.
 */
using System;
using System.Net;
using System.ServiceModel;
using VideoOS.Event.Server.WebService.EventNotification.Client;
using VideoOS.Management.Common;

namespace VideoOS.Server.DRARIVEL
{
    internal sealed class EventNotificationClientCredentials : AbstractEventServerClient, IDisposable
    {
        private EventNotificationCommandClient _client;

        /// <summary>
        ///     Creates the instance and the internal channel to the event server
        /// </summary>
        public EventNotificationClientCredentials()
        {
            CreateClient();
        }

        public void ReturnEvents(EventNotificationParams eventNotificationParameters)
        {
            // The null check sits inside the lambda so each attempt uses whatever _client holds at
            // that moment. When no client exists, the call does nothing and raises no error.
            Retry(
                () =>
                {
                    if (_client != null)
                        _client.ReturnEvent(eventNotificationParameters);
                });
        }

        public void DrarivelItemPositionChanged(DrarivelItemPositionChangedParams drarivelItemPositionChangedParameters)
        {
            Retry(
                () =>
                {
                    if (_client != null)
                        _client.DrarivelItemPositionChanged(drarivelItemPositionChangedParameters);
                }
            );
        }

        public void DrarivelItemChanged(DrarivelItemChangedParams drarivelItemChangedParameters)
        {
            Retry(
                () =>
                {
                    if (_client != null)
                        _client.DrarivelItemChanged(drarivelItemChangedParameters);
                }
            );
        }

        private EventNotificationCommandClient CreateClient()
        {
            var address = EventServerAddress;
            // With no address, _client is left unchanged, so after CloseClient it stays null and
            // the notification methods become no-ops.
            if (address != null)
            {
                _client = CreateClient(address);
                Server.Instance.Logger.LogInfo("EventNotificationCommandClient created: {0}", address.AbsoluteUri);
                return _client;
            }
            return null;
        }

        protected override Uri ClientAddress(Uri eventServerAddress)
        {
            var uriBuilder = new UriBuilder(eventServerAddress);
            uriBuilder.Path = "Central/EventNotificationService";
            return uriBuilder.Uri;
        }

        internal static EventNotificationCommandClient CreateClient(Uri eventServerAddress)
        {
            // The binding is built for HTTPS only when the address uses the https scheme. The SPN
            // identity and the default network credentials authenticate with the process's own
            // Windows account.
            var binding = BindingFactory.CreateWSHttpBindingCredentials(eventServerAddress.Scheme == Uri.UriSchemeHttps);
            var spn = SpnFactory.GetSpn(eventServerAddress);
            EndpointIdentity identity = EndpointIdentity.CreateSpnIdentity(spn);
            EndpointAddress address = new EndpointAddress(eventServerAddress, identity);
            var eventServerClient = new EventNotificationCommandClient(binding, address);
            eventServerClient.ClientCredentials.Windows.ClientCredential = CredentialCache.DefaultNetworkCredentials;
            return eventServerClient;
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

        public override CommunicationState State
        {
            get
            {
                // Having no channel is reported as Closed rather than throwing.
                if (_client == null)
                    return CommunicationState.Closed;

                return _client.State;
            }
        }

        #region IDisposable Members

        private bool _disposed;
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing && _client != null)
                {
                    try
                    {
                        // Close is skipped on a faulted channel because a faulted WCF channel can
                        // only be aborted.
                        if (State != CommunicationState.Faulted)
                            _client.Close();
                    }
                    finally
                    {
                        // Runs even if Close threw. It aborts whenever the channel did not reach
                        // Closed, including after a skipped Close.
                        if (State != CommunicationState.Closed)
                            _client.Abort();
                    }
                }
            }
            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

    }
}
