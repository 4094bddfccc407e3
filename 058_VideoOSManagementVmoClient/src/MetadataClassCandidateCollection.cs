// ReSharper disable once CheckNamespace
namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Collection of MetadataClassCandidate
    /// </summary>
    public class MetadataClassCandidateCollection : VmoObjectGuidBasedCollection<MetadataClassCandidate>
    {
        /// <summary>
        /// Only passes the loader, parent and initialized flag into the base class, and all
        /// collection behaviour is inherited; a null loader makes construction throw.
        /// </summary>
        internal MetadataClassCandidateCollection(VmoCollection<MetadataClassCandidate>.LoadMethod loadClassCandidates,
            VmoObject parent, bool isInitialized)
            : base(loadClassCandidates.Invoke, parent, isInitialized)
        {
        }
    }
}
