using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// What a search covers: the items and the time span. The host keeps it up to date and calls
    /// <see cref="FireChangedEvent"/> when the user changes it.
    /// </summary>
    public abstract class SearchScope
    {
        /// <summary>
        /// Fired when the scope has changed.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Gets the items to search in.
        /// </summary>
        public abstract IEnumerable<Item> Items { get; protected set; }

        /// <summary>
        /// Gets the start of the time span (UTC).
        /// </summary>
        public abstract DateTime From { get; protected set; }

        /// <summary>
        /// Gets the end of the time span (UTC).
        /// </summary>
        public abstract DateTime To { get; protected set; }

        /// <summary>
        /// Tells listeners that the scope has changed.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "Naming FireXXXEvent is used to raise events in derived types.")]
        protected void FireChangedEvent()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
