/*
 * After WaitForNotifyComplete returns, publishes a SampleRulesEvent stamped with the current UTC
 * time on a fixed cadence, so every MediatR handler for that event runs each round. The pause
 * between rounds is CounterStateMinSampleIntervalMS, the same minimum interval the performance
 * counter reader uses to throttle category reads. Cancellation stops the loop quietly; other
 * exceptions are logged and end the process with code 1.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using VideoOS.DataCollector.Service.Common.Hosting;
using VideoOS.DataCollector.Service.Configuration;
using VideoOS.DataCollector.Service.Sample.Events;

namespace VideoOS.DataCollector.Service.Services.Hosted
{
    public class SampleRulesService : WaitForNotifyCompleteBase
    {
        private readonly IMediator _mediator;
        private readonly ILogger<SampleRulesService> _logger;
        private readonly RuleOptions _options;

        public SampleRulesService(IMediator mediator, INotifyComplete applicationStartup, ILogger<SampleRulesService> logger, IOptions<RuleOptions> options): base(applicationStartup)
        {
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
                    DateTime currentTime = GetCurrentTime();
                    
                    // Publish is awaited, so the next round waits for the handlers and then the
                    // delay; with an interval of 1000 ms and handlers taking 150 ms, rounds start
                    // about 1150 ms apart.
                    await _mediator.Publish(new SampleRulesEvent(currentTime), stoppingToken);

                    await Delay(TimeSpan.FromMilliseconds(_options.CounterStateMinSampleIntervalMS), stoppingToken);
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
        /// Virtual, like Delay and Exit, so a derived class can control the clock, the waiting and
        /// the process exit.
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
            //Forces the service to restart
            Environment.Exit(1);
        }
    }
}
