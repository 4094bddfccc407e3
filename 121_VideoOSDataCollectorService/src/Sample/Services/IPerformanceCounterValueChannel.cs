/*
 * Wraps a channel of performance counter values: producers await writes, consumers stream values
 * until cancelled, and readers can peek without removing.
 */
using System.Threading.Channels;

using VideoOS.DataCollector.Service.Entities.DataCollection;

namespace VideoOS.DataCollector.Service.Sample.Services;

public interface IPerformanceCounterValueChannel
{
    int ReaderCount { get; }
    IAsyncEnumerable<PerformanceCounterValue> ReadChannelValues(CancellationToken stoppingToken);
    ValueTask WriteAsync(PerformanceCounterValue item, CancellationToken cancellationToken);

    bool ReaderTryPeek(out PerformanceCounterValue value);
}
