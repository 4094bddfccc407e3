namespace VideoOS.DataCollector.Service.Sample.EventHandlers.Live;

using System.Diagnostics;
using System.Globalization;
using Configuration;
using Entities;
using Events;
using Microsoft.Extensions.Logging;
using MediatR;
using Microsoft.Extensions.Options;
using Persistence;
using Services;

/// <summary>
/// Runs on each collection tick over the live counters that clients have asked for, retiring idle
/// ones and sampling the rest at their own frequency.
/// </summary>
class SampleLiveCountersEventHandler : INotificationHandler<CollectDataEvent>
{
    private readonly ILiveCounterRepository _repository;
    private readonly PerformanceCounterReaderService _reader;
    private readonly ILogger<SampleLiveCountersEventHandler> _logger;

    private readonly PerformanceCounterOptions _options;

    public SampleLiveCountersEventHandler(
        ILiveCounterRepository repository,
        PerformanceCounterReaderService reader,
        ILogger<SampleLiveCountersEventHandler> logger,
        IOptions<PerformanceCounterOptions> options)
    {
        _repository = repository;
        _reader = reader;
        _logger = logger;
        _options = options.Value;
    }

    public Task Handle(CollectDataEvent notification, CancellationToken cancellationToken)
    {
        var items = _repository.Counters;
        var ts = notification.Item;
        // Built lazily and shared across every counter in this tick, so each category's instance
        // list is fetched at most once per tick rather than once per counter.
        Dictionary<string, HashSet<string>> categoryToInstanceDictionary = null;
        foreach (var pc in items.Values)
        {
            // Inactive counters are already marked for removal; the sampling loop neither samples
            // nor times them out again.
            if (!pc.Active)
                continue;

            //Handle old live counters that are no longer requested by any clients
            //The last sample time is updated every time we receive a request from a client for live performance counters
            //If the last request is older than the inactivity timeout,
            //deactivate the counter so it will be removed on the next timer interval
            if (pc.LastLiveRequest <= ts.Subtract(TimeSpan.FromSeconds(_options.LiveCounterInactivityTimeoutInSeconds)))
            {
                _logger.LogInformation(string.Format(CultureInfo.InvariantCulture, "Scheduling live counter for removal due to inactivity: ({0})", pc.Path));
                // Marked only, not removed here; a client request before removal turns it back on
                // through the query handler.
                pc.Active = false;
                continue;
            }

            //Sample live counters at the desired interval
            if (!pc.ShouldSample(ts))
                continue;

            //Do not take sample if instance cannot be found because it will trigger errors to be written to the log
            if (pc.CategoryType == PerformanceCounterCategoryType.MultiInstance &&
                !pc.CheckInstanceExists(ref categoryToInstanceDictionary))
                continue;

            pc.SampleData(ts, _reader);
        }

        return Task.CompletedTask;
    }
}
