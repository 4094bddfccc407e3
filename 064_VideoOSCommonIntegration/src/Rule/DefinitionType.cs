using System;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Flag values that can be combined to pick which parts of a rule definition are involved.
    /// Example: Type | ConditionList = 3.
    /// </summary>
    [Flags]
    public enum DefinitionType
    {
        /// <summary>
        /// The rule type.
        /// </summary>
        Type = 1,
        /// <summary>
        /// The rule's conditions.
        /// </summary>
        ConditionList = 2,
        /// <summary>
        /// Actions run when the rule starts.
        /// </summary>
        StartActionList = 4,
        /// <summary>
        /// Actions run when the rule stops.
        /// </summary>
        StopActionList = 8
    }
}
