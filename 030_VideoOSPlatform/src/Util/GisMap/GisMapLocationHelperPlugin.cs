/*
 * Registers a hidden plugin for GIS map location items whose item manager reads those items
 * through the Configuration API. Init must run first: in a service environment, or when the
 * license lists the "SmartMap" feature, it fills ItemNodes with one node bound to a
 * GisMapLocationItemManager. That manager's own Init must run before GetItems, because it stores
 * the master site's ServerId that GetItems queries. Both managers and items turn configuration
 * entries into GisMapLocationItemWrapper items: one folder item built from the
 * "/GisMapLocationFolder" path, with its configuration children as leaf items. Most lookup
 * failures end as null or an empty list instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Background;
using VideoOS.Platform.Proxy.ConfigApi;
using VideoOS.Platform.Util.VideoWall;
using LiteResources = VideoOS.Platform.Resources;

namespace VideoOS.Platform.Util.GisMap
{
    /// <summary>
    /// Plugin for the GIS Map LocationItem
    /// </summary>
    internal class GisMapLocationHelperPlugin : PluginDefinition
    {
        /// <summary>
        /// Static, so it is shared by all instances, and each constructor call assigns it again;
        /// Icon and both images of the item node read it.
        /// </summary>
        private static Image _image;
        private Guid _id = new Guid("5E0119E3-37A6-413B-907C-08DF9C84525E");
        /// <summary>
        /// Id given to the background plugin that Init adds in a service environment.
        /// </summary>
        private Guid _backgrounPluginId = new Guid("303186C9-CEE9-4826-B8C7-F35581E23F1E");

        /// <summary>
        /// ItemNodes hands out this same list instance, so callers see later rebuilds by Init and
        /// clearing by Close.
        /// </summary>
        private readonly List<ItemNode> _list = new List<ItemNode>();
        private readonly List<BackgroundPlugin> _backgroundPlugins = new List<BackgroundPlugin>();

        internal GisMapLocationHelperPlugin()
        {
            _image = VideoOS.Platform.Properties.Resources.GisMapLocation;
        }

        /// <summary>
        /// ID of this PluginDefinition.
        /// </summary>
        public override Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// The name of this plug-in, for documentation purposes only really.
        /// </summary>
        public override string Name
        {
            get { return "GisMapLocationHelper"; }
        }

        /// <summary>
        /// Icon for plug-in in system - use system defined color #F1F2F6 as BG color, hence transparent color if possible
        /// </summary>
        public override Image Icon
        {
            get { return _image; }
        }

        /// <summary>
        /// Init is called when the environment has been initialized - not called on WorkSpace plugins
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.StartsWith(System.String)")]
        public override void Init()
        {
            // With no EnvironmentManager instance Init does nothing, and both ItemNodes and
            // BackgroundPlugins stay empty.
            if (EnvironmentManager.Instance != null)
            {
                // Each Init call in a service environment appends a new background plugin entry;
                // this list is not cleared here or in Close.
                if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Service)
                {
                    // Initialize background plugins
                    _backgroundPlugins.Add(new EventServerDummyBackgroundPlugin(_backgrounPluginId, Name));
                }

                InitializeItemNodes();
            }
        }
        /// <summary>
        /// Close called when environment is removed.
        /// </summary>
        public override void Close()
        {
            _list.Clear();
        }

        /// <summary>
        /// Only used for Items.  GIS Map Locations area always excluded
        /// </summary>
        public override bool ExcludeFromAboutBox
        {
            get { return true; }
            // Assigned values are discarded, so the plugin always stays excluded.
            set { }
        }

        /// <summary>
        /// Extending the item tree with the new Item types for the toolbox
        /// </summary>
        public override List<ItemNode> ItemNodes
        {
            get { return _list; }
        }

        /// <summary>
        /// Get list of background plugins
        /// </summary>
        public override List<BackgroundPlugin> BackgroundPlugins
        {
            get { return _backgroundPlugins; }
        }

        /// <summary>
        /// Set the placement "category" of the Plugin UserControls.
        /// </summary>
        public override AdminPlacementHint AdminPlacementHint
        {
            get => AdminPlacementHint.Hidden;
            // Assigned values are discarded; the placement is always Hidden.
            set { }
        }

        /// <summary>
        /// Manufacturer of this DRARIVEL component
        /// </summary>
        public override string Manufacturer
        {
            get => "Internal DRARIVEL Component";
        }

        /// <summary>
        /// Internal version of this DRARIVEL component for clients and server
        /// </summary>
        public override string VersionString
        {
            get => "1.0.0.0";
        }

        private void InitializeItemNodes()
        {
            // Clearing first makes repeated Init calls rebuild the single node instead of adding
            // more.
            _list.Clear();

            if (EnvironmentManager.Instance == null) return;
            // A service environment gets the node without any license check; clients need
            // "SmartMap" among the licensed features.
            if ((EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Service) || EnvironmentManager.Instance.LicenseManager.Features.Contains("SmartMap"))
            {
                // The node allows many items, carries no map icons and is hidden from placement;
                // the same static image is used for the item and for the group.
                _list.Add(new ItemNode(Kind.GisMapLocation, Guid.Empty, "GIS map location", _image,
                    "GIS map locations", _image, Category.Unknown, true, ItemsAllowed.Many,
                    new GisMapLocationItemManager(), null)
                { PlacementHint = PlacementHint.Hidden, MapIconDictionary = null });
            }
        }
    }
    internal class GisMapLocationItemManager : ItemManager
    {
        /// <summary>
        /// Stays null until Init runs, and Init uses it as its guard, so later Init calls keep the
        /// first master site's ServerId.
        /// </summary>
        private ServerId _serverId = null;
        private Guid _myKind;
        private string _myAllName;
        private string _myItemType = "GisMapLocationFolder";

        internal GisMapLocationItemManager()
        {
        }

        public override void Init()
        {
            if (_serverId == null)
            {
                _myKind = Kind.GisMapLocation;

                _serverId = EnvironmentManager.Instance.MasterSite.ServerId;
                _myAllName = LiteResources.Strings.AllGisMapLocations;
            }
        }

        public override void Close()
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "TA throws InvalidProgram")]
        public override Item GetItem(FQID fqid)
        {
            if (fqid == null)
            {
                throw new ArgumentNullException(nameof(fqid));
            }
            // Without an established login for the FQID's server, null is returned before any
            // configuration lookup.
            if (!VideoOS.Platform.ConfigurationItems.Factory.IsLoginEstablished(fqid.ServerId))
                return null;
            // An ObjectId equal to the kind identifies the top folder itself, not a single
            // location.
            if (fqid.ObjectId == _myKind)
            {
                // The folder is built only for servers of type "XPCO"; for other servers, and when
                // building it throws, the result is null.
                if (fqid.ServerId.ServerType != "XPCO") return null;
                try
                {
                    ConfigurationApiItemWrapper wrapper = new ConfigurationApiItemWrapper(fqid.ServerId, "/" + _myItemType);
                    return new GisMapLocationItemWrapper(fqid.ServerId, Guid.Empty, _myKind, _myAllName, FolderType.SystemDefined, _myKind, wrapper);
                }
                catch (Exception)
                {
                    return null;
                }
            }

            // Any other FQID is turned into a configuration path; a wrapper that reports invalid
            // yields null.
            ConfigurationItemPath p = new ConfigurationItemPath(fqid);
            ConfigurationApiItemWrapper wrapper2 = new ConfigurationApiItemWrapper(fqid.ServerId, p.Path);
            if (!wrapper2.IsValid) return null;

            return new GisMapLocationItemWrapper(fqid, wrapper2.ConfigurationItem) { HasChildren = HasChildren.No };
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public override List<Item> GetItems()
        {
            // With no login to the master site, an empty list is returned without contacting the
            // server.
            if (!VideoOS.Platform.ConfigurationItems.Factory.IsLoginEstablished(_serverId))
                return new List<Item>();
            try
            {
                // Items are fetched by building the top folder and asking it for its children; any
                // exception gives an empty list.
                ConfigurationApiItemWrapper wrapper = new ConfigurationApiItemWrapper(_serverId, "/" + _myItemType);
                GisMapLocationItemWrapper folder = new GisMapLocationItemWrapper(_serverId, Guid.Empty, _myKind, _myAllName, FolderType.SystemDefined, _myKind, wrapper);
                return folder.GetChildren(); }
            catch (Exception)
            {
                return new List<Item>();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public override List<Item> GetItems(Item parentItem)
        {
            try
            {
                // This overload never returns items; it only logs, and the catch keeps a failing
                // log call from escaping.
                EnvironmentManager.Instance.Log(false, this.GetType().Name, "Unexpected call to GetItems(parentItem) - not implemented");
                return new List<Item>();
            }
            catch (Exception)
            {
                return new List<Item>();
            }
        }
    }

    internal class GisMapLocationItemWrapper : Item
    {
        /// <summary>
        /// Wraps this item's Configuration API entry; GetChildren enumerates its children.
        /// </summary>
        private ConfigurationApiItemWrapper _wrapper;

        public GisMapLocationItemWrapper(ServerId serverId, Guid parentId, Guid objectId, string name, FolderType folderType, Guid kind, ConfigurationApiItemWrapper wrapper)
            : base(serverId, parentId, objectId, name, folderType, kind)
        {
            _wrapper = wrapper;
        }

        /// <summary>
        /// The FQID is derived from the configuration item under the given server, and the display
        /// name becomes the item name.
        /// </summary>
        public GisMapLocationItemWrapper(FQID fqid, VideoOS.ConfigurationApi.ClientService.ConfigurationItem configurationItem)
            : base(ConfigurationApiClassConverter.ConvertToFQID(fqid.ServerId, configurationItem), configurationItem.DisplayName)
        {
            _wrapper = new ConfigurationApiItemWrapper(base.FQID.ServerId, configurationItem);
            // Every configuration property except "Id" is copied into Properties; a repeated key
            // overwrites the earlier value.
            foreach (var property in configurationItem.Properties)
            {
                if (property.Key == "Id")
                    continue;
                this.Properties[property.Key] = property.Value;
            }
        }

        public override HasChildren HasChildren
        {
            get
            {
                // Folder items report Maybe and all others No; the setter discards assigned
                // values, so only the folder type decides.
                if (FQID.FolderType != FolderType.No)
                    return HasChildren.Maybe;
                return HasChildren.No;
            }
            set { }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.EndsWith(System.String)")]
        public override List<Item> GetChildren()
        {
            List<Item> list = new List<Item>();

            // Each child is wrapped using this item's FQID; a child whose conversion throws is
            // logged and skipped, so the other children are still returned.
            foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem item in _wrapper.Children())
            {
                try
                {
                    GisMapLocationItemWrapper map = new GisMapLocationItemWrapper(FQID, item);
                    map.HasChildren = HasChildren.No;
                    list.Add(map);
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.Log(true, "ItemWrapper", ex.Message); // bad gisMapLocation ignored.
                }
            }

            return list;
        }

        public override Item GetParent()
        {
            // These items expose no parent, so navigation stops here.
            return null;
        }
    }
}
