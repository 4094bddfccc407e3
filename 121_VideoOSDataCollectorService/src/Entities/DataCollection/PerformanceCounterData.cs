using System.Linq;

namespace VideoOS.DataCollector.Service.Entities.DataCollection
{
    /// <summary>
    /// PerformanceCounterData is meant to send performance counter data to the collector
    /// </summary>
    /// <param name="DataCollectorId">The data collector id the data collected from</param>
    /// <param name="Values">performance counter values</param>
    public record PerformanceCounterData(int DataCollectorId, PerformanceCounterValue[] Values);
}
