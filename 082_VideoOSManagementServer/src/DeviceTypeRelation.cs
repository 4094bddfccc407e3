using System.Linq;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The Configuration API names of each device type: its item type, its group's item type, the folder of
    /// its items and the id of its "All ..." device group (064's well-known device group ids).
    /// </summary>
    internal class DeviceTypeRelation
    {
        internal static readonly DeviceTypeRelation[] Relations =
        {
            new DeviceTypeRelation(DeviceType.Camera, "Camera", WellKnownDevicesGroupIds.AllCameras.ToString()),
            new DeviceTypeRelation(DeviceType.Microphone, "Microphone", WellKnownDevicesGroupIds.AllMicrophones.ToString()),
            new DeviceTypeRelation(DeviceType.Speaker, "Speaker", WellKnownDevicesGroupIds.AllSpeakers.ToString()),
            new DeviceTypeRelation(DeviceType.Metadata, "Metadata", WellKnownDevicesGroupIds.AllMetadata.ToString()),
            new DeviceTypeRelation(DeviceType.Input, "InputEvent", WellKnownDevicesGroupIds.AllInputs.ToString()),
            new DeviceTypeRelation(DeviceType.Output, "Output", WellKnownDevicesGroupIds.AllOutputs.ToString()),
        };

        private DeviceTypeRelation(DeviceType deviceType, string itemType, string allFolderId)
        {
            DeviceType = deviceType;
            ItemType = itemType;
            GroupType = itemType + "Group";
            FolderType = itemType + "Folder";
            AllFolderId = allFolderId;
        }

        internal DeviceType DeviceType { get; }
        internal string ItemType { get; }
        internal string GroupType { get; }
        internal string FolderType { get; }
        internal string AllFolderId { get; }

        /// <summary>
        /// The item type of a device type given by its name or by its database name; null when none.
        /// </summary>
        internal static string TryGetItemType(string deviceType)
        {
            var relation = Relations.FirstOrDefault(r => r.DeviceType.ToString() == deviceType || r.DeviceType == DatabaseDeviceTypeStrings.GetDeviceTypeEnum(deviceType));
            return relation?.ItemType;
        }
    }
}
