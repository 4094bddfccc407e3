using System;
using System.Runtime.CompilerServices;
using VideoOS.Rules.Interfaces;
using Old = VideoOS.Common.Integration.Rule;

namespace VideoOS.Rules
{
    /// <summary>
    /// Converts the events, targets and action execution requests of 136's rule types to and from
    /// 064's (VideoOS.Common.Integration.Rule: the engine that runs the rules, and the commands that
    /// carry events to and from the recorders). A converted object is remembered with its original, so that an event or a
    /// target collection that comes back from the engine is the caller's own object again: a handler
    /// that strips targets, or an action that writes metadata in Schedule and reads it in Execute,
    /// works on the one object that the action then receives.
    /// </summary>
    public static class Boundary
    {
        private static readonly ConditionalWeakTable<Old.TriggerEvent, TriggerEvent> events = new ConditionalWeakTable<Old.TriggerEvent, TriggerEvent>();
        private static readonly ConditionalWeakTable<TriggerEvent, Old.TriggerEvent> oldEvents = new ConditionalWeakTable<TriggerEvent, Old.TriggerEvent>();
        private static readonly ConditionalWeakTable<Old.ActionTargetCollection, ActionTargetCollection> targets = new ConditionalWeakTable<Old.ActionTargetCollection, ActionTargetCollection>();

        public static Old.TriggerEvent ToOld(TriggerEvent triggerEvent)
        {
            if (triggerEvent == null)
                return null;
            return oldEvents.GetValue(triggerEvent, e =>
            {
                var metaData = new Old.EventMetaDataCollection();
                foreach (EventMetaData item in e.MetaData.Values)
                    metaData.SetMetadata(item.Name, (Old.EventMetaData.MetaTypeEnum)(int)item.MetaType, (Old.EventMetaData.DataTypeEnum)(int)item.DataType, item.Value);
                var result = new Old.TriggerEvent(e.SourceId, e.EventTypeId, metaData) { Time = e.Time, IsRemoteEvent = e.IsRemoteEvent, Definition = e.Definition, IsGlobal = e.IsGlobal };
                events.Add(result, e);
                return result;
            });
        }

        public static TriggerEvent ToNew(Old.TriggerEvent triggerEvent)
        {
            if (triggerEvent == null)
                return null;
            return events.GetValue(triggerEvent, e =>
            {
                var metaData = new EventMetaDataCollection();
                foreach (Old.EventMetaData item in e.MetaData.Values)
                    metaData.SetMetadata(item.Name, (EventMetaData.MetaTypeEnum)(int)item.MetaType, (EventMetaData.DataTypeEnum)(int)item.DataType, item.Value);
                var result = new TriggerEvent(e.SourceId, e.EventTypeId, metaData) { Time = e.Time, IsRemoteEvent = e.IsRemoteEvent, Definition = e.Definition, IsGlobal = e.IsGlobal };
                oldEvents.Add(result, e);
                return result;
            });
        }

        public static Old.UnregisterTriggerEvent ToOld(UnregisterTriggerEvent unregisterTriggerEvent) =>
            unregisterTriggerEvent == null ? null : new Old.UnregisterTriggerEvent(unregisterTriggerEvent.SourceId, unregisterTriggerEvent.EventTypeId, unregisterTriggerEvent.Time) { IsRemoteEvent = unregisterTriggerEvent.IsRemoteEvent };

        public static UnregisterTriggerEvent ToNew(Old.UnregisterTriggerEvent unregisterTriggerEvent) =>
            unregisterTriggerEvent == null ? null : new UnregisterTriggerEvent(unregisterTriggerEvent.SourceId, unregisterTriggerEvent.EventTypeId, unregisterTriggerEvent.Time) { IsRemoteEvent = unregisterTriggerEvent.IsRemoteEvent };

        public static Old.TriggerEventBase ToOld(TriggerEventBase triggerEventBase) =>
            triggerEventBase is TriggerEvent triggerEvent ? ToOld(triggerEvent) : (Old.TriggerEventBase)ToOld(triggerEventBase as UnregisterTriggerEvent);

        public static ActionTargetCollection ToNew(Old.ActionTargetCollection actionTargets)
        {
            if (actionTargets == null)
                return null;
            return targets.GetValue(actionTargets, c =>
            {
                var result = new ActionTargetCollection();
                foreach (Old.ActionTarget target in c)
                {
                    var converted = new ActionTarget((ActionTargetType)(int)target.TargetType);
                    converted.TargetItems.AddRange(target.TargetItems);
                    converted.TargetGroups.AddRange(target.TargetGroups);
                    result.Add(converted);
                }
                return result;
            });
        }

        public static Old.ActionTargetCollection ToOld(ActionTargetCollection actionTargets)
        {
            if (actionTargets == null)
                return null;
            var result = new Old.ActionTargetCollection();
            foreach (ActionTarget target in actionTargets)
            {
                var converted = new Old.ActionTarget((Old.ActionTargetType)(int)target.TargetType);
                converted.TargetItems.AddRange(target.TargetItems);
                converted.TargetGroups.AddRange(target.TargetGroups);
                result.Add(converted);
            }
            targets.Add(result, actionTargets);
            return result;
        }

        public static Old.RuleActionExecutionRequest ToOld(IRuleActionExecutionRequest request) =>
            request == null ? null : new Old.RuleActionExecutionRequest(request.RuleId, request.RuleActionInstanceId, ToOld(request.TriggerEvent), ToOld(request.ExpandedTargets)) { ID = request.ID };

        public static RuleActionExecutionRequest ToNew(Old.IRuleActionExecutionRequest request) =>
            request == null ? null : new RuleActionExecutionRequest(request.RuleId, request.RuleActionInstanceId, ToNew(request.TriggerEvent), ToNew(request.ExpandedTargets)) { ID = request.ID };

        /// <summary>The action that the engine runs for a rule action of 136's kind (or the engine's own).</summary>
        internal static IRuleAction ToNew(Old.IRuleAction action) =>
            action is OldEngineRuleAction ruleAction ? ruleAction.Action : action == null ? null : new EngineRuleAction(action);
    }
}
