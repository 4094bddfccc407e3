namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Interface that is exposed by rule engine so rule actions can get access to the rule engine
    /// </summary>
    public interface IRuleActionDataProvider
    {
        /// <summary>
        /// Provides access to the rule engine
        /// </summary>
        IRuleEngine RuleEngine { get; }
    }
}
