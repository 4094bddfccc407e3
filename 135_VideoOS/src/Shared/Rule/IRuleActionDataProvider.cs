/*
 * Hands out the IRuleEngine to whoever holds this provider.
 */
namespace VideoOS.Shared.Rule
{
    public interface IRuleActionDataProvider
    {
        IRuleEngine RuleEngine { get; }
    }
}
