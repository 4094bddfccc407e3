using System.Collections.Generic;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions
{

    /// <summary>
    /// This condition is used "Recording Server failover is inactive".
    /// </summary>
    public class FailoverInactiveConditionDefinition : IConditionDefinition
    {
        /// <summary>
        /// Condition Type.
        /// </summary>
        public ConditionType ConditionType
        {
            // Takes no parameters; it is the counterpart of the failover active condition.
            get { return ConditionType.FailoverInactive; }
        }

        /// <summary>
        /// Condition parameters.
        /// </summary>
        public IDictionary<string, RuleParameterDefinition> Parameters
        {
            // A fresh empty dictionary on each read keeps callers from sharing state.
            get { return new Dictionary<string, RuleParameterDefinition>(); }
        }
    }
}
