using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using VideoOS.Common.Interfaces.Scheduler;
using VideoOS.Rules.Interfaces;
using Old = VideoOS.Common.Integration.Rule;
using OldScheduling = VideoOS.Common.Integration;

namespace VideoOS.Rules
{
    /// <summary>
    /// A rule action factory of 136's kind as the engine that runs the rules registers it: the engine
    /// reads the factory's attribute and asks it for actions of the sub rules that it builds.
    /// </summary>
    internal sealed class OldEngineRuleActionFactory : Old.RuleActionFactoryBase
    {
        private readonly RuleActionFactoryBase factory;
        private readonly Old.RuleActionFactoryAttribute attribute;
        private readonly ProcessorScheduler processorScheduler;

        public OldEngineRuleActionFactory(RuleActionFactoryBase factory, RuleActionFactoryAttribute attribute, Old.IRuleActionDataProvider ruleActionDataProvider, ProcessorScheduler processorScheduler)
            : base(ruleActionDataProvider)
        {
            this.factory = factory;
            this.processorScheduler = processorScheduler;
            this.attribute = new Old.RuleActionFactoryAttribute(attribute.RuleActionName, attribute.RuleActionFactoryId.ToString(),
                (Old.ActionTargetType)(int)attribute.ActionTargetType, attribute.TargetItemsAttributeName, attribute.TargetGroupItemsAttributeName);
        }

        public override Old.RuleActionFactoryAttribute FactoryAttribute => attribute;

        public override Old.IRuleAction CreateRuleAction(Old.SubRule subRule, XmlNode actionNode) =>
            new OldEngineRuleAction(factory.CreateRuleAction(new SubRule(subRule), actionNode), processorScheduler);
    }

    /// <summary>A rule action of 136's kind as the engine that runs the rules calls it.</summary>
    internal sealed class OldEngineRuleAction : Old.IRuleAction
    {
        private readonly Old.ActionTargetCollection actionTargets = new Old.ActionTargetCollection();
        private readonly ProcessorScheduler processorScheduler;

        public OldEngineRuleAction(IRuleAction action, ProcessorScheduler processorScheduler)
        {
            Action = action;
            this.processorScheduler = processorScheduler;
        }

        public IRuleAction Action { get; }

        public Guid InstanceId { get => Action.InstanceId; set => Action.InstanceId = value; }

        public TimeSpan Delay { get => Action.Delay; set => Action.Delay = value; }

        public bool HasDelay => Action.HasDelay;

        public bool HasNegativeDelay => Action.HasNegativeDelay;

        public bool HasPositiveDelay => Action.HasPositiveDelay;

        public bool HandlesAllActionTargets => Action.HandlesAllActionTargets;

        public Old.ActionTargetCollection ActionTargets => actionTargets;

        public bool DeferExecution(Old.TriggerEvent triggerEvent) => Action is RuleActionBase ruleAction && ruleAction.DeferExecution(Boundary.ToNew(triggerEvent));

        public void Execute(Old.ActionTargetCollection expandedActionTargets, Old.TriggerEvent triggerEvent) =>
            Action.Execute(Boundary.ToNew(expandedActionTargets), Boundary.ToNew(triggerEvent));

        /// <summary>
        /// As the engine does for its own scheduled actions, an action with a positive delay first
        /// cancels the scheduled executions of the unregister event's source.
        /// </summary>
        public void HandleUnregisterEvent(Old.ActionTargetCollection expandedActionTargets, Old.UnregisterTriggerEvent unregisterTriggerEvent)
        {
            if (Action.HasPositiveDelay && processorScheduler.Scheduler != null)
            {
                var scheduler = new Scheduler(processorScheduler.Scheduler);
                foreach (TaskInfo taskInfo in scheduler.GetAllScheduledTasks())
                {
                    if (taskInfo.Task is ScheduledRuleAction scheduled && scheduled.TriggerEvent.SourceId == unregisterTriggerEvent.SourceId)
                        scheduler.CancelTask(taskInfo.TaskId);
                }
            }
            Action.HandleUnregisterEvent(Boundary.ToNew(expandedActionTargets), Boundary.ToNew(unregisterTriggerEvent));
        }

        public void Schedule(OldScheduling.Scheduler scheduler, Old.ActionTargetCollection expandedActionTargets, Old.TriggerEvent triggerEvent)
        {
            processorScheduler.Scheduler = scheduler;
            Action.Schedule(new Scheduler(scheduler), Boundary.ToNew(expandedActionTargets), Boundary.ToNew(triggerEvent));
        }
    }

    /// <summary>
    /// An action of the engine's own (setting or resetting a rule variable) as the rule action
    /// events show it.
    /// </summary>
    internal sealed class EngineRuleAction : IRuleAction
    {
        private readonly Old.IRuleAction action;

