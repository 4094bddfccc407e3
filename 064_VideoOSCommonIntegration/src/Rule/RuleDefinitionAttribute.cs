using System;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Attribute that defines the <see cref="RuleType"/>s and <see cref="DefinitionType"/>s for a given rule definition
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Class, Inherited = false)]
    public class RuleDefinitionAttribute : Attribute
    {
        private RuleType ruleTypes;
        private DefinitionType definitionTypes;
        /// <summary>
        /// This defaults to false unless the named TimeCondition property is set in the attribute
        /// usage.
        /// </summary>
        private bool timeCondition;


        /// <summary>
        /// Initializes a new instance of the <see cref="RuleDefinitionAttribute"/> class.
        /// </summary>
        /// <param name="ruleTypes">The rule types for which this definition is supported.</param>
        /// <param name="definitionTypes">The definition types the rule function supports.</param>
        public RuleDefinitionAttribute(RuleType ruleTypes, DefinitionType definitionTypes)
        {
            this.ruleTypes = ruleTypes;
            this.definitionTypes = definitionTypes;
        }

        /// <summary>
        /// Gets a value indicating whether [time condition].
        /// </summary>
        /// <value><c>true</c> if [time condition]; otherwise, <c>false</c>.</value>
        public bool TimeCondition
        {
            get
            {
                return this.timeCondition;
            }
            set
            {
                this.timeCondition = value;
            }
        }

        /// <summary>
        /// Determines whether [is in rule type] [the specified rule type].
        /// </summary>
        /// <param name="ruleType">Type of the rule.</param>
        /// <returns>
        /// 	<c>true</c> if [is in rule type] [the specified rule type]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsInRuleType(RuleType ruleType)
        {
            // Rule types are tested as flags, so any shared bit counts. With ruleTypes = A | B, a
            // query for B returns true and a query for 0 returns false.
            return ((this.ruleTypes & ruleType) > 0);
        }

        /// <summary>
        /// Determines whether [is in definition type] [the specified rule type].
        /// </summary>
        /// <param name="definitionType">Type of the definition.</param>
        /// <returns>
        /// 	<c>true</c> if [is in definition type] [the specified definition type]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsInDefinitionType(DefinitionType definitionType)
        {
            // The same flag test applied to definition types.
            return ((this.definitionTypes & definitionType) > 0);
        }
    }
}
