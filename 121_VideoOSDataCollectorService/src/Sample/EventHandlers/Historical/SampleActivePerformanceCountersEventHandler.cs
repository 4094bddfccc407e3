namespace VideoOS.DataCollector.Service.Sample.EventHandlers.Historical;

using System.Collections.Concurrent;
using Events;
using Entities;
using MediatR;
using Microsoft.Extensions.Logging;
using Configuration;
using Microsoft.Extensions.Options;
using Entities.DataCollection;
using Persistence;
using Services;

/// <summary>
/// Samples the configured historical counters on each tick and queues the values for batched
/// sending to the server.
/// </summary>
class SampleActivePerformanceCountersEventHandler : INotificationHandler<CollectDataEvent>
{
    private readonly IActivePerformanceCounterRepository _repository;
    private readonly PerformanceCounterReaderService _reader;
    private readonly IPerformanceCounterValueChannel _channel;
    private readonly ILogger<SampleActivePerformanceCountersEventHandler> _logger;

    private readonly PerformanceCounterOptions _options;

    public SampleActivePerformanceCountersEventHandler(
        IActivePerformanceCounterRepository repository,
        PerformanceCounterReaderService reader,
        IPerformanceCounterValueChannel channel,
        ILogger<SampleActivePerformanceCountersEventHandler> logger,
        IOptions<PerformanceCounterOptions> options)
    {
        _repository = repository;
        _reader = reader;
        _channel = channel;
        _logger = logger;
        _options = options.Value;
    }

    public async Task Handle(CollectDataEvent notification, CancellationToken cancellationToken)
    {
        var items = _repository.Counters;
        var ts = notification.Item;
        // Shared across counters so each category's instances are listed at most once per tick.
        Dictionary<string, HashSet<string>> categoryToInstanceDictionary = null;
        var samples = new List<PerformanceCounterValue>();

        foreach (var pc in items.Values)
        {
            //If this is the first time a collector is sampled, it cannot be supressed.
            //We need time to contact the performance counter to determine if it's a counter that has
            //an instance that delivers proper values. Then we can enter or remove the counter from our list.
            if (!pc.InitValuesSent)
            {
                //only check behavior of active existing counters
                //inactive ones will be remapped every time containers restart
                if (!pc.IsCounterActive(ref categoryToInstanceDictionary))
                    continue;

                // SampleData runs before GetValue so the value read is the one taken at this
                // tick's timestamp.
                pc.SampleData(ts, _reader);
                var conditionalValue = pc.GetValue(_reader);
                if (conditionalValue is not UnknownPerformanceCounterValue)
                {
                    samples.Add(conditionalValue);
                    pc.InitValuesSent = true;
                }

                continue;
            }

            //Sample historical or suppressed conditional counters at the desired interval
            if (!pc.ShouldSample(ts))
                continue;

            //Check behavior of counters that have been determined in the initial sample to KEEP them active.
            //Additional checks are performed in case changes were made such as a new performance object instance became active.
            //Do not take sample if instance cannot be found because it will trigger errors to be written to the log
            if (!pc.IsCounterActive(ref categoryToInstanceDictionary))
                continue;

            pc.SampleData(ts, _reader);

            //Only enqueue historical counters that can affect health state rules or have health state alarms assigned.
            if (!pc.EnableHistory) continue;

            var val = pc.GetValue(_reader);
            if (val is not UnknownPerformanceCounterValue)
                samples.Add(val);
        }

        // Logs the full-queue error at most once per tick so a burst of samples does not flood the
        // log.
        var loggedOnce = false;
        var processedItems = samples.Count;
        foreach (var sample in samples)
        {
            // Equality test only: once the count goes past MaxQueueSize the message is not logged.
            // processedItems is how many samples of this tick are still to be written, e.g. 10
            // samples with 4 already written gives 6.
            if (_channel.ReaderCount == _options.MaxQueueSize && !loggedOnce)
            {
                _logger.LogError($"Max queue size of {_options.MaxQueueSize} items reached - { processedItems } items more will be enqueue deleting oldest items already in queue");
                loggedOnce = true;
            }

            await _channel.WriteAsync(sample, cancellationToken);
            --processedItems;
        }
    }
}
