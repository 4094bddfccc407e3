using System;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Failover service abstraction, use to access lists of failover recording servers and their grouping.
    /// </summary>
    public sealed class Failover : VmoObject
    {
        /// <summary>
        /// Set once in the constructor; this object is a container only.
        /// </summary>
        private ManagementServer _parent;
        private FailoverServerGroupCollection _failoverServerGroups;
        private FailoverServerCollection _failoverServers;

        /// <summary>
        /// Gets the site this instance of object collection belongs to.
        /// </summary>
        /// <value>A fully populated <see cref="VideoOS.Management.Client.ManagementServer"/> object.</value>
        public ManagementServer Parent
        {
            // Fixed by the constructor.
            get { return _parent; }
        }

        private string Id
        {
            get { return ((SimpleObjectKey)Key).Id; }
        }

        /// <summary>
        /// Gets a collection of failover recording servers.
        /// </summary>
        public FailoverServerCollection FailoverServers
        {
            get
            {
                // Created on first use and kept until Refresh discards it.
                if (_failoverServers == null)
                {
                    _failoverServers = new FailoverServerCollection(this);
                }

                return _failoverServers;
            }
        }

        /// <summary>
        /// Gets a collection of failover recording server groups.
        /// </summary>
        public FailoverServerGroupCollection FailoverServerGroups
        {
            get
            {
                if (_failoverServerGroups == null)
                {
                    _failoverServerGroups = new FailoverServerGroupCollection(this);
                }

                return _failoverServerGroups;
            }
        }

        /// <summary>
        /// Takes the parent's server connection so both collections query the same server.
        /// </summary>
        internal Failover(ManagementServer parent, ObjectKeyBase key, VmoObjectState state)
            : base(key, state)
        {
            _parent = parent;
            // Assigned again after the base constructor, since the key initializer is empty.
            Key = key;
            SetManagementServerObject(parent.GetManagementServerObject());
        }

        /// <summary>
        /// Refreshes this <see cref="VideoOS.Management.Client.Failover"/> instance collections.
        /// </summary>
        /// <remarks>New data are fetched from the server the next time the system
        /// accesses the collections associated with this instance.</remarks>
        public override void Refresh()
        {
            // Dropping the collections makes the next access rebuild them and fetch fresh data.
            _failoverServers = null;
            _failoverServerGroups = null;
        }

        /// <summary>
        /// The key comes from the constructor, so nothing is computed here.
        /// </summary>
        internal override void InitializeObjectKey()
        {
        }

        internal override bool SetDataContract(IDataContract dataContract)
        {
            // There is no data contract; every persistence operation throws.
            throw new NotSupportedException();
        }

        protected override bool LoadVmoObject()
        {
            throw new NotSupportedException();
        }

        protected override void CreateVmoObject()
        {
            throw new NotSupportedException();
        }

        protected override void UpdateVmoObject()
        {
            throw new NotSupportedException();
        }

        protected override void DeleteVmoObject()
        {
            throw new NotSupportedException();
        }
    }
}
