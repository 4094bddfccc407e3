/*
 * Extracts a pair of Guids from a StartSession command.
 */
using System;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    internal interface ISessionMapper
    {
        (Guid, Guid) FromProtocol(StartSession startSession);
    }
}
