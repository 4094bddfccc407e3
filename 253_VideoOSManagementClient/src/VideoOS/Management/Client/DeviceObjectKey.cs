/*
 * Extends an id-based key with a device type, which is carried into the generic key's Type field
 * as the enum member's name.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.Management.Client.Proxy;
using VideoOS.Management.Common;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Simple key tagged with a DeviceTypes value.
    /// </summary>
    internal class DeviceObjectKey : SimpleObjectKey
    {
        [DataMember]
        internal DeviceTypes DeviceType { get; set; }

        internal DeviceObjectKey(string id, DeviceTypes deviceType)
            : base(id)
        {
            DeviceType = deviceType;
        }

        public override ObjectKeyBase Clone()
        {
            return new DeviceObjectKey(Id, DeviceType);
        }

        internal override GenericObjectKey ToGenericObjectKey()
        {
            GenericObjectKey key = base.ToGenericObjectKey();
            // Type receives the enum member's name as text, while Id has already been set by the
            // SimpleObjectKey step.
            key.Type = DeviceType.ToString();
            return key;
        }
    }
}
