using System;
using System.Collections.Generic;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.SDK.Interface;

namespace VideoOS.Platform.SDK.Platform
{
    /// <summary>
    /// User-defined folder for a camera group, listing its subgroups first and then its cameras.
    /// </summary>
    internal class CameraFolderItem : Item
    {
        private ICameraGroupInfo _group;
        private ISystemInfo _systemInfoEx;

        public CameraFolderItem(ISystemInfo systemInfoEx, Guid parentId, ICameraGroupInfo group, string name)
            : base(systemInfoEx.ServerId, parentId, group.GroupId, name, FolderType.UserDefined, Kind.Folder)
        {
            _group = group;
            _systemInfoEx = systemInfoEx;
        }

        public override List<Item> GetChildren()
        {
            List<Item> items = new List<Item>();

            foreach (ICameraGroupInfo cameraGroup in _group.CameraGroups)
            {
                items.Add(new CameraFolderItem(_systemInfoEx, _group.GroupId, cameraGroup, cameraGroup.Name));
            }
            foreach (Guid cameraId in _group.Cameras)
            {
                // A camera the system does not hold (not on a recorder that was read) is left out.
                if (_systemInfoEx.Cameras.ContainsKey(cameraId))
                {
                    ICamera camera = _systemInfoEx.Cameras[cameraId];
                    items.Add(new CameraItem(camera.Recorder.ServerId, camera));
                }
            }

            return items;
        }
    }
}
