using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolbars;
using VideoOS.Management.VmoClient;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Administration.Handlers;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Interfaces;
using VideoOS.Administration.Properties;

namespace VideoOS.Administration
{
    /// <summary>
    /// This class wraps the sites user control with the UI.
    /// </summary>
    public partial class SitesUserControl : UserControl
    {


        /// <summary>
        /// Property to get and set current home site node
        /// </summary>
        public UltraTreeNode HomeSiteNode { get; set; }

        /// <summary>
        /// Property to get and set current context site node
        /// </summary>
        public UltraTreeNode ContextSiteNode { get; set; }

        /// <summary>
        /// Property to get and set whether the home site has a federated sites license
        /// </summary>
        public bool HasHomeSiteFederatedLicense { get; set; }

        /// <summary>
        /// Property to get and set the computer name of the home site
        /// </summary>
        public string HomeComputerName { get; set; }

        /// <summary>
        /// Occurs when focus on the control is changed.
        /// </summary>
        public event System.EventHandler<FocusEventArgs> OnFocus;
        /// <summary>
        /// Event class for the OnFocus event
        /// </summary>
        public class FocusEventArgs : EventArgs
        {
            /// <summary>
            /// Property returning the new focus state of the Sites tree
            /// </summary>
            public bool Focus { get; private set; }

            /// <summary>
            /// Constructor for the event args class
            /// </summary>
            /// <param name="focus"></param>
            public FocusEventArgs(bool focus)
            {
                Focus = focus;
            }
        }


        /// <summary>
        /// Occurs when Master site auth shoulc be done
        /// </summary>
        public event System.EventHandler<SiteNodeEventArgs> OnAuthorizeMasterSite;

        /// <summary>
        /// Occurs when receive connected to site message
        /// </summary>
        public event System.EventHandler<SiteNodeEventArgs> OnConnectToSite;

        /// <summary>
        /// Occurs when remove context site should be done
        /// </summary>
        public event System.EventHandler<SiteNodeEventArgs> OnRemoveSite;

        /// <summary>
        /// Event class for site node changed
        /// </summary>
        public class SiteNodeEventArgs : EventArgs
        {
            /// <summary>
            /// Property returning the node id of the site that has changed
            /// </summary>
            public string NodeId { get; private set; }

            /// <summary>
            /// Property returning true if this call comes from sites checker thread
            /// </summary>
            public bool FromThread { get; private set; }

            /// <summary>
            /// Constructor for SiteNodeEventArgs
            /// </summary>
            /// <param name="nodeId"></param>
            /// <param name="fromThread"></param>
            public SiteNodeEventArgs(string nodeId, bool fromThread)
            {
                NodeId = nodeId;
                FromThread = fromThread;
            }
        }

        /// <summary>
        /// Occurs when a slave site should be added
        /// </summary>
        public event System.EventHandler<AddSlaveSiteEventArgs> OnAddSlaveSite;

        /// <summary>
        /// Event class for OnAddSlaveSite 
        /// </summary>
        public class AddSlaveSiteEventArgs : EventArgs
        {
            /// <summary>
            /// Property returning the node id of the site to add as slave
            /// </summary>
            public string MasterNodeId { get; private set; }

            /// <summary>
            /// Property returning the slave url for the site to add
            /// </summary>
            public Uri SlaveUrl { get; private set; }

            /// <summary>
            /// Property returning the slave site to add
            /// </summary>
            public ChildSite SlaveSite { get; private set; }

            /// <summary>
            /// Property returning true if this call comes from sites checker thread
            /// </summary>
            public bool FromThread { get; private set; }

            /// <summary>
            /// Constructor for AddSlaveSiteEventArgs
            /// </summary>
            /// <param name="masterNodeId"></param>
            /// <param name="slaveUrl"></param>
            /// <param name="slaveSite"></param>
            /// <param name="fromThread"></param>
            public AddSlaveSiteEventArgs(string masterNodeId, Uri slaveUrl, ChildSite slaveSite, bool fromThread)
            {
                MasterNodeId = masterNodeId;
                SlaveUrl = slaveUrl;
                SlaveSite = slaveSite;
                FromThread = fromThread;
            }
        }
        /// <summary>
        /// Occurs when site properties (e.g. name) of the selected site has changed.
        /// </summary>
        public event System.EventHandler<EventArgs> OnSiteProperties;

        /// <summary>
        /// Occurs when project properties (e.g. name) of the selected site has changed.
        /// </summary>
        public event System.EventHandler<EventArgs> OnHomeSiteUpdate;

        /// <summary>
        /// Occurs when an update of the sites is requested.
        /// </summary>
        public event System.EventHandler<EventArgs> OnDoUpdate;

        private const int SITES_STATUS_SECONDS = 30;
        private bool _codeMenuUpdate;
        private int _updateSiteTreeCounter;
        private bool _isInitialized; //check for events incoming to late

        private Controls.SitesInformationManager _sitesInformationManager;
        private ISiteEventsHandler _siteEventHandler;

        /// <summary>
        /// Gets the site information manager.
        /// </summary>
        /// <value>
        /// The site information manager.
        /// </value>
        public Controls.SitesInformationManager SiteInformationManager
        {
            get { return _sitesInformationManager; }
        }

        /// <summary>
        /// Every time the control gains focus, the home site in the tree is refreshed from the
        /// server.
        /// </summary>
        private void SitesUserControl_Enter(object sender, EventArgs e)
        {
            if (_isInitialized)
            {
                // The Del shortcut for Remove Site is active only while this control has focus, so
                // pressing Del elsewhere in the application does not remove a site.
                ToolBarsManager.Tools[MenuItem.RemoveSite].SharedProps.Shortcut = Shortcut.Del;
                if (OnFocus != null)
                {
                    OnFocus(this, new FocusEventArgs(true));
                }
                TreeSites.UpdateSite(StaticApp.App.VmoClient);
            }
        }

