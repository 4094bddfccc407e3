/*
 * Pairs an XPath ObjectRoot, which selects object nodes in a frame, with the property definitions
 * read from each such node; a null, empty or whitespace root throws ArgumentNullException.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.MetadataSearch.Plugin.Configuration
{
    class MetadataObjectDefinition
    {
        public string ObjectRoot { get; private set; }
        public IEnumerable<MetadataPropertyDefinition> Properties { get; private set; }

        public MetadataObjectDefinition(string objectRoot, IEnumerable<MetadataPropertyDefinition> properties)
        {
            if (string.IsNullOrWhiteSpace(objectRoot))
                throw new ArgumentNullException(nameof(objectRoot));

            ObjectRoot = objectRoot;
            Properties = properties ?? throw new ArgumentNullException(nameof(properties));
        }
    }
}
