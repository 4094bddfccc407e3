/*
 * Identity shared by rules: a rule id and its counter path.
 */
namespace VideoOS.DataCollector.Service;

public interface IRuleBase
{
    string RuleId { get; set; }

    string CounterPath { get; set; }
}
