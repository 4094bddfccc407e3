/*
 * Routes rule state changes to the state change channel. A change for a rule held as a
 * multi-counter rule is first folded through that rule, and only an aggregate change is written,
 * rebuilt with the data collector id and the rule's own id and counter path. All other changes are
 * written as they arrived.
 */
using MediatR;

using VideoOS.DataCollector.Service.Rule.Events;
using VideoOS.DataCollector.Service.Sample.Services.Rule;
using VideoOS.DataCollector.Service.Persistence;
using VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.RegisterDataCollector;
using VideoOS.DataCollector.Service.Rule.Entities.Rules;

namespace VideoOS.DataCollector.Service.Rule.EventHandlers;

/// <summary>
/// Handles the event when a rule has changed state
///   StateChangeEvent Publish -> IRuleStateChangeChannel TryWrite
/// </summary>
internal class StateChangeEventHandler : INotificationHandler<StateChangeEvent>
{
    private readonly IRuleStateChangeChannel _channel;
    private readonly IRuleRepository _ruleRepository;
    private readonly IConfigurationCache _configurationCache;

    public StateChangeEventHandler(IRuleStateChangeChannel channel, IRuleRepository ruleRepository, IConfigurationCache configurationCache)
    {
        _channel = channel;
        _ruleRepository = ruleRepository;
        _configurationCache = configurationCache;
    }

    /// <inheritdoc/>
    public async Task Handle(StateChangeEvent notification, CancellationToken cancellationToken)
    {
        // Looking up the change's rule id decides whether the change belongs to an aggregated
        // multi-counter rule.
        if (_ruleRepository.MultiRules.TryGetValue(notification.StateChange.CounterRuleId, out var rule))
        {
            // Most samples of a multi rule produce no write, because the rule reports only when
            // its highest state changes after all instances have reported.
            var (hasStateChange, stateChange) = await rule.SampleStateChange(notification.StateChange);
            if (hasStateChange && stateChange != null)
            {
                var dataCollectorId = await _configurationCache.GetOrAddDataCollectorIdAsync(cancellationToken);
                // Uses the rule's CounterPath rather than the instance path from the notification,
                // so the channel sees one entry per multi rule.
                var payload = new Entities.State.StateChangeData(dataCollectorId, rule.RuleId, rule.CounterPath, (int)stateChange.CounterState, stateChange.TriggerValue);
                _channel.TryWrite(payload);
            }
        }
        else
        {
            // Written unchanged, with the ids and path it already carries.
            _channel.TryWrite(notification.StateChange);
        }
    }
}
