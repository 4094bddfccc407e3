using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Links a meta data property to a position in a meta data object definition.
    /// </summary>
    [EntityNameAttribute("MetadataSearchPath")]
    public class MetadataSearchPath : VmoObjectGuidBased
    {
        internal MetadataSearchPath(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
        }

        /// <summary>
        /// Gets the property.
        /// </summary>
        public MetadataProperty Property
        {
            get
            {
                // Only the ID is stored. Each read resolves it again through GetObjectById, so no
                // MetadataProperty instance is kept here.
                string propertyId = GetPropertyValue<string>("PropertyId");
                return GetObjectById<MetadataProperty>(propertyId);
            }
        }

        /// <summary>
        /// Gets the path.
        /// </summary>
        public string Path
        {
            // The backing key is "SearchPath", not "Path". Renaming the public property must not
            // change the key string.
            get { return GetPropertyValue<string>("SearchPath"); }
        }

        /// <summary>
        /// Gets the object definition ID.
        /// </summary>
        internal string ObjectDefinitionId
        {
            get
            {
                // Internal only. Callers outside the assembly reach the definition's paths through
                // MetadataObjectDefinition.SearchPaths.
                return GetPropertyValue<string>("ObjectDefinitionId");
            }
        }

        /// <summary>
        /// Refreshes this instance of the MetadataSearchPath.<br />
        /// If it has been changed on server, since the instance was created,
        /// any changes to properties on client side will be cleared.
        /// </summary>
        /// <exception cref="VmoException">MetadataSearchPath has not been created on server</exception>
        public void Refresh()
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v20_2);
            // Needs a created object on a v20_2 or later server.
            Repository.RefreshObject(InternalId, false, false);
        }
    }
}