        private void SitesUserControl_Leave(object sender, EventArgs e)
        {
            if (_isInitialized)
            {
                ToolBarsManager.Tools[MenuItem.RemoveSite].SharedProps.Shortcut = Shortcut.None;
                if (OnFocus != null)
                {
                    OnFocus(this, new FocusEventArgs(false));
                }
            }
        }

        /// <summary>
        /// Both payloads must be present. Otherwise this notification is ignored.
        /// </summary>
        void SitesInformationManager_OnUpdateInformation(object sender, SitesInfoEventArgs e)
        {
            if (_isInitialized) // we have lost focus hence unselected or not yet initialized
            {
                if (e.TooltipData != null && e.UpdatedSiteInfo != null && StaticApp.App != null)
                {
                    TreeSites.UpdateHomeSiteTooltips(StaticApp.App.VmoClient.ManagementServer.Id.ToString().ToUpperInvariant());
                    TreeSites.UpdateHomeSlaveSitesInUI(e.UpdatedSiteInfo, e.TooltipData);
                }
            }
        }

        /// <summary>
        /// A change in the hierarchy is passed on as OnDoUpdate. The owner decides how to rebuild.
        /// </summary>
        void SitesInformationManager_OnUpdateHierarchy(object sender, EventArgs e)
        {
            DoUpdate();
        }

        private void TreeSites_AfterSelect(object sender, SelectEventArgs e)
        {
            // An empty selection leaves the previous context node in place. Only the first
            // selected node becomes the context.
            if (e.NewSelections.Count == 0)
            {
                return;
            }

            UltraTreeNode n = e.NewSelections[0];
            UpdateContextNode(n.Key);
        }

        private void TreeSites_BeforeLabelEdit(object sender, CancelableNodeEventArgs e)
        {
            //key strokes are interpreted before we know the edition has been started...
            ToolBarsManager.Tools[MenuItem.RemoveSite].SharedProps.Shortcut = Shortcut.None;
        }

