/*
 * Builds the tree items for sites and the management server. A SiteItem stands for the current
 * management server when given no child site, and for a child site otherwise; its children are the
 * next level of child sites. ManagementServerItemFolder lists device groups, event, matrix and
 * time profile folders, and recorders, limited by its hierarchy and an optional kind filter. Both
 * GetChildren methods marshal onto the UI thread and show a wait cursor while reading
 * configuration.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Administration.Client;
using VideoOS.Administration.Client.Properties;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Util;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.VmoClient;
using VideoOS.Platform.Messaging;

namespace VideoOS.Administration.AddIn.PlatformAddIn.Environment
{
    public class SiteItem : Item
    {
        /// <summary>
        /// Guid.Empty for the management server's own item; otherwise the child site id used to
        /// fetch nested sites.
        /// </summary>
        private Guid _slaveSiteId;

        /// <summary>
        /// With no child site, the item describes the management server: it gets a URL_ property
        /// for each address type, the description, and the master site FQID.
        /// </summary>
        public SiteItem(ChildSite childSite)
        {
            if (childSite == null)
            {
                foreach (VideoOS.Management.VmoClient.Address managementServerAddress in StaticApp.App.VmoClient.ManagementServer.Addresses)
                    Properties["URL_" + managementServerAddress.AddressType] = managementServerAddress.ServerUrl.ToString();
                Properties["Description"] = StaticApp.App.VmoClient.ManagementServer.Description;
                FQID = EnvironmentManager.Instance.MasterSite;
                Name = StaticApp.App.VmoClient.ManagementServer.Name;
            }
            else
            {
                var host = "";
                var port = 80;
                foreach (VideoOS.Management.VmoClient.ReadOnlyAddress siteAddress in childSite.Addresses)
                {
                    // The first address fills host and port, and any Internal address overwrites
                    // them. Example: [External A, Internal B] ends with B as host, port and
                    // Address. With no addresses, host stays empty and port 80.
                    if (siteAddress.AddressType == AddressType.Internal || string.IsNullOrEmpty(host))
                    {
                        host = siteAddress.ServerUrl.DnsSafeHost;
                        port = siteAddress.ServerUrl.Port;
                        Properties["Address"] = siteAddress.ServerUrl.ToString();
                    }
                    Properties["URL_" + siteAddress.AddressType] = siteAddress.ServerUrl.ToString();
                }

                Properties["Description"] = childSite.Description;

                // The site FQID combines the chosen host and port with the child site id.
                FQID = new FQID(new ServerId("XPCO", host, port, childSite.Id), FolderType.No, Kind.Server);
                Name = childSite.Name;
            }
            if (childSite != null)
                _slaveSiteId = childSite.Id;
        }

        /// <summary>
        /// Re-enters on the UI thread. Any failure is swallowed, so the list returned may be empty
        /// or partial.
        /// </summary>
        public override List<Item> GetChildren()
        {
            if (XPCOEnvironmentManager.ControlOnUI.InvokeRequired)
            {
                return (List<Item>)XPCOEnvironmentManager.ControlOnUI.Invoke(new GetChildrenDel(GetChildren));
            }

            var items = new List<Item>();
            try
            {
                using (new WaitCursor())
                {
                    // The root item reads the management server's child sites; a child item first
                    // fetches its own ChildSite from the repository.
                    foreach (var childSite in _slaveSiteId == Guid.Empty ? StaticApp.App.VmoClient.ManagementServer.ChildSites : StaticApp.App.VmoClient.Repositories.GetObjectById<ChildSite>(_slaveSiteId).ChildSites)
                        items.Add(new SiteItem(childSite));
                }
            }
            catch
            {
            }

            return items;
        }
    }

    public class ManagementServerItemFolder : Item
    {
        private ItemHierarchy _itemHierarchy;

        /// <summary>
        /// Guid.Empty means no filter; otherwise only children of this kind are listed.
        /// </summary>
        private Guid _filterKind;

        public ManagementServerItemFolder(FQID serverFQID, string name, ItemHierarchy itemHierarchy) : base(serverFQID, name)
        {
            _itemHierarchy = itemHierarchy;
            _filterKind = Guid.Empty;
            BuildProperties();
        }

        public ManagementServerItemFolder(FQID serverFQID, string name, ItemHierarchy itemHierarchy, Guid filterKind) : base(serverFQID, name)
        {
            _itemHierarchy = itemHierarchy;
            _filterKind = filterKind;
            BuildProperties();
        }

        /// <summary>
        /// Runs once from each constructor; Properties.Add would throw on a second call with the
        /// same keys.
        /// </summary>
        private void BuildProperties()
        {
            this.Properties.Add("ProductVersion", OemResources.Instance.App.Version);
            Properties.Add("ServerType", EnvironmentManager.Instance.SystemLicense.ProductCode.ToString(CultureInfo.InvariantCulture));

        }

        /// <summary>
        /// Re-enters itself on the UI thread before reading the offline cache and the management
        /// server.
        /// </summary>
        public override List<Item> GetChildren()
        {
            if (XPCOEnvironmentManager.ControlOnUI.InvokeRequired)
            {
                return (List<Item>)XPCOEnvironmentManager.ControlOnUI.Invoke(new GetChildrenDel(GetChildren));
            }

            var items = new List<Item>();
            using (new WaitCursor())
            {
                var offlineSiteCache = StaticApp.App.ServerManager.OfflineConfigurationManager;

                // Device groups are left out of the system-defined hierarchy. Built-in groups are
                // always skipped, and the others must map to the filter kind.
                if (_itemHierarchy != ItemHierarchy.SystemDefined)
                {
                    foreach (var deviceGroup in offlineSiteCache.DeviceGroups)
                    {
                        if (deviceGroup.BuiltIn)
                            continue;

                        if (_filterKind == Guid.Empty || _filterKind == Util.CorporateTypeToKind(deviceGroup.DeviceType))
                        {
                            items.Add(new DeviceFolderItem(FQID.ServerId, deviceGroup));
                        }
                    }
                }

                // The event, matrix and time profile folders appear only when their collection is
                // non-empty and the filter is empty or matches.
                if (offlineSiteCache.EventTypes != null && offlineSiteCache.EventTypes.Count > 0)
                {
                    if (_filterKind == Guid.Empty || _filterKind == Kind.TriggerEvent)
                    {
                        items.Add(new EventFolderItem(FQID.ServerId, ClientResources.DRARIVELUserDefinedEvents, offlineSiteCache));
                    }
                }

                if (offlineSiteCache.MatrixViews != null && offlineSiteCache.MatrixViews.Count > 0)
                {
                    if (_filterKind == Guid.Empty || _filterKind == Kind.Matrix)
                    {
                        items.Add(new MatrixFolderItem(FQID.ServerId, ClientResources.DRARIVELAllMatrix, offlineSiteCache));
                    }
                }

                if (StaticApp.App.VmoClient.ManagementServer.TimeProfiles != null && StaticApp.App.VmoClient.ManagementServer.TimeProfiles.Count > 0)
                {
                    if (_filterKind == Guid.Empty || _filterKind == Kind.TimeProfile)
                    {
                        items.Add(new TimeProfileFolderItem(FQID.ServerId, ClientResources.DRARIVELAllTimeProfiles));
                    }
                }

                // Recorders appear only outside the user-defined hierarchy, and each one carries
                // the filter down to its own children.
                if (_itemHierarchy != ItemHierarchy.UserDefined)
                {
                    foreach (Recorder childSite in StaticApp.App.ServerManager.OfflineConfigurationManager.Recorders.Values)
                    {
                        items.Add(new RecorderItemFolder(childSite, StaticApp.App.VmoClient.ManagementServer.Id, _filterKind));
                    }
                }
            }

            return items;
        }
    }
}
