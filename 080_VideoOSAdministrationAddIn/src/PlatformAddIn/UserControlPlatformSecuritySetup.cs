/*
 * Builds a role's security page from two trees: a WinForms TreeView on the left lists plugin
 * definitions, their item nodes and their items, and an UltraTree on the right lists checkbox
 * security actions for the selected left node. FillContent keeps only the plugin definitions that
 * match the InternalContent key (and PluginId in "DRARIVEL" mode), merges those that share a node
 * id into one folder, and adds only item nodes that carry security actions somewhere beneath them.
 * Deeper levels are loaded on BeforeExpand through "..." placeholder nodes. Selecting a node
 * stores its ItemNodeTag and parent node, and FillTreeViewActions then reads the role's permitted,
 * overall and denied actions to set each checkbox. Ticking a box writes through
 * SetPermittedAction. SetRole supplies the role id and the security cache that action filling
 * reads, and FillContent reads InternalContent and PluginId, so those values are set before
 * Activate.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Management.VmoClient;
using VideoOS.Management.VmoClient.Proxy;

using Infragistics.Win.UltraWinTree;

using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Administration.WpfControls;

namespace VideoOS.Administration.AddIn.PlatformAddIn
{
    /// <summary>
    /// Shows the security actions of the integrated plugins and their items for a role, in the same tree layout as devices.
    /// </summary>
    public class UserControlPlatformSecuritySetup : UserControl
    {
        /// <summary>
        /// Role id as a string, assigned in SetRole and passed as the subject to every
        /// SecurityAccess call in this class; it stays empty until a non-null role arrives.
        /// </summary>
        private string _testsid = "";

        /// <summary>
        /// Picks which plugins FillContent includes and which label pair is shown. In the default
        /// "DRARIVEL" mode, PluginId narrows the set further.
        /// </summary>
        private string _internalContentId = "DRARIVEL";

        /// <summary>
        /// Plugin ids accepted in "DRARIVELAlarm" mode.
        /// </summary>
        private Collection<Guid> _DRARIVELAlarmIds = new Collection<Guid> { PlatformPluginLoad.EventServerId };

        private System.ComponentModel.IContainer components = null;
        private TreeView treeViewItems;
        private UltraTree treeViewActions;
        /// <summary>
        /// Gives treeViewActions its checkbox nodes in ascending sort order; Dispose releases it
        /// explicitly.
        /// </summary>
        private Override _override2;
        private Label label2DRARIVEL;
        private Label labelDRARIVEL;
        private Label labelSelectedItem;
        private Label labelDRARIVELAlarm;
        private Label label2DRARIVELAlarm;
        private Label labelDRARIVELAccessControl;
        private Label label2DRARIVELAccessControl;
        private Label label2MIPLPR;
        private Label labelMIPLPR;
        private Label labelDRARIVELIncidentManager;
        private Label label2DRARIVELIncidentManager;
        private Label labelDRARIVELHealthcare;
        private Label label2DRARIVELHealthcare;

        public UserControlPlatformSecuritySetup()
        {
            InitializeComponent();
            // The size is set before the list is attached, so every icon added later is scaled to
            // 16x16.
            imageList.ImageSize = new System.Drawing.Size(16, 16);
            treeViewItems.ImageList = imageList;
        }

        /// <summary>
        /// Next free index into imageList. Each Images.Add is paired with one nextIx++, so a node's
        /// ImageIndex equals the position of the icon added for it. Neither is reset on refill, so
        /// both keep growing in step.
        /// </summary>
        private int nextIx = 0;
        private readonly ImageList imageList = new ImageList();

        private Role _role = null;
        /// <summary>
        /// Parent tree node and tag of the last selection, kept so SetRole can rebuild the action
        /// tree for a new role and OnAfterCheck knows what to write to.
        /// </summary>
        private TreeNode _parentNode = null;
        private ItemNodeTag _selectedTag = null;
        /// <summary>
        /// Built per role in SetRole; FillTreeViewActions reads denied permissions from it.
        /// </summary>
        private SecurityCache _overallSecurityCache;

        private Guid _pluginId;

        /// <summary>
        /// Shows exactly the label pair whose name matches the key and hides the others; an unknown
        /// key hides all of them. For example, "MIPLPR" shows only labelMIPLPR and label2MIPLPR.
        /// </summary>
        internal string InternalContent
        {
            set
            {
                _internalContentId = value;
                labelDRARIVELAlarm.Visible = _internalContentId == "DRARIVELAlarm";
                label2DRARIVELAlarm.Visible = _internalContentId == "DRARIVELAlarm";

                labelDRARIVELAccessControl.Visible = _internalContentId == "DRARIVELAccessControl";
                label2DRARIVELAccessControl.Visible = _internalContentId == "DRARIVELAccessControl";

                labelMIPLPR.Visible = _internalContentId == "MIPLPR";
                label2MIPLPR.Visible = _internalContentId == "MIPLPR";

                labelDRARIVELIncidentManager.Visible = _internalContentId == "DRARIVELIncidentManager";
                label2DRARIVELIncidentManager.Visible = _internalContentId == "DRARIVELIncidentManager";

                labelDRARIVELHealthcare.Visible = _internalContentId == "DRARIVELHealthcare";
                label2DRARIVELHealthcare.Visible = _internalContentId == "DRARIVELHealthcare";

                labelDRARIVEL.Visible = _internalContentId == "DRARIVEL";
                label2DRARIVEL.Visible = _internalContentId == "DRARIVEL";
            }
        }

        /// <summary>
        /// Read only in "DRARIVEL" mode, where it is matched against each plugin's Id or
        /// SharedNodeId.
        /// </summary>
        internal Guid PluginId
        {
            set
            {
                _pluginId = value;
            }
        }

        /// <summary>
        /// A null role is ignored and the previous role stays in effect. Otherwise the id and cache
        /// are replaced, and if a node is selected, the action tree is rebuilt so its checkboxes
        /// reflect the new role.
        /// </summary>
        internal void SetRole(Role role)
        {
            if (role != null)
            {
                _testsid = role.Id.ToString();

                _role = role;
                // The cache is created for this role's id over the security proxy and the
                // resources from GetDrarivelResources; it supplies the denied lists in
                // FillTreeViewActions.
                _overallSecurityCache = new SecurityCache(StaticApp.App.VmoClient.ServerConnection.GetClientProxy<SecurityProxy>(), _role.Id.ToString(),
                    DRARIVELAdminRights.GetDrarivelResources());

                if (_selectedTag != null)
                {
                    treeViewActions.Nodes.Clear();
                    FillTreeViewActions(_parentNode);
                }
            }
        }

        /// <summary>
        /// Called when page is about to be displayed
        /// </summary>
        internal void Activate()
        {
            FillContent();
        }

        /// <summary>
        /// Called when page is no longer displayed
        /// </summary>
        internal void Clear()
        {
            // Only the left tree is emptied; the action tree, _selectedTag and imageList keep
            // their contents.
            treeViewItems.Nodes.Clear();
        }

        /// <summary>
        /// Fill in the tree with the necessary items.
        /// </summary>
        internal void FillContent()
        {
            // Folder nodes keyed by shared node id (or plugin id), so plugins that share a node
            // are merged under one folder.
            Hashtable nodes = new Hashtable();
            treeViewItems.Nodes.Clear();
            if (EnvironmentManager.Instance != null)
            {
                // try to load all the Integrations (see PlatformPluginLoad.cs) into a reusable folder node in the tree of roles:
                foreach (var pluginDefinition in EnvironmentManager.Instance.AllPluginDefinitions)
                {
                    // Definitions with neither item nodes nor security actions are skipped
                    // outright.
                    if ((pluginDefinition.ItemNodes != null && pluginDefinition.ItemNodes.Count > 0) ||
                        (pluginDefinition.SecurityActions != null && pluginDefinition.SecurityActions.Count > 0))
                    {
                        // Each test below compares the same key to a different literal, so at most
                        // one can set include; an unrecognised key leaves it false and every
                        // plugin is skipped.
                        bool include = false;
                        if (_internalContentId == "DRARIVELAlarm")
                        {
                            // only load the Alarm "integration"
                            include = _DRARIVELAlarmIds.Contains(pluginDefinition.Id);
                        }
                        if (_internalContentId == "DRARIVELAccessControl")
                        {
                            // only load the Access "integration"
                            include = PlatformPluginLoad.AccessControlPluginId.Equals(pluginDefinition.Id);
                        }
                        if (_internalContentId == "MIPLPR")
                        {
                            // only load the LPR "integration"
                            include = PlatformPluginLoad.LPRPluginId.Equals(pluginDefinition.Id);
                        }
                        if (_internalContentId == "DRARIVELIncidentManager")
                        {
                            // only load the Incident Manager "integration"
                            include = VideoOS.IM.Common.GlobalDefinitions.Utilities.Constants.IncidentManagerPluginId.Equals(pluginDefinition.Id);
                        }
                        if (_internalContentId == "DRARIVELHealthcare")
                        {
                            // only load the Healthcare "integration"
                            include = PlatformPluginLoad.HealthcarePluginId.Equals(pluginDefinition.Id);
                        }
                        // Example: when _pluginId is a master plugin's id, that plugin matches on
                        // Id and its sub plugins match on SharedNodeId, so all of them land in one
                        // folder.
                        if (_internalContentId == "DRARIVEL")
                        {
                            // only load the DRARIVEL "integration", if this is the "master" or a "sub" plugin select it
                            include = _pluginId == pluginDefinition.Id || _pluginId == pluginDefinition.SharedNodeId;
                        }
                        if (!include)
                        {
                            continue;
                        }

                        // Example: two plugins with the same non-empty SharedNodeId produce the
                        // same key, so the second reuses the first's folder.
                        string key = pluginDefinition.SharedNodeId == Guid.Empty ? pluginDefinition.Id.ToString() : pluginDefinition.SharedNodeId.ToString();

                        // Returns an empty list for a null input, so the Count test below is safe.
                        List<ItemNode> authorizationItemNodes = AuthorizationItems(pluginDefinition.ItemNodes);

                        ItemNodeTag pluginItemNodeTag = null;
                        // Only plugins with their own actions get a folder tag. An untagged folder
                        // shows nothing on selection. ChildFilled is true so the expand handler
                        // does not clear the item nodes added under the folder.
                        if (pluginDefinition.SecurityActions != null && pluginDefinition.SecurityActions.Count > 0)
                        {
                            // needed when actions are populated later
                            pluginItemNodeTag = new ItemNodeTag
                            {
                                ItemNode = null,
                                ChildFilled = true,
                                Parent = null,
                                PluginDefinition = pluginDefinition
                            };
                        }
                        if (authorizationItemNodes.Count > 0 || pluginItemNodeTag != null)
                        {
                            // The Hashtable indexer yields null for a missing key, which signals
                            // that a new folder is needed.
                            EnableDisableTreeNode pluginTree = (EnableDisableTreeNode)nodes[key];

                            if (pluginTree == null)
                            {
                                // SharedNodeName is preferred so merged plugins show one group
                                // name.
                                pluginTree = new EnableDisableTreeNode(string.IsNullOrEmpty(pluginDefinition.SharedNodeName) ? pluginDefinition.Name : pluginDefinition.SharedNodeName);

                                imageList.Images.Add(pluginDefinition.Icon != null
                                    ? pluginDefinition.Icon
                                    : Resources.folder_open);
                                pluginTree.SelectedImageIndex = pluginTree.ImageIndex = nextIx++;

                                // Only the first plugin of a shared group sets the folder's tag;
                                // later plugins reuse the folder without changing it.
                                pluginTree.Tag = pluginItemNodeTag;

                                nodes[key] = pluginTree;
                                treeViewItems.Nodes.Add(pluginTree);
                            }

                            // Top-level item nodes get a null parent item. For a second plugin in
                            // a group, this appends to the existing folder.
                            BuildSubItems(authorizationItemNodes, null, pluginTree.Nodes, x => new EnableDisableTreeNode(x));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs on each expand of a node whose tag has ChildFilled false. The node's current
        /// children (the "..." placeholder) are replaced with real ones. Untagged nodes and nodes
        /// marked ChildFilled are left as they are.
        /// </summary>
        private void OnBeforeExpandItems(object sender, TreeViewCancelEventArgs e)
        {
            //Try to retrieve the item assigned to the clicked node.
            if (e.Node.Tag != null
                && e.Node.Tag is ItemNodeTag)
            {
                ItemNodeTag itemNodeTag = e.Node.Tag as ItemNodeTag;
                if (!itemNodeTag.ChildFilled)
                {
                    e.Node.Nodes.Clear();

                    List<ItemNode> authorizationItemNodes = null;
                    if (itemNodeTag.ItemNode != null)
                    {
                        if (itemNodeTag.ItemNode.ItemNodes != null)
                        {
                            authorizationItemNodes = AuthorizationItems(itemNodeTag.ItemNode.ItemNodes);
                        }

                        // A node that allows no items is only a grouping, so only its child item
                        // nodes are added, with no parent item.
                        if (itemNodeTag.ItemNode.ItemsAllowed == ItemsAllowed.None)
                        {
                            // add ItemNode without Item
                            if (authorizationItemNodes != null)
                            {
                                BuildSubItems(authorizationItemNodes, null, e.Node.Nodes, x => new TreeNode(x));
                            }
                        }
                        else
                        {
                            // We need to add the retrieved list of Items
                            List<Item> items = itemNodeTag.ItemNode.ItemManager.GetItems(itemNodeTag.Parent);
                            if (items != null
                                && items.Count > 0)
                            {
                                // One icon index is shared by all items of this kind; it is
                                // allocated once, before the loop.
                                int folderIndex = nextIx++;
                                imageList.Images.Add(itemNodeTag.ItemNode.Icon);
                                var childAuthorizationItemNodes = authorizationItemNodes != null && authorizationItemNodes.Count > 0;
                                // Items are ordered by name using the platform's numeric string
                                // comparison.
                                items.Sort(
                                    (i1, i2) =>
                                        VideoOS.Platform.Util.Sort.NumericStringCompare(i1.Name, i2.Name));
                                foreach (Item item in items)
                                {
                                    TreeNode newTreeNode = new TreeNode(item.Name);
                                    newTreeNode.SelectedImageIndex = newTreeNode.ImageIndex = folderIndex;
                                    // ChildFilled is true because the item's child item nodes are
                                    // added right below, and expanding must not clear them.
                                    newTreeNode.Tag = new ItemNodeTag
                                    {
                                        ItemNode = itemNodeTag.ItemNode,
                                        ChildFilled = true,
                                        Parent = null, /*ItemNode.Item should be null in this case*/
                                        Item = item
                                    };

                                    e.Node.Nodes.Add(newTreeNode);

                                    if (childAuthorizationItemNodes)
                                    {
                                        BuildSubItems(authorizationItemNodes, item, newTreeNode.Nodes, x => new TreeNode(x));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps an item node if its SecurityActions list is non-null (even when empty, since only
        /// null is tested) or any descendant qualifies, which is checked recursively. Example: a
        /// node with null actions whose child has actions is kept. A null input yields an empty
        /// list, never null.
        /// </summary>
        internal static List<ItemNode> AuthorizationItems(List<ItemNode> itemNodes)
        {
            List<ItemNode> lst = new List<ItemNode>();
            if (itemNodes != null)
            {
                foreach (ItemNode itemNode in itemNodes)
                {
                    if (itemNode.SecurityActions != null || AuthorizationItems(itemNode.ItemNodes).Count != 0)
                    {
                        lst.Add(itemNode);
                    }
                }
            }
            return lst;
        }

        /// <summary>
        /// Creates one tree node per item node through the supplied factory, adds its icon, and
        /// tags it with the parent item that scopes its permissions. Leaf nodes get no placeholder.
        /// </summary>
        private void BuildSubItems(List<ItemNode> itemNodes, Item parent, TreeNodeCollection treeNodeCollection, Func<string, TreeNode> getNewTreeNode)
        {
            foreach (ItemNode itemNode in itemNodes)
            {
                TreeNode newTreeNode = getNewTreeNode(itemNode.NameMultiple);
                imageList.Images.Add(itemNode.Icon);
                newTreeNode.SelectedImageIndex = newTreeNode.ImageIndex = nextIx++;
                var childFilled = CalculateChildFilled(itemNode);
                newTreeNode.Tag = new ItemNodeTag { ItemNode = itemNode, Parent = parent, ChildFilled = childFilled };
                treeNodeCollection.Add(newTreeNode);

                // The placeholder makes the tree draw an expander, so BeforeExpand fires and loads
                // the real children.
                if (!childFilled) // add "dummy" new tree node to get a closed (+) node
                {
                    newTreeNode.Nodes.Add("...");
                }
            }
        }

        /// <summary>
        /// True only for a leaf: the node allows no items and has no child item nodes. Example:
        /// ItemsAllowed.None with an empty ItemNodes list gives true; any other ItemsAllowed value
        /// gives false even without child nodes.
        /// </summary>
        private static bool CalculateChildFilled(ItemNode itemNode)
        {
            return itemNode.ItemsAllowed == ItemsAllowed.None &&
                   (itemNode.ItemNodes == null || !itemNode.ItemNodes.Any());
        }

        /// <summary>
        /// Check if node attached to item (not "dummy")
        /// If it is then we need to set _selectedTag and fill the actions
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSelectNode(object sender, TreeViewEventArgs e)
        {
            // The action tree is cleared before the tag test, so selecting an untagged folder
            // leaves it empty while _selectedTag keeps its previous value.
            treeViewActions.Nodes.Clear();

            //Try to retrieve the item assigned to the clicked node.
            if (e.Node.Tag != null
                && e.Node.Tag is ItemNodeTag)
            {
                _selectedTag = e.Node.Tag as ItemNodeTag;
                _parentNode = e.Node.Parent;
                FillTreeViewActions(e.Node.Parent);
            }
        }

        /// <summary>
        /// Handles three cases by tag content: a plugin folder, an item kind (ItemNode set, Item
        /// null) scoped to Parent, and a single item. Only the item case uses parentNode, for
        /// inherited permissions.
        /// </summary>
        private void FillTreeViewActions(TreeNode parentNode)
        {
            if (_selectedTag.PluginDefinition != null)
            {
                // Plugin-level actions come from the helper rather than straight from the
                // definition.
                var securityActions = DRARIVELSecurityActionHelper.GetSecurityActions(_selectedTag.PluginDefinition);
                labelSelectedItem.Text = _selectedTag.PluginDefinition.Name;

                if (securityActions != null)
                {
                    // A box is checked when the role holds the action directly. It is disabled
                    // when the overall list contains the action or the role's overall permission
                    // denies it. Example: an action in overallPermittedActions is shown checked or
                    // unchecked by permittedActions, but cannot be changed.
                    var permittedActions = VideoOS.Platform.Util.SecurityAccess.GetPermittedActionList(_testsid, _selectedTag.PluginDefinition);
                    var overallPermittedActions = VideoOS.Platform.Util.SecurityAccess.GetOverallPermittedActionList(_testsid, _selectedTag.PluginDefinition);

                    var ownDenied = new List<string>(); /* ownDenied cannot be null*/
                    // At plugin level, the cache is keyed by the plugin id string; at kind level,
                    // by the ItemKind string.
                    foreach (var securityPermission in _overallSecurityCache.GetOverallSecurityPermissions(_selectedTag.PluginDefinition.Id.ToString()))
                    {
                        if (securityPermission.IsDenied) ownDenied.Add(securityPermission.ActionId);
                    }

                    foreach (SecurityAction securityAction in securityActions)
                    {
                        UltraTreeNode treeNode = new UltraTreeNode(securityAction.DisplayName);
                        treeNode.Tag = securityAction;
                        treeNode.CheckedState = permittedActions.Contains(securityAction.ActionId) ? CheckState.Checked : CheckState.Unchecked;
                        treeNode.Enabled = !overallPermittedActions.Contains(securityAction.ActionId) && !ownDenied.Contains(securityAction.ActionId); // not null also
                        treeViewActions.Nodes.Add(treeNode);
                    }
                }
            }
            else if (_selectedTag.ItemNode != null)
            {
                List<SecurityAction> securityActions = _selectedTag.ItemNode.SecurityActions;
                labelSelectedItem.Text = _selectedTag.ItemNode.Name;

                if (securityActions != null)
                {
                    // A null Item means the node stands for the item kind as a whole under Parent.
                    if (_selectedTag.Item == null)
                    {
                        var permittedActions = VideoOS.Platform.Util.SecurityAccess.GetPermittedActionList(_testsid, _selectedTag.ItemNode, _selectedTag.Parent);
                        var overallPermittedActions = VideoOS.Platform.Util.SecurityAccess.GetOverallPermittedActionList(_testsid, _selectedTag.ItemNode);

                        var ownDenied = new List<string>(); /* ownDenied cannot be null*/
                        foreach (var securityPermission in _overallSecurityCache.GetOverallSecurityPermissions(_selectedTag.ItemNode.ItemKind.ToString()))
                        {
                            if (securityPermission.IsDenied) ownDenied.Add(securityPermission.ActionId);
                        }

                        foreach (SecurityAction securityAction in securityActions)
                        {
                            UltraTreeNode treeNode = new UltraTreeNode(securityAction.DisplayName);
                            treeNode.Tag = securityAction;
                            treeNode.CheckedState = permittedActions.Contains(securityAction.ActionId) ? CheckState.Checked : CheckState.Unchecked;
                            treeNode.Enabled = !overallPermittedActions.Contains(securityAction.ActionId) && !ownDenied.Contains(securityAction.ActionId); // not null also
                            treeViewActions.Nodes.Add(treeNode);
                        }
                    }
                    else
                    {
                        // For a single item, actions permitted on the immediate parent tree node
                        // show as checked and locked. Other actions follow the item's own
                        // permissions and are locked only when denied; the overall list is not
                        // consulted here.
                        List<string> inheritedPermittedActions = FindInheritedPermittedActions(parentNode);

                        var permittedActions = VideoOS.Platform.Util.SecurityAccess.GetPermittedActionList(_testsid, _selectedTag.Item);

                        var ownDeniedPerm = _overallSecurityCache.GetOverallSecurityPermissions(_selectedTag.ItemNode.ItemKind.ToString());
                        var ownDenied = new List<string>(); /* ownDenied cannot be null*/
                        foreach (var securityPermission in ownDeniedPerm)
                        {
                            if (securityPermission.IsDenied) ownDenied.Add(securityPermission.ActionId);
                        }

                        // The item's own name replaces the item node name set above.
                        labelSelectedItem.Text = _selectedTag.Item.Name;
                        foreach (SecurityAction securityAction in securityActions)
                        {
                            UltraTreeNode treeNode = new UltraTreeNode(securityAction.DisplayName);
                            treeNode.Tag = securityAction;
                            if (inheritedPermittedActions.Contains(securityAction.ActionId))
                            {
                                treeNode.CheckedState = CheckState.Checked;
                                treeNode.Enabled = false;
                            }
                            else
                            {
                                treeNode.CheckedState = permittedActions.Contains(securityAction.ActionId) ? CheckState.Checked : CheckState.Unchecked;
                                treeNode.Enabled = !ownDenied.Contains(securityAction.ActionId);
                            }
                            treeViewActions.Nodes.Add(treeNode);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the permitted actions of one tree node's tag, using the same three cases as
        /// FillTreeViewActions. Only the given node is consulted, not its ancestors. A null node, a
        /// null tag or a node without actions yields an empty list.
        /// </summary>
        private List<string> FindInheritedPermittedActions(TreeNode tn)
        {
            List<string> permittedActions = new List<string>();
            if (tn != null
                && tn.Tag != null)
            {
                ItemNodeTag nodeTag = tn.Tag as ItemNodeTag;
                if (nodeTag.PluginDefinition != null)
                {
                    if (DRARIVELSecurityActionHelper.GetSecurityActions(nodeTag.PluginDefinition) != null)
                    {
                        permittedActions = VideoOS.Platform.Util.SecurityAccess.GetPermittedActionList(_testsid, nodeTag.PluginDefinition);
                    }
                }
                else if (nodeTag.ItemNode != null && nodeTag.ItemNode.SecurityActions != null)
                {
                    if (nodeTag.Item == null)
                    {
                        permittedActions = VideoOS.Platform.Util.SecurityAccess.GetPermittedActionList(_testsid, nodeTag.ItemNode, nodeTag.Parent);
                    }
                    else
                    {
                        permittedActions = VideoOS.Platform.Util.SecurityAccess.GetPermittedActionList(_testsid, nodeTag.Item);
                    }
                }
            }
            return permittedActions;
        }

        /// <summary>
        /// Writes the toggled action for the selected tag, then keeps the pair consistent: ticking
        /// GENERIC_WRITE also ticks GENERIC_READ, and clearing GENERIC_READ also clears
        /// GENERIC_WRITE. Example: ticking GENERIC_WRITE writes it, then SetNode writes
        /// GENERIC_READ if its box was unchecked.
        /// </summary>
        private void OnAfterCheck(object sender, NodeEventArgs e)
        {
            bool isChecked = e.TreeNode.CheckedState == CheckState.Checked;
            SecurityAction securityAction = e.TreeNode.Tag as SecurityAction;
            if (securityAction != null
                && _selectedTag != null)
            {
                try
                {
                    // If this write throws, the catch flips the box back, and the paired update is
                    // not attempted.
                    SetPermittedAction(securityAction.ActionId, isChecked);

                    if (securityAction.ActionId == "GENERIC_WRITE" && isChecked == true)
                        SetNode("GENERIC_READ", true);
                    if (securityAction.ActionId == "GENERIC_READ" && isChecked == false)
                        SetNode("GENERIC_WRITE", false);
                }
                catch (Exception ex)
                {
                    // re-set the checked state to what is was
                    e.TreeNode.CheckedState = isChecked ? CheckState.Unchecked : CheckState.Checked;
                    // A failed write reverts the box and reports through the exception dialog.
                    EnvironmentManager.Instance.ExceptionDialog("OnAfterCheck", ex);
                }
            }
        }

        /// <summary>
        /// Updates only nodes with a matching action id whose state differs, so actions already in
        /// the target state cause no write. On failure the box is reverted and the error is logged,
        /// with no dialog.
        /// </summary>
        private void SetNode(string actionId, bool check)
        {
            foreach (UltraTreeNode node in treeViewActions.Nodes)
            {
                SecurityAction securityAction = node.Tag as SecurityAction;

                CheckState oldValue = node.CheckedState;
                CheckState newValue = check ? CheckState.Checked : CheckState.Unchecked;

                if (securityAction != null
                    && securityAction.ActionId == actionId
                    && node.CheckedState != newValue)
                {
                    node.CheckedState = newValue;
                    try
                    {
                        SetPermittedAction(actionId, check);
                    }
                    catch (Exception ex)
                    {
                        // re-set the checked state to what is was
                        node.CheckedState = oldValue;
                        EnvironmentManager.Instance.Log(true, "SetNode", "Unable to set permitted action", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the write target in this order: plugin definition, then single item, then item
        /// node scoped to Parent. This mirrors the cases FillTreeViewActions reads.
        /// </summary>
        private void SetPermittedAction(string actionId, bool value)
        {
            if (_selectedTag.PluginDefinition != null)
            {
                VideoOS.Platform.Util.SecurityAccess.SetPermittedAction(_testsid, _selectedTag.PluginDefinition, actionId, value);
            }
            else if (_selectedTag.Item != null)
            {
                VideoOS.Platform.Util.SecurityAccess.SetPermittedAction(_testsid, _selectedTag.Item, actionId, value);
            }
            else
            {
                VideoOS.Platform.Util.SecurityAccess.SetPermittedAction(_testsid, _selectedTag.ItemNode, _selectedTag.Parent, actionId, value);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // _override2 is not held in components, so it is disposed here separately.
            if (disposing && _override2 != null)
            {
                _override2.Dispose();
                _override2 = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides layout, this wires the three handlers that drive the page: BeforeExpand for
        /// loading nodes, AfterSelect for filling actions, and AfterCheck for writing permissions.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlPlatformSecuritySetup));
            this.treeViewItems = new TreeView();
            this.label2DRARIVEL = new Label();
            this.labelDRARIVEL = new Label();
            this.treeViewActions = new UltraTree();
            this.labelSelectedItem = new Label();
            this.labelDRARIVELAlarm = new Label();
            this.label2DRARIVELAlarm = new Label();
            this.labelDRARIVELAccessControl = new Label();
            this.label2DRARIVELAccessControl = new Label();
            this.label2MIPLPR = new Label();
            this.labelMIPLPR = new Label();
            this.labelDRARIVELIncidentManager = new Label();
            this.label2DRARIVELIncidentManager = new Label();
            this.labelDRARIVELHealthcare = new Label();
            this.label2DRARIVELHealthcare = new Label();
            this._override2 = new Override();
            this.SuspendLayout();
            //
            // treeViewItems
            //
            resources.ApplyResources(this.treeViewItems, "treeViewItems");
            this.treeViewItems.HideSelection = false;
            this.treeViewItems.Name = "treeViewItems";
            this.treeViewItems.BeforeExpand += new TreeViewCancelEventHandler(this.OnBeforeExpandItems);
            this.treeViewItems.AfterSelect += new TreeViewEventHandler(this.OnSelectNode);
            //
            // label2DRARIVEL
            //
            resources.ApplyResources(this.label2DRARIVEL, "label2DRARIVEL");
            this.label2DRARIVEL.Name = "label2DRARIVEL";
            //
            // labelDRARIVEL
            //
            resources.ApplyResources(this.labelDRARIVEL, "labelDRARIVEL");
            this.labelDRARIVEL.Name = "labelDRARIVEL";
            //
            // treeViewActions
            //
            resources.ApplyResources(this.treeViewActions, "treeViewActions");
            this.treeViewActions.Name = "treeViewActions";
            this._override2.NodeStyle = NodeStyle.CheckBox;
            this._override2.Sort = SortType.Ascending;
            this.treeViewActions.Override = this._override2;
            this.treeViewActions.ShowLines = false;
            this.treeViewActions.AfterCheck += new AfterNodeChangedEventHandler(this.OnAfterCheck);
            //
            // labelSelectedItem
            //
            resources.ApplyResources(this.labelSelectedItem, "labelSelectedItem");
            this.labelSelectedItem.Name = "labelSelectedItem";
            //
            // labelDRARIVELAlarm
            //
            resources.ApplyResources(this.labelDRARIVELAlarm, "labelDRARIVELAlarm");
            this.labelDRARIVELAlarm.Name = "labelDRARIVELAlarm";
            //
            // label2DRARIVELAlarm
            //
            resources.ApplyResources(this.label2DRARIVELAlarm, "label2DRARIVELAlarm");
            this.label2DRARIVELAlarm.Name = "label2DRARIVELAlarm";
            //
            // labelDRARIVELAccessControl
            //
            resources.ApplyResources(this.labelDRARIVELAccessControl, "labelDRARIVELAccessControl");
            this.labelDRARIVELAccessControl.Name = "labelDRARIVELAccessControl";
            //
            // label2DRARIVELAccessControl
            //
            resources.ApplyResources(this.label2DRARIVELAccessControl, "label2DRARIVELAccessControl");
            this.label2DRARIVELAccessControl.Name = "label2DRARIVELAccessControl";
            //
            // label2MIPLPR
            //
            resources.ApplyResources(this.label2MIPLPR, "label2MIPLPR");
            this.label2MIPLPR.Name = "label2MIPLPR";
            //
            // labelMIPLPR
            //
            resources.ApplyResources(this.labelMIPLPR, "labelMIPLPR");
            this.labelMIPLPR.Name = "labelMIPLPR";
            //
            // labelDRARIVELIncidentManager
            //
            resources.ApplyResources(this.labelDRARIVELIncidentManager, "labelDRARIVELIncidentManager");
            this.labelDRARIVELIncidentManager.Name = "labelDRARIVELIncidentManager";
            //
            // label2DRARIVELIncidentManager
            //
            resources.ApplyResources(this.label2DRARIVELIncidentManager, "label2DRARIVELIncidentManager");
            this.label2DRARIVELIncidentManager.Name = "label2DRARIVELIncidentManager";
            //
            // labelDRARIVELHealthcare
            //
            resources.ApplyResources(this.labelDRARIVELHealthcare, "labelDRARIVELHealthcare");
            this.labelDRARIVELHealthcare.Name = "labelDRARIVELHealthcare";
            //
            // label2DRARIVELHealthcare
            //
            resources.ApplyResources(this.label2DRARIVELHealthcare, "label2DRARIVELHealthcare");
            this.label2DRARIVELHealthcare.Name = "label2DRARIVELHealthcare";
            //
            // UserControlPlatformSecuritySetup
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.Controls.Add(this.label2DRARIVELHealthcare);
            this.Controls.Add(this.labelDRARIVELHealthcare);
            this.Controls.Add(this.label2DRARIVELIncidentManager);
            this.Controls.Add(this.labelDRARIVELIncidentManager);
            this.Controls.Add(this.label2MIPLPR);
            this.Controls.Add(this.labelMIPLPR);
            this.Controls.Add(this.label2DRARIVELAccessControl);
            this.Controls.Add(this.labelDRARIVELAccessControl);
            this.Controls.Add(this.label2DRARIVELAlarm);
            this.Controls.Add(this.labelDRARIVELAlarm);
            this.Controls.Add(this.labelSelectedItem);
            this.Controls.Add(this.labelDRARIVEL);
            this.Controls.Add(this.label2DRARIVEL);
            this.Controls.Add(this.treeViewActions);
            this.Controls.Add(this.treeViewItems);
            this.Name = "UserControlPlatformSecuritySetup";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Tag on left-tree nodes. PluginDefinition is set only on plugin folders; ItemNode alone
        /// marks an item kind; ItemNode plus Item marks a single item. Parent is the item that
        /// scopes a kind, and a false ChildFilled means the children are still to be loaded on
        /// expand.
        /// </summary>
        private class ItemNodeTag
        {
            internal Item Parent;
            internal Item Item; //if there is an item assigned to the clicked node.
            internal ItemNode ItemNode;
            internal bool ChildFilled;
            internal PluginDefinition PluginDefinition;
        }
    }

    /// <summary>
    /// Tree node that is shown in gray when disabled.
    /// </summary>
    public class EnableDisableTreeNode : TreeNode
    {
        private bool _enabled = true;

        public EnableDisableTreeNode(string text) : base(text)
        {
        }

        /// <summary>
        /// Setting this only recolors the text black or gray; it does not block selection or
        /// expansion.
        /// </summary>
        public bool Enabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                ForeColor = _enabled ? System.Drawing.Color.Black : System.Drawing.Color.Gray;
            }
        }
    }
}
