using System;

namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>Group within metadata device group</summary>
    public interface IMetadataDeviceGroupInfo : IGroupInfo
    {
        /// <summary>MetadataDevice groups within this group</summary>
        IMetadataDeviceGroupInfo[] MetadataDeviceGroups { get; set; }

        /// <summary>MetadataDevices within this group</summary>
        Guid[] MetadataDevices { get; set; }
    }
}
