using System;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// The interface <see cref="Devices"/> consists of all services concerned with device groups and devices.
    /// </summary>
    public sealed class Devices : VmoObject
    {
        /// <summary>
        /// Set once in the constructor; Devices only hosts the group collection.
        /// </summary>
        private ManagementServer _parent;
        private DeviceGroupCollection _deviceGroups;

        /// <summary>
        /// Gets the site this instance of object collection belongs to.
        /// </summary>
        /// <value>A fully populated <see cref="VideoOS.Management.Client.ManagementServer"/> object.</value>
        public ManagementServer Parent
        {
            get { return _parent; }
        }

        private string Id
        {
            get { return ((SimpleObjectKey)Key).Id; }
        }

        /// <summary>
        /// Gets the device groups.
        /// </summary>
        public DeviceGroupCollection DeviceGroups
        {
            get
            {
                // Created on first use and kept; there is no Refresh override here to reset it.
                if (_deviceGroups == null)
                {
                    _deviceGroups = new DeviceGroupCollection(this);
                }
                return _deviceGroups;
            }
        }

        /// <summary>
        /// Shares the parent's server connection with the group collection.
        /// </summary>
        internal Devices(ManagementServer parent, ObjectKeyBase key, VmoObjectState state)
            : base(key, state)
        {
            _parent = parent;
            Key = key;
            SetManagementServerObject(parent.GetManagementServerObject());
        }

        /// <summary>
        /// The key is supplied by the constructor.
        /// </summary>
        internal override void InitializeObjectKey()
        {
        }

        internal override bool SetDataContract(IDataContract dataContract)
        {
            // No data contract or persistence; these operations always throw.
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