        private void TreeSites_AfterLabelEdit(object sender, NodeEventArgs e)
        {
            ToolBarsManager.Tools[MenuItem.RemoveSite].SharedProps.Shortcut = Shortcut.Del;
            //Change done lets rename :)
            if (OnSiteProperties != null)
            {
                OnSiteProperties(this, new EventArgs());
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SitesUserControl"/> class.
        /// </summary>
        public SitesUserControl()
        {
            InitializeComponent();
            Enter += SitesUserControl_Enter;
            Leave += SitesUserControl_Leave;
        }

        /// <summary>
        /// Initializes the SitesUserControl.
        /// </summary>
        /// <param name="imageList"> An ImageList containing StateImages for the tree.</param>
        /// <param name="siteEventsHandler"> SiteEventHandler to enable site connections.</param>
        public void Init(ImageList imageList, ISiteEventsHandler siteEventsHandler)
        {
            _siteEventHandler = siteEventsHandler;
            // The flag is set before the information manager starts, so the Enter, Leave and
            // update handlers act from this point on. Terminate clears it again to turn late
            // events into no-ops.
            _isInitialized = true;
            _sitesInformationManager = new Controls.SitesInformationManager();
            _sitesInformationManager.OnUpdateInformation += SitesInformationManager_OnUpdateInformation;
            _sitesInformationManager.OnUpdateHierarchy += SitesInformationManager_OnUpdateHierarchy;
            _sitesInformationManager.Start();

            Dictionary<string, ChildSite> managementServerChildIdList = new Dictionary<string, ChildSite>();
            Dictionary<ChildSite, string> managementServerChildSiteList = new Dictionary<ChildSite, string>();
            bool loadOk = false;
            // This loop retries with a one-second pause and no limit until the tree loads. Each pass
            // refreshes the server and its child sites again first. If the load never succeeds,
            // Init never returns.
            do
            {
                StaticApp.App.VmoClient.ManagementServer.Refresh();
                StaticApp.App.VmoClient.ManagementServer.ChildSites.Refresh(true);
                // load slave sites.
                GetServerSlaveSitesInfo(StaticApp.App.VmoClient.ManagementServer, managementServerChildIdList, managementServerChildSiteList);
                loadOk = TreeSites.LoadWithStateIconAndToolTip(StaticApp.App.VmoClient.ManagementServer, imageList, true);
                if (!loadOk)
                {
                    Thread.Sleep(1000);
                }
            }
            while (!loadOk);
            // The home site is taken to be the first root node after a successful load. It starts
            // out as both the context and the selected node.
            HomeSiteNode = TreeSites.Nodes[0];
            ContextSiteNode = TreeSites.Nodes[0];
            HomeSiteNode.Selected = true;
        }

        void SitesUserControl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
            // Marking the request handled keeps it from being passed on to the parent controls.
            hlpevent.Handled = true;
        }

        private static void ShowHelp()
        {
            VideoOS.Common.Controls.CorporateHelp.Instance.ShowHelpTopic("Sites_Root");
        }
        /// <summary>
        /// Terminate the sites control
        /// When done you must throw away this control since you can not reinitialize it... it is by design
        /// </summary>
        public void Terminate()
        {
            TreeSites.BeginUpdate();
            TreeSites.ClearNodes();
            TreeSites.EndUpdate();
            TreeSites.Refresh();
            // The update threads are stopped after the tree is emptied. _isInitialized is cleared
            // last.
            _sitesInformationManager.TerminateThreads();
            _isInitialized = false;
        }

        /// <summary>
        /// DisableActionMenu in design time
        /// </summary>
        public void DisableActionMenu()
        {
            // Only Add Slave Site is turned off here. It also starts out disabled.
            ToolBarsManager.Tools[MenuItem.AddSlaveSite].SharedProps.Enabled = false;
        }

        /// <summary>
        /// Updates the action menu.
        /// </summary>
        /// <param name="contextNode">The context node.</param>
        public void UpdateActionMenu(UltraTreeNode contextNode)
        {
            // Normal connect
            bool showConnectedToSiteButton =
                (StaticApp.App.HomeSiteConnectionInfo.AuthenticationType ==
                 ConnectionAuthenticationType.Basic) ||
                (StaticApp.App.HomeSiteConnectionInfo.AuthenticationType ==
                 ConnectionAuthenticationType.Windows);

            UltraTreeNode SelectedNode = null;
            if (TreeSites.SelectedNodes != null && TreeSites.SelectedNodes.Count > 0)
            {
                SelectedNode = TreeSites.SelectedNodes[0];
            }
            ContextSiteNode = contextNode;

            bool contextDisconnected = false;
            bool masterExists = false;

            if (contextNode != null)
            {
                if (contextNode != HomeSiteNode)
                {
                    // Other sites count as disconnected only in the PossiblyUnavailable state.
                    // masterExists stays false for them, so Remove Master Site is shown only while
                    // the home node is the context.
                    if (contextNode.Tag is SiteInfo info)
                    {
                        if (info.State == SiteTreeState.PossiblyUnavailable)
                        {
                            contextDisconnected = true;
                        }
                    }
                }
                else
                {
                    // For the home node, the server and its master site are fetched again on every
                    // menu update, so the authorize and detach entries reflect the current
                    // connection state.
                    StaticApp.App.VmoClient.ManagementServer.Refresh();
                    if (StaticApp.App.VmoClient.ManagementServer.MasterSite != null)
                    {
                        StaticApp.App.VmoClient.ManagementServer.MasterSite.Refresh();
                    }

                    if (StaticApp.App.VmoClient.ManagementServer.MasterSite != null &&
                        StaticApp.App.VmoClient.ManagementServer.MasterSite.ConnectionState ==
                        ConnectionState.Unauthorized)
                    {
                        contextDisconnected = true;
                    }

                    if (StaticApp.App.VmoClient.ManagementServer.MasterSite != null)
                    {
                        masterExists = true;
                    }
                }
            }

            // While this flag is set, ToolbarsManager_ToolClick ignores all tool clicks, so
            // changing tool state below triggers no action.
            _codeMenuUpdate = true;
            ToolBarsManager.Tools[MenuItem.ExpandTree].SharedProps.Visible = (contextNode != null
                && (contextNode.Expanded == false && contextNode.HasNodes)
                && (TreeSites.Focused));
            ToolBarsManager.Tools[MenuItem.CollapseTree].SharedProps.Visible = (contextNode != null
                && (contextNode.Expanded && contextNode.HasNodes)
                && (TreeSites.Focused));

            // Add Slave Site needs the FederatedSites feature license and Basic or Windows
            // authentication to the home site. Under any other authentication type, the remove,
            // authorize, detach and refresh actions are also hidden or disabled. Connect to Site
            // is not affected by the authentication type.
            if (StaticApp.App.FeatureManager.IsFeatureLicensed("FederatedSites")) //Hide "Add Slave Site" if license is not present
            {
                // Most actions are enabled only when the context node is also the selected node. A
                // context set through UpdateContextNode without selecting the node leaves them
                // disabled. When nothing is selected, SelectedNode stays null and these checks
                // fail.
                ToolBarsManager.Tools[MenuItem.AddSlaveSite].SharedProps.Enabled = (contextNode != null && contextNode == SelectedNode) && showConnectedToSiteButton;
                ToolBarsManager.Tools[MenuItem.AddSlaveSite].SharedProps.Visible = showConnectedToSiteButton;
            }
            else
            {
                ToolBarsManager.Tools[MenuItem.AddSlaveSite].SharedProps.Enabled = false;
                ToolBarsManager.Tools[MenuItem.AddSlaveSite].SharedProps.Visible = false;
            }

            ToolBarsManager.Tools[MenuItem.RenameSite].SharedProps.Enabled = (contextNode != null && contextNode == SelectedNode);

            ToolBarsManager.Tools[MenuItem.AuthorizeMasterSite].SharedProps.Enabled = (contextDisconnected && contextNode == SelectedNode) && showConnectedToSiteButton;
            ToolBarsManager.Tools[MenuItem.AuthorizeMasterSite].SharedProps.Visible = contextDisconnected && showConnectedToSiteButton;
            ToolBarsManager.Tools[MenuItem.RemoveSite].SharedProps.Enabled = (contextNode != null && contextNode != HomeSiteNode) && showConnectedToSiteButton;
            ToolBarsManager.Tools[MenuItem.RemoveSite].SharedProps.Visible = (contextNode != null && contextNode != HomeSiteNode) && showConnectedToSiteButton;
            ToolBarsManager.Tools[MenuItem.RemoveMasterSite].SharedProps.Enabled = (masterExists && contextNode == SelectedNode) && showConnectedToSiteButton;
            ToolBarsManager.Tools[MenuItem.RemoveMasterSite].SharedProps.Visible = masterExists && showConnectedToSiteButton;

            // Properties needs a selected node, but that node does not have to be the context
            // node.
            ToolBarsManager.Tools[MenuItem.Properties].SharedProps.Enabled = contextNode != null && SelectedNode != null;
            ToolBarsManager.Tools[MenuItem.RefreshSitesTree].SharedProps.Enabled = (contextNode != null && contextNode == SelectedNode) && showConnectedToSiteButton;
            // Refresh is shown only for the home node, yet it is enabled for any selected context
            // node. It therefore has an effect only when the home node is selected.
            ToolBarsManager.Tools[MenuItem.RefreshSitesTree].SharedProps.Visible = (contextNode != null && contextNode == HomeSiteNode) && showConnectedToSiteButton;
            ToolBarsManager.Tools[MenuItem.ConnectToSite].SharedProps.Enabled = contextNode != null && contextNode != HomeSiteNode;
            ToolBarsManager.Tools[MenuItem.ConnectToSite].SharedProps.Visible = contextNode != null && contextNode != HomeSiteNode;

            _codeMenuUpdate = false;
        }

        /// <summary>
        /// These keys must match the tool keys created in InitializeComponent, or the Tools lookups
        /// and the switch in ToolbarsManager_ToolClick will not find them.
        /// </summary>
        private static class MenuItem
        {
            internal const string ExpandTree = "ActionExpandTree";
            internal const string CollapseTree = "ActionCollapseTree";
            internal const string AuthorizeMasterSite = "ActionAuthorizeSite";
            internal const string RemoveMasterSite = "ActionRemoveMasterSite";
            internal const string AddSlaveSite = "ActionAddSlaveSite";
            internal const string RemoveSite = "ActionRemoveSite";
            internal const string RenameSite = "ActionRenameSite";
            internal const string Properties = "ActionProperties";
            internal const string RefreshSitesTree = "ActionRefreshSitesTree";
            internal const string ConnectToSite = "ActionSiteConnect";
        }

        private void ToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            if (_codeMenuUpdate)
            {
                return;
            }

            // Keys not listed here, such as the Action popup and ActionConnectAs, fall through and
            // do nothing.
            switch (e.Tool.Key)
            {
                case MenuItem.ExpandTree:
                    ContextSiteNode.Expanded = true;
                    break;
                case MenuItem.CollapseTree:
                    ContextSiteNode.Expanded = false;
                    break;
                case MenuItem.AuthorizeMasterSite:
                    AuthorizeMasterSiteContext();
                    break;
                // F2 is the shortcut of this tool, so it also fires when the tree is not focused.
                // BeginEdit runs only when the tree has focus.
                case MenuItem.RenameSite:
                    //this is done to avoid pressing F2 and missing the edit function in the tree view...
                    if (TreeSites.Focused) //if we really are the focus we beginedit() if not we forward the hotkey etc
                    {
                        ContextSiteNode.BeginEdit();
                    }
                    break;
                case MenuItem.RemoveSite:
                    RemoveSiteContext();
                    break;
                case MenuItem.AddSlaveSite:
                    AddSlaveSiteContext();
                    break;
                case MenuItem.RemoveMasterSite:
                    RemoveMasterSite();
                    break;
                case MenuItem.Properties:
                    ChangeSiteProperties();
                    break;
                case MenuItem.ConnectToSite:
                    ConnectToSite();
                    break;
                case MenuItem.RefreshSitesTree:
                    // The order is: signal the information manager, run a full synchronization on
                    // the server, then raise OnDoUpdate so the tree is rebuilt from the
                    // synchronized data.
                    SiteInformationManager.FireUpdate();
                    StaticApp.App.VmoClient.ManagementServer.FullSiteSynchronization();
                    DoUpdate();
                    break;
            }
        }


