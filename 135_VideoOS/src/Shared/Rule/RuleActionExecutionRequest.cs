using System;

namespace VideoOS.Shared.Rule
{
    /// <summary>
    /// Request to execute an action.
    /// </summary>
    [Serializable]
    public sealed class RuleActionExecutionRequest: IRuleActionExecutionRequest
    {

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ruleId"></param>
        /// <param name="ruleActionInstanceId"></param>
        /// <param name="triggerEvent"></param>
        /// <param name="expandedTargets"></param>
        public RuleActionExecutionRequest(Guid ruleId, Guid ruleActionInstanceId, TriggerEvent triggerEvent, ActionTargetCollection expandedTargets)
        {
            // Each request gets its own new id, even when ruleId and action instance are the same
            // as another request.
            this.requestID = Guid.NewGuid();
            this.ruleId = ruleId;
            this.ruleActionInstanceId = ruleActionInstanceId;
            this.triggerEvent = triggerEvent;
            this.expandedTargets = expandedTargets;
        }

        #region ID of the request
        private Guid requestID;
        /// <summary>
        /// Request ID.
        /// </summary>
        public Guid ID
        {
            // Settable so a receiver can keep the id of a request it has recreated or
            // deserialized.
            set { requestID = value; }
            get { return requestID; }
        }
        #endregion

        #region Rule identification
        private Guid ruleId;
        /// <summary>
        /// Access to an ID identifying the rule containing the action that triggered this request.
        /// </summary>
        public Guid RuleId
        {
            get { return ruleId; }
            set { ruleId = value; }
        }
        private Guid ruleActionInstanceId;
        /// <summary>
        /// Access to an ID identifying the action instance within the rule calling this method.
        /// </summary>
        public Guid RuleActionInstanceId
        {
            get { return ruleActionInstanceId; }
            set { ruleActionInstanceId = value; }
        }
        #endregion

        #region Trigger Event
        private TriggerEvent triggerEvent;
        /// <summary>
        /// The event that triggered the rule to execute the action.
        /// </summary>
        public TriggerEvent TriggerEvent
        {
            get { return triggerEvent; }
            set { triggerEvent = value; }
        }

        #endregion

        #region Target collection
        private ActionTargetCollection expandedTargets;
        /// <summary>
        /// Contains the expanded sources. This is indirectly the targets of the action.
        /// </summary>
        public ActionTargetCollection ExpandedTargets
        {
            get { return expandedTargets; }
            set { expandedTargets = value; }
        }
        #endregion
   }
}
