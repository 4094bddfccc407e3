namespace VideoOS.Management.Client
{
    /// <summary>
    /// The DeviceBase provides access to all the properties of a device.
    /// </summary>
    public abstract partial class DeviceBase : SimpleVmoObject
    {
        private CustomPropertyCollection _customProperties;

        /// <summary>
        /// Get the contract
        /// </summary>
        protected VideoOS.Management.Client.Proxy.DeviceInfo DeviceInfoContract => DataContract as VideoOS.Management.Client.Proxy.DeviceInfo;

        #region Object model properties and methods

        /// <summary>
        /// Parent object in client API tree view. Setting Parent will move the object.
        /// </summary>
        public Hardware Parent
        {
            get
            {
                CheckObjectState();
                // The hardware is taken from the owning collection, so Parent is only set for
                // devices loaded through a hardware's collection.
                return ParentCollection.ParentInstance as Hardware;
            }
            set { SetParent(value); }
        }

        /// <summary>
        /// Device name
        /// </summary>
        public string Name { get { return DeviceInfoContract.Name; } 
                             // Name and Description are read-only here. Assigning throws instead
                             // of being silently ignored.
                             set { throw new PropertyReadOnlyException("Name"); }}

        /// <summary>
        /// The description of the device
        /// </summary>
        public string Description { get { return DeviceInfoContract.Description; }
                                    set { throw new PropertyReadOnlyException("Description"); }}

        /// <summary>
        /// The device type of this device like 'Video Source', 'Microphone', 'Speaker', etc.
        /// </summary>
        public DeviceType DeviceType => (DeviceType)DeviceInfoContract.DeviceType;

        /// <summary>
        /// This property indicates whether the device is (or will be) enabled.
        /// <para/>Special <see cref="DeviceType"/>s like Speaker, Metadata, Input and Output have a device id. Although this id does not
        /// map to a device the on/off switch changes the 'Enabled" state of the device for the whole Camera/DRARIVEL-Plugin channel.
        /// </summary>
        public bool IsEnabled => DeviceInfoContract.DeviceOptions.Enabled;

        /// <summary>
        /// The time stamp of when this device definitions was first created.
        /// </summary>
        public System.DateTime DateCreated => DeviceInfoContract.DateCreated;

        /// <summary>
        /// The timestamp of when this device definitions was last altered.
        /// </summary>
        public System.DateTime LastModified => DeviceInfoContract.LastModified;

        /// <summary>
        /// Custom properties of the device
        /// </summary>
        public CustomPropertyCollection CustomProperties
        {
            get
            {
                CheckObjectState();
                if (_customProperties == null)
                {
                    _customProperties = new CustomPropertyCollection(this);
                }
                return _customProperties;
            }
        }
        #endregion

        #region Construction

        /// <summary>
        /// Construction prepared object.
        /// </summary>
        protected internal DeviceBase()
        {
        }

        internal DeviceBase(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {
        }

        #endregion

        #region Device APIs

        /// <summary>
        /// Enable the device.
        /// </summary>
        public void EnableDevice()
        {
            EnableDevice(false);
        }

        /// <summary>
        /// Disable the device.
        /// </summary>
        public void DisableDevice()
        {
            EnableDevice(true);
        }

        /// <summary>
        /// Switches the device off when <paramref name="disable"/> is true, on otherwise, and sends
        /// the change to the server.
        /// </summary>
        private void EnableDevice(bool disable)
        {
            DeviceInfoContract.DeviceOptions.Enabled = !disable;
            UpdateInternal();
        }
        #endregion

        #region VmoBase Members

        protected override VideoOS.Management.Client.Proxy.ISimpleDataContract GetDataContractInstance()
        {
            return new VideoOS.Management.Client.Proxy.DeviceInfo();
        }

        protected override bool LoadVmoObject()
        {
            // The device query is scoped to the parent hardware id plus the device id.
            var info = this.GetProxy<VideoOS.Management.Client.Proxy.DeviceClient>().QueryDeviceById(Parent.GetObjectId(), GetObjectId());
            return SetDataContract(info);
        }

        protected override void CreateVmoObject()
        {
            // Devices cannot be created or deleted through this class; only load and update are
            // supported.
            throw new System.NotSupportedException();
        }

        protected override void UpdateVmoObject()
        {
            // The contract returned by the server replaces the local one, so values set by the
            // server are picked up.
            var info = this.GetProxy<VideoOS.Management.Client.Proxy.DeviceClient>().UpdateDevice(DeviceInfoContract);
            SetDataContract(info);
        }

        protected override void DeleteVmoObject()
        {
            throw new System.NotSupportedException();
        }
        #endregion
    }
}
