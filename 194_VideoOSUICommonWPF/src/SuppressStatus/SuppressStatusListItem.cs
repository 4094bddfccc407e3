using System;

namespace VideoOS.UI.Common.WPF.SuppressStatus
{
    /// <summary>
    /// An item defining a Suppress Status item.
    /// </summary>
    public class SuppressStatusListItem
    {
        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        /// <value>
        /// The comment.
        /// </value>
        public string Comment { get; set; }

        /// <summary>
        /// Gets or sets the unique id for this item.
        /// </summary>
        /// <value>
        /// The unique id.
        /// </value>
        public Guid SuppressStatusItemId { get; set; }

        /// <summary>
        /// Gets or sets the id for the source related to this item.
        /// </summary>
        /// <value>
        /// The source id.
        /// </value>
        public Guid SourceId { get; set; }

        /// <summary>
        /// Gets or sets the name of the source associated with this item.
        /// </summary>
        /// <value>
        /// The name of the source.
        /// </value>
        public string SourceName { get; set; }

        /// <summary>
        /// Gets or sets the time (UTC) for the suppress status item.
        /// </summary>
        /// <value>
        /// The time (UTC).
        /// </value>
        public DateTime Time { get; set; }
    }
}
