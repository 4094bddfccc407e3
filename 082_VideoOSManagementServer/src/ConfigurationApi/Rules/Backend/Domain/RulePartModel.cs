/*
 * Describes one half of a rule: its trigger type with an event model or recurring time, whether it
 * is the start part, a delay, conditions keyed by type, and actions.
 */
using System.Collections.Generic;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain
{
  public class RulePartModel
  {
    public TriggerType TriggerType { get; set; }

    public EventModel EventModel { get; set; }

    public RecurringTimeModel RecurringTime { get; set; }

    public bool IsStart { get; set; }

    public int Delay { get; set; }

    public IDictionary<ConditionType, ConditionModel> Conditions { get; set; }

    public IEnumerable<ActionModel> Actions { get; set; }
  }
}
