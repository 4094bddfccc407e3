using System;



namespace VideoOS.Shared.Rule
{
    /// <summary>
    /// Event fired for successful action execution.
    /// </summary>
    [Serializable]
    public sealed class RuleActionProcessingEventArgs : EventArgs
    {
        private Rule rule;
        private IRuleAction ruleAction;
        private ActionTargetCollection expandedTargets;
        private TriggerEvent triggerEvent;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="rule"></param>
        /// <param name="ruleAction"></param>
        /// <param name="expandedTargets"></param>
        /// <param name="triggerEvent"></param>
        public RuleActionProcessingEventArgs(Rule rule, IRuleAction ruleAction, ActionTargetCollection expandedTargets, TriggerEvent triggerEvent)
        {
            // All four values are stored as given, with no copying, so later changes to the target
            // collection or event show through.
            this.rule = rule;
            this.ruleAction = ruleAction;
            this.expandedTargets = expandedTargets;
            this.triggerEvent = triggerEvent;
        }

        /// <summary>
        /// The rule being evaluated.
        /// </summary>
        public Rule Rule
        {
            get { return rule; }
        }
        /// <summary>
        /// The action being executed.
        /// </summary>
        public IRuleAction RuleAction
        {
            get { return ruleAction; }
        }
        /// <summary>
        /// The sources that the action is sent to.
        /// </summary>
        public ActionTargetCollection ExpandedTargets
        {
            get { return expandedTargets; }
        }
        /// <summary>
        /// The event that triggered the action.
        /// </summary>
        public TriggerEvent TriggerEvent
        {
            get { return triggerEvent; }
        }
    }
}
