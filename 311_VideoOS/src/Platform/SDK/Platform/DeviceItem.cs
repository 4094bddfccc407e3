/*
 * Wraps a non-camera device, event, output or preset as a tree item and builds its type-specific
 * state. The main constructor copies access properties for microphones, speakers and metadata
 * devices, then applies caller-supplied properties and records positioning data. Related cameras
 * and authorization flags are computed lazily on first request and then cached for the item's
 * lifetime. Data sources are chosen by kind, and the parent resolves to a recorder folder when the
 * parent id names a recorder, otherwise to a server item.
 */
using VideoOS.Platform.SDK.Interface;
using VideoOS.Platform.SDK.Config;
using System;
using System.Collections.Generic;
using VideoOS.Platform.Data;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.SDK.Platform
{
    /// <summary>
    /// All devices including Camera, but not Cameras
    /// </summary>
    internal class DeviceItem : Item
    {
        /// <summary>
        /// Taken from the device at construction, or left null when no device is passed.
        /// </summary>
        private PositioningInformation _posInfo;
        /// <summary>
        /// Filled on the first read of Authorization and reused afterwards.
        /// </summary>
        private Dictionary<string, string> _authorization;

        // Definition of children cannot be used for Camera Items
        public DeviceItem(ServerId serverId, Guid parentId, Guid id, string name, Guid itemKind, List<Item> children = null, List<Item> related = null, Dictionary<string, string> properties = default(Dictionary<string, string>), IDevice device = default(IDevice))
            : base(new FQID(serverId, parentId, id, FolderType.No, itemKind), name)
        {
            _children = children;
            _related = related;
            HasChildren = _children != null && _children.Count > 0 ? HasChildren.Yes : HasChildren.No;
            // A null related list means not yet computed, hence Maybe; GetRelated fills the list
            // and replaces the flag with Yes or No.
            HasRelated = _related == null ? HasRelated.Maybe : _related.Count > 0 ? HasRelated.Yes : HasRelated.No;

            // Presets are identified by name, so the object id is cleared.
            if (itemKind == Kind.Preset)
            {
                // Handle Preset Items
                FQID.ObjectIdString = name;
                FQID.ObjectId = Guid.Empty; //  In spite of id above
            }

            if (itemKind == Kind.Microphone)
            {
                // A device of the wrong type for the kind is ignored without error, and no access
                // properties are added.
                IMicrophone microphone = device as IMicrophone;
                if (microphone != null)
                {
                    ConfigurationAsync.AddProperties(device, microphone.MicrophoneAccess, this);
                }
            }
            if (itemKind == Kind.Speaker)
            {
                ISpeaker speaker = device as ISpeaker;
                if (speaker != null)
                {
                    ConfigurationAsync.AddProperties(device, speaker.SpeakerAccess, this);
                    ConfigurationAsync.AddSpeakerProperties(speaker, this);
                }
            }
            if (itemKind == Kind.Metadata)
            {
                IMetadataDevice metadataDevice = device as IMetadataDevice;
                if (metadataDevice != null)
                {
                    ConfigurationAsync.AddProperties(device, metadataDevice.MetadataAccess, this);
                }
            }

            // These are copied after the access properties, so a caller-supplied key overwrites a
            // value of the same key set above.
            if (properties != null)
            {
                foreach (string key in properties.Keys)
                {
                    Properties[key] = properties[key];
                }
            }

            // For this server type the export name replaces the object id string, and only when a
            // device object was passed.
            if (serverId.ServerType == "BLK")
            {
                // if device in file, set item objectId string to the device export name as it will be used to locate play back instances
                if (itemKind == Kind.Microphone || itemKind == Kind.Speaker || itemKind == Kind.Metadata)
                {
                    if (device != null)
                    {
                        FQID.ObjectIdString = device.DBExportName;
                    }
                }
            }

            if (device != null)
            {
                _posInfo = device.PositioningInformation;
            }
        }

        /// <summary>
        /// Takes an explicit folder type but no device or properties; only the preset rule is
        /// applied.
        /// </summary>
        public DeviceItem(ServerId serverId, Guid parentId, Guid id, string name, FolderType folderType, Guid itemKind, List<Item> children, List<Item> related)
            : base(new FQID(serverId, parentId, id, folderType, itemKind), name)
        {
            _children = children;
            _related = related;
            HasChildren = _children != null && _children.Count > 0 ? HasChildren.Yes : HasChildren.No;
            HasRelated = _related == null ? HasRelated.Maybe : _related.Count > 0 ? HasRelated.Yes : HasRelated.No;

            if (itemKind == Kind.Preset)
            {
                // Handle Preset Items
                FQID.ObjectIdString = name;
                FQID.ObjectId = Guid.Empty; //  In spite of id above
            }
        }

        public override Item GetParent()
        {
            ISystemInfo systemInfo = ((SDKConfiguration)FQID.ServerId.UserContext.Configuration).FindSystemInfo(FQID.ServerId, true);
            // A parent id that is not a recorder falls back to looking up a Server item with that
            // id.
            if (systemInfo.Recorders.ContainsKey(FQID.ParentId))
            {
                IRecorder recorderEx = systemInfo.Recorders[FQID.ParentId];
                if (recorderEx != null)
                {
                    return new RecorderFolderByTypeItem(systemInfo, recorderEx, Guid.Empty);
                }
            }
            return FQID.ServerId.UserContext.Configuration.GetItem(FQID.ServerId, FQID.ParentId, Kind.Server);
        }

        public override DataSource GetDataSource()
        {
            // Camera, microphone and speaker share the sequence source; metadata gets its own
            // source, and any other kind has none.
            if (FQID.Kind == Kind.Camera)
            {
                return new SequenceDataSource(this);
            }
            if (FQID.Kind == Kind.Microphone)
            {
                return new SequenceDataSource(this);
            }
            if (FQID.Kind == Kind.Speaker)
            {
                return new SequenceDataSource(this);
            }
            if (FQID.Kind == Kind.Metadata)
            {
                return new MetadataSource(this);
            }
            return null;

        }
        public override List<Item> GetChildren()
        {
            if (_children == null)
                return new List<Item>();
            return _children;
        }
        public override List<Item> GetRelated()
        {
            // Computed once: every camera in the system is scanned, and a camera counts as related
            // if its microphone, its speaker or any related metadata device has this item's object
            // id. E.g. a microphone attached to two cameras yields two camera items and HasRelated
            // Yes; no matches leaves an empty list that is still cached.
            if (_related == null)
            {
                _related = new List<Item>();
                ISystemInfo systemInfo = ((SDKConfiguration)FQID.ServerId.UserContext.Configuration).FindSystemInfo(FQID.ServerId, true);

                foreach (ICamera camera in systemInfo.Cameras)
                {
                    bool found = false;
                    if (camera.Microphone != null && camera.Microphone.Guid == FQID.ObjectId)
                    {
                        found = true;
                    }
                    if (camera.Speaker != null && camera.Speaker.Guid == FQID.ObjectId)
                    {
                        found = true;
                    }
                    if (camera.RelatedMetadataDevices != null)
                    {
                        foreach (IMetadataDevice md in camera.RelatedMetadataDevices)
                        {
                            if (md.Guid == FQID.ObjectId)
                            {
                                found = true;
                                // One match is enough for this camera, so the remaining metadata
                                // devices are skipped.
                                break;
                            }
                        }
                    }
                    if (found)
                    {
                        _related.Add(FQID.ServerId.UserContext.Configuration.GetItem(camera.Guid, Kind.Camera));
                    }
                }
                HasRelated = _related.Count > 0 ? HasRelated.Yes : HasRelated.No;
            }
            return _related;
        }

        public override Dictionary<string, string> Authorization
        {
            get
            {
                if (_authorization != null)
                    return _authorization;
                _authorization = new Dictionary<string, string>();

                // Output items get an Activate entry only when the output is found in system info;
                // otherwise the dictionary stays empty.
                if (FQID.Kind == Kind.Output)
                {
                    ISystemInfo systemInfo = ((SDKConfiguration)FQID.ServerId.UserContext.Configuration).FindSystemInfo(FQID.ServerId, true);
                    if (systemInfo.OutputDevices.ContainsKey(FQID.ObjectId))
                    {
                        OutputDevice output = systemInfo.OutputDevices[FQID.ObjectId];
                        _authorization.Add("Activate", output != null && output.CanActivate ? "Yes" : "No");
                    }
                    return _authorization;
                }

                if (FQID.Kind == Kind.TriggerEvent)
                {
                    try
                    {
                        // CheckPermission signals denial by throwing, so any exception is turned
                        // into No.
                        SecurityAccess.CheckPermission(this, "Trigger", FQID.ServerId);

                        _authorization["Trigger"] = "Yes";
                    }
                    catch (Exception)
                    {
                        _authorization["Trigger"] = "No";
                    }
                }
                // Kinds other than Output and TriggerEvent get an empty dictionary, which is
                // cached like the others.
                return _authorization;
            }
        }

        public override PositioningInformation PositioningInformation
        {
            // Assignments are ignored; the value stays the one captured from the device.
            get { return _posInfo; }
            set { }
        }
    }
}
