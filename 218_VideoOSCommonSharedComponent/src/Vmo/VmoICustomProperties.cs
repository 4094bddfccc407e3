using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.SharedComponent.ViewHandlingInterfaces;
using VideoOS.Management.Client;
using ICustomProperties = VideoOS.Common.SharedComponent.ViewHandlingInterfaces.ICustomProperties;

namespace VideoOS.Common.SharedComponent.Vmo
{
    /// <summary>
    /// Implementation of ICustomProperties for a VMO tree
    /// </summary>
    public class VmoICustomProperties : ICustomProperties
    {
        /// <summary>
        /// Holds the live VMO collection, so reads and writes through the wrappers act on the same
        /// server-side objects.
        /// </summary>
        private CustomPropertyCollection _customProperties;

        /// <summary>
        /// Constructor for the implementation class
        /// </summary>
        /// <param name="customProperties">CustomPropertyCollection from the VMO tree</param>
        public VmoICustomProperties(CustomPropertyCollection customProperties)
        {
            _customProperties = customProperties;
        }

        /// <summary>
        /// Check whether a custom property with the named 'key' exists
        /// </summary>
        /// <param name="propertyName">The name to check case insensitively for existance in the collection</param>
        /// <returns>True is an item with the specified key is found in the collection; false if not</returns>
        public bool Contains(string propertyName)
        {
            return _customProperties.Contains(propertyName);
        }

        /// <summary>
        /// Indexer (get) for getting a specific custom property by its key
        /// </summary>
        /// <param name="index">Key to be found</param>
        public ICustomProperty this[string index]
        {
            get
            {
                var customProperty = _customProperties[index];
                // A missing key is passed on as null instead of a wrapper around null, so callers
                // can test the result directly.
                return (customProperty == null ? null : new VmoICustomProperty(customProperty));
            }
        }

        /// <summary>
        /// Enumerate the custom properties wrapped as ICustomProperty
        /// </summary>
        /// <returns>Enumerator over the wrapped custom properties</returns>
        public IEnumerator<ICustomProperty> GetEnumerator()
        {
            // The wrappers are copied into a list first, so the returned enumerator reflects the
            // collection as it was when enumeration began.
            var idCustomProperties = new List<ICustomProperty>();
            foreach (CustomProperty customProperty in _customProperties)
            {
                idCustomProperties.Add(new VmoICustomProperty(customProperty));
            }
            return idCustomProperties.GetEnumerator();
        }

        /// <summary>
        /// The non-generic enumerator reuses the generic one, so both yield the same wrapped items.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
