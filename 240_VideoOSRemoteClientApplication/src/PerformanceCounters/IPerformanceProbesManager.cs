/*
 * Exposes only one read-only probe collection, Counters, so callers reach every performance
 * counter through it and nothing else.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared;
using VideoOS.Shared.PerformanceCounters;

namespace VideoOS.RemoteClient.Application.PerformanceCounters
{
    /// <summary>
    /// Implemented by <see cref="PerformanceProbesManager"/>.
    /// </summary>
    public interface IPerformanceProbesManager
    {
        IPerformanceProbesCollection Counters { get; }
    }
}
