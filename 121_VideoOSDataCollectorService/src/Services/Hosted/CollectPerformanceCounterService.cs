/*
 * Background service that waits for the startup signal and then, until it is stopped, publishes a
 * CollectDataEvent stamped with the current UTC time and pauses one second between publishes.
 * Cancellation ends the loop quietly. Any other exception is logged and exits the process with
 * code 1.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using VideoOS.DataCollector.Service.Common.Hosting;
using VideoOS.DataCollector.Service.Sample.Events;

namespace VideoOS.DataCollector.Service.Services.Hosted;
public class CollectPerformanceCounterService : WaitForNotifyCompleteBase
{
    private readonly IMediator _mediator;
    private readonly ILogger<CollectPerformanceCounterService> _logger;

    public CollectPerformanceCounterService(IMediator mediator, INotifyComplete applicationStartup, ILogger<CollectPerformanceCounterService> logger)
        :base(applicationStartup)
    {
        _mediator = mediator;
        _logger = logger;
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        await WaitForNotifyComplete(stoppingToken);
        try
        {
            while (!stoppingToken.IsCancellationRequested)
            {
                var time = GetCurrentTime();
                await _mediator.Publish(new CollectDataEvent(time), stoppingToken);
                // The one-second wait starts only after all handlers of the publish have finished,
                // so slow handlers stretch each cycle beyond one second.
                await Delay(TimeSpan.FromSeconds(1), stoppingToken);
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
    /// The clock, delay and exit are virtual, so a subclass can drive the loop without real time or
    /// ending the process.
    /// </summary>
    internal virtual DateTime GetCurrentTime()
    {
        return DateTime.UtcNow;
    }
    internal virtual Task Delay(TimeSpan timeSpan, CancellationToken token)
    {
        return Task.Delay(timeSpan, token);
    }
    internal virtual void Exit()
    {
        Environment.Exit(1);
    }
}
