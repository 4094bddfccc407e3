using System.Diagnostics;

using VideoOS.DataCollector.Service.Entities.DataCollection;

namespace VideoOS.DataCollector.Service.Services;

/// <summary>
/// Finds performance counter categories and their instances, and picks which instances are
/// monitored.
/// </summary>
public interface IPerformanceCounterInstancesService
{
    /// <summary>
    ///     return PerformanceCounter category names
    /// </summary>
    /// <returns>array of category name strings</returns>
    string[] GetCategoryNames();

    /// <summary>
    ///     Given category name, this method will return all instances by a given category
    /// </summary>
    /// <param name="categoryName"></param>
    /// <returns>return all PerformanceCounterInstances for a given category</returns>
    PerformanceCounterInstance[] GetPerformanceCounterInstances(string categoryName);

    /// <summary>
    ///     A new PerformanceCounterCategory instance has been detected. We need to look up the instances of the category and,
    ///     of those
    ///     we find randomly select PerformanceCounterConfiguration.InstancesMonitored and set their Include to true. Finally
    ///     we must update the PerformanceCounterInstances list of instances persisted in the PerformanceCounterConfiguration.
    /// selecting random.
    /// </summary>
    /// <param name="category">the PerformanceCounterCategory</param>
    /// <param name="counterConfiguration">the configuration for the counter</param>
    /// <returns>dictionary of instance names (with a dash), and the instances</returns>
    Dictionary<string, PerformanceCounterInstance> GetConfiguredPerformanceCounterInstances(PerformanceCounterCategory category,
        PerformanceCounterConfiguration counterConfiguration);

}
