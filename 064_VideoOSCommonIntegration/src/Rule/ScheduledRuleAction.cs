/*
 * Wraps one rule action with its already expanded targets and triggering event so a scheduler can
 * run it later. ProcessTask executes it and logs start and end. It turns any failure except
 * OutOfMemoryException into a logged warning, so the failure does not reach the caller.
 */
using System;

namespace VideoOS.Common.Integration.Rule
{
    internal sealed class ScheduledRuleAction : ISchedulable
    {
        private IRuleEngine ruleEngine;
        private ActionTargetCollection expandedActionTargets;
        private IRuleAction action;
        private TriggerEvent triggerEvent;

        public ScheduledRuleAction(IRuleEngine ruleEngine, IRuleAction action, ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            this.ruleEngine = ruleEngine;
            this.expandedActionTargets = expandedActionTargets;
            this.action = action;
            this.triggerEvent = triggerEvent;
        }

        public IRuleAction RuleAction
        {
            get { return action; }
        }

        public TriggerEvent TriggerEvent
        {
            get { return triggerEvent; }
        }

        /// <summary>
        /// taskId is not used; the action always runs with the targets and event captured at
        /// construction.
        /// </summary>
        public void ProcessTask(Guid taskId)
        {
            try
            {
                ruleEngine.Logger.LogInfo("Scheduler starting to execute rule action. ActionName: {0}", action.GetType().FullName);
                action.Execute(expandedActionTargets, triggerEvent);
                ruleEngine.Logger.LogDebug("Scheduler finished executing rule action. ActionName: {0}", action.GetType().FullName);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception exc)
            {
                ruleEngine.Logger.LogWarning("Error executing scheduled rule action. Error: {0}", exc.Message);
            }
        }
    }
}