        /// <summary>
        /// Collects all slave sites below the management server.
        /// </summary>
        /// <param name="managementServer">The management server.</param>
        /// <param name="managementServerChildIdList">Receives the slave sites by their id.</param>
        /// <param name="managementServerChildSiteList">Receives the id of the parent of each slave site.</param>
        public void GetServerSlaveSitesInfo(ManagementServer managementServer, Dictionary<string, ChildSite> managementServerChildIdList, Dictionary<ChildSite, string> managementServerChildSiteList)
        {
            if (managementServer == null)
            {
                throw new ArgumentNullException(nameof(managementServer));
            }

            if (managementServerChildIdList == null)
            {
                throw new ArgumentNullException(nameof(managementServerChildIdList));
            }

            if (managementServerChildSiteList == null)
            {
                throw new ArgumentNullException(nameof(managementServerChildSiteList));
            }

            managementServer.ChildSites.Refresh(false);
            // The ContainsKey check stops the walk at any site already collected. A site reached
            // by two paths keeps the first parent seen, and a loop in the hierarchy cannot recurse
            // forever. Every collected site gets an entry in both dictionaries, so a site found in
            // one is always found in the other.
            foreach (ChildSite childSite in managementServer.ChildSites)
            {
                childSite.Refresh();
                // Ids are stored as upper-case invariant strings. All lookups in the tree and in
                // these dictionaries must use the same form, or a site will not be found.
                string parentId = managementServer.Id.ToString().ToUpperInvariant();
                string childId = childSite.Id.ToString().ToUpperInvariant();
                if (!managementServerChildIdList.ContainsKey(childId))
                {
                    managementServerChildIdList.Add(childId, childSite);
                    managementServerChildSiteList.Add(childSite, parentId);
                    GeVMOSlaveSitesInfoRecursive(childSite, managementServerChildIdList, managementServerChildSiteList);
                }
            }
        }

