/*
 * Builds PerformanceCounterInstance entries from Windows performance counter categories through
 * System.Diagnostics. One path expands a single counter configuration into the instances to
 * sample, keyed by path. A single-instance category, or a configuration that names an instance,
 * yields exactly one entry. A multi-instance category with no named instance yields one entry per
 * instance present at call time. The other paths list category names, or every counter of a
 * category (per instance for multi-instance ones), each with its counter type.
 */
using System.Diagnostics;
using Microsoft.Extensions.Logging;
using VideoOS.DataCollector.Service.Entities.DataCollection;

namespace VideoOS.DataCollector.Service.Services;
public class PerformanceCounterInstancesService : IPerformanceCounterInstancesService
{
    private readonly ILogger<PerformanceCounterInstancesService> _logger;

    public PerformanceCounterInstancesService(ILogger<PerformanceCounterInstancesService> logger)
    {
        _logger = logger;
    }
    
    public Dictionary<string, PerformanceCounterInstance> GetConfiguredPerformanceCounterInstances(PerformanceCounterCategory category, PerformanceCounterConfiguration counterConfiguration)
    {
        // The category's type and current instance names are read here and passed as plain values
        // to the inner method, which does all the work.
        return GetConfiguredPerformanceCounterInstancesInnerMethod(category.CategoryType, category.GetInstanceNames(), counterConfiguration);
    }

    // Expose for unit testing since it was hard to mock/fake PerformanceCounterCategory.CategoryType and PerformanceCounterCategory.GetInstanceNames.
    internal Dictionary<string, PerformanceCounterInstance> GetConfiguredPerformanceCounterInstancesInnerMethod(PerformanceCounterCategoryType categoryType, string[] instanceNames, PerformanceCounterConfiguration counterConfiguration)
    {
        // Keys ignore case, so instances whose paths differ only in letter case count as
        // duplicates.
        var instanceList = new Dictionary<string, PerformanceCounterInstance>(StringComparer.OrdinalIgnoreCase);

        // A named instance takes priority even in a multi-instance category: only that instance is
        // used and instanceNames is ignored. For example, a configured instance "_Total" in a
        // multi-instance category gives one entry for "_Total".
        if (categoryType == PerformanceCounterCategoryType.SingleInstance || !string.IsNullOrEmpty(counterConfiguration.CounterInstance.InstanceName))
        {
            // There is no instance name for single instance categories.
            // There is an instance name if it is a specific specified instance
            var itemToAddToList = new PerformanceCounterInstance(
                    counterConfiguration.CounterInstance.InstanceName,
                    counterConfiguration.CounterInstance.CounterName,
                    counterConfiguration.CounterInstance.CategoryName)
            {
                CategoryType = categoryType,
                SampleFrequency = counterConfiguration.SampleFrequency,
                CounterDirection = counterConfiguration.CounterInstance.CounterDirection,
                EnableHistory = counterConfiguration.CounterInstance.EnableHistory,
                TriggerStatePerValue = counterConfiguration.CounterInstance.TriggerStatePerValue
            };
            // This Add cannot collide, because the dictionary is new and gets only this one entry.
            instanceList.Add(itemToAddToList.Path, itemToAddToList);
        }
        else if (categoryType == PerformanceCounterCategoryType.MultiInstance)
        {
            // An empty instanceNames array gives an empty result. Each instance takes its counter,
            // category and settings from the same configuration.
            foreach (string instanceName in instanceNames)
            {
                var itemToAddToList = new PerformanceCounterInstance(
                        instanceName,
                        counterConfiguration.CounterInstance.CounterName,
                        counterConfiguration.CounterInstance.CategoryName)
                {
                    CategoryType = categoryType,
                    SampleFrequency = counterConfiguration.SampleFrequency,
                    CounterDirection = counterConfiguration.CounterInstance.CounterDirection,
                    EnableHistory = counterConfiguration.CounterInstance.EnableHistory,
                    TriggerStatePerValue = counterConfiguration.CounterInstance.TriggerStatePerValue
                };
                // A duplicate path is logged and skipped rather than thrown, so the first instance
                // seen is kept.
                if(!instanceList.ContainsKey(itemToAddToList.Path))
                    instanceList.Add(itemToAddToList.Path, itemToAddToList);
                else
                    _logger.LogWarning(
                        $"Performance counter instance with same path. Skipping the instance. Instance category: {itemToAddToList.CategoryName}, counter name: {itemToAddToList.CounterName} Instance name {itemToAddToList.InstanceName}");
            }
        }

        return instanceList;
    }

    public string[] GetCategoryNames()
    {
        // Returns the names of all categories returned by GetCategories.
        return PerformanceCounterCategory.GetCategories().Select(c => c.CategoryName).ToArray();
    }

    public PerformanceCounterInstance[] GetPerformanceCounterInstances(string categoryName)
    {
        var list = new List<PerformanceCounterInstance>();
        var category = new PerformanceCounterCategory(categoryName);
        // A category type other than the two handled cases matches no case and returns an empty
        // array.
        switch (category.CategoryType)
        {
            case PerformanceCounterCategoryType.MultiInstance:
                {
                    var instances = category.GetInstanceNames();
                    foreach (var instance in instances)
                    {
                        // Counters are read once per instance, so a category with three instances
                        // and four counters gives twelve entries.
                        var counters = category.GetCounters(instance);
                        foreach (var counter in counters)
                            using (counter)
                            {
                                var itemToAddToList = new PerformanceCounterInstance(instance, counter.CounterName, category.CategoryName)
                                {
                                    CounterType = counter.CounterType
                                };
                                list.Add(itemToAddToList);
                            }
                    }
                    break;
                }
            case PerformanceCounterCategoryType.SingleInstance:
                foreach (var counter in category.GetCounters())
                    using (counter)
                    {
                        // Here the instance name comes from the counter itself rather than from a
                        // list of instances.
                        var itemToAddToList = new PerformanceCounterInstance(counter.InstanceName, counter.CounterName, category.CategoryName)
                        {
                            CounterType = counter.CounterType
                        };
                        list.Add(itemToAddToList);
                    }
                break;
        }
        return list.ToArray();
    }
}
