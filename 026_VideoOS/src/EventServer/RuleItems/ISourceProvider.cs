using System;
using System.Collections.Generic;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.RuleItems
{
    /// <summary>
    /// Supplies the event sources that rules can reference.
    /// </summary>
    internal interface ISourceProvider : IConfiguration
    {
        Guid Id { get; }
        string Name { get; }
        void Start();
        void Close();
        /// <summary>
        /// Those sources are re-read after ConfigurationChange.
        /// </summary>
        IEnumerable<EventSource> GetEventSources();

        // this method is used to inform rule engine whether configuration changes about sources can be changed or not while the plugin is offline
        bool ConfigurationCanChangeWhileOffline { get; }
    }
}
