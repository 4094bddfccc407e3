/*
 * Reconciles the live set of performance counter collectors with a newly received data collector
 * configuration. Handle expands the configured counters into per-path instances through
 * GetAllCounterInstances. It then updates matching collectors in place, stages collectors for new
 * paths, and asks RemoveObsoleteCounters for collectors that are unconfigured or inactive. The
 * server is sent first values for new counters before those collectors join the shared dictionary,
 * and obsolete keys before the inactive ones leave it. An ActiveRefreshedEvent is published only
 * when something was added or removed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using VideoOS.DataCollector.Service.Common.ExtensionMethods;
using VideoOS.DataCollector.Service.Entities;
using VideoOS.DataCollector.Service.Entities.DataCollection;
using VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.RegisterDataCollector;
using VideoOS.DataCollector.Service.PerfCounterConfiguration.Refresh.Events;
using VideoOS.DataCollector.Service.PerfCounterConfiguration.Refresh.Events.ActivePerformanceCountersRefreshed;
using VideoOS.DataCollector.Service.Persistence;

namespace VideoOS.DataCollector.Service.PerfCounterConfiguration.Refresh.EventHandlers.RefreshActivePerformanceCounters
{
    public class RefreshConfigurationActivePerformanceCountersEventHandler : INotificationHandler<RefreshConfigurationEvent>
    {
        private readonly IActivePerformanceCounterRepository _repository;
        private readonly IConfigurationCache _configurationCache;
        private readonly VideoOS.DataCollector.Service.Services.IPerformanceCounterInstancesService _performanceCounterInstancesService;
        /// <summary>
        /// Remembers per category whether a load failure was already warned about, so that warning
        /// is logged once until the category loads again.
        /// </summary>
        private readonly IWarningLoggedStateService _warningLogged;

        private readonly IMediator _mediator;
        private readonly Microsoft.Extensions.Logging.ILogger<RefreshConfigurationActivePerformanceCountersEventHandler> _logger;

        public RefreshConfigurationActivePerformanceCountersEventHandler(
            IActivePerformanceCounterRepository repository,
            IConfigurationCache configurationCache,
            VideoOS.DataCollector.Service.Services.IPerformanceCounterInstancesService performanceCounterInstancesService,
            IWarningLoggedStateService warningLogged,
            IMediator mediator,
            Microsoft.Extensions.Logging.ILogger<RefreshConfigurationActivePerformanceCountersEventHandler> logger)
        {
            _repository = repository;
            _configurationCache = configurationCache;
            _performanceCounterInstancesService = performanceCounterInstancesService;
            _warningLogged = warningLogged;
            _mediator = mediator;
            _logger = logger;
        }

        public async Task Handle(RefreshConfigurationEvent notification, CancellationToken cancellationToken)
        {
            var activePerformanceCounters = _repository.Counters;
            _logger.LogInformation(string.Format(CultureInfo.InvariantCulture, "Active counters before applying new configuration: {0}",
                activePerformanceCounters.Count));

            // A category that fails to load contributes no instances, so its currently active
            // collectors count as unconfigured and are removed below.
            var allCounterInstances = GetAllCounterInstances(notification.Item, _performanceCounterInstancesService, _warningLogged);
            var newPerformanceCounterCollectors = new List<(string, PerformanceCounterCollector)>();
            var newPerformanceCounterValues = new List<PerformanceCounterValue>();
            foreach (var counterInstance in allCounterInstances.Values)
            {

                // adding counter if it does not exist
                if (activePerformanceCounters.TryGetValue(counterInstance.Path, out var ci))
                {
                    // The existing collector object survives the refresh with its state; it is not
                    // staged and causes no server notification.
                    UpdateExistingCounter(counterInstance, ci);
                }
                else
                {
                    _logger.LogInformation(string.Format(CultureInfo.InvariantCulture, "Adding Counter: ({0}), Instance name: {1} Frequency: {2}, History enabled= {3}",
                        counterInstance.Path, counterInstance.InstanceName, counterInstance.SampleFrequency, counterInstance.EnableHistory));

                    ci = new PerformanceCounterCollector(counterInstance);
                    newPerformanceCounterCollectors.Add((counterInstance.Path, ci));
                    // Only staged here: a zero-valued sample stamped with the current UTC time is
                    // sent to the server before the collector enters the active dictionary.
                    var firstCollectedCounterData = new PerformanceCounterValue(ci.InstanceName, ci.CounterName, ci.CategoryName)
                    {
                        CalculatedValue = 0,
                        CollectionTime = DateTime.UtcNow,
                        RawValue = 0
                    };
                    newPerformanceCounterValues.Add(firstCollectedCounterData.FormatInstanceNameWithId());
                }
            }

            // Called before the staged collectors are added, so no new collector can be reported
            // as inactive. On return, unconfigured entries are already gone from the dictionary,
            // while inactive ones are still present.
            var notifyServerObsoleteInstances = RemoveObsoleteCounters(activePerformanceCounters, allCounterInstances).ToArray();
            if (newPerformanceCounterValues.Any())
            {
                var configurationId = await _configurationCache.GetOrAddDataCollectorIdAsync(cancellationToken);
                await _mediator.Send(new AddPerformanceCounterDataWithConfigRefreshServerCommand(configurationId, newPerformanceCounterValues), cancellationToken);
            }

            // If a collector for the key is present by now, TryAdd keeps it and the staged one is
            // dropped.
            foreach (var (key, pc) in newPerformanceCounterCollectors)
            {
                activePerformanceCounters.TryAdd(key, pc);
            }

            if (notifyServerObsoleteInstances.Any())
            {
                // The server receives only the keys, for unconfigured and inactive collectors
                // alike.
                await _mediator.Send(new MarkPerformanceCounterDataAsObsoleteServerCommand(notifyServerObsoleteInstances.Select(i => i.Key).ToArray()), cancellationToken);
            }

            foreach (var pc in notifyServerObsoleteInstances)
            {
                // Unconfigured entries were removed earlier, so here this only takes out the
                // inactive ones, after the server was told.
                activePerformanceCounters.TryRemove(pc);
            }

            // Refreshes that only changed frequency, history or instance name of existing
            // collectors publish nothing.
            if (newPerformanceCounterValues.Any() || notifyServerObsoleteInstances.Any())
            {
                await _mediator.Publish(new ActiveRefreshedEvent(activePerformanceCounters), cancellationToken);
            }
        }

        /// <summary>
        /// Returns the unconfigured collectors, already removed from the dictionary, followed by
        /// the inactive ones, which are left in place for the caller. Example: active A, B and C,
        /// configured A and C, C inactive: B is removed here and the result is [B, C].
        /// </summary>
        private List<KeyValuePair<string, PerformanceCounterCollector>> RemoveObsoleteCounters(System.Collections.Concurrent.ConcurrentDictionary<string, PerformanceCounterCollector> activePerformanceCounters, Dictionary<string, PerformanceCounterInstance> allCounterInstances)
        {
            // Left outer join from active counters to configured instances: an active entry with
            // no match pairs with a default KeyValuePair whose Key is null, which marks it as
            // unconfigured.
            var obsoleteInstances = activePerformanceCounters
                .GroupJoin(allCounterInstances, apc => apc.Key, n => n.Key, (apc, outer) => new { apc, outer })
                .SelectMany(c => c.outer.DefaultIfEmpty(), (c, n) => new { c.apc, n })
                .Where(c => c.n.Key == null)
                .Select(c => c.apc)
                .ToList();

            // Same list object, not a copy: obsoleteInstances is reassigned below, so this
            // reference keeps the unconfigured entries and also gathers the inactive ones.
            var obsoleteInstancesAsList = obsoleteInstances;
            foreach (var obsoleteInstance in obsoleteInstances)
            {
                _logger.LogInformation(string.Format(CultureInfo.InvariantCulture, "Removing Counter: ({0})", obsoleteInstance.Key));
                activePerformanceCounters.TryRemove(obsoleteInstance);
            }


            // Runs after the removals, so only still-configured collectors are checked and no
            // entry appears twice in the result.
            obsoleteInstances = activePerformanceCounters
                .Where(apc => !apc.Value.Active)
                .ToList();
            
            obsoleteInstancesAsList.AddRange(obsoleteInstances);
            
            foreach (var obsoleteInstance in obsoleteInstances)
            {
                _logger.LogInformation(string.Format(CultureInfo.InvariantCulture, "Removing Counter (Inactive): ({0})", obsoleteInstance.Key));
            }

            return obsoleteInstancesAsList;
        }

        /// <summary>
        /// Mutates the shared collector in place. Frequency and history are copied together when
        /// either differs, and the instance name is compared separately. Example: a collector at
        /// frequency 1000 with history on, now configured at 5000, gets 5000 and keeps history on.
        /// </summary>
        private void UpdateExistingCounter(PerformanceCounterInstance newInstance,
            PerformanceCounterCollector collector)
        {
            if (collector.SampleFrequency != newInstance.SampleFrequency ||
                collector.EnableHistory != newInstance.EnableHistory)
            {
                _logger.LogInformation(string.Format(CultureInfo.InvariantCulture,
                    "Updating Counter: ({0}). Current Frequency: {1}, New Frequency: {2}, History enabled= {3}",
                    newInstance.Path, collector.SampleFrequency, newInstance.SampleFrequency, newInstance.EnableHistory));
                collector.SampleFrequency = newInstance.SampleFrequency;
                collector.EnableHistory = newInstance.EnableHistory;
            }

            if (collector.InstanceName != newInstance.InstanceName)
            {
                _logger.LogInformation(string.Format(CultureInfo.InvariantCulture,
                    "Updating Counter: ({0}). Current instance name : {1}, New instance name: {2}",
                    newInstance.Path, collector.InstanceName, newInstance.InstanceName));
                collector.InstanceName = newInstance.InstanceName;
            }
        }

        /// <summary>
        /// Expands each configured counter into its instances keyed by path.
        /// InvalidOperationException is caught per entry, so one unreadable category doesn't stop
        /// the others.
        /// </summary>
        private Dictionary<string, PerformanceCounterInstance> GetAllCounterInstances(DataCollectorConfiguration configuration, VideoOS.DataCollector.Service.Services.IPerformanceCounterInstancesService performanceCounterInstancesService, IWarningLoggedStateService warningLogged)
        {
            // Paths differing only in letter case share one key, so only the first of them
            // survives the loop below.
            var allCounterInstances =
                new Dictionary<string, PerformanceCounterInstance>(StringComparer.OrdinalIgnoreCase);
            for (var index = 0; index < configuration.ConfiguredCounters.Length; index++)
            {
                var performanceCounterCategoryName = configuration.ConfiguredCounters[index].CounterInstance.CategoryName;
                var performanceCounterCategory =
                    new System.Diagnostics.PerformanceCounterCategory(configuration.ConfiguredCounters[index]
                        .CounterInstance.CategoryName);
                try
                {
                    // A category that can't be read surfaces as InvalidOperationException and goes
                    // to the catch; a missing counter in a readable category takes the else
                    // branch.
                    if (performanceCounterCategory.CounterExists(configuration.ConfiguredCounters[index].CounterInstance.CounterName))
                    {
                        var counters =
                            performanceCounterInstancesService.GetConfiguredPerformanceCounterInstances(performanceCounterCategory, configuration.ConfiguredCounters[index]);
                        // The first instance seen for a path is kept; later duplicates are ignored.
                        foreach (var pair in counters)
                        {
                            if (!allCounterInstances.ContainsKey(pair.Key))
                            {
                                allCounterInstances[pair.Key] = pair.Value;
                            }
                        }
                        // With WarningLoggedStateService this is true only when the category's
                        // last failure was warned about; resetting to false lets a later failure
                        // be warned again.
                        if (warningLogged.IsLogged(performanceCounterCategoryName, false))
                        {
                            warningLogged.Add(performanceCounterCategoryName, false);
                        }
                    }
                    else
                    {
                        // Not gated by the warning state, so it is written on every refresh while
                        // the counter is missing.
                        _logger.LogWarning(string.Format(CultureInfo.InvariantCulture,
                            "The category named: '{0}' does not contain the counter: '{1}'",
                            configuration.ConfiguredCounters[index].CounterInstance.CategoryName,
                            configuration.ConfiguredCounters[index].CounterInstance.CounterName));
                    }
                }
                catch (InvalidOperationException exception)
                {
                    // Example: a category fails on refreshes 1 and 2, loads on 3, and fails on 4.
                    // Refresh 1 records true and warns, 2 finds true and stays silent, 3 resets to
                    // false, and 4 warns again.
                    if (!warningLogged.IsLogged(performanceCounterCategoryName, true))
                    {
                        warningLogged.Add(performanceCounterCategoryName, true);
                        _logger.LogWarning(String.Format(CultureInfo.InvariantCulture,
                            "An exception happened during loading counter '{0}' from category '{1}'. {2}",
                            configuration.ConfiguredCounters[index].CounterInstance.CounterName,
                            configuration.ConfiguredCounters[index].CounterInstance.CategoryName,
                            exception.ToString()));
                    }
                }
            }

            return allCounterInstances;
        }
    }
}
