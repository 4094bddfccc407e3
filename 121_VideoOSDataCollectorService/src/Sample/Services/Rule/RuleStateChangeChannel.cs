/*
 * Queues StateChangeData between one producer and one consumer in a bounded channel sized by
 * PerformanceCounterOptions.MaxQueueSize. When the channel is full, a new item evicts the oldest,
 * so writing never blocks the producer.
 */
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Microsoft.Extensions.Options;
using VideoOS.DataCollector.Service.Configuration;
using VideoOS.DataCollector.Service.Rule.Entities.State;

namespace VideoOS.DataCollector.Service.Sample.Services.Rule;

public class RuleStateChangeChannel : IRuleStateChangeChannel
{
    private Channel<StateChangeData> _channel;
    public RuleStateChangeChannel(IOptions<PerformanceCounterOptions> perfCounterOptions)
    {
        var bounded = new BoundedChannelOptions(perfCounterOptions.Value.MaxQueueSize)
        {
            SingleWriter = true,
            SingleReader = true,
            FullMode = BoundedChannelFullMode.DropOldest
        };
        _channel = Channel.CreateBounded<StateChangeData>(bounded);
    }

    public void TryWrite(StateChangeData counterStateChangeData)
    {
        // The returned bool is ignored; with DropOldest, a full queue does not make the write
        // fail.
        _channel.Writer.TryWrite(counterStateChangeData);
    }

    public ValueTask<StateChangeData> ReadAsync(CancellationToken cancellationToken = default)
    {
        // Waits asynchronously until an item is available or the token is cancelled.
        return _channel.Reader.ReadAsync(cancellationToken);
    }
}
