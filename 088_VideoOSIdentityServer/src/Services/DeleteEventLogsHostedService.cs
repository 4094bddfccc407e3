using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using VideoOS.IdentityServer.Helper;
using VideoOS.IdentityServer.Repositories.Interfaces;
using VideoOS.Utilities;
using VideoOS.Utilities.Timers;
using ITimer = VideoOS.Utilities.Timers.ITimer;

namespace VideoOS.IdentityServer.Services;

/// <summary>
/// Hourly cleanup that deletes event records older than one day.
/// </summary>
public class DeleteEventLogsHostedService : IHostedService, IDisposable
{
    private readonly ILogger<DeleteEventLogsHostedService> _logger;
    private readonly ITimer _timer;
    private readonly IDateTimeHelper _dateTimeHelper;
    private readonly IServiceProvider _services;

    /// <summary>
    /// This is a hosted Service. We use the given timer and specify what method to call
    /// and after what interval
    /// </summary>
    /// <param name="services"></param>
    /// <param name="timer"></param>
    /// <param name="dateTimeHelper"></param>
    /// <param name="logger"></param>
    public DeleteEventLogsHostedService(
        IServiceProvider services,
        ITimer timer,
        IDateTimeHelper dateTimeHelper,
        ILogger<DeleteEventLogsHostedService> logger)
    {
        _services = services;
        _dateTimeHelper = dateTimeHelper;

        _timer = timer;
        // Subscribed once in the constructor, so each tick calls DoWork exactly once.
        _timer.Elapsed += DoWork;

        _logger = logger;
    }

    public Task StartAsync(CancellationToken stoppingToken)
    {
        _logger.LogInformation("DeleteEventLogsService: Running.");

        // A zero due time runs the cleanup straight away at startup, then once an hour.
        _timer.StartTimer(TimeSpan.Zero, TimeSpan.FromHours(1));

        return Task.CompletedTask;
    }

    private void DoWork(object? source, EventArgs? e)
    {
        // Cutoff is fixed before the scope opens; at 12:00 UTC, records stamped before 12:00 the
        // previous day are removed.
        var timeOffset = _dateTimeHelper.UtcNow.AddDays(-1);

        try
        {
            // Create a new service scope to get the database repository.
            // We do not have access to the database repository that is
            // instantiated when the application is loaded.
            using (var scope = _services.CreateScope())
            {
                var dbRepository = scope.ServiceProvider.GetRequiredService<IEventLogRepository>();

                dbRepository.DeleteLogsOlderThan(timeOffset);
                // Blocks on the save because the timer handler is synchronous; the scope must stay
                // open until it completes.
                dbRepository.SaveChangesAsync().ConfigureAwait(false).GetAwaiter().GetResult();
            }

            _logger.LogInformation("DeleteEventLogsService: Event logs older than \'{timeOffset}\' deleted.", timeOffset.ToString());
        }
        catch (Exception exception)
        {
            // Swallowed so one failed run does not stop later ticks.
            _logger.LogError(exception, "DeleteEventLogsHostedService threw exception");
        }
    }

    public Task StopAsync(CancellationToken stoppingToken)
    {
        _logger.LogInformation("DeleteEventLogsService: Stopping.");

        _timer?.StopTimer();

        return Task.CompletedTask;
    }

    public void Dispose()
    {
        _timer?.Dispose();
    }
}
