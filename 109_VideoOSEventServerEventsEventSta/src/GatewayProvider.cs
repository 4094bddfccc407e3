/*
 * Holds a gateway address given at construction and exposes it unchanged through IGatewayProvider.
 */
using System;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client
{
    public class GatewayProvider : IGatewayProvider
    {
        public GatewayProvider(Uri gateway)
        {
            Gateway = gateway;
        }

        public Uri Gateway { get; }
    }
}
