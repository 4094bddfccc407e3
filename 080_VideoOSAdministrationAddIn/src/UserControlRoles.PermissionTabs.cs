/*
 * Builds and drives the permission tabs of the roles editor, one region per area: plugin tabs,
 * matrices, overall security, view groups, sites, user-defined events and video walls. Most areas
 * are split into a Fill...TabConfiguration method, which loads the object tree or activates the
 * setup control, and a Fill...TabSecurity method, which shows the given role's permissions against
 * that content. Selection handlers re-render the settings tree for the newly selected object.
 * Check handlers turn user edits into pending changes in one of four places: matrix rows in the
 * role dataset, per-tab unsaved buffers, the set of changed site ids, or the overall security
 * cache. Flags such as _inMatrixTreeUpdate and _loading are raised around programmatic updates so
 * that those updates are not recorded as user edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.AddIn.PlatformAddIn;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using static VideoOS.Administration.Client.StaticApp;
using VideoOS.Administration.Controls;
using VideoOS.Administration.WpfControls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.Management.VmoClient.Proxy;
using VideoOS.Platform;
using Utils = VideoOS.Common.Controls.Utils;

namespace VideoOS.Administration.AddIn
{
    public partial class UserControlRoles : FrameworkUserControl
    {
        #region DRARIVEL Plugin Tab Handling
        /// <summary>
        /// Adds DRARIVEL Plugin tab if not already added.
        /// </summary>
        /// <param name="pluginDefinition">The DRARIVEL Plugin to add tab for.</param>
        private void AddDrarivelTab(PluginDefinition pluginDefinition)
        {
            //Each tab will be assigned a tab key corresponding to plugin id or shared node id if any
            Guid tabId = pluginDefinition.Id;
            // When a plugin declares both a non-empty shared node id and a shared node name, that
            // node replaces the plugin's own id and name. Plugins with the same shared node
            // therefore map to one tab key and share a single tab.
            string tabName = pluginDefinition.Name;
            if (pluginDefinition.SharedNodeId != Guid.Empty && !string.IsNullOrEmpty(pluginDefinition.SharedNodeName))
            {
                // Also becomes the PluginId of the setup control, so the control is scoped to the
                // shared node rather than to the individual plugin.
                tabId = pluginDefinition.SharedNodeId;
                tabName = pluginDefinition.SharedNodeName;
            }
            // Tab already added ? just return
            if (_drarivelTabKeys.Contains(tabId.ToString()))
            {
                // For example, if two plugins share node S, the first call creates tab "S" and
                // records its key; the second call finds that key and returns here.
                return;
            }

            // Layout stays suspended while the page and its child control are built;
            // ResumeLayout(false) at the end releases it without forcing an immediate layout pass.
            UltraTabPageControl tabPageControl = new UltraTabPageControl();
            tabPageControl.SuspendLayout();
            UserControlPlatformSecuritySetup userControlPlatformSecuritySetup = new UserControlPlatformSecuritySetup();
            userControlPlatformSecuritySetup.PluginId = tabId;
            // The setup control is added as the first control on the page.
            // FillMIPsPluginTabsConfiguration and FillMIPsPluginTabsSecurity read it back as
            // Controls[0].
            tabPageControl.Controls.Add(userControlPlatformSecuritySetup);

            // 
            // userControlPlatformSecuritySetup
            // 
            userControlPlatformSecuritySetup.Dock = DockStyle.Fill;
            // 
            // tabPageControl
            // 
            tabPageControl.Name = tabId.ToString() + "_TabPageControl";
            // Control names are built from the tab id, so each dynamically added tab gets distinct
            // names for its page and its setup control.
            userControlPlatformSecuritySetup.Name = tabId.ToString() + "_PlatformSecuritySetup";
            TabControl.Controls.Add(tabPageControl);
            UltraTab tab = new UltraTab();
            Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();
            appearance.Image = pluginDefinition.Icon;
            appearance.ForceApplyResources = "FontData|";
            tab.Appearance = appearance;
            tab.Key = tabId.ToString();
            // The key is recorded before the tab is added, which keeps _drarivelTabKeys in step
            // with the tabs created by this method. The duplicate check above relies on it.
            _drarivelTabKeys.Add(tab.Key);
            tab.Text = tabName;
            tab.TabPage = tabPageControl;
            tab.ForceApplyResources = "";
            TabControl.Tabs.Add(tab);
            tabPageControl.ResumeLayout(false);
        }
        /// <summary>
        /// Activates the setup control on a dynamically added plugin tab. The tab is located by its
        /// key, the plugin or shared node id.
        /// </summary>
        private static void FillMIPsPluginTabsConfiguration(UltraTab tab)
        {
            // This relies on the setup control being the first control on the page, as AddDrarivelTab
            // adds it.
            UserControlPlatformSecuritySetup platformSecuritySetupControl = tab.TabPage.Controls[0] as UserControlPlatformSecuritySetup;
            platformSecuritySetupControl.Activate();
        }

        /// <summary>
        /// Passes the role to the setup control on a dynamic plugin tab, so the control shows that
        /// role's permissions.
        /// </summary>
        private static void FillMIPsPluginTabsSecurity(Role role, UltraTab tab)
        {
            UserControlPlatformSecuritySetup platformSecuritySetupControl = tab.TabPage.Controls[0] as UserControlPlatformSecuritySetup;
            platformSecuritySetupControl.SetRole(role);
        }

        private void FillMIPsAlarmPluginTabsConfiguration()
        {
            // The fixed content string is assigned before Activate, so the control is already
            // configured for this content when it activates.
            userControlPlatformSecuritySetupDRARIVELAlarm.InternalContent = "DRARIVELAlarm";
            userControlPlatformSecuritySetupDRARIVELAlarm.Activate();
        }

        /// <summary>
        /// Shows the selected role's permissions on the fixed alarm setup control.
        /// </summary>
        private void FillMIPsAlarmPluginTabsSecurity(Role role)
        {
            userControlPlatformSecuritySetupDRARIVELAlarm.SetRole(role);
        }

        private void FillMIPsAccessControlPluginTabsConfiguration()
        {
            // Same pattern as the alarm tab: set the fixed content string first, then activate.
            userControlPlatformSecuritySetupDRARIVELAccessControl.InternalContent = "DRARIVELAccessControl";
            userControlPlatformSecuritySetupDRARIVELAccessControl.Activate();
        }

        private void FillMIPsAccessControlPluginTabsSecurity(Role role)
        {
            userControlPlatformSecuritySetupDRARIVELAccessControl.SetRole(role);
        }

        private void FillMIPsLPRPluginTabsConfiguration()
        {
            // Same pattern as the alarm tab, using this control's own content string.
            userControlPlatformSecuritySetupMIPLPR.InternalContent = "MIPLPR";
            userControlPlatformSecuritySetupMIPLPR.Activate();
        }

        private void FillMIPsLPRPluginTabsSecurity(Role role)
        {
            userControlPlatformSecuritySetupMIPLPR.SetRole(role);
        }

        private void FillMIPsIncidentManagerPluginTabsConfiguration()
        {
            // Same pattern as the alarm tab, using this control's own content string.
            userControlPlatformSecuritySetupDRARIVELIncidentManager.InternalContent = "DRARIVELIncidentManager";
            userControlPlatformSecuritySetupDRARIVELIncidentManager.Activate();
        }

        private void FillMIPsIncidentManagerPluginTabsSecurity(Role role)
        {
            userControlPlatformSecuritySetupDRARIVELIncidentManager.SetRole(role);
        }
        #endregion

        #region Matrix Control

        private void FillMatrixTabConfiguration()
        {
            // Loads the matrix tree from the shared configuration manager. The role-specific check
            // marks come later, from FillMatrixTabSecurity.
            treeMatrix.Load(_configurationManager, false);
        }

        private void FillMatrixTabSecurity(Role role)
        {
            // The current selection is reused when the role changes, so the user stays on the same
            // matrix node.
            if (treeMatrix.SelectedNodes.Count > 0)
            {
                UpdateMatrixBasedOnSelection(treeMatrix.SelectedNodes[0], role);
            }
            else
            {
                // With nothing selected, the first root node is activated and selected, so the
                // settings tree always reflects some matrix node.
                UltraTreeNode node = treeMatrix.Nodes[0];
                treeMatrix.ActiveNode = node;
                node.Selected = true;
                UpdateMatrixBasedOnSelection(node, role);
            }
        }

        private void UpdateMatrixBasedOnSelection(UltraTreeNode treeNode, Role role)
        {
            if (treeNode != null)
            {
                UpdateCheckMarksBasedOnMatrixSelection(treeNode, role);
            }
        }

        private void UpdateCheckMarksBasedOnMatrixSelection(UltraTreeNode treeNode, Role role)
        {
            // A null type means the node does not map to a matrix type that has security
            // attributes. The settings tree is then emptied and its Tag cleared.
            string type = null;
            if (treeNode != null)
                type = treeMatrix.GetType(treeNode);

            if (type == null)
            {
                treeMatrixSettings.Nodes.Clear();
                treeMatrixSettings.Tag = null;
                return;
            }
            List<MatrixView> matrices = treeMatrix.GetMatrixList(treeNode);
            // A node with no matrices beneath it (for example an empty folder) leaves the settings
            // tree empty. Any checkbox there would have no rows to write.
            if (matrices.Count == 0)
            {
                treeMatrixSettings.Nodes.Clear();
                treeMatrixSettings.Tag = null;
                return;
            }
            // Raised while the attribute tree is rebuilt and check marks are set, so
            // treeMatrixSettings_AfterCheck ignores those programmatic changes and writes no rows.
            _inMatrixTreeUpdate = true;

            ReloadMatrixSecurity(treeMatrixSettings, type);
            RenderCheckMarks(matrices, role.Id);

            _inMatrixTreeUpdate = false;
        }

        private void ReloadMatrixSecurity(UltraTree tree, string type)
        {
            // Cleared before refilling, so only the attribute items of the current type remain in
            // the active list.
            _activeMatrixSecurityItems.Clear();
            FillSecurityAttributeTree(SecurityManagerByRole, tree, type, _activeMatrixSecurityItems);
            // The type is stored in the tree's Tag, so the tree records which matrix type it
            // currently shows.
            tree.Tag = type;
        }

        private void treeMatrix_AfterSelect(object sender, SelectEventArgs e)
        {
            // An empty selection, such as a deselect, leaves the settings tree unchanged.
            if (e.NewSelections.Count == 0)
                return;
            UpdateCheckMarksBasedOnMatrixSelection(e.NewSelections[0], SelectedRole);
        }

        private void treeMatrixSettings_BeforeCheck(object sender, BeforeCheckEventArgs e)
        {
            // A user click never leaves a box indeterminate; it is turned into unchecked. Only
            // code that sets _machineChecking can produce the mixed state.
            if (!_machineChecking)
            {
                if (e.NewValue == CheckState.Indeterminate)
                {
                    e.NewValue = CheckState.Unchecked;
                }
            }
        }

        private void treeMatrixSettings_AfterCheck(object sender, NodeEventArgs e)
        {
            // Ignores check changes made while UpdateCheckMarksBasedOnMatrixSelection renders the
            // role's current permissions.
            if (_inMatrixTreeUpdate)
            {
                return;
            }
            // Only attribute nodes carry a DataRowView in their Tag. Other nodes, such as grouping
            // nodes, are ignored.
            if (e.TreeNode.Tag is DataRowView)
            {
                string id = (string)((DataRowView)e.TreeNode.Tag)["SecurityAttributeID"];
                if (treeMatrix.SelectedNodes.Count > 0)
                {
                    List<MatrixView> matrices = treeMatrix.GetMatrixList(treeMatrix.SelectedNodes[0]);
                    // One attribute checkbox covers every matrix under the selected tree node. For
                    // example, a folder holding matrices A and B yields two rows to add or delete.
                    if (matrices.Count == 0)
                        return;

                    // Unchecking removes the permission row for each matrix whose key (attribute,
                    // role, matrix) exists. Matrices without a row are skipped.
                    if (e.TreeNode.CheckedState == CheckState.Unchecked)
                    {
                        foreach (MatrixView view in matrices)
                        {
                            DataRow row = SecurityManagerByRole.DataSet.SecurityPermissionsMatrix.FindBySecurityAttributeIDIDRoleIDMatrix(id, SelectedRole.Id.ToString(),
                                                                                                                          view.IDMatrix.ToString());
                            if (row != null)
                            {
                                row.Delete();
                            }
                        }
                        // The role is marked dirty after the loop, even when no row was found to
                        // delete.
                        SetDirty();
                    }
                    else if (e.TreeNode.CheckedState == CheckState.Checked)
                    {
                        foreach (MatrixView view in matrices)
                        {
                            DataRow row = SecurityManagerByRole.DataSet.SecurityPermissionsMatrix.FindBySecurityAttributeIDIDRoleIDMatrix(id, SelectedRole.Id.ToString(),
                                                                                                                          view.IDMatrix.ToString());
                            // The lookup first prevents a duplicate key, because a matrix may
                            // already hold the row. Only missing rows are added.
                            if (row == null)
                            {
                                // Each new row is stamped with the current UTC time and stores
                                // "True" as its value.
                                SecurityManagerByRole.DataSet.SecurityPermissionsMatrix.AddSecurityPermissionsMatrixRow(DateTime.UtcNow, id,
                                    SelectedRole.Id.ToString(), view.IDMatrix.ToString(), "True");
                            }
                        }
                        SetDirty();
                    }
                }
            }
        }
        #endregion

        #region Overall Security
        private void FillOverallTabSecurity(bool isRefreshing)
        {
            // _loading suppresses OnOverallSecurityPropertyChanged and OnNamespaceChanged while
            // the control is filled. Otherwise initialization would mark the role dirty or ask to
            // save.
            _loading = true;
            // A refresh re-reads the existing control. First-time use initializes it with the
            // cache, the shared image list and the plugin icons.
            if (isRefreshing)
                permissionControl.Refresh();
            else
                permissionControl.Initialize(OverallSecurityCache, StaticApp.App.ImageList, DRARIVELAdminRights.GetDrarivelIcons());
            _loading = false;
        }

        private void OnOverallSecurityPropertyChanged(object sender, EventArgs e)
        {
            // Changes raised during FillOverallTabSecurity are not user edits and do not mark the
            // role dirty.
            if (_loading)
                return;
            SetDirty();
        }

        private void OnNamespaceChanged(object sender, CancelEventArgs e)
        {
            if (_loading)
                return;
            // Moving to another namespace asks whether pending changes may be saved. A false
            // result cancels the move, and the user stays on the current namespace.
            if (!SaveChangesOk())
                e.Cancel = true;
        }

        private SecurityCache OverallSecurityCache
        {
            get
            {
                // The cached instance is reused across roles. Each access points it at the
                // currently selected role before it is returned.
                if (_overallSecurityCache != null)
                {
                    _overallSecurityCache.CurrentRoleId = SelectedRole.Id.ToString();
                }
                if (_overallSecurityCache == null)
                {
                    // Created lazily on first access with the security proxy from the server
                    // connection, the selected role id and the plugin resources. The
                    // PropertyChanged handler is attached once, at creation.
                    _overallSecurityCache = new SecurityCache(StaticApp.App.VmoClient.ServerConnection.GetClientProxy<SecurityProxy>(), SelectedRole.Id.ToString(), DRARIVELAdminRights.GetDrarivelResources());
                    _overallSecurityCache.PropertyChanged += OnOverallSecurityPropertyChanged;
                }
                return _overallSecurityCache;
            }
        }
        private bool SaveOverallSecurity()
        {
            WarningElement[] warnings;
            // Warnings are shown only when the save succeeds; a failed save returns false without
            // showing them.
            bool ret = OverallSecurityCache.Save(out warnings);
            if (ret && warnings != null)
            {
                string text = string.Empty;
                foreach (WarningElement wel in warnings)
                {
                    // Appends one line per warning in the form "namespace - action". For example,
                    // two warnings give "N1 - A1" and "N2 - A2" on separate lines, which are then
                    // inserted into the warning resource text.
                    text = string.Format(CultureInfo.CurrentCulture, "{0}{1} - {2}{3}", text, wel.NamespaceDisplayName, wel.ActionDisplayName, Environment.NewLine);
                }
                string message = string.Format(CultureInfo.CurrentCulture, AddInResources.SecuritySetupWarning, text);
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, message, this);
            }
            return ret;
        }

        #endregion

        #region ViewGroup Control
        private void FillViewGroupTabConfiguration()
        {
            // Loads the view group tree only; the role's check marks are drawn by
            // FillViewGroupTabSecurity.
            treeViewGroups.Load(false);
        }

        private void FillViewGroupTabSecurity(Role role)
        {
            // A null node, meaning nothing selected, makes
            // UpdateCheckMarksBasedOnViewGroupSelection clear the settings tree.
            if (treeViewGroups.SelectedNodes.Count > 0)
                UpdateCheckMarksBasedOnViewGroupSelection(treeViewGroups.SelectedNodes[0] as ViewGroupsTreeNodeBase, role);
            else
                UpdateCheckMarksBasedOnViewGroupSelection(null, role);
        }

        private void UpdateCheckMarksBasedOnViewGroupSelection(ViewGroupsTreeNodeBase treeNode, Role role)
        {
            // With the tree hidden the method returns at once, leaving the settings tree as it
            // was.
            if (!treeViewGroups.Visible)
                return;
            
            if (treeNode == null)
            {
                treeViewGroupSettings.Nodes.Clear();
                treeViewGroupSettings.Tag = null;
                return;
            }
            // ReloadVmoPermissions fills this buffer with the permission nodes it builds, keyed by
            // string. RenderCheckMarks then uses it to find the node to check for each permission.
            Dictionary<string, UltraTreeNode> buffer = new Dictionary<string, UltraTreeNode>();
            // Raised while the permission nodes are rebuilt and checked, so
            // treeViewGroupSettings_AfterCheck does not record them as user edits.
            _inViewGroupTreeUpdate = true;

            ReloadVmoPermissions(treeViewGroupSettings, treeNode, buffer);
            // The root node has no object of its own, so its permissions are shown against the
            // management server. This is the same object that treeViewGroupSettings_AfterCheck
            // writes to.
            if (treeNode is ViewGroupsTreeRootNode)
            {
                // _unsavedViewGroupData is passed together with the Allow action type and the
                // role.
                RenderCheckMarks(StaticApp.App.VmoClient.ManagementServer, buffer, _unsavedViewGroupData, CheckBoxActionType.Allow, role);
            }
            else
            {
                RenderCheckMarks(treeNode.VmoObject, buffer, _unsavedViewGroupData, CheckBoxActionType.Allow, role);
            }
            _inViewGroupTreeUpdate = false;
        }

        private void treeViewGroups_AfterSelect(object sender, SelectEventArgs e)
        {
            if (e.NewSelections.Count == 0)
                return;
            UpdateCheckMarksBasedOnViewGroupSelection(e.NewSelections[0] as ViewGroupsTreeNodeBase, SelectedRole);
        }

        private void treeViewGroupSettings_BeforeCheck(object sender, BeforeCheckEventArgs e)
        {
            // Same rule as the matrix settings tree: a user click cannot produce an indeterminate
            // state.
            if (!_machineChecking)
            {
                if (e.NewValue == CheckState.Indeterminate)
                {
                    e.NewValue = CheckState.Unchecked;
                }
            }
        }

        private void treeViewGroupSettings_AfterCheck(object sender, NodeEventArgs e)
        {
            if (_inViewGroupTreeUpdate)
                return;
            if (treeViewGroups.SelectedNodes.Count == 0)
                return;
            VmoObject selectedObject = null;
            // The target object is chosen as in UpdateCheckMarksBasedOnViewGroupSelection: the
            // management server for the root node, otherwise the node's own object.
            if (treeViewGroups.SelectedNodes[0] is ViewGroupsTreeRootNode)
                selectedObject = StaticApp.App.VmoClient.ManagementServer;
            else
                selectedObject = (treeViewGroups.SelectedNodes[0] as ViewGroupsTreeNodeBase).VmoObject;
            // The edit goes into _unsavedViewGroupData rather than straight to the server.
            if (selectedObject != null)
                SaveChangesToLocalBuffer(selectedObject, _unsavedViewGroupData, e.TreeNode);
        }

        #endregion

        #region SiteEnterprise

        /// <summary>
        /// Fills data for the Sites and enterprise server tree in the Site Enterprise tab
        /// </summary>
        private void FillSiteEnterpriseTabConfiguration()
        {
            // The management server and its child sites are refreshed before the tree is built.
            // The tree is loaded from the refreshed ManagementServer object.
            StaticApp.App.VmoClient.ManagementServer.Refresh();
            StaticApp.App.VmoClient.ManagementServer.ChildSites.Refresh(true);
            treeSitesAndEnterpriseServers.Load(_configurationManager, ImageList, StaticApp.App.VmoClient.ManagementServer);
        }

        private void FillSiteEnterpriseTabSecurity(Role role)
        {
            bool overallSecuritySet = false;
            // The tree is disabled when overall security for the Site namespace already decides
            // GENERIC_READ. Any explicit allow or deny counts; an unset action leaves the tree
            // editable.
            SecurityPermissionCacheElement[] cElems = OverallSecurityCache.GetOverallSecurityPermissions(SecurityNamespaceIdentifier.Site.ToString()); 
            if (cElems != null)
            {
                SecurityPermissionCacheElement elem = cElems.FirstOrDefault(f => f.ActionId.Equals("GENERIC_READ"));
                if (elem != null)
                {
                    if (elem.IsAllowed || elem.IsDenied)
                    {
                        // The GENERIC_READ permission has been set
                        overallSecuritySet = true;
                    }
                }
            }
            // The flag is computed once and applied to every site node in one pass.
            ApplyChangesToTreeSitesAndEnterpriseServers(role, overallSecuritySet);
        }

        private void ApplyChangesToTreeSitesAndEnterpriseServers(Role role, bool overallSecuritySet)
        {
            // Without a sites root node there is nothing to update, so the method returns before
            // BeginUpdate.
            if (treeSitesAndEnterpriseServers.SitesRootNode == null)
                return;
            treeSitesAndEnterpriseServers.BeginUpdate();
            // Prevents treeSitesAndEnterpriseServers_AfterCheck from recording the check states
            // set during this pass as permission changes.
            _inSiteTreeUpdate = true;
            ApplyChangesToSubTreeSitesAndEnterpriseServers(treeSitesAndEnterpriseServers.SitesRootNode, role, overallSecuritySet);
            _inSiteTreeUpdate = false;
            treeSitesAndEnterpriseServers.EndUpdate();
        }

        private void ApplyChangesToSubTreeSitesAndEnterpriseServers(UltraTreeNode parentNode, Role role, bool overallSecuritySet)
        {
            foreach (UltraTreeNode node in parentNode.Nodes)
            {
                // Nodes without a ChildSite in Tag are skipped, and so is their subtree, because
                // the recursion happens only inside this branch.
                ChildSite childSite = (ChildSite)node.Tag;
                if (childSite != null)
                {

                    // Find security + enable/disable nodes
                    SitePermissionSet ps = null;
                    string Username = role.DomainAccountName;
                    try
                    {
                        // Reads the effective permissions of the role's domain account on this
                        // site.
                        ps = childSite.EffectivePermissions(Username);
                    }
                    catch (VmoException)
                    {
                        // The current user might not be allowed to read site permissions
                    }
                    // If the read fails or returns null, the node keeps its existing check state.
                    if (ps != null)
                    {
                        // Only the Read permission drives the checkbox. For example, a site where
                        // the role can read appears checked.
                        if (ps.Read)
                            node.CheckedState = CheckState.Checked;
                        else
                            node.CheckedState = CheckState.Unchecked;
                    }
                    // Children are handled before this node is enabled or disabled.
                    if (node.Nodes.Count > 0)
                        ApplyChangesToSubTreeSitesAndEnterpriseServers(node, role, overallSecuritySet);

                    // Every ChildSite node receives the same enabled state.
                    node.Enabled = !overallSecuritySet; // Disable if the GENERIC_READ permission been set in Overall security
                }
            }
        }

        private void treeSitesAndEnterpriseServers_AfterSelect(object sender, SelectEventArgs e)
        {
        }

        private void treeSitesAndEnterpriseServers_AfterCheck(object sender, NodeEventArgs e)
        {
            // The flag also blocks re-entry: the parent and child updates below would otherwise
            // raise AfterCheck again.
            if (_inSiteTreeUpdate)
                return;
            _inSiteTreeUpdate = true;

            treeSitesAndEnterpriseServers.BeginUpdate();

            UltraTreeNode node = e.TreeNode;
            CheckState checkState = node.CheckedState;

            // Update security
            UpdateSitePermissionChanges(node);

            if (checkState == CheckState.Checked)
            {
                // Should check parent nodes
                while (node.NodeStyleResolved == NodeStyle.CheckBox)
                {
                    node = node.Parent;
                    // Already-checked parents are not recorded again, which would otherwise toggle
                    // them back out of _changedSitesPermission.
                    if (node.CheckedState != CheckState.Checked)
                    {
                        // Prepare change update
                        UpdateSitePermissionChanges(node);
                        node.CheckedState = CheckState.Checked;
                    }
                    // Else: parent is already checked
                }
            }
            else if (checkState == CheckState.Unchecked)
            {
                // Unchecking a site clears its whole subtree, because a child site stays checked
                // only while its parent is.
                SiteAndEnterpriseTreeUncheckChildNodes(node);
            }

            _inSiteTreeUpdate = false;

            treeSitesAndEnterpriseServers.EndUpdate();
        }

        private void SiteAndEnterpriseTreeUncheckChildNodes(UltraTreeNode node)
        {
            foreach (UltraTreeNode childNode in node.Nodes)
            {
                // Update child node as well
                if (childNode.CheckedState != CheckState.Unchecked)
                {
                    // Prepare change update
                    UpdateSitePermissionChanges(childNode);
                    childNode.CheckedState = CheckState.Unchecked;
                }

                // Update child childnodes
                if (childNode.Nodes.Count > 0)
                    SiteAndEnterpriseTreeUncheckChildNodes(childNode);

            }
        }

        private void UpdateSitePermissionChanges(UltraTreeNode node)
        {
            if (node == null)
                return;
            // Only site nodes are tracked. Other nodes, such as the parent reached by the climb in
            // treeSitesAndEnterpriseServers_AfterCheck, are ignored here.
            if (!(node.Tag is ChildSite))
                return;
            // Site node keys must parse as Guids; the key is the site id.
            Guid siteId = new Guid(node.Key);
            // Membership in the set flips on each change. Checking and then unchecking the same
            // site removes it again, so the set holds only sites whose state differs from the
            // loaded one.
            if (_changedSitesPermission.Contains(siteId))
            {
                // Toggle old change
                _changedSitesPermission.Remove(siteId);
            }
            else
            {
                _changedSitesPermission.Add(siteId);
                // SetDirty is called only when a site enters the set. Removing it does not clear
                // the dirty state.
                SetDirty();
            }
        }


        private void enterpriseServerPropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            SetDirty();
        }
        #endregion

        #region User Defined Event   
        /// <summary>
        /// Fills data for the user defined event tab
        /// </summary>
        private void FillUserDefinedEventTabConfiguration()
        {
            // Event definitions are refreshed from the server before the tree is loaded from them.
            StaticApp.App.VmoClient.ManagementServer.UserDefinedEvents.Refresh(true);
            treeUserDefinedEvents.Load(false);
        }

        private void FillUserDefinedEventTabSecurity(Role role)
        {
            // As with view groups, no selection passes null and empties the permissions tree.
            if (treeUserDefinedEvents.SelectedNodes.Count > 0)
                UpdateCheckMarksBasedOnUserDefinedEventSelection(treeUserDefinedEvents.SelectedNodes[0] as UserDefinedEventTreeNodeBase, role);
            else
                UpdateCheckMarksBasedOnUserDefinedEventSelection(null, role);
        }

        private void UpdateCheckMarksBasedOnUserDefinedEventSelection(UserDefinedEventTreeNodeBase treeNode, Role role)
        {
            if (!treeUserDefinedEvents.Visible)
                return;

            // Unlike the view group and video wall tabs, the root node has no object of its own
            // here. Selecting it empties the permissions tree instead of using the management
            // server.
            if (treeNode == null || treeNode is UserDefinedEventTreeRootNode)
            {
                treeUserDefinedEventPermissions.Nodes.Clear();
                treeUserDefinedEventPermissions.Tag = null;
                return;
            }
            Dictionary<string, UltraTreeNode> buffer = new Dictionary<string, UltraTreeNode>();
            // Raised so treeUserDefinedEventPermissions_AfterCheck ignores the check marks set
            // while rendering.
            _inUserDefinedEventTreeUpdate = true;

            ReloadVmoPermissions(treeUserDefinedEventPermissions, treeNode, buffer);
            
            // Same rendering as for view groups, but against _unsavedUserDefinedEventData.
            RenderCheckMarks(treeNode.VmoObject, buffer, _unsavedUserDefinedEventData, CheckBoxActionType.Allow, role);

            _inUserDefinedEventTreeUpdate = false;

        }

        private void treeUserDefinedEvents_AfterSelect(object sender, SelectEventArgs e)
        {
            if (e.NewSelections.Count == 0)
                return;
            UpdateCheckMarksBasedOnUserDefinedEventSelection(e.NewSelections[0] as UserDefinedEventTreeNodeBase, SelectedRole);
        }

        private void treeUserDefinedEventPermissions_AfterActivate(object sender, NodeEventArgs e)
        {
            // Activation is handled by the shared TreeSettingsAfterActivate helper, as in the
            // video wall settings tree.
            TreeSettingsAfterActivate(e.TreeNode);
        }

        private void treeUserDefinedEventPermissions_AfterCheck(object sender, NodeEventArgs e)
        {
            if (_inUserDefinedEventTreeUpdate)
                return;
            if (treeUserDefinedEvents.SelectedNodes.Count == 0)
                return;
            // Matches the rendering rule: the root node shows no permissions, so no edit can come
            // from it.
            if (treeUserDefinedEvents.SelectedNodes[0] is UserDefinedEventTreeRootNode)  // Not applicable for Root nodes
                return;
            VmoObject selectedObject = (treeUserDefinedEvents.SelectedNodes[0] as UserDefinedEventTreeNodeBase).VmoObject;
            // The edit is stored in _unsavedUserDefinedEventData until the role is saved.
            if (selectedObject != null)
                SaveChangesToLocalBuffer(selectedObject, _unsavedUserDefinedEventData, e.TreeNode);
        }


        #endregion

        #region VideoWall

        /// <summary>
        /// Fills data for the video wall tree in the VideoWall tab
        /// </summary>
        private void FillVideoWallTabConfiguration()
        {
            try
            {
                // _unsavedVideoWallData is cleared only after the tree loads without exception.
                treeVideoWalls.Load(VideoOS.Administration.Controls.VideoWallTree.LoadHierarchy.VideoWalls, false);
                // Reloading discards all pending video wall edits, so check marks rendered
                // afterwards start from a clean buffer.
                _unsavedVideoWallData.Clear();
            }
            catch (FeatureNotInstalledException)
            {
                // Hide tab if no VideoWall support.
                TabControl.Tabs["VideoWall"].Visible = false;
                treeVideoWalls.Nodes.Clear();
            }
        }

        private void FillVideoWallTabSecurity(Role role)
        {
            // No selection passes null to UpdateCheckMarksBasedOnVideoWallSelection.
            if (treeVideoWalls.SelectedNodes.Count > 0)
                UpdateCheckMarksBasedOnVideoWallSelection(treeVideoWalls.SelectedNodes[0] as VideoWallTreeNodeBase, role);
            else
                UpdateCheckMarksBasedOnVideoWallSelection(null, role);
        }

        private void treeVideoWalls_AfterSelect(object sender, SelectEventArgs e)
        {
            // An empty selection leaves the settings tree as it is.
            if (e.NewSelections.Count == 0)
                return;
            UpdateCheckMarksBasedOnVideoWallSelection(e.NewSelections[0] as VideoWallTreeNodeBase, SelectedRole);
        }

        private void treeVideoWallSettings_AfterActivate(object sender, NodeEventArgs e)
        {
            TreeSettingsAfterActivate(e.TreeNode);
        }

        private void treeVideoWallSettings_AfterCheck(object sender, NodeEventArgs e)
        {
            // Skips check changes while the _inVideoWallTreeUpdate flag is raised.
            if (_inVideoWallTreeUpdate)
                return;
            if (treeVideoWalls.SelectedNodes.Count == 0)
                return;
            VmoObject selectedObject = null;
            // Same mapping as the view group tab: the root node stands for the management server,
            // and any other node for its own object.
            if (treeVideoWalls.SelectedNodes[0] is VideoWallTreeRootNode)
                selectedObject = StaticApp.App.VmoClient.ManagementServer;
            else
                selectedObject = (treeVideoWalls.SelectedNodes[0] as VideoWallTreeNodeBase).VmoObject;
            // The edit is kept in _unsavedVideoWallData until the role is saved.
            if (selectedObject != null)
                SaveChangesToLocalBuffer(selectedObject, _unsavedVideoWallData, e.TreeNode);
        }
        #endregion
    }
}
