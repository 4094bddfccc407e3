/*
 * Rule settings: the maximum delay for an execute-rule-actions command, stored as a double.
 */
namespace VideoOS.Server
{
    public interface IRulesConfig
    {
        double MaxExecuteRuleActionsCommandDelay { get; }
    }
}
