/*
 * Resolves configuration items for one user context: top-level tree items, single items by FQID or
 * by id and kind, custom setting XML, and per-device property and authorization entries. Each
 * lookup first calls EnsureAllConfigurationLoaded, which populates the shared user context behind
 * a lock. An FQID lookup tries the owning site's system info first, then the transaction-source
 * configuration, then plugin item nodes depth-first. The id-and-kind overloads build an FQID and
 * follow the same path, and they scan every site when no server is given. The two Request methods
 * run GetItems or LookupItem on a pool thread and pass the result to a handler, marshalled through
 * Control.BeginInvoke when a control is given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.Util;
using System.Windows.Forms;
using System.Threading;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.Proxy.ConfigApi;
using VideoOS.Platform.SDK.Common;
using VideoOS.Platform.SDK.Interface;
using VideoOS.Platform.SDK.Server;
using VideoOS.Platform.Server;
using Speaker = VideoOS.Platform.SDK.Config.Speaker;
using UserDefinedEvent = VideoOS.Platform.SDK.Config.UserDefinedEvent;

namespace VideoOS.Platform.SDK.Platform
{
    /// <summary>
    /// Holds one user context and answers item queries against its configuration. The configuration
    /// is cast to SDKConfiguration on every access, so it must be an SDKConfiguration or each
    /// lookup throws InvalidCastException.
    /// </summary>
    internal class ConfigurationAsync
    {
        private readonly UserContext _userContext;
        /// <summary>
        /// Set after the first population attempt, whatever its result. After that,
        /// EnsureAllConfigurationLoaded returns at once without taking the lock.
        /// </summary>
        private bool _configurationLoaded;
        /// <summary>
        /// Serializes the population in EnsureAllConfigurationLoaded, so concurrent first lookups
        /// from pool threads started by the Request methods do not populate side by side.
        /// </summary>
        private object _lockObject = new object();
        /// <summary>
        /// Plugin id passed to Configuration.Instance.GetItemConfiguration whenever a
        /// TransactSource item is looked up.
        /// </summary>
        internal static Guid TransactPluginId = new Guid("71E86D1A-30EE-4D58-8AD6-2CF7245DDA9F");

        internal ConfigurationAsync(UserContext userContext)
        {
            _userContext = userContext;
            _configurationLoaded = false;
        }

        /// <summary>
        /// Returns at once; the top-level user-defined items are built on a thread-pool thread.
        /// UnsafeQueueUserWorkItem does not carry the caller's execution context to that thread.
        /// </summary>
        internal void RequestAsyncItems(AsyncItemsHandler handler, Control control, object callerreference)
        {
            ThreadPool.UnsafeQueueUserWorkItem(RespondAsyncItems, new ThreadPoolContainer(handler, control, callerreference));
        }
        /// <summary>
        /// Runs on the pool thread. With a control, the handler is queued to that control's UI
        /// thread through BeginInvoke and this method does not wait for it. Without a control, the
        /// handler runs right here on the pool thread, so it must not touch UI objects.
        /// </summary>
        private void RespondAsyncItems(Object threadPoolContainer)
        {
            ThreadPoolContainer tpc = (ThreadPoolContainer)threadPoolContainer;

            List<Item> items = new List<Item>();
            // Guid.Empty asks for every top-level item: the site folders and all selectable plugin
            // top nodes.
            items = GetItems(Guid.Empty, ItemHierarchy.UserDefined);
            if (tpc.Control != null)
            {
                tpc.Control.BeginInvoke(tpc.AsyncItemsHandler, items, tpc.CallerReference);
            }
            else
            {
                tpc.AsyncItemsHandler(items, tpc.CallerReference);
            }
        }

        /// <summary>
        /// Same pattern as RequestAsyncItems, but the pool thread resolves a single FQID. A null
        /// FQID reaches the handler as a null item.
        /// </summary>
        internal void RequestAsyncLookupItem(FQID fqid, AsyncItemHandler handler, Control control, object callerreference)
        {
            ThreadPool.UnsafeQueueUserWorkItem(RespondAsyncLookupItem, new AsyncLokupItemContainer(handler, control, callerreference, fqid));
        }
        private void RespondAsyncLookupItem(Object threadPoolContainer)
        {
            AsyncLokupItemContainer tpc = (AsyncLokupItemContainer)threadPoolContainer;

            // An item that cannot be found arrives at the handler as null, not as an exception
            // from this method.
            Item item = LookupItem(tpc.FQID);
            if (tpc.Control != null)
            {
                tpc.Control.BeginInvoke(tpc.AsyncItemHandler, item, tpc.CallerReference);
            }
            else
            {
                tpc.AsyncItemHandler(item, tpc.CallerReference);
            }
        }
        /// <summary>
        /// Populates the user context before the first lookup. The site count is read before the
        /// first PopulateUserContext call, so a change in SystemInfoList during that pass triggers
        /// a second pass. Only the first pass's result decides whether the standalone plugin check
        /// runs.
        /// </summary>
        private void EnsureAllConfigurationLoaded()
        {
            if (_configurationLoaded)
            {
                return;
            }

            lock (_lockObject)
            {
                Exception exception;
                var count = ((SDKConfiguration)_userContext.Configuration).SystemInfoList.Count;
                bool pluginsOK = ParallelHandler.PopulateUserContext(_userContext, out exception);
                if (count != ((SDKConfiguration)_userContext.Configuration).SystemInfoList.Count)
                {
                    // some sites took some more time to respond, lets try again
                    ParallelHandler.PopulateUserContext(_userContext, out exception);
                }
                // The exception from PopulateUserContext is not inspected. A false result only
                // skips the standalone plugin init check.
                if (pluginsOK)
                {
                    if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Standalone)
                    {
                        PluginManager.PluginInitCheckForStandalone();
                    }
                }
                // Set even when population reported failure, so later lookups do not attempt it
                // again.
                _configurationLoaded = true;
            }
        }
        /// <summary>
        /// TransactSource is grouped with the built-in kinds, so GetItems answers it with site
        /// folders instead of searching plugin item nodes for it.
        /// </summary>
        private static bool HandleAsBuiltInKind(Guid kind)
        {
            return kind == Kind.TransactSource || UI.Util.IsBuiltInKind(kind);
        }
        /// <summary>
        /// Builds the top-level items for kind, or for everything when kind is Guid.Empty. Built-in
        /// kinds get one or two folders per site. Other kinds get the top-level plugin item whose
        /// node is the root of kind's parent chain. With Guid.Empty both parts run. An error in the
        /// site loop is logged and ends that loop, keeping the folders already built. An error in
        /// one plugin skips only that plugin.
        /// </summary>
        internal List<Item> GetItems(Guid kind, ItemHierarchy itemHierarchy)
        {
            EnsureAllConfigurationLoaded();

            Admin.ItemNode itemNode = null;
            if (kind != Guid.Empty)
            {
                // Walks ParentKind links up to the root node, so asking for a child kind returns
                // its plugin's top item. If a kind in the chain is unregistered, itemNode ends as
                // null and no plugin item matches below.
                itemNode = PluginManager.GetItemNode(kind);

                while (itemNode != null && itemNode.ParentKind != Guid.Empty) // find top
                {
                    itemNode = PluginManager.GetItemNode(itemNode.ParentKind);
                }
            }

            // Iterates a copy of the site list values rather than the live collection.
            List<ISystemInfo> list = new List<ISystemInfo>(((SDKConfiguration)_userContext.Configuration).SystemInfoList.Values);
            List<Item> others = new List<Item>();
            if (kind == Guid.Empty || HandleAsBuiltInKind(kind))
            {
                try
                {
                    foreach (ISystemInfo info in list)
                    {
                        // Each site whose server type does not start with XPCO gets a by-type
                        // folder, whatever the hierarchy. A type that starts with XPCO but is not
                        // exactly XPCO gets no folder at all. For example, Guid.Empty with
                        // UserDefined over one XPCO site and one other site yields a by-group
                        // folder for the first and a by-type folder for the second.
                        if (!info.ServerId.ServerType.StartsWith("XPCO"))
                        {
                            others.Add(new ServerFolderByTypeItem(info, kind));
                        }

                        // With UserDefined an XPCO site yields only the by-group folder, with
                        // SystemDefined only the by-type folder, and with any other hierarchy both.
                        if (info.ServerId.ServerType == "XPCO") // xp corporate site must also be kept as part of list for sub sites)
                        {
                            if (itemHierarchy != ItemHierarchy.UserDefined)
                            {
                                others.Add(new ServerFolderByTypeItem(info, kind));
                            }
                            if (itemHierarchy != ItemHierarchy.SystemDefined)
                            {
                                others.Add(new ServerFolderByGroupItem(info, kind));
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Folders added before the error are kept, and plugin items are still added
                    // below.
                    EnvironmentManager.Instance.Log(true, "Configuration.GetItems()", e.Message, e);
                }
            }

            if (kind == Guid.Empty || !HandleAsBuiltInKind(kind))
            {
                // Plugin items are not offered in the mobile client environment.
                if (EnvironmentManager.Instance.EnvironmentType != EnvironmentType.MobileClient)
                {
                    var plugins = PluginManager.GetPluginDefinitions();
                    foreach (PluginDefinition pluginDefinition in plugins)
                    {
                        // Each plugin is guarded separately, so a failure in one plugin's nodes
                        // does not drop the others.
                        try
                        {
                            if (pluginDefinition.ItemNodes != null)
                            {
                                foreach (Admin.ItemNode itemNode2 in pluginDefinition.ItemNodes)
                                {
                                    // With Guid.Empty every selectable top node qualifies;
                                    // otherwise only the node whose kind equals the root found
                                    // above qualifies. Non-selectable nodes are never returned.
                                    if ((kind == Guid.Empty || (itemNode != null && itemNode.ItemKind == itemNode2.ItemKind)) && itemNode2.Selectable)
                                    {
                                        // The FQID uses the node's kind as both object id and
                                        // kind, with a SystemDefined folder and an empty parent. A
                                        // null result is dropped.
                                        Item item = itemNode2.ItemManager.GetItem(new FQID(_userContext.Configuration.ServerFQID.ServerId, Guid.Empty, itemNode2.ItemKind, FolderType.SystemDefined, itemNode2.ItemKind));
                                        if (item != null)
                                        {
                                            others.Add(item);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            EnvironmentManager.Instance.ExceptionHandler("ConfigurationAsync::BuildTopLevelItems LoadPlugin Loop", ex);
                        }
                    }
                }
            }
            return others;

        }

        /// <summary>
        /// Resolves a full FQID. Returns null for null input, for anything not found, and after any
        /// exception in the try block, which is logged. When the FQID's site is unknown or not
        /// Populated, it falls back to LookupItem(objectId, kind). That overload searches every
        /// site and ignores the FQID's server, parent and folder type.
        /// </summary>
        public Item LookupItem(FQID fqid)
        {
            if (fqid == null)
                return null;
            EnsureAllConfigurationLoaded();

            ISystemInfo systemInfo = ((SDKConfiguration)_userContext.Configuration).FindSystemInfo(fqid.ServerId, true);

            try
            {
                // When the site is populated but yields nothing, the search continues with the
                // transaction-source and plugin steps below. The fallback branch instead returns
                // its result directly, even when that result is null.
                if ((systemInfo != null) && systemInfo.Populated)
                {
                    Item item = LookupWithinSystemInfo(systemInfo, fqid);
                    if (item != null)
                    {
                        return item;
                    }
                }
                else
                {
                    return LookupItem(fqid.ObjectId, fqid.Kind);
                }

                // Transaction sources the site did not produce come from the transaction-source
                // plugin's configuration.
                if (fqid.Kind == Kind.TransactSource)
                {
                    return Configuration.Instance.GetItemConfiguration(TransactPluginId, fqid.Kind, fqid.ObjectId);
                }

                // Searches every plugin's item nodes depth-first. A node whose kind matches
                // returns its ItemManager's answer, even null, and that ends the search. Otherwise
                // the node's children are searched before its next sibling.
                foreach (PluginDefinition pluginDefinition in PlatformManager.PlatformContentTypes())
                {
                    if (pluginDefinition.ItemNodes != null)
                    {
                        foreach (Admin.ItemNode itemNode in pluginDefinition.ItemNodes)
                        {
                            if (fqid.Kind == itemNode.ItemKind)
                            {
                                return itemNode.ItemManager.GetItem(fqid);
                            }

                            Item result = null;
                            if (itemNode.ItemNodes != null)
                            {
                                result = SearchChildItemNodes(pluginDefinition, itemNode.ItemNodes, fqid);
                            }
                            if (result != null)
                            {
                                return result;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "Configuration.GetItem()", ex.Message, ex);
            }
            return null;
        }

        /// <summary>
        /// Maps an FQID onto one site's data in a fixed order: Server kind, then SystemDefined
        /// 'all' folders, then the site's own groups, then individual devices by kind. Returns null
        /// when nothing matches. Besides the site data, only the TransactSource steps are
        /// consulted, and they ask Configuration.Instance.
        /// </summary>
        private static Item LookupWithinSystemInfo(ISystemInfo systemInfo, FQID fqid)
        {
            // if we are asking for a file server but the site is different then fail...
            if (fqid.Kind == Kind.Server)
            {
                // An FQID of kind Server names the server itself, so a non-empty object id must
                // equal its server id.
                if (fqid.ObjectId != Guid.Empty && fqid.ObjectId != fqid.ServerId.Id)
                {
                    return null;
                }

                // With server type XPCORS the server id is used as a recorder key. A missing or
                // null recorder gives null.
                if (fqid.ServerId.ServerType == "XPCORS")
                {
                    if (systemInfo.Recorders.ContainsKey(fqid.ServerId.Id))
                    {
                        IRecorder recorder = systemInfo.Recorders[fqid.ServerId.Id];
                        if (recorder != null)
                        {
                            return new RecorderFolderByTypeItem(systemInfo, recorder, Guid.Empty);
                        }
                    }
                    return null;
                }

                // A folder type of SystemDefined or No yields the site's by-type folder without
                // comparing ids. Any other folder type yields the by-group folder only when the
                // server id equals the site id.
                if (fqid.FolderType == FolderType.SystemDefined || fqid.FolderType == FolderType.No)
                    return new ServerFolderByTypeItem(systemInfo, Guid.Empty);

                if (systemInfo.Id == fqid.ServerId.Id)
                    return new ServerFolderByGroupItem(systemInfo, Guid.Empty);
                return null;
            }

            // was it a recorder?
            if (fqid.FolderType == FolderType.SystemDefined && fqid.Kind != Kind.Server)
            {
                if (systemInfo.Recorders.ContainsKey(fqid.ServerId.Id))
                {
                    IRecorder recorder = systemInfo.Recorders[fqid.ServerId.Id];
                    if (fqid.Kind == Kind.Camera)
                        return new AllRSFolderItem(recorder.ServerId, string.Format(Resources.Strings.AllCameras, recorder.Name), fqid.Kind, recorder);
                    if (fqid.Kind == Kind.Output)
                        return new AllRSFolderItem(recorder.ServerId, string.Format(Resources.Strings.AllOutputs, recorder.Name), fqid.Kind, recorder);
                    if (fqid.Kind == Kind.InputEvent)
                        return new AllRSFolderItem(recorder.ServerId, string.Format(Resources.Strings.AllInputs, recorder.Name), fqid.Kind, recorder);
                    if (fqid.Kind == Kind.Microphone)
                        return new AllRSFolderItem(recorder.ServerId, string.Format(Resources.Strings.AllMicrophones, recorder.Name), fqid.Kind, recorder);
                    if (fqid.Kind == Kind.Metadata)
                        return new AllRSFolderItem(recorder.ServerId, string.Format(Resources.Strings.AllMetadataDevices, recorder.Name), fqid.Kind, recorder);
                    if (fqid.Kind == Kind.Speaker)
                        return new AllRSFolderItem(recorder.ServerId, string.Format(Resources.Strings.AllSpeakers, recorder.Name), fqid.Kind, recorder);

                    // hardware special case
                    if (fqid.Kind == Kind.Hardware)
                    {
                        // Hardware gets its own folder type rather than an AllRSFolderItem.
                        return new HardwareFolderItem(recorder.ServerId, string.Format(Resources.Strings.AllHardware, recorder.Name), recorder);
                    }
                }

                // These three folders are site-wide. They are returned for a SystemDefined FQID of
                // their kind whether or not the server id named a recorder.
                if (fqid.Kind == Kind.TriggerEvent)
                {
                    return new AllFolderItem(systemInfo, string.Format(Resources.Strings.AllEvents, systemInfo.Name), fqid.Kind);
                }
                if (fqid.Kind == Kind.Matrix)
                {
                    return new AllFolderItem(systemInfo, string.Format(Resources.Strings.AllMatrix, systemInfo.Name), fqid.Kind);
                }
                if (fqid.Kind == Kind.TransactSource)
                {
                    return new AllFolderItem(systemInfo, string.Format(Resources.Strings.AllTransactionSources, systemInfo.Name), fqid.Kind);
                }
            }
            Item item;
            // groups first
            if (fqid.Kind != Kind.Server && fqid.ServerId.Id == systemInfo.Id)
            {
                if (fqid.Kind == Kind.Camera && fqid.ObjectId == Kind.Camera)
                {
                    return ServerFolderByGroupItem.BuildCameraGroup(systemInfo);
                }
                if (fqid.Kind == Kind.InputEvent && fqid.ObjectId == Kind.InputEvent)
                {
                    return ServerFolderByGroupItem.BuildInputGroup(systemInfo);
                }
                if (fqid.Kind == Kind.Output && fqid.ObjectId == Kind.Output)
                {
                    return ServerFolderByGroupItem.BuildOutputGroup(systemInfo);
                }
                if (fqid.Kind == Kind.Microphone && fqid.ObjectId == Kind.Microphone)
                {
                    return ServerFolderByGroupItem.BuildMicrophoneGroup(systemInfo);
                }
                if (fqid.Kind == Kind.Speaker && fqid.ObjectId == Kind.Speaker)
                {
                    return ServerFolderByGroupItem.BuildSpeakerGroup(systemInfo);
                }
                if (fqid.Kind == Kind.Metadata && fqid.ObjectId == Kind.Metadata)
                {
                    return ServerFolderByGroupItem.BuildMetadataDeviceGroup(systemInfo);
                }
                if (fqid.Kind == Kind.TriggerEvent && fqid.ObjectId == Kind.TriggerEvent)
                {
                    return ServerFolderByGroupItem.BuildEventGroup(systemInfo);
                }
                // For configured groups, Kind.Folder searches every group type in the order
                // camera, input, output, event, microphone, speaker, metadata, and returns the
                // first group id match. A device kind searches only its own group type, and only
                // when the folder type is not No. item is only assigned while it is still null,
                // because any hit returns at once.
                if (systemInfo.ConfigurationInfo != null)
                {
                    item = null;
                    if (fqid.Kind == Kind.Folder || (fqid.FolderType != FolderType.No && fqid.Kind == Kind.Camera))
                    {
                        if (systemInfo.ConfigurationInfo.CameraGroups != null)
                            item = FindCameraGroup(systemInfo, systemInfo.ConfigurationInfo.CameraGroups, Kind.Camera, fqid.ObjectId);
                    }
                    if (item != null)
                        return item;

                    if (fqid.Kind == Kind.Folder || (fqid.FolderType != FolderType.No && fqid.Kind == Kind.InputEvent))
                    {
                        if (systemInfo.ConfigurationInfo.InputGroups != null)
                            item = FindInputGroup(systemInfo, systemInfo.ConfigurationInfo.InputGroups, Kind.InputEvent, fqid.ObjectId);
                    }
                    if (item != null)
                        return item;

                    if (fqid.Kind == Kind.Folder || (fqid.FolderType != FolderType.No && fqid.Kind == Kind.Output))
                    {
                        if (systemInfo.ConfigurationInfo.OutputGroups != null)
                            item = FindOutputGroup(systemInfo, systemInfo.ConfigurationInfo.OutputGroups, Kind.Output, fqid.ObjectId);
                    }
                    if (item != null)
                        return item;
                    if (fqid.Kind == Kind.Folder || (fqid.FolderType != FolderType.No && fqid.Kind == Kind.TriggerEvent))
                    {
                        if (systemInfo.ConfigurationInfo.EventTypeGroups != null)
                            item = FindEventGroup(systemInfo, systemInfo.ConfigurationInfo.EventTypeGroups, Kind.TriggerEvent, fqid.ObjectId);
                    }
                    if (item != null)
                        return item;

                    if (fqid.Kind == Kind.Folder || (fqid.FolderType != FolderType.No && fqid.Kind == Kind.Microphone))
                    {
                        if (systemInfo.ConfigurationInfo.MicrophoneGroups != null)
                            item = FindMicrophoneGroup(systemInfo, systemInfo.ConfigurationInfo.MicrophoneGroups, Kind.Microphone, fqid.ObjectId);
                    }
                    if (item != null)
                        return item;

                    if (fqid.Kind == Kind.Folder || (fqid.FolderType != FolderType.No && fqid.Kind == Kind.Speaker))
                    {
                        if (systemInfo.ConfigurationInfo.SpeakerGroups != null)
                            item = FindSpeakerGroup(systemInfo, systemInfo.ConfigurationInfo.SpeakerGroups, Kind.Speaker, fqid.ObjectId);
                    }
                    if (item != null)
                        return item;

                    if (fqid.Kind == Kind.Folder || (fqid.FolderType != FolderType.No && fqid.Kind == Kind.Metadata))
                    {
                        if (systemInfo.ConfigurationInfo.MetadataDeviceGroups != null)
                            item = FindMetadataDeviceGroup(systemInfo, systemInfo.ConfigurationInfo.MetadataDeviceGroups, Kind.Metadata, fqid.ObjectId);
                    }
                    if (item != null)
                        return item;
                }
            }

            // A folder-typed FQID with an empty object id cannot name a device, so the search
            // stops here once no folder matched.
            if (fqid.ObjectId == Guid.Empty && fqid.FolderType != FolderType.No)
            {
                return null;
            }

            // individual devices now
            if (fqid.Kind == Kind.Camera)
            {
                // A camera item is placed under the server id of the camera's recorder, not the
                // site's.
                if (systemInfo.Cameras.ContainsKey(fqid.ObjectId))
                {
                    ICamera camera = systemInfo.Cameras[fqid.ObjectId];
                    return new CameraItem(camera.Recorder.ServerId, camera);
                }
            }

            // With a parent camera known to this site, presets are matched by name against
            // ObjectIdString. Otherwise, including when the parent is unknown, every camera's
            // presets are matched by Guid and the first hit wins. A preset whose name is not found
            // falls through to null.
            if (fqid.Kind == Kind.Preset)
            {
                if (fqid.ParentId != Guid.Empty && systemInfo.Cameras.ContainsKey(fqid.ParentId))
                {
                    ICamera camera = systemInfo.Cameras[fqid.ParentId];
                    foreach (Preset preset in camera.Presets)
                    {
                        if (preset.Name.Equals(fqid.ObjectIdString))
                        {
                            return new PresetItem(camera.Recorder.ServerId, camera.Guid, preset.Guid, preset.Name);
                        }
                    }
                }
                else
                {
                    foreach (ICamera camera in systemInfo.Cameras)
                    {
                        foreach (Preset preset in camera.Presets)
                        {
                            if (preset.Guid == fqid.ObjectId)
                            {
                                return new PresetItem(camera.Recorder.ServerId, camera.Guid, preset.Guid, preset.Name);
                            }
                        }
                    }
                }
            }
            if (fqid.Kind == Kind.Microphone)
            {
                if (systemInfo.Microphones.ContainsKey(fqid.ObjectId))
                {
                    IMicrophone microphone = systemInfo.Microphones[fqid.ObjectId];
                    return new DeviceItem(microphone.Recorder.ServerId, microphone.Recorder.Guid, microphone.Guid,
                                                microphone.Name, Kind.Microphone,
                                                null, null, null, microphone);
                }
            }

            // Metadata items carry the Channel and Enabled entries built by
            // BuildMetadataProperties.
            if (fqid.Kind == Kind.Metadata && systemInfo.MetadataDevices.TryGetValue(fqid.ObjectId, out var device))
            {
                return new DeviceItem(device.Recorder.ServerId, device.Recorder.Guid, device.Guid, device.Name, Kind.Metadata, null, null, BuildMetadataProperties(device), device);
            }

            if (fqid.Kind == Kind.TransactSource)
            {
                return Configuration.Instance.GetItemConfiguration(TransactPluginId, fqid.Kind, fqid.ObjectId);
            }

            // Input events are tried in three places, and the first match wins: the site's
            // user-defined events, then the recorders' hardware inputs, then external system event
            // types. EventType and SubType always receive the same value.
            if (fqid.Kind == Kind.InputEvent)
            {
                if (systemInfo.Events.ContainsKey(fqid.ObjectId)) // UDE
                {
                    UserDefinedEvent ude = systemInfo.Events[fqid.ObjectId];
                    ServerId serverIdA = systemInfo.ServerId;
                    IRecorder recorderA = ude.Recorder;
                    // A user-defined event is placed under its recorder's server only when it has
                    // a recorder and its type is not Generic. Otherwise it stays under the site.
                    if (recorderA != null && ude.EventType != "Generic")
                        serverIdA = recorderA.ServerId;
                    DeviceItem dude = new DeviceItem(serverIdA, serverIdA.Id, fqid.ObjectId, ude.Name, Kind.InputEvent,
                                                    null, null, null, null)
                    {
                        Properties =
                            {
                                { "EventType", ude.EventType },
                                { "SubType", ude.EventType }
                            }
                    };
                    return dude;
                }

                if (systemInfo.Events.InputEvents.TryGetValue(fqid.ObjectId, out var inputEvent))
                {
                    // The input event's RecorderGuid selects its recorder, whose server id becomes
                    // both the server and the parent of the item.
                    IRecorder recorderB = systemInfo.Recorders[inputEvent.RecorderGuid];
                    if (recorderB != null)
                    {
                        ServerId serverIdB = recorderB.ServerId;
                        DeviceItem di = new DeviceItem(serverIdB, serverIdB.Id, fqid.ObjectId, inputEvent.Name, Kind.InputEvent,
                                                        null, null, null, null)
                        {
                            Properties =
                            {
                                { "EventType", "Input" },
                                { "SubType", "Input" }
                            }
                        };
                        return di;
                    }
                }

                // Generic events
                if (systemInfo.ConfigurationInfo != null)
                {
                    // External system event types are exposed as Generic input events under the
                    // site's server id; other event sources are skipped.
                    foreach (ISystemEventTypeInfo systemEventTypeInfo in systemInfo.ConfigurationInfo.SystemEventTypes)
                    {
                        if (systemEventTypeInfo.EventSource == Interface.EventSource.External)
                        {
                            if (systemEventTypeInfo.EventTypeId == fqid.ObjectId)
                            {
                                ServerId serverIdC = systemInfo.ServerId;
                                DeviceItem di = new DeviceItem(serverIdC, serverIdC.Id, fqid.ObjectId, systemEventTypeInfo.Name, Kind.InputEvent,
                                                                null, null, null, null)
                                {
                                    Properties =
                                    {
                                        { "EventType", "Generic" },
                                        { "SubType", "Generic" }
                                    }
                                };
                                return di;
                            }
                        }
                    }
                }
            }

            if (fqid.Kind == Kind.Output && systemInfo.OutputDevices.ContainsKey(fqid.ObjectId))
            {
                OutputDevice pdta = systemInfo.OutputDevices[fqid.ObjectId];
                return new DeviceItem(pdta.Recorder.ServerId, pdta.Recorder.Guid, pdta.Guid, pdta.Name, Kind.Output,
                                                    null, null, null, null);
            }
            if (fqid.Kind == Kind.Speaker)
            {
                if (systemInfo.Speakers.ContainsKey(fqid.ObjectId))
                {
                    Speaker speaker = systemInfo.Speakers[fqid.ObjectId];
                    return new DeviceItem(speaker.Recorder.ServerId, speaker.Recorder.Guid, speaker.Guid, speaker.Name, Kind.Speaker,
                                                        null, null, null, speaker);
                }
            }

            // Unlike the InputEvent branch, a site-level event moves under its recorder whenever
            // it has one, regardless of event type. Failing a site-level match, each recorder's
            // own events are searched in turn.
            if (fqid.Kind == Kind.TriggerEvent)
            {
                if (systemInfo.Events.ContainsKey(fqid.ObjectId))
                {
                    UserDefinedEvent ude = systemInfo.Events[fqid.ObjectId];
                    ServerId serverIdA = systemInfo.ServerId;
                    IRecorder recorderA = null;
                    recorderA = ude.Recorder;
                    if (recorderA != null)
                    {
                        serverIdA = recorderA.ServerId;
                    }
                    DeviceItem dude = new DeviceItem(serverIdA, serverIdA.Id, fqid.ObjectId, ude.Name, Kind.TriggerEvent,
                                                    null, null, null, null)
                    {
                        Properties =
                        {
                            {"EventType", ude.EventType},
                            {"SubType", ude.EventType}
                        }
                    };
                    return dude;
                }

                foreach (IRecorder recorder in systemInfo.Recorders)
                {
                    if (recorder.Events.ContainsKey(fqid.ObjectId))
                    {
                        UserDefinedEvent ude = recorder.Events[fqid.ObjectId];
                        ServerId serverIdA = recorder.ServerId;
                        DeviceItem dude = new DeviceItem(serverIdA, serverIdA.Id, fqid.ObjectId, ude.Name, Kind.TriggerEvent,
                                                        null, null, null, null)
                        {
                            Properties =
                            {
                                { "EventType", ude.EventType },
                                { "SubType", ude.EventType }
                            }
                        };
                        return dude;
                    }
                }
            }
            // Matrix monitors are placed under the site's server id, not under a recorder.
            if (fqid.Kind == Kind.Matrix && systemInfo.MatrixMonitors.ContainsKey(fqid.ObjectId))
            {
                MatrixMonitor pdta = systemInfo.MatrixMonitors[fqid.ObjectId];
                ServerId serverIdX = systemInfo.ServerId;

                return new DeviceItem(serverIdX, serverIdX.Id, fqid.ObjectId, pdta.Name, Kind.Matrix, null, null, null, null);
            }

            // Hardware is found by scanning each recorder's hardware table. The item is parented
            // by a new by-type folder for the recorder that holds it.
            if (fqid.Kind == Kind.Hardware)
            {
                foreach (IRecorder recorder in systemInfo.Recorders)
                {
                    if (recorder.Hardware != null && recorder.Hardware.TryGetValue(fqid.ObjectId, out var hardwareInfo))
                    {
                        return new HardwareItem(new RecorderFolderByTypeItem(systemInfo, recorder, Guid.Empty), recorder, hardwareInfo);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Finds an item by id and kind when the server is not known; an empty id gives null. Sites
        /// are tried in SystemInfoList order, and a site whose Populate call returns false is
        /// skipped.
        /// </summary>
        public Item LookupItem(Guid objectId, Guid kind)
        {
            if (objectId == Guid.Empty)
                return null;
            EnsureAllConfigurationLoaded();

            // Server kind is answered from the sites' own ids and recorder tables instead of
            // through the per-site overload.
            if (kind == Kind.Server)
            {
                List<ISystemInfo> systemInfoList = new List<ISystemInfo>(((SDKConfiguration)_userContext.Configuration).SystemInfoList.Values);
                foreach (ISystemInfo systemInfo in systemInfoList)
                {
                    if (systemInfo.Populate())
                    {
                        // only Recorder, Management and Event servers shows up as server items
                        bool isnotrecorder = kind == Kind.TriggerEvent || kind == Kind.Matrix;
                        if (isnotrecorder && systemInfo.Recorders.ContainsKey(objectId) && systemInfo.Recorders[objectId] != null)
                        {
                            return new RecorderFolderByTypeItem(systemInfo, systemInfo.Recorders[objectId], Guid.Empty);
                        }
                        // A site whose id equals objectId gives its by-type folder. Otherwise a
                        // recorder with that id in the site gives its recorder folder. The first
                        // site that matches either way wins.
                        if (systemInfo.Id == objectId)
                            return new ServerFolderByTypeItem(systemInfo, Guid.Empty);
                        if (!isnotrecorder && systemInfo.Recorders.ContainsKey(objectId) && systemInfo.Recorders[objectId] != null)
                        {
                            return new RecorderFolderByTypeItem(systemInfo, systemInfo.Recorders[objectId], Guid.Empty);
                        }
                    }
                }
                return null;
            }

            List<ISystemInfo> systemInfoList2 = new List<ISystemInfo>(((SDKConfiguration)_userContext.Configuration).SystemInfoList.Values);
            foreach (ISystemInfo systemInfo in systemInfoList2)
            {
                if (systemInfo.Populate())
                {
                    // Each site's ServerId is passed on, so the per-site overload resolves against
                    // that site and then runs its own plugin fallback.
                    Item item = LookupItem(systemInfo.ServerId, objectId, kind);
                    if (item != null)
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Builds an FQID from the id and kind and resolves it within serverId's site. The first
        /// attempt uses folder type No or SystemDefined, the second uses UserDefined. Whether or
        /// not the site is found and populated, it then tries transaction sources and plugin item
        /// nodes. Errors are logged twice, once as the message and once as the full text, and give
        /// null.
        /// </summary>
        public Item LookupItem(ServerId serverId, Guid objectId, Guid kind)
        {
            if (objectId == Guid.Empty)
                return null;
            EnsureAllConfigurationLoaded();

            ISystemInfo systemInfo = ((SDKConfiguration)_userContext.Configuration).FindSystemInfo(serverId, true);

            try
            {
                if (systemInfo != null && systemInfo.Populated)
                {
                    FQID fqid;
                    // Kind-as-id asks for a kind's top folder, so the FQID is SystemDefined with
                    // the server as parent. A Preset gets an empty parent, which makes
                    // LookupWithinSystemInfo search every camera's presets by Guid.
                    if (objectId == kind)
                    {
                        fqid = new FQID(serverId, serverId.Id, objectId, FolderType.SystemDefined, kind);
                    }
                    else if (kind == Kind.Preset)
                    {
                        fqid = new FQID(serverId, Guid.Empty, objectId, FolderType.No, kind);
                    }
                    else
                    {
                        fqid = new FQID(serverId, serverId.Id, objectId, FolderType.No, kind);
                    }

                    Item item = LookupWithinSystemInfo(systemInfo, fqid);
                    if (item != null)
                    {
                        return item;
                    }
                    // The same FQID object is changed in place for the second attempt. For
                    // example, kind Camera with a camera-group id fails first, because a
                    // FolderType.No camera FQID skips the group search and the id is not a camera.
                    // With UserDefined, FindCameraGroup then finds it.
                    fqid.FolderType = FolderType.UserDefined;
                    item = LookupWithinSystemInfo(systemInfo, fqid);
                    if (item != null)
                    {
                        return item;
                    }
                }

                if (kind == Kind.TransactSource)
                {
                    return Configuration.Instance.GetItemConfiguration(TransactPluginId, kind, objectId);
                }

                // The plugin search uses a fresh FQID with folder type No, independent of the one
                // changed above.
                FQID fqid2 = new FQID(serverId, serverId.Id, objectId, FolderType.No, kind);

                foreach (PluginDefinition pluginDefinition in PlatformManager.PlatformContentTypes())
                {
                    if (pluginDefinition.ItemNodes != null)
                    {
                        foreach (Admin.ItemNode node in pluginDefinition.ItemNodes)
                        {
                            if (kind == node.ItemKind)
                            {
                                return node.ItemManager.GetItem(fqid2);
                            }

                            Item item = null;
                            if (node.ItemNodes != null)
                            {
                                item = SearchChildItemNodes(pluginDefinition, node.ItemNodes, fqid2);
                            }
                            if (item != null)
                            {
                                return item;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "Configuration.GetItem", ex.Message, ex);
                EnvironmentManager.Instance.Log(true, "ConfigurationAsync.LookupItem", ex.ToString());
            }
            return null;
        }

        /// <summary>
        /// Searches nested camera groups depth-first, checking each group before its children; the
        /// first group whose id matches wins. parentId is the id of the group holding the current
        /// array, or the kind passed by the caller at the top level, so a top-level group's folder
        /// has the kind as its parent. Callers check the top array for null, and nested arrays are
        /// skipped when null or empty.
        /// </summary>
        private static Item FindCameraGroup(ISystemInfo systemInfo, ICameraGroupInfo[] cameraGroups, Guid parentId, Guid groupId)
        {
            foreach (ICameraGroupInfo cgi in cameraGroups)
            {
                if (cgi.GroupId == groupId)
                {
                    return new CameraFolderItem(systemInfo, parentId, cgi, cgi.Name);
                }
                if (cgi.CameraGroups != null && cgi.CameraGroups.Length > 0)
                {
                    Item item = FindCameraGroup(systemInfo, cgi.CameraGroups, cgi.GroupId, groupId);
                    if (item != null)
                        return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Same depth-first search and parent rule as FindCameraGroup, over input groups.
        /// </summary>
        private static Item FindInputGroup(ISystemInfo systemInfo, IInputGroupInfo[] groups, Guid parentId, Guid groupId)
        {
            foreach (IInputGroupInfo cgi in groups)
            {
                if (cgi.GroupId == groupId)
                {
                    return new InputFolderItem(systemInfo, parentId, cgi, cgi.Name);
                }
                if (cgi.InputGroups != null && cgi.InputGroups.Length > 0)
                {
                    Item item = FindInputGroup(systemInfo, cgi.InputGroups, cgi.GroupId, groupId);
                    if (item != null)
                        return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Same depth-first search and parent rule as FindCameraGroup, over output groups.
        /// </summary>
        private static Item FindOutputGroup(ISystemInfo systemInfo, IOutputGroupInfo[] groups, Guid parentId, Guid groupId)
        {
            foreach (IOutputGroupInfo cgi in groups)
            {
                if (cgi.GroupId == groupId)
                {
                    return new OutputFolderItem(systemInfo, parentId, cgi, cgi.Name);
                }
                if (cgi.OutputGroups != null && cgi.OutputGroups.Length > 0)
                {
                    Item item = FindOutputGroup(systemInfo, cgi.OutputGroups, cgi.GroupId, groupId);
                    if (item != null)
                        return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Same depth-first search and parent rule as FindCameraGroup, over microphone groups.
        /// </summary>
        private static Item FindMicrophoneGroup(ISystemInfo systemInfo, IMicrophoneGroupInfo[] groups, Guid parentId, Guid groupId)
        {
            foreach (IMicrophoneGroupInfo cgi in groups)
            {
                if (cgi.GroupId == groupId)
                {
                    return new MicrophoneFolderItem(systemInfo, parentId, cgi, cgi.Name);
                }
                if (cgi.MicrophoneGroups != null && cgi.MicrophoneGroups.Length > 0)
                {
                    Item item = FindMicrophoneGroup(systemInfo, cgi.MicrophoneGroups, cgi.GroupId, groupId);
                    if (item != null)
                        return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Same depth-first search and parent rule as FindCameraGroup, over speaker groups.
        /// </summary>
        private static Item FindSpeakerGroup(ISystemInfo systemInfo, ISpeakerGroupInfo[] groups, Guid parentId, Guid groupId)
        {
            foreach (ISpeakerGroupInfo cgi in groups)
            {
                if (cgi.GroupId == groupId)
                {
                    return new SpeakerFolderItem(systemInfo, parentId, cgi, cgi.Name);
                }
                if (cgi.SpeakerGroups != null && cgi.SpeakerGroups.Length > 0)
                {
                    Item item = FindSpeakerGroup(systemInfo, cgi.SpeakerGroups, cgi.GroupId, groupId);
                    if (item != null)
                        return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Same search over metadata device groups. This one also accepts a null top-level
        /// collection and returns null for it.
        /// </summary>
        private static Item FindMetadataDeviceGroup(ISystemInfo systemInfo, IEnumerable<IMetadataDeviceGroupInfo> groups, Guid parentId, Guid groupId)
        {
            if (groups == null)
                return null;

            foreach (IMetadataDeviceGroupInfo cgi in groups)
            {
                if (cgi.GroupId == groupId)
                {
                    return new MetadataDeviceFolderItem(systemInfo, parentId, cgi, cgi.Name);
                }
                if (cgi.MetadataDeviceGroups != null && cgi.MetadataDeviceGroups.Length > 0)
                {
                    Item item = FindMetadataDeviceGroup(systemInfo, cgi.MetadataDeviceGroups, cgi.GroupId, groupId);
                    if (item != null)
                        return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Same depth-first search and parent rule as FindCameraGroup, over event type groups.
        /// </summary>
        private static Item FindEventGroup(ISystemInfo systemInfo, IEventTypeGroupInfo[] groups, Guid parentId, Guid groupId)
        {
            foreach (IEventTypeGroupInfo cgi in groups)
            {
                if (cgi.GroupId == groupId)
                {
                    return new EventTypeFolderItem(systemInfo, parentId, cgi, cgi.Name);
                }
                if (cgi.EventTypeGroups != null && cgi.EventTypeGroups.Length > 0)
                {
                    Item item = FindEventGroup(systemInfo, cgi.EventTypeGroups, cgi.GroupId, groupId);
                    if (item != null)
                        return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Gives the same result as GetItems for the given kind and hierarchy.
        /// </summary>
        internal List<Item> GetAllOfKind(Guid kind, ItemHierarchy itemHierarchy)
        {
            return GetItems(kind, itemHierarchy);
        }
        /// <summary>
        /// Recursive part of the plugin search in LookupItem. It checks each node's kind before
        /// descending into that node's children. A matching node's GetItem result is returned even
        /// when it is null.
        /// </summary>
        private static Item SearchChildItemNodes(PluginDefinition plugin, List<Admin.ItemNode> itemNodes, FQID fqid)
        {
            foreach (Admin.ItemNode node in itemNodes)
            {
                if (fqid.Kind == node.ItemKind)
                {
                    return node.ItemManager.GetItem(fqid);
                }

                Item result = null;
                if (node.ItemNodes != null)
                {
                    result = SearchChildItemNodes(plugin, node.ItemNodes, fqid);
                }
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Reads a plugin's custom setting XML from the login server of serverId's site.
        /// dataVersion is 0 whenever null is returned. privateUser selects the current user's
        /// setting instead of the global one. Unlike the lookups, exceptions are logged by message
        /// and rethrown.
        /// </summary>
        internal XmlNode GetConfiguration(ServerId serverId, Guid platformDefinitionId, out int dataVersion, bool privateUser = false)
        {
            try
            {
                dataVersion = 0;
                ISystemInfo systemInfo = GetSystemInfo(serverId);
                if (systemInfo == null)
                    return null;

                ICustomSetting cs = privateUser
                                        ? systemInfo.LoginServer.GetCustomSettingDataUser(platformDefinitionId)
                                        : systemInfo.LoginServer.GetCustomSettingDataGlobal(platformDefinitionId);
                if (cs == null)
                {
                    EnvironmentManager.Instance.Log(true, "GetConfiguration",
                        string.Format(CultureInfo.InvariantCulture, "CustomSetting not found for the given platformDefinitionId: {0}",
                                        platformDefinitionId)
                        );
                    return null;
                }

                dataVersion = cs.CustomSettingData.DataVersion;
                return cs.CustomSettingData.CustomSettingDataXml;
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "GetConfiguration", ex.Message, null);
                throw;
            }
        }


        /// <summary>
        /// Writes xml and version for id through the site's login server, passing global through
        /// unchanged. When GetSystemInfo rejects the site, this returns silently after that
        /// method's log entry. Exceptions are logged and rethrown.
        /// </summary>
        internal void SaveCustomSetting(ServerId serverId, Guid id, int version, XmlNode xml, bool global)
        {
            try
            {
                ISystemInfo systemInfo = GetSystemInfo(serverId);
                if (systemInfo == null)
                    return;

                systemInfo.LoginServer.SetCustomSettingGlobal(id, xml, version, global);
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "SaveCustomSetting", ex.Message, null);
                throw;
            }
        }

        /// <summary>
        /// Returns the site only when it is known, has a login server, and is itself the site named
        /// by serverId. Each failure is logged and returns null rather than throwing.
        /// </summary>
        private ISystemInfo GetSystemInfo(ServerId serverId)
        {
            ISystemInfo systemInfo = ((SDKConfiguration)_userContext.Configuration).FindSystemInfo(serverId, false);
            if (systemInfo == null)
            {
                EnvironmentManager.Instance.Log(true, "GetSystemInfo",
                    string.Format(CultureInfo.InvariantCulture, "SystemInfo not found for the given serverId: {0}",
                                    serverId.Id)
                    );
                return null;
            }
            // just to be sure this wasn't null
            if (systemInfo.LoginServer == null)
            {
                EnvironmentManager.Instance.Log(true, "GetSystemInfo", "Please login first!");
                return null;
            }
            // make sure we are talking to current management - not some sub-site
            if (serverId.Id != systemInfo.Id)
            {
                EnvironmentManager.Instance.Log(true, "GetSystemInfo", "Unable to get item configuration from sub-site, as the site has not been added specifically.");
                return null;
            }
            return systemInfo;
        }

        /// <summary>
        /// Returns null when the camera has no preset collection, and an empty list when the
        /// collection is empty. Each preset item is tied to cameraItem.
        /// </summary>
        internal static List<Item> BuildPresets(ServerId recorderServerId, ICamera camera, ConfigItem cameraItem)
        {
            if (camera.Presets != null)
            {
                var res = new List<Item>();
                foreach (Preset preset in camera.Presets)
                {
                    res.Add(new PresetItem(cameraItem, preset.Guid, preset.Name));
                }
                return res;
            }
            return null;
        }

        /// <summary>
        /// Collects the devices linked to a camera in the order microphone, speaker, metadata
        /// devices, outputs. It never returns null: a null camera gives an empty list, and an
        /// exception stops collection, is logged, and leaves the items already added.
        /// </summary>
        internal static List<Item> BuildRelated(ICamera camera)
        {
            var res = new List<Item>();

            if (camera != null)
            {
                try
                {
                    IMicrophone microphone = camera.Microphone;
                    if (microphone != null)
                    {
                        res.Add(new DeviceItem(microphone.Recorder.ServerId, microphone.Recorder.Guid, microphone.Guid, microphone.Name, Kind.Microphone,
                                                        null, null, null, microphone));
                    }

                    Speaker speaker = camera.Speaker;
                    if (speaker != null)
                    {
                        res.Add(new DeviceItem(speaker.Recorder.ServerId, speaker.Recorder.Guid, speaker.Guid, speaker.Name, Kind.Speaker,
                                                        null, null, null, speaker));
                    }

                    var metadataDeviceItems = camera.RelatedMetadataDevices
                        .Select(metadataDevice => new DeviceItem(metadataDevice.Recorder.ServerId, metadataDevice.Recorder.Guid, metadataDevice.Guid, metadataDevice.Name, Kind.Metadata,
                            null, null, BuildMetadataProperties(metadataDevice), metadataDevice));
                    res.AddRange(metadataDeviceItems);

                    OutputDeviceCollection outputs = camera.Outputs;
                    if (outputs != null)
                    {
                        foreach (OutputDevice output in outputs)
                        {
                            res.Add(new DeviceItem(output.Recorder.ServerId, output.Recorder.Guid, output.Guid, output.Name, Kind.Output,
                                                        null, null, null, null));
                        }
                    }
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.Log(true, "ConfigurationAsync.BuildRelated", ex.Message, ex);
                }
            }
            return res;
        }

        /// <summary>
        /// Adds Authorization entries as Yes or No from deviceSecurity, with Playback taken from
        /// Browse. A disabled device is marked Enabled = No; an enabled device gets no Enabled
        /// entry. Either argument may be null, which skips its part.
        /// </summary>
        internal static void AddProperties(IDevice device, IDeviceSecurity deviceSecurity, Item item)
        {
            if (deviceSecurity != null)
            {
                item.Authorization.Add("Live", deviceSecurity.Live ? "Yes" : "No");
                item.Authorization.Add("Playback", deviceSecurity.Browse ? "Yes" : "No");
                item.Authorization.Add("StartRecording", deviceSecurity.StartRecording ? "Yes" : "No");
                item.Authorization.Add("BookmarkAdd", deviceSecurity.BookmarkAdd ? "Yes" : "No");
                item.Authorization.Add("BookmarkDelete", deviceSecurity.BookmarkDelete ? "Yes" : "No");
                item.Authorization.Add("BookmarkEdit", deviceSecurity.BookmarkEdit ? "Yes" : "No");
                item.Authorization.Add("BookmarkView", deviceSecurity.BookmarkView ? "Yes" : "No");
                item.Authorization.Add("RetentionCreate", deviceSecurity.RetentionCreate ? "Yes" : "No");
                item.Authorization.Add("RetentionRemove", deviceSecurity.RetentionRemove ? "Yes" : "No");
                item.Authorization.Add("RetentionView", deviceSecurity.RetentionView ? "Yes" : "No");
                item.Authorization.Add("ExportDatabase", deviceSecurity.ExportDatabase ? "Yes" : "No");
                item.Authorization.Add("GetSequences", deviceSecurity.GetSequences ? "Yes" : "No");
                item.Authorization.Add("RetrieveEdgeRecordings", deviceSecurity.RetrieveEdgeRecordings ? "Yes" : "No");
            }
            if (device != null)
            {
                if (device.Disabled)
                {
                    item.Properties.Add("Enabled", "No");
                }
            }
        }

        /// <summary>
        /// Fills PTZ, lens, shortcut and channel properties, plus authorizations from the camera's
        /// access settings. The PTZ detail entries appear only when PTZ is enabled, but each
        /// capability in CapabilityList is checked either way.
        /// </summary>
        internal static void AddCameraProperties(ICamera camera, Item item)
        {
            if (camera.PtzSettings.PtzEnabled)
            {
                item.Properties.Add("PTZ", "Yes");
                item.Properties.Add("PTZCenter", camera.PtzSettings.IsCenterOnPositionInViewSupported ? "Yes" : "No");
                item.Properties.Add("PTZRectangle", camera.PtzSettings.IsPtzCenterAndZoomToRectangleSupported ? "Yes" : "No");
                item.Properties.Add("PTZHome", camera.PtzSettings.IsPtzHomeSupported ? "Yes" : "No");
                item.Properties.Add("PTZDiagonal", camera.PtzSettings.IsPtzDiagonalSupported ? "Yes" : "No");
            }
            else
            {
                item.Properties.Add("PTZ", "No");
            }
            foreach (var capability in camera.PtzSettings.CapabilityList)
            {
                // Absolute wins when a capability supports both modes. A capability with neither
                // mode gets no entry.
                if (capability.Absolute)
                {
                    item.Properties.Add(capability.Name, "Absolute");
                }
                else if (capability.Relative)
                {
                    item.Properties.Add(capability.Name, "Relative");
                }
            }
            item.Properties.Add("Ipix", camera.IpixEnabled ? "Yes" : "No");
            // Lens data is read only when the matching lens mode is enabled, so the data keys are
            // absent otherwise.
            if (camera.IpixEnabled)
            {
                item.Properties.Add("IpixData", camera.GetIpixData());
            }
            item.Properties.Add("PanoramicLens", camera.PanoramicLens.PanoramicLensEnabled ? "Yes" : "No");
            if (camera.PanoramicLens.PanoramicLensEnabled)
            {
                item.Properties.Add("PanoramicLensData", camera.GetPanoramicLensData());
            }

            // A null shortcut becomes an empty string, so ShortCut is always present.
            item.Properties.Add("ShortCut", (camera.Shortcut == null ? "" : camera.Shortcut));
            item.Properties.Add("EdgeSupported", camera.EdgeSupported ? "Yes" : "No");
            item.Properties.Add("Channel", (camera.Channel.ToString() == null ? "" : camera.Channel.ToString()));
            item.Authorization.Add("PTZ", camera.CameraAccess.PtzSecurity.ManualControl ? "Yes" : "No");
            item.Authorization.Add("Preset", camera.CameraAccess.PtzSecurity.PresetControl ? "Yes" : "No");
            item.Authorization.Add("Output", camera.CameraAccess.Outputs ? "Yes" : "No");
            item.Authorization.Add("Event", camera.CameraAccess.Events ? "Yes" : "No");
            item.Authorization.Add("ExportAvi", camera.CameraAccess.ExportAvi ? "Yes" : "No");
            item.Authorization.Add("ExportJpeg", camera.CameraAccess.ExportJpeg ? "Yes" : "No");
            item.Authorization.Add("SmartSearch", camera.CameraAccess.SmartSearch ? "Yes" : "No");
        }

        /// <summary>
        /// Adds only the Speak authorization, and only when both the speaker and its access
        /// settings are present.
        /// </summary>
        internal static void AddSpeakerProperties(ISpeaker speaker, Item item)
        {
            if (speaker != null)
            {
                if (speaker.SpeakerAccess != null)
                {
                    item.Authorization.Add("Speak", speaker.SpeakerAccess.Speak ? "Yes" : "No");
                }
            }
        }

        /// <summary>
        /// Returns a new dictionary on each call, holding Channel plus Enabled = No for a disabled
        /// device. This is the same Enabled convention as AddProperties.
        /// </summary>
        internal static Dictionary<string, string> BuildMetadataProperties(IMetadataDevice metadataDevice)
        {
            Dictionary<string, string> properties = new Dictionary<string, string>();
            properties.Add("Channel", (metadataDevice.Channel.ToString() == null ? "" : metadataDevice.Channel.ToString()));
            if (metadataDevice.Disabled)
            {
                properties.Add("Enabled", "No");
            }

            return properties;
        }

        /// <summary>
        /// Takes a live JPEG from the recorder whose id is the FQID's server id. Throws when the
        /// FQID is null, and throws PathNotFoundDRARIVELException when the site or recorder is not found
        /// or the kind is not Camera.
        /// </summary>
        internal Tuple<DateTime, string> GetLiveJPEG(FQID deviceFqid, int width, int height)
        {
            if (deviceFqid == null)
            {
                throw new ArgumentNullException(nameof(deviceFqid));
            }
            // The FQID's server id must be a recorder id in that site's Recorders, and ObjectId is
            // passed to that recorder as the camera. The recorder's tuple is returned unchanged.
            ISystemInfo systemInfo = ((SDKConfiguration)_userContext.Configuration).FindSystemInfo(deviceFqid.ServerId, true);
            if (systemInfo != null && deviceFqid.Kind == Kind.Camera && systemInfo.Recorders.ContainsKey(deviceFqid.ServerId.Id))
            {
                var recorder = systemInfo.Recorders[deviceFqid.ServerId.Id];
                return recorder.GetLiveJpeg(deviceFqid.ObjectId, width, height);
            }
            throw new PathNotFoundDRARIVELException("Server or camera id not found");
        }
    }
}
