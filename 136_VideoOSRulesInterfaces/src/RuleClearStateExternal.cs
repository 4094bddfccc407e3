using System;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Contains information on external request for clearing rule state
    /// </summary>
    public sealed class RuleClearStateExternal
    {
        public Guid RuleId { get; private set; }

        public RuleClearStateExternal(Guid ruleId)
        {
            // Set only here; the id cannot change afterwards.
            RuleId = ruleId;
        }
    }
}
