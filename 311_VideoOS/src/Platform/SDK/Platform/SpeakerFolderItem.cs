/*
 * Shows a user-defined speaker group as a folder, listing nonempty subgroups as nested folders and
 * then its speakers as device items. A subgroup counts as nonempty when it has subgroups or
 * speakers of its own.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.SDK.Interface;

namespace VideoOS.Platform.SDK.Platform
{
    internal class SpeakerFolderItem : Item
    {
        private ISpeakerGroupInfo _group;
        private ISystemInfo _systemInfoEx;

        public SpeakerFolderItem(ISystemInfo systemInfoEx, Guid parentId, ISpeakerGroupInfo group, string name)
            : base(systemInfoEx.ServerId, parentId, group.GroupId, name, FolderType.UserDefined, Kind.Folder)
        {
            _group = group;
            _systemInfoEx = systemInfoEx;
        }

        public override List<Item> GetChildren()
        {
            List<Item> items = new List<Item>();

            foreach (ISpeakerGroupInfo speakerGroup in _group.SpeakerGroups)
            {
                if (speakerGroup.SpeakerGroups.Length > 0 || speakerGroup.Speakers.Length > 0)
                {
                    items.Add(new SpeakerFolderItem(_systemInfoEx, _group.GroupId, speakerGroup, speakerGroup.Name));
                }
            }
            foreach (var id in _group.Speakers)
            {
                // Each speaker id is resolved through the system's speaker table, and the item
                // takes the speaker's recorder as parent.
                Speaker speaker = _systemInfoEx.Speakers[id];
                items.Add(new DeviceItem(speaker.Recorder.ServerId, speaker.Recorder.Guid, speaker.Guid, speaker.Name, Kind.Speaker, null, null, null, speaker));
            }

            return items;
        }
    }
}
