// ReSharper disable once CheckNamespace
namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Collection of MetadataCategory
    /// </summary>
    public class MetadataCategoryCollection : VmoObjectGuidBasedCollection<MetadataCategory>
    {
        /// <summary>
        /// Hands the base collection a new delegate bound to the loader's Invoke rather than the
        /// loader itself; a null loader throws here, before the base constructor runs.
        /// </summary>
        internal MetadataCategoryCollection(VmoCollection<MetadataCategory>.LoadMethod loadCategories,
            VmoObject parent, bool isInitialized)
            : base(loadCategories.Invoke, parent, isInitialized)
        {
        }
    }
}
