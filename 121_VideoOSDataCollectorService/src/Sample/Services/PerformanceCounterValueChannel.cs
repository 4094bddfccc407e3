/*
 * Wraps a bounded in-memory queue of PerformanceCounterValue items between one producer and one
 * consumer. Its capacity is PerformanceCounterOptions.MaxQueueSize. When the queue is full, a new
 * write evicts the oldest queued item, so WriteAsync does not wait for the reader and old values
 * are lost rather than new ones.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Microsoft.Extensions.Options;
using VideoOS.DataCollector.Service.Configuration;
using VideoOS.DataCollector.Service.Entities.DataCollection;

namespace VideoOS.DataCollector.Service.Sample.Services;

public class PerformanceCounterValueChannel : IPerformanceCounterValueChannel
{
    private Channel<PerformanceCounterValue> _channel;
    public PerformanceCounterValueChannel(IOptions<PerformanceCounterOptions> perfCounterOptions)
    {
        // SingleWriter and SingleReader let the channel assume at most one writer and one reader
        // at a time and use lighter synchronization.
        var bounded = new BoundedChannelOptions(perfCounterOptions.Value.MaxQueueSize)
        {
            SingleWriter = true,
            SingleReader = true,
            FullMode = BoundedChannelFullMode.DropOldest
        };
        _channel = Channel.CreateBounded<PerformanceCounterValue>(bounded);
    }

    public IAsyncEnumerable<PerformanceCounterValue> ReadChannelValues(CancellationToken stoppingToken)
    {
        // Yields items as they arrive until the token is cancelled, and each item is consumed
        // once.
        return _channel.Reader.ReadAllAsync(stoppingToken);
    }

    public int ReaderCount => _channel.Reader.Count;

    public bool ReaderTryPeek(out PerformanceCounterValue value)
    {
        return _channel.Reader.TryPeek(out value);
    }

    public ValueTask WriteAsync(PerformanceCounterValue item, CancellationToken cancellationToken)
    {
        return _channel.Writer.WriteAsync(item, cancellationToken);
    }
}
