using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Represents a driver on the recording Server that drives hardware
    /// </summary>
    public sealed class HardwareDriver : SimpleVmoObject, IHardwareDriver
    {
        /// <summary>
        /// Typed view of the loaded data contract. The as-cast yields null if the contract is of
        /// another type, and the property getters below would then throw.
        /// </summary>
        private HardwareDriverInfo HardwareDriverInfoContract => DataContract as HardwareDriverInfo;

        /// <summary>
        /// A Default RecordingServer to create objects like Hardware.
        /// </summary>
        public RecordingServer Parent
        {
            get
            {
                CheckObjectState();
                // The recording server is read from the owning collection, so a driver only has a
                // parent once it belongs to a HardwareDriverCollection.
                return ParentCollection.ParentInstance as RecordingServer;
            }
            set { SetParent(value); }
        }

        /// <summary>
        /// The driver name
        /// </summary>
        public string Name => HardwareDriverInfoContract.Name;

        /// <summary>
        /// The driver number is the primary key component
        /// </summary>
        public int Number => HardwareDriverInfoContract.Number;

        /// <summary>
        /// The name of the manufacturer is an optional component
        /// </summary>
        public string GroupName => HardwareDriverInfoContract.GroupName;

        /// <summary>
        /// The count of references to this driver
        /// </summary>
        public int UseCount => HardwareDriverInfoContract.UseCount;

        internal HardwareDriver(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        { }

        protected override ISimpleDataContract GetDataContractInstance()
        {
            return new HardwareDriverInfo();
        }

        /// <summary>
        /// Both ids are sent because the driver query is scoped to its parent recording server. The
        /// result is whatever SetDataContract reports for the returned info.
        /// </summary>
        protected override bool LoadVmoObject()
        {
            var info = GetProxy<RecordingServerClient>().QueryHardwareDriver(Parent.GetObjectId(), GetObjectId());
            return SetDataContract(info);
        }

        protected override void CreateVmoObject()
        {
            throw new System.NotSupportedException();
        }

        protected override void UpdateVmoObject()
        {
            throw new System.NotSupportedException();
        }

        protected override void DeleteVmoObject()
        {
            throw new System.NotSupportedException();
        }
    }
}
