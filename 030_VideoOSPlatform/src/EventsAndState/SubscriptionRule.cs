using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.EventsAndState
{
    /// <summary>
    /// A subscription rule to subscribe for events.
    /// </summary>
    public class SubscriptionRule
    {
        /// <summary>
        /// Creates a subscription rule to specifiy which events to subscribe for.
        /// </summary>
        /// <param name="Modifier">The operator to apply to subscription rule details. </param>
        /// <param name="ResourceTypes">The resource types to subscribe for, or <see cref="VideoOS.Platform.EventsAndState.ResourceTypes.Any"/> for all.</param>
        /// <param name="SourceIds">The event source IDs to subscribe for, or <see cref="VideoOS.Platform.EventsAndState.SourceIds.Any"/> for all.</param>
        /// <param name="EventTypes">The event/state types to subscribe for, or <see cref="VideoOS.Platform.EventsAndState.EventTypes.Any"/> for all.</param>
        public SubscriptionRule(Modifier Modifier, ResourceTypes ResourceTypes, SourceIds SourceIds, EventTypes EventTypes)
        {
            this.Modifier = Modifier;
            this.ResourceTypes = ResourceTypes;
            this.SourceIds = SourceIds;
            this.EventTypes = EventTypes;
        }

        /// <summary>
        /// The modifier to apply to the other subscription rule.
        /// </summary>
        public Modifier Modifier { get; }

        /// <summary>
        /// The resource types to subscribe for, or <see cref="VideoOS.Platform.EventsAndState.ResourceTypes.Any"/> for all.
        /// </summary>
        public ResourceTypes ResourceTypes { get; }

        /// <summary>
        /// The event source IDs to subscribe for, or <see cref="VideoOS.Platform.EventsAndState.SourceIds.Any"/> for all.
        /// </summary>
        public SourceIds SourceIds { get; }

        /// <summary>
        /// The event/state types to subscribe for, or <see cref="VideoOS.Platform.EventsAndState.EventTypes.Any"/> for all.
        /// </summary>
        public EventTypes EventTypes { get; }
    }

    /// <summary>
    /// Represents the source IDs of a subscription.
    /// </summary>
    public class SourceIds : InternalSpecifier<Guid>
    {
        /// <summary>
        /// Only used for the Any singleton, which leaves Ids null so that IsAny is true.
        /// </summary>
        private SourceIds()
        {
        }

        /// <summary>
        /// Represents any source ID - used to subscribe events from all sources.
        /// </summary>
        public static SourceIds Any { get; } = new SourceIds();

        /// <summary>
        /// Creates a new <see cref="SourceIds"/> instance with a given set of source IDs.
        /// </summary>
        /// <param name="ids">A non-empty enumerable IDs.</param>
        public SourceIds(IEnumerable<Guid> ids) : base(ids)
        {
        }
    }

    /// <summary>
    /// Represents the event types of a subscription.
    /// </summary>
    public class EventTypes : InternalSpecifier<Guid>
    {
        /// <summary>
        /// Only used for the Any singleton, which leaves Ids null so that IsAny is true.
        /// </summary>
        private EventTypes()
        {
        }

        /// <summary>
        /// Represents any event type - used to subscribe to all events.
        /// </summary>
        public static EventTypes Any { get; } = new EventTypes();


        /// <summary>
        /// Creates a new <see cref="EventTypes"/> instance with a given set of event IDs.
        /// </summary>
        /// <param name="ids">A non-empty enumerable IDs.</param>
        public EventTypes(IEnumerable<Guid> ids) : base(ids)
        {
        }
    }

    /// <summary>
    /// Represents the resource types of a subscription.
    /// </summary>
    public class ResourceTypes : InternalSpecifier<string>
    {
        /// <summary>
        /// Only used for the Any singleton, which leaves Ids null so that IsAny is true.
        /// </summary>
        private ResourceTypes()
        {
        }

        /// <summary>
        /// Represents any resource type - used to subscribe to all resource types.
        /// </summary>
        public static ResourceTypes Any { get; } = new ResourceTypes();

        /// <summary>
        /// Creates a new <see cref="ResourceTypes"/> instance with a given set of resource types.
        /// </summary>
        /// <param name="ids">A non-empty enumerable resource types.</param>
        public ResourceTypes(IEnumerable<string> ids) : base(ids)
        {
        }
    }

    /// <summary>
    /// Represents a specification of source IDs, event IDs or resource types.
    /// </summary>
    /// <typeparam name="T">A type of ID.</typeparam>
    public abstract class InternalSpecifier<T>
    {
        /// <summary>
        /// The empty constructor.
        /// </summary>
        protected InternalSpecifier()
        {
        }

        /// <summary>
        /// The event IDs.
        /// </summary>
        public IEnumerable<T> Ids { get; }

        /// <summary>
        /// Returns true if the given set of IDs are a wildcard (any).
        /// </summary>
        public bool IsAny => Ids == null;

        /// <summary>
        /// Creates a new <see cref="InternalSpecifier{T}"/> instance with a given set of event IDs.
        /// </summary>
        /// <param name="ids">A non-empty enumerable event IDs.</param>
        protected InternalSpecifier(IEnumerable<T> ids)
        {
            // Null or empty input is rejected because a null Ids means "any". Accepting an empty
            // list would leave no way to tell an empty selection from a wildcard. Any() enumerates
            // the sequence once here, and it is enumerated again later when Ids is read.
            if (ids == null || !ids.Any())
            {
                throw new ArgumentException($"{nameof(ids)}. The collection must contain at least one element");
            }

            // The sequence is stored without copying, so a lazy query is evaluated again each time
            // Ids is enumerated.
            Ids = ids;
        }
    }
}