        public EngineRuleAction(Old.IRuleAction action)
        {
            this.action = action;
        }

        public Guid InstanceId { get => action.InstanceId; set => action.InstanceId = value; }

        public TimeSpan Delay { get => action.Delay; set => action.Delay = value; }

        public bool HasDelay => action.HasDelay;

        public bool HasNegativeDelay => action.HasNegativeDelay;

        public bool HasPositiveDelay => action.HasPositiveDelay;

        public bool HandlesAllActionTargets => action.HandlesAllActionTargets;

        public ActionTargetCollection ActionTargets => Boundary.ToNew(action.ActionTargets);

        public void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent) =>
            action.Execute(Boundary.ToOld(expandedActionTargets), Boundary.ToOld(triggerEvent));

        public void HandleUnregisterEvent(ActionTargetCollection expandedActionTargets, UnregisterTriggerEvent unregisterTriggerEvent) =>
            action.HandleUnregisterEvent(Boundary.ToOld(expandedActionTargets), Boundary.ToOld(unregisterTriggerEvent));

        /// <summary>The engine schedules its own actions on its own scheduler.</summary>
        public void Schedule(IScheduler scheduler, ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent) =>
            throw new NotSupportedException("The rule engine schedules its own actions.");
    }

    /// <summary>The rule processor's scheduler of an engine, as its actions last scheduled on it.</summary>
    internal sealed class ProcessorScheduler
    {
        public OldScheduling.Scheduler Scheduler { get; set; }
    }

    /// <summary>The rule processor's scheduler as a rule action of 136's kind schedules on it.</summary>
    internal sealed class Scheduler : IScheduler
    {
        private readonly OldScheduling.Scheduler scheduler;

        public Scheduler(OldScheduling.Scheduler scheduler)
        {
            this.scheduler = scheduler;
        }

        public bool AlwaysUseSeparateThreads { get => scheduler.AlwaysUseSeparateThreads; set => scheduler.AlwaysUseSeparateThreads = value; }

        public void CancelAllTasks() => scheduler.CancelAllTasks();

        public ISchedulable CancelTask(Guid taskId) => (scheduler.CancelTask(taskId) as Task)?.Schedulable;

        public ISchedulable FindTask(Guid taskId) => (scheduler.FindTask(taskId) as Task)?.Schedulable;

        public TaskInfo[] GetAllScheduledTasks() => scheduler.GetAllScheduledTasks()
            .Where(info => info.Task is Task).Select(info => new TaskInfo(info.TaskId, ((Task)info.Task).Schedulable, info.TimeStamp)).ToArray();

        public Guid ScheduleTask(ISchedulable task, DateTime utcTime) => scheduler.ScheduleTask(new Task(task), utcTime);

        public Guid ScheduleTask(ISchedulable task, long delay) => scheduler.ScheduleTask(new Task(task), delay);

        public Guid ScheduleTask(ISchedulable task, TimeSpan delay) => scheduler.ScheduleTask(new Task(task), delay);

        public Guid ScheduleTask(ISchedulable task, DateTime utcTime, Guid taskId) => scheduler.ScheduleTask(new Task(task), utcTime, taskId);

        public Guid ScheduleTask(ISchedulable task, long delay, Guid taskId) => scheduler.ScheduleTask(new Task(task), delay, taskId);

        public Guid ScheduleTask(ISchedulable task, TimeSpan delay, Guid taskId) => scheduler.ScheduleTask(new Task(task), delay, taskId);

        private sealed class Task : OldScheduling.ISchedulable
        {
            public Task(ISchedulable schedulable)
            {
                Schedulable = schedulable;
            }

            public ISchedulable Schedulable { get; }

            public void ProcessTask(Guid taskId) => Schedulable.ProcessTask(taskId);
        }
    }

    /// <summary>A rule as its actions and the rule action events see it.</summary>
    public sealed class Rule : IRule
    {
        private readonly Old.Rule rule;

        internal Rule(Old.Rule rule)
        {
            this.rule = rule;
        }

        public ISubRule StartRule => rule.StartRule == null ? null : new SubRule(rule.StartRule);

        public ISubRule StopRule => rule.StopRule == null ? null : new SubRule(rule.StopRule);

        public bool Enabled => rule.Enabled;

        public Guid ID => rule.ID;

        public string Name => rule.Name;
    }

    /// <summary>
    /// A start or stop part of a rule as the factories that create its actions see it. Its trigger,
    /// condition and actions stay the engine's: they are built from the rule XML, not set here.
    /// </summary>
    internal sealed class SubRule : ISubRule
    {
        private readonly Old.SubRule subRule;

        public SubRule(Old.SubRule subRule)
        {
            this.subRule = subRule;
        }

        public IRule ParentRule { get => new Rule(subRule.ParentRule); set => throw new NotSupportedException(); }

        public RuleType RuleType => (RuleType)(int)subRule.RuleType;

        public IRuleTrigger Trigger { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        public bool IsStartRule { get => subRule.IsStartRule; set => subRule.IsStartRule = value; }

        public bool IsStopRule { get => subRule.IsStopRule; set => subRule.IsStopRule = value; }

        public bool CanBeStartRule => subRule.CanBeStartRule;

        public IRuleCondition Condition { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        public List<IRuleAction> Actions
        {
            get => (subRule.Actions ?? new Old.IRuleAction[0]).Select(Boundary.ToNew).ToList();
            set => throw new NotSupportedException();
        }
    }

    /// <summary>The engine's device and server groups.</summary>
    internal sealed class GroupConfiguration : IGroupConfiguration
    {
        private readonly Old.IGroupConfiguration groups;

        public GroupConfiguration(Old.IGroupConfiguration groups)
        {
            this.groups = groups;
            groups.GroupMemberAdded += (sender, e) => GroupMemberAdded?.Invoke(this, new GroupMemberChangeEventArgs(e.GroupId, e.MemberId));
            groups.GroupMemberDeleted += (sender, e) => GroupMemberDeleted?.Invoke(this, new GroupMemberChangeEventArgs(e.GroupId, e.MemberId));
        }

        public event EventHandler<GroupMemberChangeEventArgs> GroupMemberAdded;

        public event EventHandler<GroupMemberChangeEventArgs> GroupMemberDeleted;

        /// <summary>The engine configures its groups from the configuration data set.</summary>
        public void SetOrUpdateConfiguration(IGroupConfigurationHelper groupHelper, bool firstUpdate) =>
            throw new NotSupportedException("The rule engine's groups come from its configuration (RuleEngine.SetConfiguration).");

        public bool GroupExists(Guid groupId) => groups.GroupExists(groupId);

        public int GroupMembersCount(Guid groupId) => groups.GroupMembersCount(groupId);

        public Guid[] FindAllDescendantMembersByGroup(Guid groupId) => groups.FindAllDescendantMembersByGroup(groupId);

        public Guid[] FindAllDescendantGroupsByGroup(Guid groupId) => groups.FindAllDescendantGroupsByGroup(groupId);

        public Guid[] FindAncestorGroupsByMember(Guid memberId) => groups.FindAncestorGroupsByMember(memberId);

        public Guid[] FindAncestorGroupsByGroup(Guid groupId) => groups.FindAncestorGroupsByGroup(groupId);

        public Guid[] FindChildMembersByGroup(Guid groupId) => groups.FindChildMembersByGroup(groupId);
    }

    /// <summary>The engine's time profiles.</summary>
    internal sealed class TimeProfileConfiguration : ITimeProfileConfiguration
    {
        private readonly Old.TimeProfileConfiguration timeProfiles;

        public TimeProfileConfiguration(Old.TimeProfileConfiguration timeProfiles)
        {
            this.timeProfiles = timeProfiles;
        }

        public bool EvaluateTimeProfile(Guid id, DateTime utcTime) => timeProfiles.EvaluateTimeProfile(id, utcTime);

        public TimeSpan GetAppointmentDuration(Guid id, DateTime utcTime, TimeSpan searchInterval) => timeProfiles.GetAppointmentDuration(id, utcTime, searchInterval);
    }

    /// <summary>The engine's rule variables.</summary>
    internal sealed class RuleVariableManager : IRuleVariableManager
    {
        private readonly Old.RuleVariableManager variables;

        public RuleVariableManager(Old.RuleVariableManager variables)
        {
            this.variables = variables;
        }

        public string GetVariableValue(Guid variableValueId, Guid variableId) => variables.GetVariableValue(variableValueId, variableId);

        public void ResetVariables(Guid[] variableValueIds, Guid variableId) => variables.ResetVariables(variableValueIds, variableId);

        public void SetVariables(Guid[] variableValueIds, Guid variableId, string variableValue) => variables.SetVariables(variableValueIds, variableId, variableValue);

        /// <summary>The engine configures its variables from the configuration data set.</summary>
        public void SetConfiguration(IRuleConfiguration ruleConfiguration) =>
            throw new NotSupportedException("The rule engine's variables come from its configuration (RuleEngine.SetConfiguration).");

        public bool UpdateConfiguration(IRuleConfiguration rulesInfo) =>
            throw new NotSupportedException("The rule engine's variables are updated from configuration changes (RuleEngine.UpdateConfigurationFromDiffGram).");
    }
}
