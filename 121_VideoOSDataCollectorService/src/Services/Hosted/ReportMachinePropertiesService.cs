/*
 * Reports this machine's properties once at startup: it obtains the data collector id, sends a
 * ReportMachinePropertiesServerCommand through MediatR, then calls NotifyComplete.
 */
using MediatR;
using VideoOS.DataCollector.Service.Common.Hosting;
using VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.RegisterDataCollector;
using VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.ReportMachineConfiguration;

namespace VideoOS.DataCollector.Service.Services.Hosted;

public class ReportMachinePropertiesService : NotifyCompleteBase
{
    private readonly IConfigurationCache _configurationCache;
    private readonly IMediator _mediator;

    public ReportMachinePropertiesService(IConfigurationCache configurationCache, INotifyComplete applicationStartupSync, IMediator mediator) : base(applicationStartupSync)
    {
        _configurationCache = configurationCache;
        _mediator = mediator;
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        int dataCollectorId = await _configurationCache.GetOrAddDataCollectorIdAsync(stoppingToken);
        await _mediator.Send(new ReportMachinePropertiesServerCommand(dataCollectorId), stoppingToken);
        // Reached only after both awaits succeed, so a failure or cancellation above leaves the
        // completion signal unsent.
        NotifyComplete();
    }
}
