/*
 * Runs once, after WaitForNotifyComplete returns. It checks the machine for NVIDIA HA capability
 * and, if the capability is present, sends a ReportGpuCounterInstancesServerCommand with this data
 * collector's id through MediatR. Without the capability it only logs. The wrapper is created just
 * for this check and is disposed when ExecuteAsync ends.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using VideoOS.DataCollector.Media;
using VideoOS.DataCollector.Service.Common.Hosting;
using VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.RegisterDataCollector;
using VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.ReportGpuCounterInstances;

namespace VideoOS.DataCollector.Service.Services.Hosted;

public class ReportGpuCounterInstancesService : WaitForNotifyCompleteBase
{
    private readonly IConfigurationCache _configurationCache;
    private readonly IMediator _mediator;
    private readonly ILogger<ReportGpuCounterInstancesService> _logger;

    public ReportGpuCounterInstancesService(IConfigurationCache configurationCache, IMediator mediator, INotifyComplete applicationStartup, ILogger<ReportGpuCounterInstancesService> logger) : base(applicationStartup)
    {
        _configurationCache = configurationCache;
        _mediator = mediator;
        _logger = logger;
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        await WaitForNotifyComplete(stoppingToken);
        using INvidiaInformationWrapper temporaryWrapper = GetWrapper();
        if (temporaryWrapper.HasHACapability()) // Only send instances if the computer has Nvidia HA-capability
        {
            // The id comes from the configuration cache, which adds it if absent, before the
            // command is built.
            int dataCollectorId = await _configurationCache.GetOrAddDataCollectorIdAsync(stoppingToken);
            await _mediator.Send(new ReportGpuCounterInstancesServerCommand(dataCollectorId), stoppingToken);
            return;
        }
        _logger.LogInformation("No Nvidia card present, won't create counter instances.");
    }

    /// <summary>
    /// Virtual, so a derived class can supply another wrapper instead of a new
    /// NvidiaInformationWrapper.
    /// </summary>
    internal virtual INvidiaInformationWrapper GetWrapper()
    {
        return new NvidiaInformationWrapper();
    }
}
