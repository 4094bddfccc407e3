/*
 * Names one property and the XPath SearchPath that reads its values relative to an object node.
 * All three values must be set, and whitespace-only text throws ArgumentNullException. Definitions
 * that share a PropertyName have their values merged during parsing.
 */
using System;

namespace VideoOS.MetadataSearch.Plugin.Configuration
{
    class MetadataPropertyDefinition
    {
        public Guid ID { get; private set; }
        public string PropertyName { get; private set; }
        public string SearchPath { get; private set; }

        public MetadataPropertyDefinition(Guid id, string propertyName, string searchPath)
        {
            if (id == default(Guid))
                throw new ArgumentException("ID is an empty GUID", nameof(id));

            if (string.IsNullOrWhiteSpace(propertyName))
                throw new ArgumentNullException(nameof(propertyName));

            if (string.IsNullOrWhiteSpace(searchPath))
                throw new ArgumentNullException(nameof(searchPath));

            ID = id;
            PropertyName = propertyName;
            SearchPath = searchPath;
        }
    }
}
