using VideoOS.Management.Client.Proxy;
using VideoOS.Management.Common;

namespace VideoOS.Management.Client
{ 
    /// <summary>
    /// This is an expandable collection of the type CameraDevice
    /// </summary>
    /// <remarks>
    /// Each collection is specifically defined to only allow data of the expected type 
    /// specified by its name and to access its parent instance.
    /// </remarks>
    public sealed class CameraCollection : DeviceCollection<CameraDevice>
    {
        /// <summary>
        /// Collection class
        /// </summary>
        /// <param name="parentInstance"></param>
        internal CameraCollection(VmoObject parentInstance) : base(parentInstance)
        {
        }

        /// <summary>
        /// Return an instance of the collection defined element type, but as a base type
        /// </summary>
        /// <param name="key"></param>
        /// <param name="state"></param>
        protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
        {
            // Always builds a CameraDevice and does not need a DeviceObjectKey, unlike the base
            // class.
            return new CameraDevice(this, key, state);
        }

        /// <summary>
        /// Query for DataContract items based on this collections element type
        /// </summary>
        protected override IDataContract[] GetDataContractObjects()
        {
            // Asks the server for cameras only, so the collection holds only cameras.
            return Parent.GetProxy<DeviceClient>().QueryDevicesByType(Parent.GetObjectId(), DeviceTypes.Camera);
        }
    }
}
