/*
 * Configuration of one filter: a non-empty ID, whether it is visible, and the metadata property
 * names it covers, which MetadataCategory gathers from visible filters into the search predicate.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.MetadataSearch.Plugin.Configuration
{
    class MetadataFilter
    {
        public Guid ID { get; private set; }
        public bool Visibility { get; private set; }
        public IEnumerable<string> PropertyNames { get; }

        public MetadataFilter(Guid id, bool visibility, IEnumerable<string> propertyNames)
        {
            if (id == default(Guid))
                throw new ArgumentException("ID is an empty GUID", nameof(id));

            ID = id;
            Visibility = visibility;
            PropertyNames = propertyNames ?? throw new ArgumentNullException(nameof(propertyNames));
        }
    }
}
