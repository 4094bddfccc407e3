/*
 * Background service that waits for the startup signal, then drains performance counter values
 * from a shared channel and sends them to the server in batches through a MediatR command. A batch
 * is sent when it reaches the configured BatchSize or when nothing more can be peeked from the
 * channel, so a quiet channel produces small batches without waiting. Cancellation ends the loop
 * silently. Any other exception is logged and ends the process with exit code 1.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using VideoOS.DataCollector.Service.Common.Hosting;
using VideoOS.DataCollector.Service.Common.ResultResponse;
using VideoOS.DataCollector.Service.Configuration;
using VideoOS.DataCollector.Service.Entities.DataCollection;
using VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.RegisterDataCollector;
using VideoOS.DataCollector.Service.Sample.EventHandlers.Historical;
using VideoOS.DataCollector.Service.Sample.Services;

namespace VideoOS.DataCollector.Service.Services.Hosted;
public class BatchSenderService : WaitForNotifyCompleteBase
{
    private readonly IMediator _mediator;
    private readonly IConfigurationCache _configurationCache;
    private readonly IPerformanceCounterValueChannel _batchSenderChannel;
    private readonly ILogger<BatchSenderService> _logger;
    private readonly PerformanceCounterOptions _options;

    public BatchSenderService(
        IMediator mediator,
        IConfigurationCache configurationCache,
        IPerformanceCounterValueChannel batchSenderChannel,
        ILogger<BatchSenderService> logger,
        INotifyComplete applicationStartup,
        IOptions<PerformanceCounterOptions> options)
        : base(applicationStartup)
    {
        _mediator = mediator;
        _configurationCache = configurationCache;
        _batchSenderChannel = batchSenderChannel;
        _logger = logger;
        _options = options.Value;
    }


    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        await WaitForNotifyComplete(stoppingToken);
        try
        {
            while (!stoppingToken.IsCancellationRequested)
            {
                // If the channel enumeration ever finishes, the outer loop starts a fresh batch
                // and reads again until cancellation.
                var batch = new List<PerformanceCounterValue>();

                // Read items from the channel asynchronously
                await foreach (var item in _batchSenderChannel.ReadChannelValues(stoppingToken))
                {
                    batch.Add(item);

                    // Check if the batch size is reached or there are no more items to add
                    if (batch.Count == _options.BatchSize || !_batchSenderChannel.ReaderTryPeek(out _))
                    {
                        // Process the batch here
                        _logger.LogInformation($"Sending batch to server, batch size: {batch.Count}, items remaining in queue: {_batchSenderChannel.ReaderCount}");
                        // The collector id is fetched from the cache for each batch rather than
                        // once at startup.
                        var dataCollectorId = await _configurationCache.GetOrAddDataCollectorIdAsync(stoppingToken);
                        var command = new SendBatchToServerServerCommand(dataCollectorId, batch.ToArray());
                        _ = await _mediator.Send(command, stoppingToken);
                        // ToArray has already copied the values into the command, so clearing the
                        // list for reuse does not affect what was sent.
                        batch.Clear();
                    }
                }
            }
        }
        catch (OperationCanceledException)
        {
            // Ignore this exception
        }
        catch (Exception ex)
        {
            _logger.LogError($"{ex}");
            Exit();
        }
    }

    /// <summary>
    /// Because Exit is virtual, a subclass can override it so the process is not ended.
    /// </summary>
    internal virtual void Exit()
    {
        Environment.Exit(1);
    }
}
