using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Interfaces.Scheduler;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Rules
{
    /// <summary>
    /// Base class of the rule actions: holds the engine, the instance id, the delay and the configured
    /// targets, and schedules the action's Execute after its delay.
    /// </summary>
    public abstract class RuleActionBase : IRuleAction
    {
        private readonly ActionTargetCollection actionTargetCollection = new ActionTargetCollection();

        protected RuleActionBase(IRuleEngine ruleEngine) : this(ruleEngine, TimeSpan.Zero)
        {
        }

        protected RuleActionBase(IRuleEngine ruleEngine, TimeSpan delay)
        {
            RuleEngine = ruleEngine;
            Delay = delay;
        }

        /// <summary>The engine that owns the action (handed on to every scheduled execution).</summary>
        protected IRuleEngine RuleEngine { get; private set; }

        public Guid InstanceId { get; set; }

        public TimeSpan Delay { get; set; }

        public bool HasDelay => Delay != TimeSpan.Zero;

        public bool HasNegativeDelay => Delay < TimeSpan.Zero;

        public bool HasPositiveDelay => Delay > TimeSpan.Zero;

        public virtual bool HandlesAllActionTargets => false;

        /// <summary>The configured targets; Execute and Schedule work on the expanded targets handed in.</summary>
        public ActionTargetCollection ActionTargets => actionTargetCollection;

        public abstract void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent);

        /// <summary>True to hold the execution back until a later event of the same session.</summary>
        public virtual bool DeferExecution(TriggerEvent triggerEvent) => false;

        public virtual void HandleUnregisterEvent(ActionTargetCollection expandedActionTargets, UnregisterTriggerEvent unregisterTriggerEvent)
        {
        }

        /// <summary>
        /// Schedules Execute at the trigger time plus the delay; a time already passed runs at once.
        /// </summary>
        public virtual void Schedule(IScheduler scheduler, ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (scheduler == null)
                throw new ArgumentNullException("scheduler");
            if (expandedActionTargets == null)
                throw new ArgumentNullException("expandedActionTargets");
            if (triggerEvent == null)
                throw new ArgumentNullException("triggerEvent");

            TimeSpan delay = Delay.Subtract(DateTime.UtcNow.Subtract(triggerEvent.Time));
            scheduler.ScheduleTask(new ScheduledRuleAction(RuleEngine, this, expandedActionTargets, triggerEvent), delay < TimeSpan.Zero ? TimeSpan.Zero : delay);
        }
    }

    /// <summary>A rule action's execution waiting in the scheduler.</summary>
    internal sealed class ScheduledRuleAction : ISchedulable
    {
        private readonly IRuleEngine ruleEngine;
        private readonly ActionTargetCollection expandedActionTargets;

        public ScheduledRuleAction(IRuleEngine ruleEngine, IRuleAction action, ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            this.ruleEngine = ruleEngine;
            this.expandedActionTargets = expandedActionTargets;
            RuleAction = action;
            TriggerEvent = triggerEvent;
        }

        public IRuleAction RuleAction { get; }

        public TriggerEvent TriggerEvent { get; }

        public void ProcessTask(Guid taskId)
        {
            try
            {
                ruleEngine.Logger.LogInformation("Scheduler starting to execute rule action. ActionName: {ActionName}", RuleAction.GetType().FullName);
                RuleAction.Execute(expandedActionTargets, TriggerEvent);
                ruleEngine.Logger.LogDebug("Scheduler finished executing rule action. ActionName: {ActionName}", RuleAction.GetType().FullName);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception exc)
            {
                ruleEngine.Logger.LogWarning("Error executing scheduled rule action. Error: {Error}", exc.Message);
            }
        }
    }
}
