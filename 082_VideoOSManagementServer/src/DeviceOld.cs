/*
 * Declares serializable shapes for devices, their options, hardware and device groups. Each type
 * is mapped by DataContract to a contract name in the shared objects namespace that differs from
 * the class name; for example, DeviceOld serializes as DeviceInfo. The types only hold data:
 * DeviceOld and HardwareOld nest their options types, and DeviceOptions carries an array of the
 * CustomProperty contract.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    // The data contracts of the old device service (IDeviceService). The service itself has no
    // implementation in this tree (see the README); its contract names these types.

    [DataContract(Name = "DeviceInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class DeviceOld
    {
        /// <summary>
        /// DataContractSerializer reads and writes these internal properties because they carry
        /// DataMember. With no Name or Order set, each property's own name is its wire name, and
        /// members are ordered alphabetically.
        /// </summary>
        [DataMember] internal string Id { get; set; }
        [DataMember] internal string Name { get; set; }
        [DataMember] internal string Description { get; set; }
        [DataMember] internal DeviceTypes DeviceType { get; set; }
        [DataMember] internal DeviceOptions DeviceOptions { get; set; }
        [DataMember] internal DateTime DateCreated { get; set; }
        [DataMember] internal DateTime LastModified { get; set; }
    }

    [DataContract(Name = "DeviceOptions", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class DeviceOptions
    {
        /// <summary>
        /// Nested items serialize under the CustomPropertyInfo contract.
        /// </summary>
        [DataMember] internal CustomProperty[] CustomProperties { get; set; }
        [DataMember] internal int DeviceIndex { get; set; }
        [DataMember] internal bool EdgeStorageEnabled { get; set; }
        [DataMember] internal bool EdgeStoragePlayback { get; set; }
        [DataMember] internal bool Enabled { get; set; }
        [DataMember] internal bool PrebufferEnabled { get; set; }
        [DataMember] internal int PrebufferSeconds { get; set; }
        [DataMember] internal bool RecordingEnabled { get; set; }
        [DataMember] internal double RecordingFramerate { get; set; }
        [DataMember] internal string RecordingStorage { get; set; }
    }

    [DataContract(Name = "HardwareInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class HardwareOld
    {
        [DataMember] internal string Id { get; set; }
        [DataMember] internal string Name { get; set; }
        [DataMember] internal string Description { get; set; }
        [DataMember] internal string Address { get; set; }
        [DataMember] internal HardwareOptions HardwareOptions { get; set; }
        [DataMember] internal DateTime DateCreated { get; set; }
        [DataMember] internal DateTime LastModified { get; set; }
    }

    [DataContract(Name = "HardwareOptions", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class HardwareOptions
    {
        [DataMember] internal int DriverNumber { get; set; }
        [DataMember] internal bool Enabled { get; set; }
        [DataMember] internal string HardwareDriverId { get; set; }
        [DataMember] internal string LoginId { get; set; }
        [DataMember] internal string ProductId { get; set; }
    }

    [DataContract(Name = "DeviceGroupInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class DeviceGroupOld
    {
        [DataMember] internal string Id { get; set; }
        [DataMember] internal string Name { get; set; }
        [DataMember] internal string Description { get; set; }
        [DataMember] internal string ParentId { get; set; }
        [DataMember] internal bool BuiltIn { get; set; }
        /// <summary>
        /// Type uses DeviceTypes, the same type as DeviceOld.DeviceType.
        /// </summary>
        [DataMember] internal DeviceTypes Type { get; set; }
        [DataMember] internal DateTime LastModified { get; set; }
    }
}
