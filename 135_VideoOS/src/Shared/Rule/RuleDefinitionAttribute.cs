using System;

namespace VideoOS.Shared.Rule
{
    /// <summary>
    /// Used to flag that a class is a user-visible rule.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class RuleDefinitionAttribute : System.Attribute
    {
        /// <summary>
        /// Both masks are tested with bitwise AND, so one attribute can declare several rule and
        /// definition types.
        /// </summary>
        private RuleType ruleTypes;
        private DefinitionType definitionTypes;
        private bool timeCondition = false;

        /// <summary>
        /// Initializes a new definition attribute instance.
        /// </summary>
        /// <param name="ruleTypes">Bit mask of how the rule can be used.</param>
        /// <param name="definitionTypes">Bit mask of the definition type of the rule.</param>
        public RuleDefinitionAttribute(RuleType ruleTypes, DefinitionType definitionTypes)
        {
            this.ruleTypes = ruleTypes;
            this.definitionTypes = definitionTypes;
        }

        /// <summary>
        /// Indicates if the rule should be visible in Rule Editor (so a time condition is allowed).
        /// </summary>
        public bool TimeCondition
        {
            get { return timeCondition; }
            set { timeCondition = value; }
        }

        /// <summary>
        /// Indicate if a specified rule type is supported by the rule.
        /// </summary>
        /// <param name="ruleType">Rule type to test for.</param>
        /// <returns>true if the rule type is supported, otherwise false.</returns>
        public bool IsInRuleType(RuleType ruleType)
        {
            // True when any bit of the argument is set in the mask. Passing a combined value
            // succeeds if even one of its bits is supported.
            return (ruleTypes & ruleType) > 0;
        }

        /// <summary>
        /// Indicate if a specified definition type is supported by the rule.
        /// </summary>
        /// <param name="definitionType">Definition type to test for.</param>
        /// <returns>true if the definition type is supported, otherwise false.</returns>
        public bool IsInDefinitionType(DefinitionType definitionType)
        {
            return (definitionTypes & definitionType) > 0;
        }
    }
}
