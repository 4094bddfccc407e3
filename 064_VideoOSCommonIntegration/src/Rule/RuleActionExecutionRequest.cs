using System;
using System.Diagnostics;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Used to request the execution of a RuleAction, primarily sent to the RuleEngine
    /// </summary>
    [Serializable()]
    public sealed class RuleActionExecutionRequest: IRuleActionExecutionRequest
    {
        /// <summary>
        /// Public setters exist so the object can round-trip through Remoting serialization; the
        /// constructor assigns a fresh request id each time.
        /// </summary>
        private Guid requestID;
        private Guid ruleId;
        private Guid ruleActionInstanceId;
        private TriggerEvent triggerEvent;
        private ActionTargetCollection expandedTargets;

        /// <summary>
        /// Creates a new RuleActionExecutionRequest
        /// </summary>
        /// <param name="ruleId">
        /// The id of rule containing the requested RuleAction instance
        /// </param>
        /// <param name="ruleActionInstanceId">
        /// The id of the RuleAction instance that should execute
        /// </param>
        /// <param name="triggerEvent">
        /// The TriggerEvent that caused the Rule to evaluate its Action
        /// </param>
        /// <param name="expandedTargets">
        /// The expanded ActionTargets from 'DeviceSelect' type Changes
        /// </param>
        public RuleActionExecutionRequest(Guid ruleId, Guid ruleActionInstanceId, TriggerEvent triggerEvent, ActionTargetCollection expandedTargets)
        {
            // Each request gets its own id even when rule, action and event are identical, so
            // repeated requests stay distinguishable.
            this.requestID = Guid.NewGuid();
            this.ruleId = ruleId;
            this.ruleActionInstanceId = ruleActionInstanceId;
            this.triggerEvent = triggerEvent;
            // The targets are stored by reference, so later changes to the collection are visible
            // through this request.
            this.expandedTargets = expandedTargets;
        }

        // this is basically required for serialization (through Remoting)

        /// <summary>
        /// The id of the RuleAction execution request
        /// </summary>
        public Guid ID
        {
            [DebuggerStepThrough]
            get { return requestID; }
            [DebuggerStepThrough]
            set { requestID = value; }
        }
        
        /// <summary>
        /// The id of rule containing the requested RuleAction instance
        /// </summary>
        public Guid RuleId
        {
            [DebuggerStepThrough]
            get { return ruleId; }
            [DebuggerStepThrough]
            set { ruleId = value; }
        }
        
        /// <summary>
        /// The id of the RuleAction instance that should execute
        /// </summary>
        public Guid RuleActionInstanceId
        {
            [DebuggerStepThrough]
            get { return ruleActionInstanceId; }
            [DebuggerStepThrough]
            set { ruleActionInstanceId = value; }
        }

        /// <summary>
        /// The TriggerEvent that caused the Rule to evaluate its Action
        /// </summary>
        public TriggerEvent TriggerEvent
        {
            [DebuggerStepThrough]
            get { return triggerEvent; }
            [DebuggerStepThrough]
            set { triggerEvent = value; }
        }

        /// <summary>
        /// The expanded ActionTargets from 'DeviceSelect' type Changes
        /// </summary>
        public ActionTargetCollection ExpandedTargets
        {
            [DebuggerStepThrough]
            get { return expandedTargets; }
            [DebuggerStepThrough]
            set { expandedTargets = value; }
        }
    }
}
