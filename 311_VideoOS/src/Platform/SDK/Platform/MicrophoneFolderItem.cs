/*
 * Presents one microphone group as a user-defined folder in an item tree, using the group's
 * GroupId as the folder's id and the system info's ServerId as its server. GetChildren builds the
 * next level again on every call. It makes a new folder item for each non-empty subgroup, parented
 * to this group, and then a device item for each listed microphone that the system info knows.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.SDK.Interface;

namespace VideoOS.Platform.SDK.Platform
{
    /// <summary>
    /// User-defined folder for a microphone group; empty subgroups are left out.
    /// </summary>
    internal class MicrophoneFolderItem : Item
    {
        private IMicrophoneGroupInfo _group;
        private ISystemInfo _systemInfoEx;

        public MicrophoneFolderItem(ISystemInfo systemInfoEx, Guid parentId, IMicrophoneGroupInfo group, string name)
            : base(systemInfoEx.ServerId, parentId, group.GroupId, name, FolderType.UserDefined, Kind.Folder)
        {
            _group = group;
            _systemInfoEx = systemInfoEx;
        }

        public override List<Item> GetChildren()
        {
            List<Item> items = new List<Item>();

            foreach (IMicrophoneGroupInfo microphoneGroup in _group.MicrophoneGroups)
            {
                // Only direct contents are checked, so a subgroup that holds nothing but empty
                // subgroups still passes and is shown. Both arrays must be non-null because Length
                // is read directly.
                if (microphoneGroup.MicrophoneGroups.Length > 0 || microphoneGroup.Microphones.Length > 0)
                {
                    items.Add(new MicrophoneFolderItem(_systemInfoEx, _group.GroupId, microphoneGroup, microphoneGroup.Name));
                }
            }
            foreach (Guid id in _group.Microphones)
            {
                // Ids missing from the system info's Microphones are skipped. For example, with
                // listed ids x and y where only x is known, one device item results.
                if (_systemInfoEx.Microphones.ContainsKey(id))
                {
                    IMicrophone microphone = _systemInfoEx.Microphones[id];
                    items.Add(new DeviceItem(microphone.Recorder.ServerId, microphone.Recorder.Guid, microphone.Guid, microphone.Name, Kind.Microphone, null, null, null, microphone));
                }
            }

            return items;
        }
    }
}
