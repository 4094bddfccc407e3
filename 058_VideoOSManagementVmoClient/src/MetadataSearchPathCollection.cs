// ReSharper disable once CheckNamespace
namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Collection of MetadataSearchPath
    /// </summary>
    public class MetadataSearchPathCollection : VmoObjectGuidBasedCollection<MetadataSearchPath>
    {
        /// <summary>
        /// Passes a new delegate over loadSearchPaths.Invoke to the base, so the base calls the
        /// given loader through it; a null loadSearchPaths throws during construction.
        /// </summary>
        internal MetadataSearchPathCollection(VmoCollection<MetadataSearchPath>.LoadMethod loadSearchPaths,
            VmoObject parent, bool isInitialized)
            : base(loadSearchPaths.Invoke, parent, isInitialized)
        {
        }
    }
}
