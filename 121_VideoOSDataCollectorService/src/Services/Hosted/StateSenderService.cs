/*
 * Drains IRuleStateChangeChannel and forwards each item to the server through MediatR, one at a
 * time and in queue order. DeleteStateChangeData items become DeleteStateServerCommand, and every
 * other StateChangeData becomes StateChangeServerCommand. The service derives from
 * BackgroundService directly and starts without calling WaitForNotifyComplete. Cancellation ends
 * the loop quietly; any other exception, including a failed send, is logged and the process exits
 * with code 1.
 */
using MediatR;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using VideoOS.DataCollector.Service.Common.ResultResponse;
using VideoOS.DataCollector.Service.Rule.Entities.State;
using VideoOS.DataCollector.Service.Rule.RuleConfiguration.Commands;
using VideoOS.DataCollector.Service.Sample.Services.Rule;

namespace VideoOS.DataCollector.Service.Services.Hosted;

public class StateSenderService : BackgroundService
{
    private readonly IMediator _mediator;
    private readonly IRuleStateChangeChannel _stateChangeSenderChannel;
    private readonly ILogger<StateSenderService> _logger;

    public StateSenderService(IMediator mediator, IRuleStateChangeChannel stateChangeSenderChannel, ILogger<StateSenderService> logger)
    {
        _mediator = mediator;
        _stateChangeSenderChannel = stateChangeSenderChannel;
        _logger = logger;
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        try
        {
            while (!stoppingToken.IsCancellationRequested)
            {
                // Suspends until an item is queued. The next item is not read until the current
                // send completes, so items arriving meanwhile wait in the bounded queue, where the
                // oldest may be evicted.
                StateChangeData stateChangeData = await _stateChangeSenderChannel.ReadAsync(stoppingToken);

                // Checked first because a delete is also a StateChangeData and would otherwise
                // take the update path.
                if (stateChangeData is DeleteStateChangeData deleteStateChangeData)
                {
                    await _mediator.Send(new DeleteStateServerCommand(deleteStateChangeData), stoppingToken);
                }
                else
                {
                    await _mediator.Send(new StateChangeServerCommand(stateChangeData), stoppingToken);
                }
            }
        }
        catch (OperationCanceledException)
        {
            //service stopped
        }
        catch (Exception ex)
        {
            _logger.LogError($"{ex}");
            // Items still queued live only in memory and are lost when the process exits.
            Exit();
        }
    }

    internal virtual void Exit()
    {
        //forces the service to restart
        Environment.Exit(1);
    }
}
