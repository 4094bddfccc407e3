/*
 * Abstracts performance counter access: listing the instances matching a category and counter
 * name, and reading one sample by counter path.
 */
using VideoOS.Management.Common;

namespace VideoOS.DataCollector.Service
{
    internal interface IPerfomanceCounterService
    {
        PerformanceCounterInstance[] GetPossibleCounterInstances(string category, string counterName);
        PerformanceCounterValue GetCounterSample(string counterPath);
    }
}
