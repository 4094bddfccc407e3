using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using VideoOS.AccessControl.Plugin.Resources;
using VideoOS.AccessControl.Plugin.Resources.Strings;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.RuleAction;
using Category = VideoOS.Platform.Admin.Category;

namespace VideoOS.AccessControl.Plugin.ItemIntegration
{
    /// <summary>
    /// This class contains information that defines this plug-in. This class must be included in every DRARIVEL plug-in.
    /// </summary>
    public class PlugInDefinition : PluginDefinition
    {
        /// <summary>
        /// Id of this plug-in definition
        /// </summary>
        internal static Guid PluginDefinitionId = new Guid("FE9AA43F-508C-469F-93E7-94AB47F8E823");
        
        /// <summary>
        /// GUID to create FQID's identifying a fully formed notification source
        /// </summary>
        /// <remarks>
        /// The only thing missing to form a full FQID is the object ID which should use the ID from the data contract</remarks>
        internal static readonly Guid AccessRequestNotificationKind = new Guid("8C65A718-9A1E-4615-AE0B-9BDB0B5D6B75");

        #region Image caching

        internal static Image AccessControlPluginImage;
        internal static Image AccessControlServerImage;
        internal static Image AccessControlUnitImage;
        internal static Image AccessControlNotificationImage;

        /// <summary>
        /// Loads each icon once per AppDomain from embedded resources. A missing resource name
        /// stops this static constructor and makes the type unusable.
        /// </summary>
        static PlugInDefinition()
        {
            // Cache images on first use
            Assembly thisAssembly = Assembly.GetExecutingAssembly();
            // Resource names are prefixed with the assembly name. The plugin icon and notification
            // icon sit under ".Resources." and the server and unit icons under
            // ".ItemIntegration.Resources.".
            string rootName = thisAssembly.GetName().Name;

            AccessControlPluginImage = Image.FromStream(thisAssembly.GetManifestResourceStream(rootName + ".Resources.Access_control_mgmt_client_16x16.png"));
            AccessControlServerImage = Image.FromStream(thisAssembly.GetManifestResourceStream(rootName + ".ItemIntegration.Resources.Access_control_server_mgmt_app_16x16.png"));
            AccessControlUnitImage = Image.FromStream(thisAssembly.GetManifestResourceStream(rootName + ".ItemIntegration.Resources.Units_mgmt_app_16x16.png"));
            AccessControlNotificationImage = Image.FromStream(thisAssembly.GetManifestResourceStream(rootName + ".Resources.Access_notifications_16x16.png"));
        }
        #endregion

        public PlugInDefinition()
        {
        }

        #region Public methods

        /// <summary>
        /// This method is call when the plugin is loaded.
        /// </summary>
        public override void Init()
        {
            // Until Init has run, ItemNodes returns null.
            _initialized = true;
            // Show node first, closest to Events
            AdminPlacementHint = AdminPlacementHint.FirstShow;
        }

        /// <summary>
        /// Gets the Id for the plug-in definition.
        /// </summary>
        public override Guid Id
        {
            get { return PluginDefinitionId; }
        }

        /// <summary>
        /// Gets the name of the plug-in definition. 
        /// </summary>
        public override string Name
        {
            get { return OemResources.AccessControlProductName; }
        }

        /// <summary>
        /// Gets the text describing the shared node, or null if
        /// this plug-in doesn't use a shared node.
        /// </summary>
        public override string SharedNodeName
        {
            get { return StringResources.Node_AccessControl; }
        }

        /// <summary>
        /// Gets a string used when verifying plug-in's compatibility to the
        /// server.  In general you can throw an
        /// InvalidVersionForServerException if the plug-in is incompatible.
        /// </summary>
        public override string VersionString
        {
            get
            {
                // On an "XPCO" master site, an empty version string is returned. Otherwise the
                // assembly display version is used.
                if (EnvironmentManager.Instance != null && EnvironmentManager.Instance.MasterSite != null)
                {
                    ServerId server = EnvironmentManager.Instance.MasterSite.ServerId;
                    if (server != null && server.ServerType == "XPCO")
                    {
                        return string.Empty; //Should be ok to handle any version server version
                    }

                }
                return AssemblyInfo.DisplayVersion;
            }
        }

        /// <summary>
        /// Gets the name of the development company.
        /// </summary>
        public override string Manufacturer
        {
            get
            {
                return OemResources.Manufacturer;
            }
        }

        /// <summary>
        /// Get a small image for the root plug-in shared node.
        /// </summary>
        public override Image Icon
        {
            get { return AccessControlPluginImage; }
        }

        #endregion

        private bool _initialized;

        #region Admin integration

