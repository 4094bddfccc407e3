/*
 * Receives updated counter-state rule configurations and republishes them unchanged as a
 * RuleConfigurationChangedEvent. Every handler of that event thus gets the updates, while the
 * command itself returns only Unit.
 */
using MediatR;

using VideoOS.DataCollector.Service.Common;
using VideoOS.DataCollector.Service.Entities.DataCollection;
using VideoOS.DataCollector.Service.Rule.Events;

namespace VideoOS.DataCollector.Service.Rule.RuleConfiguration.Commands;

public record PostUpdatedCounterStateRuleConfigurationsCommand(CounterStateRulesConfigurationUpdate[] RulesConfigurationUpdates) : ReceiveRequestBase<Unit>;

public class PostUpdatedCounterStateRuleConfigurationsCommandHandler : IRequestHandler<PostUpdatedCounterStateRuleConfigurationsCommand, Unit>
{
   private readonly IMediator _mediator;

   public PostUpdatedCounterStateRuleConfigurationsCommandHandler(IMediator mediator)
   {
      _mediator = mediator;
   }

   public async Task<Unit> Handle(PostUpdatedCounterStateRuleConfigurationsCommand request, CancellationToken cancellationToken)
   {
      // Publish completes only after the event's handlers have run, so the command returns after
      // they finish.
      await _mediator.Publish(new RuleConfigurationChangedEvent(request.RulesConfigurationUpdates));

      return Unit.Value;
   }
}
