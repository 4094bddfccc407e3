using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using VideoOS.Mobile.Administrator.Admin.Mobile;
using VideoOS.Mobile.Administrator.Common;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.SDK.Portable;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Background;
using VideoOS.Platform.Client;
using VideoOS.Mobile.Utilities;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.CommonUtilities;
using Version = VideoOS.Mobile.SDK.Portable.Version.Constants;

namespace VideoOS.Mobile.Administrator
{
    /// <summary>
    /// Mobile Server plug-in
    /// </summary>
    public class MobileDefinition : BasePluginDefinition
    {
        private static readonly Image _treeNodeImage;
        private static readonly Image _topTreeNodeImage;

        private readonly List<BackgroundPlugin> _backgroundPlugins = new List<BackgroundPlugin>();
        private readonly List<OptionsDialogPlugin> _optionsDialogPlugins = new List<OptionsDialogPlugin>();
        private readonly List<ViewItemPlugin> _viewItemPlugin = new List<ViewItemPlugin>();
        private readonly List<ItemNode> _itemNodes = new List<ItemNode>();
        private readonly List<SidePanelPlugin> _sidePanelPlugins = new List<SidePanelPlugin>();
        private readonly List<string> _messageIdStrings = new List<string>();
        private readonly List<SecurityAction> _securityActions = new List<SecurityAction>();

        /// <summary>
        /// Simple Logger used in components/plugins for the mobile server
        /// </summary>
        public static SimpleLogger Log { get; private set; }

        /// <summary>
        /// Initialize the simple logger.
        /// </summary>
        protected override void InitLog()
        {
            // Log is static and shared by every instance, so it is created only on the first call.
            // Later calls keep the existing logger.
            if (Log == null)
            {
                Log = new SimpleLogger(OemResources.Instance.AdminPluginLogPath, "MobileAdminPlugin");
                Log.Info("MobileDefinition", "Initialized");
            }
        }

        /// <summary>
        /// Only valid while the Init method has been called.
        /// </summary>
        public static MobileItemManager ItemManager { get; private set; }

        /// <summary>
        /// This runs once per AppDomain before any member is used, so the images, registry root and
        /// SDK defaults are ready before Init. An exception here would make the type unusable for
        /// the rest of the process.
        /// </summary>
        static MobileDefinition()
        {
            Assembly thisAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            string assemblyName = thisAssembly.GetName().Name;
            // The resource name is the assembly name plus the folder and file name. Renaming the
            // assembly or moving the file makes the lookup return null.
            var stream = thisAssembly.GetManifestResourceStream(assemblyName + ".Resources.gateway_server_dialog_16x16.png");
            // A missing resource leaves the image null instead of throwing. The tree node and the
            // Icon then have no picture.
            if (stream != null)
            {
                // The stream is not disposed because Image.FromStream needs the stream to stay
                // open for the life of the image.
                _treeNodeImage = Image.FromStream(stream);
            }

            var streamTop = thisAssembly.GetManifestResourceStream(assemblyName + ".Resources.Server.png");
            if (streamTop != null)
            {
                _topTreeNodeImage = Image.FromStream(streamTop);
            }

            // Registry access for the mobile components is rooted at this key. It must be set
            // before anything reads settings.
            Utilities.RegistryHelper.Initialize(OemResources.Instance.MobileServerLocalMachineRegistryKey);

            UI.Mobile.Initializer.Init();

            InitializeSdk();
        }

        private static void InitializeSdk()
        {
            // Only the Administrator plugins need to make a call to see if the version
            // of the Management Client is too old to interoperate with the Mobile Server.  Thus, call the basic
            // Environment's Initialize() method here instead of the AdministratorEnvironment.
            VideoOS.Mobile.SDK.Portable.Environment.Instance.Initialize();
            // These defaults must come after Initialize(), which sets up the environment instance
            // they change.
            VideoOS.Mobile.SDK.Portable.Environment.Instance.InitializeCommunicationAlias(OemResources.Instance.CommunicationAlias);
            VideoOS.Mobile.SDK.Portable.Environment.Instance.InitializeAbsDefaultLinks(OemResources.Instance.AbsRedirectServiceAppLink, OemResources.Instance.AbsRedirectServiceStoreLink);
            VideoOS.Mobile.SDK.Portable.Environment.Instance.InitializeMobileSeverUpnpServiceDescription(OemResources.Instance.MobileServerFullProductName, OemResources.Instance.CompanyShortNameUpnpDiscovery);
        }

        internal static Image TreeNodeImage
        {
            get { return _treeNodeImage; }
        }

