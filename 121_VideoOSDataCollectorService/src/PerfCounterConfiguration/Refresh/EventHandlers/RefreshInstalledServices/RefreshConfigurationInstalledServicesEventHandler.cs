/*
 * Handles a configuration refresh by syncing the tracked installed services with the registry and
 * sending any newly found ones to the server as counter data.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using VideoOS.DataCollector.Service.Entities.DataCollection;
using VideoOS.DataCollector.Service.Persistence;
using VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.RegisterDataCollector;
using VideoOS.DataCollector.Service.PerfCounterConfiguration.Refresh.EventHandlers.RefreshActivePerformanceCounters;
using VideoOS.DataCollector.Service.PerfCounterConfiguration.Refresh.Events;

namespace VideoOS.DataCollector.Service.PerfCounterConfiguration.Refresh.EventHandlers.RefreshInstalledServices
{
    public class RefreshConfigurationInstalledServicesEventHandler : INotificationHandler<RefreshConfigurationEvent>
    {
        private readonly IInstallerServicesRepository _repository;
        private readonly IInstallerServicesService _service;
        private readonly IMediator _mediator;
        private readonly IConfigurationCache _configurationCache;

        public RefreshConfigurationInstalledServicesEventHandler(IInstallerServicesRepository repository,
            IInstallerServicesService service, IMediator mediator, IConfigurationCache configurationCache)
        {
            _repository = repository;
            _service = service;
            _mediator = mediator;
            _configurationCache = configurationCache;
        }

        public async Task Handle(RefreshConfigurationEvent notification, CancellationToken cancellationToken)
        {
            // The repository's dictionary is passed by reference, so UpdateInstallerServices
            // changes the shared set of tracked services directly.
            var installedServices = _repository.Services;
            List<PerformanceCounterValue> counterValues = _service.UpdateInstallerServices(installedServices);

            // Only additions produce values; when nothing was added, the data collector id is not
            // looked up and no command is sent.
            if (counterValues.Any())
            {
                // The id is obtained from the configuration cache before the command carrying the
                // new values is built.
                var dataCollectorId =
                    await _configurationCache.GetOrAddDataCollectorIdAsync(cancellationToken);
                await _mediator.Send(
                    new AddPerformanceCounterDataWithConfigRefreshServerCommand(dataCollectorId, counterValues),
                    cancellationToken);
            }
        }
    }
}
