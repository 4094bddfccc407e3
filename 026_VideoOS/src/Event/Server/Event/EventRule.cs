/*
 * Holds a rule's match criteria (event names, source ids, time profile ids) and its actions.
 * Execute starts every action on its own task without waiting for it, and two rules are equal only
 * when they share the Id generated at construction.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.EventServer.Utils;
using VideoOS.Platform.Data;

namespace VideoOS.Event.Server.Event
{
    public class EventRule : IEquatable<EventRule>
    {
        public EventRule(ICollection<string> eventsToMatch, ICollection<Guid> sourcesToMatch, ICollection<Guid> timeProfileIds, ICollection<EventRuleActionBase> eventActions)
        {
            // A null eventsToMatch or sourcesToMatch leaves that set null rather than empty; the
            // sets are copies, so duplicate entries collapse.
            if (eventsToMatch != null)
                _eventsToMatch = new HashSet<string>(eventsToMatch);
            if (sourcesToMatch != null)
                _sourcesToMatch = new HashSet<Guid>(sourcesToMatch);
            _timeProfileIds = timeProfileIds;
            _eventActions = eventActions;
        }
        private Guid _id = Guid.NewGuid();
        private HashSet<string> _eventsToMatch;
        private HashSet<Guid> _sourcesToMatch;
        private ICollection<Guid> _timeProfileIds;
        private ICollection<EventRuleActionBase> _eventActions;
        public Guid Id { get { return _id; } }
        public HashSet<string> EventsToMatch { get { return _eventsToMatch; } }
        public HashSet<Guid> SourcesToMatch { get { return _sourcesToMatch; } }
        public ICollection<Guid> TimeProfileIds { get { return _timeProfileIds; } }
        public ICollection<EventRuleActionBase> EventActions { get { return _eventActions; } }

        /// <summary>
        /// The base version returns true for any event.
        /// </summary>
        public virtual bool Evaluate(BaseEvent baseEvent)
        {
            return true;
        }

        public virtual void Execute(BaseEvent baseEvent)
        {
            foreach (var action in EventActions)
            {
                var f = Task.Factory.StartNew(() => action.Execute(baseEvent));
            }
        }

        /// <summary>
        /// Compares only the per-instance Guid, so two rules built from identical arguments are
        /// still unequal.
        /// </summary>
        public bool Equals(EventRule other)
        {
            return Id.Equals(other.Id);
        }
    }
}
