/*
 * Builds the nodes of a navigation tree for a surveillance system, in two layouts. The by-type
 * layout goes from a system to its recorders and then to per-kind device folders and hardware. The
 * by-group layout goes from a system to its configured device groups and event types. A filter
 * kind of Guid.Empty shows every branch; any other value keeps only the branches of that kind.
 * Most children are built when GetChildren is called, after Populate runs on the shared
 * ISystemInfo. Parents are rebuilt as new, unfiltered ServerFolderByTypeItem objects, and the
 * hardware folder builds its children once, in its constructor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using VideoOS.Platform.SDK.Interface;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.SDK.Resources;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.SDK.Platform
{
    /// <summary>
    /// Item for Item tree "by type" navigation
    /// </summary>
    internal class ServerFolderByTypeItem : Item
    {
        /// <summary>
        /// The system whose populated configuration drives GetChildren; it also resolves slave
        /// systems through its user context.
        /// </summary>
        private ISystemInfo _sysInfo;
        /// <summary>
        /// Guid.Empty means no filtering. The filter is passed down to recorder folders but not to
        /// slave system folders.
        /// </summary>
        private Guid _filterKind;

        /// <summary>
        /// Construct new Server folder by type item
        /// </summary>
        public ServerFolderByTypeItem(ISystemInfo systemInfo, Guid filterKind)
            : base(systemInfo.ServerId, Guid.Empty, systemInfo.Id, systemInfo.Name, FolderType.SystemDefined, Kind.Server)
        {
            _sysInfo = systemInfo;
            _filterKind = filterKind;

            // URL and URL_Server get the same value here.
            Properties["URL"] = systemInfo.Url;
            Properties["URL_Server"] = systemInfo.Url;
            // Address holds only the Host part of the URI that UrlUtil.BuildUri builds from Url.
            Properties["Address"] = UrlUtil.BuildUri(systemInfo.Url).Host;
            // Concatenating with an empty string turns the value into text, and a null reference
            // becomes an empty string instead of throwing.
            Properties["Port"] = systemInfo.Port + "";
            Properties["Guid"] = systemInfo.Id.ToString();
            Properties["MacAddress"] = systemInfo.MacAddress + "";
            // System properties are copied after the fixed keys, so a system property named URL,
            // Port or Address replaces the value set above.
            foreach (string key in systemInfo.Properties.Keys)
            {
                Properties[key] = systemInfo.Properties[key];
                // The ServerType value is also exposed under ProductCode.
                if (key == "ServerType")
                    Properties["ProductCode"] = systemInfo.Properties[key];
            }
        }

        /// <summary>
        /// All AllFolderItem, RecorderFolderByTypeItem and ServerFolderByTypeItem children
        /// </summary>
        /// <returns></returns>
        public override List<Item> GetChildren()
        {
            // Populate must run before the configuration is read. If the system is still not
            // populated afterwards, an empty list is returned rather than a partial tree.
            _sysInfo.Populate();
            List<Item> folders = new List<Item>();
            if (_sysInfo.Populated == false)
                return folders;

            // Each branch is added when there is no filter or the filter equals its kind, and also
            // only when the product supports that kind.
            if (_filterKind == Guid.Empty || _filterKind == Kind.TriggerEvent)
            {
                if (_sysInfo.ProductSupportOfKind(Kind.TriggerEvent))
                    folders.Add(new AllFolderItem(_sysInfo, String.Format(Strings.AllEvents, _sysInfo.Name), Kind.TriggerEvent));
            }

            if (_filterKind == Guid.Empty || _filterKind == Kind.Matrix)
            {
                if (_sysInfo.ProductSupportOfKind(Kind.Matrix))
                    folders.Add(new AllFolderItem(_sysInfo, String.Format(Strings.AllMatrix, _sysInfo.Name), Kind.Matrix));
            }

            if (_filterKind == Guid.Empty || _filterKind == Kind.TransactSource)
            {
                if (_sysInfo.ProductSupportOfKind(Kind.TransactSource))
                    folders.Add(new AllFolderItem(_sysInfo, String.Format(Strings.AllTransactionSources, _sysInfo.Name), Kind.TransactSource));
            }

            // Device kinds and Server live below recorders, so these filters (or no filter) expand
            // recorders and slave systems. A TriggerEvent, Matrix or TransactSource filter yields
            // only its own all-folder. For example, a Camera filter gives only recorder folders,
            // each of them filtered to Camera.
            if (_filterKind == Guid.Empty || _filterKind == Kind.Camera || _filterKind == Kind.InputEvent || _filterKind == Kind.Output ||
                _filterKind == Kind.Microphone || _filterKind == Kind.Speaker || _filterKind == Kind.Metadata ||
                _filterKind == Kind.Hardware || _filterKind == Kind.Server)
            {
                foreach (var recorderInfo in _sysInfo.Recorders)
                    folders.Add(new RecorderFolderByTypeItem(_sysInfo, recorderInfo, _filterKind));

                foreach (Guid slaveId in _sysInfo.SlaveIds)
                {
                    // This assumes the configuration is an SDKConfiguration, since the cast throws
                    // otherwise. Slave ids with no system info are skipped.
                    var slaveInfo = ((SDKConfiguration)_sysInfo.UserContext.Configuration).GetSystemInfo(slaveId);
                    if (slaveInfo != null)
                        folders.Add(new ServerFolderByTypeItem(slaveInfo, Guid.Empty));
                }
            }
            return folders;
        }
    }

    /// <summary>
    /// Recording server folder with filter kind
    /// </summary>
    internal class RecorderFolderByTypeItem : Item
    {
        /// <summary>
        /// The owning system, used for product-support checks and for rebuilding the parent.
        /// </summary>
        private ISystemInfo _sysInfo;
        /// <summary>
        /// The recorder whose name labels the folders and which is handed to each device folder.
        /// </summary>
        private IRecorder _recorder;
        /// <summary>
        /// Same meaning as in ServerFolderByTypeItem: Guid.Empty shows every device kind.
        /// </summary>
        private Guid _filterKind;

        /// <summary>
        /// Construct new Recording server folder by type item
        /// </summary>
        public RecorderFolderByTypeItem(ISystemInfo systemInfo, IRecorder recorder, Guid filterKind)
            : base(recorder.ServerId, recorder.Name, FolderType.SystemDefined, Kind.Server)
        {
            _sysInfo = systemInfo;
            _recorder = recorder;
            _filterKind = filterKind;

            // The base constructor receives only the server id and name, so parent and object ids
            // are set afterwards. The recorder node is keyed by the system id and the recorder
            // Guid.
            FQID.ParentId = systemInfo.Id;
            FQID.ObjectId = recorder.Guid;

            // URL is composed from an http scheme, the recorder's host name and its port.
            Properties["URL"] = new UriBuilder("http://", recorder.HostName, recorder.Port).ToString();
            // Address is the host that UriBuilder parses out of HostName.
            Properties["Address"] = new UriBuilder(recorder.HostName).Host;
            Properties["Guid"] = recorder.Guid.ToString();
            Properties["Port"] = recorder.Port + "";
            Properties["MacAddress"] = systemInfo.MacAddress + "";
            // System-wide properties are copied last and override same-named keys set above.
            // Unlike the server folders, no ProductCode is mirrored here.
            foreach (string key in systemInfo.Properties.Keys)
            {
                Properties[key] = systemInfo.Properties[key];
            }
        }

        /// <summary>
        /// List of device folders on the recording server, filtered by kind
        /// </summary>
        /// <returns></returns>
        public override List<Item> GetChildren()
        {
            // Same populate-then-check rule as the server folder: an unpopulated system gives no
            // children.
            _sysInfo.Populate();
            List<Item> folders = new List<Item>();
            if (_sysInfo.Populated == false)
                return folders;

            // The cameras folder is the only one added without a ProductSupportOfKind check, so it
            // appears whenever the filter allows it.
            if (_filterKind == Guid.Empty ||_filterKind == Kind.Camera)
                folders.Add(new AllRSFolderItem(FQID.ServerId, String.Format(Strings.AllCameras, _recorder.Name), Kind.Camera, _recorder));

            if (_filterKind == Guid.Empty || _filterKind == Kind.InputEvent)
            {
                if (_sysInfo.ProductSupportOfKind(Kind.InputEvent))
                    folders.Add(new AllRSFolderItem(FQID.ServerId, String.Format(Strings.AllInputs, _recorder.Name), Kind.InputEvent, _recorder));
            }

            if (_filterKind == Guid.Empty || _filterKind == Kind.Output)
            {
                if (_sysInfo.ProductSupportOfKind(Kind.Output))
                    folders.Add(new AllRSFolderItem(FQID.ServerId, String.Format(Strings.AllOutputs, _recorder.Name), Kind.Output, _recorder));
            }

            if (_filterKind == Guid.Empty || _filterKind == Kind.Microphone)
            {
                if (_sysInfo.ProductSupportOfKind(Kind.Microphone))
                    folders.Add(new AllRSFolderItem(FQID.ServerId, String.Format(Strings.AllMicrophones, _recorder.Name), Kind.Microphone, _recorder));
            }

            if (_filterKind == Guid.Empty || _filterKind == Kind.Metadata)
            {
                if (_sysInfo.ProductSupportOfKind(Kind.Metadata))
                    folders.Add(new AllRSFolderItem(FQID.ServerId, String.Format(Strings.AllMetadataDevices, _recorder.Name), Kind.Metadata, _recorder));
            }

            if (_filterKind == Guid.Empty || _filterKind == Kind.Speaker)
            {
                if (_sysInfo.ProductSupportOfKind(Kind.Speaker))
                    folders.Add(new AllRSFolderItem(FQID.ServerId, String.Format(Strings.AllSpeakers, _recorder.Name), Kind.Speaker, _recorder));
            }

            // Hardware uses its own folder type, which lists hardware entries rather than devices
            // of one kind.
            if (_filterKind == Guid.Empty || _filterKind == Kind.Hardware)
            {
                if (_sysInfo.ProductSupportOfKind(Kind.Hardware))
                    folders.Add(new HardwareFolderItem(FQID.ServerId, String.Format(Strings.AllHardware, _recorder.Name), _recorder));
            }
            return folders;
        }

        /// <summary>
        /// Return ServerFolderByTypeItem as parent
        /// </summary>
        /// <returns></returns>
        public override Item GetParent()
        {
            // A fresh, unfiltered server folder is created on every call, so the original parent's
            // filter is not kept and the parent is a new object each time.
            return new ServerFolderByTypeItem(_sysInfo, Guid.Empty);
        }
    }

    /// <summary>
    /// Lists the hardware of one recorder. Its children are built once in the constructor, so later
    /// changes to the recorder's Hardware map do not appear in an existing instance.
    /// </summary>
    internal class HardwareFolderItem : Item
    {
        private Image _icon;
        private ServerId _serverId;
        private IRecorder _recorder;

        /// <summary>
        /// Construct new HardwareFolderItem
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="name"></param>
        /// <param name="recorder"></param>
        public HardwareFolderItem(ServerId serverId, string name, IRecorder recorder)
            : base(new FQID(serverId, serverId.Id, Kind.Hardware, FolderType.SystemDefined, Kind.Hardware), name)
        {
            // The FQID passed to the base constructor uses the server id as ObjectId and
            // Kind.Hardware both as Kind and as FolderContent.
            _serverId = serverId;
            _recorder = recorder;
            // BuildChildren runs before the icon is loaded. It passes this folder as the parent of
            // each HardwareItem.
            BuildChildren();
            Assembly ass = Assembly.GetExecutingAssembly();
            // The icon is read from an embedded resource named after the executing assembly.
            // GetManifestResourceStream returns null when no such resource exists, and the Bitmap
            // constructor then throws.
            _icon = new Bitmap(ass.GetManifestResourceStream(ass.GetName().Name + ".Resources.Hardware16ni8.ico"));
        }

        private void BuildChildren()
        {
            List<Item> hardware = new List<Item>();
            // A null Hardware map leaves the folder with an empty child list instead of failing.
            if (_recorder.Hardware != null)
            {
                foreach (IHardwareInfo h in _recorder.Hardware.Values)
                {
                    hardware.Add(new HardwareItem(this, _recorder, h));
                }
            }
            // The list is stored through SetChildren, so this folder does not override
            // GetChildren.
            SetChildren(hardware);
        }

        /// <summary>
        /// Return the server item as parent
        /// </summary>
        /// <returns></returns>
        public override Item GetParent()
        {
            // The parent is looked up as the server item through the global Configuration, not as
            // the recorder folder that created this folder.
            return Configuration.Instance.GetItem(FQID.ServerId, FQID.ServerId.Id, Kind.Server);
        }

        /// <summary>
        /// Icon
        /// </summary>
        public override Image Icon
        {
            get
            {
                return _icon;
            }
            set
            {
                _icon = value;
            }
        }
    }

    /// <summary>
    /// Item representing one piece of hardware on a recording server
    /// </summary>
    internal class HardwareItem : Item
    {
        /// <summary>
        /// The parent item passed in (the hardware folder when built by BuildChildren). Its
        /// FQID.ServerId keys this item and is used for device lookups.
        /// </summary>
        private Item _recorderItem;
        /// <summary>
        /// The recorder whose device dictionaries classify this hardware's device ids in
        /// GetRelated.
        /// </summary>
        private IRecorder _recorder;
        private Image _icon;
        /// <summary>
        /// The hardware entry that supplies the name, id, interconnected flag, URI and device ids.
        /// </summary>
        private IHardwareInfo _hardware;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="recorderItem"></param>
        /// <param name="recorder"></param>
        /// <param name="hardware"></param>
        public HardwareItem(Item recorderItem, IRecorder recorder, IHardwareInfo hardware)
        {
            _hardware = hardware;
            _recorderItem = recorderItem;
            _recorder = recorder;
            Name = hardware.Name;
            // ObjectId is the HardwareId and FolderType is No, which marks this as a leaf entry
            // under the parent's server.
            FQID = new FQID(_recorderItem.FQID.ServerId, _recorderItem.FQID.ServerId.Id, hardware.HardwareId, FolderType.No, Kind.Hardware);

            // The interconnected flag is exposed as the text Yes or No and also selects the icon
            // below.
            Properties.Add("IsInterconnectedProduct", (hardware.Interconnected) ? "Yes" : "No");
            Properties.Add("Address", hardware.Uri);

            Assembly ass = Assembly.GetExecutingAssembly();
            // Interconnected hardware gets a distinct embedded icon; all other hardware shares the
            // folder's hardware icon.
            if (hardware.Interconnected == true)
                _icon = new Bitmap(ass.GetManifestResourceStream(ass.GetName().Name + ".Resources.Interconnected_hardware_16x16.ico"));
            else
                _icon = new Bitmap(ass.GetManifestResourceStream(ass.GetName().Name + ".Resources.Hardware16ni8.ico"));
        }

        /// <summary>
        /// Returns _recorderItem as parent
        /// </summary>
        /// <returns></returns>
        public override Item GetParent()
        {
            return _recorderItem;
        }

        /// <summary>
        /// Icon
        /// </summary>
        public override Image Icon
        {
            get
            {
                return _icon;
            }
            set
            {
                _icon = value;
            }
        }

        /// <summary>
        /// List of devices on this hardware
        /// </summary>
        /// <returns></returns>
        public override List<Item> GetRelated()
        {
            // Related items are the device items attached to this hardware. The result is empty
            // when there is no hardware entry or it has no device ids.
            List<Item> related = new List<Item>();
            if ((_hardware != null) && (_hardware.DeviceIds != null))
            {
                // The device dictionaries are read under the recorder's lock, so lookups are
                // consistent with other code that locks the same object.
                lock (_recorder.LockObject)
                {
                    foreach (Guid deviceId in _hardware.DeviceIds)
                    {
                        // The kind stays Guid.Empty when the id is in none of the collections, and
                        // that device is then skipped.
                        Guid kind = Guid.Empty;
                        // See if camera
                        if (_recorder.Cameras.ContainsKey(deviceId))
                            kind = Kind.Camera;
                        else if (_recorder.Microphones.ContainsKey(deviceId))
                            kind = Kind.Microphone;
                        else if (_recorder.Speakers.ContainsKey(deviceId))
                            kind = Kind.Speaker;
                        else if (_recorder.Events.InputEvents.ContainsKey(deviceId))
                            kind = Kind.InputEvent;
                        else if (_recorder.OutputDevices.ContainsKey(deviceId))
                            kind = Kind.Output;
                        else if (_recorder.MetadataDevices.ContainsKey(deviceId))
                            kind = Kind.Metadata;

                        if (kind != Guid.Empty)
                        {
                            // The device item is resolved through the configuration of the
                            // parent's user context. Ids it cannot resolve (null) are dropped.
                            Item deviceItem = _recorderItem.FQID.ServerId.UserContext.Configuration.GetItem(_recorderItem.FQID.ServerId, deviceId, kind);
                            if (deviceItem != null)
                                related.Add(deviceItem);
                        }
                    }
                }
            }
            return related;
        }
    }

    /// <summary>
    /// Item for Item tree "by group" navigation
    /// </summary>
    internal class ServerFolderByGroupItem : Item
    {
        /// <summary>
        /// The system whose ConfigurationInfo groups feed the group builders below.
        /// </summary>
        private ISystemInfo _sysInfo;
        /// <summary>
        /// Guid.Empty shows every group kind; otherwise only the matching builder runs.
        /// </summary>
        private Guid _filterKind;

        /// <summary>
        /// Construct new server folder by group item
        /// </summary>
        public ServerFolderByGroupItem(ISystemInfo systemInfo, Guid filterKind)
            : base(systemInfo.ServerId, Guid.Empty, systemInfo.Id, systemInfo.Name, FolderType.UserDefined, Kind.Server)
        {
            // The base constructor marks this node FolderType.UserDefined, whereas the by-type
            // server folder is SystemDefined.
            _sysInfo = systemInfo;
            _filterKind = filterKind;

            Properties["URL"] = systemInfo.Url;
            // Address is taken here through UriBuilder rather than UrlUtil.BuildUri, and no
            // URL_Server key is set.
            Properties["Address"] = new UriBuilder(systemInfo.Url).Host;
            Properties["Port"] = systemInfo.Port + "";
            Properties["Guid"] = systemInfo.Id.ToString();
            Properties["MacAddress"] = systemInfo.MacAddress + "";
            foreach (string key in systemInfo.Properties.Keys)
            {
                Properties[key] = systemInfo.Properties[key];
                if (key == "ServerType")
                    Properties["ProductCode"] = systemInfo.Properties[key];
            }
        }

        /// <summary>
        /// Return list of "group as folders" items
        /// </summary>
        /// <returns></returns>
        public override List<Item> GetChildren()
        {
            // Groups are read only after a successful Populate; otherwise the list stays empty.
            _sysInfo.Populate();
            List<Item> folders = new List<Item>();
            if (_sysInfo.Populated == false)
                return folders;

            Item item;
            // Each builder returns null when it has no groups or when it fails, and null results
            // are skipped. The order is fixed: cameras, inputs, outputs, microphones, metadata,
            // events, speakers.
            if (_filterKind == Guid.Empty || _filterKind == Kind.Camera)
            {
                item = BuildCameraGroup(_sysInfo);
                if (item != null)
                    folders.Add(item);
            }
            if (_filterKind == Guid.Empty || _filterKind == Kind.InputEvent)
            {
                item = BuildInputGroup(_sysInfo);
                if (item != null)
                    folders.Add(item);
            }
            if (_filterKind == Guid.Empty || _filterKind == Kind.Output)
            {
                item = BuildOutputGroup(_sysInfo);
                if (item != null)
                    folders.Add(item);
            }
            if (_filterKind == Guid.Empty || _filterKind == Kind.Microphone)
            {
                item = BuildMicrophoneGroup(_sysInfo);
                if (item != null)
                    folders.Add(item);
            }
            if (_filterKind == Guid.Empty || _filterKind == Kind.Metadata)
            {
                item = BuildMetadataDeviceGroup(_sysInfo);
                if (item != null)
                    folders.Add(item);
            }
            if (_filterKind == Guid.Empty || _filterKind == Kind.TriggerEvent)
            {
                item = BuildEventGroup(_sysInfo);
                if (item != null)
                    folders.Add(item);
            }
            if (_filterKind == Guid.Empty || _filterKind == Kind.Speaker)
            {
                item = BuildSpeakerGroup(_sysInfo);
                if (item != null)
                    folders.Add(item);
            }
            return folders;
        }

        /// <summary>
        /// Wraps each camera group in a CameraFolderItem under one Camera Groups folder. Any
        /// exception is swallowed and yields null, so a failure hides only this branch.
        /// </summary>
        internal static Item BuildCameraGroup(ISystemInfo systemInfo)
        {
            try
            {
                List<Item> originalFolders = new List<Item>();
                foreach (ICameraGroupInfo cg in systemInfo.ConfigurationInfo.CameraGroups)
                {
                    originalFolders.Add(new CameraFolderItem(systemInfo, Kind.Camera, cg, cg.Name));
                }
                // With no camera groups there is no top folder at all, rather than an empty one.
                if (originalFolders.Count > 0)
                    return new FolderItem(systemInfo.ServerId, Kind.Camera, Strings.CameraGroups, Kind.Camera, originalFolders);
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Same pattern as the camera builder, for input groups under Kind.InputEvent.
        /// </summary>
        internal static Item BuildInputGroup(ISystemInfo systemInfo)
        {
            try
            {
                List<Item> originalFolders = new List<Item>();
                foreach (IInputGroupInfo ig in systemInfo.ConfigurationInfo.InputGroups)
                {
                    originalFolders.Add(new InputFolderItem(systemInfo, Kind.InputEvent, ig, ig.Name));
                }
                if (originalFolders.Count > 0)
                    return new FolderItem(systemInfo.ServerId, Kind.InputEvent, Strings.InputGroups, Kind.InputEvent, originalFolders);
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Same pattern, for output groups.
        /// </summary>
        internal static Item BuildOutputGroup(ISystemInfo systemInfo)
        {
            try
            {
                List<Item> originalFolders = new List<Item>();
                foreach (IOutputGroupInfo og in systemInfo.ConfigurationInfo.OutputGroups)
                {
                    originalFolders.Add(new OutputFolderItem(systemInfo, Kind.Output, og, og.Name));
                }
                if (originalFolders.Count > 0)
                    return new FolderItem(systemInfo.ServerId, Kind.Output, Strings.OutputGroups, Kind.Output, originalFolders);
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Same pattern, for microphone groups.
        /// </summary>
        internal static Item BuildMicrophoneGroup(ISystemInfo systemInfo)
        {
            try
            {
                List<Item> originalFolders = new List<Item>();
                foreach (IMicrophoneGroupInfo mg in systemInfo.ConfigurationInfo.MicrophoneGroups)
                {
                    originalFolders.Add(new MicrophoneFolderItem(systemInfo, Kind.Microphone, mg, mg.Name));
                }
                if (originalFolders.Count > 0)
                    return new FolderItem(systemInfo.ServerId, Kind.Microphone, Strings.MicrophoneGroups, Kind.Microphone, originalFolders);
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Same pattern, for metadata groups. Unlike the other builders it is public and checks the
        /// group collection for null explicitly instead of relying on the catch.
        /// </summary>
        public static Item BuildMetadataDeviceGroup(ISystemInfo systemInfo)
        {
            try
            {
                List<Item> originalFolders = new List<Item>();
                if (systemInfo.ConfigurationInfo.MetadataDeviceGroups == null)
                    return null;
                foreach (IMetadataDeviceGroupInfo mg in systemInfo.ConfigurationInfo.MetadataDeviceGroups)
                {
                    originalFolders.Add(new MetadataDeviceFolderItem(systemInfo, Kind.Metadata, mg, mg.Name));
                }
                if (originalFolders.Count > 0)
                    return new FolderItem(systemInfo.ServerId, Kind.Metadata, Strings.MetadataDeviceGroups, Kind.Metadata, originalFolders);
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Same pattern, for speaker groups.
        /// </summary>
        internal static Item BuildSpeakerGroup(ISystemInfo systemInfo)
        {
            try
            {
                List<Item> originalFolders = new List<Item>();
                foreach (ISpeakerGroupInfo mg in systemInfo.ConfigurationInfo.SpeakerGroups)
                {
                    originalFolders.Add(new SpeakerFolderItem(systemInfo, Kind.Speaker, mg, mg.Name));
                }
                if (originalFolders.Count > 0)
                    return new FolderItem(systemInfo.ServerId, Kind.Speaker, Strings.SpeakerGroups, Kind.Speaker, originalFolders);
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Builds event type groups plus one Generic Events folder. The generic folder holds
        /// external system event types that are not in any group and are not among the three
        /// message types seeded below.
        /// </summary>
        internal static Item BuildEventGroup(ISystemInfo systemInfo)
        {
            try
            {
                List<Item> originalFolders = new List<Item>();
                // Seeded with the start-recording, stop-recording and play-audio message ids.
                // Every event type listed in a group is added while the group folders are built.
                HashSet<Guid> builtInList = new HashSet<Guid>();
                builtInList.Add(MessageManager.StartRecordingGuid);
                builtInList.Add(MessageManager.StopRecordingGuid);
                builtInList.Add(MessageManager.RequestPlayAudioGuid);
                foreach (IEventTypeGroupInfo eg in systemInfo.ConfigurationInfo.EventTypeGroups) 
                {
                    originalFolders.Add(new EventTypeFolderItem(systemInfo, Kind.TriggerEvent, eg, eg.Name));
                    foreach (Guid eventTypeId in eg.EventTypes)
                        builtInList.Add(eventTypeId);
                }
                List<Item> generalFolder = new List<Item>();
                // Example: external type A is in a group, external type B is in none, and type C
                // is not external. Only B lands in Generic Events.
                foreach (ISystemEventTypeInfo et in systemInfo.ConfigurationInfo.SystemEventTypes)
                {
                    if ((et.EventSource == EventSource.External) && !builtInList.Contains(et.EventTypeId))
                    {
                        // Generic events become DeviceItems of Kind.InputEvent under the system
                        // id, tagged Generic in both EventType and SubType.
                        Item item = new DeviceItem(systemInfo.ServerId, systemInfo.Id, et.EventTypeId, et.Name, Kind.InputEvent);
                        item.Properties["EventType"] = "Generic";
                        item.Properties["SubType"] = "Generic";
                        generalFolder.Add(item);
                    }
                }
                if (generalFolder.Count > 0)
                    originalFolders.Add(new FolderItem(systemInfo.ServerId, Kind.InputEvent, Strings.GenericEvents, Kind.InputEvent, generalFolder));

                // An Event Groups folder is returned even with no groups, as long as generic
                // events exist.
                if (originalFolders.Count > 0)
                    return new FolderItem(systemInfo.ServerId, Kind.TriggerEvent, Strings.EventGroups, Kind.TriggerEvent, originalFolders);
            }
            catch { }
            return null;
        }
    }

    /// <summary>
    /// Item for Item tree "all devices" navigation
    /// </summary>
    internal class AllFolderItem : Item
    {
        /// <summary>
        /// The system that supplies matrix monitors, events and configuration info for the listed
        /// kind.
        /// </summary>
        private ISystemInfo _systemInfo;
        /// <summary>
        /// Selects which branch of GetChildren fills the list. The same value is also used as the
        /// ObjectId in the base FQID.
        /// </summary>
        private Guid _itemKind;

        /// <summary>
        /// Construct new All folder item
        /// </summary>
        public AllFolderItem(ISystemInfo systemInfoEx, string name, Guid itemKind)
            : base(systemInfoEx.ServerId, systemInfoEx.ServerId.Id, itemKind,
                name, FolderType.SystemDefined, itemKind )
        {
            // Because the kind is the ObjectId, all-folders for the same server and kind share one
            // FQID.
            _systemInfo = systemInfoEx;
            _itemKind = itemKind;
        }

        /// <summary>
        /// Return all children of item (DeviceItems)
        /// </summary>
        /// <returns></returns>
        public override List<Item> GetChildren()
        {
            // Unlike the other folders, this method does not call Populate, so it lists whatever
            // the system info already holds.
            List<Item> folders = new List<Item>();
            // Matrix monitors are keyed by the system's server id with the monitor Guid as
            // ObjectId.
            if (_itemKind == Kind.Matrix)
            {
                foreach (MatrixMonitor mm in _systemInfo.MatrixMonitors)
                {
                    ServerId systemId = _systemInfo.ServerId;
                    folders.Add(new DeviceItem(systemId, systemId.Id, mm.Guid, mm.Name, Kind.Matrix));
                }
            }
            if (_itemKind == Kind.TriggerEvent)
            {
                foreach (UserDefinedEvent evt in _systemInfo.Events)
                {                
                    // Only manual events are added
                    if(evt.EventType == "Manual")
                    {
                        // A manual event tied to a recorder is keyed under that recorder's server;
                        // otherwise it uses the system's server id.
                        IRecorder recorder = evt.Recorder;
                        ServerId serverId = (recorder != null) ? recorder.ServerId : _systemInfo.ServerId;

                        Item newItem = new DeviceItem(serverId, serverId.Id, evt.Guid, evt.Name, Kind.TriggerEvent);
                        newItem.Properties["EventType"] = evt.EventType;
                        newItem.Properties["SubType"] = evt.EventType;      
                        folders.Add(newItem);
                    }
                }
            }
            if (_itemKind == Kind.TriggerEvent)
            {
                // TriggerEvent runs both branches. Manual events come first, then generic external
                // event types, flattened into the same list. The exclusion set matches
                // BuildEventGroup, but null ConfigurationInfo or null collections are tolerated
                // here rather than caught.
                var builtInList = new HashSet<Guid>() { MessageManager.StartRecordingGuid, MessageManager.StopRecordingGuid, MessageManager.RequestPlayAudioGuid };
                if (_systemInfo.ConfigurationInfo != null)
                {
                    if (_systemInfo.ConfigurationInfo.EventTypeGroups != null)
                    {
                        foreach (IEventTypeGroupInfo eg in _systemInfo.ConfigurationInfo.EventTypeGroups)
                            foreach (Guid eventTypeId in eg.EventTypes)
                                builtInList.Add(eventTypeId);
                    }
                    if (_systemInfo.ConfigurationInfo.SystemEventTypes != null)
                    {
                        foreach (ISystemEventTypeInfo et in _systemInfo.ConfigurationInfo.SystemEventTypes)
                        {
                            if ((et.EventSource == EventSource.External) && !builtInList.Contains(et.EventTypeId))
                            {
                                Item item = new DeviceItem(_systemInfo.ServerId, _systemInfo.Id, et.EventTypeId, et.Name, Kind.InputEvent);
                                item.Properties["EventType"] = "Generic";
                                item.Properties["SubType"] = "Generic";
                                folders.Add(item);
                            }
                        }
                    }
                }
            }
            if (_itemKind == Kind.TransactSource)
            {
                // Transaction sources come from the item configurations of the transact plugin,
                // queried with no parent through the global Configuration rather than this
                // system's user context.
                folders.AddRange(Configuration.Instance.GetItemConfigurations(ConfigurationAsync.TransactPluginId, null, Kind.TransactSource));
            }
            return folders;
        }

        /// <summary>
        /// Return ServerFolderByTypeItem as parent
        /// </summary>
        /// <returns></returns>
        public override Item GetParent()
        {
            // The parent is a new, unfiltered by-type server folder, as for recorder folders.
            return new ServerFolderByTypeItem(_systemInfo, Guid.Empty);
        }
    }
}
