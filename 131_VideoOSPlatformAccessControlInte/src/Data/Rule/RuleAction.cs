using System.Collections.Generic;
using static VideoOS.Platform.AccessControl.Internal.InternalSerializationClasses.RuleConfigurationSerializeData;
using System.Linq;

namespace VideoOS.Platform.AccessControl.Internal.Data.Rule
{
    /// <summary>
    /// Base class for rule actions
    /// </summary>
    public abstract class RuleActionBase : RuleElementBase
    {
        /// <summary>
        /// Construct a rule action from its serializable data class
        /// </summary>
        internal static RuleActionBase Create(RuleActionBaseData ruleActionBaseData)
        {

            // Checked in this order, the first matching type wins; unknown action types and null
            // give null, and AccessControlRule skips them.
            if (ruleActionBaseData is SystemActionRuleActionData)
                return new SystemActionRuleAction((SystemActionRuleActionData) ruleActionBaseData);
            if (ruleActionBaseData is PtzRuleActionData)
                return new PtzRuleAction((PtzRuleActionData) ruleActionBaseData);
            if (ruleActionBaseData is StartRecordingRuleActionData)
                return new StartRecordingRuleAction((StartRecordingRuleActionData) ruleActionBaseData);
            if (ruleActionBaseData is AccessRequestRuleActionData)
                return new AccessRequestRuleAction((AccessRequestRuleActionData) ruleActionBaseData);
            return null;
        }
    }

    /// <summary>
    /// A system action rule action<see cref="RuleActionBase" />
    /// </summary>
    public class SystemActionRuleAction : RuleActionBase
    {
        /// <summary>
        /// Constructor from data-class
        /// </summary>
        internal SystemActionRuleAction(SystemActionRuleActionData externalEventRuleActionData)
        {
            // The list from the data class is kept by reference, so the action and its data object
            // share it until ToDataClass makes a copy.
            SystemActionIds = externalEventRuleActionData.SystemActionIds;
        }

        /// <summary>
        /// System action rule action
        /// </summary>
        public SystemActionRuleAction()
        {
        }

        /// <summary>
        /// Convert this to its serializable data class
        /// </summary>
        /// <returns>An instance of the corresponding serializable data class</returns>
        internal override object ToDataClass()
        {
            // A null SystemActionIds is written as an empty list, so a default-constructed action
            // serializes with no ids rather than null; otherwise the ids are copied into a new
            // list.
            return new SystemActionRuleActionData
            {
                SystemActionIds = SystemActionIds != null ? SystemActionIds.ToList() : new List<FQID>()
            };
        }

        /// <summary>
        /// Trigger system action(s) with item FQID list
        /// </summary>
        public IEnumerable<FQID> SystemActionIds { get; set; }
    }
}
