// ReSharper disable once CheckNamespace
namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Collection of MetadataFilter
    /// </summary>
    public class MetadataFilterCollection : VmoObjectGuidBasedCollection<MetadataFilter>
    {
        /// <summary>
        /// A null filter loader fails here, because binding its Invoke to the base delegate needs
        /// an instance.
        /// </summary>
        internal MetadataFilterCollection(VmoCollection<MetadataFilter>.LoadMethod loadFilters, VmoObject parent,
            bool isInitialized)
            : base(loadFilters.Invoke, parent, isInitialized)
        {
        }
    }
}
