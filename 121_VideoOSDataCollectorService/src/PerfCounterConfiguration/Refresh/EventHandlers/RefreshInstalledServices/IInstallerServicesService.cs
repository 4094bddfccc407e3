/*
 * Updates installer services from a concurrent map of installed services and returns the resulting
 * performance counter values.
 */
using System.Collections.Concurrent;
using VideoOS.DataCollector.Service.Entities.DataCollection;

namespace VideoOS.DataCollector.Service.PerfCounterConfiguration.Refresh.EventHandlers.RefreshInstalledServices;

public interface IInstallerServicesService
{
    List<PerformanceCounterValue> UpdateInstallerServices(ConcurrentDictionary<string, string> installedServices);
}
