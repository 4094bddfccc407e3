using System;

namespace C5
{
    /// <summary>
    /// The types of events a collection can raise.
    /// </summary>
    [Flags]
    public enum EventTypeEnum
    {
        /// <summary>
        /// No event.
        /// </summary>
        None = 0,
        /// <summary>
        /// The collection changed.
        /// </summary>
        Changed = 1,
        /// <summary>
        /// The collection was cleared.
        /// </summary>
        Cleared = 2,
        /// <summary>
        /// Items were added.
        /// </summary>
        Added = 4,
        /// <summary>
        /// Items were removed.
        /// </summary>
        Removed = 8,
        /// <summary>
        /// Changed, Cleared, Added and Removed.
        /// </summary>
        Basic = 15,
        /// <summary>
        /// An item was inserted at a position.
        /// </summary>
        Inserted = 16,
        /// <summary>
        /// An item was removed at a position.
        /// </summary>
        RemovedAt = 32,
        /// <summary>
        /// All events.
        /// </summary>
        All = 63
    }
}
