using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represents an individual metadata property.
    /// </summary>
    [EntityNameAttribute("MetadataProperty")]
    public class MetadataProperty : VmoObjectGuidBased
    {
        /// <summary>
        /// Read-only entity. Values come from the repository, and the type has no Update.
        /// </summary>
        internal MetadataProperty(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories,bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name
        {
            get
            {
                return GetPropertyValue<string>("Name");
            }
        }

        /// <summary>
        /// Refreshes this instance of the MetadataProperty.<br />
        /// If it has been changed on server, since the instance was created,
        /// any changes to properties on client side will be cleared.
        /// </summary>
        /// <exception cref="VmoException">MetadataProperty has not been created on server</exception>
        public void Refresh()
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v20_2);
            // Reached only after the existence check and the v20_2 version check have passed.
            Repository.RefreshObject(InternalId, false, false);
        }
    }
}
