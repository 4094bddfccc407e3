using System;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// This interface is exposed for accessing rule variables in rule scope.
    /// </summary>
    public interface IRuleVariableManager
    {
        /// <summary>
        /// Gets the rule variable value.
        /// </summary>
        /// <param name="variableValueId">The variable value id in the Management Client configuration</param>
        /// <param name="variableId">The variable id</param>
        /// <returns>The value of the variable for the given variable value Id.</returns>
        string GetVariableValue(Guid variableValueId, Guid variableId);

        /// <summary>
        /// Sets the rule variable value to the default value.
        /// </summary>
        /// <param name="variableValueIds">List of variable value ids in the Management Client configuration</param>
        /// <param name="variableId">The variable id</param>
        void ResetVariables(Guid[] variableValueIds, Guid variableId);

        /// <summary>
        /// Sets the configuration for the variables manager.
        /// </summary>
        /// <param name="ruleConfiguration">The configuration</param>
        void SetConfiguration(IRuleConfiguration ruleConfiguration);

        /// <summary>
        /// Sets the rule variables to a given value.
        /// </summary>
        /// <param name="variableValueIds">List of variable value ids in the Management Client configuration</param>
        /// <param name="variableId">The variable id</param>
        /// <param name="variableValue">The variable value id</param>
        void SetVariables(Guid[] variableValueIds, Guid variableId, string variableValue);

        /// <summary>
        /// Update configuration in variable manager.
        /// </summary>
        /// <param name="rulesInfo">The configuration that contains the variables configured in Management Client.</param>
        /// <returns>True if variables has been updated</returns>
        bool UpdateConfiguration(IRuleConfiguration rulesInfo);
    }
}
