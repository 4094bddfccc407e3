using System;

using VideoOS.Management.Common;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Group of devices in the VMS system
    /// </summary>
    public sealed class DeviceGroup : GroupedVmoObject, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// Both collections are created lazily on first access. Unlike Hardware.Devices, they are
        /// not refreshed when created.
        /// </summary>
        private DeviceCollection<DeviceBase> _devices;
        private DeviceGroupCollection _deviceGroups;

        internal override string GroupStructureName
        {
            // Must match DeviceGroupCollection.GroupStructureName.
            get { return "DEVICE_GROUP"; }
        }

        /// <summary>
        /// User defined description of the object
        /// </summary>
        public string Description
        {
            get { return ServerGroupInfoContract.Description; }
            set { ServerGroupInfoContract.Description = value; }
        }

        /// <summary>
        /// Collection of all the devices that are member in this group
        /// </summary>
        public DeviceCollection<DeviceBase> Devices
        {
            get
            {
                if(_devices == null)
                {
                    _devices = new DeviceCollection<DeviceBase>(this);
                }
                return _devices;
            }
        }

        /// <summary>
        /// Collection of all the device groups that are member in this group
        /// </summary>
        public DeviceGroupCollection DeviceGroups
        {
            get
            {
                if(_deviceGroups == null)
                {
                    _deviceGroups = new DeviceGroupCollection(this);
                }
                return _deviceGroups;
            }
        }

        /// <summary>
        /// Creates an empty device group.
        /// </summary>
        public DeviceGroup()
        {
        }

        /// <summary>
        /// Creates a new device group with a name under a parent.
        /// </summary>
        /// <param name="parent">Parent of the group</param>
        /// <param name="name">Name of the group</param>
        public DeviceGroup(VmoObject parent, string name)
        {
            // The name is validated before it becomes the key, so an invalid name throws before
            // any state is set.
            ValidateName(name);
            Key = new NamedObjectKey(name);
            Name = name;

            // Parent is set last, after the key and name are in place.
            Parent = parent;
        }

        /// <summary>
        /// Creates an instance for an existing key on the parent's management server
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="key"></param>
        /// <param name="state"></param>
        internal DeviceGroup(VmoObject parent, ObjectKeyBase key, VmoObjectState state)
        {
            // Only the key and the management server are taken from parent. The parent is not
            // stored, and state is not used.
            Key = key;
            SetManagementServerObject(parent.GetManagementServerObject());
        }

        /// <summary>
        /// Used by the collection to create instances
        /// </summary>
        /// <param name="parentCollection"></param>
        /// <param name="key"></param>
        /// <param name="state"></param>
        internal DeviceGroup(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state) : base(parentCollection, key, state)
        {

        }


        #region ICreatable Members

        /// <summary>
        /// Creates a new object
        /// 
        /// An object is only created on the server once.
        /// Calling create twice will result in an exception
        /// </summary>
        public void Create()
        {
            CreateInternal();
        }

        #endregion

        #region IUpdatable Members

        /// <summary>
        /// Updating a device group is not supported.
        /// </summary>
        public void Update()
        {
            // Always throws, even though the class declares IUpdatable.
            throw new NotSupportedException();
        }

        #endregion

        #region IDeletable Members

        /// <summary>
        /// Removes an existing object permanent
        /// </summary>
        public void Delete()
        {
            DeleteInternal();
        }

        #endregion

        #region IMoveable Members

        /// <summary>
        /// Moves an existing object to another location in the tree.
        /// 
        /// The Parent and Sortorder properties must be set to decribe the new
        /// target for the object.
        /// </summary>
        public void Move()
        {
            // Move is public, but the class does not declare IMoveable.
            MoveInternal();
        }

        #endregion
    }
}
