/*
 * One-shot startup task that resolves the collector id, registers this collector's service
 * applications with the server through a MediatR command, and then signals completion through its
 * INotifyComplete. The looping hosted services in this namespace each wait on an INotifyComplete
 * before they start their work.
 */
using MediatR;
using VideoOS.DataCollector.Service.Common.Hosting;
using VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.RegisterDataCollector;
using VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.RegisterServiceApplications;

namespace VideoOS.DataCollector.Service.Services.Hosted;
public class RegisterServiceApplicationsService : NotifyCompleteBase
{
    private readonly IConfigurationCache _configurationCache;
    private readonly IMediator _mediator;

    public RegisterServiceApplicationsService(
        IConfigurationCache configurationCache,
        IMediator mediator,
        INotifyComplete applicationStartupSync)
        : base(applicationStartupSync) // Do not set task to complete until execute method has been started
    {
        _configurationCache = configurationCache;
        _mediator = mediator;
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        var dataColletorId = await _configurationCache.GetOrAddDataCollectorIdAsync(stoppingToken);
        var command = new RegisterServiceApplicationsServerCommand(dataColletorId);
        _ = await _mediator.Send(command, stoppingToken);

        // This line is not reached if the id lookup or the send throws or is cancelled.
        NotifyComplete();
    }
}
