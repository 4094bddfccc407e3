/*
 * On a configuration refresh, removes every live counter whose collector is no longer active from
 * the shared live counter repository. It then publishes a LiveRefreshedEvent carrying that same
 * dictionary, so its handlers see the remaining set.
 */
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Microsoft.Extensions.Logging;
using VideoOS.DataCollector.Service.Entities;
using VideoOS.DataCollector.Service.Persistence;
using VideoOS.DataCollector.Service.PerfCounterConfiguration.Refresh.Events;
using VideoOS.DataCollector.Service.PerfCounterConfiguration.Refresh.Events.LiveCountersRefreshed;

namespace VideoOS.DataCollector.Service.PerfCounterConfiguration.Refresh.EventHandlers.RefreshLiveCounters
{
    public class RefreshConfigurationLiveCountersEventHandler : INotificationHandler<RefreshConfigurationEvent>
    {
        private readonly ILiveCounterRepository _repository;
        private readonly IMediator _mediator;
        private readonly ILogger<RefreshConfigurationLiveCountersEventHandler> _logger;

        public RefreshConfigurationLiveCountersEventHandler(ILiveCounterRepository repository, IMediator mediator,
            ILogger<RefreshConfigurationLiveCountersEventHandler> logger)
        {
            _repository = repository;
            _mediator = mediator;
            _logger = logger;
        }

        public async Task Handle(RefreshConfigurationEvent notification, CancellationToken cancellationToken)
        {
            var liveCounters = _repository.Counters;

            // ToArray takes a snapshot, so the removal loop below does not run against the query
            // it is changing.
            var liveCountersToRemove =
                liveCounters.Where(apc => !apc.Value.Active).ToArray();

            foreach (var item in liveCountersToRemove)
            {
                _logger.LogInformation(
                    string.Format(CultureInfo.InvariantCulture, "Removing Live Counter (Inactive): ({0})", item));

                // The key-value overload removes the entry only if the key still maps to the value
                // that was snapshotted.
                liveCounters.TryRemove(item);
            }

            // The event is published even when nothing was removed.
            await _mediator.Publish(new LiveRefreshedEvent(liveCounters), cancellationToken);
        }
    }
}