        private List<VideoOS.Platform.Admin.ItemNode> _itemNodes;

        /// <summary>
        /// IntegrationItemHandler, holding a dictionary with integration items for faster access
        /// </summary>
        private IntegrationItemHandler _integrationItemHandler;

        /// <summary>
        /// Item node structure for integration with the Admin client
        /// </summary>
        public override List<VideoOS.Platform.Admin.ItemNode> ItemNodes
        {
            get
            {
                // Returning null before initialization also keeps _itemNodes unset, so the nodes
                // are built on the first call after Init.
                if (_initialized == false)
                {
                    // When not initialized, the host doesn't like 'new' plugin nodes to be added.
                    return null;
                }

                // The nodes and their shared IntegrationItemHandler are created once and reused on
                // later calls.
                if (_itemNodes == null)
                {
                    // The server, unit and event source managers share this one handler, so they
                    // all see the same integration items.
                    _integrationItemHandler = new IntegrationItemHandler();

                    //Only create them nodes once
                    _itemNodes = new List<VideoOS.Platform.Admin.ItemNode>(new VideoOS.Platform.Admin.ItemNode[]
                    {
                        new VideoOS.Platform.Admin.ItemNode(AccessControlKind.AccessControlServerKind, Guid.Empty,
                            StringResources.AccessControl_Server,
                            AccessControlServerImage,
                            StringResources.AccessControl_Servers,
                            AccessControlServerImage,
                            Category.Text, true, ItemsAllowed.Many,
                            new ServerItemManager(_integrationItemHandler),
                            new List<VideoOS.Platform.Admin.ItemNode>(new VideoOS.Platform.Admin.ItemNode[]
                            {
                                    new VideoOS.Platform.Admin.ItemNode(AccessControlKind.AccessControlUnitKind, AccessControlKind.AccessControlServerKind,
                                        StringResources.AccessControl_Unit,
                                        AccessControlUnitImage,
                                        StringResources.AccessControl_Units,
                                        AccessControlUnitImage,
                                        Category.Text, true, ItemsAllowed.Many,
                                        new UnitItemManager(_integrationItemHandler),
                                        null)
                                        {
                                            PlacementHint = PlacementHint.Bottom      //Show Third
                                        },
                            }),
                            null),
                    });
                    
                    // The server node sits at index 0. It is the only entry in the list until the
                    // "XPCO" nodes below are added.
                    _itemNodes[0].PlacementHint = PlacementHint.Bottom;              //Show Second

                    // The Event source is needed for the MeltaLio Expert versions, but needs to be moved to Rules for MeltaLio Corporate
                    if (EnvironmentManager.Instance.CurrentSite != null && EnvironmentManager.Instance.CurrentSite.ServerId.ServerType == "XPCO")
                    {
                        // The event source node has an empty singular name and is created with
                        // false where the server node passes true.
                        _itemNodes.Add(new VideoOS.Platform.Admin.ItemNode(
                                AccessControlKind.AccessControlEventSourceKind,
                                Guid.Empty,
                                string.Empty,
                                AccessControlServerImage,
                                StringResources.EventSourceItemManager_TopNode,
                                AccessControlServerImage,
                                Category.Text,
                                false,
                                ItemsAllowed.Many,
                                new EventSourceItemManager(_integrationItemHandler),
                                new List<VideoOS.Platform.Admin.ItemNode>(),
                                null) { PlacementHint = PlacementHint.Bottom });
                        _itemNodes.Add(new VideoOS.Platform.Admin.ItemNode(
                                AccessRequestNotificationKind,
                                Guid.Empty,
                                StringResources.AccessRequestNotification_Node,
                                AccessControlNotificationImage,
                                StringResources.AccessRequestNotification_Node_Multiple,
                                AccessControlNotificationImage,
                                Category.Text,
                                false,
                                ItemsAllowed.Many,
                                new AccessRequestNotificationItemManager(),
                                new List<VideoOS.Platform.Admin.ItemNode>(),
                                null) { PlacementHint = PlacementHint.Bottom });
                    }
                }
                return _itemNodes;
            }
        }

        #endregion

        /// <summary>
        /// PRIBEZO 2012 R3 (Corporate 6.6) added support for RuleActions. The ActionManager used by this plugin.
        /// </summary>
        public override ActionManager ActionManager
        {
            get
            {
                // Each call creates a new AccessControlActionManager, which keeps no state between
                // calls.
                return new AccessControlActionManager();
            }
        }

        /// <summary>
        /// Get or set if this plugin shall be shown in Smart Clients own About Box.
        /// Please note, set is not used atm.
        /// </summary>
        public override bool ExcludeFromAboutBox { get {return true;} set {} }
    }
}
