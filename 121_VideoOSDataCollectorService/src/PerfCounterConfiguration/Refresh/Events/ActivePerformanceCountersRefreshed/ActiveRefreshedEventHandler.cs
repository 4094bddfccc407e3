/*
 * Reacts to a refreshed set of active counters by asking the server for this data collector's rule
 * configuration. It then logs how many active counters the event carries.
 */
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Microsoft.Extensions.Logging;
using VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.RegisterDataCollector;
using VideoOS.DataCollector.Service.Rule.RuleConfiguration.Queries.GetConfiguration;

namespace VideoOS.DataCollector.Service.PerfCounterConfiguration.Refresh.Events.ActivePerformanceCountersRefreshed
{
    public class ActiveRefreshedEventHandler : INotificationHandler<ActiveRefreshedEvent>
    {
        private readonly ILogger<ActiveRefreshedEventHandler> _logger;
        private readonly IConfigurationCache _configurationCache;
        private readonly IMediator _mediator;

        public ActiveRefreshedEventHandler(ILogger<ActiveRefreshedEventHandler> logger,
            IConfigurationCache configurationCache, IMediator mediator)
        {
            _logger = logger;
            _configurationCache = configurationCache;
            _mediator = mediator;
        }

        public async Task Handle(ActiveRefreshedEvent notification, CancellationToken cancellationToken)
        {
            // The collector id comes from the configuration cache and is needed to build the rule
            // configuration query.
            var dataCollectorId = await _configurationCache.GetOrAddDataCollectorIdAsync(cancellationToken);
            var query = new GetRuleConfigurationServerQuery(dataCollectorId);
            // The query's result is not read here; the log line runs only after the send
            // completes, so a send that throws skips it.
            await _mediator.Send(query, cancellationToken);

            _logger.LogInformation(string.Format(CultureInfo.InvariantCulture,
                "Successfully applied new configuration; active counters: {0}", notification.Item.Count));
        }
    }
}
