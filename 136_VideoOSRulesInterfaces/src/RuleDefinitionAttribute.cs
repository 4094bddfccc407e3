using System;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Defines a new rule or action type based on a class type that implements 
    /// one of the type interfaces in this API.
    /// This attributs is to be applied on a class with this interface implementiation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class RuleDefinitionAttribute : Attribute
    {
        /// <summary>
        /// Initializes a definition attribute.
        /// This attribute defines rule and definition types for rules and actions.
        /// </summary>
        /// <param name="ruleTypes">The rule types to associate with this attribute instance.</param>
        /// <param name="definitionTypes">The definition types to associate with this attribute instance.</param>
        public RuleDefinitionAttribute(RuleType ruleTypes, DefinitionType definitionTypes)
        {
            this.ruleTypes = ruleTypes;
            this.definitionTypes = definitionTypes;
        }

        /// <summary>
        /// Indicates whether a rule has a time aspect with regards to its locked state. I.e.
        /// is the time interval of the locking relevant. Specially made for the WarningRule.
        /// </summary>
        public bool TimeCondition
        {
            get { return timeCondition; }
            set { timeCondition = value; }
        }

        private RuleType ruleTypes;
        private DefinitionType definitionTypes;
        private bool timeCondition;

        /// <summary>
        /// Tests if the <see cref="RuleDefinitionAttribute"/> contains a rule type.
        /// </summary>
        /// <param name="ruleType">The rule type to look for</param>
        /// <returns>A value indicating whether the specified type is found.</returns>
        public bool IsInRuleType(RuleType ruleType)
        {
            // True if any bit of the given flags is set in the stored types; with a zero argument
            // it is always false.
            return (ruleTypes & ruleType) > 0;
        }

        /// <summary>
        /// Tests if the <see cref="RuleDefinitionAttribute"/> contains a definition type.
        /// </summary>
        /// <param name="definitionType">The definition type to look for</param>
        /// <returns>A value indicating whether the specified type is found.</returns>
        public bool IsInDefinitionType(DefinitionType definitionType)
        {
            // Same any-bit test as IsInRuleType, applied to definition types.
            return (definitionTypes & definitionType) > 0;
        }
    }
}
