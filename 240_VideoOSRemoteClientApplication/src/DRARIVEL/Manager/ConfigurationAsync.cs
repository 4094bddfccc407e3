/*
 * Builds the client's tree of configuration items and resolves single items from an FQID, or from
 * an object id and a kind, using the controller manager that the constructor stores in a static
 * field. RequestAsyncItems and RequestAsyncLookupItem queue that work on the thread pool. They
 * deliver the result to a handler, through a Control's BeginInvoke when a control is given and
 * directly otherwise. BuildTopLevelItems yields the login server item, selectable plugin nodes and
 * the screens, windows, views and smart wall groups. The nested Item subclasses then expand lazily
 * through GetChildren into recorders, per-kind device lists, device groups, event groups and
 * device leaves. LookupItem and GetItem try kind-specific searches in a fixed order, and the
 * static Build helpers turn cameras and devices into property, authorization, preset and related
 * lists and recorder ServerIds. The constructor must run before any nested item or builder is
 * used, because they all read the static controller manager.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Licensing;
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Data;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Managers.FileManagers;
using VideoOS.RemoteClient.Application.Security;
using VideoOS.RemoteClient.Application.UI.OptionsDialogs;
using VideoOS.RemoteClient.Application.UI.Panels.Controls;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.UI.Common.WPF.Settings;
using VideoOS.Shared.LogServer;
using VideoOS.Shared.ServerAPI;
using Category = VideoOS.Platform.Admin.Category;
using EventType = VideoOS.Shared.ServerAPI.EventType;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    // The namespace VideoOS.Configuration would hide the platform's Configuration class here.
    using Configuration = global::VideoOS.Platform.Configuration;
    /// <summary>
    /// Every instance shares one static controller manager. Each construction replaces it, and the
    /// nested item classes and static builders read whichever manager is stored at the moment they
    /// run.
    /// </summary>
    internal class ConfigurationAsync
    {
        /// <summary>
        /// Static so that the nested Item classes, which hold no reference to this instance, can
        /// reach the application and server command controllers. In the code here, only the
        /// constructor assigns it.
        /// </summary>
        private static IControllerManager _controllerManager;
        /// <summary>
        /// Initializes a new instance of the <see ref="ConfigurationAsync"/> class.
        /// </summary>
        /// <param name="controllerManager">The controller manager. (not null)</param>
        internal ConfigurationAsync([NotNull] IControllerManager controllerManager)
        {
            // The argument is validated before the assignment. The assignment then replaces the
            // static manager seen by every instance and every nested item.
            VideoOS.Utilities.Validation.ValidationExtensions.NullCheck(controllerManager, nameof(controllerManager), ".ctor"); _controllerManager = controllerManager;

            // The same manager is handed to ViewConfigurationManager, which supplies the screens,
            // windows, views and smart wall groups used by BuildTopLevelItems, LookupItem and
            // GetItem.
            ViewConfigurationManager.ControllerManager = controllerManager;
        }

        /// <summary>
        /// Becomes the ServerId of the login server item built by BuildLoginServerItem. ServerItem
        /// reads its Id in the base constructor call, so it must be assigned before any top level
        /// is built or the login server is looked up.
        /// </summary>
        public ServerId LoginServerId { get; set; }

        /// <summary>
        /// The body is empty, so calling it leaves the static controller manager and any items
        /// already built untouched.
        /// </summary>
        public void Close()
        {
        }

        #region RequestAsyncItems

        /// <summary>
        /// Initiate structured requests for configuration changes.
        /// When configuration changes are detected the handler will called.
        /// </summary>
        /// <param name="handler">The handler.</param>
        /// <param name="control">The control.</param>
        /// <param name="callerreference">The callerreference.</param>
        internal void RequestAsyncItems(AsyncItemsHandler handler, Control control, object callerreference)
        {
            // UnsafeQueueUserWorkItem does not flow the caller's execution context to the worker
            // thread. Everything the worker needs (handler, control and caller reference) travels
            // in the ThreadPoolContainer instead.
            ThreadPool.UnsafeQueueUserWorkItem(RespondAsyncItems, new ThreadPoolContainer(handler, control, callerreference));
        }

        /// <summary>
        /// Runs on a pool thread. It builds the user-defined top level with no kind filter and
        /// passes the list, with the caller reference, to the handler.
        /// </summary>
        private void RespondAsyncItems(object threadPoolContainer)
        {
            // Cast the state object to a ThreadPoolContainer
            ThreadPoolContainer container = (ThreadPoolContainer) threadPoolContainer;

            // important to use new in here to allow cross threads communication

            List<Item> allItems = new List<Item>();

            // Guid.Empty means no filter, so every branch in BuildTopLevelItems contributes.
            // UserDefined is passed down to the login server item, so its GetChildren skips
            // recorder nodes and lists the device group folders instead.
            List<Item> allTopItems = BuildTopLevelItems(ItemHierarchy.UserDefined, Guid.Empty);
            // The empty list created above is discarded; the handler receives the list that
            // BuildTopLevelItems returned.
            allItems = allTopItems;

            // BeginInvoke queues the handler on the control's UI thread and returns at once, so
            // the handler may run after this method has ended. Without a control, the handler runs
            // here on the pool thread.
            if (container.Control != null)
                container.Control.BeginInvoke(container.AsyncItemsHandler, new object[] {allItems, container.CallerReference});
            else
                container.AsyncItemsHandler(allItems, container.CallerReference);
        }

        #endregion RequestAsyncItems

        #region RequestAsyncLookupItem

        /// <summary>
        /// Lookups the item.
        /// </summary>
        /// <param name="fqid">The fqid.</param>
        /// <param name="handler">The handler.</param>
        /// <param name="control">The control.</param>
        /// <param name="callerreference">The callerreference.</param>
        internal void RequestAsyncLookupItem(FQID fqid, AsyncItemHandler handler, Control control, object callerreference)
        {
            // Follows the same pattern as RequestAsyncItems. The FQID to resolve is carried in an
            // AsyncLokupItemContainer so the pool thread can read it.
            ThreadPool.UnsafeQueueUserWorkItem(RespondAsyncLookupItem, new AsyncLokupItemContainer(handler, control, callerreference, fqid));
        }

        /// <summary>
        /// Responds the async lookup item.
        /// </summary>
        /// <param name="threadPoolContainer">The thread pool container.</param>
        private void RespondAsyncLookupItem(object threadPoolContainer)
        {
            // Cast the state object to a AsyncLokupItemContainer
            AsyncLokupItemContainer container = (AsyncLokupItemContainer) threadPoolContainer;

            // LookupItem returns null for a null FQID or when nothing matches. The handler then
            // receives that null like any other result.
            Item itemLocal = LookupItem(container.FQID);

            // The handler runs on the control's thread when a control was given, and otherwise on
            // the pool thread.
            if (container.Control != null)
                container.Control.BeginInvoke(container.AsyncItemHandler, new object[] {itemLocal, container.CallerReference});
            else
                container.AsyncItemHandler(itemLocal, container.CallerReference);
        }

        #endregion RequestAsyncLookupItem

        #region BuildTopLevelItems

        /// <summary>
        /// With filterKind Guid.Empty, every group is added. Otherwise only groups matching the
        /// kind are added. For example, a built-in kind other than Screen, Window and View adds the
        /// login server item with that filter, so its children shrink to that kind. Kind.Screen
        /// skips the login server item and adds the screens. A plugin kind selects its plugin's
        /// root node.
        /// </summary>
        public List<Item> BuildTopLevelItems(ItemHierarchy itemHierarchy, Guid filterKind)
        {
            List<Item> items = new List<Item>();

            // Holds the root plugin node for a plugin filter. It stays null when no filter is set
            // or when the kind has no plugin node.
            ItemNode selectedPluginItemNode = null;
            if (filterKind != Guid.Empty)
            {
                selectedPluginItemNode = PluginManager.GetItemNode(filterKind);
                // Climbs the ParentKind chain to the root. For example, a filter on child kind C
                // whose parent P has an empty ParentKind selects P. If a parent kind is not found,
                // the node ends as null and no plugin node is matched.
                while (selectedPluginItemNode != null)
                {
                    if (selectedPluginItemNode.ParentKind == Guid.Empty)
                        break;
                    selectedPluginItemNode = PluginManager.GetItemNode(selectedPluginItemNode.ParentKind);
                }
            }
            // && binds tighter than ||, so the three inequality tests apply only to the built-in
            // branch. Screen, Window and View are served by ViewConfigurationManager further down,
            // so they do not bring in the server item.
            if (filterKind == Guid.Empty
                || VideoOS.Platform.UI.Util.IsBuiltInKind(filterKind) == true
                    && filterKind != Kind.Screen
                    && filterKind != Kind.Window
                    && filterKind != Kind.View)
            {
                // A new ServerItem is built on each call, carrying the same hierarchy and filter
                // that its GetChildren will later apply.
                items.Add(BuildLoginServerItem(itemHierarchy, filterKind));
            }

            // Each plugin is handled inside its own try block. An exception from one plugin is
            // reported through ExceptionHandler, and the loop continues with the next plugin.
            foreach (PluginDefinition plugin in PluginManager.GetPluginDefinitions())
            {
                try
                {
                    // Plugins whose feature flag check fails contribute nothing to the top level.
                    if(((SCEnvironmentManager)EnvironmentManager.Instance).CheckFeatureFlag(plugin))
                    {
                        if (plugin.ItemNodes != null)
                        {
                            foreach (ItemNode itemNode in plugin.ItemNodes)
                            {
                                // Without a filter, every selectable top node of every plugin is
                                // listed. With a filter, only the root node found above is listed,
                                // compared by ItemKind, and only when it is selectable.
                                if (filterKind == Guid.Empty || (selectedPluginItemNode != null && selectedPluginItemNode.ItemKind == itemNode.ItemKind))
                                {
                                    if (itemNode.Selectable)
                                    {
                                        // The top item's children are not loaded here;
                                        // PluginItemNodeTopItem asks the node's ItemManager when
                                        // it is expanded.
                                        items.Add(new PluginItemNodeTopItem(plugin, itemNode));
                                    }
                                }
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    EnvironmentManager.Instance.ExceptionHandler("ConfigurationAsync::BuildTopLevelItems LoadPlugin Loop", ex);
                }
            }
            // Screens, windows, and views with smart wall groups are appended after the server and
            // plugin items, each only when there is no filter or the filter is its own kind. Smart
            // wall groups are added under the View filter.
            if (filterKind == Guid.Empty || filterKind == Kind.Screen)
            {
                items.AddRange(ViewConfigurationManager.GetScreens());
            }
            if (filterKind == Guid.Empty || filterKind == Kind.Window)
            {
                items.AddRange(ViewConfigurationManager.GetWindows());
            }
            if (filterKind == Guid.Empty || filterKind == Kind.View)
            {
                items.AddRange(ViewConfigurationManager.GetViews());
                items.AddRange(ViewConfigurationManager.GetSmartWallGroups());
            }

            return items;
        }

        /// <summary>
        /// Offline, the item is named after the offline project file; online, it takes the master
        /// server's name. Both variants use LoginServerId and the master server info, and both pass
        /// on the caller's hierarchy and filter.
        /// </summary>
        private Item BuildLoginServerItem(ItemHierarchy itemHierarchy, Guid filterKind)
        {
            if (EnvironmentManager.Instance.SmartClientInOfflineMode)
            {
                string fileName = _controllerManager.ApplicationController.OfflineManager.ProjectFileName;
                return new ServerItem(LoginServerId, fileName, _controllerManager.ServerCommandController.MasterServerInfo, itemHierarchy, filterKind);
            }

            return new ServerItem(LoginServerId, _controllerManager.ServerCommandController.MasterServerInfo.Name, _controllerManager.ServerCommandController.MasterServerInfo, itemHierarchy, filterKind);
        }

        #endregion BuildTopLevelItems

        #region LookupItem

        /// <summary>
        /// Looks up the item.
        /// </summary>
        /// <param name="fqid">The fqid (not null)</param>
        /// <returns>The item if found, otherwise <see langref="null"/></returns>
        internal Item LookupItem(FQID fqid)
        {
            // The resolvers are tried in a fixed order and the first hit is returned. A null FQID
            // gives null before any lookup is made.
            if (fqid == null)
                return null;

            ISystemInformation systemInformation = _controllerManager.ApplicationController.SystemInformation;

            // Without system information, nothing can be resolved. An error dialog is shown and
            // null is returned.
            if (systemInformation == null)
            {
                EnvironmentManager.Instance.ExceptionDialog("GetItem: SystemInformation is NULL", null);
                return null;
            }

            // Searches the master server and, recursively, its error-free slaves for the FQID's
            // server id. A null result disables the matrix and folder branches below, which need a
            // known server.
            IServerInfo serverInfo = FindServerInfo(_controllerManager.ServerCommandController.MasterServerInfo, fqid.ServerId.Id);

            // Plain objects are tried first through GetItem by object id and kind. The View,
            // ViewItemInstance, plugin-node, Folder and Server checks further down run for any
            // FolderType.
            if (fqid.FolderType == FolderType.No)
            {
                // GetItem resolves by object id and kind alone; the FQID's ServerId plays no part
                // in that call.
                Item foundItem = GetItem(fqid.ObjectId, fqid.Kind);
                if (foundItem != null)
                    return foundItem;

                // Presets are rebuilt here. With a ParentId, that camera is fetched directly.
                // Without one, the PTZ presets of every camera are scanned for a matching id.
                if (fqid.Kind == Kind.Preset)
                {
                    if (fqid.ParentId != Guid.Empty)
                    {
                        // We know the camera, make things simpler
                        Camera camera = systemInformation.ServerConfiguration.GetCamera(fqid.ParentId);
                        if (camera != null)
                        {
                            ServerId recorderServerId = BuildRecorderServerId(camera.Recorder);

                            // The requested ObjectIdString becomes both the FQID's string id and
                            // the item name. The camera's device id is the parent, and the
                            // camera's recorder supplies the ServerId.
                            Item presetItem = new Item(
                                new FQID(recorderServerId, camera.DeviceId, fqid.ObjectIdString, FolderType.No, Kind.Preset) { ObjectId = fqid.ObjectId }, fqid.ObjectIdString);
                            return presetItem;
                        }
                    }
                    else
                    {
                        //  No clue where it is, look through all cameras
                        foreach (Camera camera in systemInformation.ServerConfiguration.AllCameras)
                        {
                            // Cameras without PTZ settings or a preset list are skipped. The first
                            // preset whose Id equals the ObjectId wins: its name goes into the
                            // FQID string id, while the item name keeps the requested
                            // ObjectIdString.
                            if (camera.PtzSettings != null && camera.PtzSettings.Presets != null)
                            {
                                foreach (Preset preset in camera.PtzSettings.Presets)
                                {
                                    if (preset.Id == fqid.ObjectId)
                                    {
                                        ServerId recorderServerId = BuildRecorderServerId(camera.Recorder);

                                        Item presetItem = new Item(
                                            new FQID(recorderServerId, camera.DeviceId, preset.Name, FolderType.No, Kind.Preset) { ObjectId = preset.Id }, fqid.ObjectIdString);
                                        return presetItem;
                                    }
                                }
                            }
                        }
                    }
                }
                // A preset that was not found matches none of these kind tests and continues down
                // to the plugin search at the end.
                if (fqid.Kind == Kind.Screen)
                {
                    Item screenItem = ViewConfigurationManager.FindScreen(fqid);
                    if (screenItem != null)
                        return screenItem;
                }

                if (fqid.Kind == Kind.Window)
                {
                    Item windowItem = ViewConfigurationManager.FindWindow(fqid);
                    if (windowItem != null)
                        return windowItem;
                }

                // Matrix lookup needs a resolved server info. The matrix item is built with the
                // requested FQID's ServerId.
                if (fqid.Kind == Kind.Matrix && serverInfo != null)
                {
                    Item matrixItem = FindMatrix(systemInformation.ServerConfiguration.AllMatrixMonitors, fqid);
                    if (matrixItem != null)
                        return matrixItem;
                }
            }

            // Views and view item instances are resolved for any FolderType, because these checks
            // sit outside the FolderType.No block.
            if (fqid.Kind == Kind.View)
            {
                Item viewItem = ViewConfigurationManager.FindView(fqid);
                if (viewItem != null)
                    return viewItem;
            }

            if (fqid.Kind == Kind.ViewItemInstance)
            {
                Item viewItemInstanceItem = SCViewAndLayoutItem.FindViewItemInstance(fqid);
                if (viewItemInstanceItem != null)
                    return viewItemInstanceItem;
            }

            // An FQID whose Kind equals its ObjectId is read as a plugin's top node, matching the
            // FQID shape that PluginItemNodeTopItem builds. The plugin is looked up by the
            // ServerId's Id, and the node by the kind.
            if (fqid.Kind == fqid.ObjectId)
            {
                PluginDefinition plugin = PluginManager.GetPluginDefinition(fqid.ServerId.Id);
                if (plugin != null)
                {
                    ItemNode itemNode = PluginManager.GetItemNode(fqid.Kind);
                    return new PluginItemNodeTopItem(plugin, itemNode);
                }
            }

            // Folders are matched against the group types in turn: camera, input, output, speaker,
            // microphone, metadata, then event groups. The first matching group wins, and every
            // lookup uses both the ServerId's Id and the ObjectId.
            if (fqid.Kind == Kind.Folder && serverInfo != null)
            {
                CameraGroup cameraGroupInfo = systemInformation.ServerConfiguration.GetCameraGroup(fqid.ServerId.Id, fqid.ObjectId);
                if (cameraGroupInfo != null)
                {
                    return new CameraFolderItem(fqid.ServerId, cameraGroupInfo, cameraGroupInfo.Name);
                }
                
                InputGroup inputGroupInfo = systemInformation.ServerConfiguration.GetInputGroup(fqid.ServerId.Id, fqid.ObjectId);
                if (inputGroupInfo != null)
                {
                    return new InputFolderItem(fqid.ServerId, inputGroupInfo);
                }

                OutputGroup outputGroupInfo = systemInformation.ServerConfiguration.GetOutputGroup(fqid.ServerId.Id, fqid.ObjectId);
                if (outputGroupInfo != null)
                {
                    return new OutputFolderItem(fqid.ServerId, outputGroupInfo, outputGroupInfo.Name);
                }

                SpeakerGroup speakerGroupInfo = systemInformation.ServerConfiguration.GetSpeakerGroup(fqid.ServerId.Id, fqid.ObjectId);
                if (speakerGroupInfo != null)
                {
                    return new SpeakerFolderItem(fqid.ServerId, speakerGroupInfo, speakerGroupInfo.Name);
                }

                MicrophoneGroup microphoneGroupInfo = systemInformation.ServerConfiguration.GetMicrophoneGroup(fqid.ServerId.Id, fqid.ObjectId);
                if (microphoneGroupInfo != null)
                {
                    return new MicrophoneFolderItem(fqid.ServerId, microphoneGroupInfo, microphoneGroupInfo.Name);
                }
                
                MetadataDeviceGroup metadataGroupInfo = systemInformation.ServerConfiguration.GetMetadataDeviceGroup(fqid.ServerId.Id, fqid.ObjectId);
                if (metadataGroupInfo != null)
                {
                    return new MetadataDeviceFolderItem(fqid.ServerId, metadataGroupInfo, metadataGroupInfo.Name);
                }

                ServerId serverId;
                Guid parentId;
                // Event groups are searched as a tree across all servers. serverId comes from the
                // top-level group under which the match was found, and parentId becomes the FQID
                // parent that EventFolderItem.GetParent follows.
                EventTypeGroup eventGroup = FindEventTypeGroupTop(systemInformation.ServerConfiguration.EventTypeGroups, fqid, out serverId, out parentId);
                if (eventGroup != null)
                {
                    return new EventFolderItem(serverId, parentId, eventGroup, eventGroup.Name);
                }
            }

            // Server lookup order is: a recorder by ObjectId, an error-free slave by ObjectId, the
            // login server by ObjectId, the login server by ServerId, the resolved server info,
            // and finally a recorder by ServerId. This branch returns null rather than going on to
            // the plugin search.
            if (fqid.Kind == Kind.Server)
            {
                if (fqid.ObjectId != Guid.Empty)
                {
                    // Recorders are consulted only when the master's configuration info has a
                    // recorder list. The recorder itself is fetched from the system configuration.
                    if (_controllerManager.ServerCommandController.MasterServerInfo.ConfigurationInfo.Recorders != null)
                    {
                        Recorder recorderInfo = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetRecorder(fqid.ObjectId);
                        if (recorderInfo != null)
                        {
                            ServerId recorderServerId = BuildRecorderServerId(recorderInfo);
                            return new RecorderItem(recorderServerId, recorderInfo.Name, recorderInfo, Guid.Empty);
                        }
                    }

                    if (_controllerManager.ServerCommandController.MasterServerInfo.Slaves != null)
                    {
                        IServerInfo slaveServerInfo = _controllerManager.ServerCommandController.GetServerInfo(fqid.ObjectId);
                        // A slave that reports an error is not turned into an item; the lookup
                        // moves on to the login server checks.
                        if (slaveServerInfo != null && slaveServerInfo.Error == ServerInfo.ErrorTypes.NoError)
                        {
                            return new ServerItem(ServerIdFactory.Create("XPCO", slaveServerInfo.Uri.DnsSafeHost, slaveServerInfo.Uri.Port, slaveServerInfo.Id), slaveServerInfo.Name, slaveServerInfo, ItemHierarchy.Both, Guid.Empty);
                        }
                    }

                    // Reached when neither a recorder nor an error-free slave has the id. The
                    // login server is matched against the platform Configuration's server FQID.
                    if (fqid.ObjectId == Configuration.Instance.ServerFQID.ServerId.Id)
                    {
                        return BuildLoginServerItem(ItemHierarchy.Both, Guid.Empty);
                    }
                }

                // Also reached when ObjectId is empty, so an FQID that names the configured server
                // only through its ServerId still resolves to the login server item.
                if (fqid.ServerId.Id == Configuration.Instance.ServerFQID.ServerId.Id)
                {
                    return BuildLoginServerItem(ItemHierarchy.Both, Guid.Empty);
                }

                // Any other server found in the master's tree becomes a ServerItem whose ServerId
                // is rebuilt from that server's URI host, port and id.
                if (serverInfo != null)
                {
                    return new ServerItem(ServerIdFactory.Create("XPCO", serverInfo.Uri.DnsSafeHost, serverInfo.Uri.Port, serverInfo.Id), serverInfo.Name, serverInfo, ItemHierarchy.Both, Guid.Empty);
                }
                
                // Finally, the ServerId itself is tried as a recorder id, which covers FQIDs whose
                // ServerId refers to a recording server.
                if (_controllerManager.ServerCommandController.MasterServerInfo.ConfigurationInfo.Recorders != null)
                {
                    Recorder recorderInfo = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetRecorder(fqid.ServerId.Id);
                    if (recorderInfo != null)
                    {
                        ServerId recorderServerId = BuildRecorderServerId(recorderInfo);
                        return new RecorderItem(recorderServerId, recorderInfo.Name, recorderInfo, Guid.Empty);
                    }
                }

                return null;
            }

            // The remaining kinds go to plugins that pass the feature flag check. The first node
            // with the same ItemKind, searched depth first, answers through its ItemManager. That
            // answer is returned even when it is null, which ends the search.
            foreach (PluginDefinition plugin in PluginManager.GetPluginDefinitions())
            {
                if(((SCEnvironmentManager)EnvironmentManager.Instance).CheckFeatureFlag(plugin))
                {
                    if (plugin.ItemNodes != null)
                    {
                        foreach (ItemNode itemNode in plugin.ItemNodes)
                        {
                            if (fqid.Kind == itemNode.ItemKind)
                            {
                                return itemNode.ItemManager.GetItem(fqid);
                            }
                            Item result = null;
                            if (itemNode.ItemNodes != null)
                                result = SearchChildAdminNodes(plugin, itemNode.ItemNodes, fqid);

                            if (result != null)
                                return result;
                        }
                    }
                }
            }

            return null;
        }

        #endregion LookupItem

        #region FindSiteItem

        /// <summary>
        /// Resolves a site by server id. The master yields a SiteServerItem, an error-free slave
        /// known to GetServerInfo yields one as well, and any other id gives null.
        /// </summary>
        internal Item FindSiteItem(Guid id)
        {
            // The master is identified by MasterServerInfo.Id, not by the platform Configuration's
            // login FQID.
            if (id == _controllerManager.ServerCommandController.MasterServerInfo.Id)
            {
                ServerId serverId;
                if(((SCEnvironmentManager)EnvironmentManager.Instance).SmartClientInOfflineMode)
                {
                    // Offline, the master's ServerId is taken from MasterSite. Online, it is
                    // rebuilt from the master's URI host, port and id with the "XPCO" type string.
                    serverId = EnvironmentManager.Instance.MasterSite.ServerId;
                }
                else
                {
                    serverId = ServerIdFactory.Create("XPCO",
                        _controllerManager.ServerCommandController.MasterServerInfo.Uri.DnsSafeHost,
                        _controllerManager.ServerCommandController.MasterServerInfo.Uri.Port,
                        _controllerManager.ServerCommandController.MasterServerInfo.Id);
                }

                return new SiteServerItem(serverId, _controllerManager.ServerCommandController.MasterServerInfo);
            }

            if (_controllerManager.ServerCommandController.MasterServerInfo.Slaves != null)
            {
                IServerInfo slaveServerInfo = _controllerManager.ServerCommandController.GetServerInfo(id);
                if (slaveServerInfo != null && slaveServerInfo.Error == ServerInfo.ErrorTypes.NoError)
                {
                    ServerId slaveServerId = ServerIdFactory.Create("XPCO", slaveServerInfo.Uri.DnsSafeHost, slaveServerInfo.Uri.Port, slaveServerInfo.Id);
                    return new SiteServerItem(slaveServerId, slaveServerInfo);
                }
            }

            return null;
        }
        #endregion FindSiteItem

        /// <summary>
        /// Returns the same list as BuildTopLevelItems with that filter. Deeper items of the kind
        /// are reached by expanding children, which carry the filter down.
        /// </summary>
        internal List<Item> GetAllOfKind(ItemHierarchy itemHierarchy, Guid kind)
        {
            return BuildTopLevelItems(itemHierarchy, kind);
        }

        /// <summary>
        /// Resolves by object id and kind only. Devices are fetched from the system configuration
        /// and wrapped with their recorder's ServerId, and server kinds follow their own order.
        /// Screens, windows, matrices and views are searched with an FQID built on the configured
        /// login server. Unknown ids or kinds give null.
        /// </summary>
        internal Item GetItem(Guid objectId, Guid kind)
        {
            if (kind == Kind.Camera)
            {
                Camera cameraInfo = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(objectId);
                if (cameraInfo != null)
                {
                    ServerId recorderServerId = BuildRecorderServerId(cameraInfo.Recorder);

                    // Camera items carry their presets, their related microphones, speakers and
                    // metadata devices, their capability properties, and the user's rights on the
                    // camera.
                    return new DeviceItem(recorderServerId, objectId, cameraInfo.Name, Kind.Camera,
                                                    BuildPresets(recorderServerId, cameraInfo),
                                                    BuildRelated(recorderServerId, cameraInfo.RelatedDevices),
                                                    BuildCameraProperties(cameraInfo),
                                                    BuildCameraAuthorization(cameraInfo),
                                        cameraInfo);
                }
            }

            if (kind == Kind.InputEvent)
            {
                Input deviceInfo = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetInput(objectId);
                if (deviceInfo != null)
                {
                    ServerId recorderServerId = BuildRecorderServerId(deviceInfo.Recorder);

                    // Non-camera devices get only the Channel property, with no presets, no
                    // related list and no authorization. The null related list sets HasRelated to
                    // Maybe, so GetRelated fills it in on demand.
                    return new DeviceItem(recorderServerId, deviceInfo.DeviceId, deviceInfo.Name, Kind.InputEvent, null, null, BuildDeviceProperties(deviceInfo), null, deviceInfo);
                }
            }

            if (kind == Kind.Output)
            {
                Output deviceInfo = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetOutput(objectId);
                if (deviceInfo != null)
                {
                    ServerId recorderServerId = BuildRecorderServerId(deviceInfo.Recorder);

                    return new DeviceItem(recorderServerId, deviceInfo.DeviceId, deviceInfo.Name, Kind.Output, null, null, BuildDeviceProperties(deviceInfo), null, deviceInfo);
                }
            }

            if (kind == Kind.Microphone)
            {
                Microphone deviceInfo = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMicrophone(objectId);
                if (deviceInfo != null)
                {
                    ServerId recorderServerId = BuildRecorderServerId(deviceInfo.Recorder);

                    return new DeviceItem(recorderServerId, deviceInfo.DeviceId, deviceInfo.Name, Kind.Microphone, null, null, BuildDeviceProperties(deviceInfo), null, deviceInfo);
                }
            }
            if (kind == Kind.Metadata)
            {
                MetadataDevice deviceInfo = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMetadataDevice(objectId);
                if (deviceInfo != null)
                {
                    ServerId recorderServerId = BuildRecorderServerId(deviceInfo.Recorder);

                    return new DeviceItem(recorderServerId, deviceInfo.DeviceId, deviceInfo.Name, Kind.Metadata, null, null, BuildDeviceProperties(deviceInfo), null, deviceInfo);
                }
            }
            if (kind == Kind.Speaker)
            {
                Speaker deviceInfo = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetSpeaker(objectId);
                if (deviceInfo != null)
                {
                    ServerId recorderServerId = BuildRecorderServerId(deviceInfo.Recorder);

                    return new DeviceItem(recorderServerId, deviceInfo.DeviceId, deviceInfo.Name, Kind.Speaker, null, null, BuildDeviceProperties(deviceInfo), null, deviceInfo);
                }
            }

            // Events are found by a recursive search of the event type groups. The item's ServerId
            // comes from resolving the event's server through LookupItem.
            if (kind == Kind.TriggerEvent)
            {
                Item deviceInfo = SearchEventGroup(_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.EventTypeGroups, objectId);
                if (deviceInfo != null)
                    return deviceInfo;
            }

            if (kind == Kind.Server)
            {
                // If the objectID is not Guid.Empty then it is an attempt to Lookup a specific Recording Server or another Management Server.
                // If the objectID is Guid.Empty and the fqid.ServerId is not the LoginServer then it is an attempt to lookup a specific Server with the Kind Server specified.

                if (objectId == Configuration.Instance.ServerFQID.ServerId.Id)
                {
                    // kind is Kind.Server here, and it matches none of the device filters in
                    // ServerItem.GetChildren. The children are therefore only recorder nodes,
                    // which list no device kinds under that filter, and recording-server slaves.
                    return BuildLoginServerItem(ItemHierarchy.Both, kind);
                }

                // Unlike LookupItem, GetItem checks the login server id before recorders and
                // slaves, and it has no fallback through the FQID's ServerId.
                if (_controllerManager.ServerCommandController.MasterServerInfo.ConfigurationInfo.Recorders != null)
                {
                    Recorder recorderInfo = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetRecorder(objectId);
                    if (recorderInfo != null)
                    {
                        ServerId serverId = BuildRecorderServerId(recorderInfo);
                        return new RecorderItem(serverId, recorderInfo.Name, recorderInfo, Guid.Empty);
                    }
                }
                if (_controllerManager.ServerCommandController.MasterServerInfo.Slaves != null)
                {
                    IServerInfo slaveServerInfo = _controllerManager.ServerCommandController.GetServerInfo(objectId);
                    if (slaveServerInfo != null)
                    {
                        if (slaveServerInfo.Error == ServerInfo.ErrorTypes.NoError)
                        {
                            return new ServerItem(ServerIdFactory.Create("XPCO", slaveServerInfo.Uri.DnsSafeHost, slaveServerInfo.Uri.Port, slaveServerInfo.Id), slaveServerInfo.Name, slaveServerInfo, ItemHierarchy.Both, Guid.Empty);
                        }
                    }

                }

                return null;
            }

            // Assuming a ServerId is NOT used until this point
            FQID fqid = new FQID(Configuration.Instance.ServerFQID.ServerId, Guid.Empty, objectId, FolderType.No, kind);

            // From here on, the FQID has the configured login ServerId, an empty parent and
            // FolderType.No. The remaining screen, window, matrix and view searches all use it.
            if (kind == Kind.Screen)
            {
                Item screenItem = ViewConfigurationManager.FindScreen(fqid);
                if (screenItem != null)
                    return screenItem;
            }

            if (kind == Kind.Window)
            {
                Item windowItem = ViewConfigurationManager.FindWindow(fqid);
                if (windowItem != null)
                    return windowItem;
            }

            if (kind == Kind.Matrix)
            {
                Item matrixItem = FindMatrix(_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.AllMatrixMonitors, fqid);
                if (matrixItem != null)
                    return matrixItem;
            }

            if (kind == Kind.View)
            {
                Item viewItem = ViewConfigurationManager.FindView(fqid);
                if (viewItem != null)
                    return viewItem;
            }

            if (kind == Kind.ViewItemInstance)
            {
                Item viewItem = ViewConfigurationManager.FindView(fqid);
                if (viewItem != null)
                    return viewItem;
            }

            return null;
        }

        /// <summary>
        /// Builds the same camera item as GetItem(Guid, Guid) from a camera that has already been
        /// fetched, using its DeviceId as the object id. A null camera gives null.
        /// </summary>
        internal Item GetItem(Camera camera)
        {
            if (camera != null)
            {
                ServerId recorderServerId = BuildRecorderServerId(camera.Recorder);

                return new DeviceItem(recorderServerId, camera.DeviceId, camera.Name, Kind.Camera,
                                                BuildPresets(recorderServerId, camera),
                                                BuildRelated(recorderServerId, camera.RelatedDevices),
                                                BuildCameraProperties(camera),
                                                BuildCameraAuthorization(camera),
                                    camera);
            }

            return null;
        }

        #region Searching methods
        /// <summary>
        /// Depth-first search over nested admin item nodes. A node of the requested kind answers
        /// through its ItemManager, and that answer is returned even if null. Otherwise the node's
        /// children are searched, and the first non-null result is returned.
        /// </summary>
        private Item SearchChildAdminNodes(PluginDefinition plugin, List<VideoOS.Platform.Admin.ItemNode> adminNodes, FQID fqid)
        {
            foreach (VideoOS.Platform.Admin.ItemNode itemNode in adminNodes)
            {
                if (fqid.Kind == itemNode.ItemKind)
                {
                    return itemNode.ItemManager.GetItem(fqid);
                }
                Item result = null;
                if (itemNode.ItemNodes != null)
                    result = SearchChildAdminNodes(plugin, itemNode.ItemNodes, fqid);

                if (result != null)
                    return result;
            }
            return null;
        }

        /// <summary>
        /// Tree node for a management server. Its FQID has an empty parent, the server id as object
        /// id, and Kind.Server. Children are built fresh on every GetChildren call, filtered by the
        /// hierarchy and kind given at construction.
        /// </summary>
        public class ServerItem : Item
        {
            private ServerId _serverId;
            private IServerInfo _serverInfo;
            private IServerConfiguration _serverConfiguration;
            private ItemHierarchy _itemHierarchy;
            private Guid _filterKind;

            public ServerItem(ServerId serverId, string name, IServerInfo serverInfo, ItemHierarchy itemHierarchy, Guid filterKind)
                : base(serverId, Guid.Empty, serverId.Id, name, FolderType.SystemDefined, Kind.Server)
            {
                _serverId = serverId;
                _serverInfo = serverInfo;
                // The configuration object is captured once, at construction. Later GetChildren
                // calls keep using this reference even if the application's system information
                // changes.
                _serverConfiguration = ConfigurationAsync._controllerManager.ApplicationController.SystemInformation.ServerConfiguration;
                _filterKind = filterKind;
                _itemHierarchy = itemHierarchy;

                // Offline, no properties are set. Online, the URI is copied, the version is copied
                // when the info is a ServerInfo that has one, and product and license details are
                // copied when product info exists.
                if(EnvironmentManager.Instance.SmartClientInOfflineMode == false)
                {
                    Properties["URL_Server"] = serverInfo.Uri.ToString();

                    Properties["Address"] = serverInfo.Uri.ToString();

                    ServerInfo srvInfo = serverInfo as ServerInfo;
                    if (srvInfo?.ServerVersion != null)
                    {
                        Properties["ProductVersion"] = srvInfo.ServerVersion.ToString();
                    }

                    if (serverInfo.ServerProductInfo != null)
                    {
                        Properties["SLC"] = serverInfo.ServerProductInfo.LicenseKey;
                        Properties["ProductName"] = serverInfo.ServerProductInfo.ProductName;
                        // ServerType and ProductCode both receive the server sub type, formatted
                        // with the invariant culture.
                        Properties["ServerType"] = serverInfo.ServerProductInfo.ServerSubType.ToString(CultureInfo.InvariantCulture);
                        Properties["ProductCode"] = serverInfo.ServerProductInfo.ServerSubType.ToString(CultureInfo.InvariantCulture);
                    }
                }
            }

            /// <summary>
            /// Returns nothing unless the server info has configuration. Children come in this
            /// order: camera groups, inputs, outputs, matrices, microphones, metadata and speakers
            /// (unless SystemDefined); recorders of this server (unless UserDefined); events; and
            /// recording-server slaves. For example, UserDefined with no filter gives the group
            /// folders and events but no recorders.
            /// </summary>
            public override List<Item> GetChildren()
            {
                List<Item> items = new List<Item>();

                if (_serverInfo != null && _serverInfo.HasConfiguration && _serverInfo.ConfigurationInfo != null)
                {
                    if (_itemHierarchy != ItemHierarchy.SystemDefined)
                    {
                        List<Item> childItems = new List<Item>();
                        if (_filterKind == Guid.Empty || _filterKind == Kind.Camera)
                        {
                            // Camera groups are read from the root group whose ids both equal the
                            // server's object id. The Camera Groups folder is added even when that
                            // root has no subgroups.
                            CameraGroup groupInfo = _serverConfiguration.GetCameraGroup(FQID.ObjectId, FQID.ObjectId);
                            
                            foreach (CameraGroup cameraGroupInfo in groupInfo.CameraGroups)
                            {

                                childItems.Add(new CameraFolderItem(_serverId, cameraGroupInfo, cameraGroupInfo.Name));
                            }

                            items.Add(new DeviceItem(_serverId, Kind.Camera, "Camera Groups", FolderType.UserDefined, Kind.Camera, childItems, null));
                        }
                        if (_filterKind == Guid.Empty || _filterKind == Kind.InputEvent)
                        {
                            List<Item> childInputItems = new List<Item>();
                            // Inputs are listed only when the configuration info has input groups
                            // and the ServerId's type is the "XPCO" string. Input groups with no
                            // subgroups and no inputs are left out, and the Inputs folder appears
                            // only if at least one group remains.
                            if (_serverInfo.ConfigurationInfo.InputGroups != null && _serverInfo.ConfigurationInfo.InputGroups.Length > 0 && _serverId.ServerType == "XPCO")
                            {
                                foreach (InputGroup inputGroupInfo in _serverConfiguration.InputGroups)
                                {
                                    if (inputGroupInfo.InputGroups.Count > 0 || inputGroupInfo.Inputs.Count > 0)
                                        childInputItems.Add(new InputFolderItem(_serverId, inputGroupInfo));
                                }
                            }
                            if (childInputItems.Count > 0)
                                items.Add(new DeviceItem(_serverId, Kind.InputEvent, "Inputs", FolderType.UserDefined, Kind.InputEvent, childInputItems, null));
                        }
                        if (_filterKind == Guid.Empty || _filterKind == Kind.Output)
                        {
                            // Every output group is listed, including empty ones. The Output
                            // folder itself is added only when at least one group exists.
                            if (_serverConfiguration.OutputGroups != null)
                            {
                                List<Item> outputItems = new List<Item>();
                                foreach (OutputGroup outputGroupInfo in _serverConfiguration.OutputGroups)
                                {
                                    outputItems.Add(new OutputFolderItem(_serverId, outputGroupInfo, outputGroupInfo.Name));
                                }
                                if (outputItems.Count > 0)
                                    items.Add(new DeviceItem(_serverId, Kind.Output, "Output", FolderType.UserDefined,
                                                                   Kind.Output, outputItems, null));
                            }
                        }
                        if (_filterKind == Guid.Empty || _filterKind == Kind.Matrix)
                        {
                            // Matrix monitors are leaves at this level, listed flat under a single
                            // Matrix folder with no device info.
                            if (_serverConfiguration.AllMatrixMonitors != null && _serverConfiguration.AllMatrixMonitors.Count > 0)
                            {
                                List<Item> matrixItems = new List<Item>();
                                foreach (MatrixMonitor matrixInfo in _serverConfiguration.AllMatrixMonitors)
                                {
                                    matrixItems.Add(new DeviceItem(_serverId, matrixInfo.MatrixMonitorId, matrixInfo.Name, Kind.Matrix, null, null, null));
                                }
                                if (matrixItems.Count > 0)
                                    items.Add(new DeviceItem(_serverId, Kind.Matrix, "Matrix", FolderType.UserDefined,
                                                                   Kind.Matrix, matrixItems, null));
                            }
                        }
                        if (_filterKind == Guid.Empty || _filterKind == Kind.Microphone)
                        {
                            // Microphone, metadata and speaker groups are fetched per server id. A
                            // null or empty result adds no folder for that kind.
                            List<MicrophoneGroup> microphoneGroups = _serverConfiguration.GetMicrophoneGroups(_serverId.Id);
                            if (microphoneGroups != null)
                            {
                                List<Item> microphoneItems = new List<Item>();
                                foreach (MicrophoneGroup microphoneGroupInfo in microphoneGroups)
                                {
                                    microphoneItems.Add(new MicrophoneFolderItem(_serverId, microphoneGroupInfo, microphoneGroupInfo.Name));
                                }
                                if (microphoneItems.Count > 0)
                                    items.Add(new DeviceItem(_serverId, Kind.Microphone, "Microphone", FolderType.UserDefined,
                                                                   Kind.Microphone, microphoneItems, null));
                            }
                        }
                        if (_filterKind == Guid.Empty || _filterKind == Kind.Metadata)
                        {
                            List<MetadataDeviceGroup> metadataGroups = _serverConfiguration.GetMetadataDeviceGroups(_serverId.Id);
                            if (metadataGroups != null)
                            {
                                List<Item> metadataItems = new List<Item>();
                                foreach (MetadataDeviceGroup metadataGroupInfo in metadataGroups)
                                {
                                    metadataItems.Add(new MetadataDeviceFolderItem(_serverId, metadataGroupInfo, metadataGroupInfo.Name));
                                }
                                if (metadataItems.Count > 0)
                                    items.Add(new DeviceItem(_serverId, Kind.Metadata, "Metadata Device", FolderType.UserDefined,
                                                                   Kind.Metadata, metadataItems, null));
                            }
                        }
                        if (_filterKind == Guid.Empty || _filterKind == Kind.Speaker)
                        {
                            List<SpeakerGroup> speakerGroups = _serverConfiguration.GetSpeakerGroups(_serverId.Id);
                            if (speakerGroups != null)
                            {
                                List<Item> speakerItems = new List<Item>();
                                foreach (SpeakerGroup speakerGroupInfo in speakerGroups)
                                {
                                    speakerItems.Add(new SpeakerFolderItem(_serverId, speakerGroupInfo, speakerGroupInfo.Name));
                                }
                                if (speakerItems.Count > 0)
                                    items.Add(new DeviceItem(_serverId, Kind.Speaker, "Speaker", FolderType.UserDefined,
                                                                   Kind.Speaker, speakerItems, null));
                            }
                        }
                    }
                    if (_itemHierarchy != ItemHierarchy.UserDefined)
                    {
                        // Recorders are matched to this server through recorder.ServerId. Their
                        // ServerIds are built from the recorder's web server URI and the type
                        // string from IdentifyRecorderType, and the kind filter is passed down to
                        // them.
                        if (_serverConfiguration.Recorders != null)
                        {
                            foreach (Recorder recorder in _serverConfiguration.Recorders)
                            {
                                if (recorder.ServerId == _serverId.Id)
                                {
                                    string recorderType = IdentifyRecorderType(recorder);

                                    items.Add(new RecorderItem(ServerIdFactory.Create(recorderType, recorder.WebServerUri.Scheme, recorder.WebServerUri.DnsSafeHost, recorder.WebServerUri.Port, recorder.RecorderId), recorder.Name, recorder, _filterKind));
                                }
                            }
                        }
                    }

                    if (_filterKind == Guid.Empty || _filterKind == Kind.TriggerEvent)
                    {
                        // The presence test reads the server info's event groups, while the
                        // folders are built from the system configuration's groups. Groups with
                        // neither subgroups nor event types are skipped. Each folder's ServerId
                        // and parent id come from the group's own server.
                        if (_serverInfo.ConfigurationInfo.EventTypeGroups != null)
                        {
                            List<Item> eventItems = new List<Item>();
                            foreach (EventTypeGroup eventGroupInfo in _serverConfiguration.EventTypeGroups)
                            {
                                if (eventGroupInfo.EventTypeGroups.Count > 0 || eventGroupInfo.EventTypes.Count > 0)
                                {
                                    ServerId eventServerId = ServerIdFactory.Create("XPCO", eventGroupInfo.ServerInfo.Uri.DnsSafeHost, eventGroupInfo.ServerInfo.Uri.Port, eventGroupInfo.ServerId);
                                    eventItems.Add(new EventFolderItem(eventServerId, eventServerId.Id, eventGroupInfo, eventGroupInfo.Name));
                                }
                            }
                            if (eventItems.Count > 0)
                                items.Add(new DeviceItem(_serverId, Kind.TriggerEvent, "Events", FolderType.UserDefined, Kind.TriggerEvent, eventItems, null));
                        }
                    }

                    // Only error-free slaves of type RecordingServer are added, as nested
                    // ServerItems that inherit this item's hierarchy and filter. Other slave types
                    // are not listed here.
                    if (_serverInfo.Slaves != null)
                    {
                        foreach (ServerInfo slaveInfo in  _serverInfo.Slaves.Where(x=>x.Error == ServerInfo.ErrorTypes.NoError))
                        {
                            if (slaveInfo.ServerType == ServerTypes.RecordingServer)
                            {
                                items.Add(new ServerItem(ServerIdFactory.Create("XPCO", slaveInfo.Uri.DnsSafeHost, slaveInfo.Uri.Port, slaveInfo.Id), slaveInfo.Name, slaveInfo, _itemHierarchy, _filterKind));
                            }
                        }
                    }
                }
                return items;
            }
        }

        /// <summary>
        /// Site tree node. Its children are only the error-free slaves, again as SiteServerItems,
        /// so expanding it walks the site hierarchy without listing any devices.
        /// </summary>
        internal class SiteServerItem : Item
        {
            private ServerId _serverId;
            private IServerInfo _serverInfo;
            private IServerConfiguration _serverConfiguration;

            public SiteServerItem(ServerId serverId, IServerInfo serverInfo)
                : base(serverId, serverInfo.Name, FolderType.SystemDefined, Kind.Server)
            {
                _serverId = serverId;
                _serverInfo = serverInfo;
                _serverConfiguration = ConfigurationAsync._controllerManager.ApplicationController.SystemInformation.ServerConfiguration;

                // The same properties as ServerItem are copied, and likewise only when online.
                if(EnvironmentManager.Instance.SmartClientInOfflineMode == false)
                {
                    Properties["URL_Server"] = serverInfo.Uri.ToString();

                    Properties["Address"] = serverInfo.Uri.ToString();

                    ServerInfo srvInfo = serverInfo as ServerInfo;
                    if (srvInfo?.ServerVersion != null)
                    {
                        Properties["ProductVersion"] = srvInfo.ServerVersion.ToString();
                    }

                    if (serverInfo.ServerProductInfo != null)
                    {
                        Properties["SLC"] = serverInfo.ServerProductInfo.LicenseKey;
                        Properties["ProductName"] = serverInfo.ServerProductInfo.ProductName;
                        Properties["ServerType"] = serverInfo.ServerProductInfo.ServerSubType.ToString(CultureInfo.InvariantCulture);
                        Properties["ProductCode"] = serverInfo.ServerProductInfo.ServerSubType.ToString(CultureInfo.InvariantCulture);
                    }
                }
            }

            public override List<Item> GetChildren()
            {
                List<Item> items = new List<Item>();

                // Without configuration info and a slave list, the node has no children.
                if (_serverInfo != null && _serverInfo.HasConfiguration && _serverInfo.ConfigurationInfo != null && _serverInfo.Slaves != null)
                {
                    foreach (IServerInfo slaveInfo in _serverInfo.Slaves.Where(x => x.Error == ServerInfo.ErrorTypes.NoError))
                    {
                        items.Add(new SiteServerItem(ServerIdFactory.Create("XPCO", slaveInfo.Uri.DnsSafeHost, slaveInfo.Uri.Port, slaveInfo.Id), slaveInfo));
                    }
                }
                return items;
            }
        }

        /// <summary>
        /// Recording server node. Its FQID has the owning server's id as parent and the recorder id
        /// as object id. Children are one list node per device kind allowed by the filter. For
        /// example, Kind.Output yields only "All Outputs", and Kind.Server yields none.
        /// </summary>
        public class RecorderItem : Item
        {
            private ServerId _recorderServerId;
            private Recorder _recorder;
            private Guid _filterKind;

            public RecorderItem(ServerId recorderServerId, string name, Recorder recorder, Guid filterKind)
                : base(recorderServerId, recorder.ServerId, recorder.RecorderId, name, FolderType.SystemDefined, Kind.Server)
            {
                _recorderServerId = recorderServerId;
                _recorder = recorder;
                _filterKind = filterKind;
            }

            public override List<Item> GetChildren()
            {
                List<Item> items = new List<Item>();

                // The list nodes are added without checking whether the recorder actually has a
                // device of that kind, so a list may expand to nothing.
                if (_recorder != null)
                {
                    if (_filterKind == Guid.Empty || _filterKind == Kind.Camera)
                    {
                        items.Add(new ServerKindItems(_recorderServerId, "All Cameras", Kind.Camera, _recorder));
                    }
                    if (_filterKind == Guid.Empty || _filterKind == Kind.InputEvent)
                    {
                        items.Add(new ServerKindItems(_recorderServerId, "All Inputs", Kind.InputEvent, _recorder));
                    }
                    if (_filterKind == Guid.Empty || _filterKind == Kind.Output)
                    {
                        items.Add(new ServerKindItems(_recorderServerId, "All Outputs", Kind.Output, _recorder));
                    }
                    if (_filterKind == Guid.Empty || _filterKind == Kind.Microphone)
                    {
                        items.Add(new ServerKindItems(_recorderServerId, "All Microphones", Kind.Microphone, _recorder));
                    }
                    if (_filterKind == Guid.Empty || _filterKind == Kind.Metadata)
                    {
                        items.Add(new ServerKindItems(_recorderServerId, "All Metadata Devices", Kind.Metadata, _recorder));
                    }
                    if (_filterKind == Guid.Empty || _filterKind == Kind.Speaker)
                    {
                        items.Add(new ServerKindItems(_recorderServerId, "All Speakers", Kind.Speaker, _recorder));
                    }
                }

                return items;
            }
        }

        /// <summary>
        /// Per-kind list under a recorder. Its FQID uses the kind as both ObjectId and Kind, with
        /// the recorder ServerId's Id as parent. GetChildren lists every device of that kind on the
        /// recorder, flat and without grouping.
        /// </summary>
        public class ServerKindItems : Item
        {
            private ServerId _recorderServerId;
            private Guid _itemType;
            private Recorder _recorder;

            public ServerKindItems(ServerId recorderServerId, string name, Guid itemType, Recorder recorder)
                : base(recorderServerId, recorderServerId.Id, itemType, name, FolderType.SystemDefined, itemType)
            {
                _recorderServerId = recorderServerId;
                _itemType = itemType;
                _recorder = recorder;
            }

            public override List<Item> GetChildren()
            {
                List<Item> items = new List<Item>();
                if (_itemType == Kind.Camera)
                {
                    // Camera items use the recorder's ServerId for the item and its presets.
                    // BuildRelated builds each related item's ServerId from that device's own
                    // recorder.
                    foreach (Camera camera in _recorder.Cameras)
                    {
                        items.Add(new DeviceItem(_recorderServerId, camera.DeviceId, camera.Name, Kind.Camera,
                                              BuildPresets(_recorderServerId, camera),
                                              BuildRelated(FQID.ServerId, camera.RelatedDevices),
                                              BuildCameraProperties(camera),
                                              BuildCameraAuthorization(camera),
                                        camera));
                    }
                }
                if (_itemType == Kind.InputEvent)
                {
                    foreach (Input deviceInfo in _recorder.Inputs)
                    {
                        items.Add(new DeviceItem(_recorderServerId, deviceInfo.DeviceId, deviceInfo.Name, Kind.InputEvent, null, null, BuildDeviceProperties(deviceInfo), null, deviceInfo));
                    }
                }
                if (_itemType == Kind.Output)
                {
                    foreach (Output deviceInfo in _recorder.Outputs)
                    {
                        items.Add(new DeviceItem(_recorderServerId, deviceInfo.DeviceId, deviceInfo.Name, Kind.Output, null, null, BuildDeviceProperties(deviceInfo), null, deviceInfo));
                    }
                }
                if (_itemType == Kind.Microphone)
                {
                    foreach (Microphone deviceInfo in _recorder.Microphones)
                    {
                        items.Add(new DeviceItem(_recorderServerId, deviceInfo.DeviceId, deviceInfo.Name, Kind.Microphone, null, null, BuildDeviceProperties(deviceInfo), null, deviceInfo));
                    }
                }
                if (_itemType == Kind.Metadata)
                {
                    foreach (MetadataDevice deviceInfo in _recorder.MetadataDevices)
                    {
                        items.Add(new DeviceItem(_recorderServerId, deviceInfo.DeviceId, deviceInfo.Name, Kind.Metadata, null, null, BuildDeviceProperties(deviceInfo), null, deviceInfo));
                    }
                }
                if (_itemType == Kind.Speaker)
                {
                    foreach (Speaker deviceInfo in _recorder.Speakers)
                    {
                        items.Add(new DeviceItem(_recorderServerId, deviceInfo.DeviceId, deviceInfo.Name, Kind.Speaker, null, null, BuildDeviceProperties(deviceInfo), null, deviceInfo));
                    }
                }

                return items;
            }
        }

        /// <summary>
        /// Camera group folder. Subgroups come first, including empty ones, then the cameras, each
        /// with its own recorder's ServerId.
        /// </summary>
        public class CameraFolderItem : Item
        {
            private CameraGroup _group;

            public CameraFolderItem(ServerId serverId, CameraGroup group, string name)
                : base(serverId, name, FolderType.UserDefined, Kind.Folder)
            {
                _group = group;
                // The base constructor used here takes no object id, so the group id is written
                // into the FQID afterwards. LookupItem's Folder branch matches on this id.
                FQID.ObjectId = _group.GroupId;

                // Only the exact cameras constant is replaced with the localized node text; every
                // other group name is shown as given.
                if (name.Equals(ServerAPIConsts.CamerasConstant))
                    Name = SystemPanelControlResources.CamerasNodeText;
            }

            public override List<Item> GetChildren()
            {
                List<Item> children = new List<Item>();

                foreach (CameraGroup childGroup in _group.CameraGroups)
                {
                    children.Add(new CameraFolderItem(FQID.ServerId, childGroup, childGroup.Name));
                }
                foreach (Camera camera in _group.Cameras)
                {
                    ServerId recorderServerId = BuildRecorderServerId(camera.Recorder);

                    children.Add(new DeviceItem(recorderServerId, camera.DeviceId, camera.Name, Kind.Camera,
                                              BuildPresets(recorderServerId, camera),
                                              BuildRelated(FQID.ServerId, camera.RelatedDevices),
                                              BuildCameraProperties(camera),
                                              BuildCameraAuthorization(camera),
                                        camera));
                }

                return children;
            }
        }

        /// <summary>
        /// Input group folder named after its group. Unlike the output, speaker, microphone and
        /// metadata folders, it lists subgroups even when they are empty.
        /// </summary>
        public class InputFolderItem : Item
        {
            private InputGroup _group;

            public InputFolderItem(ServerId serverId, InputGroup group)
                : base(serverId, group.Name, FolderType.UserDefined, Kind.Folder)
            {
                _group = group;
                FQID.ObjectId = _group.GroupId;
            }

            public override List<Item> GetChildren()
            {
                List<Item> children = new List<Item>();

                foreach (InputGroup childGroup in _group.InputGroups)
                {
                    children.Add(new InputFolderItem(FQID.ServerId, childGroup));
                }
                foreach (Input input in _group.Inputs)
                {
                    ServerId recorderServerId = BuildRecorderServerId(input.Recorder);

                    children.Add(new DeviceItem(recorderServerId, input.DeviceId, input.Name, Kind.InputEvent, null, null, BuildDeviceProperties(input), null, input));
                }

                return children;
            }
        }

        /// <summary>
        /// Output group folder. Only non-empty subgroups are listed, then the outputs with their
        /// recorders' ServerIds. Only direct counts are checked, so a subgroup whose sole content
        /// is an empty subgroup still counts as non-empty.
        /// </summary>
        public class OutputFolderItem : Item
        {
            private OutputGroup _group;

            public OutputFolderItem(ServerId serverId, OutputGroup group, string name)
                : base(serverId, name, FolderType.UserDefined, Kind.Folder)
            {
                _group = group;
                FQID.ObjectId = _group.GroupId;
            }

            public override List<Item> GetChildren()
            {
                List<Item> children = new List<Item>();

                foreach (OutputGroup childGroup in _group.OutputGroups)
                {
                    if (childGroup.OutputGroups.Count > 0 || childGroup.Outputs.Count > 0)
                        children.Add(new OutputFolderItem(FQID.ServerId, childGroup, childGroup.Name));
                }
                foreach (Output output in _group.Outputs)
                {
                    ServerId recorderServerId = BuildRecorderServerId(output.Recorder);

                    children.Add(new DeviceItem(recorderServerId, output.DeviceId, output.Name, Kind.Output, null, null, BuildDeviceProperties(output), null, output));
                }

                return children;
            }
        }

        /// <summary>
        /// Speaker group folder with the same shape as the output folder. The speakers constant
        /// name is replaced with localized text.
        /// </summary>
        public class SpeakerFolderItem : Item
        {
            private SpeakerGroup _group;

            public SpeakerFolderItem(ServerId serverId, SpeakerGroup group, string name)
                : base(serverId, name, FolderType.UserDefined, Kind.Folder)
            {
                _group = group;
                FQID.ObjectId = _group.GroupId;
                if (name.Equals(ServerAPIConsts.SpeakersConstant))
                    Name = SystemPanelControlResources.SpeakerNodeText;
            }

            public override List<Item> GetChildren()
            {
                List<Item> children = new List<Item>();

                foreach (SpeakerGroup childGroup in _group.SpeakerGroups)
                {
                    if (childGroup.SpeakerGroups.Count > 0 || childGroup.Speakers.Count > 0)
                        children.Add(new SpeakerFolderItem(FQID.ServerId, childGroup, childGroup.Name));
                }
                foreach (Speaker speaker in _group.Speakers)
                {
                    ServerId recorderServerId = BuildRecorderServerId(speaker.Recorder);

                    children.Add(new DeviceItem(recorderServerId, speaker.DeviceId, speaker.Name, Kind.Speaker, null, null, BuildDeviceProperties(speaker), null, speaker));
                }

                return children;
            }
        }

        /// <summary>
        /// Microphone group folder with the same shape. Only non-empty subgroups are listed, and
        /// the microphones constant name is localized.
        /// </summary>
        public class MicrophoneFolderItem : Item
        {
            private MicrophoneGroup _group;

            public MicrophoneFolderItem(ServerId serverId, MicrophoneGroup group, string name)
                : base(serverId, name, FolderType.UserDefined, Kind.Folder)
            {
                _group = group;
                FQID.ObjectId = _group.GroupId;
                if (name.Equals(ServerAPIConsts.MicrophonesConstant))
                    Name = SystemPanelControlResources.MicrophoneNodeText;
            }

            public override List<Item> GetChildren()
            {
                List<Item> children = new List<Item>();

                foreach (MicrophoneGroup childGroup in _group.MicrophoneGroups)
                {
                    if (childGroup.MicrophoneGroups.Count > 0 || childGroup.Microphones.Count > 0)
                        children.Add(new MicrophoneFolderItem(FQID.ServerId, childGroup, childGroup.Name));
                }
                foreach (Microphone microphone in _group.Microphones)
                {
                    ServerId recorderServerId = BuildRecorderServerId(microphone.Recorder);

                    children.Add(new DeviceItem(recorderServerId, microphone.DeviceId, microphone.Name, Kind.Microphone, null, null, BuildDeviceProperties(microphone), null, microphone));
                }

                return children;
            }
        }
        /// <summary>
        /// Metadata device group folder with the same shape. Only non-empty subgroups are listed,
        /// and the metadata constant name is localized.
        /// </summary>
        public class MetadataDeviceFolderItem : Item
        {
            private readonly MetadataDeviceGroup _group;

            public MetadataDeviceFolderItem(ServerId serverId, MetadataDeviceGroup group, string name)
                : base(serverId, name, FolderType.UserDefined, Kind.Folder)
            {
                _group = group;
                FQID.ObjectId = _group.GroupId;
                if (name.Equals(ServerAPIConsts.MetadataConstant))
                    Name = SystemPanelControlResources.MetadataNodeText;
            }

            public override List<Item> GetChildren()
            {
                List<Item> children = new List<Item>();

                foreach (MetadataDeviceGroup childGroup in _group.MetadataDeviceGroups)
                {
                    if (childGroup.MetadataDeviceGroups.Count > 0 || childGroup.Metadata.Count > 0)
                        children.Add(new MetadataDeviceFolderItem(FQID.ServerId, childGroup, childGroup.Name));
                }
                foreach (MetadataDevice metadata in _group.Metadata)
                {
                    ServerId recorderServerId = BuildRecorderServerId(metadata.Recorder);

                    children.Add(new DeviceItem(recorderServerId, metadata.DeviceId, metadata.Name, Kind.Metadata, null, null, BuildDeviceProperties(metadata), null, metadata));
                }

                return children;
            }
        }

        /// <summary>
        /// Event group folder. Its FQID takes the given parent id and has the group id as object
        /// id, and GetParent uses that parent id to find either an enclosing event folder or the
        /// server.
        /// </summary>
        public class EventFolderItem : Item
        {
            private EventTypeGroup _group;

            public EventFolderItem(ServerId serverId, Guid parentId, EventTypeGroup group, string name)
                : base(serverId, parentId, group.GroupId, name, FolderType.UserDefined, Kind.Folder)
            {
                _group = group;
                // The global group's constant name is shown as the fixed text "Global" rather than
                // a localized resource.
                if (name.Equals(ServerAPIConsts.GlobalConstant))
                    Name = "Global";
            }

            public override List<Item> GetChildren()
            {
                List<Item> children = new List<Item>();

                foreach (EventTypeGroup childGroup in _group.EventTypeGroups)
                {
                    // Only child groups with subgroups or event types are listed. Each child
                    // records this folder's group id as its parent.
                    if (childGroup.EventTypeGroups.Count > 0 || childGroup.EventTypes.Count > 0)
                    {
                        // store serverId for eventgroup - get tree structure for external servers.
                        IServerInfo info = _controllerManager.ServerCommandController.GetServerInfo(childGroup.ServerId);
                        // When GetServerInfo knows the child group's server, the child gets a
                        // ServerId built from that server's URI, so groups from other servers
                        // point at their own server. Otherwise this folder's ServerId is reused.
                        if (info != null && info.Uri != null)
                        {
                            ServerId serverId = ServerIdFactory.Create("XPCO", info.Uri.DnsSafeHost, info.Uri.Port, childGroup.ServerId);
                            children.Add(new EventFolderItem(serverId, FQID.ObjectId, childGroup, childGroup.Name));
                        }
                        else
                        {
                            children.Add(new EventFolderItem(FQID.ServerId, FQID.ObjectId, childGroup, childGroup.Name));
                        }
                    }
                }
                // Event types become TriggerEvent leaves under this folder's ServerId. They have
                // no device info and therefore no position.
                foreach (EventType eventInfo in _group.EventTypes)
                {
                    children.Add(new DeviceItem(FQID.ServerId, eventInfo.EventTypeId, eventInfo.Name, Kind.TriggerEvent, null, null, null));
                }

                return children;
            }

            /// <summary>
            /// The parent id is tried as a TriggerEvent first and as a Server second. Top-level
            /// folders built by ServerItem have a server id as parent, so the second call is what
            /// serves them.
            /// </summary>
            public override Item GetParent()
            {
                // check if parent is a event Event folder -- else return server item.
                Item item = Configuration.Instance.GetItem(FQID.ParentId, Kind.TriggerEvent);
                if (item == null)
                {
                    item = Configuration.Instance.GetItem(FQID.ParentId, Kind.Server);
                }

                return item;
            }
        }


        /// <summary>
        /// Item for devices, presets, matrices and kind headings. All three constructors set
        /// HasChildren from the child list, set HasRelated to Maybe for a null related list, run
        /// the offline path check, and differ in properties, authorization, folder type and
        /// positioning.
        /// </summary>
        public class DeviceItem : Item
        {
            private PositioningInformation _posInfo;
            /// <summary>
            /// The first and third constructors keep these empty dictionaries. The second replaces
            /// the properties dictionary with whatever is passed, and the authorization dictionary
            /// only when a value is given.
            /// </summary>
            private Dictionary<string, string> _properties = new Dictionary<string, string>();
            private Dictionary<string, string> _authorization = new Dictionary<string, string>();

            /// <summary>
            /// The FQID parent is the ServerId's Id, so a device's parent id is that of the
            /// recorder or server it is listed under.
            /// </summary>
            public DeviceItem(ServerId serverId, Guid id, string name, Guid itemType, List<Item> children, List<Item> related, Device deviceInfo)
                : base(new FQID(serverId, serverId.Id, id, FolderType.No, itemType), name)
            {
                // A null children list is replaced with an empty one, so GetChildren does not
                // return null and HasChildren is No.
                _children = children ?? new List<Item>();
                _related = related;
                if (_children.Count > 0)
                    HasChildren = HasChildren.Yes;
                else
                    HasChildren = HasChildren.No;

                // HasRelated has three states: Maybe leaves the decision to GetRelated, an empty
                // list means No, and a non-empty list means Yes.
                if (_related == null)
                    HasRelated = HasRelated.Maybe;
                else if (_related.Count > 0)
                    HasRelated = HasRelated.Yes;
                else
                    HasRelated = HasRelated.No;

                if (itemType == Kind.Preset)
                {
                    FQID.ObjectIdString = name; // If Preset, then name is already objectid
                }
                // Runs after the FQID is complete, because it reads the ObjectId and may rewrite
                // the ServerId hostname and the ObjectIdString, including a preset's string set
                // just above.
                OfflineDatabasePathCheck();
                FillPosInfo(deviceInfo);
            }

            public DeviceItem(ServerId serverId, Guid id, string name, Guid itemType, List<Item> children, List<Item> related, Dictionary<string, string> properties, Dictionary<string, string> authorization, Device deviceInfo)
                : base(new FQID(serverId, serverId.Id, id, FolderType.No, itemType), name)
            {
                _properties = properties;
                if (authorization != null)
                {
                    _authorization = authorization;
                }

                _children = children ?? new List<Item>();
                _related = related;
                if (_children.Count > 0)
                    HasChildren = HasChildren.Yes;
                else
                    HasChildren = HasChildren.No;

                if (_related == null)
                    HasRelated = HasRelated.Maybe;
                else if (_related.Count > 0)
                    HasRelated = HasRelated.Yes;
                else
                    HasRelated = HasRelated.No;

                if (itemType == Kind.Preset)
                {
                    FQID.ObjectIdString = name; // If Preset, then name is already objectid
                }
                OfflineDatabasePathCheck();
                FillPosInfo(deviceInfo);
            }

            /// <summary>
            /// Heading-style constructor used for the group folders in ServerItem and for matrix
            /// leaves. It takes a FolderType and has no device info, so positioning is null.
            /// </summary>
            public DeviceItem(ServerId serverId, Guid id, string name, FolderType folderType, Guid itemType, List<Item> children, List<Item> related)
                : base(new FQID(serverId, serverId.Id, id, folderType, itemType), name)
            {
                _children = children ?? new List<Item>();
                _related = related;
                if (_children.Count > 0)
                    HasChildren = HasChildren.Yes;
                else
                    HasChildren = HasChildren.No;

                if (_related == null)
                    HasRelated = HasRelated.Maybe;
                else if (_related.Count > 0)
                    HasRelated = HasRelated.Yes;
                else
                    HasRelated = HasRelated.No;

                if (itemType == Kind.Preset)
                {
                    FQID.ObjectIdString = name; // If Preset, then name is already objectid
                }
                OfflineDatabasePathCheck();
                _posInfo = null;
            }

            /// <summary>
            /// Only cameras and metadata devices have data sources; every other kind returns null.
            /// </summary>
            public override DataSource GetDataSource()
            {
                if (FQID.Kind == Kind.Camera)
                    return new SequenceDataSource(this);

                if (FQID.Kind == Kind.Metadata)
                    return new MetadataSource(this);

                return null;
            }

            public override List<Item> GetChildren()
            {
                return _children;
            }

            /// <summary>
            /// Fills the list lazily. When no related list was given, it is built from the devices
            /// that GetRelatedReverse reports for this object id, keeping only cameras, and
            /// HasRelated is updated. Later calls return the cached list.
            /// </summary>
            public override List<Item> GetRelated()
            {
                if (_related == null)
                {
                    List<Device> relatedDevices = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetRelatedReverse(FQID.ObjectId);
                    _related = new List<Item>();
                    foreach (Device device in relatedDevices)
                    {
                        if (device is Camera)
                        {
                            Item relatedItem = Configuration.Instance.GetItem(device.DeviceId, Kind.Camera);
                            _related.Add(relatedItem);
                        }
                    }
                    if (_related.Count > 0)
                        HasRelated = HasRelated.Yes;
                    else
                        HasRelated = HasRelated.No;
                }
                return _related;
            }

            public override Dictionary<string, string> Properties => _properties;

            public override Dictionary<string, string> Authorization => _authorization;

            /// <summary>
            /// The value comes from FillPosInfo during construction, and assigned values are
            /// discarded.
            /// </summary>
            public override PositioningInformation PositioningInformation
            {
                get { return _posInfo; }
                set
                {
                    // NOT IMPLEMENTED
                }
            }

            /// <summary>
            /// Positioning is null when there is no device or its GIS point is empty. Otherwise it
            /// holds the latitude, longitude, coverage direction, coverage depth and field of view.
            /// </summary>
            private void FillPosInfo(Device deviceInfo)
            {
                // Get the camera info and populate position information.
                if (deviceInfo == null)
                {
                    _posInfo = null;
                    return;
                }

                // Check if Device is lacking Position Information
                if (deviceInfo.GisPoint.IsPointEmpty)
                {
                    _posInfo = null;
                    return;
                }

                _posInfo = new PositioningInformation(deviceInfo.GisPoint.Latitude,
                    deviceInfo.GisPoint.Longitude, deviceInfo.CoverageDirection, deviceInfo.CoverageDepth, deviceInfo.CoverageFieldOfView);
            }

            /// <summary>
            /// Runs only when the application is offline and the item is a camera of a media storage database.
            /// The first offline source whose BankPath ends with the camera id (compared ignoring
            /// case) rewrites the ServerId hostname to that path, and sets ObjectIdString to the
            /// source's table names joined by commas, for example "T1,T2".
            /// </summary>
            private void OfflineDatabasePathCheck()
            {
                if (_controllerManager.ApplicationController.IsOffline == true)
                {
                    IOfflineDevice camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(FQID.ObjectId) as IOfflineDevice;
                    if (camera != null)
                    {
                        // The id is matched in the Guid's default string form, so a bank path that
                        // ends with that text, in any letter case, matches.
                        string storageId = FQID.ObjectId.ToString();
                        if (camera.DatabaseType == VideoOS.Common.Proxy.Server.OfflineDatabaseType.MediaStorage)
                        {
                            foreach (OfflineSourceInfo source in _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.AllOfflineSources)
                            {
                                if (source.BankPath.EndsWith(storageId, StringComparison.OrdinalIgnoreCase))
                                {
                                    FQID.ServerId.ServerHostname = source.BankPath;
                                    FQID.ObjectIdString = string.Join(",", source.TableNames);
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Top node for one plugin item node. Its FQID has a ServerId of type "N/A" on localhost
        /// port 80 carrying the plugin id, an empty parent, and the node kind as both ObjectId and
        /// Kind. Children come from the node's ItemManager. It has no parent, reports no related
        /// items and ignores assignments to HasRelated.
        /// </summary>
        public class PluginItemNodeTopItem : Item
        {
            private PluginDefinition _plugin;
            private ItemNode _itemNode;

            public PluginItemNodeTopItem(PluginDefinition plugin, ItemNode itemNode)
                : base(new FQID(ServerIdFactory.Create("N/A", "localhost", 80, plugin.Id), Guid.Empty, itemNode.ItemKind, FolderType.SystemDefined, itemNode.ItemKind), itemNode.NameMultiple)
            {
                _plugin = plugin;
                _itemNode = itemNode;
            }

            public override List<Item> GetChildren()
            {
                return _itemNode.ItemManager.GetItems();
            }

            public override Item GetParent()
            {
                return null;
            }

            public override HasRelated HasRelated
            {
                get { return HasRelated.No; }
                set { }
            }
        }

        /// <summary>
        /// Read-only bundle that carries the handler, the optional control and the caller reference
        /// from RequestAsyncItems to the pool thread, along with the thread that created it.
        /// </summary>
        internal class ThreadPoolContainer
        {
            private readonly Thread _callerThread;
            private readonly object _callerReference;
            private readonly AsyncItemsHandler _handler;
            private readonly Control _control;

            internal ThreadPoolContainer(AsyncItemsHandler handler, Control control, object callerReference)
            {
                // Runs on the requesting side, so this is the thread that queued the work, not the
                // pool thread.
                _callerThread = Thread.CurrentThread;
                _handler = handler;
                _callerReference = callerReference;
                _control = control;
            }

            internal Thread CallerThread
            {
                get { return _callerThread; }
            }

            internal object CallerReference
            {
                get { return _callerReference; }
            }

            internal AsyncItemsHandler AsyncItemsHandler
            {
                get { return _handler; }
            }

            internal Control Control
            {
                get { return _control; }
            }
        }

        #region Lookup

        /// <summary>
        /// Same read-only bundle for single-item lookups, with the FQID to resolve added.
        /// </summary>
        internal class AsyncLokupItemContainer
        {
            private readonly Thread _callerThread;
            private readonly object _callerReference;
            private readonly AsyncItemHandler _handler;
            private readonly Control _control;
            private readonly FQID _fqid;

            internal AsyncLokupItemContainer(AsyncItemHandler handler, Control control, object callerReference, FQID fqid)
            {
                _callerThread = Thread.CurrentThread;
                _handler = handler;
                _callerReference = callerReference;
                _control = control;
                _fqid = fqid;
            }

            internal Thread CallerThread
            {
                get { return _callerThread; }
            }

            internal object CallerReference
            {
                get { return _callerReference; }
            }

            internal AsyncItemHandler AsyncItemHandler
            {
                get { return _handler; }
            }

            internal Control Control
            {
                get { return _control; }
            }

            internal FQID FQID
            {
                get { return _fqid; }
            }
        }

        #endregion Lookup

        #region LookupCategory

        /// <summary>
        /// Same read-only bundle shape for a request about a Category, with a handler that receives
        /// a list of items.
        /// </summary>
        internal class AsyncLookupCategoryContainer
        {
            private readonly Thread _callerThread;
            private readonly object _callerReference;
            private readonly AsyncItemsHandler _handler;
            private readonly Control _control;
            private readonly Category _category;

            internal AsyncLookupCategoryContainer(AsyncItemsHandler handler, Control control, object callerReference,
                                                  Category id)
            {
                _callerThread = Thread.CurrentThread;
                _handler = handler;
                _callerReference = callerReference;
                _control = control;
                _category = id;
            }

            internal Thread CallerThread
            {
                get { return _callerThread; }
            }

            internal object CallerReference
            {
                get { return _callerReference; }
            }

            internal AsyncItemsHandler AsyncItemHandler
            {
                get { return _handler; }
            }

            internal Control Control
            {
                get { return _control; }
            }

            internal Category Category
            {
                get { return _category; }
            }
        }

        #endregion LookupCategory

        #endregion Searching methods

        #region Building methods

        /// <summary>
        /// Creates one Item per PTZ preset. Each has the camera as parent, the preset name as the
        /// FQID's string id and as item name, and the preset's Guid as ObjectId. The given ServerId
        /// is used unchanged.
        /// </summary>
        internal static List<Item> BuildPresets(ServerId serverId, Camera camera)
        {
            List<Item> itemList = new List<Item>();
            if (camera.PtzSettings.Presets != null)
            {
                foreach (Preset presetInfo in camera.PtzSettings.Presets)
                {
                    itemList.Add(new Item(
                        new FQID(serverId, camera.DeviceId, presetInfo.Name, FolderType.No, Kind.Preset) { ObjectId = presetInfo.Id }, presetInfo.Name));
                }
            }
            return itemList;
        }

        /// <summary>
        /// Keeps only microphones, speakers and metadata devices; related cameras and other device
        /// types are dropped. Each item uses its own device's recorder ServerId. A null collection
        /// gives an empty list, which makes the camera's HasRelated No.
        /// </summary>
        internal static List<Item> BuildRelated(ServerId serverId, ReadOnlyCollection<Device> devices)
        {
            List<Item> itemList = new List<Item>();

            if (devices != null)
            {
                foreach (Device device in devices)
                {
                    ServerId recorderServerId = BuildRecorderServerId(device.Recorder);

                    if (device is Microphone)
                    {
                        itemList.Add(new DeviceItem(recorderServerId, device.DeviceId, device.Name, Kind.Microphone, null, null, BuildDeviceProperties(device), null, device));
                    }
                    if (device is Speaker)
                    {
                        itemList.Add(new DeviceItem(recorderServerId, device.DeviceId, device.Name, Kind.Speaker, null, null, BuildDeviceProperties(device), null, device));
                    }
                    if (device is MetadataDevice)
                    {
                        itemList.Add(new DeviceItem(recorderServerId, device.DeviceId, device.Name, Kind.Metadata, null, null, BuildDeviceProperties(device), null, device));
                    }
                }
            }
            return itemList;
        }

        /// <summary>
        /// Builds "Yes"/"No" strings. With PTZ enabled, the PTZ, PTZHome and PTZDiagonal keys are
        /// always set, and the other PTZ keys appear only when supported. With PTZ off or missing,
        /// the only PTZ key is PTZ set to No. A missing key is different from one set to No.
        /// </summary>
        internal static Dictionary<string, string> BuildCameraProperties(Camera camera)
        {
            Dictionary<string, string> properties = new Dictionary<string, string>();

            Ptz ptzSettings = camera.PtzSettings;
            if (ptzSettings != null && ptzSettings.PtzEnabled)
            {
                properties.Add("PTZ", "Yes");
                Capability panCapability = ptzSettings.GetCapability("pan");
                Capability tiltCapability = ptzSettings.GetCapability("tilt");
                // Both axes must agree. For example, pan with Absolute and Relative plus tilt with
                // only Relative gives PTZJoystick Yes and no PTZAbsolute key.
                if (panCapability != null && tiltCapability != null && panCapability.Absolute && tiltCapability.Absolute)
                {
                    properties.Add("PTZAbsolute", "Yes");
                }

                if (ptzSettings.IsCenterOnPositionInViewSupported)
                {
                    properties.Add("PTZCenter", "Yes");
                }

                if (ptzSettings.IsPtzCenterAndZoomToRectangleSupported)
                {
                    properties.Add("PTZRectangle", "Yes");
                }

                properties.Add("PTZHome", ptzSettings.IsPtzHomeSupported ? "Yes" : "No");
                properties.Add("PTZDiagonal", ptzSettings.IsPtzDiagonalSupported ? "Yes" : "No");

                if (panCapability != null && tiltCapability != null && panCapability.Relative && tiltCapability.Relative)
                {
                    properties.Add("PTZJoystick", "Yes");
                }
            }
            else
            {
                properties["PTZ"] = "No";
            }

            // These keys are set for every camera. Add throws on a duplicate key, so each key is
            // written exactly once.
            properties.Add("Ipix", camera.IpixSettings.IpixEnabled ? "Yes" : "No");
            properties.Add("PanoramicLens", camera.PanoramicLensSettings.PanoramicLensEnabled ? "Yes" : "No");

            // Lens data is serialized only when the lens is enabled and ImmerVision settings
            // exist, because the XML writer reads the profile from them.
            if (camera.PanoramicLensSettings.PanoramicLensEnabled
                && camera.PanoramicLensSettings.ImmerVision != null)
            {
                properties.Add("PanoramicLensData", GetPanoramicLensData(camera.PanoramicLensSettings));
            }

            // A null shortcut is stored as an empty string.
            properties.Add("ShortCut", camera.Shortcut ?? "");

            properties.Add("EdgeSupported", camera.EdgeStorageSupported ? "Yes" : "No");

            properties.Add("Channel", camera.DeviceIndex.ToString() ?? "");

            return properties;
        }

        /// <summary>
        /// Maps the user's access rights on the camera to "Yes"/"No" strings. Playback reflects the
        /// Browse right, PTZ the manual PTZ control right, and Preset the preset control right.
        /// </summary>
        internal static Dictionary<string, string> BuildCameraAuthorization(Camera camera)
        {
            Dictionary<string, string> authorization = new Dictionary<string, string>();

            authorization.Add("PTZ", camera.CameraAccess.PtzSecurity.ManualControl ? "Yes" : "No");
            authorization.Add("Preset", camera.CameraAccess.PtzSecurity.PresetControl ? "Yes" : "No");
            authorization.Add("Live", camera.CameraAccess.Live ? "Yes" : "No");
            authorization.Add("Playback", camera.CameraAccess.Browse ? "Yes" : "No");
            authorization.Add("StartRecording", camera.CameraAccess.StartRecording ? "Yes" : "No");
            authorization.Add("BookmarkAdd", camera.CameraAccess.BookmarkAdd ? "Yes" : "No");
            authorization.Add("BookmarkDelete", camera.CameraAccess.BookmarkDelete ? "Yes" : "No");
            authorization.Add("BookmarkEdit", camera.CameraAccess.BookmarkEdit ? "Yes" : "No");
            authorization.Add("BookmarkView", camera.CameraAccess.BookmarkView ? "Yes" : "No");

            return authorization;
        }

        /// <summary>
        /// Non-camera devices get only the Channel key, holding the device index as text.
        /// </summary>
        internal static Dictionary<string, string> BuildDeviceProperties(Device device)
        {
            Dictionary<string, string> properties = new Dictionary<string, string>();
            properties.Add("Channel", device.DeviceIndex.ToString() ?? "");
            return properties;
        }

        /// <summary>
        /// Gets the immervision data in xml string format.
        /// </summary>
        /// <param name="panoramicLens">The panoramic lens.</param>
        /// <returns>The data as XML string</returns>
        private static string GetPanoramicLensData(PanoramicLens panoramicLens)
        {
            MemoryStream ms = new MemoryStream();
            XmlTextWriter xmlTextWriter = new XmlTextWriter(ms, Encoding.UTF8);
            xmlTextWriter.WriteStartDocument(true);
            // Create Main element
            xmlTextWriter.WriteStartElement("PanoramicLensData");

            WritePanoramicLensInnerXml(xmlTextWriter, panoramicLens);

            // Ending the single Root Element of this Document
            xmlTextWriter.WriteEndElement();
            // Ending the document
            xmlTextWriter.WriteEndDocument();

            // Pushes the writer's buffered output into the stream before it is rewound; otherwise
            // the load could read an incomplete document.
            xmlTextWriter.Flush();

            // Rewinds so that XmlDocument.Load reads from the beginning of what was written.
            ms.Position = 0;

            XmlDocument resultXml = new XmlDocument();
            resultXml.Load(ms);

            return resultXml.OuterXml;
        }

        /// <summary>
        /// Element order is type, then cameramount, then immervision/lensprofile with rpl, name and
        /// fovangle. For example, a wall-mounted ImmerVision lens gives type immervision,
        /// cameramount wall, then the profile block.
        /// </summary>
        private static void WritePanoramicLensInnerXml(XmlTextWriter xmlTextWriter, PanoramicLens panoramicLens)
        {
            // Lens types other than Undefined and ImmerVision write no type element.
            switch (panoramicLens.PanoramicLensType)
            {
                case PanoramicLensType.Undefined:
                case PanoramicLensType.ImmerVision:
                    xmlTextWriter.WriteElementString("type", "immervision");
                    break;
            }

            switch (panoramicLens.CameraMount)
            {
                case CameraMountType.Wall:
                    xmlTextWriter.WriteElementString("cameramount", "wall");
                    break;
                case CameraMountType.Ground:
                    xmlTextWriter.WriteElementString("cameramount", "ground");
                    break;
                case CameraMountType.Ceiling:
                    xmlTextWriter.WriteElementString("cameramount", "ceiling");
                    break;
                // An undefined or unknown mount is written as ceiling, the same as an explicit
                // ceiling mount.
                case CameraMountType.Undefined:
                default:
                    xmlTextWriter.WriteElementString("cameramount", "ceiling");
                    break;
            }

            xmlTextWriter.WriteStartElement("immervision");
            xmlTextWriter.WriteStartElement("lensprofile");
            xmlTextWriter.WriteElementString("rpl", panoramicLens.ImmerVision.LensProfileRpl);
            xmlTextWriter.WriteElementString("name", panoramicLens.ImmerVision.LensProfileName);
            // Formatted with the invariant culture, so the decimal separator is a period in every
            // locale.
            xmlTextWriter.WriteElementString("fovangle", panoramicLens.ImmerVision.LensProfileFieldOfView.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteEndElement();
            xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// Returns the ServerId type string used for recorders. Online it is always "XPCORS".
        /// Offline it is "PQZ" or "BLK", depending on whether the project file name ends with "INI"
        /// in any letter case.
        /// </summary>
        internal static string IdentifyRecorderType(Recorder recorder)
        {
            if(((SCEnvironmentManager)EnvironmentManager.Instance).SmartClientInOfflineMode)
            {
                // Check if we should send Client or Store hostname. //Use for version 3.0 compatibility
                if (((FileManagerOffline)_controllerManager.ApplicationController.FileManager).ProjectFileName.EndsWith("INI", StringComparison.OrdinalIgnoreCase))
                {
                    return "PQZ";
                }
                else
                {
                    return "BLK";
                }
            }
            else
            {
                return "XPCORS";
            }
        }

        /// <summary>
        /// For the offline types, the ServerId points at the offline data directory with port 0.
        /// Online, it uses the recorder's web server URI scheme, host and port. In both cases the
        /// recorder id becomes the ServerId's id.
        /// </summary>
        internal static ServerId BuildRecorderServerId(Recorder recorder)
        {
            string recorderType = IdentifyRecorderType(recorder);
            if (recorderType == "PQZ" || recorderType == "BLK")
            {
                return ServerIdFactory.Create(recorderType, _controllerManager.ApplicationController.OfflineManager.DataDirectory, 0, recorder.RecorderId);
            }
            else
            {
                return ServerIdFactory.Create(recorderType, recorder.WebServerUri.Scheme, recorder.WebServerUri.DnsSafeHost, recorder.WebServerUri.Port, recorder.RecorderId);
            }
        }

        #endregion Building methods

        #region Search helpers methods

        /// <summary>
        /// Depth-first search over event type groups. Each group's own event types are checked
        /// before its subgroups, the first matching EventTypeId wins, and null EventTypes or
        /// EventTypeGroups collections are skipped.
        /// </summary>
        private Item SearchEventGroup(System.Collections.ObjectModel.ReadOnlyCollection<EventTypeGroup> folder, Guid objectId)
        {
            foreach (EventTypeGroup child in folder)
            {
                if (child.EventTypes != null)
                {
                    foreach (EventType eventInfo in child.EventTypes)
                    {
                        if (eventInfo.EventTypeId == objectId)
                        {
                            // Assuming that this is local event group - needs to be updated to find the right external server - needs recursive tree lookup.
                            Item item = LookupItem(new FQID(ServerIdFactory.Create("XP",  "localhost", 80, eventInfo.ServerId), FolderType.No, Kind.Server));
                            // When the Kind.Server branch of LookupItem produces no item for
                            // eventInfo.ServerId, no event item is built and null is returned.
                            if (item == null)
                                return null;
                            // The event item takes its ServerId from the resolved server item, so
                            // its host and port come from that server's info rather than from the
                            // FQID used for the lookup.
                            return new DeviceItem(item.FQID.ServerId, eventInfo.EventTypeId, eventInfo.Name, Kind.TriggerEvent, null, null, (Device)null);
                        }
                    }
                }
                if (child.EventTypeGroups != null)
                {
                    Item eventItem = SearchEventGroup(child.EventTypeGroups, objectId);
                    if (eventItem != null)
                        return eventItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Checks the given server, then its error-free slaves by id, then recurses into each
        /// error-free slave. For example, with master M, slave S and S's slave R holding the id: M
        /// and S do not match, the first loop misses, and the recursion into S finds R.
        /// </summary>
        private IServerInfo FindServerInfo(IServerInfo serverInfo, Guid serverGuid)
        {
            if (serverInfo != null)
            {
                if (serverInfo.Id == serverGuid)
                    return serverInfo;

                foreach (ServerInfo si in serverInfo.Slaves.Where(x => x.Error == ServerInfo.ErrorTypes.NoError))
                {
                    if (si.Id == serverGuid)
                        return si;
                }
                foreach (IServerInfo si in serverInfo.Slaves.Where(x => x.Error == ServerInfo.ErrorTypes.NoError))
                {
                    IServerInfo tmpSi = FindServerInfo(si, serverGuid);
                    if (tmpSi != null)
                        return tmpSi;
                }
            }
            return null;
        }

        /// <summary>
        /// Walks the top-level groups in order, rebuilding serverId from each group's server before
        /// testing it. A top-level hit uses that server's id as parent. A nested hit takes its
        /// parent from FindEventTypeGroup. With no match, parentId is Guid.Empty and serverId is
        /// the last one built, or null for empty input.
        /// </summary>
        private EventTypeGroup FindEventTypeGroupTop(IEnumerable<EventTypeGroup> eventTypeGroup, FQID fqid, out ServerId serverId, out Guid parentId)
        {
            serverId = null;
            if (eventTypeGroup != null)
            {
                foreach (EventTypeGroup egroup in eventTypeGroup)
                {
                    serverId = ServerIdFactory.Create("XPCO", egroup.ServerInfo.Uri.DnsSafeHost, egroup.ServerInfo.Uri.Port, egroup.ServerId);
                    if (egroup.GroupId == fqid.ObjectId)
                    {
                        parentId = serverId.Id;
                        return egroup;
                    }
                    EventTypeGroup foundGroup = FindEventTypeGroup(egroup, fqid, out parentId);
                    if (foundGroup != null)
                        return foundGroup;
                }
            }
            parentId = Guid.Empty;
            return null;
        }

        /// <summary>
        /// Depth-first search through child groups. parentId is the GroupId of the group whose
        /// direct child matched. For example, searching for B in T &gt; A &gt; B finds B in A's
        /// loop, giving A's GroupId. When nothing is found, parentId is Guid.Empty.
        /// </summary>
        private EventTypeGroup FindEventTypeGroup(EventTypeGroup parentGroup, FQID fqid, out Guid parentId)
        {
            if (parentGroup != null)
            {
                foreach (EventTypeGroup egroup in parentGroup.EventTypeGroups)
                {
                    if (egroup.GroupId == fqid.ObjectId)
                    {
                        parentId = parentGroup.GroupId;
                        return egroup;
                    }
                    EventTypeGroup foundGroup = FindEventTypeGroup(egroup, fqid, out parentId);
                    if (foundGroup != null)
                        return foundGroup;
                }
            }
            parentId = Guid.Empty;
            return null;
        }

        /// <summary>
        /// Linear search by MatrixMonitorId. A match is built with the requested FQID's ServerId
        /// and no device info; a null collection or no match gives null.
        /// </summary>
        private Item FindMatrix(IEnumerable<MatrixMonitor> matrixMonitors, FQID fqid)
        {
            if (matrixMonitors != null)
            {
                foreach (MatrixMonitor matrix in matrixMonitors)
                {
                    if (matrix.MatrixMonitorId == fqid.ObjectId)
                    {
                        return new DeviceItem(fqid.ServerId, matrix.MatrixMonitorId, matrix.Name, Kind.Matrix, null, null, (Device)null);
                    }
                }
            }
            return null;
        }

        #endregion Search helpers methods
    }
}
