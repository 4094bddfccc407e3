using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VideoOS.Common.Integration.Definition
{
    /// <summary>
    /// Represents a collection of MetadataItemDefinition objects that can be indexed by MetadataItemHwid.
    /// </summary>
    public class MetadataItemDefinitionCollection : KeyedCollection<MetadataItemHwid, MetadataItemDefinition>
    {
        /// <summary>
        /// Initializes a new instance of the MetadataItemDefinitionCollection class.
        /// </summary>
        public MetadataItemDefinitionCollection()
        { }

        /// <summary>
        /// Extracts the MetadataItemHwid key value from the specified metadata item definition.
        /// </summary>
        /// <param name="item">The MetadataItemDefinition from which to extract the MetadataItemHwid.</param>
        /// <returns>The MetadataItemHwid key value stored in the specified MetadataItemDefinition.</returns>
        protected override MetadataItemHwid GetKeyForItem(MetadataItemDefinition item)
        {
            // A null item cannot be keyed, so adding one fails here.
            if (item == null)
                throw new System.ArgumentNullException("item");
            return item.Hwid;
        }

        /// <summary>
        /// Finds the MetadataItemDefinition that matches the specified reference id.
        /// </summary>
        /// <param name="referenceId">The reference id.</param>
        /// <returns>The MetadataItemDefinition that matches the specified reference id, or null if none matches.</returns>
        public MetadataItemDefinition FindByReferenceId(Guid referenceId)
        {
            // Linear scan; the first match in insertion order is returned when reference ids
            // repeat.
            foreach (MetadataItemDefinition item in this)
                if (item.ReferenceId == referenceId)
                    return item;
            return null;
        }

        /// <summary>
        /// Attempts to get the MetadataItemDefinition associated with the specified hash value.
        /// </summary>
        /// <param name="hwid">MetadataItemHwid key whose value to get.</param>
        /// <param name="value">When this method returns value, contains the MetadataItemDefinition associated with the specified key, if the hwid is found; otherwise, the default value.</param>
        /// <returns>true if this collection contains an element with the specified key; otherwise, false.</returns>
        public bool TryGetValue(MetadataItemHwid hwid, out MetadataItemDefinition value)
        {
            // Value stays null on a miss. The exception path is costly, so prefer Contains in hot
            // loops.
            value = null;
            try
            {
                value = this[hwid];
                return true;
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                return false;
            }
        }
    }
}
