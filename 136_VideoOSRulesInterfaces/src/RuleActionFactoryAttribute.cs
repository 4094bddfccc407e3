using System;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// This attribute is used to describe a rule action factory to the rule engine. I.e. require metadata about the rule action plugin that
    /// the rule engine should be able to read when instantiating that rule action plugin in the rule engine.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class RuleActionFactoryAttribute : Attribute
    {
        /// <summary>
        /// Describe a rule action description package to the rule engine. I.e. require metadata about the rule action plugin that
        /// the rule engine should be able to read when instantiating that rule action plugin in the rule engine.
        /// </summary>
        /// <param name="ruleActionName">Name of the rule action</param>
        /// <param name="ruleActionFactoryId">An Id - which should be a Guid</param>
        /// <param name="actionTargetType">What type of target that this rule action should operate on</param>
        public RuleActionFactoryAttribute(string ruleActionName, string ruleActionFactoryId, ActionTargetType actionTargetType) :
            this(ruleActionName, ruleActionFactoryId, actionTargetType, string.Empty)
        {
        }

        /// <summary>
        /// Describe a rule action description package to the rule engine. I.e. require metadata about the rule action plugin that
        /// the rule engine should be able to read when instantiating that rule action plugin in the rule engine.
        /// </summary>
        /// <param name="ruleActionName">Name of the rule action</param>
        /// <param name="ruleActionFactoryId">An Id - which should be a Guid</param>
        /// <param name="actionTargetType">What type of target that this rule action should operate on</param>
        /// <param name="targetItemsAttributeName">The parameter that contains a list of target item ids or string "Any". If this is empty, the target type must be AnyTargetType</param>
        public RuleActionFactoryAttribute(string ruleActionName, string ruleActionFactoryId, ActionTargetType actionTargetType, string targetItemsAttributeName) :
            this(ruleActionName, ruleActionFactoryId, actionTargetType, targetItemsAttributeName, string.Empty)
        {
        }

        /// <summary>
        /// Describe a rule action description package to the rule engine. I.e. require metadata about the rule action plugin that
        /// the rule engine should be able to read when instantiating that rule action plugin in the rule engine.
        /// </summary>
        /// <param name="ruleActionName">Name of the rule action</param>
        /// <param name="ruleActionFactoryId">An Id - which should be a Guid</param>
        /// <param name="actionTargetType">What type of target that this rule action should operate on</param>
        /// <param name="targetItemsAttributeName">The parameter that contains a list of target item ids or string "Any". If this is empty, the target type must be AnyTargetType</param>
        /// <param name="targetGroupItemsAttributeName">The parameter that contains a list of target goup item ids or string "Any". If this (or the Items) is empty, the target type must be AnyTargetType</param>
        public RuleActionFactoryAttribute(string ruleActionName, string ruleActionFactoryId, ActionTargetType actionTargetType, string targetItemsAttributeName, string targetGroupItemsAttributeName) :
            this(ruleActionName, ruleActionFactoryId, actionTargetType, targetItemsAttributeName, targetGroupItemsAttributeName, false)
        {
        }

        /// <summary>
        /// Describe a rule action description package to the rule engine. I.e. require metadata about the rule action plugin that
        /// the rule engine should be able to read when instantiating that rule action plugin in the rule engine.
        /// </summary>
        /// <param name="ruleActionName">Name of the rule action</param>
        /// <param name="ruleActionFactoryId">An Id - which should be a Guid</param>
        /// <param name="actionTargetType">What type of target that this rule action should operate on</param>
        /// <param name="targetItemsAttributeName">The parameter that contains a list of target item ids or string "Any". If this is empty, the target type must be AnyTargetType</param>
        /// <param name="targetGroupItemsAttributeName">The parameter that contains a list of target goup item ids or string "Any". If this (or the Items) is empty, the target type must be AnyTargetType</param>
        /// <param name="replacement">Indicates that this action is a replacement for the action with <paramref name="ruleActionFactoryId"/></param>
        public RuleActionFactoryAttribute(string ruleActionName, string ruleActionFactoryId, ActionTargetType actionTargetType, string targetItemsAttributeName, string targetGroupItemsAttributeName, bool replacement)
        {
            // The target attribute names are stored as given; string.Empty marks them as not
            // specified when the shorter constructors are used.
            this.ActionTargetType = actionTargetType;
            this.TargetItemsAttributeName = targetItemsAttributeName;
            this.TargetGroupItemsAttributeName = targetGroupItemsAttributeName;

            RuleActionName = ruleActionName;
            // The id text must be in a Guid format; otherwise the Guid constructor throws when the
            // attribute is read through reflection, not when the code compiles.
            RuleActionFactoryId = new Guid(ruleActionFactoryId);

            // Shorter constructors chain down to this one with Replacement set to false.
            Replacement = replacement;
        }
        /// <summary>
        /// Contains the Name of this rule action.
        /// </summary>
        public string RuleActionName { get; }

        /// <summary>
        /// Unique ID of the rule action factory. If this rule action factory is to be a replacement for another factory (i.e. a
        /// method that is used by the Advanced Rules GUI), then this ID must be the same as the id for the action that this is a
        /// replacement for.
        /// </summary>
        public Guid RuleActionFactoryId { get; }

        /// <summary>
        /// Indicates that this rule action is a replacement for another rule action (For use by the Rules GUI).
        /// </summary>
        public bool Replacement { get; }

        /// <summary>
        /// Defines the type of target for these action type (either the top level group grouping type or some other top level item that can have actions (not a device for instance))
        /// </summary>
        public ActionTargetType ActionTargetType { get; }

        /// <summary>
        /// A parameter that defines how to get the list of item targets for this rule action. If the top level group type is UnspecifiedTargetType and this attribute is specified it should be set to "Any" in the appropriate parameter in the rule. Only valid if ActionTargetSource is set to Parameter.
        /// </summary>
        public string TargetItemsAttributeName { get;  }

        /// <summary>
        /// A parameter that defines how to get the list of target groups target for this rule action. If the top level group type is UnspecifiedTargetType and this attribute is specified it should be set to "Any" in the appropriate parameter in the rule. Only valid if ActionTargetSource is set to Parameter.
        /// </summary>
        public string TargetGroupItemsAttributeName { get; }
    }
}