        /// <summary>
        /// Only valid while the Init method has been called.
        /// </summary>
        public override void Init()
        {
            base.Init();
            // This checks if the installed Management Client supports placing it in a category different than
            // application servers.  
            var adminPlacementHintSetter = typeof(PluginDefinition).GetMethod("set_AdminPlacementHint");
            // This flag also guards the ItemNode placement hint below, so both newer options are
            // applied together or not at all.
            bool placementHintsSupported = adminPlacementHintSetter != null;
            if (placementHintsSupported)
            {
                // AdminPlacement.NoPreference = 0
                adminPlacementHintSetter.Invoke(this, new object[] { 0 });
            }

            // ItemManager is static, so each Init replaces the manager that the previous instance
            // used.
            ItemManager = new MobileItemManager(Management.Definitions.MobileKind);
            ItemNode hardwareNode = new ItemNode(Management.Definitions.MobileKind, Guid.Empty,
                Properties.Resources.Common_MobileServers,
                _treeNodeImage,
                Properties.Resources.Common_MobileServers,
                _treeNodeImage,
                Category.AdministratorOtherGroup, // Default to other servers if not supported
                true,
                ItemsAllowed.Many,
                ItemManager);

            // PropertyHeading may also be missing on older consoles. When it is, the node keeps
            // the console's default heading and nothing throws.
            var propertyHeadingSetter = typeof(ItemNode).GetMethod("set_PropertyHeading");
            if (propertyHeadingSetter != null)
            {
                propertyHeadingSetter.Invoke(hardwareNode, new object[] { Properties.Resources.MobileDefinition_Init_Properties });
            }

            // The categories are treated as enum so it's not possible to change the enum in a way that won't break loading
            // in older Management Client installations (throwing an ArgumentException).  Thus, this bit of extra complexity
            // needs to get added for the Management Client to sort the ItemNode when used with a newer Management Client.
            if (placementHintsSupported)
            {
                // The lookup is checked separately because ItemNode may lack PlacementHint even on
                // a console where the plug-in placement hint exists.
                var placementHintSetter = typeof(ItemNode).GetMethod("set_PlacementHint");
                if (placementHintSetter != null)
                {
                    // Management.PlacementHints.Servers = 2
                    placementHintSetter.Invoke(hardwareNode, new object[] { 2 });
                }
            }

            // Init adds a node on every call. Close clears the list, so calling Init again without
            // Close would leave two mobile server nodes.
            _itemNodes.Add(hardwareNode);
        }

        /// <summary>
        /// Clean up resources if any are allocated.
        /// </summary>
        public override void Close()
        {
            // _messageIdStrings and _securityActions are not cleared here. They are never filled
            // in this class.
            _itemNodes.Clear();
            _sidePanelPlugins.Clear();
            _viewItemPlugin.Clear();
            _optionsDialogPlugins.Clear();
            _backgroundPlugins.Clear();

            // This closes the shared static logger. InitLog skips creation while Log is non-null,
            // so logging after a re-init goes to this closed logger.
            Log.Close();
        }

        /// <summary>
        /// Returns all the message Ids of all Platform Messages regarding any Rule Events.
        /// </summary>
        public override List<string> PluginDefinedMessageIds
        {
            get { return _messageIdStrings; }
        }

        /// <summary>
        /// Returns all the security actions related to the Mobile Server plug-in.
        /// </summary>
        public override List<SecurityAction> SecurityActions
        {
            get { return _securityActions; }

            // The console may assign this property, but the list returned is always the private
            // one.
            set
            {
                // ignore parameter value.
            }
        }

        /// <summary> Gets a value indicating whether [exclude from about box].</summary>
        /// <value><see langword="true"/> to exclude; otherwise, <see langword="false"/>.</value>
        public override bool ExcludeFromAboutBox
        {
            get { return true; }
            // Any value assigned is dropped, so the plug-in always stays out of the about box.
            set { }
        }

        /// <summary>
        /// Only valid while the Init method has been called.
        /// </summary>
        public override Guid Id
        {
            get { return Management.Definitions.MobilePluginId; }
        }

        public override Guid SharedNodeId
        {
            // Guid.Empty means the plug-in shares no node with another plug-in.
            get { return Guid.Empty; }
        }

        /// <summary>
        /// Only valid while the Init method has been called.
        /// </summary>
        public override string Name
        {
            get { return Properties.Resources.MobileDefinition_Name_Mobile_Servers; }
        }

        /// <summary>
        /// Only valid while the Init method has been called.
        /// </summary>
        public override string Manufacturer
        {
            // This joins company, product and version with spaces. A value containing "A", "Cam"
            // and "1.0" gives "A Cam Mobile Server 1.0".
            get { return OemResources.Instance.CompanyNameShort+ " " + OemResources.Instance.ProductNameWithoutCompany + " Mobile Server " + OemResources.Instance.ProductVersion; }
        }

        /// <summary>
        /// Only valid while the Init method has been called.
        /// </summary>
        public override string VersionString
        {
            get { return Version.ServerVersion; }
        }

        /// <summary>
        /// Only valid while the Init method has been called.
        /// </summary>
        public override Image Icon
        {
            get { return _topTreeNodeImage; }
        }

        /// <summary>
        /// Only valid while the Init method has been called.
        /// </summary>
        public override List<ItemNode> ItemNodes
        {
            get { return _itemNodes; }
        }

        /// <summary>
        /// Only valid while the Init method has been called.
        /// </summary>
        public override UserControl GenerateUserControl()
        {
            // The console gets no top-level panel from this plug-in. All UI comes through the item
            // node and its manager.
            return null;
        }

        /// <summary>
        /// Only valid while the Init method has been called.
        /// </summary>
        public override bool UserControlFillEntirePanel
        {
            get { return false; }
        }

        /// <summary>
        /// Returns a list of ViewItemPlugins.
        /// </summary>
        public override List<ViewItemPlugin> ViewItemPlugins
        {
            get { return _viewItemPlugin; }
        }

        /// <summary>
        /// Returns a list of OptionsPlugins.
        /// </summary>
        public override List<OptionsDialogPlugin> OptionsDialogPlugins
        {
            get { return _optionsDialogPlugins; }
        }

        /// <summary>
        /// Return a list of SidePanelPlugins.
        /// </summary>
        public override List<SidePanelPlugin> SidePanelPlugins
        {
            get { return _sidePanelPlugins; }
        }

        /// <summary>
        /// Returns a list of Background plugins
        /// </summary>
        public override List<BackgroundPlugin> BackgroundPlugins
        {
            get { return _backgroundPlugins; }
        }
    }
}
