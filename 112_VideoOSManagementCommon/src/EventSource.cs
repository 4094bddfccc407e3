using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.XPath;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Represents a event defition source as an object instead of xml.
    /// </summary>
    public class EventSource
    {
        #region Public Enums        
        /// <summary>
        /// Represents a event filter type, refers to "//Server/EventType/Sources/Source/Filters/Filter/type".
        /// </summary>       
        [Flags]
        public enum FilterTypes
        {
            /// <summary>
            /// None is returned when there are no filters specified
            /// </summary>
            None = 0,

            /// <summary>
            /// Ptz is returned when a Ptz filter is specified
            /// </summary>
            Ptz = 1,

            /// <summary>
            /// DRARIVEL is returned when a DRARIVEL filter is specified
            /// </summary>
            DRARIVEL = 2
        }        
        #endregion

        #region Public Properties        
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public string Type { get; set; }

        /// <summary>
        /// Gets the filters.
        /// </summary>
        /// <value>The filters.</value>
        public Collection<EventSourceFilter> Filters { get; private set; }

        /// <summary>
        /// Gets or sets the filter.
        /// </summary>
        /// <value>The filter.</value>
        public FilterTypes Filter
        {
            // The flags of all filters are ORed together, so a Ptz filter plus a DRARIVEL filter gives
            // 3. An empty collection gives None.
            get
            {
                return Filters.Select(f => f.FilterType).Aggregate(FilterTypes.None, (f1, f2) => f1 | f2);
            }

            // Replaces every existing filter with one empty-valued filter per flag that is set.
            // Values already on filters are lost, and setting None leaves an empty collection.
            set
            {
                // Enum.GetValues is used so that any flag added to the enum is picked up without
                // changing this code.
                Filters = new Collection<EventSourceFilter>(Enum.GetValues(typeof(FilterTypes)).Cast<FilterTypes>().Where(f =>f!= FilterTypes.None && value.HasFlag(f)).Select(f => new EventSourceFilter(f)).ToArray());
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="EventSource"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        public EventSource(string type)
            : this(type, FilterTypes.None)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventSource"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="filter">The filter.</param>
        public EventSource(string type, FilterTypes filter)
        {
            Type = type;
            Filter = filter;
        }

        /// <summary>
        /// Filters are kept as passed, values included. A null params array would make the
        /// Collection constructor throw ArgumentNullException.
        /// </summary>
        public EventSource(string type, params EventSourceFilter[] filters)
        {
            Type = type;
            Filters = new Collection<EventSourceFilter>(filters);
        }
    }
}
