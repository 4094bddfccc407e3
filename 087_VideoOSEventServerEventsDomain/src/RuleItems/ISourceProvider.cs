/*
 * Identified provider of event sources, with Start, Close and change notification. It also states
 * whether configuration may change while offline.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Events.Domain.RuleItems
{
    public interface ISourceProvider : IConfiguration
    {
        Guid Id { get; }

        string Name { get; }
        void Start();

        void Close();

        IEnumerable<EventSource> GetEventSources();

        bool ConfigurationCanChangeWhileOffline { get; }
    }
}
