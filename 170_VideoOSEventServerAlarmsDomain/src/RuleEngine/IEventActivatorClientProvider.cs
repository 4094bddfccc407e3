/*
 * Declares lookup of an IEventActivator for the server given by Guid.
 */
using System;

namespace VideoOS.EventServer.Alarms.Domain.RuleEngine
{
    public interface IEventActivatorClientProvider
    {
        IEventActivator GetEventActivator(Guid serverId);
    }
}
