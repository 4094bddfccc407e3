using System;

using VideoOS.Management.Client.Proxy;
using VideoOS.Management.Common;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// This is an expandable collection of the type Hardware
    /// </summary>
    /// <remarks>
    /// Each collection is specifically defined to only allow data of the expected type 
    /// specified by its name and to access its parent instance.
    /// </remarks>
    public sealed class HardwareCollection : SimpleVmoObjectCollectionBase<Hardware>
    {
        /// <summary>
        /// Returns the parent instance of the collection
        /// </summary>
        public new RecordingServer Parent
        {
            // Gives null when the parent is not a RecordingServer. GetDataContractObjects would
            // then throw.
            get { return ParentInstance as RecordingServer; }
        }

        /// <summary>
        /// Indexer to access the items by its index number
        /// 
        /// Examples:
        /// 
        /// Hardware Hardware = Hardwares[3];
        /// </summary>
        public Hardware this[int index]
        {
            get { return GetObjectByIndex(index); }
        }

        /// <summary>
        /// Indexer to access the items by its GUID
        /// </summary>
        public Hardware this[Guid id]
        {
            // Looks up by a SimpleObjectKey built from the Guid string.
            get { return GetObjectByKey(new SimpleObjectKey(id.ToString())); }
        }

        /// <summary>
        /// Collection class
        /// </summary>
        /// <param name="parentInstance"></param>
        internal HardwareCollection(VmoObject parentInstance) : base(parentInstance)
        {
        }

        /// <summary>
        /// Return an instance of the collection defined element type, but as a base type
        /// </summary>
        /// <param name="key"></param>
        /// <param name="state"></param>
        protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
        {
            return new Hardware(this, key, state);
        }

        /// <summary>
        /// Query for DataContract items based on this collections element type
        /// </summary>
        protected override IDataContract[] GetDataContractObjects()
        {
            // Loads all hardware under the parent recording server.
            return Parent.GetProxy<DeviceClient>().QueryHardware(Parent.GetObjectId());
        }
    }
}
