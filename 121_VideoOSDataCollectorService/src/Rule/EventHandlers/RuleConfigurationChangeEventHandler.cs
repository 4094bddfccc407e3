/*
 * Merges incoming rule configuration updates into a copy of the cached rule configurations and
 * publishes the merged set as a refresh event. Each update replaces the cached entry with the same
 * rule id and scope: an empty counter path marks a default rule, and any other path a
 * path-specific rule. Updates marked deleted only remove an entry.
 */
using MediatR;

using VideoOS.DataCollector.Service.Entities.DataCollection;
using VideoOS.DataCollector.Service.Persistence;
using VideoOS.DataCollector.Service.Rule.Refresh;
using VideoOS.DataCollector.Service.Rule.Events;
using VideoOS.DataCollector.Service.Rule.RuleConfiguration.Refresh.EventHandlers.RefreshRules;

namespace VideoOS.DataCollector.Service.Rule.EventHandlers;

/// <summary>
/// Handles the event where the rule configuration has been updated after the Data Collector registered with the management server
///   RuleConfigurationChangedEvent Publish -> RefreshRuleConfigurationEvent Publish
/// </summary>
internal class RuleConfigurationChangeEventHandler : INotificationHandler<RuleConfigurationChangedEvent>
{
    private readonly IRuleRepository _ruleRepository;
    private readonly IMediator _mediator;

    public RuleConfigurationChangeEventHandler(IRuleRepository ruleRepository, IMediator mediator)
    {
        _ruleRepository = ruleRepository;
        _mediator = mediator;
    }

    /// <inheritdoc/>
    public async Task Handle(RuleConfigurationChangedEvent notification, CancellationToken cancellationToken)
    {
        // A working list, so entries can be removed and added while updates are applied without
        // editing the repository's collection.
        var cachedRuleConfigurations = _ruleRepository.RuleConfigurations.ToList();

        foreach (var update in notification.RuleConfigUpdates)
        {
            // Example: an update for rule X with an empty path matches only X's default entry,
            // while one with path P matches only X's non-default entry for P, so default and
            // path-specific entries of one rule stay separate.
            var updateIsDefualtRule = string.IsNullOrEmpty(update.RuleConfig.CounterPath);

            // To avoid double counterrule enties create a copy of all cached configurations that have changed
            var oldRule = cachedRuleConfigurations.FirstOrDefault(r =>
                r.Rule.CounterRuleId == update.RuleConfig.CounterRuleId &&
                (updateIsDefualtRule ? r.IsDefault : !r.IsDefault && r.Rule.CounterPath == update.RuleConfig.CounterPath));

            // Only the first match is removed; later updates in the same batch see the results of
            // earlier ones, so the last update for a key wins.
            if (oldRule != null)
            {
                cachedRuleConfigurations.Remove(oldRule);
            }

            // A deleted update keeps the removal and adds nothing.
            if (update.Deleted == false)
            {
                cachedRuleConfigurations.Add(new RefreshRuleConfigurationEventHandler.RuleConfiguration(update.RuleConfig, updateIsDefualtRule));
            }
        }

        // The published configuration holds the full merged set, not just the changed rules.
        var rules = new CounterStateRulesConfiguration(cachedRuleConfigurations.Select(r => r.Rule).ToArray());
        await _mediator.Publish(new RefreshRuleConfigurationEvent(rules), cancellationToken);
    }
}
