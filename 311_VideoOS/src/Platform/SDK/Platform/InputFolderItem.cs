/*
 * Shows a user-defined input group as a folder, listing each of its subgroups as a nested folder,
 * whether empty or not, followed by its input events. Each input id is resolved through the
 * system's events and then the owning recorder, and ids that resolve to null, or whose lookup
 * throws, are skipped without error. A new list is built on every call.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.SDK.Interface;

namespace VideoOS.Platform.SDK.Platform
{
    internal class InputFolderItem : Item
    {
        private IInputGroupInfo _group;
        private ISystemInfo _systemInfoEx;

        public InputFolderItem(ISystemInfo systemInfoEx, Guid parentId, IInputGroupInfo group, string name)
            : base(systemInfoEx.ServerId, parentId, group.GroupId, name, FolderType.UserDefined, Kind.Folder)
        {
            _group = group;
            _systemInfoEx = systemInfoEx;
        }

        public override List<Item> GetChildren()
        {
            List<Item> items = new List<Item>();

            foreach (IInputGroupInfo inputInputGroup in _group.InputGroups)
            {
                items.Add(new InputFolderItem(_systemInfoEx, _group.GroupId, inputInputGroup, inputInputGroup.Name));
            }

            foreach (Guid inputId in _group.Inputs)
            {
                try
                {
                    InputEvent inputEvent = _systemInfoEx.Events.InputEvent(inputId);
                    if (inputEvent != null)
                    {
                        IRecorder recorder = _systemInfoEx.Recorders[inputEvent.RecorderGuid];
                        if (recorder != null)
                        {
                            // The event items take the recorder's server id as parent id rather
                            // than this folder's group id.
                            items.Add(new DeviceItem(recorder.ServerId, recorder.ServerId.Id, inputEvent.Guid, inputEvent.Name, Kind.InputEvent, null, null));
                        }
                    }
                }
                catch (Exception)
                {
                }

            }
            return items;
        }
    }
}
