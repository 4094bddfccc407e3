/*
 * Immutable record of one state change for an object under a rule, keeping both the old and the
 * new numeric state.
 */
using System;

namespace VideoOS.EventServer.Alarms.Domain
{
    public class AlarmStatisticUpdate
    {
        public AlarmStatisticUpdate(Guid objectId, int oldState, int newState, Guid ruleId)
        {
            ObjectId = objectId; OldState = oldState; NewState = newState; RuleId = ruleId;
        }

        public Guid ObjectId { get; }
        public int OldState { get; }
        public int NewState { get; }
        public Guid RuleId { get; }
    }
}