        private void GeVMOSlaveSitesInfoRecursive(ChildSite parentSite, Dictionary<string, ChildSite> managementServerChildIdList, Dictionary<ChildSite, string> managementServerChildSiteList)
        {
            if (parentSite == null)
            {
                throw new ArgumentNullException(nameof(parentSite));
            }

            if (managementServerChildIdList == null)
            {
                throw new ArgumentNullException(nameof(managementServerChildIdList));
            }

            if (managementServerChildSiteList == null)
            {
                throw new ArgumentNullException(nameof(managementServerChildSiteList));
            }

            parentSite.ChildSites.Refresh(false);
            foreach (ChildSite childSite in parentSite.ChildSites)
            {
                childSite.Refresh();
                string parentId = parentSite.Id.ToString().ToUpperInvariant();
                string childId = childSite.Id.ToString().ToUpperInvariant();
                if (!managementServerChildIdList.ContainsKey(childId))
                {
                    managementServerChildIdList.Add(childId, childSite);
                    managementServerChildSiteList.Add(childSite, parentId);
                    GeVMOSlaveSitesInfoRecursive(childSite, managementServerChildIdList, managementServerChildSiteList);
                }
            }
        }

        /// <summary>
        /// Gets the slave site status.
        /// </summary>
        /// <param name="masterSite">This is the 'master' site.</param>
        /// <param name="slaveSiteId">The slave site id.</param>
        /// <returns></returns>
        public static SiteTreeState GetSlaveSiteStatus(IVmoClient masterSite, Guid slaveSiteId)
        {
            if (masterSite == null)
            {
                throw new ArgumentNullException(nameof(masterSite));
            }

            // The lookup is made in the repositories of the given client.
            ChildSite childSite = masterSite.Repositories.GetObjectById<ChildSite>(slaveSiteId, false);
            if (childSite == null)
            {
                return SiteTreeState.None;
            }

            // The cast relies on ConnectionState and SiteTreeState having the same numeric values.
            // Changing either enum changes the status shown here. A site not found in the
            // repository reports None.
            return (SiteTreeState)childSite.ConnectionState;
        }
        /// <summary>
        /// Gets the marked inconsistent sites.
        /// </summary>
        /// <returns></returns>
        public IReadOnlyCollection<string> GetMarkedInconsistentSites()
        {
            return TreeSites.InconsistentSites;
        }

        /// <summary>
        /// Finds the site node.
        /// </summary>
        /// <param name="siteId">The site id.</param>
        /// <returns></returns>
        public UltraTreeNode FindSiteNode(string siteId)
        {
            return TreeSites.FindSiteNode(siteId);
        }
        #region -- Masters and their slave sites
        /// <summary>
        /// Authorizes the master site context.
        /// </summary>
        /// <returns></returns>
        public bool AuthorizeMasterSiteContext()
        {
            if (ContextSiteNode == null)
            {
                return false;
            }

            // FromThread is false because this comes from a user action, not from the sites
            // checker thread.
            OnAuthorizeMasterSite?.Invoke(this, new SiteNodeEventArgs(ContextSiteNode.Key, false));

            return true;
        }

        /// <summary>
        /// Connects to site.
        /// </summary>
        /// <returns></returns>
        public bool ConnectToSite()
        {
            if (ContextSiteNode == null)
            {
                return false;
            }

            OnConnectToSite?.Invoke(this, new SiteNodeEventArgs(ContextSiteNode.Key, false));

            return true;
        }
        /// <summary>
        /// Updates the added site information. Only use this after a 'successful' connect to a site.
        /// </summary>
        /// <param name="client">The client.</param>
        /// <param name="slaveSiteId">The slave site identifier.</param>
        public void UpdateAddedSiteInformation(VmoClient client, string slaveSiteId)
        {
            // Both an empty id and a missing client return quietly, without touching the tree.
            if (string.IsNullOrEmpty(slaveSiteId))
            {
                return;
            }

            if (client == null)
            {
                return;
            }

            try
            {
                // make sure the information from the client is up to date

                Dictionary<string, ChildSite> managementServerChildIdList = new Dictionary<string, ChildSite>();
                Dictionary<ChildSite, string> managementServerChildSiteList = new Dictionary<ChildSite, string>();
                GetServerSlaveSitesInfo(client.ManagementServer, managementServerChildIdList, managementServerChildSiteList);


                // The indexer throws when the id is not among the collected sites. The catch below
                // swallows that and any other error, so the tree is then left unchanged.
                ChildSite slaveSite = managementServerChildIdList[slaveSiteId.ToUpperInvariant()];
                SiteInfo siteInfo = TreeSites.GetSiteInfoFromNode(slaveSiteId);

                TreeSites.UpdateSlaveSiteInformation(_sitesInformationManager.UpdatedSiteInfo, slaveSite, siteInfo, ManagementServiceStatus.Unknown);
            }
            catch
            {
                // ignore any errors
            }
        }

