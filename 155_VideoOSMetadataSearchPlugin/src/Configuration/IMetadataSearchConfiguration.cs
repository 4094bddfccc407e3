/*
 * Read-only view of the search configuration: categories, the namespace prefixes for XPath paths,
 * and the object definitions.
 */
using System.Collections.Generic;

namespace VideoOS.MetadataSearch.Plugin.Configuration
{
    interface IMetadataSearchConfiguration
    {
        IEnumerable<MetadataCategory> Categories { get; }
        IEnumerable<MetadataSearchNamespace> PathNamespaces { get; }
        IEnumerable<MetadataObjectDefinition> ObjectDefinitions { get; }
    }
}
