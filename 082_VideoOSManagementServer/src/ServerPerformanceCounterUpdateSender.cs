/*
 * Handles rule changes for the types routed to the management server, so nothing is sent to data
 * collectors, and every method returns an already completed task with true. Rule creation and
 * deletion do nothing. Source creation, deletion and update, as well as rule updates, call
 * GeminiApplicationCore.RetentionTimeRule.Update, but only for rule type 7. Rule updates also make
 * the call only when a tracked setting changed. The two static helpers receive that call as an
 * Action and invoke it at most once.
 */
using System.Threading.Tasks;

namespace VideoOS.Management.Server
{
    internal class ServerPerformanceCounterUpdateSender: IPerformanceCounterUpdateSender
    {
        public Task<bool> PostCreatedItems(IGeminiRequestContext requestContext, PerformanceStateRuleConfig newConfig)
        {
            return System.Threading.Tasks.Task.FromResult(true);
        }

        public Task<bool> PostCreatedSources(IGeminiRequestContext requestContext, RuleSource newSource)
        {
            SendRuleSourceUpdatesToServerRules(newSource, GeminiApplicationCore.RetentionTimeRule.Update);
            return System.Threading.Tasks.Task.FromResult(true);
        }

        public Task<bool> PostDeletedItems(IGeminiRequestContext requestContext, PerformanceStateRuleConfig oldConfig)
        {
            return System.Threading.Tasks.Task.FromResult(true);
        }

        public Task<bool> PostDeletedSources(IGeminiRequestContext requestContext, RuleSource existingRuleSource)
        {
            SendRuleSourceUpdatesToServerRules(existingRuleSource, GeminiApplicationCore.RetentionTimeRule.Update);
            return System.Threading.Tasks.Task.FromResult(true);
        }

        public Task<bool> PostUpdatedItems(IGeminiRequestContext requestContext, PerformanceStateRuleConfig newConfig, PerformanceStateRuleConfig oldConfig)
        {
            SendUpdatesToServerRules(newConfig, oldConfig, GeminiApplicationCore.RetentionTimeRule.Update);
            return System.Threading.Tasks.Task.FromResult(true);
        }

        public Task<bool> PostUpdatedSources(IGeminiRequestContext requestContext, RuleSource newSource, RuleSource oldSource)
        {
            // oldSource is not compared, so every update of a type 7 source triggers the call,
            // whatever changed.
            SendRuleSourceUpdatesToServerRules(newSource, GeminiApplicationCore.RetentionTimeRule.Update);
            return System.Threading.Tasks.Task.FromResult(true);
        }

        public static void SendUpdatesToServerRules(PerformanceStateRuleConfig newConfig, PerformanceStateRuleConfig oldConfig, System.Action updateAction)
        {
            // Both the old and the new config must be rule type 7, so a type change in either
            // direction invokes nothing. Thresholds use a 0.001 tolerance: 50 to 50.0004 is no
            // change, while 50 to 50.01 triggers the update, as does any time window or Disabled
            // change.
            if (newConfig.RuleType == 7 && oldConfig.RuleType == 7)
            {
                // Update server rules that are dependant on the performance measurements
                if (System.Math.Abs(newConfig.CriticalThreshold - oldConfig.CriticalThreshold) > 0.001 ||
                    System.Math.Abs(newConfig.WarningThreshold - oldConfig.WarningThreshold) > 0.001 ||
                    newConfig.TimeWindow != oldConfig.TimeWindow || 
                    newConfig.Disabled != oldConfig.Disabled)
                {
                    updateAction.Invoke();
                }
            }
        }
        /// <summary>
        /// Only newSource's type is checked, and any type 7 source invokes the action once.
        /// </summary>
        public static void SendRuleSourceUpdatesToServerRules(RuleSource newSource, System.Action updateAction)
        {
            if (newSource.RuleType == 7)
            {
                updateAction.Invoke();
            }
        }
    }
}
