using System;

using VideoOS.Management.Client.Proxy;
using VideoOS.Management.Common;
using VideoOS.Management.Client.Properties;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// This is an expandable collection of the type DeviceBase
    /// </summary>
    /// <remarks>
    /// Each collection is specifically defined to only allow data of the expected type 
    /// specified by its name and to access its parent instance.
    /// </remarks>
    public class DeviceCollection<T> : SimpleVmoObjectCollectionBase<T> where T : DeviceBase
    {
        /// <summary>
        /// Returns the parent instance of the collection
        /// </summary>
        public new Hardware Parent
        {
            // When the parent is not a Hardware, for example a DeviceGroup, this gives null.
            get { return ParentInstance as Hardware; }
        }
        /// <summary>
        /// Indexer to access the items by its index number
        /// 
        /// Examples:
        /// 
        /// Input input = inputs[3];
        /// </summary>
        public T this[int index]
        {
            get { return GetObjectByIndex(index); }
        }

        /// <summary>
        /// Indexer to access the items by its GUID
        /// </summary>
        public T this[Guid id]
        {
            // The Guid is wrapped in a SimpleObjectKey, which differs from the DeviceObjectKey
            // that GetVmoObjectInstance requires.
            get { return GetObjectByKey(new SimpleObjectKey(id.ToString())); }
        }

        /// <summary>
        /// Collection constructor
        /// </summary>
        /// <param name="parentInstance"></param>
        internal DeviceCollection(VmoObject parentInstance) : base(parentInstance)
        {
        }

        /// <summary>
        /// Return an instance of the collection defined element type, but as a base type
        /// </summary>
        /// <param name="key"></param>
        /// <param name="state"></param>
        protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
        {
            // A key that is not a DeviceObjectKey carries no device type, so no instance can be
            // chosen and an exception is thrown.
            DeviceObjectKey devKey = key as DeviceObjectKey;
            if(devKey == null) throw new InternalVmoException();
            switch(devKey.DeviceType)
            {
                case DeviceTypes.Camera:
                    return new CameraDevice(this, key, state);
                case DeviceTypes.Microphone:
                    return new MicrophoneDevice(this, key, state);
                case DeviceTypes.Speaker:
                    return new SpeakerDevice(this, key, state);
                case DeviceTypes.Input:
                    return new InputDevice(this, key, state);
                case DeviceTypes.Output:
                    return new OutputDevice(this, key, state);
                default:
                    // Only the five listed device types are supported. Any other value throws.
                    throw new InternalVmoException(Resources.UnknownDeviceType);
            }
        }

        /// <summary>
        /// Query for data contracts for Hardware owned devices
        /// </summary>
        protected override IDataContract[] GetDataContractObjects()
        {
            // Queries through Parent, which must be a Hardware. Under a DeviceGroup, Parent is
            // null and this throws.
            return Parent.GetProxy<DeviceClient>().QueryDevices(Parent.GetObjectId());
        }
    }
}
