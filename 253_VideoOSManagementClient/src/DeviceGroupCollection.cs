using System;

using VideoOS.Management.Client.Proxy;
using VideoOS.Management.Common;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// This is an expandable collection of the type DeviceGroup
    /// </summary>
    /// <remarks>
    /// Each collection is specifically defined to only allow data of the expected type 
    /// specified by its name and to access its parent instance.
    /// </remarks>
    public sealed class DeviceGroupCollection : GroupedVmoObjectCollectionBase<DeviceGroup>
    {
        internal override string GroupStructureName
        {
            // Must match DeviceGroup.GroupStructureName.
            get { return "DEVICE_GROUP"; }
        }

        /// <summary>
        /// Returns the parent instance of the collection
        /// </summary>
        public VmoObject Parent
        {
            get { return ParentInstance; }
        }

        /// <summary>
        /// Indexer to access the items by its index number
        /// 
        /// Examples:
        /// 
        /// DeviceGroup deviceGroup = deviceGroups[3];
        /// </summary>
        public DeviceGroup this[int index]
        {
            get { return GetObjectByIndex(index); }
        }

        /// <summary>
        /// Indexer to access the items by its GUID
        /// </summary>
        public DeviceGroup this[Guid id]
        {
            // The Guid lookup goes by id string. The string indexer goes by named key instead.
            get { return GetObjectById(id.ToString()); }
        }

        /// <summary>
        /// Indexer to access the items by its Name
        /// </summary>
        public DeviceGroup this[string name]
        {
            get { return GetObjectByKey(new NamedObjectKey(name)); }
        }

        /// <summary>
        /// Collection class
        /// </summary>
        /// <param name="parentInstance"></param>
        internal DeviceGroupCollection(VmoObject parentInstance) : base(parentInstance)
        {
        }

        /// <summary>
        /// Return an instance of the collection defined element type, but as a base type
        /// </summary>
        /// <param name="key"></param>
        /// <param name="state"></param>
        protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
        {
            // Builds each item through the collection constructor, so the item belongs to this
            // collection.
            return new DeviceGroup(this, key, state);
        }

        /// <summary>
        /// Querying device groups is not supported.
        /// </summary>
        protected override IDataContract[] GetDataContractObjects()
        {
            // Always throws, so anything that loads items from the server through this method
            // fails for device groups.
            throw new NotSupportedException();
        }
    }
}
