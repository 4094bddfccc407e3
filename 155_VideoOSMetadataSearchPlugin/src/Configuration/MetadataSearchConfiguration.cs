/*
 * Immutable holder of the three configuration lists: categories, the namespace prefixes that XPath
 * paths may use, and the object definitions that drive frame parsing. Each list must be non-null
 * but may be empty, and the sequences are stored as given.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.MetadataSearch.Plugin.Configuration
{
    class MetadataSearchConfiguration : IMetadataSearchConfiguration
    {
        public IEnumerable<MetadataCategory> Categories { get; }
        public IEnumerable<MetadataSearchNamespace> PathNamespaces { get; }
        public IEnumerable<MetadataObjectDefinition> ObjectDefinitions { get; }

        public MetadataSearchConfiguration(IEnumerable<MetadataCategory> categories, IEnumerable<MetadataSearchNamespace> pathNamespaces, IEnumerable<MetadataObjectDefinition> objectDefinitions)
        {
            Categories = categories ?? throw new ArgumentNullException(nameof(categories));
            PathNamespaces = pathNamespaces ?? throw new ArgumentNullException(nameof(pathNamespaces));
            ObjectDefinitions = objectDefinitions ?? throw new ArgumentNullException(nameof(objectDefinitions));
        }
    }
}
