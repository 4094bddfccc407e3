/*
 * Shows alarm time profiles and their configuration folders as a branch of a tree view owned by
 * the caller, and runs the context-menu actions that create, copy, edit and delete profiles and
 * folders. The constructor adds the top node and subscribes to the server data's folder-change
 * event. makeAlarmTimeTree rebuilds the branch from the server's folder list and profile list. The
 * menu handlers act on the shared node under the mouse, and ContextMenuSelect is expected to set
 * which items are enabled before the menu shows. Changes are written through the server data
 * object; folder renames also update the tree and the stored profile paths directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using VideoOS.Central.ClientControl.ExceptionDialog;
using VideoOS.Central.ClientControl.Resources;
using VideoOS.Central.ClientControl.Util;
using VI = VideoOS.Central.Shared;
using VideoOS.Central.Shared.Info;
using VSS = VideoOS.Central.ClientControl.Connection;
using VSU = VideoOS.Central.ClientControl.Util;
using VSS2 = VideoOS.Central.ClientControl.Shared;

namespace VideoOS.Central.ClientControl.Panels.NavigationTree
{
	public class TimeProfileTree : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Source of folder lists and time profiles, and the target of every save, delete and
        /// folder change made here.
        /// </summary>
        VSS.ServerData serverData;
        /// <summary>
        /// Shared GUI state: string resources, image indexes, the node under the mouse that every
        /// menu handler acts on, and the open-dialog slot.
        /// </summary>
        VSS2.SharedGUIdata sharedGUIdata;
        /// <summary>
        /// Tree view passed in by the caller; this control adds its own top node to it and never
        /// creates the view.
        /// </summary>
        private System.Windows.Forms.TreeView cfgTree;

        /// <summary>
        /// Root of the time profile branch; folders and profiles hang below it, and profile paths
        /// are built relative to it.
        /// </summary>
        private System.Windows.Forms.TreeNode alarmTimeTopNode;
        private System.Windows.Forms.ContextMenu contextMenuAlarmTimeConfig;
        private System.Windows.Forms.MenuItem menuItemCMAlarmTimeNew;
        private System.Windows.Forms.MenuItem menuItemCMAlarmTimeEdit;
        private System.Windows.Forms.MenuItem menuItemCMAlarmTimeDelete;
        private System.Windows.Forms.MenuItem menuItem1;
        private MenuItem menuItemCMCreateFolder;
        private MenuItem menuItemCMRenameFolder;
        private MenuItem menuItemCMDeleteFolder;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Designer components must exist before the top node is built, because the node's tag
        /// refers to the context menu that InitializeComponent creates.
        /// </summary>
        public TimeProfileTree(VSS2.EnvContainer env, TreeView treeView)
		{
            serverData = env.serverData;
            sharedGUIdata = env.sharedGUIdata;
            cfgTree = treeView;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            alarmTimeTopNode = cfgTree.Nodes.Add(sharedGUIdata.stringResourceManager.GetString("AlarmTimeProfiles"));
            alarmTimeTopNode.ImageIndex = sharedGUIdata.folderClosedIx;
            alarmTimeTopNode.SelectedImageIndex = sharedGUIdata.folderClosedIx;
            alarmTimeTopNode.Tag = new TagInfo(ItemType.folder, contextMenuAlarmTimeConfig); 
            // From here on, each folder change on the server updates the folder nodes under the
            // top node.
            serverData.configFoldersChangedEvent += configFoldersChangedEvent;

        }


        private void configFoldersChangedEvent()
        {
            // The event may arrive on a non-UI thread, so the handler queues itself to the
            // control's thread and returns, and the tree is only changed on the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new VSU.TreeNodeServers.DelegateFunction(configFoldersChangedEvent));
                return;
            }

            if (serverData.ConfigFolders != null)
            {
                ArrayList folderNames = serverData.ConfigFolders.FolderNodes("alarmtimes");
                if (folderNames != null)
                {
                    foreach (string newName in folderNames)
                    {
                        // Adds only folders that have no node yet, so existing nodes and the
                        // profiles under them stay in place.
                        if (TreeNodeUtil.FindTreeNodeName(alarmTimeTopNode, newName, false) == null)
                        {
                            TreeNodeUtil.MakeOrGetNode(alarmTimeTopNode, sharedGUIdata, newName, contextMenuAlarmTimeConfig, ItemType.folder);
                        }
                    }
                }  
                // After adding, folder nodes the server no longer lists are pruned, which keeps
                // the branch in step with the folder list.
                TreeNodeUtil.RemoveUndefinedFolders(alarmTimeTopNode, ItemType.folder, folderNames);
            }            
        }

        /// <summary>
        /// Detaches the whole branch without clearing it, so AddNode can put back the same node
        /// with its children.
        /// </summary>
        internal void RemoveNode()
        {
            if (alarmTimeTopNode != null)
            {
                if (cfgTree.Nodes.Contains(alarmTimeTopNode))
                    cfgTree.Nodes.Remove(alarmTimeTopNode);
            }
        }
        internal void AddNode()
        {
            // The Contains check keeps the top node from being added twice.
            if (!cfgTree.Nodes.Contains(alarmTimeTopNode))
                cfgTree.Nodes.Add(alarmTimeTopNode);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeProfileTree));
            this.contextMenuAlarmTimeConfig = new System.Windows.Forms.ContextMenu();
            this.menuItemCMAlarmTimeNew = new System.Windows.Forms.MenuItem();
            this.menuItemCMAlarmTimeEdit = new System.Windows.Forms.MenuItem();
            this.menuItemCMAlarmTimeDelete = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItemCMCreateFolder = new System.Windows.Forms.MenuItem();
            this.menuItemCMRenameFolder = new System.Windows.Forms.MenuItem();
            this.menuItemCMDeleteFolder = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // contextMenuAlarmTimeConfig
            // 
            this.contextMenuAlarmTimeConfig.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCMAlarmTimeNew,
            this.menuItemCMAlarmTimeEdit,
            this.menuItemCMAlarmTimeDelete,
            this.menuItem1,
            this.menuItemCMCreateFolder,
            this.menuItemCMRenameFolder,
            this.menuItemCMDeleteFolder});
            // 
            // menuItemCMAlarmTimeNew
            // 
            this.menuItemCMAlarmTimeNew.Index = 0;
            resources.ApplyResources(this.menuItemCMAlarmTimeNew, "menuItemCMAlarmTimeNew");
            this.menuItemCMAlarmTimeNew.Click += new System.EventHandler(this.alarmConfigNew);
            // 
            // menuItemCMAlarmTimeEdit
            // 
            this.menuItemCMAlarmTimeEdit.Index = 1;
            resources.ApplyResources(this.menuItemCMAlarmTimeEdit, "menuItemCMAlarmTimeEdit");
            this.menuItemCMAlarmTimeEdit.Click += new System.EventHandler(this.alarmConfigEdit);
            // 
            // menuItemCMAlarmTimeDelete
            // 
            this.menuItemCMAlarmTimeDelete.Index = 2;
            resources.ApplyResources(this.menuItemCMAlarmTimeDelete, "menuItemCMAlarmTimeDelete");
            this.menuItemCMAlarmTimeDelete.Click += new System.EventHandler(this.alarmConfigDelete);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 3;
            resources.ApplyResources(this.menuItem1, "menuItem1");
            // 
            // menuItemCMCreateFolder
            // 
            this.menuItemCMCreateFolder.Index = 4;
            resources.ApplyResources(this.menuItemCMCreateFolder, "menuItemCMCreateFolder");
            this.menuItemCMCreateFolder.Click += new System.EventHandler(this.CreateFolder);
            // 
            // menuItemCMRenameFolder
            // 
            this.menuItemCMRenameFolder.Index = 5;
            resources.ApplyResources(this.menuItemCMRenameFolder, "menuItemCMRenameFolder");
            this.menuItemCMRenameFolder.Click += new System.EventHandler(this.RenameFolder);
            // 
            // menuItemCMDeleteFolder
            // 
            this.menuItemCMDeleteFolder.Index = 6;
            resources.ApplyResources(this.menuItemCMDeleteFolder, "menuItemCMDeleteFolder");
            this.menuItemCMDeleteFolder.Click += new System.EventHandler(this.OnDeleteFolder);
            // 
            // TimeProfileTree
            // 
            this.Name = "TimeProfileTree";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Only the profile new, edit and delete items are hidden; folder items stay visible
        /// whatever the access flag is.
        /// </summary>
        internal void SetConfigAccess(bool c)
        {
            menuItemCMAlarmTimeNew.Visible = c;
            menuItemCMAlarmTimeEdit.Visible = c;
            menuItemCMAlarmTimeDelete.Visible = c;
        }

        /// <summary>
        /// Sets item enablement for the right-clicked item: profiles can be edited or deleted but
        /// get no folder actions, and folders get folder actions but no profile edit or delete.
        /// Other item types leave the enabled state as it was.
        /// </summary>
        internal void ContextMenuSelect(ItemID itemId, ItemType itemType)
        {
            if (itemType == ItemType.alarmTime)
            {
                menuItemCMAlarmTimeEdit.Enabled = true;
                menuItemCMAlarmTimeDelete.Enabled = true;

                menuItemCMCreateFolder.Enabled = false;
                menuItemCMRenameFolder.Enabled = false;
                menuItemCMDeleteFolder.Enabled = false;
            }
            else if (itemType == ItemType.folder)
            {
                menuItemCMAlarmTimeEdit.Enabled = false;
                menuItemCMAlarmTimeDelete.Enabled = false;

                menuItemCMCreateFolder.Enabled = true;
                // Rename is enabled only for a folder whose ID is not empty.
                menuItemCMRenameFolder.Enabled = (itemId.ID != "");
                // Delete additionally needs the node under the mouse to have no children, so a
                // folder holding profiles or subfolders cannot be removed from here.
                menuItemCMDeleteFolder.Enabled = itemId.ID != "" && sharedGUIdata != null && sharedGUIdata.treeNodeUnderMouse != null && sharedGUIdata.treeNodeUnderMouse.Nodes.Count == 0;
            }
        }

        /// <summary>
        /// Opens the message filter configuration dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void msgFilterConfig(object sender, System.EventArgs e)
		{
            // Runs modally; openDialog points at the form only while it is shown and is cleared
            // after it closes.
            VideoOS.Central.ClientControl.Dialogs.Config.Alarm.MsgFilterForm mff = new VideoOS.Central.ClientControl.Dialogs.Config.Alarm.MsgFilterForm(serverData, sharedGUIdata);
            sharedGUIdata.openDialog = mff;
            mff.ShowDialog();
            sharedGUIdata.openDialog = null;
        }

        public void makeAlarmTimeTree()
        {
            SuspendLayout();
            // Expanded nodes are recorded before clearing, so the user's open folders are expanded
            // again after the rebuild.
            Hashtable openedItems = new Hashtable();
            TreeNodeUtil.GetOpenItems(alarmTimeTopNode, ref openedItems);

            alarmTimeTopNode.Nodes.Clear();

            // Called directly to recreate the folder nodes right after the clear, before profiles
            // are placed into them.
            configFoldersChangedEvent();

            ArrayList items = serverData.getConfigAlarmTime();
            if (items != null)
            {
                foreach (VI.Command.TimeProfile group in items)
                {
                    TreeNode parentNode;

                    // A profile with no path goes straight under the top node; otherwise its
                    // folder node is found or created from the path, so a profile whose folder is
                    // not in the folder list still gets a node.
                    if (group.Path == null || group.Path == "")
                    {
                        parentNode = alarmTimeTopNode;
                    }
                    else
                    {
                       parentNode = TreeNodeUtil.MakeOrGetNode(alarmTimeTopNode, sharedGUIdata, group.Path, contextMenuAlarmTimeConfig, ItemType.folder);
                    }
                    TreeNode n = parentNode.Nodes.Add(group.Name);
                    // The tag carries the profile Guid as text; the edit, delete and path-update
                    // code parses it back with new Guid.
                    n.Tag = new TagInfo(new ItemID(ItemType.alarmTime,group.Id.ToString()), contextMenuAlarmTimeConfig);
                    n.SelectedImageIndex = sharedGUIdata.timeProfileIx;
                    n.ImageIndex = sharedGUIdata.timeProfileIx;
                }
            }
            // Reopens the folders recorded above; nodes that no longer exist after the rebuild
            // simply stay absent.
            TreeNodeUtil.OpenItems(alarmTimeTopNode, openedItems);
            ResumeLayout();
        }

        /// <summary>
        /// After clicking "New..." - open the time profile dialog for a new profile.
        ///                          When a time profile is selected, its data is used as a copy.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void alarmConfigNew(object sender, System.EventArgs e)
        {
            Dialogs.Config.Alarm.DialogAddEditTimeProfile atpForm = new VideoOS.Central.ClientControl.Dialogs.Config.Alarm.DialogAddEditTimeProfile(sharedGUIdata);
            VI.Command.TimeProfile newTimeProfile = new VI.Command.TimeProfile();

            string path = "";
            if (sharedGUIdata.treeNodeUnderMouse != null)
            {
                // The new profile goes into the folder of the right-clicked node, whether that
                // node is a folder or a profile.
                path = TreeNodeUtil.GetFolderPath(sharedGUIdata.treeNodeUnderMouse, ItemType.folder);
                TagInfo tag = (TagInfo) sharedGUIdata.treeNodeUnderMouse.Tag;
                if (tag != null && tag.itemID != null && tag.itemID.TypeOfID == ItemType.alarmTime)
                {
                    //if you rightclick a timeprofile, add a new one with the same data
                    var id = new Guid(tag.itemID.ID);
                    newTimeProfile = serverData.getConfigAlarmTime(id);
                    // A copied profile gets " (2)" added to its name, e.g. "Weekdays" becomes
                    // "Weekdays (2)", and its name, description and time definition prefill the
                    // dialog.
                    newTimeProfile.Name = newTimeProfile.Name + " (2)";
                    atpForm.TimeProfileInfo.NameOfProfile = newTimeProfile.Name;
                    atpForm.TimeProfileInfo.Description = newTimeProfile.Description;
                    atpForm.TimeProfileInfo.TimeXML = newTimeProfile.Definition;
                }
            }

            // A fresh Guid is assigned after any copy, so saving creates a new profile and leaves
            // the source profile untouched.
            newTimeProfile.Id = Guid.NewGuid();
            Boolean keepOpen;
            // The dialog keeps reopening while the chosen name is already in use; Cancel ends the
            // loop without saving.
            do{
                keepOpen = false;
                    if (DialogResult.OK == atpForm.ShowDialog())
                {
                    var timeProfileInfo = atpForm.TimeProfileInfo;
                    newTimeProfile.Name = timeProfileInfo.NameOfProfile;
                    newTimeProfile.Description = timeProfileInfo.Description;
                    newTimeProfile.Definition = timeProfileInfo.TimeXML;
                    newTimeProfile.Path = path;
                    // The new profile's own Id is passed along with the name for the duplicate
                    // check.
                    if (serverData.duplicateTimeProfileName(newTimeProfile.Name, newTimeProfile.Id))
                    {
                        Utils.ShowMessageAsError(Strings.ERROR, Strings.TIMEPROFILENAMEUSED, this);
                        keepOpen = true;
                    }
                    else
                    {
                        serverData.saveObject(newTimeProfile.Id.ToString(),typeof(VI.Command.TimeProfile), newTimeProfile);
                    }
                }
            }while(keepOpen);
        }

        /// <summary>
        /// 
        /// After clicking "Edit..." - open the time profile dialog for edit.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void alarmConfigEdit(object sender, System.EventArgs e)
        {
            if(sharedGUIdata.treeNodeUnderMouse == null)
                return;
            TagInfo tag = (TagInfo) sharedGUIdata.treeNodeUnderMouse.Tag;
            // The right-clicked node's tag ID is parsed as a Guid and the profile is fetched from
            // the server data before the type check; a missing profile ends the method with no
            // dialog.
            var serverAlarmTimeProfileNodeId = new Guid(tag.itemID.ID);
            var serverAlarmTimeProfileNode = serverData.getConfigAlarmTime(serverAlarmTimeProfileNodeId);
            if (serverAlarmTimeProfileNode == null)
                return;
            if (tag.itemID.TypeOfID != ItemType.alarmTime)
                return;

            Dialogs.Config.Alarm.DialogAddEditTimeProfile atpForm = new VideoOS.Central.ClientControl.Dialogs.Config.Alarm.DialogAddEditTimeProfile(sharedGUIdata);
            // The dialog is filled from the fetched profile, and after OK the dialog values are
            // copied back onto that same object before the duplicate-name check.
            atpForm.TimeProfileInfo.NameOfProfile = serverAlarmTimeProfileNode.Name;
            atpForm.TimeProfileInfo.Description = serverAlarmTimeProfileNode.Description;
            atpForm.TimeProfileInfo.TimeXML = serverAlarmTimeProfileNode.Definition;

            sharedGUIdata.openDialog = atpForm;

            Boolean keepOpen;
            do
            {
                keepOpen = false;
                if (DialogResult.OK == atpForm.ShowDialog())
                {
                    var timeProfileInfo = atpForm.TimeProfileInfo;
                    serverAlarmTimeProfileNode.Name = timeProfileInfo.NameOfProfile;
                    serverAlarmTimeProfileNode.Description = timeProfileInfo.Description;
                    serverAlarmTimeProfileNode.Definition = timeProfileInfo.TimeXML;
                    // The profile's own Id goes to the duplicate check with its name; on a clash
                    // the error is shown and the dialog reopens with the user's entries.
                    if (serverData.duplicateTimeProfileName(serverAlarmTimeProfileNode.Name, serverAlarmTimeProfileNode.Id))
                    {
                        keepOpen = true;
                        Utils.ShowMessageAsError(Strings.ERROR, Strings.TIMEPROFILENAMEUSED, this);
                    }
                    else
                    {
                        serverData.saveObject(serverAlarmTimeProfileNode.Id.ToString(), typeof(VI.Command.TimeProfile), serverAlarmTimeProfileNode);
                    }
                }
            }
            while (keepOpen);
            // Cleared after the loop ends, whether the user saved or cancelled.
            sharedGUIdata.openDialog = null;
        }

        /// <summary>
        /// 
        /// After clicking "Delete..." - delete it.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void alarmConfigDelete(object sender, System.EventArgs e)
        {
            if (sharedGUIdata.treeNodeUnderMouse == null)
                return;
            TagInfo tag = (TagInfo)sharedGUIdata.treeNodeUnderMouse.Tag;
            var timeProfiletId = new Guid(tag.itemID.ID);
            if (tag.itemID.TypeOfID != ItemType.alarmTime)
                return;

            // Deletion is refused with an error when the server data reports the profile as in
            // use.
            if (!serverData.canDeleteTimeProfile(timeProfiletId))
            {
                VideoOS.Central.ClientControl.ExceptionDialog.Utils.ShowMessageAsError(Strings.ERROR, Strings.CANNOTDELETEPROFILEINUSE, this);
                return;
            }
            // The confirm prompt shows the node's display text; only OK leads to deletion.
            if (DialogResult.OK.Equals(Utils.ShowMessageOKCancelButton(Strings.CONFIRM, Strings.CONFIRMDELETE + " " + sharedGUIdata.treeNodeUnderMouse.Text, this)))
            {
                serverData.deleteObject(typeof(VI.Command.TimeProfile), timeProfiletId.ToString()); 
            }
        }

        private void CreateFolder(object sender, EventArgs e)
        {
            if (sharedGUIdata.treeNodeUnderMouse == null)
                return;
            TagInfo ti = (TagInfo)sharedGUIdata.treeNodeUnderMouse.Tag;
            // Only nodes whose integer ID is zero pass this check, and profile nodes are excluded
            // next, so new folders are created only under folder nodes.
            int k = ti.itemID.IDint;
            if (k != 0)
                return;
            if (ti.itemID.TypeOfID == ItemType.alarmTime)
                return;
            TextEntryForm f = new TextEntryForm();
            f.Label = sharedGUIdata.stringResourceManager.GetString("NEWFOLDER");
            if (f.ShowDialog() == DialogResult.OK)
            {
                string newName = f.Text;

                // If a child with that name already exists under the node, nothing is created and
                // no message is shown.
                if (TreeNodeUtil.FindTreeNodeName(sharedGUIdata.treeNodeUnderMouse, newName, false) == null)
                {
                    // The new folder path is the parent path plus a dot plus the name, with outer
                    // dots trimmed; e.g. parent "Site.North" and name "Night" give
                    // "Site.North.Night", and an empty parent path gives ".Night", trimmed to
                    // "Night".
                    serverData.ConfigFolderAdd("alarmtimes", (TreeNodeUtil.GetFolderPath(sharedGUIdata.treeNodeUnderMouse, ItemType.folder) + "." + newName).Trim('.'));
                }
            }
        }

        private void RenameFolder(object sender, EventArgs e)
        {
            if (sharedGUIdata.treeNodeUnderMouse == null)
                return;
            TagInfo ti = (TagInfo)sharedGUIdata.treeNodeUnderMouse.Tag;
            int k = ti.itemID.IDint;
            if (k != 0)
                return;
            if (ti.itemID.TypeOfID == ItemType.alarmTime)
                return;
            // The top node is the branch root and cannot be renamed.
            if (sharedGUIdata.treeNodeUnderMouse == alarmTimeTopNode)
                return;

            TextEntryForm f = new TextEntryForm();
            f.Text = sharedGUIdata.treeNodeUnderMouse.Text;
            f.Label = sharedGUIdata.stringResourceManager.GetString("RENAMEFOLDER");

            if (f.ShowDialog() == DialogResult.OK)
            {
                string newName = f.Text;
                // The existence check and the rename both take the old folder path of the node
                // under the mouse together with the new name, so the node text must not change
                // before these calls.
                if (!serverData.ConfigFolderExist("alarmtimes", TreeNodeUtil.GetFolderPath(sharedGUIdata.treeNodeUnderMouse, ItemType.folder), newName))
                {
                    //update the cache and the server
                    serverData.ConfigFolderRename("alarmtimes", TreeNodeUtil.GetFolderPath(sharedGUIdata.treeNodeUnderMouse, ItemType.folder), newName);
                    //update the tree, events do not come back to us for these changes.
                    sharedGUIdata.treeNodeUnderMouse.Text = newName;
                    //update the paths of the contained time profiles
                    UpdateAllPaths(sharedGUIdata.treeNodeUnderMouse, GetPath(sharedGUIdata.treeNodeUnderMouse));
                }
                else
                {
                    // Nothing is renamed when a folder with that name already exists there.
                    ExceptionDialog.Utils.ShowMessageAsError(Strings.ERROR, Strings.DUPLICATENAME, this);
                }
            }
        }

        private void OnDeleteFolder(object sender, EventArgs e)
        {
            if (sharedGUIdata.treeNodeUnderMouse == null)
                return;
            TagInfo ti = (TagInfo)sharedGUIdata.treeNodeUnderMouse.Tag;
            int k = ti.itemID.IDint;
            if (k != 0)
                return;
            // Refuses with a folder-in-use error when the node is not a folder or still has
            // children; an empty folder is removed from the server's folder list only.
            if (ti.itemID.TypeOfID != ItemType.folder || sharedGUIdata.treeNodeUnderMouse.Nodes.Count > 0)
            {
                ExceptionDialog.Utils.ShowMessageAsError(Strings.ERROR, Strings.FOLDERINUSE, this);
                return;
            }

            serverData.ConfigFolderRemove("alarmtimes", TreeNodeUtil.GetFolderPath(sharedGUIdata.treeNodeUnderMouse, ItemType.folder));
        }

        /// <summary>
        /// Builds a dotted path from the node up to, but not including, the top node; e.g. folder
        /// "B" inside "A" under the top node gives "A.B".
        /// </summary>
        private string GetPath(TreeNode tn)
        {
            string path = tn.Text;
            while (tn.Parent != null && tn.Parent != alarmTimeTopNode)
            {
                tn = tn.Parent;
                path = tn.Text + "." + path;
            }
            return path.Trim('.');
        }
        /// <summary>
        /// Walks the subtree depth-first: folder children extend the path with their text and
        /// recurse, and each profile child is fetched, given the current path and saved. E.g. after
        /// renaming "A" to "C", a profile inside subfolder "X" gets path "C.X".
        /// </summary>
        private void UpdateAllPaths(TreeNode parent, string path)
        {
            foreach (TreeNode tn in parent.Nodes)
            {
                TagInfo ti = (TagInfo)tn.Tag;
                if (ti.itemID.TypeOfID == ItemType.folder)
                {
                    // do the sub-tree
                    string subpath = path + "." + tn.Text;
                    UpdateAllPaths(tn, subpath);
                }
                else
                {
                    // do the object
                    var id = new Guid(ti.itemID.ID);
                    VI.Command.TimeProfile profile = serverData.getConfigAlarmTime(id);
                    profile.Path = path;
                    serverData.saveObject(profile.Id.ToString(), typeof(VI.Command.TimeProfile), profile);

                }
            }
        }
    }
}
