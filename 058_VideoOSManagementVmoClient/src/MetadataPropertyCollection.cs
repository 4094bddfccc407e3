// ReSharper disable once CheckNamespace
namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Collection of MetadataProperty
    /// </summary>
    public class MetadataPropertyCollection : VmoObjectGuidBasedCollection<MetadataProperty>
    {
        /// <summary>
        /// Being internal, this collection can only be created from inside this assembly; the
        /// parent and isInitialized flag reach the base unchanged, and only the loader is wrapped.
        /// </summary>
        internal MetadataPropertyCollection(VmoCollection<MetadataProperty>.LoadMethod loadProperties,
            VmoObject parent, bool isInitialized)
            : base(loadProperties.Invoke, parent, isInitialized)
        {
        }
    }
}
