/*
 * Passes a recording-server up or down notification to each counter rule in the repository. For
 * each rule, it then publishes through the mediator whatever domain events that rule raised,
 * before moving to the next rule.
 */
using MediatR;

using VideoOS.DataCollector.Service.Persistence;
using VideoOS.DataCollector.Service.Rule.Events;

namespace VideoOS.DataCollector.Service.Rule.EventHandlers;

internal class RecordingServerChangeStateEventHandler : INotificationHandler<RecordingServerChangeStateEvent>
{
   private readonly IRuleRepository _repository;
   private readonly IMediator _mediator;

   public RecordingServerChangeStateEventHandler(IRuleRepository repository, IMediator mediator)
   {
      _repository = repository;
      _mediator = mediator;
   }

   public async Task Handle(RecordingServerChangeStateEvent notification, CancellationToken cancellationToken)
   {
      foreach (IRule rule in _repository.CounterRules.Values)
      {
         if (notification.RecordingServerRunning)
            rule.OnRecordingServerUp();
         else
            rule.OnRecordingServerDown();

         // A null event collection is treated as empty, so rules that raised nothing are skipped
         // without error.
         foreach (var eve in rule.DomainEvents ?? Enumerable.Empty<INotification>())
            await _mediator.Publish(eve, cancellationToken);

         // Clearing only after publishing keeps these events from being published again on the
         // next notification.
         rule.ClearDomainEvents();
      }
   }
}
