namespace VideoOS.Management.Common
{
    /// <summary>
    /// Represents a single filter of an event definition source.
    /// </summary>
    public class EventSourceFilter
    {
        /// <summary>
        /// Gets or sets the type of the filter.
        /// </summary>
        /// <value>The type of the filter.</value>
        public EventSource.FilterTypes FilterType { get; set; }

        /// <summary>
        /// Gets or sets the filter value.
        /// </summary>
        /// <value>The filter value.</value>
        public string Value { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventSourceFilter"/> class with an empty value.
        /// </summary>
        /// <param name="filterType">The type of the filter.</param>
        public EventSourceFilter(EventSource.FilterTypes filterType)
            : this(filterType, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventSourceFilter"/> class.
        /// </summary>
        /// <param name="filterType">The type of the filter.</param>
        /// <param name="value">The filter value.</param>
        public EventSourceFilter(EventSource.FilterTypes filterType, string value)
        {
            FilterType = filterType;
            Value = value;
        }
    }
}
