/*
 * Registers the Event Server's internal access control plugin with the platform as a lazily
 * created singleton. The first read of Instance loads four embedded images into static fields and
 * then builds the object. Its constructor creates an action manager only on an "XPCO" server, and
 * always creates a queue producer. Init must run before ItemNodes returns anything. The first
 * ItemNodes read after Init builds one IntegrationItemHandler from the current permission manager
 * and queue producer, and the server and unit item managers share it. PermissionManager may be set
 * before or after that point, because the setter forwards later values to the handler.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Reflection;

using VideoOS.EventServer.AccessControl.Domain.EventRuleActions.Provider;
using VideoOS.EventServer.Util.Resources;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Background;
using VideoOS.Platform.RuleAction;

namespace VideoOS.EventServer.AccessControl.EventServerPluginIntegration
{
    /// <summary>
    /// Definition of the plugin class for the EventServer internal AccessControl plugin
    /// </summary>
    public class AccessControlPluginDefinition : PluginDefinition
    {
        /// <summary>
        /// Filled once by the first read of Instance, before the constructor runs, so Icon and
        /// ItemNodes can use them; they stay null until then.
        /// </summary>
        internal static Image AccessControlPluginImage;
        internal static Image AccessControlServerImage;
        internal static Image AccessControlUnitImage;
        internal static Image AccessControlZoneImage;

        /// <summary>
        /// Returned by Id for every instance.
        /// </summary>
        internal static Guid AccessControlPluginDefinitionId = new Guid("B364E0D4-63B9-41CF-9336-0A4BAC8505B4");
        internal static Guid PluginDefinitionId = new Guid("FE9AA43F-508C-469F-93E7-94AB47F8E823");

        /// <summary>
        /// Created on the first read of Instance and returned again on every later read.
        /// </summary>
        private static AccessControlPluginDefinition _instance = null;
        /// <summary>
        /// Stays null unless the constructor saw the "XPCO" server type, and is set back to null by
        /// Close; Init and Close both check for null before using it.
        /// </summary>
        private AccessControlActionManager _accessControlActionManager;
        private VideoOS.EventServer.Common.Domain.IPermissionManager _permissionManager;
        /// <summary>
        /// Set by Init; while it is false, ItemNodes returns null and builds nothing.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Built once, on the first ItemNodes read after Init, and returned as the same list
        /// afterwards.
        /// </summary>
        private List<ItemNode> _itemNodes;
        private List<BackgroundPlugin> _backgroundPlugins;
        /// <summary>
        /// Created together with the item nodes and shared by their item managers; the
        /// PermissionManager setter keeps its permission manager in step with this class.
        /// </summary>
        private IntegrationItemHandler _integrationItemHandler;

        private VideoOS.Event.Server.ConsumerProducer.IQueueProducer _queueProducer;

        /// <summary>
        /// AccessControlPluginDefinition, a singleton implementation.
        /// </summary>
        public static AccessControlPluginDefinition Instance
        {
            get
            {
                // The images are loaded before the object is created, so they are ready when its
                // properties are first read.
                if (_instance == null)
                {
                    System.Reflection.Assembly thisExe = Assembly.GetExecutingAssembly();
                    string assemblyName = thisExe.GetName().Name;

                    // Each resource name is the assembly name followed by the folder path and file
                    // name of the embedded image.
                    AccessControlPluginImage = Image.FromStream(thisExe.GetManifestResourceStream(assemblyName + ".AccessControl.EventServerPluginIntegration.Resources.AccessControlPlugin.bmp"));
                    AccessControlServerImage = Image.FromStream(thisExe.GetManifestResourceStream(assemblyName + ".AccessControl.EventServerPluginIntegration.Resources.Access_control_server_mgmt_app_16x16.png"));
                    AccessControlUnitImage = Image.FromStream(thisExe.GetManifestResourceStream(assemblyName + ".AccessControl.EventServerPluginIntegration.Resources.Units_mgmt_app_16x16.png"));
                    AccessControlZoneImage = Image.FromStream(thisExe.GetManifestResourceStream(assemblyName + ".AccessControl.EventServerPluginIntegration.Resources.AccessControlZone.bmp"));

                    _instance = new AccessControlPluginDefinition();
                }

                return _instance;
            }
        }

        private AccessControlPluginDefinition()
        {
            // On any other server type no action manager is made, so ActionManager returns null
            // and Init and Close skip it.
            if (VideoOS.Platform.EnvironmentManager.Instance.CurrentSite.ServerId.ServerType == "XPCO")
            {
                _accessControlActionManager = new AccessControlActionManager();
            }

            // Created for every server type and later passed to the IntegrationItemHandler when
            // the item nodes are built.
            _queueProducer = new VideoOS.Event.Server.ConsumerProducer.QueueProducer();
        }

        /// <summary>
        /// AccessControlPluginDefinition always has an Id defined by AccessControlPluginDefinitionId
        /// </summary>
        public override Guid Id
        {
            get { return AccessControlPluginDefinitionId; }
        }

        /// <summary>
        /// AccessControlPluginDefinition always has the same fixed name
        /// </summary>
        public override string Name
        {
            get { return "Event Server internal AC plugin"; }
        }

        /// <summary>
        /// AccessControlPluginDefinition always has an icon defined by AccessControlPluginImage
        /// </summary>
        public override Image Icon
        {
            get { return AccessControlPluginImage; }
        }

        /// <summary>
        /// Return Background Plugins, currently only a DummyBackgroundPlugin.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "Override property defined in base class. The signature can not be changed.")]
        public override List<BackgroundPlugin> BackgroundPlugins
        {
            get
            {
                if (_backgroundPlugins == null)
                {
                    // Built on the first read; later reads return the same list.
                    _backgroundPlugins = new List<BackgroundPlugin>()
                    {
                        new DummyBackgroundPlugin()
                    };
                }
                return _backgroundPlugins;
            }
        }

        /// <summary>
        /// Return nodes defining all the different item types, the Kind tree view and its root item.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "Override property defined in base class. The signature can not be changed.")]
        public override List<ItemNode> ItemNodes
        {
            get
            {
                // Returning null before Init keeps the tree, the handler and the item managers
                // from being built before the plugin is initialized.
                if (!_initialized)
                {
                    return null;
                }

                if (_itemNodes == null)
                {
                    // Takes whatever permission manager is set at this moment; values set later
                    // reach the handler through the PermissionManager setter.
                    _integrationItemHandler = new IntegrationItemHandler(_permissionManager, _queueProducer);

                    // The tree has an Access Control Server root node with a single Units child
                    // node, and the unit node names the server kind as its parent kind. Both item
                    // managers get the same handler, so server and unit items come from one
                    // collection.
                    _itemNodes = new List<ItemNode>
                    {
                        new ItemNode(VideoOS.Platform.AccessControl.Internal.AccessControlKind.AccessControlServerKind, Guid.Empty,
                        "Access Control Server", AccessControlServerImage,
                        "Access Control Servers", AccessControlServerImage,
                        Category.AccessControl, true, ItemsAllowed.OneType,
                        new AccessControlServerItemManager(_integrationItemHandler),                        
                        new List<ItemNode>
                            { new ItemNode(VideoOS.Platform.AccessControl.Internal.AccessControlKind.AccessControlUnitKind,
                                VideoOS.Platform.AccessControl.Internal.AccessControlKind.AccessControlServerKind,
                                "Unit", AccessControlUnitImage,
                                "Units", AccessControlUnitImage,
                                Category.AccessControl, true, ItemsAllowed.OneType,
                                new AccessControlUnitItemManager(_integrationItemHandler), null)
                            {
                                // Each node gets its map icon dictionary from the global icon
                                // handler.
                                MapIconDictionary = VideoOS.Platform.AccessControl.Internal.Util.IconHandler.GetGlobalIconDictionary()                                  
                            }
                            }, null)
                        {
                            MapIconDictionary = VideoOS.Platform.AccessControl.Internal.Util.IconHandler.GetGlobalIconDictionary()                          
                        }
                    };

                    // Same server type check as in the constructor: the access request
                    // notification node, with its own item manager and an empty child list, is
                    // added only on an "XPCO" server.
                    if (VideoOS.Platform.EnvironmentManager.Instance.CurrentSite.ServerId.ServerType == "XPCO")
                    {
                        _itemNodes.Add(new ItemNode(AccessControlEventSourceProvider.AccessRequestNotificationKind, Guid.Empty,
                        "Access request notification", AccessControlServerImage,
                        "Access request notification", AccessControlServerImage,
                        Category.AccessControl, false, ItemsAllowed.OneType,
                        new AccessRequestNotificationItemManager(), new List<ItemNode>(), null));
                    }
                }

                return _itemNodes;
            }
        }

        /// <summary>
        /// Return AccessControlActionManager handling actions associated with AccessControlEvents.
        /// </summary>
        public override ActionManager ActionManager
        {
            get { return _accessControlActionManager; }
        }

        /// <summary>
        /// Initialize plugin, 
        /// Apart from base code we need to init ActionManager, if needed.
        /// </summary>
        public override void Init()
        {
            _initialized = true;
            // Null on servers that are not "XPCO", or after Close has run.
            if (_accessControlActionManager != null)
            {
                _accessControlActionManager.Init();
            }
        }

        /// <summary>
        /// Close plugin.
        /// Apart from base code we need to close ActionManager, if allocated.
        /// </summary>
        public override void Close()
        {
            if (_accessControlActionManager != null)
            {
                _accessControlActionManager.Close();
                // Clearing the reference makes ActionManager return null afterwards and makes a
                // second Close skip this block.
                _accessControlActionManager = null;
            }
            // The base close runs only after the action manager has been closed.
            base.Close();
        }

        /// <summary>
        /// Manufacturer of a plugin.
        /// </summary>
        public override string Manufacturer
        {
            get { return OemResources.Manufacturer; }
        }

        /// <summary>
        /// Version of a plugin.
        /// </summary>
        public override string VersionString
        {
            get { return "21.2.1414.1"; }
        }

        /// <summary>
        /// Handle changes to the security context.
        /// </summary>
        public VideoOS.EventServer.Common.Domain.IPermissionManager PermissionManager
        {
            get
            {
                return _permissionManager;
            }
            set
            {
                _permissionManager = value;
                // Before ItemNodes has built the handler there is nothing to update; the handler
                // then receives the stored value when it is created.
                if (_integrationItemHandler != null)
                {
                    _integrationItemHandler.PermissionManager = value;
                }
            }
        }




        /// <summary>
        /// BackgroundPlugin which currently does nothing.
        /// </summary>
        private class DummyBackgroundPlugin : BackgroundPlugin
        {
            public override void Init()
            {
            }
            public override void Close() { }

            public override Guid Id
            {
                get { return Guid.NewGuid(); }
            }

            public override string Name
            {
                get { return "DummyBackgroundPlugin"; }
            }

            public override List<EnvironmentType> TargetEnvironments
            {
                // A new list is made on each read, holding only the Smart Client environment.
                get { return new List<EnvironmentType>() { EnvironmentType.SmartClient }; }
            }
        }
    }
}
