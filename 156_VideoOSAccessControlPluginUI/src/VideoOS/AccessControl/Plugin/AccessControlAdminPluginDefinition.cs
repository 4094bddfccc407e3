/*
 * Plugs access control into the administration client's plugin framework. A static constructor
 * loads two embedded icons, the constructor hooks a handler for unobserved task exceptions, and
 * Init creates the AccessControlClientManager that is later handed to both the tools-options
 * dialog and the item node's item manager. ItemNodes and ToolsOptionsDialogPlugins build their
 * lists on demand and cache them, and both depend on the static IsEventServerRegistered check,
 * whose answer is fixed for the process once computed. On sites whose server type is "XPCO", read
 * and edit rights on those item nodes decide whether the dialog appears and what
 * HasAdminEditRights returns. Close releases the manager and unhooks the handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.EventServer.Shared;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.License;
using VideoOS.Platform.Util;
using Category = VideoOS.Platform.Admin.Category;

namespace VideoOS.AccessControl.Plugin
{
    using Configuration = VideoOS.Platform.Configuration;

    internal class AccessControlAdminPluginDefinition : PluginDefinition
    {
        /// <summary>
        /// Stays null if the embedded resource is missing, in which case Icon also returns null.
        /// </summary>
        internal static Image AccessControlImage;
        internal static Image AccessControlServerImage;
        /// <summary>
        /// Holds the UI culture of whichever thread called Init, kept statically so other code can
        /// read it later.
        /// </summary>
        internal static System.Globalization.CultureInfo ClientUICulture;

        /// <summary>
        /// Created in Init and released in Close, so properties that pass it on must be read
        /// between those calls or they hand over null.
        /// </summary>
        private AccessControlClientManager _accessControlClientManager;
        private List<ToolsOptionsDialogPlugin> _accessControlToolsOptionsDialogPlugins;
        private List<ItemNode> _itemNodes;
        /// <summary>
        /// The same list instance is returned on every read; GENERIC_WRITE is the only action with
        /// an empty display text.
        /// </summary>
        private List<SecurityAction> _securityActions = new List<SecurityAction>()
            {
                new SecurityAction("GENERIC_WRITE", string.Empty),
                new SecurityAction("GENERIC_READ", Resources.Strings.StringResources.AccessControl_Read),
                new SecurityAction("VIEW_CARDHOLDER_TAB", Resources.Strings.StringResources.SecurityAction_ViewCardholderList),
                new SecurityAction("GENERIC_NOTIFY", Resources.Strings.StringResources.SecurityAction_ReceiveAccessControlNotifications)
            };

        static AccessControlAdminPluginDefinition()
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string assemblyName = executingAssembly.GetName().Name;

            // Resource names are the assembly name followed by the folder and file name; a name
            // that doesn't match yields a null stream.
            System.IO.Stream accessControlImgStream = executingAssembly.GetManifestResourceStream(assemblyName + ".Resources.Access_control_mgmt_client_16x16.png");
            System.IO.Stream accessControlServerImageStream = executingAssembly.GetManifestResourceStream(assemblyName + ".Resources.Access_control_server_mgmt_app_16x16.png");
            if (accessControlImgStream != null)
            {
                AccessControlImage = Image.FromStream(accessControlImgStream);
            }
            if (accessControlServerImageStream != null)
            {
                AccessControlServerImage = Image.FromStream(accessControlServerImageStream);
            }
        }

        public AccessControlAdminPluginDefinition()
        {
            // Unhooked in Close, so each instance subscribes exactly once for its lifetime.
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
        }

        public override void Init()
        {
            ClientUICulture = Thread.CurrentThread.CurrentUICulture;
            AdminPlacementHint = AdminPlacementHint.Hidden;
            _accessControlClientManager = new AccessControlClientManager();
        }

        public override void Close()
        {
            if (_accessControlClientManager != null)
            {
                // Setting the field to null afterwards makes a second Close a no-op.
                _accessControlClientManager.Close();
                _accessControlClientManager = null;
            }

            TaskScheduler.UnobservedTaskException -= TaskScheduler_UnobservedTaskException;
        }

        public override Guid Id
        {
            get { return Constants.AccessControlAdminPluginId; }
        }

        public override string Name
        {
            get { return Resources.OemResources.AccessControlProductName; }
        }

        public override string SharedNodeName
        {
            get { return Resources.Strings.StringResources.Node_AccessControl; }
        }

        public override string VersionString
        {
            get
            {
                //MeltaLio Central has its own version
                if (EnvironmentManager.Instance != null && EnvironmentManager.Instance.MasterSite != null && EnvironmentManager.Instance.MasterSite.ServerId != null
                    && EnvironmentManager.Instance.MasterSite.ServerId.ServerType == "XPCO")
                {
                    return string.Empty;
                }

                return AssemblyInfo.DisplayVersion;
            }
        }

        public override string Manufacturer
        {
            get { return Resources.OemResources.Manufacturer; }
        }

        public override Image Icon
        {
            get
            {
                return AccessControlImage;
            }
        }

        public override List<ToolsOptionsDialogPlugin> ToolsOptionsDialogPlugins
        {
            get
            {
                // Only "XPCO" sites are filtered by rights; on other sites the cached list below
                // is returned unchanged.
                if (EnvironmentManager.Instance.CurrentSite != null
                        && EnvironmentManager.Instance.CurrentSite.ServerId.ServerType == "XPCO")
                {
                    // Must have read right on one of the access control nodes to see the dialog
                    bool hasReadAccess = false;
                    // When ItemNodes is null the rights check is skipped entirely and the method
                    // falls through to the cached list.
                    if (ItemNodes != null)
                    {
                        foreach (ItemNode node in ItemNodes)
                        {
                            if (SecurityAccess.DifferentiatedAdministrationRights.IsReadAllowed(node))
                            {
                                hasReadAccess = true;
                                break;
                            }
                        }
                        // The empty list returned here is new on each call and is not cached, so
                        // rights are checked again on every read.
                        if (!hasReadAccess)
                        {
                            return new List<ToolsOptionsDialogPlugin>();
                        }
                    }
                }

                // Built once; if the event server is not registered the cached list stays empty
                // for the life of this instance.
                if (_accessControlToolsOptionsDialogPlugins == null)
                {
                    _accessControlToolsOptionsDialogPlugins = new List<ToolsOptionsDialogPlugin>();

                    if (IsEventServerRegistered)
                    {
                        _accessControlToolsOptionsDialogPlugins.Add(new AccessControlToolsOptionsDialogPlugin(_accessControlClientManager));
                    }
                }

                return _accessControlToolsOptionsDialogPlugins;
            }
        }


        public override List<ItemNode> ItemNodes
        {
            get
            {
                // A null result is not cached, so outside Administration, or with no event server,
                // every read repeats these checks and returns null.
                if (_itemNodes == null)
                {
                    if (EnvironmentManager.Instance == null ||
                        EnvironmentManager.Instance.EnvironmentType.Equals(EnvironmentType.Administration))
                    {
                        if (IsEventServerRegistered)
                        {
                            List<ItemNode> itemNodeChildren = new List<ItemNode>();
                            // A single root node with ItemsAllowed.Single; its item manager shares
                            // the client manager created in Init.
                            ItemNode root = new ItemNode(Constants.AccessControlSystemsKind, Guid.Empty, Resources.Strings.StringResources.Node_AccessControl, AccessControlServerImage, Resources.Strings.StringResources.Node_AccessControl, AccessControlImage, Category.AccessControl, true, ItemsAllowed.Single, new AccessControlPluginItemManager(_accessControlClientManager), null);
                            root.PlacementHint = PlacementHint.Servers;
                            itemNodeChildren.Add(root);
                            _itemNodes = itemNodeChildren;
                        }
                    }
                }
                return _itemNodes; 
            }
        }

        public override List<SecurityAction> SecurityActions
        {
            get { return _securityActions; }
        }

        public override Collection<LicenseInformation> PluginLicenseRequest
        {
            get
            {
                // Sets Name on the LicenseInformation object that the license manager returns,
                // then wraps it in a one-element collection.
                LicenseInformation accessControlLicense = AccessControlSystemConfigurationManager.Instance.AccessControlLicenseManager.LicenseInfo;
                if (accessControlLicense != null)
                {
                    accessControlLicense.Name = Resources.Strings.StringResources.License_Door;
                    return new Collection<LicenseInformation>() { accessControlLicense };
                }
                return new Collection<LicenseInformation>();
            }
        }

        private void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            // Logs the exception and marks it observed, so the runtime no longer treats it as
            // unhandled.
            EnvironmentManager.Instance.Log(true, nameof(AccessControlAdminPluginDefinition), "Unhandled aggregate exception. Excetion: " + e.Exception);
            e.SetObserved();
        }

        /// <summary>
        /// Static, so the result is shared by all instances; null means the check has not run yet.
        /// </summary>
        private static bool? __isEventServerRegistered;
        private static bool IsEventServerRegistered
        {
            get
            {
                if (!__isEventServerRegistered.HasValue)
                {
                    // Starting at false means three failed tries leave false cached; a later read
                    // will not retry.
                    __isEventServerRegistered = false;

                    if (Configuration.Instance == null)
                    {
                        // if Configuration is not valid we can not determine if EventService is installed therefore set it to true
                        __isEventServerRegistered = true;
                        // This true is cached too, so the check is not retried after Configuration
                        // becomes available.
                        return __isEventServerRegistered.Value;
                    }

                    // try 3 times - in case we have an invalid token because we tried to authorize too early
                    int numberOfLoops = 3;
                    // Only CommunicationDRARIVELException leads to another try; a successful call,
                    // registered or not, exits through the break after one pass.
                    while (numberOfLoops > 0)
                    {
                        try
                        {
                            // Only the first returned entry is inspected; any other exception type
                            // is not caught here and leaves false cached.
                            List<Configuration.ServiceURIInfo> serviceUriInfoList = Configuration.Instance.GetRegisteredServiceUriInfo(ServiceTypes.ServiceTypeEventServerService, Configuration.Instance.ServerFQID.ServerId);

                            // Event Server can be registered, but MapServerData node in ServiceData can be empty, in that case also we should return false.
                            if (serviceUriInfoList != null && serviceUriInfoList.Count > 0 && serviceUriInfoList[0].UriArray.Count > 0
                                && !serviceUriInfoList[0].ServiceData.Contains("<MapServer><Version /></MapServer>"))
                            {
                                __isEventServerRegistered = true;
                            }
                        }
                        catch (CommunicationDRARIVELException)
                        {
                            numberOfLoops--;
                            continue;
                        }

                        break;
                    }
                }

                return __isEventServerRegistered.GetValueOrDefault(false);
            }
        }

        /// <summary>
        /// Enable functionality only if user has EDIT access on Access Control.
        /// </summary>
        /// <returns>Returns true if user has EDIT access on Access Control.</returns>
        internal static bool HasAdminEditRights()
        {
            // this is a security feature in MeltaLio Central
            if (EnvironmentManager.Instance.CurrentSite != null
                && EnvironmentManager.Instance.CurrentSite.ServerId.ServerType == "XPCO")
            {
                // Looks the plugin up through PluginManager by its ID instead of using an
                // instance, because this method is static.
                PluginDefinition accessControlAdminPlugin = PluginManager.GetPluginDefinition(Constants.AccessControlAdminPluginId);
                if (accessControlAdminPlugin != null && accessControlAdminPlugin.ItemNodes != null)
                {
                    // User needs edit right on one of the access control nodes in control panel to see access control
                    bool editAllowed = false;
                    // An empty node list leaves editAllowed false, so edit is denied.
                    foreach (ItemNode node in accessControlAdminPlugin.ItemNodes)
                    {
                        if (SecurityAccess.DifferentiatedAdministrationRights.IsEditAllowed(node))
                        {
                            editAllowed = true;
                            break;
                        }
                    }
                    return editAllowed;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // Sites of any other server type get edit rights without a node check.
                return true;
            }
        }
        public override bool ExcludeFromAboutBox
        {
            // Always true; the setter discards any assigned value.
            get { return true; }
            set { }
        }
    }
}
