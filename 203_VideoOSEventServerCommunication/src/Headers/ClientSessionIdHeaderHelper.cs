using System;
using System.ServiceModel;
using VideoOS.EventServer.Shared.SessionHeader;

namespace VideoOS.EventServer.Communication.Headers
{
    /// <summary>
    /// Helper class to add the header with a client session id to WCF calls.
    /// </summary>
    public static class ClientSessionIdHeaderHelper
    {
        /// <summary>
        /// Add client session header behavior to a ClientBase derived client .
        /// </summary>
        public static void AddClientSessionIdHeaderBehavior<T>(ClientBase<T> client) where T : class
        {
            if (client == null)
                throw new ArgumentException("client was null");

            AddClientSessionIdHeaderBehavior(client.ChannelFactory);
        }

        /// <summary>
        /// Add client session header behavior to a ChannelFactory derived client.
        /// </summary>
        public static void AddClientSessionIdHeaderBehavior(ChannelFactory channelFactory)
        {
            if (channelFactory == null)
                throw new ArgumentException("channelFactory was null");

            // Every call adds another behavior, so calling this twice on one factory sends the
            // header twice. Add it before the channel is opened. The factory method is invoked to
            // build the header for each message.
            channelFactory.Endpoint.Behaviors.Add(new CustomHeaderEndpointBehavior(new []{new MessageHeaderFactoryMethod(ClientSessionManager.CreateClientSessionIdHeader),}));
        }
    }
}
