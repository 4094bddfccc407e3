/*
 * Background service that waits for the startup signal, then periodically fetches this collector's
 * counter configuration from the server and publishes it as a RefreshConfigurationEvent. Each
 * cycle gets the collector id from the configuration cache, sends a query through MediatR,
 * publishes a usable result and then waits ConfigurationRefreshIntervalInSec seconds. Error
 * results and empty counter lists are not published, so the last published configuration stays in
 * effect until a good response arrives. Cancellation stops silently; other exceptions are logged
 * and exit the process with code 1.
 */
using System.Threading.Channels;
using MediatR;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using VideoOS.DataCollector.Service.Configuration;
using VideoOS.DataCollector.Service.Entities.DataCollection;
using VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.RegisterDataCollector;
using VideoOS.DataCollector.Service.PerfCounterConfiguration.Queries.Configuration;
using VideoOS.DataCollector.Service.PerfCounterConfiguration.Refresh.Events;
using VideoOS.DataCollector.Service.Common.Hosting;

namespace VideoOS.DataCollector.Service.Services.Hosted;
public class ConfigurationRefreshService : WaitForNotifyCompleteBase
{
    private readonly IConfigurationCache _configurationCache;
    private readonly IMediator _mediator;
    private readonly ILogger<ConfigurationRefreshService> _logger;
    private readonly PerformanceCounterOptions _options;

    public ConfigurationRefreshService(IConfigurationCache configurationCache,
        IMediator mediator,
        INotifyComplete applicationStartup, 
        ILogger<ConfigurationRefreshService> logger,
        IOptions<PerformanceCounterOptions> options)
        :base(applicationStartup)
    {
        _configurationCache = configurationCache;
        _mediator = mediator;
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
                // The id is looked up again every cycle instead of being held across iterations.
                var dataCollectorId = await _configurationCache.GetOrAddDataCollectorIdAsync(stoppingToken);
                var result = await _mediator.Send(new GetConfigurationServerQuery(dataCollectorId), stoppingToken);
                // An error result is skipped without logging, and the loop just waits for the next
                // interval.
                if (!result.IsError)
                {
                    // Do a check for empty counter config. We should always have some counters setup, hence
                    // no counters means we got a bad response. Then just keep the currently refreshed env.
                    if (result.Value.ConfiguredCounters.Length == 0)
                    {
                        _logger.LogError("Empty configuration received from server");
                    }
                    else
                    {
                        await _mediator.Publish(new RefreshConfigurationEvent(result.Value), stoppingToken);
                    }
                }

                // The wait also follows failed or empty responses, so retries happen only at the
                // normal interval. With a value of 60, requests go out once a minute plus the
                // request time. A negative whole number of seconds makes Task.Delay throw, and the
                // general catch then exits the process.
                await TaskDelay(TimeSpan.FromSeconds(_options.ConfigurationRefreshIntervalInSec), stoppingToken);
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

    internal virtual Task TaskDelay(TimeSpan delay, CancellationToken stoppingToken)
    {
        return Task.Delay(delay, stoppingToken);
    }

    internal virtual void Exit()
    {
        Environment.Exit(1);
    }
}
