using System;
using System.Collections.Generic;

using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface to Device data - used to filter on RecordingServer and enabled devices.
    /// </summary>
    public interface IDeviceGroupDataComponent : System.IDisposable
    {
        /// <summary>
        /// Query all device group objects
        /// </summary>
        IEnumerable<DeviceGroupData> QueryDeviceGroupsAll();

        /// <summary>
        /// Query all device group with its associated items as tuple with deviceGroupId and deviceId. This covers both group and RecordingStorage members.
        /// </summary>
        Dictionary<Guid, IEnumerable<Guid>> QueryDeviceGroupMembersAll();

        /// <summary>
        /// Query all device group with its associated items as tuple with deviceGroupId and deviceId, where the type is matched. 
        /// This covers both group and RecordingStorage members.
        /// </summary>
        /// <param name="deviceType">DeviceType Camera, Microphone, Speaker, InputEvent, OutputEvent, Metadata</param>
        Dictionary<Guid, HashSet<Guid>> QueryDeviceGroupMembersAllForType(DeviceType deviceType);

        /// <summary>
        /// Query all device group with its associated items as tuple with deviceGroupId and deviceId, where the type is matched. 
        /// This covers both group and RecordingStorage members.
        /// </summary>
        /// <param name="deviceType">DeviceType Camera, Microphone, Speaker, InputEvent, OutputEvent, Metadata</param>
        Dictionary<Guid, HashSet<Guid>> QueryDeviceGroupMembersAllNonAdmin(DeviceType deviceType);
    }
}
