using System;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Collection of slave site entities.
    /// </summary>
    public sealed class SiteCollection : SimpleVmoObjectCollectionBase<SlaveSite>
    {
        /// <summary>
        /// Gets the SlaveSite by its index.
        /// </summary>
        public new SlaveSite this[int index]
        {
            // The new modifier hides the base indexer so it returns SlaveSite, not the base type.
            get { return GetObjectByIndex(index); }
        }

        /// <summary>
        /// Gets the SlaveSite by its Guid.
        /// </summary>
        public SlaveSite this[Guid id]
        {
            // The key is built from the lower-case GUID string, while SlaveSite keys are upper
            // case; whether this lookup finds them depends on how SimpleObjectKey compares, which
            // is not shown here.
            get { return GetObjectByKey(new SimpleObjectKey(id.ToString())); }
        }

        /// <summary>
        /// Returns the parent of this site
        /// </summary>
        public VmoObject Parent
        {
            // Returns the instance passed to the constructor: a ManagementServer, or a SlaveSite
            // for child sites.
            get { return ParentInstance; }
        }


        /// <summary>
        /// Constructor for SiteCollection.
        /// </summary>
        /// <param name="parentInstance">Parent instance for the collection.</param>
        internal SiteCollection(VmoObject parentInstance)
            : base(parentInstance)
        {
        }

        /// <summary>
        /// Inherited instance method.
        /// </summary>
        /// <param name="key">Object key.</param>
        /// <param name="state">Object state.</param>
        /// <returns>New SlaveSite object.</returns>
        protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
        {
            // Creates the site from key and state only; its data contract is loaded later from the
            // server.
            return new SlaveSite(this, key, state);
        }

        /// <summary>
        /// Inherited instance method.
        /// </summary>
        /// <returns>Data contract object array.</returns>
        protected override IDataContract[] GetDataContractObjects()
        {
            // A management server is queried by its upper-cased Id; any other parent, such as a
            // parent site, is queried by its GetObjectId.
            ManagementServer mgmtSrv = Parent as ManagementServer;
            if (mgmtSrv != null)
            {
                // Casing is forced here to match the upper-case ids the SlaveSite constructors
                // use.
                return Parent.GetProxy<ManagementServerClient>().QuerySlaveSites(mgmtSrv.Id.ToString().ToUpper());
            }
            return Parent.GetProxy<ManagementServerClient>().QuerySlaveSites(Parent.GetObjectId());
        }
    }
}
