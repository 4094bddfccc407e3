/*
 * Contract for fetching one performance counter value by counter path.
 */
using VideoOS.Management.Common;

namespace VideoOS.DataCollector.Service
{
    internal interface ICounterSampler
    {
        PerformanceCounterValue GetCounterSample(string counterPath);
    }
}
