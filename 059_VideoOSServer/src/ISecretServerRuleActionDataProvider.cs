/*
 * Gives rule action code both the Server instance and the rule engine.
 */
using VideoOS.Rules.Interfaces;

namespace VideoOS.Server
{
    interface ISecretServerRuleActionDataProvider
    {
        Server Server { get; }
        IRuleEngine RuleEngine { get; }
    }
}