        /// <summary>
        /// Adds a slave site to the context site.
        /// </summary>
        /// <returns>true if successfell, else false</returns>
        public bool AddSlaveSiteContext()
        {
            using (DialogAddSlaveSite dialogAddSlaveSite = new DialogAddSlaveSite())
            {
                if (dialogAddSlaveSite.ShowDialog() == DialogResult.OK)
                {
                    // The new site goes under the context node. Only its URL is known here, so
                    // SlaveSite is null, and adding the site to the tree is left to the
                    // OnAddSlaveSite handler.
                    OnAddSlaveSite?.Invoke(this, new AddSlaveSiteEventArgs(ContextSiteNode.Key, dialogAddSlaveSite.SiteURL, null, false));

                    // information will be handled upon the return of the invoked OnAddSlaveSite
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Add a slave site to the sites tree view.
        /// </summary>
        /// <param name="masterSiteId"></param>
        /// <param name="slaveSite"></param>
        /// <param name="pseudoAdd"></param>
        /// <returns></returns>
        public UltraTreeNode AddSlaveSite(string masterSiteId, ChildSite slaveSite, bool pseudoAdd)
        {
            if (slaveSite == null)
            {
                throw new ArgumentNullException(nameof(slaveSite));
            }

            TreeSites.AddSlaveSite(masterSiteId, slaveSite, pseudoAdd);
            // The node is looked up by the upper-case id that the tree uses as its key.
            UltraTreeNode slaveNode = TreeSites.FindSiteNode(slaveSite.Id.ToString().ToUpperInvariant());

            return slaveNode;
        }
        /// <summary>
        /// Removes the context site.
        /// </summary>
        /// <returns></returns>
        public bool RemoveSiteContext()
        {
            if (ContextSiteNode == null)
            {
                return false;
            }
            OnRemoveSite?.Invoke(this, new SiteNodeEventArgs(ContextSiteNode.Key, false));
            return true;
        }

        /// <summary>
        /// Removes the site.
        /// </summary>
        /// <param name="siteId">The site id.</param>
        /// <param name="pseudoRemove"></param>
        /// <returns></returns>
        public bool RemoveSite(string siteId, bool pseudoRemove)
        {
            // This always returns true, whatever the tree did.
            TreeSites.RemoveSite(siteId, pseudoRemove);
            return true;
        }

        /// <summary>
        /// Removes the master site: Sets the current site back to its default state,  it will no longer have a master site,
        /// </summary>
        /// <returns></returns>
        public bool RemoveMasterSite()
        {
            string msg = string.Empty;

            try
            {
                StaticApp.App.VmoClient.ManagementServer.Refresh();

                // A master that is already gone counts as success. The user is told and nothing is
                // detached.
                if (StaticApp.App.VmoClient.ManagementServer.MasterSite == null)
                {
                    Utils.ShowMessageOKButton(OemResources.Instance.Manager.ApplicationName,
                        Main.MsgBoxMasterAlreadyRemoved, this);
                    return true;
                }
                msg = Main.MsgBoxRemoveMasterSiteQuestion;
                // The default button is the second one, so pressing Enter does not detach the
                // master site.
                if (DialogResult.Yes == Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, msg, MessageBoxDefaultButton.Button2, this))
                {
                    using (new WaitCursor())
                    {
                        // After detaching, the server and the former master are refreshed before
                        // the tree is redrawn. OnHomeSiteUpdate is raised only after the tree
                        // shows the new state.
                        StaticApp.App.VmoClient.ManagementServer.DetachMasterSite();
                        StaticApp.App.VmoClient.ManagementServer.Refresh();
                        // we need to trigger an update on the master site in order for the MasterSite's child sites property to
                        // be updated.
                        if (StaticApp.App.VmoClient.ManagementServer.MasterSite != null)
                        {
                            StaticApp.App.VmoClient.ManagementServer.MasterSite.Refresh();
                        }
                        TreeSites.UpdateSite(StaticApp.App.VmoClient);

                        OnHomeSiteUpdate?.Invoke(this, new EventArgs());
                        Utils.ShowMessageOKButton(OemResources.Instance.Manager.ApplicationName, Main.MsgBoxMasterSiteRemoved, this);
                        return true;
                    }
                }

            }
            catch (VmoException ex)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Main.MsgBoxRemoveMaster, ex, this);
            }

            return false;
        }

        /// <summary>
        /// Raise a DoUpdate event.
        /// </summary>
        public void DoUpdate()
        {
            OnDoUpdate?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Renames the site.
        /// </summary>
        /// <param name="managementServer">The management server.</param>
        /// <param name="newSiteName">New name of the site.</param>
        /// <returns></returns>
        public bool RenameSite(ManagementServer managementServer, string newSiteName)
        {
            if (managementServer == null)
            {
                throw new ArgumentNullException(nameof(managementServer));
            }

            if (newSiteName == null)
            {
                throw new ArgumentNullException(nameof(newSiteName));
            }

            try
            {
                using (new WaitCursor())
                {
                    // temporarily remove version number in the end of the site name:
                    string displayVersion = new ServerVersion(StaticApp.App.VmoClient.ManagementServer.Version)
                        .DisplayVersion;
                    string versionInfo = string.Format(CultureInfo.CurrentCulture, " - ({0})", displayVersion);
                    if (newSiteName.Contains(versionInfo))
                    {
                        newSiteName = newSiteName.Remove(newSiteName.IndexOf(versionInfo, StringComparison.Ordinal));
                    }
                    // The tree is renamed only after Update succeeds. If Update throws, the tree
                    // keeps the old name.
                    managementServer.Name = newSiteName;
                    managementServer.Update();

                    TreeSites.RenameSite(managementServer.Id.ToString().ToUpperInvariant(), newSiteName);

                    return true;
                }
            }
            catch (VmoUnauthorizedAccessException ex)
            {
                string message = string.Format(CultureInfo.CurrentCulture, Main.MsgBoxAccountMissingPermissions);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, ex, this);
            }
            catch (VmoException ex)
            {
                string message = string.Format(CultureInfo.CurrentCulture, Main.MsgBoxRenameSite, managementServer.Name);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, ex, this);
            }

            return false;
        }

