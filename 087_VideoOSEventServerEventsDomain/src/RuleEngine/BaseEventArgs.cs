using System;
using System.Collections.Generic;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Events.Domain.RuleEngine
{
    /// <summary>
    /// Provides event arguments holding a <see cref="BaseEvent" />
    /// </summary>
    public class BaseEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the base event.
        /// </summary>
        /// <value>
        /// The base event.
        /// </value>
        public ICollection<BaseEvent> BaseEvents { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseEventArgs"/> class.
        /// </summary>
        /// <param name="baseEvents">The base event.</param>
        public BaseEventArgs(ICollection<BaseEvent> baseEvents)
        {
            // The collection is stored as passed, so handlers see the same instance the processor
            // has already updated; an empty or null collection is kept as is.
            BaseEvents = baseEvents;
        }
    }
}
