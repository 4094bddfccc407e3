/*
 * Builds a name-keyed lookup of CapabilityDefinition wrappers over one schema capabilitiesType.
 * The constructor wraps each schema capability in array order, sharing the main definition and
 * parent element with every wrapper. FindByTypeReferenceId turns a Guid into type names through
 * the main definition, asks the schema element for the matching capability, and returns the
 * wrapper stored under that capability's name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.Common.Definition.Schema;

namespace VideoOS.Common.Definition
{
    /// <summary>
    /// Exposes a collection of capabilities
    /// </summary>
    public class CapabilitiesCollection : KeyedCollection<string, CapabilityDefinition>
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Not disposable")]
        private MainDefinition mainDefinition;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Not disposable")]
        private capabilitiesType capabilities;

        /// <summary>
        /// Constructor
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public CapabilitiesCollection(MainDefinition mainDefinition, capabilitiesType capabilities)
        {
            this.mainDefinition = mainDefinition;
            this.capabilities = capabilities;

            // A null capabilities element or a null capability array leaves the collection empty
            // rather than failing.
            if (this.capabilities != null)
                if (this.capabilities.capability != null)
                    foreach (capabilityType capability in this.capabilities.capability)
                        Add(new CapabilityDefinition(this.mainDefinition, this.capabilities, capability));
        }

        /// <summary>
        /// Names are the keys, so two capabilities with the same name make Add throw in the
        /// constructor.
        /// </summary>
        protected override string GetKeyForItem(CapabilityDefinition item)
        {
            return item.Name;
        }

        /// <summary>
        /// Find capability by type referenceid
        /// </summary>
        /// <param name="referenceId">Guid as defined in vendor xml</param>
        /// <returns>Capability if what was tried is found, otherwise null</returns>
        public CapabilityDefinition FindByTypeReferenceId(Guid referenceId)
        {
            // The Guid is formatted with ToString(), which gives lowercase hex with hyphens.
            string[] typeNames = mainDefinition.Base.FindTypeNamesByReferenceId(referenceId.ToString());

            if (capabilities == null)
                return null;

            capabilityType capability = capabilities.FindCapabilityByTypeNames(typeNames);

            if (capability == null)
                return null;

            // The indexer throws when the schema capability has no wrapper here; that case is
            // reported as null, like the other misses.
            try
            {
                return this[capability.name];
            }
            catch (KeyNotFoundException)
            {
                return null;
            }
        }
    }

}
