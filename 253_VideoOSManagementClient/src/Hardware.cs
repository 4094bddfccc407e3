using System;

using VideoOS.Management.Client.Proxy;
using VideoOS.Management.Common;
 
namespace VideoOS.Management.Client
{
    /// <summary>
    /// A Hardware object represent the hardware unit installed with the VMS system
    /// </summary>
    public sealed class Hardware : SimpleVmoObject, IUpdatable, IDeletable
    {
        private DeviceCollection<DeviceBase> _devices;
        private CameraCollection _cameras;

        /// <summary>
        /// Gives null when the data contract is not a HardwareInfo. The properties below would then
        /// throw NullReferenceException.
        /// </summary>
        private HardwareInfo HardwareInfoContract
        {
            get { return DataContract as HardwareInfo; }
        }

        /// <summary>
        /// Parent (container) is a RecordingServer object represent the recording based container unit in the VMS system
        /// </summary>
        public RecordingServer Parent
        {
            // CheckObjectState runs before the parent is read.
            get { CheckObjectState(); return ParentCollection.ParentInstance as RecordingServer; }
            set { SetParent(value); }
        }

        /// <summary>
        /// Must be user defined and unique for the parent object
        /// </summary>
        public string Name
        {
            get { return HardwareInfoContract.Name; }
            set { HardwareInfoContract.Name = value; }
        }
        
        /// <summary>
        /// User defined description of the object. Optional value.
        /// </summary>
        public string Description
        {
            get { return HardwareInfoContract.Description; }
            set { HardwareInfoContract.Description = value; }
        }

        /// <summary>
        /// The creation date of the object
        /// </summary>
        public DateTime CreatedDate
        {
            // Read-only. The value comes from the server's data contract.
            get { return HardwareInfoContract.DateCreated; }
        }

        /// <summary>
        /// This date is the original value and not updated at save from client.
        /// </summary>
        public DateTime LastModified
        {
            get { return HardwareInfoContract.LastModified; }
        }

        /// <summary>
        /// Collection of all the device types - cameras, microphones, speakers, inputs, outputs
        /// attached to this hardware
        /// </summary>
        public DeviceCollection<DeviceBase> Devices
        {
            get
            {
                // Unlike Cameras, Devices is refreshed from the server on first access.
                if(_devices == null)
                {
                    _devices = new DeviceCollection<DeviceBase>(this);
                    _devices.Refresh();
                }
                return _devices;
            }
        }

        /// <summary>
        /// Collection of all the camera devices attached to this hardware
        /// </summary>
        public CameraCollection Cameras
        {
            get
            {
                // Created without a Refresh, unlike Devices.
                if(_cameras == null)
                {
                    _cameras = new CameraCollection(this);
                }
                return _cameras;
            }
        }

        /// <summary>
        /// Creates an instance of the Hardware object.
        /// </summary>
        public Hardware(RecordingServer parent, string name)
        {
        }

        /// <summary>
        /// Used by VmoObjectCollection and VmoObjectInstance to create instances
        /// </summary>
        /// <param name="parentCollection"></param>
        /// <param name="key"></param>
        /// <param name="state"></param>
        internal Hardware(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state) : base(parentCollection, key, state)
        {
        }

        #region IUpdatable Members

        /// <summary>
        /// Updates a existing object
        /// 
        /// The object must be either locked explicitly or the VMS client only connection must be based
        /// on the standard login authorization
        /// </summary>
        public void Update()
        {
            // Goes through UpdateInternal, but UpdateVmoObject below always throws.
            UpdateInternal();
        }

        #endregion

        #region IDeletable Members

        /// <summary>
        /// Removes an existing object permanent
        /// </summary>
        public void Delete()
        {
            // Goes through DeleteInternal, but DeleteVmoObject below always throws.
            DeleteInternal();
        }

        #endregion

        /// <summary>
        /// Return a data contract instance that is used internally
        /// </summary>
        protected override ISimpleDataContract GetDataContractInstance()
        {
            return new HardwareInfo();
        }

        /// <summary>
        /// Read a dataobject
        /// </summary>
        protected override bool LoadVmoObject()
        {
            // Needs the parent RecordingServer id as well as this hardware's id.
            return SetDataContract(GetProxy<DeviceClient>().QueryHardwareById(Parent.GetObjectId(), GetObjectId()));
        }

        /// <summary>
        /// Creating a dataobject is not supported
        /// </summary>
        protected override void CreateVmoObject()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Updating a dataobject is not supported
        /// </summary>
        protected override void UpdateVmoObject()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Deleting a dataobject is not supported
        /// </summary>
        protected override void DeleteVmoObject()
        {
            throw new NotSupportedException();
        }
    }
}
