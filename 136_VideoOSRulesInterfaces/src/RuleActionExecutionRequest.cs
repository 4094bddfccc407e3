using System;
using System.Diagnostics;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Default Rule Action evaluation request.
    /// This is targeted for Rule Action Packages that does not require further customizations
    /// for how evaluation requests are evaluated.
    /// </summary>
    [Serializable]
    public sealed class RuleActionExecutionRequest : IRuleActionExecutionRequest
    {
        private Guid requestID;
        private Guid ruleId;
        private Guid ruleActionInstanceId;
        private TriggerEvent triggerEvent;
        private ActionTargetCollection expandedTargets;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ruleId">The rules Id</param>
        /// <param name="ruleActionInstanceId">Action instance id of the action to move in the request</param>
        /// <param name="triggerEvent">The event that triggered the rule and action</param>
        /// <param name="expandedTargets">Expanded targets to use when evaluating the request</param>
        public RuleActionExecutionRequest(Guid ruleId, Guid ruleActionInstanceId, TriggerEvent triggerEvent, ActionTargetCollection expandedTargets)
        {
            // Each request gets a fresh id, even when built from the same rule, action and event.
            requestID = System.Guid.NewGuid();
            this.ruleId = ruleId;
            this.ruleActionInstanceId = ruleActionInstanceId;
            this.triggerEvent = triggerEvent;
            // The collection reference is kept, not copied, so later changes to it by the caller
            // are seen here.
            this.expandedTargets = expandedTargets;
        }

        #region IRuleActionExecutionRequest Members

        /// <summary>
        /// RuleAction Evaluation Request ID.
        /// </summary>
        public Guid ID
        {
            [DebuggerStepThrough]
            get { return requestID; }
            // The id is settable, so it is not guaranteed to stay the one generated in the
            // constructor.
            [DebuggerStepThrough]
            set { requestID = value; }
        }

        /// <summary>
        /// The rule id
        /// </summary>
        public Guid RuleId
        {
            [DebuggerStepThrough]
            get { return ruleId; }
            [DebuggerStepThrough]
            set { ruleId = value; }
        }

        /// <summary>
        /// Rule Action evaluation request.
        /// </summary>
        public Guid RuleActionInstanceId
        {
            [DebuggerStepThrough]
            get { return ruleActionInstanceId; }
            [DebuggerStepThrough]
            set { ruleActionInstanceId = value; }
        }

        /// <summary>
        /// The TriggerEvent that caused the evalutation.
        /// </summary>
        public TriggerEvent TriggerEvent
        {
            [DebuggerStepThrough]
            get { return triggerEvent; }
            [DebuggerStepThrough]
            set { triggerEvent = value; }
        }

        /// <summary>
        /// Expended Targets
        /// </summary>
        public ActionTargetCollection ExpandedTargets
        {
            [DebuggerStepThrough]
            get { return expandedTargets; }
            [DebuggerStepThrough]
            set { expandedTargets = value; }
        }
        #endregion
    }
}
