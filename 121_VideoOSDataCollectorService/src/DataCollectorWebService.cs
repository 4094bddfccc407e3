/*
 * Serves live performance-counter data on demand: current counter values, counter instances in a
 * category, and category names, plus forwarding of rule configuration updates and the collector's
 * id and liveness. GetPerformanceCounterValues shares state with DataCollectorEngine: it resolves
 * matching counter instances through the engine, then, while holding the engine's live-counter
 * lock, finds or creates a collector per counter path in the engine's _activeLiveCounters
 * dictionary before reading its value. The listing methods read straight from System.Diagnostics
 * and keep no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Common.ServiceModel;
using VideoOS.Management.Common;

namespace VideoOS.DataCollector.Service
{
    [ScopeRequirement("datacollector")]
    class DataCollectorWebService : ILiveDataCollection
    {
        /// <summary>
        /// Each call also maintains the engine's live collectors: a path already present takes the
        /// requested sample frequency and is reactivated if it was inactive, while an unseen path
        /// gets a new collector added to the dictionary. Values that come back as
        /// UnknownPerformanceCounterValue are dropped, so the returned array can be shorter than
        /// the number of resolved instances, or empty.
        /// </summary>
        public PerformanceCounterValue[] GetPerformanceCounterValues(string categoryName, string counterName, string instanceName, int sampleFrequency)
        {
            // The arguments are packed into a configuration object because that is the form the
            // engine's instance lookup takes, along with the category.
            var counterConfiguration = new PerformanceCounterConfiguration();
            counterConfiguration.CounterInstance = new PerformanceCounterInstance();
            counterConfiguration.CounterInstance.CategoryName = categoryName;
            counterConfiguration.CounterInstance.CounterName = counterName;
            counterConfiguration.CounterInstance.InstanceName = instanceName;
            counterConfiguration.SampleFrequency = sampleFrequency;

            var category = new PerformanceCounterCategory(categoryName);
            var counterInstances = DataCollectorEngine.GetPerformanceCounterInstances(category, counterConfiguration);

            var result = new List<PerformanceCounterValue>();
            
            // avoid race conditions on active counters
            DataCollectorEngine._updateLiveCounterLock.EnterWriteLock();
            try
            {
                foreach (var counterInstance in counterInstances.Values)
                {
                    PerformanceCounterCollector performanceCounter;
                    var exists =
                        DataCollectorEngine._activeLiveCounters.TryGetValue(counterInstance.Path, out performanceCounter);
                    
                    if (exists)
                    {
                        // The frequency is only assigned when it differs, so a repeated request
                        // with the same frequency leaves the collector untouched.
                        if (performanceCounter.SampleFrequency != sampleFrequency)
                        {
                            performanceCounter.SampleFrequency = sampleFrequency;
                        }
                        // Check to see if the counter was scheduled for deletion in the last round. 
                        // If so, reactivate and take an initial sample
                        if (!performanceCounter.Active)
                        {
                            performanceCounter.Active = true;
                            // The sample is stamped with UTC time.
                            performanceCounter.SampleData(DateTime.UtcNow);
                            var logMessage = string.Format(CultureInfo.InvariantCulture,
                                "Re-activated live counter scheduled for removal: {0}", counterInstance.Path);
                            DataCollectorEngine.Logger.LogInfo(logMessage);
                        }
                    }
                    else
                    {
                        performanceCounter = new PerformanceCounterCollector(counterInstance);
                        DataCollectorEngine._activeLiveCounters.Add(performanceCounter.Path, performanceCounter);
                        var logMessage = string.Format(CultureInfo.InvariantCulture, "Created new live counter: {0}",
                            counterInstance.Path);
                        DataCollectorEngine.Logger.LogInfo(logMessage);
                    }

                    var value = performanceCounter.GetValue();
                    // Unknown values are skipped instead of being returned to the caller.
                    if (!(value is UnknownPerformanceCounterValue))
                    {
                        result.Add(value);
                    }
                }
            }
            finally
            {
                // Releasing in finally means an exception from sampling or from Add on a duplicate
                // key still frees the lock for other users.
                DataCollectorEngine._updateLiveCounterLock.ExitWriteLock();
            }

            return result.ToArray();
        }

        /// <summary>
        /// A multi-instance category yields one entry per counter for each instance name; a
        /// single-instance category yields one entry per counter. A category of any other type
        /// matches neither case and gives an empty array. Each PerformanceCounter is disposed as
        /// soon as its name and type have been copied.
        /// </summary>
        public PerformanceCounterInstance[] GetPerformanceCounterInstances(string categoryName)
        {
            var result = new List<PerformanceCounterInstance>();
            var performanceCategory = new PerformanceCounterCategory(categoryName);
            switch (performanceCategory.CategoryType)
            {
                case PerformanceCounterCategoryType.MultiInstance:
                    foreach (var instance in performanceCategory.GetInstanceNames())
                    {
                        foreach (var performanceCounter in performanceCategory.GetCounters(instance))
                        {
                            using (performanceCounter)
                            {
                                var counter = new PerformanceCounterInstance
                                {
                                    CategoryName = performanceCategory.CategoryName,
                                    CounterName = performanceCounter.CounterName,
                                    InstanceName = instance,
                                    CounterType = performanceCounter.CounterType
                                };
                                result.Add(counter);
                            }
                        }
                    }
                    break;
                case PerformanceCounterCategoryType.SingleInstance:
                    foreach (var performanceCounter in performanceCategory.GetCounters())
                    {
                        using (performanceCounter)
                        {
                            var counter = new PerformanceCounterInstance
                            {
                                CategoryName = performanceCategory.CategoryName,
                                CounterName = performanceCounter.CounterName,
                                InstanceName = performanceCounter.InstanceName,
                                CounterType = performanceCounter.CounterType
                            };
                            result.Add(counter);
                        }
                    }
                    break;
            }
            return result.ToArray();
        }

        /// <summary>
        /// Lists the names of every performance category that
        /// PerformanceCounterCategory.GetCategories reports on this machine.
        /// </summary>
        public string[] GetPerformanceCategories()
        {
            var result = new List<string>();
            foreach (var performanceCategory in PerformanceCounterCategory.GetCategories())
            {
                result.Add(performanceCategory.CategoryName);
            }
            return result.ToArray();
        }

        public void PostUpdatedCounterStateRuleConfigurations(CounterStateRulesConfigurationUpdate[] ruleConfigUpdates)
        {
            // No processing happens here; the engine applies the updates.
            DataCollectorEngine.RefreshConfigurationWithUpdates(ruleConfigUpdates);
        }

        public Task<int> GetDataCollectorId()
        {
            // The id is read on a task, so the caller gets whatever value the engine holds when
            // that task runs.
            return Task.Factory.StartNew(() => { return DataCollectorEngine.DataCollectorId; });
        }

        public Task<bool> IsAlive()
        {
            // Always completes with true, so a reply on its own shows the service answered.
            return Task.Factory.StartNew(() => { return true; });
        }
    }
}
