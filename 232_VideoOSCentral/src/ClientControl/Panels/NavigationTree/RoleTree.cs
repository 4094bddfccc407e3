/*
 * Builds and maintains the user-configuration branch of a shared navigation TreeView: a top node
 * with child Users, Groups and Roles nodes, each node tagged with a TagInfo carrying an ItemID
 * and, usually, the context menu to show for it. Data arrives asynchronously: the constructor
 * subscribes to the server data's security-dataset and role-list events, and their handlers queue
 * the rebuild onto the UI thread with BeginInvoke. MakeUserTree rebuilds Users and Groups from the
 * SecurityManager and then refills Roles if a role list is already loaded. MakeNewRoleTreeFill
 * rebuilds Roles only once security data is loaded and config access is allowed. Context-menu
 * actions read the right-clicked node from sharedGUIdata.treeNodeUnderMouse and send role or
 * user-selection changes back through serverData.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using System.Resources;
using System.Diagnostics;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.Shared.Info;
using VideoOS.Central.ClientControl.Resources;
using VideoOS.Central.Shared.Command;
using VideoOS.Central.ClientControl.Dialogs.Config.User;
using VideoOS.Common.Utilities;
using VideoOS.Shared.ActiveDirectory;
using VideoOS.Central.ClientControl.ExceptionDialog;

namespace VideoOS.Central.ClientControl.Panels.NavigationTree
{
    /// <summary>
    /// Navigation tree part showing users, groups and roles.
    /// </summary>
    internal class RoleTree : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Source of the security dataset, role list and permission checks, and the target of every
        /// role and user-selection change made from this tree.
        /// </summary>
        ServerData serverData;
        SharedGUIdata sharedGUIdata;
        /// <summary>
        /// The TreeView is supplied by the caller and may hold other branches; this control only
        /// adds and removes its own top node.
        /// </summary>
        TreeView cfgTree;
        System.ComponentModel.Container components;
        /// <summary>
        /// The Users, Groups and Roles child nodes stay null until the first rebuild that creates
        /// them. Later rebuilds clear and refill them rather than replacing them. ContextMenuSelect
        /// treats a null Roles node as "no roles to offer".
        /// </summary>
        TreeNode userTopNode;
        TreeNode userTopNodeUsers;
        TreeNode userTopNodeGroups;
        TreeNode userTopNodeRoles;
        /// <summary>
        /// These menus reach the tree through each node's TagInfo. The user and group menus get
        /// their Add and Remove submenus rebuilt on every right-click in ContextMenuSelect.
        /// </summary>
        ContextMenu contextMenuRoleUser;
        private System.Windows.Forms.MenuItem menuItem18;
        ContextMenu contextMenuRole;
        private System.Windows.Forms.MenuItem menuItemCMRoleEdit;
        private System.Windows.Forms.MenuItem menuItemCMRoleDelete;
        ContextMenu contextMenuUserUsers;
        private System.Windows.Forms.MenuItem menuItem16;
        private System.Windows.Forms.MenuItem menuItem30;
        ContextMenu contextMenuUserRoles;
        private System.Windows.Forms.MenuItem menuItemCMRoleNew;
        ContextMenu contextMenuUser;
        private System.Windows.Forms.MenuItem menuItemUserAdd;
        private System.Windows.Forms.MenuItem menuItemUserRemove;
        ContextMenu contextMenuGroup;
        private System.Windows.Forms.MenuItem menuItemGroupAdd;
        private System.Windows.Forms.MenuItem menuItemGroupRemove;

        /// <summary>
        /// Adds the top node right away so the branch is visible before any data arrives; the child
        /// nodes are filled when the subscribed events fire or when UpdateUserTree and
        /// MakeNewRoleTree are called.
        /// </summary>
        internal RoleTree(EnvContainer env, TreeView treeView)
        {
            // get context 
            serverData = env.serverData;
            sharedGUIdata = env.sharedGUIdata;
            cfgTree = treeView;

            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            userTopNode = cfgTree.Nodes.Add(sharedGUIdata.stringResourceManager.GetString("UserConfiguration"));

            userTopNode.ImageIndex = sharedGUIdata.userIconIx;
            userTopNode.SelectedImageIndex = sharedGUIdata.userIconIx;
            // The top node shares contextMenuUserUsers with the Users and Groups nodes, so the
            // user-maintenance and update actions are offered on all three.
            userTopNode.Tag = new TagInfo(ItemType.user, contextMenuUserUsers);

            // Register for security datasets
            serverData.SecurityDatasetEvent += new EventHandler(MakeUserTreeHandler);

            serverData.RoleListEvent += new EventHandler(MakeNewRoleTreeHandler);
        }
        /// <summary>
        /// Only hides the role New, Edit and Delete entries; whether the Roles node exists at all
        /// is decided by the isAllowed("config") check in MakeNewRoleTreeFill.
        /// </summary>
        internal void SetConfigAccess(bool c)
        {
            menuItemCMRoleNew.Visible = c;
            menuItemCMRoleEdit.Visible = c;
            menuItemCMRoleDelete.Visible = c;
        }
        #region ContextMenu
        /// <summary>
        /// Prepares the menus for the node being right-clicked. For a user or group, every role
        /// goes either into the Remove submenu (the SID is already a direct child of that role
        /// node) or into the Add submenu. The parent item is enabled only if it receives at least
        /// one entry. The submenu text is the role name, which AddUserToRole and RemoveUserFromRole
        /// map back to a GUID.
        /// </summary>
        internal void ContextMenuSelect(ItemID itemID)
        {
            switch (itemID.TypeOfID)
            {
                case ItemType.usergroup:
                    // Clearing first keeps entries from an earlier right-click from piling up.
                    menuItemGroupAdd.MenuItems.Clear();
                    menuItemGroupAdd.Enabled = false;
                    menuItemGroupRemove.MenuItems.Clear();
                    menuItemGroupRemove.Enabled = false;
                    // Without a Roles node both items stay cleared and disabled.
                    if (userTopNodeRoles == null) break;
                    foreach (TreeNode tn in userTopNodeRoles.Nodes)
                    {
                        if (FindUserInRole(tn, itemID.ID))
                        {
                            // The built-in Administrators group is never offered for removal from
                            // the administrator role.
                            if (!(((TagInfo)tn.Tag).itemID.ID == CentralRole.ADMINGUIDstring && itemID.ID == CentralRole.SID_Administrators))
                            {
                                menuItemGroupRemove.MenuItems.Add(tn.Text, new EventHandler(RemoveUserFromRole));
                                menuItemGroupRemove.Enabled = true;
                            }
                        }
                        else
                        {
                            menuItemGroupAdd.MenuItems.Add(tn.Text, new EventHandler(AddUserToRole));
                            menuItemGroupAdd.Enabled = true;
                        }
                    }
                    break;
                case ItemType.roles:
                    break;
                case ItemType.role:
                    // The administrator role cannot be deleted; roleConfigDelete repeats this
                    // check in case the handler is reached another way.
                    menuItemCMRoleDelete.Enabled = itemID.ID != CentralRole.ADMINGUIDstring;
                    break;
                case ItemType.users:
                    break;
                case ItemType.user:
                    menuItemUserAdd.MenuItems.Clear();
                    menuItemUserAdd.Enabled = false;
                    menuItemUserRemove.MenuItems.Clear();
                    menuItemUserRemove.Enabled = false;
                    if (userTopNodeRoles == null) break;
                    foreach (TreeNode tn in userTopNodeRoles.Nodes)
                    {
                        // Unlike groups, users have no exemption here; a user removing themselves
                        // from the administrator role is stopped later by CanRemoveFromRole.
                        if (FindUserInRole(tn, itemID.ID))
                        {
                            menuItemUserRemove.MenuItems.Add(tn.Text, new EventHandler(RemoveUserFromRole));
                            menuItemUserRemove.Enabled = true;
                        }
                        else
                        {
                            menuItemUserAdd.MenuItems.Add(tn.Text, new EventHandler(AddUserToRole));
                            menuItemUserAdd.Enabled = true;
                        }
                    }
                    break;
            }
        }
        #endregion

        /// <summary>
        /// The Contains checks make RemoveNode and AddNode safe to repeat. The node and its
        /// children are kept while detached, so re-adding shows the last built content.
        /// </summary>
        internal void RemoveNode()
        {
            if (cfgTree.Nodes.Contains(userTopNode))
            {
                cfgTree.Nodes.Remove(userTopNode);
            }
        }
        internal void AddNode()
        {
            if (!cfgTree.Nodes.Contains(userTopNode))
            {
                cfgTree.Nodes.Add(userTopNode);
            }
        }
        /// <summary>
        /// Updates User object selection
        /// </summary>
        internal void UpdateUserTree()
        {
            // With no dataset loaded this only sends a request; the tree is built later, when
            // SecurityDatasetEvent fires and MakeUserTreeHandler runs.
            if (serverData.SecurityManager == null)
            {
                serverData.RequestSecurityDataset();
            }

            else
            {
                MakeUserTree();
            }
        }
        /// <summary>
        /// Event handler for getting a new user security dataset.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MakeUserTreeHandler(object sender, EventArgs e)
        {
            // The event may be raised off the UI thread, so the rebuild is queued with BeginInvoke
            // rather than run in the caller's thread.
            sharedGUIdata.ControlOnUiThread.BeginInvoke(new VoidFunctionDelegate(MakeUserTree));
        }

        /// <summary>
        /// Process a new user security dataset.
        /// </summary>
        private void MakeUserTree()
        {
            // Expanded nodes are recorded before the children are cleared and restored at the end,
            // so a rebuild keeps the user's open branches.
            Hashtable openItems = new Hashtable();
            TreeNodeUtil.GetOpenItems(userTopNode, ref openItems);

            if (userTopNodeUsers == null)
            {
                userTopNodeUsers = userTopNode.Nodes.Add(sharedGUIdata.stringResourceManager.GetString("Users"));
                userTopNodeUsers.ImageIndex = sharedGUIdata.userUsersIx;
                userTopNodeUsers.SelectedImageIndex = sharedGUIdata.userUsersIx;
                userTopNodeUsers.Tag = new TagInfo(ItemType.users, contextMenuUserUsers);
            }
            else
            {
                userTopNodeUsers.Nodes.Clear();
            }

            if (userTopNodeGroups == null)
            {
                userTopNodeGroups = userTopNode.Nodes.Add(sharedGUIdata.stringResourceManager.GetString("Groups"));
                userTopNodeGroups.ImageIndex = sharedGUIdata.userGroupIx;
                userTopNodeGroups.SelectedImageIndex = sharedGUIdata.userGroupIx;
                userTopNodeGroups.Tag = new TagInfo(ItemType.groups, contextMenuUserUsers);
            }
            else
            {
                userTopNodeGroups.Nodes.Clear();
            }

            SecurityManager sm = serverData.SecurityManager;

            if (sm != null)
            {
                // Each group node lists the users whose GroupMemberships contain that group. A
                // user in two groups appears under both. Every group is checked against every
                // user.
                foreach (Group group in sm.Groups.Values)
                {
                    TreeNode tn = userTopNodeGroups.Nodes.Add(group.Name);
                    tn.ImageIndex = sharedGUIdata.userGroupIx;
                    tn.SelectedImageIndex = sharedGUIdata.userGroupIx;
                    tn.Tag = new TagInfo(new ItemID(ItemType.usergroup, group.SID), contextMenuGroup);

                    foreach (User user in sm.Users.Values)
                    {
                        if (user.GroupMemberships.Contains(group))
                        {
                            TreeNode ret = tn.Nodes.Add(user.Name);
                            ret.ImageIndex = sharedGUIdata.userUsersIx;
                            ret.SelectedImageIndex = sharedGUIdata.userUsersIx;
                            ret.Tag = new TagInfo(new ItemID(default(ItemType), user.SID));

                        }
                    }


                }



                // The Users node lists only users whose Active Directory path is in the server's
                // user selection; the groups above are not filtered this way.
                foreach (User user in sm.Users.Values)
                {
                    if (serverData.UserSelectionContainsPath(user.ActiveDirectoryPath))
                    {
                        TreeNode tn = userTopNodeUsers.Nodes.Add(user.Name);

                        tn.ImageIndex = sharedGUIdata.userUsersIx;
                        tn.SelectedImageIndex = sharedGUIdata.userUsersIx;
                        tn.Tag = new TagInfo(new ItemID(ItemType.user, user.SID), contextMenuUser);
                    }
                }

                // Role member labels are resolved against the SecurityManager, so the Roles branch
                // is refilled after each user rebuild when a role list is already loaded.
                if (serverData.roleList != null)
                {
                    MakeNewRoleTreeFill();
                }

            }
            TreeNodeUtil.OpenItems(userTopNode, openItems);
        }
        /// <summary>
        /// Same pattern as UpdateUserTree: request the role list when it is missing, otherwise fill
        /// the tree now.
        /// </summary>
        internal void MakeNewRoleTree()
        {
            if (serverData.roleList == null)
            {
                serverData.RequestRoleList();
            }
            else
            {
                MakeNewRoleTreeFill();
            }
        }
        /// <summary>
        /// Queued onto the UI thread for the same reason as MakeUserTreeHandler.
        /// </summary>
        public void MakeNewRoleTreeHandler(object sender, EventArgs e)
        {
            sharedGUIdata.ControlOnUiThread.BeginInvoke(new VoidFunctionDelegate(MakeNewRoleTreeFill));
        }
        /// <summary>
        /// Rebuilds the Roles node. Each role becomes a node tagged with its GUID string. Each
        /// member SID becomes a child labelled by looking it up first as a user, then as a group,
        /// and finally by asking serverData for a name when it is neither.
        /// </summary>
        private void MakeNewRoleTreeFill()
        {
            // Member labels need the SecurityManager, so nothing is built until it is loaded;
            // MakeUserTree calls back here once it is.
            if (serverData.SecurityManager == null)
            {
                return;
            }
            // Without config rights the Roles node is never created.
            if (!serverData.isAllowed("config", ""))
            {
                return; //cannot see roles
            }
            Hashtable openItems = new Hashtable();
            TreeNodeUtil.GetOpenItems(userTopNode, ref openItems);

            // *** Roles ********************************************************
            if (userTopNodeRoles == null)
            {
                userTopNodeRoles = userTopNode.Nodes.Add(sharedGUIdata.stringResourceManager.GetString("Roles"));
                userTopNodeRoles.ImageIndex = sharedGUIdata.userRoleIx;
                userTopNodeRoles.SelectedImageIndex = sharedGUIdata.userRoleIx;
                userTopNodeRoles.Tag = new TagInfo(ItemType.roles, contextMenuUserRoles);
            }
            else
            {
                userTopNodeRoles.Nodes.Clear();
            }

            if (userTopNodeRoles != null)
            {
                userTopNodeRoles.Nodes.Clear();
            }

            SecurityManager sm = serverData.SecurityManager;

            if (serverData.roleList != null)
            {
                foreach (CentralRole r in serverData.roleList)
                {
                    // The GUID is stored as a string so roleConfigEdit, roleConfigDelete,
                    // roleUserRemove and getGuidForRoleName can read it back from the tag.
                    TreeNode tn = userTopNodeRoles.Nodes.Add(r.getRoleName());
                    tn.ImageIndex = sharedGUIdata.userRoleIx;
                    tn.SelectedImageIndex = sharedGUIdata.userRoleIx;
                    TagInfo rti = new TagInfo(new ItemID(ItemType.role, r.guid.ToString()), contextMenuRole);
                    tn.Tag = rti;

                    string[] members = r.getMembers();
                    foreach (string sid in members)
                    {
                        User u = null;
                        if (sm != null) u = sm.Users[sid];
                        String label;
                        int icon;
                        if (u != null)
                        {
                            label = u.Name;
                            icon = sharedGUIdata.userUsersIx;
                        }
                        else
                        {
                            Group gr = null;
                            if (sm != null) gr = sm.Groups[sid];
                            if (gr != null)
                            {
                                label = gr.Name;
                                icon = sharedGUIdata.userGroupIx;
                            }
                            else
                            {
                                // A SID that is neither a known user nor a known group gets the
                                // user icon and a name from serverData.
                                icon = sharedGUIdata.userUsersIx;
                                label = serverData.getNameFromSID(sid);
                            }
                        }
                        TreeNode ret = tn.Nodes.Add(label);
                        ret.ImageIndex = icon;
                        ret.SelectedImageIndex = icon;
                        // The Administrators group inside the administrator role is tagged without
                        // contextMenuRoleUser, matching the exemption in ContextMenuSelect.
                        if (r.guid == CentralRole.ADMINGUID && sid == CentralRole.SID_Administrators)
                            ret.Tag = new TagInfo(new ItemID(ItemType.rolemember, sid));
                        else
                            ret.Tag = new TagInfo(new ItemID(ItemType.rolemember, sid), contextMenuRoleUser);
                    }
                    TreeNodeUtil.OpenItems(userTopNode, openItems);
                }
            }
        }
        /// <summary>
        /// Looks only at the direct children of a role node, comparing each member's tag ID with
        /// the SID, so membership through a group does not count.
        /// </summary>
        private bool  FindUserInRole(TreeNode tn, string SID)
        {
            foreach(TreeNode tn1 in tn.Nodes)
            {
                TagInfo ti = (TagInfo)tn1.Tag;
                if (ti.itemID.ID == SID) return true;
            }
            return false;
        }
        /// <summary>
        /// The clicked submenu text is the role name, and the right-clicked node supplies the SID.
        /// If two roles share a name, getGuidForRoleName resolves to the first one in the tree.
        /// </summary>
        private void AddUserToRole(Object sender, EventArgs e)
        {
            if (sharedGUIdata.treeNodeUnderMouse == null) return;

            MenuItem mi = (MenuItem)sender;
            string nameOfRole = mi.Text;

            TagInfo rightClickItem = (TagInfo)sharedGUIdata.treeNodeUnderMouse.Tag;

            string sid = rightClickItem.itemID.ID;

            serverData.roleModify(getGuidForRoleName(nameOfRole), "ADDUSER", sid);
        }
        /// <summary>
        /// Same lookup as AddUserToRole, but the removal is first checked by CanRemoveFromRole.
        /// </summary>
        private void RemoveUserFromRole(Object sender, EventArgs e)
        {
            if (sharedGUIdata.treeNodeUnderMouse == null) return;

            MenuItem mi = (MenuItem)sender;
            string nameOfRole = mi.Text;

            TagInfo rightClickItem = (TagInfo)sharedGUIdata.treeNodeUnderMouse.Tag;

            string sid = rightClickItem.itemID.ID;
            if (CanRemoveFromRole(sid,nameOfRole))
            serverData.roleModify(getGuidForRoleName(nameOfRole), "REMOVEUSER", sid);
        }
        /// <summary>
        /// The right-clicked node is a member under a role node, so the role GUID comes from the
        /// parent node's tag rather than from a name lookup.
        /// </summary>
        internal void roleUserRemove(Object server, EventArgs e)
        {
            TreeNode user = sharedGUIdata.treeNodeUnderMouse;
            TreeNode role = user.Parent;

            TagInfo ti = (TagInfo)role.Tag;
            TagInfo ti1 = (TagInfo)user.Tag;
            string sid = ti1.itemID.ID;
            string nameOfRole = role.Text;

            if (CanRemoveFromRole(sid,nameOfRole))
            serverData.roleModify(new Guid(ti.itemID.ID), "REMOVEUSER", sid);
        }

        /// <summary>
        /// Blocks a single case: the signed-in SID (serverData.SID) being removed from the
        /// administrator role, matched by name and then by the admin GUID. It shows an error and
        /// returns false. Every other removal returns true, as does any call made before the role
        /// list is loaded.
        /// </summary>
        internal bool CanRemoveFromRole(string SID , string roleName)
        {
            if (serverData.roleList != null && SID == serverData.SID)
            {
                foreach (CentralRole r in serverData.roleList)
                {
                    if ((r.getRoleName() == roleName) && (r.guid == CentralRole.ADMINGUID))
                    {
                        ExceptionDialog.Utils.ShowMessageAsError(Resources.Strings.ERROR, Resources.Strings.DontRemoveYourSelf, this);
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Opens RoleForm on a new role named "unnamed". openDialog holds the modal dialog only
        /// while it is shown. On OK the edited role is saved through serverData, and the tree
        /// itself is not changed here.
        /// </summary>
        internal void roleConfigNew(Object server, EventArgs e)
        {
            RoleForm rf = new RoleForm(new CentralRole("", "unnamed"), serverData, sharedGUIdata);
            sharedGUIdata.openDialog = rf;
            DialogResult dlgresult = rf.ShowDialog();
            sharedGUIdata.openDialog = null;
            if (DialogResult.OK == dlgresult)
            {
                serverData.saveObject("", typeof(CentralRole), rf.getUpdatedRole());
            }
        }

        internal void roleConfigEdit(Object server, EventArgs e)
        {
            if (sharedGUIdata.treeNodeUnderMouse == null) return;

            // For a role node the tag ID is the GUID string set in MakeNewRoleTreeFill; the role
            // is fetched from serverData before it is edited.
            TagInfo ti = (TagInfo)sharedGUIdata.treeNodeUnderMouse.Tag;
            string guid = ti.itemID.ID;
            if (guid == null || guid.Equals("")) return;
            CentralRole cr = (CentralRole)serverData.getObject(guid, typeof(CentralRole));

            RoleForm rf = new RoleForm(cr, serverData, sharedGUIdata);
            sharedGUIdata.openDialog = rf;
            DialogResult dlgresult = rf.ShowDialog();
            sharedGUIdata.openDialog = null;
            if (DialogResult.OK == dlgresult)
            {
                serverData.saveObject("", typeof(CentralRole), rf.getUpdatedRole());
            }
        }

        internal void roleConfigDelete(Object server, EventArgs e)
        {
            if (sharedGUIdata.treeNodeUnderMouse == null) return;

            // Rejects a missing tag, an empty ID and the administrator role, then deletes by GUID
            // only after the user confirms.
            TagInfo ti = (TagInfo)sharedGUIdata.treeNodeUnderMouse.Tag;
            if (ti == null) return;
            string guid = ti.itemID.ID;
            if (guid == null || guid.Equals("") || ti.itemID.ID == CentralRole.ADMINGUIDstring) return;
            CentralRole cr = (CentralRole)serverData.getObject(guid, typeof(CentralRole));
            if (cr != null)
            {
                string messageText = String.Format(Resources.Strings.RoleDelete, cr.getRoleName());

                if ((DialogResult.OK).Equals(ExceptionDialog.Utils.ShowMessageOKCancelButton(Resources.Strings.CONFIRM, messageText, this)))
                {
                    serverData.deleteObject(typeof(CentralRole), cr.guid.ToString());
                }
            }
        }
        /// <summary>
        /// Seeds UserForm with the current user selection, skipping duplicate paths. Each entry is
        /// indexed as [path, display name, group flag, SID]. On OK the dialog's items are turned
        /// back into arrays of the same layout, with the flag as "True" or "False", and sent to
        /// updateUserSelection.
        /// </summary>
        void userMaint(Object server, EventArgs e)
        {

            UserForm uf = new UserForm(sharedGUIdata, serverData);
            ArrayList list = serverData.UserSelection;
            foreach (string[] o in list)
            {
                // add elements to dialog... 
                if (uf.ActiveDirectoryItems[o[0]] == null)
                {
                    uf.ActiveDirectoryItems.Add(o[0], new UserForm.ActiveDirectoryItem(o[1], o[0], o[2] == "True", o[3]));
                }
            }
            sharedGUIdata.openDialog = uf;
            DialogResult dlgresult = uf.ShowDialog();
            sharedGUIdata.openDialog = null;
            if (DialogResult.OK == dlgresult)
            {
                Cursor = Cursors.WaitCursor;
                ArrayList objects = new ArrayList();
                foreach (string key in uf.ActiveDirectoryItems.Keys)
                {
                    UserForm.ActiveDirectoryItem item = (UserForm.ActiveDirectoryItem)uf.ActiveDirectoryItems[key];
                    string[] o = { item.ActiveDirectoryPath, item.DisplayName, item.IsGroup.ToString(), item.SID };
                    objects.Add(o);
                }
                Cursor = Cursors.Default;
                serverData.updateUserSelection(objects);
            }

        }
        void userUpdate(Object server, EventArgs e)
        {
            serverData.updateUserSelection(null);
        }

        /// <summary>
        /// Searches the Roles node's children by text and returns Guid.Empty when no role has that
        /// name. The Roles node must already exist.
        /// </summary>
        Guid getGuidForRoleName(string name)
        {
            foreach (TreeNode tn in userTopNodeRoles.Nodes)
            {
                if (tn.Text == name)
                {
                    return new Guid(((TagInfo)tn.Tag).itemID.ID);
                }
            }
            return Guid.Empty;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing with a newly built delegate works because delegates compare equal when
                // their target and method match.
                serverData.SecurityDatasetEvent -= new EventHandler(MakeUserTreeHandler);

                serverData.RoleListEvent -= new EventHandler(MakeNewRoleTreeHandler);

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RoleTree));
            this.contextMenuRoleUser = new System.Windows.Forms.ContextMenu();
            this.menuItem18 = new System.Windows.Forms.MenuItem();
            this.contextMenuRole = new System.Windows.Forms.ContextMenu();
            this.menuItemCMRoleEdit = new System.Windows.Forms.MenuItem();
            this.menuItemCMRoleDelete = new System.Windows.Forms.MenuItem();
            this.contextMenuUserUsers = new System.Windows.Forms.ContextMenu();
            this.menuItem16 = new System.Windows.Forms.MenuItem();
            this.menuItem30 = new System.Windows.Forms.MenuItem();
            this.contextMenuUserRoles = new System.Windows.Forms.ContextMenu();
            this.menuItemCMRoleNew = new System.Windows.Forms.MenuItem();
            this.contextMenuUser = new System.Windows.Forms.ContextMenu();
            this.menuItemUserAdd = new System.Windows.Forms.MenuItem();
            this.menuItemUserRemove = new System.Windows.Forms.MenuItem();
            this.contextMenuGroup = new System.Windows.Forms.ContextMenu();
            this.menuItemGroupAdd = new System.Windows.Forms.MenuItem();
            this.menuItemGroupRemove = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // contextMenuRoleUser
            // 
            this.contextMenuRoleUser.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem18});
            // 
            // menuItem18
            // 
            this.menuItem18.Index = 0;
            resources.ApplyResources(this.menuItem18, "menuItem18");
            this.menuItem18.Click += new System.EventHandler(this.roleUserRemove);
            // 
            // contextMenuRole
            // 
            this.contextMenuRole.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCMRoleEdit,
            this.menuItemCMRoleDelete});
            // 
            // menuItemCMRoleEdit
            // 
            this.menuItemCMRoleEdit.Index = 0;
            resources.ApplyResources(this.menuItemCMRoleEdit, "menuItemCMRoleEdit");
            this.menuItemCMRoleEdit.Click += new System.EventHandler(this.roleConfigEdit);
            // 
            // menuItemCMRoleDelete
            // 
            this.menuItemCMRoleDelete.Index = 1;
            resources.ApplyResources(this.menuItemCMRoleDelete, "menuItemCMRoleDelete");
            this.menuItemCMRoleDelete.Click += new System.EventHandler(this.roleConfigDelete);
            // 
            // contextMenuUserUsers
            // 
            this.contextMenuUserUsers.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem16,
            this.menuItem30});
            // 
            // menuItem16
            // 
            this.menuItem16.Index = 0;
            resources.ApplyResources(this.menuItem16, "menuItem16");
            this.menuItem16.Click += new System.EventHandler(this.userMaint);
            // 
            // menuItem30
            // 
            this.menuItem30.Index = 1;
            resources.ApplyResources(this.menuItem30, "menuItem30");
            this.menuItem30.Click += new System.EventHandler(this.userUpdate);
            // 
            // contextMenuUserRoles
            // 
            this.contextMenuUserRoles.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCMRoleNew});
            // 
            // menuItemCMRoleNew
            // 
            this.menuItemCMRoleNew.Index = 0;
            resources.ApplyResources(this.menuItemCMRoleNew, "menuItemCMRoleNew");
            this.menuItemCMRoleNew.Click += new System.EventHandler(this.roleConfigNew);
            // 
            // contextMenuUser
            // 
            this.contextMenuUser.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemUserAdd,
            this.menuItemUserRemove});
            // 
            // menuItemUserAdd
            // 
            this.menuItemUserAdd.Index = 0;
            resources.ApplyResources(this.menuItemUserAdd, "menuItemUserAdd");
            this.menuItemUserAdd.Click += new System.EventHandler(this.AddUserToRole);
            // 
            // menuItemUserRemove
            // 
            this.menuItemUserRemove.Index = 1;
            resources.ApplyResources(this.menuItemUserRemove, "menuItemUserRemove");
            this.menuItemUserRemove.Click += new System.EventHandler(this.RemoveUserFromRole);
            // 
            // contextMenuGroup
            // 
            this.contextMenuGroup.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemGroupAdd,
            this.menuItemGroupRemove});
            // 
            // menuItemGroupAdd
            // 
            this.menuItemGroupAdd.Index = 0;
            resources.ApplyResources(this.menuItemGroupAdd, "menuItemGroupAdd");
            // 
            // menuItemGroupRemove
            // 
            this.menuItemGroupRemove.Index = 1;
            resources.ApplyResources(this.menuItemGroupRemove, "menuItemGroupRemove");
            // 
            // RoleTree
            // 
            this.Name = "RoleTree";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
        #endregion

    }
}
