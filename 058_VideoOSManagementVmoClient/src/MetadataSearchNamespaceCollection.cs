/*
 * Provides a GUID-keyed collection of MetadataSearchNamespace items owned by a parent object. The
 * whole class carries an Obsolete attribute, so any use of it raises a compiler warning.
 */
using System;

// ReSharper disable once CheckNamespace
namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Collection of MetadataSearchNamespace
    /// </summary>
    [Obsolete("Metadata search namespaces are not used anymore. Query methods on this class will return null or empty arrays. We are keeping the method for backwards compatibility reasons.")]
    public class MetadataSearchNamespaceCollection : VmoObjectGuidBasedCollection<MetadataSearchNamespace>
    {
        /// <summary>
        /// Like the other collections here, it only forwards a wrapped loader, the parent and the
        /// flag; a null loader throws here.
        /// </summary>
        internal MetadataSearchNamespaceCollection(VmoCollection<MetadataSearchNamespace>.LoadMethod loadNamespaces,
            VmoObject parent, bool isInitialized)
            : base(loadNamespaces.Invoke, parent, isInitialized)
        {
        }
    }
}
