using System;

using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// A child MeltaLio site configured on this site
    /// </summary>
    [EntityName("ChildSite")]
    public class ChildSite : Site
    {
        #region constructor
        internal ChildSite(
            string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations,
            IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            // Child sites are loaded lazily through LoadChildSites, which makes the hierarchy
            // recursive.
            ChildSites = new ChildSiteCollection(LoadChildSites, this, isInitialized);
        }
        #endregion

        /// <summary>
        /// Gets time of when the site was marked as inconsistent
        /// </summary>
        public DateTime MarkedInconsistent { get { return GetPropertyValue<DateTime>("MarkedInconsistent"); } }

        /// <summary>
        /// Call to set mark ChildsSite for inconsistent
        /// </summary>
        public void SetMarkInconsistent()
        {
            ThrowIfNotCreatedOrDeleted();

            // Refresh is needed afterwards so MarkedInconsistent and IsInconsistent reflect the
            // server's new mark.
            Repositories.ServerCommunication.MarkChildSiteInconsistent(InternalId);
            Refresh();
        }

        /// <summary>
        /// Gets if site is inconsistent
        /// </summary>
        public bool IsInconsistent { get { return LastConfirmedHandshake < MarkedInconsistent; } }

        /// <summary>
        /// Gets the child sites of this site
        /// </summary>
        public ChildSiteCollection ChildSites { get; private set; }

        public string ParentSiteId { get { return GetPropertyValue<string>("MasterSiteId"); } }

        /// <summary>
        /// Gets the parent site (null if this site doesn't have a parent [=mastersite])
        /// </summary>
        public ChildSite ParentSite { get { return string.IsNullOrEmpty(ParentSiteId) ? null : GetObjectById<ChildSite>(ParentSiteId); } }

        /// <summary>
        /// Gets the management server on the child site
        /// </summary>
        public ManagementServer ManagementServer
        {
            get
            {
                // Fetched by a fixed id, so it assumes that id is the same on every child site.
                return GetObjectById<ManagementServer>("909749AE-88C4-4780-A381-383D691E98FA");
            }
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

            // Refresh runs after synchronizing so cached properties show the result.
            Repositories.ServerCommunication.SynchronizeSite(InternalId);
            Refresh();
        }

        private ChildSite[] LoadChildSites(bool refreshCachedObjects)
        {
            // Loads the sites whose parent is this site's Id. The flag controls whether cached
            // objects are reloaded.
            return Repositories.GetObjectsByParentId<ChildSite, ChildSite>(Id, refreshCachedObjects);
        }
    }

    /// <summary>
    /// Collection of child sites
    /// </summary>
    public class ChildSiteCollection : VmoObjectGuidBasedCollection<ChildSite>
    {
        internal ChildSiteCollection(VmoCollection<ChildSite>.LoadMethod loadMethod, VmoObject parent, bool isInitialized) : base(new Func<bool, ChildSite[]>(loadMethod.Invoke), parent, isInitialized)
        {
        }
    }
}
