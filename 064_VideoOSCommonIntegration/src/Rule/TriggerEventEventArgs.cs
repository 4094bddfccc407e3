using System;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Arguments for <see cref="TriggerEvent" /> events.
    /// </summary>
    public class TriggerEventEventArgs : EventArgs
    {
        /// <summary>
        /// The <see cref="TriggerEvent" /> related to the event.
        /// </summary>
        public TriggerEvent TriggerEvent;

        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerEventEventArgs" /> class.
        /// </summary>
        /// <param name="triggerEvent">The <see cref="TriggerEvent" /> related to the event.</param>
        public TriggerEventEventArgs(TriggerEvent triggerEvent)
        {
            // Stored as given, so it may be null; the field is public and can be reassigned later
            // by any handler.
            this.TriggerEvent = triggerEvent;
        }
    }
}