        /// <summary>
        /// Changes the site properties.
        /// </summary>
        /// <returns>true if properties have been changed else false</returns>
        public bool ChangeSiteProperties()
        {
            SiteInfo contextSiteInfo = null;
            try
            {
                contextSiteInfo = ContextSiteNode.Tag as SiteInfo;
                if (contextSiteInfo == null)
                {
                    return false;
                }

                SiteInfo parentSiteInfo = null;
                // The parent node may be absent, as for the home site. The dialog then gets a null
                // parent.
                var parentNode = TreeSites.FindSiteNode(contextSiteInfo.ParentId);
                if (parentNode != null)
                {
                    parentSiteInfo = parentNode.Tag as SiteInfo;
                }

                ISiteConnectionResult siteConnectionResult;

                using (new WaitCursor())
                {
                    // get slave site vmoclient
                    siteConnectionResult = _siteEventHandler.GetSiteConnectionResult(contextSiteInfo.SiteBase, contextSiteInfo.Name);
                    // did connection result in a failure
                    if (siteConnectionResult.IsFail)
                    {
                        if (siteConnectionResult.HighPriorityException?.ExceptionFound != null)
                        {
                            throw siteConnectionResult.HighPriorityException.ExceptionFound;
                        }

                        throw new ConnectionFailureException(contextSiteInfo.Name);
                    }
                }

                IVmoClient vmoClient = siteConnectionResult.VmoClient;

                using (DialogSiteProperties dialog = new DialogSiteProperties())
                {
                    dialog.Init(contextSiteInfo, parentSiteInfo, vmoClient.ManagementServer.MasterSite, false);
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        using (new WaitCursor())
                        {
                            // The address list is replaced entirely by the dialog's list, copied
                            // into new Address objects. Update sends the name, description and
                            // addresses together.
                            vmoClient.ManagementServer.Addresses.Clear();
                            foreach (Address serverAddress in dialog.SiteServerAddresses)
                            {
                                vmoClient.ManagementServer.Addresses.Add(new Address(serverAddress.ServerUrl, serverAddress.AddressType));
                            }
                            vmoClient.ManagementServer.Name = dialog.SiteName;
                            vmoClient.ManagementServer.Description = dialog.SiteDescription;
                            vmoClient.ManagementServer.Update();
                            TreeSites.UpdateSite(vmoClient);
                            if (OnSiteProperties != null)
                            {
                                OnSiteProperties(this, new EventArgs());
                            }
                            return true;
                        }
                    }
                }
            }
            catch(UnsecureConnectionNotAllowedException ex)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex.Message, ex, this);
            }
            catch (ConnectionFailureException ex)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex.Message, ex, this);
            }
            catch (VmoUnauthorizedAccessException ex)
            {
                string message = string.Format(CultureInfo.CurrentCulture, Main.MsgBoxAccountMissingPermissions);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, ex, this);
            }
            catch (VmoException)
            {
                string message = string.Format(CultureInfo.CurrentCulture, Main.MsgBoxChangeSiteProperties, contextSiteInfo.Name);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, this);
            }
            return false;

        }

        #endregion



        /// <summary>
        /// Updates the context node.
        /// </summary>
        /// <param name="siteId">The site id.</param>
        public void UpdateContextNode(string siteId)
        {
            UltraTreeNode n = TreeSites.FindSiteNode(siteId);
            if (n != null)
            {
                // An id that matches no node leaves the context node unchanged.
                ContextSiteNode = n;
            }
        }

        /// <summary>
        /// Updates the home site slave collection.
        /// </summary>
        public void UpdateHomeSiteSlaveCollection()
        {
            UpdateHomeSiteSlaveCollection(StaticApp.App.VmoClient);
        }

        /// <summary>
        /// Updates the home site slave collection.
        /// </summary>
        /// <param name="homeVmoClient">The VMO client associated with the home server.</param>
        /// <returns></returns>
        public void UpdateHomeSiteSlaveCollection(VmoClient homeVmoClient)
        {
            if (homeVmoClient == null)
            {
                throw new ArgumentNullException(nameof(homeVmoClient));
            }

            // Only the caller that raises the counter from zero to one rebuilds the tree. A call
            // that overlaps a running rebuild, from another thread or reentrantly from an event
            // raised below, skips all work and returns. The finally block always lowers the
            // counter again, so a rebuild that throws does not block later updates.
            int UpdateSiteTreeCounter = Interlocked.Increment(ref _updateSiteTreeCounter);
            try
            {
                if (UpdateSiteTreeCounter == 1)
                {
                    Dictionary<string, ChildSite> managementServerChildIdList = new Dictionary<string, ChildSite>();
                    Dictionary<ChildSite, string> managementServerChildSiteList = new Dictionary<ChildSite, string>();

                    homeVmoClient.ManagementServer.Refresh();
                    // Do get the ChildSites first time
                    homeVmoClient.ManagementServer.ChildSites.Refresh(true);

                    if (homeVmoClient.ManagementServer.MasterSite != null)
                    {
                        homeVmoClient.ManagementServer.MasterSite.Refresh();
                    }

                    GetServerSlaveSitesInfo(homeVmoClient.ManagementServer, managementServerChildIdList, managementServerChildSiteList); //this refreshes the tree information
                    Dictionary<string, string> siteCache = TreeSites.GetSitesTree(HomeSiteNode);
                    // The icon is checked before UpdateSite runs. After that call the home node
                    // would already match the server, and OnHomeSiteUpdate would not be raised.
                    if (!TreeSites.HomeSiteIconUpToDate(homeVmoClient.ManagementServer))
                    {
                        OnHomeSiteUpdate?.Invoke(this, new EventArgs());
                    }
                    TreeSites.UpdateSite(homeVmoClient);

                    // Add new slave sites if any
                    foreach (string id in managementServerChildIdList.Keys)
                    {
                        ChildSite slaveSite = managementServerChildIdList[id];
                        string parentId = managementServerChildSiteList[slaveSite];

                        // siteCache maps each id now in the tree to its parent id. It is taken
                        // before any change is made, so sites added in this pass are not checked
                        // again in the removal loop below.
                        if (siteCache.ContainsKey(id))
                        {
                            // Remove site if its parent differs from the current node parent
                            string oldParentId = siteCache[id];
                            var siteInfo = TreeSites.GetSiteInfoFromNode(id);
                            if (siteInfo != null && oldParentId != parentId)
                            {
                                // A site whose parent changed is only removed here, because the
                                // else branch adds only ids missing from the cache. On the next
                                // update the cache no longer holds the id, so the site is added
                                // again under its new parent.
                                TreeSites.RemoveSite(id, false);
                            }
                        }
                        else
                        {
                            TreeSites.AddSlaveSite(parentId, slaveSite, false);
                        }
                    }

                    // Tooltips and states are applied after the additions and before the removals,
                    // so newly added nodes are included.
                    TreeSites.UpdateHomeSlaveSitesInUI(_sitesInformationManager.UpdatedSiteInfo, _sitesInformationManager.ToolTipData);

                    // Remove site if no longer available on the master site
                    foreach (string id in siteCache.Keys)
                    {
                        if (!managementServerChildIdList.ContainsKey(id))
                        {
                            SiteInfo site = TreeSites.GetSiteInfoFromNode(id);
                            // A site no longer reported by the server stays in the tree while its
                            // state is None. Sites with no SiteInfo on their node are
                            // also kept.
                            if (site != null && site.State != SiteTreeState.None)
                            {
                                TreeSites.RemoveSite(id, false);
                            }
                        }
                    }

                    return;
                }
            }
            finally
            {
                Interlocked.Decrement(ref _updateSiteTreeCounter);
            }
        }

        /// <summary> 
        /// Updates a slave site's state.
        /// </summary>
        /// <param name="nodeId">The id of the slave site.</param>
        /// <param name="state">The new state.</param>
        public void UpdateSlaveSiteState(string nodeId, SiteTreeState state)
        {
            TreeSites.UpdateSlaveSiteState(nodeId, state, _sitesInformationManager.ToolTipData);
        }

        /// <summary>
        /// Waits for site removed.
        /// </summary>
        /// <param name="slaveSiteId">The slave site id.</param>
        /// <param name="timeout">The timeout.</param>
        /// <returns></returns>
        public bool WaitForSiteRemoved(string slaveSiteId, int timeout)
        {
            return WaitForSiteRemoved(StaticApp.App.VmoClient.ManagementServer, slaveSiteId, timeout);
        }

        /// <summary>
        /// Waits for site removed.
        /// </summary>
        /// <param name="masterSite">The master site.</param>
        /// <param name="slaveSiteId">The slave site id.</param>
        /// <param name="timeout">The timeout.</param>
        /// <returns></returns>
        public bool WaitForSiteRemoved(ManagementServer masterSite, string slaveSiteId, int timeout)
        {
            // timeout counts one-second steps, and each step sleeps before it checks. For example,
            // a timeout of 5 waits at least five seconds, plus the server round trips, before
            // returning false. A timeout of zero or less returns false without any check. The
            // calling thread is blocked the whole time.
            while (timeout > 0)
            {
                timeout--;
                Thread.Sleep(1000);
                Dictionary<string, ChildSite> managementServerInfo = new Dictionary<string, ChildSite>();
                Dictionary<ChildSite, string> managementServerSlaveSites = new Dictionary<ChildSite, string>();
                GetServerSlaveSitesInfo(masterSite, managementServerInfo, managementServerSlaveSites);
                // slaveSiteId is looked up as given. The keys are upper-case, so a lower-case id
                // is never found and the method reports the site as removed on the first check.
                if (!managementServerInfo.ContainsKey(slaveSiteId))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Waits for SlaveSite to achieve the wanted status.
        /// </summary>
        /// <param name="slaveSiteId">The slave site id.</param>
        /// <param name="siteStatus">The site current connectionState.</param>
        /// <param name="timeout">The timeout.</param>
        /// <returns></returns>
        public bool WaitForSiteStatus(Guid slaveSiteId, SiteTreeState siteStatus, int timeout)
        {
            return WaitForSiteStatus(StaticApp.App.VmoClient.ManagementServer, slaveSiteId, siteStatus, timeout);
        }

        /// <summary>
        /// Waits for site status.
        /// </summary>
        /// <param name="masterSite">The master site.</param>
        /// <param name="slaveSiteId">The slave site id.</param>
        /// <param name="siteStatus">The site current connectionState.</param>
        /// <param name="timeout">The timeout.</param>
        /// <returns></returns>
        public bool WaitForSiteStatus(ManagementServer masterSite, Guid slaveSiteId, SiteTreeState siteStatus,
                                            int timeout)
        {
            while (timeout > 0)
            {
                timeout--;
                Thread.Sleep(1000);
                Dictionary<string, ChildSite> managementServerInfo = new Dictionary<string, ChildSite>();
                Dictionary<ChildSite, string> managementServerSlaveSites = new Dictionary<ChildSite, string>();
                GetServerSlaveSitesInfo(masterSite, managementServerInfo, managementServerSlaveSites);
                // Unlike WaitForSiteRemoved, this method normalizes the id to upper case itself.
                if (managementServerInfo.ContainsKey(slaveSiteId.ToString().ToUpper(CultureInfo.InvariantCulture)))
                {
                    ChildSite site = managementServerInfo[slaveSiteId.ToString().ToUpper(CultureInfo.InvariantCulture)];
                    // Statuses are compared by their numeric values, with the same dependency on
                    // the two enums lining up as in GetSlaveSiteStatus.
                    if ((int)site.ConnectionState == (int)siteStatus)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
