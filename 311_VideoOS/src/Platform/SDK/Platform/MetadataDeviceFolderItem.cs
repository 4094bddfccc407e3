/*
 * Shows a user-defined metadata device group as a folder, where subgroups become nested folders
 * and device ids become metadata device items. Subgroups with neither subgroups nor devices are
 * dropped, and device ids missing from the system's metadata devices are skipped. Folders come
 * before devices in the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.SDK.Interface;

namespace VideoOS.Platform.SDK.Platform
{
    internal class MetadataDeviceFolderItem : Item
    {
        private readonly IMetadataDeviceGroupInfo _group;
        private readonly ISystemInfo _systemInfo;

        public MetadataDeviceFolderItem(ISystemInfo systemInfo, Guid parentId, IMetadataDeviceGroupInfo group, string name)
            : base(systemInfo.ServerId, parentId, group.GroupId, name, FolderType.UserDefined, Kind.Folder)
        {
            _group = group;
            _systemInfo = systemInfo;
        }

        public override List<Item> GetChildren()
        {
            List<Item> items = new List<Item>();

            IEnumerable<MetadataDeviceFolderItem> metadataDeviceGroups = _group.MetadataDeviceGroups.Where(
                group => group.MetadataDeviceGroups.Length > 0 || group.MetadataDevices.Length > 0).Select(
                group => new MetadataDeviceFolderItem(_systemInfo, _group.GroupId, group, group.Name));

            // Both queries are deferred and run when AddRange enumerates them; each device item
            // takes the owning recorder's server id and Guid as parent, plus the built metadata
            // properties.
            IEnumerable<DeviceItem> metadatas = _group.MetadataDevices.Where(id => _systemInfo.MetadataDevices.ContainsKey(id)).Select(
                id => new { id, device = _systemInfo.MetadataDevices[id] })
                .Select(@t => new DeviceItem(@t.device.Recorder.ServerId, @t.device.Recorder.Guid, @t.device.Guid, @t.device.Name, Kind.Metadata, null, null, ConfigurationAsync.BuildMetadataProperties(@t.device), @t.device));

            items.AddRange(metadataDeviceGroups);
            items.AddRange(metadatas);

            return items;
        }
    }
}
