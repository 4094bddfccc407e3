using System;
using System.Drawing;
using VideoOS.Platform;

namespace VideoOS.SearchAgents.Shared
{
    /// <summary>
    /// This class represents a region selection in <see cref="SmartSearchFilterValue"/>.
    /// </summary>
    public class SmartSearchRegionSelection
    {
        private string _mask;
        private int _threshold;

        /// <summary>
        /// Gets or sets the item (camera or Smart Search event source).
        /// </summary>
        /// <value>
        /// The camera or event.
        /// </value>
        public Item Item { get; set; }
        /// <summary>
        /// Gets or sets the size of the mask.
        /// </summary>
        /// <value>
        /// The size.
        /// </value>
        public Size Size { get; set; }
        /// <summary>
        /// Gets or sets the mask (formatted as a bit mask string).
        /// </summary>
        /// <value>
        /// The mask.
        /// </value>
        public string Mask
        {
            // Changed is raised only when the value actually differs, so assigning the same mask
            // does not notify the owning filter.
            get => _mask;
            set
            {
                if (Equals(_mask, value))
                    return;

                _mask = value;
                FireChangedEvent();
            }
        }
        /// <summary>
        /// Gets or sets the threshold.
        /// </summary>
        /// <value>
        /// The threshold.
        /// </value>
        public int Threshold
        {
            get => _threshold;
            set
            {
                // Same rule as Mask: setting an unchanged threshold raises no event.
                if (Equals(_threshold, value))
                    return;

                _threshold = value;
                FireChangedEvent();
            }
        }
        /// <summary>
        /// Internal so only the owning filter subscribes; it hooks this when the selection is added
        /// to its collection.
        /// </summary>
        internal event EventHandler Changed;

        private void FireChangedEvent()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
