using VideoOS.Analytics.Events.Settings;
using VideoOS.Platform;

using System;

namespace VideoOS.Analytics.Events.Admin
{
    /// <summary>
    /// Analytic event item class.
    /// </summary>
    public class AnalyticsEventItem : BaseItem, IAnalyticsEvent
    {
        /// <summary>
        /// Creates a new instance of the class.
        /// </summary>
        public AnalyticsEventItem() : base()
        {
        }

        /// <summary>
        /// Creates a new instance of the class with a specified <see cref="VideoOS.Platform.Item"/>.
        /// </summary>
        /// <param name="item">Item to use.</param>
        public AnalyticsEventItem(Item item) : base(item)
        {
        }

        /// <summary>
        /// Create a new instance of the class with the specified <see cref="VideoOS.Platform.FQID"/>.
        /// </summary>
        /// <param name="fqid"><see cref="VideoOS.Platform.FQID"/> to use.</param>
        public AnalyticsEventItem(FQID fqid) : base(new Item(fqid, string.Empty))
        {
        }

        /// <inheritdoc/>
        public virtual string Description
        {
            // Stored under the interface member name, so the same key is used wherever the
            // description is read through the property bag.
            get { return GetPropertyString(nameof(IAnalyticsEvent.Description)); }
            set { SetProperty(nameof(IAnalyticsEvent.Description), value); }
        }

        /// <inheritdoc/>
        public virtual Guid Id { get { return FQID.ObjectId; } set { FQID.ObjectId = value; } }
    }
}
