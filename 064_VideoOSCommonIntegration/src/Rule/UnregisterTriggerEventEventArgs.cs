using System;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Arguments for <see cref="UnregisterTriggerEvent" /> events.
    /// </summary>
    public class UnregisterTriggerEventEventArgs : EventArgs
    {
        /// <summary>
        /// The <see cref="UnregisterTriggerEvent" /> related to the event.
        /// </summary>
        public UnregisterTriggerEvent UnregisterTriggerEvent;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnregisterTriggerEventEventArgs" /> class.
        /// </summary>
        /// <param name="unregisterTriggerEvent">The <see cref="UnregisterTriggerEvent" /> related to the event.</param>
        public UnregisterTriggerEventEventArgs(UnregisterTriggerEvent unregisterTriggerEvent)
        {
            // Stored without a null check; the field is public and writable, so a handler can
            // replace it after construction.
            this.UnregisterTriggerEvent = unregisterTriggerEvent;
        }
    }
}
