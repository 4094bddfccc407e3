/*
 * Registers the alarm plugin with the VideoOS platform. A static constructor loads the embedded
 * icons once per process. Init, called by the platform, then decides from the environment which
 * view items, background plugins, workspaces and options dialogs exist. In an online Smart Client
 * it first asks for the event server's registered service info, and alarm view items and
 * background handlers are created only when that info qualifies. In the Administration
 * environment, the ItemNodes getter builds the setup tree nodes on first use. Permission checks
 * run through the live instance stored by the constructor, so they need a constructed plugin.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Event.PlatformPlugin.Admin;
using VideoOS.Event.PlatformPlugin.Client;
using VideoOS.Event.PlatformPlugin.Client.Notify;
using VideoOS.Event.PlatformPlugin.Resources.Strings;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Background;
using VideoOS.Platform.Client;
using VideoOS.Platform.Util;

namespace VideoOS.Event.PlatformPlugin
{
    public class AlarmPluginDefinition : PluginDefinition
    {

        /// <summary>
        /// Icon images shared by all instances and filled once by SetupIcons from the static
        /// constructor. Each stays null if its embedded resource is not found.
        /// </summary>
        protected internal static Image _treeNodeImage;
        protected internal static Image _treeNodeImageList;
        protected internal static Image _treeNodeImagePreview;
        protected internal static Image _topTreeNodeImage;
        protected internal static Image _alarmNodeImage;
        protected internal static Image _timeProfileNodeImage;
        protected internal static Image _settingsNodeImage;
        protected internal static Image _alarmDataSettingsNodeImage;
        protected internal static Image _soundSettingsNodeImage;

        /// <summary>
        /// CentralPluginId is what Id returns. GeneralSettingsOptionsDialogPluginId is the one
        /// entry in CustomSettingsGuids.
        /// </summary>
        internal static System.Guid CentralPluginId = new System.Guid("46bb0392-fd06-465b-8776-b90ac16639b3");
        internal static System.Guid GeneralSettingsOptionsDialogPluginId = new System.Guid("C5CF7015-549C-492D-AD66-8D6C59B8D03D"); // Unique ID for your Tools Options Dialog Plugin
        internal static System.Guid AlarmViewItemPluginId = new System.Guid("D1D48D35-968F-4a3c-BA69-04213BC3B0F9"); // Unique ID for your ViewItem Plugin.
        internal static System.Guid AlarmPreviewItemPluginId = new System.Guid("1795cf34-3d84-488e-bdf5-6c2479fbe3ae"); // Unique ID for Plugin
        internal static System.Guid CentralServer = new System.Guid("7C9F1A10-BC1B-4fac-A19E-372B1DAAB6D2");
        internal static System.Guid CentralKind = new System.Guid("65051807-be22-4dfe-bbdd-ac31f67fb305");
        /// <summary>
        /// AlarmDefKind, AlarmDataSettingsKind and SoundSettingsKind key the setup nodes built in
        /// ItemNodes.
        /// </summary>
        internal static System.Guid AlarmDefKind = new System.Guid("9807CA8A-46C2-45ed-9446-6423DAE2CD88");
        internal static System.Guid SettingsKind = new System.Guid("57F2C56E-CECC-45c0-AA0F-2C3A966FD484");
        internal static System.Guid AlarmDataSettingsKind = new System.Guid("d0bc0d25-1f1e-41d0-8606-5aa321d360a3");
        internal static System.Guid SoundSettingsKind = new System.Guid("2EB4A521-063A-4C9F-B415-9FC78411C1F8");

        private List<ToolsOptionsDialogPlugin> _toolsOptionsDialogPlugins = new List<ToolsOptionsDialogPlugin>();
        private List<WorkSpacePlugin> _workSpacePlugins = new List<WorkSpacePlugin>();
        /// <summary>
        /// Static, so the list outlives any single instance. Init and the ViewItemPlugins getter
        /// fill it, and Close resets it to null.
        /// </summary>
        private static List<ViewItemPlugin> _viewItemPlugins;
        /// <summary>
        /// Built on the first read of ItemNodes in Administration, then returned unchanged on later
        /// reads.
        /// </summary>
        private List<ItemNode> _itemNodes;
        private List<BackgroundPlugin> _backgroundPlugins;
        private AlarmNotifyManager _alarmNotifyManager;
        /// <summary>
        /// Set by the constructor and passed to SecurityAccess.CheckPermission. The static access
        /// checks therefore depend on an instance having been created first.
        /// </summary>
        private static AlarmPluginDefinition _instance;

        /// <summary>
        /// True when the current user holds GENERIC_READ on the given server. An exception from the
        /// check counts as no access.
        /// </summary>
        internal static bool HasReadAccess(ServerId serverId)
        {
            return PluginPermission("GENERIC_READ", serverId);
        }

        internal static bool HasWriteAccess(ServerId serverId)
        {
            return PluginPermission("GENERIC_WRITE", serverId);
        }

        internal static bool hasDisabledAccess(ServerId serverId)
        {
            return PluginPermission("GENERIC_DISABLE", serverId);
        }

        /// <summary>
        /// These action ids must match the strings used by HasReadAccess, HasWriteAccess and
        /// hasDisabledAccess. The captions come from string resources.
        /// </summary>
        private List<SecurityAction> _securityActions = new List<SecurityAction>
                                                            {
                                                                new SecurityAction("GENERIC_WRITE",
                                                                                   StringResources.SecurityActionManage),
                                                                new SecurityAction("GENERIC_READ",
                                                                                   StringResources.SecurityActionView),
                                                                new SecurityAction("GENERIC_DISABLE",
                                                                                   StringResources.
                                                                                       SecurityActionDisableAlarms)
                                                            };

        public override Collection<Guid> CustomSettingsGuids
        {
            get
            {
                // Each read returns a new collection that holds only the general settings options
                // dialog id.
                return new Collection<Guid> { GeneralSettingsOptionsDialogPluginId };
            }
        }

        /// <summary>
        /// Runs before the first instance is made or any static member is used, so the icons are
        /// loaded before Icon or ItemNodes reads them. SetupIcons reads EnvironmentManager, so the
        /// environment type must already be known at this point.
        /// </summary>
        static AlarmPluginDefinition()
        {
            SetupIcons();
        }

        /// <summary>
        /// Plugin definition constructor. 
        /// </summary>
        public AlarmPluginDefinition()
        {
            // A later instance overwrites this field, and the most recently constructed one is
            // used for permission checks.
            _instance = this;
        }

        /// <summary>
        /// Called by the system to initialize the plugin.
        /// </summary>
        public override void Init()
        {
            // An offline Smart Client matches neither branch, so Init creates nothing. In that
            // case the ViewItemPlugins and BackgroundPlugins getters build their fallback lists
            // when first read.
            if (EnvironmentManager.Instance.EnvironmentType.Equals(EnvironmentType.SmartClient) && !EnvironmentManager.Instance.SmartClientInOfflineMode)
            {
                // Created once and shared. The same manager is added to the background list and
                // passed to the alarm management workspace.
                if (_alarmNotifyManager == null)
                {
                    _alarmNotifyManager = new AlarmNotifyManager();
                }
                // Skipped when both lists already exist, so a repeated Init does not query the
                // event server again.
                if (_viewItemPlugins == null || _backgroundPlugins == null)
                {
                    List<VideoOS.Platform.Configuration.ServiceURIInfo> serviceUriInfo = null;

                    // The event server lookup is tried up to three times, retrying only on
                    // CommunicationDRARIVELException; any other exception leaves Init. After three
                    // failures serviceUriInfo stays null and the empty-plugin branch is taken.
                    int retry = 3;
                    while (retry > 0)
                    {
                        try
                        {
                            serviceUriInfo = Configuration.Instance.GetRegisteredServiceUriInfo(
                    VideoOS.Common.Services.ServiceTypes.ServiceType_EventServerService,
                    VideoOS.Platform.Configuration.Instance.ServerFQID.ServerId);
                        }
                        catch (VideoOS.Platform.CommunicationDRARIVELException)
                        {
                            retry--;
                            continue;
                        }
                        break;
                    }

                    // Alarm plugins are added only when the first registered service lists at
                    // least one URI and its service data lacks an empty MapServer version element.
                    // Otherwise empty lists are stored, so the platform gets no alarm view items
                    // or background work.
                    if (serviceUriInfo != null && serviceUriInfo.Count > 0 && serviceUriInfo[0].UriArray.Count > 0 &&
                        !serviceUriInfo[0].ServiceData.Contains("<MapServer><Version /></MapServer>")) //Make sure event server supports alarm
                    {
                        // The null checks keep any list already built by an earlier read of
                        // ViewItemPlugins or BackgroundPlugins.
                        if (_viewItemPlugins == null)
                        {
                            _viewItemPlugins = new List<ViewItemPlugin> { new AlarmViewItemPlugin(), new AlarmPreView.AlarmPreViewItemPlugin() };
                        }
                        if (_backgroundPlugins == null)
                        {
                            _backgroundPlugins = new List<BackgroundPlugin> { new AlarmBackgroundHandler(), _alarmNotifyManager };
                        }
                    }
                    else
                    {
                        if (_viewItemPlugins == null)
                        {
                            _viewItemPlugins = new List<ViewItemPlugin>();
                        }
                        if (_backgroundPlugins == null)
                        {
                            _backgroundPlugins = new List<BackgroundPlugin>();
                        }
                    }

                }

                // The workspace needs both the ManageAlarms license feature and read permission on
                // the current site. If either is missing, _workSpacePlugins keeps whatever it held
                // before.
                if (EnvironmentManager.Instance.SystemLicense.IsFeatureEnabled("ManageAlarms")
                    && HasReadAccess(EnvironmentManager.Instance.CurrentSite.ServerId))
                {
                    _workSpacePlugins = new List<WorkSpacePlugin> { new AlarmManagementWorkspacePlugin(_alarmNotifyManager) };
                }
            }
            else if (EnvironmentManager.Instance.EnvironmentType.Equals(EnvironmentType.Administration))
            {
                // Administration replaces any existing background list outright and appends the
                // general settings options dialog to the tools options list.
                _backgroundPlugins = new List<BackgroundPlugin> { new PortWatcher(), new ServerConnectionBackgroundPlugin() };
                _toolsOptionsDialogPlugins.Add(new GeneralSettingsOptionsDialogPlugin());
            }
        }

        /// <summary>
        /// Called by the system when a plugin is closing.
        /// </summary>
        public override void Close()
        {
            // Clearing the static list makes the next Init or ViewItemPlugins read build new view
            // item plugins. The background list and the notify manager keep their values.
            _viewItemPlugins = null;
            _workSpacePlugins.Clear();
        }

        /// <summary>
        /// Unique id of the plugin
        /// </summary>
        public override Guid Id { get { return CentralPluginId; } }
        /// <summary>
        /// Shared node id
        /// </summary>
        public override Guid SharedNodeId { get { return new Guid("0F899924-ED87-47A4-A303-BB313EB2A195"); } }
        /// <summary>
        /// Name display for the plugin
        /// </summary>
        public override string Name { get { return StringResources.CentralName; } }

        /// <summary>
        /// The icon to display in process info panel, about box and tool bar buttons.
        /// </summary>
        public override Image Icon { get { return _topTreeNodeImage; } }
        /// <summary>
        /// Returns true if the UserControl returned from GenerateUserControl wants to fill the entire panel.
        /// </summary>
        public override bool UserControlFillEntirePanel { get { return true; } }
        /// <summary>
        /// The name of the manufacturer to display in Help About box.
        /// </summary>
        public override String Manufacturer { get { return StringResources.CompanyName; } }
        /// <summary>
        /// The version string to display in the Help About box.
        /// </summary>
        public override string VersionString { get { return "3.0.2556.1"; } }
        /// <summary>
        /// Setup security action. These actions are set on a Role user/group using the Management Application or Management Client.
        /// </summary>
        public override List<SecurityAction> SecurityActions
        {
            get
            {
                return _securityActions;
            }
            set
            {
                // Replacing this list changes the actions the platform offers for roles. The
                // permission helpers still check their own fixed action ids.
                _securityActions = value;
            }
        }
        /// <summary>
        /// Setup itemmanagers.
        /// </summary>
        public override List<ItemNode> ItemNodes
        {
            get
            {
                // When the first read happens outside Administration, _itemNodes stays null and
                // each later read tries the build again.
                if (_itemNodes == null)
                {
                    //Make Item Managers
                    if (EnvironmentManager.Instance == null || EnvironmentManager.Instance.EnvironmentType.Equals(EnvironmentType.Administration))
                    {
                        // The SortKey values fix the order of the setup nodes: alarm definitions
                        // (100), alarm data settings (200), sound settings (300), then time
                        // profiles (400).
                        ItemNode firstNode = new ItemNode(AlarmDefKind, Guid.Empty, StringResources.AlarmDefinitionCaption, _alarmNodeImage, StringResources.AlarmDefinitionsCaption, _alarmNodeImage, Category.Setup, false, ItemsAllowed.Single, new AlarmDefItemManager(), null) { SortKey = 100 };
                        ItemNode secondNode = new ItemNode(AlarmDataSettingsKind, Guid.Empty, StringResources.AlarmDataSettingsCaption, _alarmDataSettingsNodeImage, StringResources.AlarmDataSettingsCaption, _alarmDataSettingsNodeImage, Category.Setup, false, ItemsAllowed.None, new AlarmDataSettingsItemManager(), null) { SortKey = 200 };
                        ItemNode thirdNode = new ItemNode(SoundSettingsKind, Guid.Empty, StringResources.SoundSettingsCaption, _soundSettingsNodeImage, StringResources.SoundSettingsCaption, _soundSettingsNodeImage, Category.Setup, false, ItemsAllowed.None, new SoundSettingsItemManager(), null) { SortKey = 300 };

                        // The product name is lowered before the check. A product whose name
                        // contains "corporate" gets the three alarm nodes and no time profile
                        // node, and every other product gets all four.
                        if (EnvironmentManager.Instance.EnvironmentProduct.ToLower().Contains("corporate"))
                        {
                            _itemNodes = new List<ItemNode> { firstNode, secondNode, thirdNode };
                        }
                        else
                        {
                            ItemNode fourthNode = new ItemNode(Kind.TimeProfile, Guid.Empty, StringResources.TimeProfileCaption, _timeProfileNodeImage, StringResources.TimeProfilesCaption, _timeProfileNodeImage, Category.Setup, true, ItemsAllowed.Single, new TimeProfileItemManager(), null) { SortKey = 400 };
                            _itemNodes = new List<ItemNode> { firstNode, secondNode, thirdNode, fourthNode };
                        }
                    }
                }
                return _itemNodes;
            }
        }

        /// <summary>
        /// Generate a user control for the root folder for the plugin tree structure.
        /// </summary>
        /// <returns></returns>
        public override UserControl GenerateUserControl()
        {
            return new HelpPage();
        }
        public override List<ToolsOptionsDialogPlugin> ToolsOptionsDialogPlugins
        {
            get
            {
                return _toolsOptionsDialogPlugins;
            }
        }

        public override List<ViewItemPlugin> ViewItemPlugins
        {
            get
            {
                // Filled here when the platform reads the list before Init has set it, or after
                // Close has cleared it. This path builds both view items without the event server
                // check that Init makes.
                if (_viewItemPlugins == null)
                {
                    _viewItemPlugins = new List<ViewItemPlugin> { new AlarmViewItemPlugin(), new AlarmPreView.AlarmPreViewItemPlugin() };
                }
                return _viewItemPlugins;
            }
        }

        public override List<OptionsDialogPlugin> OptionsDialogPlugins
        {
            // Each read creates a new list holding a new AlarmOptionsDialogPlugin.
            get { return new List<OptionsDialogPlugin> { new AlarmOptionsDialogPlugin() }; }
        }

        public override List<WorkSpacePlugin> WorkSpacePlugins
        {
            get { return _workSpacePlugins; }
        }

        public override List<BackgroundPlugin> BackgroundPlugins
        {
            get
            {
                // Only the Smart Client gets a fallback, and it holds the background handler
                // without the notify manager. Other environments get null until Init sets the
                // list.
                if (_backgroundPlugins == null && EnvironmentManager.Instance.EnvironmentType.Equals(EnvironmentType.SmartClient))
                {
                    _backgroundPlugins = new List<BackgroundPlugin> { new AlarmBackgroundHandler() };
                }
                return _backgroundPlugins;
            }
        }


        /// <summary>
        /// Setup bitmap icons for behind different categories etc.
        /// </summary>
        private static void SetupIcons()
        {
            // Each icon is read by its full manifest resource name. A missing resource returns a
            // null stream and leaves that field null instead of throwing.
            System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();

            System.IO.Stream myStream = myAssembly.GetManifestResourceStream("VideoOS.Event.PlatformPlugin.Resources.Icons.alarm-definition-16x16.png");
            if (myStream != null)
                _treeNodeImage = Bitmap.FromStream(myStream);

            myStream = myAssembly.GetManifestResourceStream("VideoOS.Event.PlatformPlugin.Resources.Icons.icn16x16_single_AlarmList.png");
            if (myStream != null)
                _treeNodeImageList = Bitmap.FromStream(myStream);
            myStream = myAssembly.GetManifestResourceStream("VideoOS.Event.PlatformPlugin.Resources.Icons.icn16x16_single_AlarmPreview.png");
            if (myStream != null)
                _treeNodeImagePreview = Bitmap.FromStream(myStream);

            // The Smart Client uses its own top node icon, and every other environment uses the
            // top node resource below.
            if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.SmartClient)
            {
                myStream = myAssembly.GetManifestResourceStream("VideoOS.Event.PlatformPlugin.Resources.Icons.icn16x16_single_alarm.png");
                if (myStream != null)
                    _topTreeNodeImage = Bitmap.FromStream(myStream);
            }
            else
            {
                myStream = myAssembly.GetManifestResourceStream("VideoOS.Event.PlatformPlugin.Resources.Icons.alarm-top-node-16x16.png");
                if (myStream != null)
                    _topTreeNodeImage = Bitmap.FromStream(myStream);
            }

            myStream = myAssembly.GetManifestResourceStream("VideoOS.Event.PlatformPlugin.Resources.Icons.alarm-definition.png");
            if (myStream != null)
                _alarmNodeImage = Bitmap.FromStream(myStream);

            myStream = myAssembly.GetManifestResourceStream("VideoOS.Event.PlatformPlugin.Resources.Icons.Clock 16 h p.png");
            if (myStream != null)
                _timeProfileNodeImage = Bitmap.FromStream(myStream);

            myStream = myAssembly.GetManifestResourceStream("VideoOS.Event.PlatformPlugin.Resources.Icons.alarm-settings.png");
            if (myStream != null)
                _settingsNodeImage = Bitmap.FromStream(myStream);

            // The settings, alarm data settings and sound settings fields each receive a separate
            // bitmap decoded from the same resource.
            myStream = myAssembly.GetManifestResourceStream("VideoOS.Event.PlatformPlugin.Resources.Icons.alarm-settings.png");
            if (myStream != null)
                _alarmDataSettingsNodeImage = Bitmap.FromStream(myStream);

            myStream = myAssembly.GetManifestResourceStream("VideoOS.Event.PlatformPlugin.Resources.Icons.alarm-settings.png");
            if (myStream != null)
                _soundSettingsNodeImage = Bitmap.FromStream(myStream);
        }

        /// <summary>
        /// The check reports its result only by throwing or returning. A normal return means
        /// granted, and any exception, whatever its cause, becomes false.
        /// </summary>
        private static bool PluginPermission(string actionId, ServerId serverId)
        {
            try
            {
                SecurityAccess.CheckPermission(_instance, actionId, serverId);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
