/*
 * Registers the LPR plugin with the platform and owns everything it contributes: identity, images,
 * security actions, message ids, Management Application tree nodes and background plugins. The
 * constructor loads embedded images. Init then creates the shared command-client managers and, in
 * the Administration or Service environment, a service monitor, a connection manager, a plate-list
 * backend and a status monitor, wiring them into the item managers of the tree nodes.
 * Administration uses a command-client list manager and an admin status monitor, while Service
 * uses a local database instead. Close releases the clients and database and empties the node and
 * background lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using VideoOS.LPR.Common;
using VideoOS.LPR.Plugin.Admin;
using VideoOS.LPR.Plugin.Admin.LPRServer;
using VideoOS.LPR.Plugin.Admin.PlateList;
using VideoOS.LPR.Plugin.Admin.VideoSource;
using VideoOS.LPR.Plugin.Background;
using VideoOS.LPR.Plugin.Client.Communication;
using VideoOS.LPR.Plugin.DB;
using VideoOS.LPR.Plugin.PlateLists;
using VideoOS.LPR.Plugin.Utils;
using VideoOS.LPR.Plugin.WebService;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Background;
using VideoOS.Platform.License;
using VideoOS.Platform.Util;
using VideoOS.LPR.Common.Utils;

namespace VideoOS.LPR.Plugin
{
    /// <summary>
    /// Disposable because it owns the images and icon loaded in the constructor and the lazily
    /// created help page, all released in Dispose(bool).
    /// </summary>
    public class LPRPluginDefinition:PluginDefinition, IDisposable
    {
        /// <summary>
        /// Serves both as the tree-node image of LPR servers and as the plugin Icon.
        /// </summary>
        private Image _lprServerImage;
        private Image _videoSourceImage;
        private Image _plateListImage;
        
        private Icon _lprServerMapIcon;
        /// <summary>
        /// Created on the first call to GenerateUserControl and reused for every later call, then
        /// disposed with the plugin.
        /// </summary>
        private UserControl _treeNodeInfoUserControl;
        /// <summary>
        /// These list instances are returned directly by the overriding properties, so whatever
        /// Init adds is what the platform reads, and Close clears the item nodes and background
        /// plugins in place.
        /// </summary>
        private List<BackgroundPlugin> _backgroundPlugins = new List<BackgroundPlugin>();
        private List<ItemNode> _itemNodes = new List<ItemNode>();
        private List<string> _messageIdStrings = new List<string>();
        /// <summary>
        /// One handler is shared by the LPR server and video source item managers and also answers
        /// PluginLicenseRequest, so both node kinds consult the same license state.
        /// </summary>
        private LicenseHandler _licenseHandler = new LicenseHandler();
        private List<SecurityAction> _securityActions = new List<SecurityAction>();
        private List<ToolsOptionsDialogPlugin> _toolsOptionsDialogPlugins;
        /// <summary>
        /// Created in Init and shared by the connection manager, the admin list manager, the admin
        /// status monitor and the video source item manager.
        /// </summary>
        private PluginCommandClientManager _pluginCommandClientManager;
        /// <summary>
        /// Created in Init in every environment, but only the Service-side status monitor is given
        /// it.
        /// </summary>
        private ServerCommandClientManager _serverCommandClientManager;
        private ServerCommunication _serverCommunication;
        /// <summary>
        /// Created only in the Service environment, so it stays null elsewhere and Close checks for
        /// that.
        /// </summary>
        private DatabaseManager _databaseManager;

        internal static Guid GeneralSettingsOptionsDialogPluginId = new Guid("31272566-417E-45B7-B17D-8F591B1E9461");

        /// <summary>
        /// Resource names are built from the assembly's simple name plus ".Resources." and the file
        /// name, so they must match the embedded resource names exactly.
        /// </summary>
        public LPRPluginDefinition()
            : base()
        {
            Assembly currentAssembly = Assembly.GetExecutingAssembly();
            var name = currentAssembly.GetName().Name; 

            _lprServerImage = Image.FromStream(
                    currentAssembly.GetManifestResourceStream(
                        name + ".Resources.LPRServer_16x16.png"));
            _videoSourceImage = Image.FromStream(
                currentAssembly.GetManifestResourceStream(
                    name + ".Resources.LPRCamera_16x16.png"));
            _plateListImage = Image.FromStream(
                currentAssembly.GetManifestResourceStream(
                    name + ".Resources.LicensePlateList_16x16.png"));
            _lprServerMapIcon = new Icon(
                currentAssembly.GetManifestResourceStream(
                    name + ".Resources.LPRServer_multiple.ico"));
        }

        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "dummy", Justification = "See comment with the code")]
        public override void Init()
        {
            // Subscribed to a static event here and removed in Close; without the removal the
            // static event would keep referencing this instance after Close.
            TaskScheduler.UnobservedTaskException  += TaskScheduler_UnobservedTaskException;
            AdminPlacementHint = AdminPlacementHint.ServerConfiguration;

            _pluginCommandClientManager = new PluginCommandClientManager();
            _serverCommandClientManager = new ServerCommandClientManager();
            // LPR_READ is declared only when the running platform reports the
            // DynamicSecurityActions capability, while the two list permissions below are declared
            // in every environment.
            if (IsDynamicSecurityActionsSupported())
            {
                _securityActions.Add(new SecurityAction("LPR_READ", Resources.Strings.SecurityLPRRead));
            }
            _securityActions.Add(new SecurityAction("GENERIC_WRITE",
                                                    Resources.Strings.SecurityListsWrite));
            _securityActions.Add(new SecurityAction("GENERIC_READ",
                                                    Resources.Strings.SecurityListsRead));
            // Tree nodes and background plugins are built only in the Administration and Service
            // environments; any other environment gets just the security actions and message ids.
            if ( (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Administration) ||
                 (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Service))
            {
                ServiceMonitor serviceMonitor = new ServiceMonitor();
                ConnectionManager connectionManager = new ConnectionManager(_pluginCommandClientManager);
                _backgroundPlugins.Add(serviceMonitor);
                _backgroundPlugins.Add(connectionManager);

                // Both branches assign these two variables, so the item managers below receive an
                // environment-appropriate list backend and status monitor without knowing which
                // one.
                ILicensePlateLists listManager;
                VideoOS.LPR.Plugin.Background.IStatusMonitor statusMonitor;
                if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Administration)
                {
                    LicensePlateListManager m = new LicensePlateListManager(connectionManager, _pluginCommandClientManager);
                    StatusMonitorAdmin s = new StatusMonitorAdmin(_pluginCommandClientManager, serviceMonitor);
                    _backgroundPlugins.Add(s);
                    listManager = m;
                    statusMonitor = s;
                }
                else
                {
                    // The database manager is initialized before the database-backed list store
                    // built on it, and that store is then handed to the status monitor as well as
                    // used as the list backend.
                    _databaseManager = new DatabaseManager();
                    _databaseManager.Init();
                    DBLicensePlateLists dbList = new DBLicensePlateLists(_databaseManager);
                    StatusMonitorES s = new StatusMonitorES(_serverCommandClientManager, serviceMonitor,dbList);
                    _backgroundPlugins.Add(s);
                    listManager = dbList;
                    statusMonitor = s;
                }

                // An LPR server node with one child kind, LPR video source, whose parent kind is
                // the server kind; the server item manager gets the service monitor, the chosen
                // status monitor and the shared license handler.
                _itemNodes.Add(new ItemNode(VideoOS.LPR.Common.Constants.LPRServerKind, Guid.Empty,
                                            Resources.Strings.LPRServer, _lprServerImage,
                                            Resources.Strings.LPRServers, _lprServerImage, Category.Hardware, true,
                                            ItemsAllowed.Many,
                                            new LPRServerItemManager(VideoOS.LPR.Common.Constants.LPRServerKind,
                                                                     serviceMonitor, statusMonitor, _licenseHandler),
                                            new List<ItemNode>()
                                                {
                                                    new ItemNode(
                                                        VideoOS.LPR.Common.Constants.LPRVideoSourceKind,
                                                        VideoOS.LPR.Common.Constants.LPRServerKind,
                                                        Resources.Strings.LPRVideoSource,
                                                        _videoSourceImage,
                                                        Resources.Strings.LPRVideoSources,
                                                        _videoSourceImage,
                                                        Category.Hardware, false, ItemsAllowed.Many,
                                                        new VideoSourceItemManager(VideoOS.LPR.Common.Constants.LPRVideoSourceKind,
                                                                                   _pluginCommandClientManager, _licenseHandler),
                                                        null
                                                        ) {PropertyHeading = Resources.Strings.LPRVideoSourcePropertiesHeading}
                                                })
                                      {SortKey = 800, PlacementHint = PlacementHint.Bottom, MapIcon = _lprServerMapIcon});
                // Plate lists form a separate node placed just after the servers (SortKey 810
                // versus 800), managed through the connection manager and whichever list backend
                // was chosen above.
                _itemNodes.Add(new ItemNode(Constants.PlateListKind, Guid.Empty,  Resources.Strings.LPRLicensePlateList, _plateListImage,
                            Resources.Strings.LPRLicensePlateLists, _plateListImage, 
                            Category.Hardware,
                            false, ItemsAllowed.Many, new PlateListItemManager(Constants.PlateListKind, connectionManager, listManager),
                            null) { SortKey = 810, PlacementHint = PlacementHint.Bottom });
            }

            // Commands and requests come first, then the indications; this list is what
            // PluginDefinedMessageIds returns.
            _messageIdStrings.Add("LPR.AddLicensePlateListCommand");
            _messageIdStrings.Add("LPR.RenameLicensePlateListCommand");
            _messageIdStrings.Add("LPR.DeleteLicensePlateListCommand");
            _messageIdStrings.Add("LPR.AddLicensePlatesCommand");
            _messageIdStrings.Add("LPR.DeleteLicensePlatesCommand");
            _messageIdStrings.Add("LPR.GetLicensePlatesCommand");
            _messageIdStrings.Add("LPR.LookupLicensePlateRequest");
            _messageIdStrings.Add("LPR.LookupLicensePlatesRequest");

            _messageIdStrings.Add("LPR.LicensePlateListAddedIndication");
            _messageIdStrings.Add("LPR.LicensePlateListRenamedIndication");
            _messageIdStrings.Add("LPR.LicensePlateListDeletedIndication");
            _messageIdStrings.Add("LPR.LicensePlatesAddedIndication");
            _messageIdStrings.Add("LPR.LicensePlatesDeletedIndication");

            if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Administration)
            {
                // to get a rough estimate which buttons, strings are used
                String needToBeTranslatedStrings = ClientResources.ClientStrings.LPRWorkSpaceView_RefreshSearchButton;
            }


        }

        /// <summary>
        /// Each manager is null-checked because Init creates some of them only in certain
        /// environments, and Close may run without them existing.
        /// </summary>
        public override void Close()
        {
            if (_serverCommunication != null)
                _serverCommunication.Close();

            if (_pluginCommandClientManager != null)
                _pluginCommandClientManager.Close();

            if (_serverCommandClientManager != null)
                _serverCommandClientManager.Close();

            if(_databaseManager != null)
                _databaseManager.Close();

            // Also closes the shared configuration-settings cache singleton.
            ConfigurationSettingsCache.CloseInstance();

            // Clearing in place empties the same lists the properties returned earlier.
            _itemNodes.Clear();
            _backgroundPlugins.Clear();
            TaskScheduler.UnobservedTaskException -= TaskScheduler_UnobservedTaskException;
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override List<string> PluginDefinedMessageIds
        {
            get { return _messageIdStrings; }
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override List<SecurityAction> SecurityActions
        {
            get { return _securityActions; }
        }

        /// <summary>
        /// Returns false when the site has no server item or CheckPermission throws
        /// NotAuthorizedDRARIVELException. Any other exception reaches the caller.
        /// </summary>
        public static bool HasListsWriteAccess(Guid siteId)
        {
            try
            {
                Item item = VideoOS.Platform.Configuration.Instance.GetItem(siteId, Kind.Server);
                if (item != null)
                {
                    // Checked against the plugin id and the site item's server id; a normal return
                    // means access is granted, since a denial surfaces as the exception caught
                    // below.
                    SecurityAccess.CheckPermission(VideoOS.LPR.Common.Constants.LPRPluginDefId, "GENERIC_WRITE", item.FQID.ServerId);
                    return true;
                }
            }
            catch (NotAuthorizedDRARIVELException)
            { }
            return false;
        }

        /// <summary>
        /// Same pattern as HasListsWriteAccess but for GENERIC_READ: false for an unknown site or a
        /// denial, while any other exception propagates.
        /// </summary>
        public static bool HasListsReadAccess(Guid siteId)
        {
            try
            {
                Item item = VideoOS.Platform.Configuration.Instance.GetItem(siteId, Kind.Server);
                if (item != null)
                {
                    SecurityAccess.CheckPermission(VideoOS.LPR.Common.Constants.LPRPluginDefId, "GENERIC_READ", item.FQID.ServerId);
                    return true;
                }
            }
            catch (NotAuthorizedDRARIVELException)
            { }
            return false;
        }

        /// <summary>
        /// The same id is passed to CheckPermission in the access helpers, so the security actions
        /// declared in Init are evaluated under it.
        /// </summary>
        public override Guid Id
        {
            get { return VideoOS.LPR.Common.Constants.LPRPluginDefId; }
        }

        public override Guid SharedNodeId
        {
            get { return Guid.Empty; }
        }

        public override string Name
        {
            get { return "Northwind Labs MeltaLio LPR 2015"; }
        }

        public override string Manufacturer
        {
            get { return "Northwind Labs Ltd"; }
        }

        public override string VersionString
        {
            // For example Major 2, Minor 0 and Revision 1 give "2.0a": revisions 1 through 26
            // append the letters a to z, and any other revision leaves "2.0".
            get { return AssemblyInfo.DisplayVersion; }
        }

        public override Image Icon
        {
            get { return this._lprServerImage; }
        }


        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override List<ItemNode> ItemNodes
        {
            get { return _itemNodes; }
        }

        /// <summary>
        /// Generate the user control that is shown in the Management Application, 
        /// when a given TreeNode is selected.
        /// </summary>
        /// <returns> generated user control</returns>
        public override UserControl GenerateUserControl()
        {
            // Every tree node selection gets the same HelpPage instance.
            if (_treeNodeInfoUserControl == null)
                _treeNodeInfoUserControl = new HelpPage(); 

            return _treeNodeInfoUserControl;
        }

        public override bool UserControlFillEntirePanel
        {
            get { return false; }
        }

        public override Collection<LicenseInformation> PluginLicenseRequest
        {
            get { return _licenseHandler.PluginLicenseRequest; }
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override List<BackgroundPlugin> BackgroundPlugins
        {
            get { return _backgroundPlugins; }
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override List<ToolsOptionsDialogPlugin> ToolsOptionsDialogPlugins
        {
            get
            {
                if (this._toolsOptionsDialogPlugins == null)
                {
                    this._toolsOptionsDialogPlugins = new List<ToolsOptionsDialogPlugin>();

                    Version es2 = VersionHelper.GetEventServerVersion2(EnvironmentManager.Instance.CurrentSite.ServerId);
                    if (es2 != null && es2 >= new Version(3,1,0,0))
                        this._toolsOptionsDialogPlugins.Add(new GeneralSettingsOptionsDialogPlugin());
                }
                return this._toolsOptionsDialogPlugins;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only managed resources are released, and only when called through Dispose(); the images
        /// and icon need no null check because the constructor always sets them.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_treeNodeInfoUserControl != null)
                    _treeNodeInfoUserControl.Dispose();
                _lprServerImage.Dispose();
                _videoSourceImage.Dispose();
                _plateListImage.Dispose();
                _lprServerMapIcon.Dispose();
            }
        }

        private void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            EnvironmentManager.Instance.Log(true, "LPR.LPRPluginDefinition", string.Format(CultureInfo.InvariantCulture,
                                                                            "UnobservedTaskException happend. Exception: {0}, Stack trace: {1}",
                                                                            e.Exception.InnerException, e.Exception.InnerException.StackTrace));
        }

        #endregion

        private static bool IsDynamicSecurityActionsSupported()
        {
            // HasCapability(string) is looked up by reflection, so the plugin still runs against
            // an EnvironmentManager that lacks the method, in which case the capability counts as
            // absent.
            MethodInfo hasCapability = typeof(EnvironmentManager).GetMethod("HasCapability", new Type[] { typeof(string) });
            if (hasCapability != null)
                return (bool)hasCapability.Invoke(EnvironmentManager.Instance, new object[] { "DynamicSecurityActions" });
            return false;
        }
    }
}
