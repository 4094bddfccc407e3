using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Master MeltaLio site configured on this site
    /// </summary>
    [EntityName("MasterSite")]
    public class MasterSite : Site
    {
        internal MasterSite(
            string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations,
            IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
        }

        /// <summary>
        /// Sends an authentication request to the master site
        /// </summary>
        public void Authorize()
        {
            ThrowIfNotCreatedOrDeleted();
            // Throws unless the site exists on the server and has not been deleted.
            GenericRepositoryFunctions.AuthorizeMasterSite(Repositories, this);
        }
        /// <summary>
        /// Refresh with latest information from server
        /// </summary>
        public void Refresh()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.RefreshObject(InternalId, false, false);
        }

        /// <summary>
        /// Call to synchronize
        /// </summary>
        public void Synchronize()
        {
            ThrowIfNotCreatedOrDeleted();

            // Refresh runs after synchronizing so the cached properties are up to date.
            Repositories.ServerCommunication.SynchronizeSite(InternalId);
            Refresh();
        }
    }
}
