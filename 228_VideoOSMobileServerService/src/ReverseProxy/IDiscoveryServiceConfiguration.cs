using System;
using System.Collections.Generic;

namespace VideoOS.Mobile.ReverseProxy
{
    /// <summary>
    /// Where and how often a <see cref="ServiceDiscovery"/> looks for its service.
    /// </summary>
    public interface IDiscoveryServiceConfiguration
    {
        /// <summary>
        /// The candidate addresses of the service.
        /// </summary>
        IEnumerable<Uri> Uris { get; }

        /// <summary>
        /// How long one search waits for the candidates to answer.
        /// </summary>
        TimeSpan WaitForResponseTimeoutMs { get; }

        /// <summary>
        /// How often the search is repeated.
        /// </summary>
        TimeSpan UpdateFrequencyMs { get; }
    }
}
