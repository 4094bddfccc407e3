using System;
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface to component handling device group information.
    /// </summary>
    public interface IDeviceGroupComponent : IDisposable
    {
        /// <summary>
        /// Adds members to device group.
        /// </summary>
        /// <param name="deviceGroupId">The device group id.</param>
        /// <param name="deviceIds">The device ids to add.</param>
        void AddDeviceGroupMembers(string deviceGroupId, string[] deviceIds);

        /// <summary>
        /// Create a device group.
        /// </summary>
        /// <param name="id">The id of the group.</param>
        /// <param name="parentId">The parent id of the group.</param>
        /// <param name="deviceType">The device type.</param>
        /// <param name="name">The name of the group.</param>
        /// <param name="description">The description of the group</param>
        void CreateDeviceGroup(string id, string parentId, VideoOS.Management.Common.DeviceType deviceType, string name, string description);

        /// <summary>
        /// Delete device group.
        /// </summary>
        /// <param name="id">The id of the group.</param>
        void DeleteDeviceGroup(string id);

        /// <summary>
        /// Query device group.
        /// </summary>
        /// <param name="deviceGroupid">The id of the group to query for.</param>
        /// <returns>The device group.</returns>
        DeviceGroup QueryDeviceGroup(string deviceGroupid);

        /// <summary>
        /// Query device group ids.
        /// </summary>
        /// <param name="parentGroupId">The parent id of the group.</param>
        /// <param name="type">The device type.</param>
        /// <returns>Array of child ids.</returns>
        string[] QueryDeviceGroupIds(string parentGroupId, DeviceType type);

        /// <summary>
        ///  Query device groups from device group ids.
        /// </summary>
        /// <param name="ids">The device group ids.</param>
        /// <returns>Array of device group objects.</returns>
        DeviceGroup[] QueryDeviceGroups(string[] ids);

        /// <summary>
        /// Query all members from device group.
        /// </summary>
        /// <param name="deviceGroupIds">The device group ids</param>
        /// <returns>Array of device ids.</returns>
        string[] QueryDeviceGroupMembers(string[] deviceGroupIds);

        /// <summary>
        /// Remove device group members.
        /// </summary>
        /// <param name="deviceGroupId">The device group id.</param>
        /// <param name="deviceIds">The device ids to remove from group.</param>
        void RemoveDeviceGroupMembers(string deviceGroupId, string[] deviceIds);

        /// <summary>
        /// Update the Name or Description of a device group
        /// </summary>
        /// <param name="id">The id of the group.</param>
        /// <param name="name">The new name of the device group.</param>
        /// <param name="description">The new description of the device group.</param>
        void UpdateDeviceGroup(string id, string name, string description);

        /// <summary>
        /// Query device group based on device type
        /// </summary>
        /// <param name="type">The device type to search after</param>
        /// <returns>Array of device group objects</returns>
        DeviceGroup[] QueryDeviceGroups(DeviceType type);

        /// <summary>
        /// Query device group based on group id for Non Admin User
        /// </summary>
        /// <param name="deviceGroupid">The device group id to search after</param>
        /// <param name="type">The device type to search after</param>
        /// <returns>Device Groups based on deviceGroupId and device type</returns>
        DeviceGroup QueryDeviceGroupNonAdmin(string deviceGroupid, DeviceType type);


        /// <summary>
        /// Query device group parent id and group id by parent group id for Non Admin User
        /// </summary>
        /// <param name="parentGroupId">The device group id to search after</param>
        /// <param name="type">The device type to search after</param>
        /// <returns>A tuple list (ParentGroupId, GroupId) </returns>
        List<Tuple<Guid, Guid>> QueryDeviceGroupParentAndGroupIdsNonAdmin(string parentGroupId, DeviceType type);
    }
}
