/*
 * Resolves configuration items for the administration add-in: the top-level tree list, single
 * items by FQID or by object id and kind, and all items of a kind. Lookups first move onto the UI
 * thread through XPCOEnvironmentManager.ControlOnUI and then read the offline configuration cache.
 * They try kind folders, device groups, roles and users, servers and hardware, and finally the
 * item manager of a plugin node registered for the kind. The two async request methods do their
 * work synchronously on the caller's thread and only deliver the result through the given control
 * or a direct call. The server FQID and name given at construction identify and label the
 * management server folder that these methods create.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Administration.Client.Properties;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Util;
using PluginManager = VideoOS.Platform.Util.PluginManager;

namespace VideoOS.Administration.AddIn.PlatformAddIn.Environment
{
    // The VideoOS.Configuration namespace would hide the platform's Configuration here.
    using Configuration = VideoOS.Platform.Configuration;

    internal class ConfigurationHelper
    {
        /// <summary>
        /// FQID of the management server folder; its ServerId is also stamped onto the folders and
        /// items that GetItem creates.
        /// </summary>
        private FQID _serverFQID;

        /// <summary>
        /// Display name given to every ManagementServerItemFolder this helper creates.
        /// </summary>
        private string _serverName;

        internal ConfigurationHelper(FQID serverFQID, string serverName)
        {
            _serverFQID = serverFQID;
            _serverName = serverName;
        }

        public static void Close()
        {
        }

        /// <summary>
        /// Builds the unfiltered, user-defined top-level list on the calling thread. With a
        /// control, the handler is queued onto that control's thread through BeginInvoke, so this
        /// method returns before the handler runs. Without one, the handler runs inline.
        /// </summary>
        internal void RequestAsyncItems(AsyncItemsHandler handler, Control control, object callerreference)
        {
            var items = BuildTopLevelItems(ItemHierarchy.UserDefined, Guid.Empty);
            if (control != null)
            {
                control.BeginInvoke(handler, items, callerreference);
            }
            else
            {
                handler(items, callerreference);
            }

        }

        /// <summary>
        /// Runs LookupItem synchronously and delivers its result the same way as RequestAsyncItems.
        /// The item passed to the handler is null when nothing matched or the lookup threw.
        /// </summary>
        internal void RequestAsyncLookupItem(FQID fqid, AsyncItemHandler handler, Control control, object callerreference)
        {
            var item = LookupItem(fqid);
            if (control != null)
            {
                control.BeginInvoke(handler, item, callerreference);
            }
            else
            {
                handler(item, callerreference);
            }

        }

        /// <summary>
        /// A non-empty filterKind is first climbed up to its root plugin node. Example: for plugin
        /// kind C whose parent is root P, filterNode ends on P's node, the server folder is left
        /// out and only selectable nodes of kind P are added. A kind with no plugin node leaves
        /// filterNode null, so the server folder is added.
        /// </summary>
        internal List<Item> BuildTopLevelItems(ItemHierarchy itemHierarchy, Guid filterKind)
        {
            var items = new List<Item>();
            ItemNode filterNode = null;
            if (filterKind != Guid.Empty && !EnvironmentManager.Instance.PluginInitializationInProgress)
            {
                filterNode = PluginManager.GetItemNode(filterKind);
                // The climb stops at a node with no parent kind; if a parent kind has no node,
                // filterNode becomes null and the server folder is added instead.
                while (filterNode != null && filterNode.ParentKind != Guid.Empty)
                {
                    filterNode = PluginManager.GetItemNode(filterNode.ParentKind);
                }
            }
            if (filterKind == Guid.Empty || filterNode == null)
            {
                items.Add(new ManagementServerItemFolder(_serverFQID, _serverName, itemHierarchy, filterKind));   // The current management server
            }
            // Built-in kinds, and any request during plugin initialization, get only the server
            // folder, because plugin nodes are not consulted then.
            if (VideoOS.Platform.UI.Util.IsBuiltInKind(filterKind) || EnvironmentManager.Instance.PluginInitializationInProgress)
            {
                return items;
            }
            foreach (PluginDefinition pluginDefinition in PluginManager.GetPluginDefinitions())
            {
                if (pluginDefinition.ItemNodes != null)
                {
                    foreach (var itemNode in pluginDefinition.ItemNodes)
                    {
                        // && binds tighter than ||, so with no filter every node passes; with a
                        // filter, only nodes of the root kind pass. A null root adds no plugin
                        // item.
                        if (filterKind == Guid.Empty || filterNode != null && filterNode.ItemKind == itemNode.ItemKind)
                        {
                            if (itemNode.Selectable)
                            {
                                items.Add(new PlugInItemNodeTopItem(pluginDefinition, itemNode));
                            }
                        }
                    }
                }
            }
            return items;
        }

        internal Item LookupItem(FQID fqid)
        {
            if (fqid == null) return null;
            try
            {
                // Re-enters itself on the UI thread and returns that result; a disposed UI control
                // yields null instead of an exception.
                if (XPCOEnvironmentManager.ControlOnUI.InvokeRequired)
                {
                    try
                    {
                        return XPCOEnvironmentManager.ControlOnUI.Invoke(new LookupItemFQIDDelegate(LookupItem), fqid) as Item;
                    }
                    catch (ObjectDisposedException)
                    {
                        return null;
                    }
                }

                var offlineSiteCache = StaticApp.App.ServerManager.OfflineConfigurationManager;

                if (fqid.FolderType != FolderType.No)
                {

                    // A folder FQID whose ObjectId equals its Kind stands for the top folder of
                    // that kind, built with the FQID's own server id.
                    if (fqid.ObjectId == fqid.Kind)
                    {

                        if (fqid.Kind == Kind.TriggerEvent)
                        {
                            return new EventFolderItem(fqid.ServerId, ClientResources.DRARIVELUserDefinedEvents, offlineSiteCache);
                        }

                        if (fqid.Kind == Kind.Matrix)
                        {
                            return new MatrixFolderItem(fqid.ServerId, ClientResources.DRARIVELAllMatrix, offlineSiteCache);
                        }

                        if (fqid.Kind == Kind.Role)
                        {
                            return new RoleFolderItem(fqid.ServerId, ClientResources.DRARIVELAllRoles);
                        }

                        if (fqid.Kind == Kind.Hardware)
                        {
                            return new HardwareFolderItem(fqid.ServerId, ClientResources.DRARIVELAllHardware);
                        }

                        var itemNode = PluginManager.GetItemNode(fqid.Kind);
                        if (itemNode != null)
                        {
                            var definition = PluginManager.GetPluginDefinitionFromKind(fqid.Kind);
                            if (definition != null)
                            {
                                return new PlugInItemNodeTopItem(definition, itemNode);
                            }
                        }
                    }

                    // A missing group throws rather than returning null; the exception is
                    // swallowed so the linear scan of DeviceGroups below can still match.
                    DeviceGroup deviceGroup = null;
                    try
                    {
                        deviceGroup = offlineSiteCache.FindDeviceGroupByDeviceGroupId(fqid.ObjectId);
                    }
                    catch (ConfigurationItemNotFoundException cex)
                    {
                        // ignore
                    }

                    if (deviceGroup != null)
                    {
                        return new DeviceFolderItem(fqid.ServerId, deviceGroup);
                    }
                    foreach (DeviceGroup dg in offlineSiteCache.DeviceGroups)
                    {
                        if (dg.ID == fqid.ObjectId)
                        {
                            return new DeviceFolderItem(fqid.ServerId, dg);
                        }
                    }

                    // Role and user folders are resolved through the role tree; this returns even
                    // when the result is null.
                    if (fqid.Kind == Kind.Role || fqid.Kind == Kind.User)
                    {
                        return FindRoleItem(fqid.ObjectId, fqid.ObjectIdString);
                    }

                }
                else if (fqid.Kind == Kind.Preset)
                {
                    // Presets are not looked up: the item is built from the FQID, with
                    // ObjectIdString as its name.
                    return new Item(fqid, fqid.ObjectIdString);
                }
                else if (fqid.Kind == Kind.Role || fqid.Kind == Kind.User)
                {
                    return FindRoleItem(fqid.ObjectId, fqid.ObjectIdString);
                }
                else
                {
                    // A null result falls through to the Server, Hardware and plugin checks below.
                    var item = GetItem(fqid.ObjectId, fqid.Kind);
                    if (item != null)
                        return item;
                }

                // Reached by folder FQIDs that matched nothing above and by non-folder FQIDs that
                // GetItem could not resolve.
                if (fqid.Kind == Kind.Server)
                {
                    if (TryGetServer(fqid.ServerId.Id, out var siteItem))
                        return siteItem;
                }
                else if (fqid.Kind == Kind.Hardware)
                {
                    // The hardware result is wrapped without a null check.
                    var hw = offlineSiteCache.FindHardwareByHardwareId(fqid.ObjectId);
                    return new HardwareItem(hw);
                }

                // Last resort: the item manager of the plugin node registered for this kind.
                var node = PluginManager.GetItemNode(fqid.Kind);

                if (node != null)
                {
                    return node.ItemManager.GetItem(fqid);
                }
            }
            catch (Exception ex)
            {
                // Any failure ends in a null return; it is logged only once the application is
                // logged on.
                if (EnvironmentManager.Instance.ApplicationLoggedOn)
                    EnvironmentManager.Instance.Log(true, "DRARIVEL: " + "ConfigurationHelper.LookupItem", ex.Message, ex);
            }
            return null;
        }

        /// <summary>
        /// A recorder id in the offline cache gives a RecorderItemFolder. Otherwise, an id equal to
        /// the configured management server's id gives this helper's server folder. An empty id can
        /// match only that server id, and only when it is also empty.
        /// </summary>
        private bool TryGetServer(Guid id, out Item item)
        {
            if (id != Guid.Empty)
            {
                var server = StaticApp.App.ServerManager.OfflineConfigurationManager.Recorders[id];
                if (server != null)
                {
                    item = new RecorderItemFolder(server, StaticApp.App.VmoClient.ManagementServer.Id);
                    return true;
                }
                else
                {
                    if (id == Configuration.Instance.ServerFQID.ServerId.Id)
                    {
                        item = new ManagementServerItemFolder(_serverFQID, _serverName, ItemHierarchy.UserDefined);
                        return true;
                    }
                }
            }
            else
            {
                if (id == Configuration.Instance.ServerFQID.ServerId.Id)
                {
                    item = new ManagementServerItemFolder(_serverFQID, _serverName, ItemHierarchy.UserDefined);
                    return true;
                }
            }
            item = null;
            return false;
        }

        /// <summary>
        /// Mirrors LookupItem for callers that hold only an object id and kind, but labels the
        /// results with this helper's server id instead of one taken from an FQID.
        /// </summary>
        internal Item GetItem(Guid objectId, Guid kind)
        {
            if (XPCOEnvironmentManager.ControlOnUI.InvokeRequired)
            {
                try
                {
                    return XPCOEnvironmentManager.ControlOnUI.Invoke(new Method2GuidDelegate(GetItem), objectId, kind) as Item;
                }
                catch (ObjectDisposedException)
                {
                    return null;
                }
            }

            DeviceGroup dgObj = null;
            Device device = null;
            var offlineSiteCache = StaticApp.App.ServerManager.OfflineConfigurationManager;

            // Same top-folder rule as LookupItem: object id equal to kind means the folder of that
            // kind.
            if (objectId == kind)
            {

                if (kind == Kind.TriggerEvent)
                {
                    return new EventFolderItem(_serverFQID.ServerId, ClientResources.DRARIVELUserDefinedEvents, offlineSiteCache);
                }

                if (kind == Kind.Matrix)
                {
                    return new MatrixFolderItem(_serverFQID.ServerId, ClientResources.DRARIVELAllMatrix, offlineSiteCache);
                }

                if (kind == Kind.Role)
                {
                    return new RoleFolderItem(_serverFQID.ServerId, ClientResources.DRARIVELAllRoles);
                }

                if (kind == Kind.Hardware)
                {
                    return new HardwareFolderItem(_serverFQID.ServerId, ClientResources.DRARIVELAllHardware);
                }

                var itemNode = PluginManager.GetItemNode(kind);
                if (itemNode != null)
                {
                    var definition = PluginManager.GetPluginDefinitionFromKind(kind);
                    if (definition != null)
                    {
                        return new PlugInItemNodeTopItem(definition, itemNode);
                    }
                }
            }

            // For device kinds, the device is tried first, then a device group with that id. The
            // group is found either through the cache lookup or through a linear scan. A not-found
            // exception from either lookup is swallowed.
            if (kind == Kind.Camera || kind == Kind.InputEvent || kind == Kind.Speaker || kind == Kind.Output || kind == Kind.Microphone || kind == Kind.Metadata)
            {
                try
                {
                    device = offlineSiteCache.FindDeviceByDeviceId(objectId);
                    if (device != null)
                    {
                        return new DeviceItem(device);
                    }
                }
                catch (ConfigurationItemNotFoundException cex)
                {
                    // ignore
                }
                try
                {
                    dgObj = offlineSiteCache.FindDeviceGroupByDeviceGroupId(objectId);
                }
                catch (ConfigurationItemNotFoundException cex)
                {
                    // ignore
                }
                if (dgObj != null)
                {
                    return new DeviceFolderItem(_serverFQID.ServerId, dgObj);
                }
                foreach (DeviceGroup dg in offlineSiteCache.DeviceGroups)
                {
                    if (dg.ID == objectId)
                    {
                        return new DeviceFolderItem(_serverFQID.ServerId, dg);
                    }
                }
            }
            else if (kind == Kind.Matrix)
            {
                // Matrix views are matched by a linear scan on IDMatrix, not by dictionary key.
                foreach (MatrixView matrixView in offlineSiteCache.MatrixViews.Values)
                {
                    if (matrixView.IDMatrix == objectId)
                    {
                        return new MgtServerItem(new FQID(_serverFQID.ServerId, _serverFQID.ServerId.Id, objectId, FolderType.No, Kind.Matrix), matrixView.Name);
                    }
                }
            }
            else if (kind == Kind.TimeProfile)
            {
                // Time profiles come from the live management server object, not from the offline
                // cache.
                var timeProfile = StaticApp.App.VmoClient.ManagementServer.TimeProfiles[objectId];
                if (timeProfile != null)
                {
                    return new Item(new FQID(_serverFQID.ServerId, _serverFQID.ServerId.Id, objectId, FolderType.No, Kind.TimeProfile), timeProfile.Name);
                }
            }
            else if (kind == Kind.TriggerEvent)
            {
                foreach (EventType et in offlineSiteCache.EventTypes.Values)
                {
                    if (et.ID == objectId)
                    {
                        return new MgtServerItem(new FQID(_serverFQID.ServerId, _serverFQID.ServerId.Id, objectId, FolderType.No, Kind.TriggerEvent), et.Name);
                    }
                }
            }
            // A second, independent chain: it runs when the branches above returned nothing and
            // decides the result for Server, Role, User and Hardware kinds.
            if (kind == Kind.Server)
            {
                if (TryGetServer(objectId, out var siteItem))
                    return siteItem;
            }
            else if (kind == Kind.Role || kind == Kind.User)
            {
                // An empty sid means that only the object id can match in FindRoleItem.
                return FindRoleItem(objectId, "");
            }
            else if (kind == Kind.Hardware)
            {
                var hw = offlineSiteCache.FindHardwareByHardwareId(objectId);
                return new HardwareItem(hw);
            }

            return null;
        }

        internal List<Item> GetAllOfKind(Guid kind)
        {
            // Uses the user-defined hierarchy.
            return GetAllOfKind(kind, ItemHierarchy.UserDefined);
        }

        /// <summary>
        /// Roles skip the tree and return the all-roles folder alone. Other kinds keep the top
        /// items of or containing that kind plus the server folder, whose children are filtered by kind.
        /// </summary>
        internal List<Item> GetAllOfKind(Guid kind, ItemHierarchy itemHierarchy)
        {
            if (kind == Kind.Role)
            {
                return new List<Item> { new RoleFolderItem(Configuration.Instance.ServerFQID.ServerId, string.Format(CultureInfo.CurrentUICulture, ClientResources.DRARIVELAllRoles, Configuration.Instance.ServerName)) };
            }

            // Example: for Kind.Camera, a built-in kind, only the server folder comes back; its
            // children are then limited to camera groups. For a plugin kind, only the plugin top
            // item of its root node is kept.
            var topItems = BuildTopLevelItems(itemHierarchy, kind);

            var itemList = new List<Item>();

            foreach (var item in topItems)
            {
                // When kind is Guid.Empty, plugin top items are kept only through the kind
                // comparison.
                if (item.FQID.Kind == kind || kind != Guid.Empty && item is PlugInItemNodeTopItem)
                {
                    itemList.Add(item);
                    continue;
                }

                if (item.FQID.Kind == Kind.Server)
                {
                    itemList.Add(item);
                }
            }

            return itemList;
        }

        /// <summary>
        /// Builds a fresh all-roles folder on each call and walks two levels. A role matches on
        /// ObjectId alone. A child matches on a non-empty objectId, or on a non-empty sid compared
        /// with ObjectIdString. The first match in tree order wins; no match gives null.
        /// </summary>
        private static Item FindRoleItem(Guid objectId, string sid)
        {
            foreach (var item in new RoleFolderItem(Configuration.Instance.ServerFQID.ServerId, string.Format(CultureInfo.CurrentCulture, ClientResources.DRARIVELAllRoles, Configuration.Instance.ServerName)).GetChildren())
            {
                if (item.FQID.ObjectId == objectId)
                {
                    return item;
                }

                foreach (var childItem in item.GetChildren())
                {
                    if (objectId != Guid.Empty && childItem.FQID.ObjectId == objectId)
                    {
                        return childItem;
                    }

                    if (!string.IsNullOrEmpty(sid) && childItem.FQID.ObjectIdString == sid)
                    {
                        return childItem;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Both delegates exist so LookupItem and GetItem can pass themselves to Control.Invoke.
        /// </summary>
        private delegate Item LookupItemFQIDDelegate(FQID fqid);
        private delegate Item Method2GuidDelegate(Guid id1, Guid id2);

    }
}
