using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions
{

    /// <summary>
    /// This condition is used for "Event is within window" events.
    /// </summary>
    public class WithinWindowConditionDefinition : IConditionDefinition
    {
        /// <summary>
        /// Condition type.
        /// </summary>
        public ConditionType ConditionType
        {
            get { return ConditionType.WithinWindow; }
        }

        /// <summary>
        /// Condition parameters.
        /// </summary>
        public IDictionary<string, RuleParameterDefinition> Parameters
        {
            // Its single parameter is a plain string, so it has no item type limits and no
            // validator.
            get { return CreateParameters(); }
        }

        private static IDictionary<string, RuleParameterDefinition> CreateParameters()
        {
            return new[] {
                new RuleParameterDefinition { Name = "EventIsWithinWindow", ValueType = typeof(string) },
            }.ToDictionary(s => s.Name);
        }
    }
}
