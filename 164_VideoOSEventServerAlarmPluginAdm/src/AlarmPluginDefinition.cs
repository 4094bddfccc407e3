/*
 * Registers the alarm administration plugin with the platform. It loads tree icons from embedded
 * resources once, in the static constructor, declares the plugin's security actions, and builds
 * management tree nodes for alarm definitions, alarm data settings and sounds. The permission
 * helpers pass an action id and a server id to SecurityAccess.CheckPermission through the last
 * constructed instance, and treat any exception as a denial. The global variants run the same
 * checks against the master site. Init must run before BackgroundPlugins and the options dialog
 * list hold anything, and it fills them only in the administration environment.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using VideoOS.EventServer.AlarmPlugin.Admin.Admin;
using VideoOS.EventServer.AlarmPlugin.Admin.Admin.Options;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;
using VideoOS.EventServer.Communication.AlarmSecurity;
using VideoOS.EventServer.Shared;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Background;
using VideoOS.Platform.Util;

namespace VideoOS.EventServer.AlarmPlugin.Admin
{
    using Configuration = VideoOS.Platform.Configuration;

    public class AlarmPluginDefinition : PluginDefinition
    {
        /// <summary>
        /// Static images shared by all instances. Each stays null when its embedded resource is not
        /// found, so consumers such as Icon and the tree nodes may receive null.
        /// </summary>
        protected internal static Image _treeNodeImage;
        protected internal static Image _treeNodeImageList;
        protected internal static Image _treeNodeImagePreview;
        
        protected internal static Image _alarmNodeImage;
        protected internal static Image _settingsNodeImage;
        protected internal static Image _alarmDataSettingsNodeImage;
        protected internal static Image _soundSettingsNodeImage;

        /// <summary>
        /// Fixed identifiers assigned in the static constructor. Id returns CentralPluginId, and
        /// the Kind values identify the node types built in ItemNodes.
        /// </summary>
        internal static Guid CentralPluginId;
        internal static Guid AlarmsAndEventsOptionsDialogPluginId;
        internal static Guid AlarmViewItemPluginId;
        internal static Guid AlarmPreviewItemPluginId;
        internal static Guid CentralServer;
        internal static Guid CentralKind;
        internal static Guid AlarmDefKind;
        internal static Guid SettingsKind;
        internal static Guid AlarmDataSettingsKind;
        internal static Guid SoundSettingsKind;
        /// <summary>
        /// Action ids passed to SecurityAccess.CheckPermission. The read and write strings serve
        /// both the plugin-level actions and the alarm definition node's actions.
        /// </summary>
        private const string GenericReadPermissionAction = "GENERIC_READ";
        private const string GenericWritePermissionAction = "GENERIC_WRITE";
        private const string GenericDisablePermissionAction = "GENERIC_DISABLE";
        private const string GenericNotifyPermissionAction = "GENERIC_NOTIFY";

        private const string EditAlarmSettingsPermissionAction = "EDIT_ALARM_SETTINGS";

        static AlarmPluginDefinition()
        {
            CentralPluginId = new Guid("46bb0392-fd06-465b-8776-b90ac16639b3");
            AlarmsAndEventsOptionsDialogPluginId = new Guid("C5CF7015-549C-492D-AD66-8D6C59B8D03D");
            AlarmViewItemPluginId = new Guid("D1D48D35-968F-4a3c-BA69-04213BC3B0F9");
            AlarmPreviewItemPluginId = new Guid("1795cf34-3d84-488e-bdf5-6c2479fbe3ae");
            CentralServer = new Guid("7C9F1A10-BC1B-4fac-A19E-372B1DAAB6D2");
            CentralKind = new Guid("65051807-be22-4dfe-bbdd-ac31f67fb305");
            AlarmDefKind = new Guid("9807CA8A-46C2-45ed-9446-6423DAE2CD88");
            SettingsKind = new Guid("57F2C56E-CECC-45c0-AA0F-2C3A966FD484");
            AlarmDataSettingsKind = new Guid("d0bc0d25-1f1e-41d0-8606-5aa321d360a3");
            SoundSettingsKind = new Guid("2EB4A521-063A-4C9F-B415-9FC78411C1F8");

            // Resources are read from the assembly that contains StringResources, not from the
            // executing assembly, so these names must match the icons embedded there.
            Assembly thisAssembly = Assembly.GetAssembly(typeof(StringResources));
            Stream s = thisAssembly.GetManifestResourceStream("VideoOS.EventServer.AlarmPlugin.Shared.Resources.Icons.alarm-top-node-16x16.png");
            if (s != null)
                _treeNodeImage = Image.FromStream(s);
            s = thisAssembly.GetManifestResourceStream("VideoOS.EventServer.AlarmPlugin.Shared.Resources.Icons.icn16x16_single_AlarmList.png");
            if (s != null)
                _treeNodeImageList = Image.FromStream(s);
            s = thisAssembly.GetManifestResourceStream("VideoOS.EventServer.AlarmPlugin.Shared.Resources.Icons.icn16x16_single_AlarmPreview.png");
            if (s != null)
                _treeNodeImagePreview = Image.FromStream(s);

            s = thisAssembly.GetManifestResourceStream("VideoOS.EventServer.AlarmPlugin.Shared.Resources.Icons.alarm-definition.png");
            if (s != null)
                _alarmNodeImage = Image.FromStream(s);
            s = thisAssembly.GetManifestResourceStream("VideoOS.EventServer.AlarmPlugin.Shared.Resources.Icons.alarm-settings.png");
            if (s != null)
                _settingsNodeImage = Image.FromStream(s);
            // The alarm data settings and sound settings nodes reuse the settings icon. Each is
            // loaded from a fresh stream into its own Image.
            s = thisAssembly.GetManifestResourceStream("VideoOS.EventServer.AlarmPlugin.Shared.Resources.Icons.alarm-settings.png");
            if (s != null)
                _alarmDataSettingsNodeImage = Image.FromStream(s);
            s = thisAssembly.GetManifestResourceStream("VideoOS.EventServer.AlarmPlugin.Shared.Resources.Icons.alarm-settings.png");
            if (s != null)
                _soundSettingsNodeImage = Image.FromStream(s);
        }

        /// <summary>
        /// Filled by Init and returned by ToolsOptionsDialogPlugins unless the read check there
        /// replaces it with an empty list.
        /// </summary>
        private readonly List<ToolsOptionsDialogPlugin> _toolsOptionsDialogPlugins = new List<ToolsOptionsDialogPlugin>();
        /// <summary>
        /// Shared with the alarm definitions item manager created in ItemNodes, and closed in
        /// Close.
        /// </summary>
        private readonly AlarmSecurityClientManager _alarmSecurityClientManager = new AlarmSecurityClientManager();

        /// <summary>
        /// These are the plugin-wide actions offered for role configuration. The static helpers
        /// below check these ids.
        /// </summary>
        public override List<SecurityAction> SecurityActions { get; set; } = new List<SecurityAction>
        {
            new SecurityAction(GenericWritePermissionAction, StringResources.SecurityActionManage), // For all Alarm Management functionality, including the Alarm Definitions editor, Alarm Data Settings, Sounds and the permission to edit alarm settings
            new SecurityAction(GenericReadPermissionAction, StringResources.SecurityActionView), // For viewing the Alarm Management settings.
            new SecurityAction(GenericDisablePermissionAction, StringResources.SecurityActionDisableAlarms), // For disabling alarms in Alarm Management Settings.
            new SecurityAction(GenericNotifyPermissionAction, StringResources.SecurityActionReceiveNotifications), // For enabling the service to send notifications to this role.
            new SecurityAction(EditAlarmSettingsPermissionAction, StringResources.SecurityActionEditAlarmSettings) // For modifying alarm management settings
        };

        /// <summary>
        /// Has View Alarm Management permission
        /// </summary>
        internal static bool HasReadAccess(ServerId serverId)
        {
            return PluginPermission(GenericReadPermissionAction, serverId);
        }

        /// <summary>
        /// Has Manage Alarms permission
        /// </summary>
        internal static bool HasManageAccess(ServerId serverId)
        {
            return PluginPermission(GenericWritePermissionAction, serverId);
        }

        /// <summary>
        /// Has Disable Alarms permission
        /// </summary>
        internal static bool HasDisabledAccess(ServerId serverId)
        {
            return PluginPermission(GenericDisablePermissionAction, serverId);
        }

        /// <summary>
        /// Has Edit Alarm Settings permission
        /// </summary>
        internal static bool HasEditSettingsAccess(ServerId serverId)
        {
            // Editing settings needs both actions, so a role with EDIT_ALARM_SETTINGS but without
            // GENERIC_WRITE gets false. The write check runs first, and && skips the second check
            // when it fails.
            return PluginPermission(GenericWritePermissionAction, serverId) && PluginPermission(EditAlarmSettingsPermissionAction, serverId);
        }

        /// <summary>
        /// Has View Alarm Management permission globally
        /// </summary>
        internal static bool HasReadAccessGlobal()
        {
            return HasAccessGlobal(HasReadAccess);
        }

        /// <summary>
        /// Has Manage Alarms permission globally
        /// </summary>
        internal static bool HasManageAccessGlobal()
        {
            return HasAccessGlobal(HasManageAccess);
        }

        /// <summary>
        /// Has Disable Alarms permission globally
        /// </summary>
        internal static bool HasDisabledAccessGlobal()
        {
            return HasAccessGlobal(HasDisabledAccess);
        }

        /// <summary>
        /// Has Edit Alarm Settings permission globally
        /// </summary>
        internal static bool HasEditSettingsAccessGlobal()
        {
            return HasAccessGlobal(HasEditSettingsAccess);
        }

        /// <summary>
        /// Applies a per-server check to the master site's server id, so the global variants answer
        /// for the master site only.
        /// </summary>
        private static bool HasAccessGlobal(Func<ServerId, bool> checkPermissionMethod)
        {
            return checkPermissionMethod(EnvironmentManager.Instance.MasterSite.ServerId);
        }

        /// <summary>
        /// Set by every constructor call, so the static permission helpers use the most recently
        /// created instance. Before any instance exists, reading its Id throws inside
        /// PluginPermission's try block and every check returns false.
        /// </summary>
        private static AlarmPluginDefinition _instance;
        public AlarmPluginDefinition()
        {
            _instance = this;
        }
        
        /// <summary>
        /// Builds a new collection on each read, holding only the options dialog plugin id.
        /// </summary>
        public override Collection<Guid> CustomSettingsGuids => new Collection<Guid> { AlarmsAndEventsOptionsDialogPluginId };

        List<ItemNode> _itemNodes;
        
        public override void Init()
        {
            // Background and options plugins are created only in the administration environment.
            // Elsewhere BackgroundPlugins stays null and the options list stays empty.
            if (VideoOS.Platform.EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Administration)
            {
                // we are in admin/management client
                _backgroundPlugins = new List<BackgroundPlugin>
                {
                    new ServerConnectionBackgroundPlugin()
                };

                // CurrentSite may be null here, and in that case the dialog receives a null server
                // id.
                _toolsOptionsDialogPlugins.Add(new AlarmsAndEventsOptionsDialogPlugin(Util.ConfigurationManager.Instance, EnvironmentManager.Instance.CurrentSite?.ServerId));
            }
        }

        public override void Close()
        {
            // Releases the security client manager that the alarm definitions item manager also
            // uses.
            _alarmSecurityClientManager.Close();

        }
        
        public override Guid Id { get { return CentralPluginId; } }

        public override Guid SharedNodeId { get { return new Guid("0F899924-ED87-47A4-A303-BB313EB2A195"); } }

        public override string Name { get { return StringResources.CentralName; } }

        public override System.Drawing.Image Icon { get { return _treeNodeImage; } }

        public override bool UserControlFillEntirePanel { get { return true; } }

        public override string Manufacturer { get { return OemResources.Manufacturer; } }

        /// <summary>
        /// Reports this plugin assembly's version number.
        /// </summary>
        public override string VersionString { get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); } }

        /// <summary>
        /// The setter ignores assignments, so the value always stays true.
        /// </summary>
        public override bool ExcludeFromAboutBox { get { return true; } set { } }

        public override List<ItemNode> ItemNodes
        {
            get
            {
                // Building happens only while nothing is cached and the environment is
                // administration or EnvironmentManager.Instance is null. Because _itemNodes is
                // assigned only in the XPCO branch, other server types rebuild the three nodes and
                // call IsEventServerRegistered on every read, and still get null.
                if ((_itemNodes == null) && 
                    ((EnvironmentManager.Instance == null) || EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Administration))
                {
                    // Server is not installed, no need to show this tree
                    if (!IsEventServerRegistered()) return null;

                    // AlarmDefinition
                    ItemNode alarmDefNode = new ItemNode(AlarmDefKind, Guid.Empty, StringResources.AlarmDefinitionCaption, _alarmNodeImage,
                        StringResources.AlarmDefinitionsCaption, _alarmNodeImage, Category.Server, false, ItemsAllowed.Many,
                        new AlarmDefItemManager(_alarmSecurityClientManager), null);
                    
                                        
                    // The definition node gets its own read and write actions, reusing the
                    // plugin-level action ids with node-specific captions.
                    alarmDefNode.SecurityActions = new List<SecurityAction>
                    {
                        new SecurityAction(GenericReadPermissionAction, StringResources.SecurityActionViewAlarmDefinitions), //  For Read access on Alarm Definitions.
                        new SecurityAction(GenericWritePermissionAction, StringResources.SecurityActionWriteAlarmDefinitions), // For Create access, Update access and Delete access on Alarm Definitions.
                    };
                    
                    // Sort keys 100, 200 and 300 keep definitions, data settings and sounds in
                    // that order.
                    alarmDefNode.SortKey = 100;
                    alarmDefNode.PropertyHeading = StringResources.PropertyHeading;

                    // AlarmDataSettings
                    ItemNode alarmDataSettings = new ItemNode(AlarmDataSettingsKind, Guid.Empty, StringResources.AlarmDataSettingsCaption,
                        _alarmDataSettingsNodeImage, StringResources.AlarmDataSettingsCaption, _alarmDataSettingsNodeImage, Category.Server, false,
                        ItemsAllowed.One, new AlarmDataSettingsItemManager(), null);
                    alarmDataSettings.SortKey = 200;
                    // No properties for AlarmDataSettings
                    
                    // Sounds
                    ItemNode soundSettings = new ItemNode(SoundSettingsKind, Guid.Empty, StringResources.SoundSettingsCaption,
                        _soundSettingsNodeImage, StringResources.SoundSettingsCaption, _soundSettingsNodeImage, Category.Server, false,
                        ItemsAllowed.One, new SoundSettingsItemManager(), null);
                    soundSettings.SortKey = 300;
                    // No properties for SoundSettings
                    
                    if (EnvironmentManager.Instance.CurrentSite != null && EnvironmentManager.Instance.CurrentSite.ServerId.ServerType == "XPCO")
                    {
                        // This is the only place the list is cached. For other server types, or
                        // without a current site, the property returns null.
                        _itemNodes = new List<ItemNode> { alarmDefNode, alarmDataSettings, soundSettings };
                    }
                }
                return _itemNodes;
            }
        }

        /// <summary>
        /// No tools options are shown when the user may not read the alarm definitions
        /// </summary>
        public override List<ToolsOptionsDialogPlugin> ToolsOptionsDialogPlugins
        {
            get
            {
                // The read check applies only on an XPCO current site where the alarm definition
                // node is registered. In every other case the list filled by Init is returned.
                if (EnvironmentManager.Instance.CurrentSite != null && EnvironmentManager.Instance.CurrentSite.ServerId.ServerType == "XPCO")
                {
                    var alarmDefItemNode = PluginManager.GetItemNode(AlarmDefKind);
                    if (alarmDefItemNode != null)
                    {
                        if (!SecurityAccess.DifferentiatedAdministrationRights.IsReadAllowed(alarmDefItemNode))
                        {
                            // A fresh empty list is returned, so callers do not receive the shared
                            // list when reading is denied.
                            return new List<ToolsOptionsDialogPlugin>();
                        }
                    }
                }
                return _toolsOptionsDialogPlugins;
            }
        }

        public override UserControl GenerateUserControl()
        {
            // Each call creates a new help page control.
            HelpPage help = new HelpPage();
            return help;
        }

        List<BackgroundPlugin> _backgroundPlugins;
        public override List<BackgroundPlugin> BackgroundPlugins
        {
            get { return _backgroundPlugins; }
        }

        /// <summary>
        /// Decides whether the event server service is registered for this server, and assumes it
        /// is when no Configuration instance exists. Example: three CommunicationDRARIVELException
        /// failures in a row take retry from 3 to 0, the loop ends and the result is false. Any
        /// other exception propagates to the caller.
        /// </summary>
        private static bool IsEventServerRegistered()
        {
            if (Configuration.Instance == null)
                return true;
            int retry = 3;

            while (retry > 0)
            {
                try
                {
                    // Only the first registered entry is inspected. No entries, an entry with no
                    // URIs, or service data holding the empty MapServer version marker all count
                    // as not registered.
                    List<VideoOS.Platform.Configuration.ServiceURIInfo> uriList = Configuration.Instance.GetRegisteredServiceUriInfo(ServiceTypes.ServiceTypeEventServerService, Configuration.Instance.ServerFQID.ServerId);
                    if (uriList == null || uriList.Count == 0)
                        return false;

                    if (uriList[0].UriArray.Count == 0)
                        return false;

                    if (uriList[0].ServiceData.Contains("<MapServer><Version /></MapServer>"))
                        return false;	//  an alternative double-check if EventServerService is not there
                }
                catch (VideoOS.Platform.CommunicationDRARIVELException)
                {
                    // Only communication failures are retried; when all retries fail the server counts as not registered.
                    retry--;
                    continue;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Any exception from CheckPermission yields false, not only a denial. A missing instance
        /// gives false as well.
        /// </summary>
        private static bool PluginPermission(string actionId, ServerId serverId)
        {
            try
            {
                SecurityAccess.CheckPermission(_instance.Id, actionId, serverId);
            }
            catch(Exception)
            {
                // User does not have the permission, return false
                return false;
            }
            return true;
        }
    }
}
