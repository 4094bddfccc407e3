using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// A Default collection for HardwareDriver objects
    /// </summary>
    public sealed class HardwareDriverCollection : SimpleVmoObjectCollectionBase<HardwareDriver>
    {
        /// <summary>
        /// The default RecordingServer for all instances in this collection.
        /// </summary>
        public RecordingServer Parent => ParentInstance as RecordingServer;

        /// <summary>
        /// The HardwareDriver instances contained in the collection
        /// </summary>
        /// <param name="index">index of the HardwareDriver instance</param> 
        public HardwareDriver this[int index] => GetObjectByIndex(index);

        /// <summary>
        /// The HardwareDriver instances contained in the collection
        /// </summary>
        /// <param name="id">Id as string of the HardwareDriver instance</param>         
        public HardwareDriver this[System.Guid id] => GetObjectByKey(new SimpleObjectKey(id.ToString()));

        internal HardwareDriverCollection(VmoObject parentInstance)
            : base(parentInstance)
        { }

        /// <summary>
        /// Factory the base collection uses to build each entry. It passes this collection as the
        /// owner, which is what HardwareDriver.Parent reads back.
        /// </summary>
        protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
        {
            return new HardwareDriver(this, key, state);
        }

        protected override IDataContract[] GetDataContractObjects()
        {
           // One call fetches every driver of the parent recording server, and the base class
           // builds the entries from this array.
           return Parent.GetProxy<RecordingServerClient>().QueryHardwareDrivers(Parent.GetObjectId());
        }
    }
}
