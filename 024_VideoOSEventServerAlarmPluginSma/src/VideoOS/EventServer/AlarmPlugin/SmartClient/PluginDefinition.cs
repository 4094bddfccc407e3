/*
 * Defines the alarm plugin's entry class for the VideoOS platform. A static constructor fixes the
 * plugin and kind GUIDs and loads embedded icons. Init then builds the view-item, background,
 * workspace and search-agent plugins according to the environment, event-server registration,
 * license and read permission, and the override properties hand those lists to the platform.
 * Permission helpers check the three security actions for one server, either blocking or with a
 * cancellation token, and the global variants return true when any server with an event server
 * grants the action. A small static helper builds a per-window suffix for alarm management
 * messages.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmBackgroundHandler;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmManagementWorkspace;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmPreView;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmRelatedContainer;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmSettings;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.Notify;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.SingleAlarm;
using VideoOS.EventServer.AlarmPlugin.Shared;
using VideoOS.EventServer.AlarmPlugin.Shared.Enums;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;
using VideoOS.EventServer.Communication;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.EventServer.Communication.AlarmSecurity;
using VideoOS.EventServer.Shared;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Background;
using VideoOS.Platform.Client;
using VideoOS.Platform.Search;
using VideoOS.Platform.Util;
using VideoOS.SearchAgents.Alarm.AlarmSettingsService;
using VideoOS.SearchAgents.Alarm.SearchAgent;
using VideoOS.SearchAgents.Event.SearchAgent;
using VideoOS.Common.SearchAgents;
using StringResources = VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources;
using OemResources = VideoOS.EventServer.AlarmPlugin.Shared.Resources.OemResources;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient
{
    /// <summary>
    /// All DRARIVEL plugins must derive from PluginDefinition.  The entry points defined here are used by the environment to 
    /// determine what types of plugins are being supplied in the given assembly.  Plugins of all types must supply
    /// a valid class that derives from PluginDefinition
    /// </summary>
    ///
    public class AlarmPluginDefinition : PluginDefinition
    {
        /// <summary>
        /// Tree node images set once by the static constructor from embedded resources. Each stays
        /// null when its resource stream is missing, so anything that reads them must cope with
        /// null.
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
        /// Fixed identifiers assigned in the static constructor that name this plugin, its view
        /// items and its item kinds to the platform. Changing a value changes what the platform
        /// matches against stored configuration.
        /// </summary>
        internal static Guid CentralPluginId;
        internal static Guid GeneralSettingsOptionsDialogPluginId;
        internal static Guid AlarmViewItemPluginId;
        internal static Guid AlarmPreviewItemPluginId;
        internal static Guid SingleAlarmPluginId;
        internal static Guid AlarmRelatedPluginId;
        internal static Guid CentralServer;
        internal static Guid CentralKind;
        internal static Guid AlarmDefKind;
        internal static Guid SettingsKind;
        internal static Guid AlarmDataSettingsKind;
        internal static Guid SoundSettingsKind;
        /// <summary>
        /// Icon for alarm toasts; null when its embedded resource is absent.
        /// </summary>
        internal static Icon AlarmToastIcon;
        /// <summary>
        /// The most recently constructed instance. The permission helpers pass it to
        /// SecurityAccess.CheckPermission, so a constructor must have run before any check.
        /// </summary>
        private static AlarmPluginDefinition _instance;
        private List<WorkSpacePlugin> _workSpacePlugins = new List<WorkSpacePlugin>();
        /// <summary>
        /// Static, so every instance shares this list. Init and the ViewItemPlugins getter create
        /// it only while it is null, and Close resets it to null so the next request builds a fresh
        /// set.
        /// </summary>
        private static List<ViewItemPlugin> _viewItemPlugins = null;
        /// <summary>
        /// These three action ids are the same strings the permission helpers below pass to
        /// CheckPermission.
        /// </summary>
        private List<SecurityAction> _securityActions = new List<SecurityAction>
        {
            new SecurityAction("GENERIC_WRITE", StringResources.SecurityActionManage),
            new SecurityAction("GENERIC_READ", StringResources.SecurityActionView),
            new SecurityAction("GENERIC_DISABLE", StringResources.SecurityActionDisableAlarms),
        };
        /// <summary>
        /// Guards the shared flag that parallel iterations in HasAccessGlobal write.
        /// </summary>
        private static object permissionsLock = new object();
        /// <summary>
        /// Stays null until Init or the BackgroundPlugins getter assigns it; Init treats null as
        /// not yet built.
        /// </summary>
        private List<BackgroundPlugin> _backgroundPlugins;
        private List<SearchAgentPlugin> _searchAgentPlugins = new List<SearchAgentPlugin>();

        /// <summary>
        /// Created once by Init and shared: the alarm view item, the workspace and the background
        /// list all receive this same object.
        /// </summary>
        private AlarmNotifyManager _alarmNotifyManager;
        private AlarmSecurityClientManager _alarmSecurityClientManager = new AlarmSecurityClientManager();
        /// <summary>
        /// Created by InitializeSearchAgentForAlarmsAndEvents and shared by both search agents and
        /// the alarm settings service.
        /// </summary>
        private AlarmCommandClientManager _alarmCommandClientManager;

        

        /// <summary>
        /// True only when CheckPermission raises nothing for the read action on that server.
        /// </summary>
        internal static bool HasReadAccess(ServerId serverId)
        {
            return PluginPermission("GENERIC_READ", serverId);
        }

        internal static bool HasWriteAccess(ServerId serverId)
        {
            return PluginPermission("GENERIC_WRITE", serverId);
        }

        internal static bool HasDisabledAccess(ServerId serverId)
        {
            return PluginPermission("GENERIC_DISABLE", serverId);
        }

        /// <summary>
        /// Runs the same read check on its own task. Returns false when the check throws or when
        /// the token was cancelled before the task started.
        /// </summary>
        internal static async Task<bool> HasReadAccessAsync(ServerId serverId, CancellationToken cancellationToken)
        {
            return await PluginPermissionAsync("GENERIC_READ", serverId, cancellationToken);
        }

        internal static async Task<bool> HasWriteAccessAsync(ServerId serverId, CancellationToken cancellationToken)
        {
            return await PluginPermissionAsync("GENERIC_WRITE", serverId, cancellationToken);
        }

        internal static async Task<bool> HasDisabledAccessAsync(ServerId serverId, CancellationToken cancellationToken)
        {
            return await PluginPermissionAsync("GENERIC_DISABLE", serverId, cancellationToken);
        }

        /// <summary>
        /// Blocks the caller on the async scan through Result. The ConfigureAwait(false) inside
        /// HasAccessGlobal keeps its continuation off the caller's synchronization context, which
        /// this blocking call would otherwise hold.
        /// </summary>
        internal static bool HasReadAccessGlobal()
        {
            var response = HasAccessGlobal(HasReadAccess);
            return response.Result;
        }

        internal static bool HasWriteAccessGlobal()
        {
            var response = HasAccessGlobal(HasWriteAccess);
            return response.Result;
        }

        internal static bool HasDisabledAccessGlobal()
        {
            var response = HasAccessGlobal(HasDisabledAccess);
            return response.Result;
        }

        /// <summary>
        /// Cancels the supplied token source as soon as any server grants the action, so the source
        /// is left cancelled after a true result.
        /// </summary>
        internal static async Task<bool> HasReadAccessGlobalAsync(CancellationTokenSource cancellationTokenSource)
        {
            return await HasAccessGlobalAsync(HasReadAccessAsync, cancellationTokenSource);
        }

        internal static async Task<bool> HasWriteAccessGlobalAsync(CancellationTokenSource cancellationTokenSource)
        {
            return await HasAccessGlobalAsync(HasWriteAccessAsync, cancellationTokenSource);
        }

        internal static async Task<bool> HasDisabledAccessGlobalAsync(CancellationTokenSource cancellationTokenSource)
        {
            return await HasAccessGlobalAsync(HasDisabledAccessAsync, cancellationTokenSource);
        }

        /// <summary>
        /// Asks each server that has an event server, in parallel, and returns true as soon as one
        /// grants the action. With three servers where only the second grants, the flag becomes
        /// true and the loop stops scheduling further servers. When no server grants, every server
        /// is checked and the result is false. A null server list also gives false.
        /// </summary>
        private static async Task<bool> HasAccessGlobal(Func<ServerId, bool> checkPermissionMethod)
        {
            ServerReceiver serverReceiver = new ServerReceiver();
            var servers = serverReceiver.ServersWithEventServer();
            bool hasPermissions = false;
            if (servers != null)
            {
                // Task.Run moves the blocking Parallel.ForEach off the calling thread, so this
                // method yields while the checks run.
                await Task.Run(() =>
                {
                    Parallel.ForEach(servers, (item, loopState) =>
                    {
                        if (checkPermissionMethod.Invoke(item.FQID.ServerId))
                        {
                            lock (permissionsLock)
                            {
                                hasPermissions = true;
                            }

                            // Break stops iterations after this one from starting. Iterations
                            // already running still finish, but they can only set the flag to true
                            // again, never clear it.
                            loopState.Break();
                        }
                    });
                }).ConfigureAwait(false);
            }

            return hasPermissions;
        }

        /// <summary>
        /// Starts every server's check at once and gives them all one shared token. A grant cancels
        /// any check that has not started yet, and PluginPermissionAsync turns such a cancelled
        /// check into false. A null server list returns false without touching the token.
        /// </summary>
        private static async Task<bool> HasAccessGlobalAsync(
            Func<ServerId, CancellationToken, Task<bool>> checkPermissionMethod,
            CancellationTokenSource cancellationTokenSource)
        {
            ServerReceiver serverReceiver = new ServerReceiver();
            var servers = serverReceiver.ServersWithEventServer();
            bool hasPermissions = false;
            if (servers != null)
            {
                // The continuation is registered without the token it cancels, so every check's
                // continuation runs and WhenAll returns normally. It sets the flag only when its
                // check returned true, so a check never clears the flag.
                await Task.WhenAll(servers.Select((Func<Item, Task>)(x => (Task)checkPermissionMethod.Invoke(x.FQID.ServerId, cancellationTokenSource.Token).ContinueWith((Action<Task<bool>>)(task =>
                {
                    if (task.Result)
                    {
                        hasPermissions = true;
                        cancellationTokenSource.Cancel();
                    }
                })))).ToArray());
            }

            return hasPermissions;
        }

        /// <summary>
        /// Returns the collection of Guids - IDs of custom dialogs, etc. that will be supplied by the plug-in.
        /// This is a list of Guids that will identify dialogs that may not be native to the Client itself.
        /// </summary>
        /// <value>The custom settings guids.</value>
        public override Collection<Guid> CustomSettingsGuids
        {
            // Builds a new collection on each read, holding only the options-dialog id.
            get { return new Collection<Guid>() { GeneralSettingsOptionsDialogPluginId }; }
        }


        /// <summary>
        /// Runs once before the type is first used. Resource names are looked up in the assembly
        /// that contains StringResources. The three settings images load the same resource, each
        /// into its own Image object.
        /// </summary>
        static AlarmPluginDefinition()
        {
            CentralPluginId = new Guid("46bb0392-fd06-465b-8776-b90ac16639b3");
            GeneralSettingsOptionsDialogPluginId = new Guid("C5CF7015-549C-492D-AD66-8D6C59B8D03D");
            AlarmViewItemPluginId = new Guid("D1D48D35-968F-4a3c-BA69-04213BC3B0F9");
            AlarmPreviewItemPluginId = new Guid("1795cf34-3d84-488e-bdf5-6c2479fbe3ae");
            SingleAlarmPluginId = new Guid("5EC37FA3-717C-49F0-93DA-251D3318766E");
            AlarmRelatedPluginId = new Guid("54cae797-37ea-499f-984b-885e79fd7e7b");
            CentralServer = new Guid("7C9F1A10-BC1B-4fac-A19E-372B1DAAB6D2");
            CentralKind = new Guid("65051807-be22-4dfe-bbdd-ac31f67fb305");
            AlarmDefKind = new Guid("9807CA8A-46C2-45ed-9446-6423DAE2CD88");
            SettingsKind = new Guid("57F2C56E-CECC-45c0-AA0F-2C3A966FD484");
            AlarmDataSettingsKind = new Guid("d0bc0d25-1f1e-41d0-8606-5aa321d360a3");
            SoundSettingsKind = new Guid("2EB4A521-063A-4C9F-B415-9FC78411C1F8");

            var executingAssembly = Assembly.GetAssembly(typeof(StringResources));
            var imageStream = executingAssembly.GetManifestResourceStream("VideoOS.EventServer.AlarmPlugin.Shared.Resources.Icons.alarm-definition-16x16.png");
            if (imageStream != null)
                _treeNodeImage = Image.FromStream(imageStream);
            imageStream = executingAssembly.GetManifestResourceStream("VideoOS.EventServer.AlarmPlugin.Shared.Resources.Icons.icn16x16_single_AlarmList.png");
            if (imageStream != null) 
                _treeNodeImageList = Image.FromStream(imageStream);
            imageStream = executingAssembly.GetManifestResourceStream("VideoOS.EventServer.AlarmPlugin.Shared.Resources.Icons.icn16x16_single_AlarmPreview.png");
            if (imageStream != null) 
                _treeNodeImagePreview = Image.FromStream(imageStream);
            // Outside the Smart Client this image stays null, so the Icon property returns null
            // there.
            if (EnvironmentManager.Instance.EnvironmentType == VideoOS.Platform.EnvironmentType.SmartClient)
            {
                imageStream = executingAssembly.GetManifestResourceStream("VideoOS.EventServer.AlarmPlugin.Shared.Resources.Icons.icn16x16_single_alarm.png");
                if (imageStream != null) 
                    _topTreeNodeImage = Image.FromStream(imageStream);
            }
            imageStream = executingAssembly.GetManifestResourceStream("VideoOS.EventServer.AlarmPlugin.Shared.Resources.Icons.alarm-definition.png");
            if (imageStream != null) 
                _alarmNodeImage = Image.FromStream(imageStream);
            imageStream = executingAssembly.GetManifestResourceStream("VideoOS.EventServer.AlarmPlugin.Shared.Resources.Icons.Clock 16 h p.png");
            if (imageStream != null) 
                _timeProfileNodeImage = Image.FromStream(imageStream);
            imageStream = executingAssembly.GetManifestResourceStream("VideoOS.EventServer.AlarmPlugin.Shared.Resources.Icons.alarm-settings.png");
            if (imageStream != null) 
                _settingsNodeImage = Image.FromStream(imageStream);
            imageStream = executingAssembly.GetManifestResourceStream("VideoOS.EventServer.AlarmPlugin.Shared.Resources.Icons.alarm-settings.png");
            if (imageStream != null) 
                _alarmDataSettingsNodeImage = Image.FromStream(imageStream);
            imageStream = executingAssembly.GetManifestResourceStream("VideoOS.EventServer.AlarmPlugin.Shared.Resources.Icons.alarm-settings.png");
            if (imageStream != null) 
                _soundSettingsNodeImage = Image.FromStream(imageStream);
            imageStream = executingAssembly.GetManifestResourceStream("VideoOS.EventServer.AlarmPlugin.Shared.Resources.Icons.alarm-toast.ico");
            if (imageStream != null) 
                AlarmToastIcon = new Icon(imageStream);
        }

        /// <summary>
        /// Records this instance for the static permission helpers; constructing another instance
        /// replaces it.
        /// </summary>
        public AlarmPluginDefinition()
        {
            _instance = this;
        }

        /// <summary>
        /// Builds the plugin lists. The notify manager, view items and background plugins are each
        /// created only while they are still missing, so a second call keeps the existing objects.
        /// The workspace list is replaced whenever the license and read checks pass.
        /// </summary>
        public override void Init()
        {
            // Plugin building is skipped outside the Smart Client and in offline mode, but the
            // search agents below are still set up in every case.
            if (EnvironmentManager.Instance.EnvironmentType.Equals(VideoOS.Platform.EnvironmentType.SmartClient) &&
                !EnvironmentManager.Instance.SmartClientInOfflineMode)
            {
                if (_viewItemPlugins == null || _backgroundPlugins == null)
                {
                    // Created even when no event server is registered, so the workspace built
                    // further down always gets a notify manager in this branch.
                    if (_alarmNotifyManager == null)
                    {
                        _alarmNotifyManager = new AlarmNotifyManager();
                    }
                    // With a registered event server, the full view item set is built, and the
                    // notify manager is both passed to the alarm view item and listed as a
                    // background plugin.
                    if (IsEventServerRegistered())
                    {
                        //Create one instance of each (e.g. do not create from ViewItemPlugins property)
                        if (_viewItemPlugins == null)
                        {
                            _viewItemPlugins = new List<ViewItemPlugin>
                            {
                                new AlarmViewItemPlugin(_alarmSecurityClientManager, _alarmNotifyManager),
                                new AlarmPreviewItemPlugin(),
                                new AlarmRelatedItemPlugin()
                            };
                        }

                        if (_backgroundPlugins == null)
                        {
                            _backgroundPlugins = new List<BackgroundPlugin>()
                            {
                                new AlarmBackgroundHandler(),
                                _alarmNotifyManager,
                            };
                        }
                    }

                    else
                    {
                        // Empty but non-null lists, so the lazy getters below return them
                        // unchanged instead of building the full set.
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

                // The workspace needs both the AlarmBasic license feature and read permission on
                // at least one event server; otherwise the list keeps its earlier contents.
                if (EnvironmentManager.Instance.SystemLicense.IsFeatureEnabled(Feature.AlarmBasic.ToString()) && 
                    HasReadAccessGlobal())
                {
                    _workSpacePlugins = new List<WorkSpacePlugin> {new AlarmManagementWorkspacePlugin(_alarmNotifyManager, _alarmSecurityClientManager)};
                }
            }

            // Runs after the environment branch, so search agents are created in every environment
            // and mode.
            InitializeSearchAgentForAlarmsAndEvents();
        }

        /// <summary>
        /// Only the view item list is set to null. Background plugins and the notify manager
        /// remain, and the workspace and search agent lists are emptied in place, so a later Init
        /// adds its search agents to an empty list.
        /// </summary>
        public override void Close()
        {
            _alarmSecurityClientManager.Close();
            _viewItemPlugins = null;
            _workSpacePlugins.Clear();
            _searchAgentPlugins.Clear();
        }

        /// <summary>
        /// Builds one settings entry for each server reported with an event server, keyed by a
        /// fresh random Guid, so keys never collide even when two servers share a name. The alarms
        /// agent is added only with global read access; the events agent is always added.
        /// </summary>
        private void InitializeSearchAgentForAlarmsAndEvents()
        {
            var serverInformation = new ServerReceiver();
            var managementSettings = serverInformation.ServersWithEventServer().Select(x =>
            {
                Guid newGuid = Guid.NewGuid();
                var newServerSettings = new ManagementServerSettings(x.FQID, x.Name, x.FQID?.ServerId);
                return new KeyValuePair<Guid, ManagementServerSettings>(newGuid, newServerSettings);
            }).ToDictionary(x => x.Key, x => x.Value);

            // A new command client manager on each call, shared by both agents created below.
            _alarmCommandClientManager = new AlarmCommandClientManager();

            if (HasReadAccessGlobal())
            {
                _searchAgentPlugins.Add(new AlarmsSearchAgentPlugin(managementSettings,
                    new AlarmSettingsServiceFactory().CreateAlarmSettingsService(_alarmCommandClientManager),
                    _alarmCommandClientManager));
            }
            _searchAgentPlugins.Add(new EventsSearchAgentPlugin(managementSettings, _alarmCommandClientManager));
        }

        public override IEnumerable<SearchAgentPlugin> SearchAgentPlugins
        {
            // Empty until Init runs InitializeSearchAgentForAlarmsAndEvents, and emptied again by
            // Close.
            get { return _searchAgentPlugins; }
        }

        public override Guid Id
        {
            get { return CentralPluginId; }
        }

        public override Guid SharedNodeId
        {
            // Builds a new Guid on each read, but always with the same constant value.
            get { return new Guid("0F899924-ED87-47A4-A303-BB313EB2A195"); }
        }

        /// <summary>
        /// Affects the Central node in the Environment Configuration tree
        /// </summary>
        public override string Name
        {
            get { return StringResources.CentralName; }
        }


        /// <summary>
        /// DRARIVEL System requirement: This is used in About screen for plugin and to craete tooltips
        /// </summary>
        public override Image Icon
        {
            get { return _topTreeNodeImage; }
        }

        public override bool UserControlFillEntirePanel
        {
            get { return true; }
        }

        public override string Manufacturer
        {
            get { return OemResources.Manufacturer; }
        }

        public override string VersionString
        {
            // Reports the version of the assembly that contains this code.
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public override bool ExcludeFromAboutBox
        {
            get { return true; }
            // The setter discards any value, so the getter keeps returning true.
            set { } //ignore (always true)
        }

        public override List<ViewItemPlugin> ViewItemPlugins
        {
            get
            {
                // Fallback for reads that come before Init. It passes whatever notify manager
                // exists, which is still null if Init has not run yet.
                if (_viewItemPlugins == null)
                {
                    //Use this area to create one instance of each of the plugin types
                    //Never return null, return the same array of ViewItemPlugins, unless unloading has happened and Load is not subsequently called
                    _viewItemPlugins = new List<ViewItemPlugin>
                    {
                        new AlarmViewItemPlugin(_alarmSecurityClientManager, _alarmNotifyManager),
                        new AlarmPreviewItemPlugin(),
                        new AlarmRelatedItemPlugin()
                    };
                }
                return _viewItemPlugins;
            }
        }

        public override Collection<SettingsPanelPlugin> SettingsPanelPlugins
        {
            get
            {
                // Builds a new collection with the settings panel on each read when AlarmBasic is
                // licensed; otherwise the base class answer is returned.
                if (EnvironmentManager.Instance.SystemLicense.IsFeatureEnabled(Feature.AlarmBasic.ToString()))
                {
                    return new Collection<SettingsPanelPlugin>()
                    {
                        new AlarmSettingsPanelPlugin()
                    };
                }

                return base.SettingsPanelPlugins;
            }
        }

        /// <summary>
        /// Optional method
        /// Returns list of any WorkSpacePlugins supplied by this plugin
        /// </summary>
        public override List<WorkSpacePlugin> WorkSpacePlugins
        {
            get { return _workSpacePlugins; }
        }

        public override List<SecurityAction> SecurityActions
        {
            get { return _securityActions; }
            set { _securityActions = value; }
        }

        public override List<BackgroundPlugin> BackgroundPlugins
        {
            get
            {
                // When Init has not built the list, only the background handler is created,
                // without the notify manager, and only in the Smart Client. In any other
                // environment the field stays null and null is returned.
                if (_backgroundPlugins == null)
                {
                    if (EnvironmentManager.Instance.EnvironmentType.Equals(VideoOS.Platform.EnvironmentType.SmartClient))
                    {
                        //Create one instance of each (e.g. do not create from ViewItemPlugins property)
                        _backgroundPlugins = new List<BackgroundPlugin>
                        {
                            new AlarmBackgroundHandler(),
                        };
                    }
                }

                return _backgroundPlugins;
            }
        }

        /// <summary>
        /// Returns true when there is no configuration, so the full set of plugins is created in
        /// that case. Otherwise it tries the lookup up to 3 times, retrying only on
        /// CommunicationDRARIVELException. It returns false once every try has failed.
        /// </summary>
        private static bool IsEventServerRegistered()
        {
            if (VideoOS.Platform.Configuration.Instance == null)
            {
                return true;
            }

            int tryCount = 3;
            while (tryCount > 0)
            {
                try
                {
                    var infos = VideoOS.Platform.Configuration.Instance.GetRegisteredServiceUriInfo(VideoOS.EventServer.Shared.ServiceTypes.ServiceTypeEventServerService, VideoOS.Platform.Configuration.Instance.ServerFQID.ServerId);
                    // The first registered entry must have at least one URI, and its service data
                    // must not contain the marker string. The && chain checks the count before
                    // infos[0] is read, so an empty result never indexes.
                    return infos != null && infos.Count != 0 && infos[0].UriArray.Count != 0 &&
                           !infos[0].ServiceData.Contains("<MapServer><Version /></MapServer>") ;
                }
                catch (CommunicationDRARIVELException)
                {
                    tryCount--;
                }
            }
            return false;
        }

        private static bool PluginPermission(string actionId, ServerId serverId)
        {
            try
            {
                // CheckPermission signals denial by throwing. Every exception, whether a denial or
                // any other failure, becomes false.
                SecurityAccess.CheckPermission(_instance, actionId, serverId);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        private static async Task<bool> PluginPermissionAsync(string actionId, ServerId serverId, CancellationToken cancellationToken)
        {
            try
            {
                // LongRunning gives the blocking check its own thread. If the token is already
                // cancelled before the task starts, awaiting it throws; the catch turns that into
                // false.
                await Task.Factory.StartNew(() =>
                {
                    SecurityAccess.CheckPermission(_instance, actionId, serverId);
                }, cancellationToken, TaskCreationOptions.LongRunning, TaskScheduler.Current);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Builds the suffix that tells apart retriever messages from different alarm management
    /// windows.
    /// </summary>
    public static class AlarmManagementMessageRetriever
    {
        //Out Messages
        public const string GetRetrieverMessageId = "RetrieverId";


        /// <summary>
        /// Returns "-" followed by the window's ObjectId when the layout item is the alarm
        /// management workspace, and "" otherwise. For the workspace shown in a window whose
        /// ObjectId is g, the result is "-g". A window whose ObjectId is Guid.Empty also yields "".
        /// </summary>
        public static string BuildRetrieverId(WindowInformation windowInformation)
        {
            var windowGuid = Guid.Empty;
            if (windowInformation.ViewAndLayoutItem.FQID.ObjectId == AlarmManagementWorkspacePlugin.AlarmManagementWorkSpaceId)
            {
                windowGuid = windowInformation.Window.FQID.ObjectId;
            }
            return windowGuid != Guid.Empty ? "-" + windowGuid : "";
        }
    }
}
