using MediatR;

using VideoOS.DataCollector.Service.Persistence;
using VideoOS.DataCollector.Service.Rule.Entities.Sample;
using VideoOS.DataCollector.Service.Sample.Events;

namespace VideoOS.DataCollector.Service.Sample.EventHandlers.Live;

/// <summary>
/// Evaluates every rule on each tick and publishes the state changes that the rules raise.
/// </summary>
class SampleRulesEventHandler : INotificationHandler<SampleRulesEvent>
{
    private readonly IRuleRepository _repository;
    private readonly IMediator _mediator;
    private readonly ISamplerFactory _samplerFactory;

    public SampleRulesEventHandler(IRuleRepository repository, IMediator mediator, ISamplerFactory samplerFactory)
    {
        _repository = repository;
        _mediator = mediator;
        _samplerFactory = samplerFactory;
    }

    public async Task Handle(SampleRulesEvent notification, CancellationToken cancellationToken)
    {
        //Do counter rules first - many non-counter rules dependent on counter rule state
        await Task.WhenAll(_repository.CounterRules.AsParallel().Select(x => x.Value)
            .Select(rule => SampleRuleAndSendIfChanged(rule, cancellationToken)).ToList());

        await Task.WhenAll(_repository.NonCounterRules.AsParallel().Select(x => x.Value)
            .Select(rule => SampleRuleAndSendIfChanged(rule, cancellationToken)).ToList());

        // Returns once all rule sampling has finished.
    }

    private async Task SampleRuleAndSendIfChanged(IRule rule, CancellationToken cancellationToken)
    {
        //Sample specified rule type accordingly
        await rule.SampleIfDue(_samplerFactory, cancellationToken);

        //find if the rule has any pending domain events (such as state change)
        //If so, then publish the domain event.
        var domainEvents = rule.DomainEvents;
        foreach (var domainEvent in domainEvents ?? Enumerable.Empty<INotification>())
            await _mediator.Publish(domainEvent, cancellationToken);

        // Cleared after publishing so a later tick does not publish the same state change again.
        rule.ClearDomainEvents();
    }
}
