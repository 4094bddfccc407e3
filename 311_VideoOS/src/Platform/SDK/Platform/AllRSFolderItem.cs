/*
 * Lists, as child items, the devices of one kind on a single recording server, the kind being
 * chosen by the Guid passed to the constructor. The system info is fetched once at construction
 * and is only used to build the parent; the recorder supplies all device collections. GetChildren
 * builds a new list on each call from the recorder's collections while holding the recorder's lock
 * object, so nothing is cached between calls. Input events are grouped into one folder per camera,
 * and for one server type the recorder-level inputs are added directly.
 */
using VideoOS.Platform.SDK.Config;
using System;
using System.Collections.Generic;

namespace VideoOS.Platform.SDK.Platform
{
    internal class AllRSFolderItem : Item
    {
        /// <summary>
        /// System info for the server, looked up once at construction; GetParent passes it to the
        /// RecorderFolderByTypeItem it builds.
        /// </summary>
        private ISystemInfo _recordingServerSystemInfo;
        /// <summary>
        /// Selects which branch of GetChildren fills the list; a Guid matching none of the checked
        /// kinds yields an empty list.
        /// </summary>
        private Guid _itemKind;
        private IRecorder _recorder;

        public AllRSFolderItem(ServerId serverId, string name, Guid itemKind, IRecorder recorder)
            : base(serverId, serverId.Id, itemKind, name, FolderType.SystemDefined,
                itemKind)
        {
            _recordingServerSystemInfo = ((SDKConfiguration)serverId.UserContext.Configuration).FindSystemInfo(
                serverId, true);
            _recorder = recorder;
            _itemKind = itemKind;
        }

        public override List<Item> GetChildren()
        {
            List<Item> ret = new List<Item>();

            // The recorder's collections are enumerated under its lock object, so code that takes
            // the same lock cannot change them during enumeration.
            lock (_recorder.LockObject)
            {
                if (_itemKind == Kind.Camera)
                {
                    foreach (ICamera camera in _recorder.Cameras)
                    {
                        ret.Add(new CameraItem(_recorder.ServerId, camera));
                    }
                }

                if (_itemKind == Kind.InputEvent)
                {
                    foreach (ICamera camera in _recorder.Cameras)
                    {
                        // Events are collected per camera so that a folder is only created when
                        // the camera has at least one qualifying event.
                        List<Item> inputEvents = new List<Item>();
                        foreach (UserDefinedEvent evt in camera.Events)
                        {
                            // Manual events are listed under TriggerEvent instead, and Output
                            // events are excluded; e.g. a camera with events of types Manual,
                            // Output and Motion contributes only the Motion one.
                            if (evt.EventType != "Manual" && evt.EventType != "Output")
                            {
                                // external event
                                Item item = new DeviceItem(_recorder.ServerId, _recorder.Guid, evt.Guid, evt.Name, Kind.InputEvent, null, null);
                                // EventType and SubType both carry the raw event type string.
                                item.Properties["EventType"] = evt.EventType;
                                item.Properties["SubType"] = evt.EventType;
                                inputEvents.Add(item);
                            }
                        }

                        if (inputEvents.Count > 0)
                        {
                            // The folder reuses the camera's Guid and name, so the event items
                            // appear under a folder that stands for the camera.
                            ret.Add(new FolderItem(_recorder.ServerId, camera.Guid, camera.Name, FolderType.SystemDefined, Kind.Folder, inputEvents));
                        }
                    }
                    // Only for this server type are the recorder's own input events added as well,
                    // at the top level rather than inside a camera folder.
                    if (_recorder.ServerId.ServerType == "XPCORS")
                    {
                        foreach (InputEvent inputEvent in _recorder.Events.InputEvents.Values)
                        {
                            ret.Add(new DeviceItem(_recorder.ServerId, _recorder.Guid, inputEvent.Guid, inputEvent.Name, Kind.InputEvent, null, null));
                        }
                    }
                }

                if (_itemKind == Kind.Output)
                {
                    foreach (OutputDevice output in _recorder.OutputDevices)
                    {
                        ret.Add(new DeviceItem(_recorder.ServerId, _recorder.Guid, output.Guid, output.Name, Kind.Output, null, null));
                    }
                }

                if (_itemKind == Kind.Microphone)
                {
                    foreach (IMicrophone microphone in _recorder.Microphones)
                    {
                        ret.Add(new DeviceItem(_recorder.ServerId, _recorder.Guid, microphone.Guid, microphone.Name, Kind.Microphone, null, null, null, microphone));
                    }
                }
                if (_itemKind == Kind.Metadata)
                {
                    foreach (IMetadataDevice metadataDevice in _recorder.MetadataDevices.Values)
                    {
                        ret.Add(new DeviceItem(_recorder.ServerId, _recorder.Guid, metadataDevice.Guid, metadataDevice.Name, Kind.Metadata, null, null, ConfigurationAsync.BuildMetadataProperties(metadataDevice), metadataDevice));
                    }
                }
                if (_itemKind == Kind.Speaker)
                {
                    foreach (Speaker speaker in _recorder.Speakers)
                    {
                        ret.Add(new DeviceItem(_recorder.ServerId, _recorder.Guid, speaker.Guid, speaker.Name, Kind.Speaker, null, null));
                    }
                }
                if (_itemKind == Kind.Matrix)
                {
                    foreach (MatrixMonitor matrixItem in _recorder.MatrixMonitors)
                    {
                        ret.Add(new DeviceItem(_recorder.ServerId, _recorder.Guid, matrixItem.Guid, matrixItem.Name, Kind.Matrix, null, null));
                    }
                }

                if (_itemKind == Kind.TriggerEvent)
                {
                    foreach (UserDefinedEvent userDefinedEvent in _recorder.Events)
                    {
                        // Only Manual events count as trigger events; all other types are skipped
                        // here.
                        if (userDefinedEvent.EventType == "Manual")
                        {
                            // external trigger event
                            Item item = new DeviceItem(_recorder.ServerId, _recorder.Guid, userDefinedEvent.Guid, userDefinedEvent.Name, Kind.TriggerEvent, null, null);
                            item.Properties["EventType"] = userDefinedEvent.EventType;
                            item.Properties["SubType"] = userDefinedEvent.EventType;
                            ret.Add(item);
                        }
                    }
                }
            }
            return ret;
        }

        public override Item GetParent()
        {
            // Each call returns a new parent item built from the same system info and recorder,
            // with Guid.Empty as the third argument.
            return new RecorderFolderByTypeItem(_recordingServerSystemInfo, _recorder, Guid.Empty);
        }
    }
}
