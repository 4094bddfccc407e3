/*
 * Contract exposing a single gateway address as a Uri.
 */
using System;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client
{
    public interface IGatewayProvider
    {
        Uri Gateway { get; }
    }
}
