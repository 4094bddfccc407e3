namespace VideoOS.Common.Integration.Rule
{
    /// <description>
    /// This interface is used when giving the plugin's rule action access to the rule engine. Doing so will allow the plugin to check rules and groups
    /// at any time during execution, which could be useful for more complex plugins.
    /// </description>
    public interface IRuleActionDataProvider
    {
        /// <summary>
        /// The rule engine, so a plugin action can look up rules and groups while it runs.
        /// </summary>
        IRuleEngine RuleEngine { get; }
    }
}
