/*
 * Presents one output group as a user-defined folder whose id is the group's GroupId. Each
 * GetChildren call rebuilds the list from scratch: first a folder item for every subgroup,
 * parented to this group, then a device item for every listed output found in the system info's
 * OutputDevices.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.SDK.Interface;

namespace VideoOS.Platform.SDK.Platform
{
    /// <summary>
    /// User-defined folder for an output group, listing its subgroups first and then its outputs.
    /// </summary>
    internal class OutputFolderItem : Item
    {
        private IOutputGroupInfo _group;
        private ISystemInfo _systemInfoEx;

        public OutputFolderItem(ISystemInfo systemInfoEx, Guid parentId, IOutputGroupInfo group, string name)
            : base(systemInfoEx.ServerId, parentId, group.GroupId, name, FolderType.UserDefined, Kind.Folder)
        {
            _group = group;
            _systemInfoEx = systemInfoEx;
        }

        public override List<Item> GetChildren()
        {
            List<Item> items = new List<Item>();

            // Unlike the microphone folder, subgroups are added without any emptiness check, so an
            // empty subgroup shows up as an empty folder.
            foreach (IOutputGroupInfo outputGroup in _group.OutputGroups)
            {
                items.Add(new OutputFolderItem(_systemInfoEx, _group.GroupId, outputGroup, outputGroup.Name));
            }
            foreach (Guid outputId in _group.Outputs)
            {
                // Output ids that the system info does not know are skipped without notice.
                if (_systemInfoEx.OutputDevices.ContainsKey(outputId))
                {
                    OutputDevice output = _systemInfoEx.OutputDevices[outputId];
                    items.Add(new DeviceItem(output.Recorder.ServerId, output.Recorder.Guid, output.Guid, output.Name, Kind.Output, null, null));
                }
            }

            return items;
        }
    }
}
