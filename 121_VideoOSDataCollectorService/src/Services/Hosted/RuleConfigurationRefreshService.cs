/*
 * After WaitForNotifyComplete returns, repeatedly fetches this data collector's rule configuration
 * through MediatR, waiting ConfigurationRefreshIntervalInSec between rounds. The id is read from
 * the configuration cache again on every round. Cancellation ends the loop quietly; any other
 * exception is logged and the process exits with code 1.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using VideoOS.DataCollector.Service.Common.Hosting;
using VideoOS.DataCollector.Service.Configuration;
using VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.RegisterDataCollector;
using VideoOS.DataCollector.Service.Rule.RuleConfiguration.Queries.GetConfiguration;

namespace VideoOS.DataCollector.Service.Services.Hosted
{
    public class RuleConfigurationRefreshService : WaitForNotifyCompleteBase
    {
        private readonly IConfigurationCache _configurationCache;
        private readonly IMediator _mediator;
        private readonly ILogger<RuleConfigurationRefreshService> _logger;
        private readonly RuleOptions _options;

        public RuleConfigurationRefreshService(IConfigurationCache configurationCache, IMediator mediator, INotifyComplete applicationStartup, ILogger<RuleConfigurationRefreshService> logger, IOptions<RuleOptions> options) : base(applicationStartup)
        {
            _configurationCache = configurationCache;
            _mediator = mediator;
            _logger = logger;
            _options = options.Value;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            // The wait sits outside the try, so an exception thrown while waiting is not handled
            // by the catch blocks below.
            await WaitForNotifyComplete(stoppingToken);
            try
            {
                while (!stoppingToken.IsCancellationRequested)
                {
                    int dataCollectorId = await _configurationCache.GetOrAddDataCollectorIdAsync(stoppingToken);
                    GetRuleConfigurationServerQuery query = new GetRuleConfigurationServerQuery(dataCollectorId);
                    await _mediator.Send(query, stoppingToken);

                    // The delay starts after the query completes; with an interval of 300 and a
                    // round that takes 2 s, rounds repeat about every 302 s.
                    await Delay(TimeSpan.FromSeconds(_options.ConfigurationRefreshIntervalInSec), stoppingToken);
                }
            }
            catch (OperationCanceledException)
            {
                //Service was stopped
            }
            catch (Exception ex)
            {
                _logger.LogError($"{ex}");
                Exit();
            }
        }

        /// <summary>
        /// Virtual, like Exit, so a derived class can replace the wait and the process exit.
        /// </summary>
        internal virtual Task Delay(TimeSpan timeSpan, CancellationToken token)
        {
            return Task.Delay(timeSpan, token);
        }

        internal virtual void Exit()
        {
            //Forces the service to restart
            Environment.Exit(1);
        }
    }
}
