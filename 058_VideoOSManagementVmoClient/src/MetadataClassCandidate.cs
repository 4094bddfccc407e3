using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represents a FQ type that have not yet been classified for a metadata search.<br />
    /// Basically the same as a RuleFilterCandidate, but without rule and evaluation specifics.
    /// </summary>
    [EntityNameAttribute("MetadataClassCandidate")]
    public class MetadataClassCandidate : VmoObjectGuidBased
    {
        /// <summary>
        /// The constructor is internal, so instances are made inside this assembly only, from
        /// repository data.
        /// </summary>
        internal MetadataClassCandidate(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories ,bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
        }

        /// <summary>
        /// Gets the name of the class candidate.
        /// </summary>
        public string Name
        {
            get
            {
                // Read-only. The type has no setter and no Update, so a candidate's name cannot be
                // changed from here.
                return GetPropertyValue<string>("Name");
            }
        }

        /// <summary>
        /// Refreshes this instance of the MetadataClassCandidate.<br />
        /// If it has been changed on server, since the instance was created,
        /// any changes to properties on client side will be cleared.
        /// </summary>
        /// <exception cref="VmoException">MetadataClassCandidate has not been created on server</exception>
        public void Refresh()
        {
            // The same guards as the other metadata types: the object must exist on the server,
            // and the server must be v20_2 or later.
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v20_2);
            Repository.RefreshObject(InternalId, false, false);
        }
    }
}
