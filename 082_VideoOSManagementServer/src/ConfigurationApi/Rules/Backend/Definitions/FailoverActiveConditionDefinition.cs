using System.Collections.Generic;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions
{

    /// <summary>
    /// This condition is used "Recording Server failover is active".
    /// </summary>
    public class FailoverActiveConditionDefinition : IConditionDefinition
    {
        /// <summary>
        /// Condition Type.
        /// </summary>
        public ConditionType ConditionType
        {
            // Takes no parameters; the condition depends only on the failover state of the
            // recording server.
            get { return ConditionType.FailoverActive; }
        }

        /// <summary>
        /// Condition parameters.
        /// </summary>
        public IDictionary<string, RuleParameterDefinition> Parameters
        {
            // A fresh empty dictionary is returned on each read, so callers never share or alter a
            // common instance.
            get { return new Dictionary<string, RuleParameterDefinition>(); }
        }
    }
}
