/*
 * Holds rule actions whose execution is postponed and groups them so they can be looked up later
 * by the event that caused them. Each DeferredRuleAction records its creation time in UTC and the
 * event session id read from the trigger event's metadata. DeferredRuleActionList files the
 * actions in a dictionary keyed by session id plus the trigger event's type id. Add, Remove and
 * TryGetDeferredRuleActions all lock that dictionary, and so does a timer callback that expires
 * old entries. Entries that are never removed explicitly are dropped about six minutes after they
 * were created.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace VideoOS.Common.Integration.Rule
{
    class DeferredRuleAction
    {
        DateTime timeStamp;
        Rule rule;
        IRuleAction action;
        ActionTargetCollection expandedTargets;
        TriggerEvent triggerEvent;
        /// <summary>
        /// Stays null when the trigger event has no session id metadata, and such actions are then
        /// grouped under a null session id in the list.
        /// </summary>
        string eventSessionId = null;

        public DateTime TimeStamp
        {
            [DebuggerStepThrough]
            get { return timeStamp; }
        }
        public Rule Rule
        {
            [DebuggerStepThrough]
            get { return rule; }
        }
        public IRuleAction RuleAction
        {
            [DebuggerStepThrough]
            get { return action; }
        }
        public ActionTargetCollection ExpandedTargets
        {
            [DebuggerStepThrough]
            get { return expandedTargets; }
        }
        public TriggerEvent TriggerEvent
        {
            [DebuggerStepThrough]
            get { return triggerEvent; }
        }
        public string EventSessionId
        {
            [DebuggerStepThrough]
            get { return eventSessionId; }
        }

        public DeferredRuleAction(Rule rule, IRuleAction action, ActionTargetCollection expandedTargets, TriggerEvent triggerEvent)
        {
            // Stamped at construction, not when added to the list, so the six-minute expiry counts
            // from here.
            this.timeStamp = DateTime.UtcNow;
            this.rule = rule;
            this.action = action;
            this.expandedTargets = expandedTargets;
            this.triggerEvent = triggerEvent;
            EventMetaData eventSessionIdMetaData;
            // triggerEvent and its MetaData are dereferenced here, so neither may be null.
            if (triggerEvent.MetaData.TryGetValue(EventMetadataNames.EventSessionId, out eventSessionIdMetaData))
            {
                this.eventSessionId = eventSessionIdMetaData.GetValueAsString();
            }
        }
    }

    class DeferredRuleActionList
    {
        System.Threading.Timer cleanupTimer = null;

        /// <summary>
        /// No Equals or GetHashCode override, so dictionary lookups use the default value-type
        /// equality over both fields, including a null sessionId.
        /// </summary>
        struct DeferredRuleActionKey
        {
            private string sessionId;
            private Guid eventId;

            public string SessionId { [DebuggerStepThrough] get { return sessionId; } }
            public Guid EventId { [DebuggerStepThrough] get { return eventId; } }

            public DeferredRuleActionKey(string sessionId, Guid eventId)
            {
                this.sessionId = sessionId;
                this.eventId = eventId;
            }

            public override string ToString()
            {
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, "SessionId: {0}; EventId: {1}", this.sessionId, this.eventId.ToString());
            }
        }

        Dictionary<DeferredRuleActionKey, List<DeferredRuleAction>> internalList = new Dictionary<DeferredRuleActionKey, List<DeferredRuleAction>>();

        public DeferredRuleActionList()
        {
            internalList = new Dictionary<DeferredRuleActionKey, List<DeferredRuleAction>>();
            // Due time and period are both 10000 ms, so TimerProc runs every 10 seconds on a
            // thread-pool thread, which is why every access takes the lock.
            cleanupTimer = new System.Threading.Timer(TimerProc, null, 10000, 10000);
        }

        void TimerProc(object state)
        {
            lock (internalList)
            {
                // Iterate over a copy of the keys, as we will be modifying internal list (thus changing the collection)
                DeferredRuleActionKey[] keys = new DeferredRuleActionKey[internalList.Keys.Count];
                // Copies the keys first because entries are removed from the dictionary inside the
                // loop.
                internalList.Keys.CopyTo(keys, 0);
                foreach (DeferredRuleActionKey key in keys)
                {
                    List<DeferredRuleAction> sessionIdList;
                    if (internalList.TryGetValue(key, out sessionIdList))
                    {
                        for (int i = sessionIdList.Count - (1); i >= 0; i--)// backwards to be safe for removing items while iterating
                        {
                            // An action stamped at time T is removed by the first tick after T
                            // plus 6 minutes, so it lives between 6 minutes and about 6 minutes 10
                            // seconds.
                            if (sessionIdList[i].TimeStamp.AddMinutes(6) < DateTime.UtcNow)
                            {
                                sessionIdList.RemoveAt(i);
                                // Counting down means the list can only become empty at i = 0, so
                                // the loop ends right after its key is removed.
                                if (sessionIdList.Count == 0)
                                {
                                    internalList.Remove(key);
                                }
                            }
                        }// end for
                    }
                }
            }
        }

        internal bool Add(DeferredRuleAction deferredRuleAction)
        {
            lock (internalList)
            {
                // The key's event part is the trigger event's EventTypeId, so lookups must pass
                // that type id, not a per-event id.
                DeferredRuleActionKey key = new DeferredRuleActionKey(deferredRuleAction.EventSessionId, deferredRuleAction.TriggerEvent.EventTypeId);
                List<DeferredRuleAction> sessionIdList;
                if (!internalList.TryGetValue(key, out sessionIdList))
                {
                    sessionIdList = new List<DeferredRuleAction>();
                    internalList.Add(key, sessionIdList);
                }
                sessionIdList.Add(deferredRuleAction);
            }// end lock internalList
            // Always returns true.
            return true;
        }

        internal bool Remove(DeferredRuleAction deferredRuleAction)
        {
            lock (internalList)
            {
                DeferredRuleActionKey key = new DeferredRuleActionKey(deferredRuleAction.EventSessionId, deferredRuleAction.TriggerEvent.EventTypeId);
                List<DeferredRuleAction> sessionIdList;
                if (!internalList.TryGetValue(key, out sessionIdList))
                {
                    return false;
                }
                // List.Remove matches by reference here, since DeferredRuleAction does not
                // override Equals.
                bool retVal = sessionIdList.Remove(deferredRuleAction);
                if (sessionIdList.Count == 0)
                    internalList.Remove(key);
                return retVal;
            }
        }

        internal bool TryGetDeferredRuleActions(string eventSessionId, Guid eventId, out DeferredRuleAction[] deferredRuleActions)
        {
            lock (internalList)
            {
                DeferredRuleActionKey key = new DeferredRuleActionKey(eventSessionId, eventId);
                List<DeferredRuleAction> sessionIdList;
                if (!internalList.TryGetValue(key, out sessionIdList))
                {
                    deferredRuleActions = null;
                    return false;
                }
                // Returns a copy so callers can iterate without holding the lock, though the
                // action objects themselves are shared.
                deferredRuleActions = sessionIdList.ToArray();
                return true;
            }// end lock internalList
        }
    }
}
