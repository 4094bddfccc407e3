/*
 * Builds and drives the server branch of a configuration tree, with context menus to add, edit,
 * delete, enable, disable and recheck servers, remove disabled cameras, inputs and outputs, and
 * manage server folders. The constructor creates the menus and hands them to a TreeNodeServers
 * root node, which it adds to the supplied TreeView. SetConfigAccess shows or hides every editing
 * menu item and sets the admin flag. ContextMenuSelect then adjusts items for the node being
 * opened on. Each click handler reads the TagInfo of sharedGUIdata.treeNodeUnderMouse and passes
 * the change to serverData, by saving or deleting objects, changing folders, or sending a status
 * command.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.Dialogs.Config;
using VideoOS.Central.ClientControl.ExceptionDialog;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.Shared;
using VideoOS.Central.Shared.Command;
using VideoOS.Central.Shared.Info;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.ClientControl.Dialogs.Config.Server;

namespace VideoOS.Central.ClientControl.Panels.NavigationTree
{
    /// <summary>
    /// Summary description for HostTree.
    /// </summary>
    ///
    internal class HostTree : UserControl 
    {
        private ServerData serverData; // central data depository
        /// <summary>
        /// Shared with other panels. Every handler reads treeNodeUnderMouse from it, and openDialog
        /// is set to a modal form only while that form is showing.
        /// </summary>
        private SharedGUIdata sharedGUIdata;
        private TreeView cfgTree;
        
        /// <summary>
        /// Root node added to cfgTree by the constructor. Dispose cleans it up and sets it to null.
        /// </summary>
        internal TreeNodeServers hostTopNode;
        /// <summary>
        /// Written only by SetConfigAccess; while false, ContextMenuSelect changes no menu item and
        /// returns false.
        /// </summary>
        private bool admin;

        private System.ComponentModel.Container components = null;
        private ContextMenu contextMenuHostTop;
        private MenuItem menuItemTopNew;
        private ContextMenu contextMenuHost;
        private MenuItem menuItemCMServerNew;
        private MenuItem menuItemCMServerEdit;
        private MenuItem menuItemCMServerDelete;
        private MenuItem menuItemSep1;
        private MenuItem menuItemCMaddSlaves;
        private MenuItem menuItemSep2;
        private MenuItem menuItemDisable;
        private MenuItem menuItemEnable;
        private MenuItem menuItemSep3;
        private MenuItem menuItemCMRefreshAccess;
        private ContextMenu contextMenuCMCamera;
        private MenuItem menuItemTopSeperator;
        private MenuItem menuItemCMCreateFolder;
        private MenuItem menuItemCMRenameFolder;
        private MenuItem menuItemCMDeleteFolder;
        private MenuItem menuItemCMCameraDelete;

        /// <summary>
        /// InitializeComponent has to run before the root node is built, because the three context
        /// menus passed to TreeNodeServers are null until then.
        /// </summary>
        internal HostTree(EnvContainer env, TreeView treeView)
        {
            // Required for Windows Form Designer support
            this.serverData = env.serverData;
            this.sharedGUIdata = env.sharedGUIdata;
            this.cfgTree = treeView;
            InitializeComponent();
            this.hostTopNode = new TreeNodeServers(serverData,sharedGUIdata, contextMenuHostTop, contextMenuHost, contextMenuCMCamera, true);
            this.cfgTree.Nodes.Add(this.hostTopNode);
        }

        /// <summary>
        /// Delegates to the root node; this control adds nothing of its own to the fill.
        /// </summary>
        internal void Fill()
        {
            this.hostTopNode.Fill();
        }

        /// <summary>
        /// When c is false, the root Tag carries a null menu instead of contextMenuHostTop, and
        /// every editing item and separator is hidden. When c is true, all of them are shown again.
        /// </summary>
        internal void SetConfigAccess(bool c)
        {
            if (!c)
            {
                this.hostTopNode.Tag = new TagInfo(ItemType.folder, null);
            }
            else
            {
                this.hostTopNode.Tag = new TagInfo(ItemType.folder, contextMenuHostTop);
            }

            // Disable and Enable are both made visible here, but ContextMenuSelect later leaves
            // only one of them showing for each server.
            menuItemCMServerNew.Visible = c;
            menuItemCMServerEdit.Visible = c;
            menuItemCMServerDelete.Visible = c;
            menuItemCMaddSlaves.Visible = c;
            menuItemDisable.Visible = c;
            menuItemEnable.Visible = c;
            menuItemCMCreateFolder.Visible = c;
            menuItemCMRenameFolder.Visible = c;
            menuItemCMDeleteFolder.Visible = c;
            menuItemCMCameraDelete.Visible = c;
            menuItemTopNew.Visible = c;
            menuItemTopSeperator.Visible = c;
            menuItemCMRefreshAccess.Visible = c;
            menuItemSep1.Visible = c;
            menuItemSep2.Visible = c;
            menuItemSep3.Visible = c;

                    
            // Recorded last, so ContextMenuSelect only acts after the menus have been set to
            // match.
            this.admin = c;
        }

        /// <summary>
        /// Returns true only for a non-root server whose state is disabled or nolicense. It returns
        /// false when admin is off, for every other item type, and when the server lookup throws.
        /// For a server, Edit and Delete are enabled exactly when it returns true. Example: an open
        /// non-root server shows Disable, action stays false, and Edit and Delete are greyed out.
        /// </summary>
        internal bool ContextMenuSelect(ItemID itemID)
        {
            bool action = false;

            if (admin)
            {
                switch (itemID.TypeOfID)
                {
                    case ItemType.server:
                        try
                        {
                            // new Guid throws on an ID that is not a GUID string. The empty catch
                            // then leaves the menu items as far as they had been set.
                            ServerSessionInfo ssi = this.serverData.getSSI(new Guid(itemID.ID));
                            menuItemCMaddSlaves.Enabled = ssi.hasSlaves;
                            // Both items are hidden first, so exactly one of Enable or Disable is
                            // shown by the branches below.
                            menuItemDisable.Visible = false;
                            menuItemEnable.Visible = false;
                            if (ssi.getState() == ServerSessionInfo.SessionState.disabled)
                            {
                                menuItemEnable.Visible = true;
                                action = true;
                            }
                            else if (ssi.getState() == ServerSessionInfo.SessionState.nolicense)
                            {
                                menuItemEnable.Visible = true;
                                action = true;
                            }
                            else
                            {
                                menuItemDisable.Visible = true;
                            }

                            //if root then it is not possible to change disable status.
                            if (ssi.Type == ConfigHost.ServerType.ROOT)
                            {
                                // Clearing action for a root server disables Edit and Delete and
                                // makes the method return false, whatever its state.
                                action = false;
                            }

                            menuItemCMServerEdit.Enabled = action;
                            menuItemCMServerDelete.Enabled = action;
                        }
                        catch (Exception)
                        {
                        }
                        break;
                    case ItemType.camera:
                    case ItemType.input:
                        // Delete is enabled only when config access is allowed and the node's icon
                        // is the disabled camera or disabled input image. The inner break leaves
                        // the switch before the line that disables the item.
                        if(this.serverData.isAllowed("config", null))
                        {
                            if(this.sharedGUIdata.treeNodeUnderMouse.ImageIndex == this.sharedGUIdata.cameraDisabledIx ||
                                this.sharedGUIdata.treeNodeUnderMouse.ImageIndex == this.sharedGUIdata.inputDisabledIconIx)
                            {
                                menuItemCMCameraDelete.Enabled = true;
                                break;
                            }
                        }
                        menuItemCMCameraDelete.Enabled = false;
                        break;
                    // Same rule as for cameras and inputs, but matched against the disabled output
                    // icon.
                    case ItemType.output:
                        if(this.serverData.isAllowed("config", null))
                        {
                            if(this.sharedGUIdata.treeNodeUnderMouse.ImageIndex == this.sharedGUIdata.outputDisabledIconIx)
                            {
                                menuItemCMCameraDelete.Enabled = true;
                                break;
                            }
                        }
                        menuItemCMCameraDelete.Enabled = false;
                        break;
                    case ItemType.folder :
                        
                        // A folder can be renamed whenever its ID is non-empty. Delete also needs
                        // the node to have no child nodes.
                        menuItemCMRenameFolder.Enabled = itemID.ID != "";
                        //make sure folder is empty
                        menuItemCMDeleteFolder.Enabled = itemID.ID != "" && itemID.TypeOfID == ItemType.folder &&
                            (this.sharedGUIdata != null && this.sharedGUIdata.treeNodeUnderMouse.Nodes.Count == 0);

                        break;

                    
                }
            }
            return action;
        }

        /// <summary>
        /// The parent folder path is taken from the node that was right-clicked, so the new server
        /// is saved under that folder.
        /// </summary>
        internal void hostConfigNew(object sender, EventArgs e)
        {
            if (this.sharedGUIdata.treeNodeUnderMouse == null)
            {
                return;
            }
            // lookup existing folder location
            String parentFolder = TreeNodeUtil.GetFolderPath(this.sharedGUIdata.treeNodeUnderMouse,ItemType.folder);
            
            // create new edit form
            HostForm hostForm = new HostForm(this.serverData, sharedGUIdata);

            ArrayList hostList = this.serverData.getHosts();
            // A new host is always offered to the form with the open session state.
            hostForm.setDefinedHosts(hostList, ServerSessionInfo.SessionState.open);

            // openDialog points at the form only while ShowDialog is running and is cleared as
            // soon as it returns.
            this.sharedGUIdata.openDialog = hostForm;
            // Index 0 is the default choice; it maps to XPE when the result is saved.
            hostForm.comboBoxServerType.SelectedIndex = 0;

            DialogResult result = hostForm.ShowDialog();
            this.sharedGUIdata.openDialog = null;
            if (DialogResult.OK == result)
            {
                // Combo index 0 maps to XPE and any other index maps to XPServer. hostConfigEdit
                // uses the reverse mapping.
                ConfigHost.ServerType serverType = hostForm.comboBoxServerType.SelectedIndex == 0 ? ConfigHost.ServerType.XPE : ConfigHost.ServerType.XPServer;
                // The server is identified by the GUID the form holds in serverGuid. The literal
                // in the engine-name position is what hostConfigEdit replaces with the stored
                // EngineName.
                serverData.saveObject("", typeof(ConfigHost),
                    new ConfigHost(hostForm.serverGuid,
                                hostForm.serverAddress.Text, 
                                hostForm.userName.Text, 
                                hostForm.password.Text, 
                                hostForm.port.Text,
                                hostForm.userNameImageServer.Text,
                                hostForm.passwordImageServer.Text,
                                hostForm.portImageServer.Text,
                                hostForm.checkBoxEvents.CheckState == CheckState.Checked,
                                "",
                                serverType,
                                parentFolder));
            }
        }

        /// <summary>
        /// Loads the stored ConfigHost for the node's GUID, fills the form from it, and saves a new
        /// ConfigHost under the same GUID if the user confirms. Nodes with Guid.Empty are skipped.
        /// Any exception, including a bad GUID string, is logged through serverData.Log with its
        /// message.
        /// </summary>
        internal void hostConfigEdit(object sender, EventArgs e)
        {
            if (this.sharedGUIdata.treeNodeUnderMouse == null)
            {
                return;
            }
            TagInfo tag = (TagInfo) this.sharedGUIdata.treeNodeUnderMouse.Tag;
            try
            {
                Guid serverID = new Guid(tag.itemID.ID);
                if (serverID != Guid.Empty)
                {
                    // create edit form
                    HostForm hostForm = new HostForm(this.serverData, sharedGUIdata);
                    // Uses the server's current session state; this happens before the stored
                    // object is checked for null.
                    hostForm.setDefinedHosts(this.serverData.getHosts(), this.serverData.getSSI(serverID).getState()); 
                    ConfigHost hostObject = (ConfigHost) serverData.getObject(tag.itemID.ID, typeof(ConfigHost));
                    // If no stored object is found, the method returns without showing the form.
                    if (hostObject == null)
                    {
                        return;
                    }
                    // Reverse of the save mapping: XPE selects index 0 and every other type
                    // selects index 1.
                    hostForm.comboBoxServerType.SelectedIndex = hostObject.Type == ConfigHost.ServerType.XPE ? 0 : 1;
                    hostForm.serverGuid = serverID;
                    hostForm.serverAddress.Text = hostObject.Address;
                    hostForm.port.Text = hostObject.CentralPort;
                    hostForm.userName.Text = hostObject.CentralUser;
                    hostForm.password.Text = hostObject.CentralPassword;
                    hostForm.userNameImageServer.Text = hostObject.ISUser;
                    hostForm.portImageServer.Text = hostObject.ISPort;
                    hostForm.passwordImageServer.Text = hostObject.ISPassword;
                    bool eEnable = hostObject.EventEnable;
                    hostForm.checkBoxEvents.CheckState = (eEnable ? CheckState.Checked : CheckState.Unchecked);
                    this.sharedGUIdata.openDialog = hostForm;
                
                    DialogResult result = hostForm.ShowDialog();
                    this.sharedGUIdata.openDialog = null;
                    if (DialogResult.OK == result)
                    {
                        ConfigHost.ServerType serverType = hostForm.comboBoxServerType.SelectedIndex == 0 ? ConfigHost.ServerType.XPE : ConfigHost.ServerType.XPServer;
                        // EngineName and Path are copied from the stored object, so an edit never
                        // moves the server to another folder.
                        serverData.saveObject("", typeof(ConfigHost),
                            new ConfigHost(serverID,
                                        hostForm.serverAddress.Text, 
                                        hostForm.userName.Text,
                                        hostForm.password.Text,
                                        hostForm.port.Text,
                                        hostForm.userNameImageServer.Text,
                                        hostForm.passwordImageServer.Text,
                                        hostForm.portImageServer.Text,
                                        hostForm.checkBoxEvents.CheckState == CheckState.Checked,
                                        hostObject.EngineName,
                                        serverType,
                                        hostObject.Path));
                    }
                }
            }
            catch(Exception ex)
            {
                serverData.Log("Client:hostConfigEdit: " + ex.Message);
            }
        }

        /// <summary>
        /// Asks for Yes/No confirmation, showing the server name, then deletes the host by GUID.
        /// new Guid is not guarded here, so an ID that is not a GUID throws out of the handler.
        /// </summary>
        internal void hostConfigDelete(object server, EventArgs e)
        {
            if (this.sharedGUIdata.treeNodeUnderMouse == null)
            {
                return;
            }
            TagInfo tag = (TagInfo) this.sharedGUIdata.treeNodeUnderMouse.Tag;
            String serverName = this.serverData.getNameFromId(tag.itemID);
            DialogResult dlgResult = Utils.ShowMessageYesNoButtons(Resources.Strings.CONFIRM, String.Format(Resources.Strings.CONFIRMSERVERDELETE, serverName), this);
            if (dlgResult == DialogResult.Yes)
            {
                this.serverData.deleteHost(new Guid(tag.itemID.ID));
            }
        }

        /// <summary>
        /// Asks serverData to detect slaves for this server. Nodes with a null or empty ID are
        /// ignored.
        /// </summary>
        private void hostConfigSlaves(object server, EventArgs e)
        {
            if (this.sharedGUIdata.treeNodeUnderMouse == null)
            {
                return;
            }
            TagInfo tag = (TagInfo) this.sharedGUIdata.treeNodeUnderMouse.Tag;
            String hostIDString = tag.itemID.ID;
            if (hostIDString != null && !hostIDString.Equals(""))
            {
                this.serverData.detectSlaves(new Guid(tag.itemID.ID));
            }
        }

        /// <summary>
        /// Sends DISABLESERVER through serverCommandThread, but only for server nodes with a
        /// non-empty ID. Any exception is swallowed.
        /// </summary>
        private void actionServerDisable(object sender, EventArgs e)
        {
            if (this.sharedGUIdata.treeNodeUnderMouse == null)
            {
                return;
            }
            try
            {
                TagInfo tag = (TagInfo) this.sharedGUIdata.treeNodeUnderMouse.Tag;
                String itemIDString = tag.itemID.ID;
                if (itemIDString != null && !itemIDString.Equals("") && tag.itemID.TypeOfID == ItemType.server)
                {
                    this.serverData.serverCommandThread.SetItemStatus("DISABLESERVER", tag.itemID, 0);
                }
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// Same checks as actionServerDisable, but sends ENABLESERVER.
        /// </summary>
        private void actionServerEnable(object sender, EventArgs e)
        {
            if (this.sharedGUIdata.treeNodeUnderMouse == null)
            {
                return;
            }
            try
            {
                TagInfo tag = (TagInfo) this.sharedGUIdata.treeNodeUnderMouse.Tag;
                String itemIDString = tag.itemID.ID;
                if (itemIDString != null && !itemIDString.Equals("") && tag.itemID.TypeOfID == ItemType.server)
                {
                    this.serverData.serverCommandThread.SetItemStatus("ENABLESERVER", tag.itemID, 0);
                }
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// Same checks as actionServerDisable, but sends RECHECKACCESS.
        /// </summary>
        private void configHostRefresh(object sender, EventArgs e)
        {
            if (this.sharedGUIdata.treeNodeUnderMouse == null)
            {
                return;
            }
            try
            {
                TagInfo tag = (TagInfo) this.sharedGUIdata.treeNodeUnderMouse.Tag;
                String itemIDString = tag.itemID.ID;
                if (itemIDString != null && !itemIDString.Equals("") && tag.itemID.TypeOfID == ItemType.server)
                {
                    this.serverData.serverCommandThread.SetItemStatus("RECHECKACCESS", tag.itemID, 0);
                }
            }
            catch(Exception)
            {
            }
        }


        /// <summary>
        /// Before removing the item, counts the MapObjectPosition objects returned for its ID so
        /// the confirmation can report them. Example: 3 found uses ITEMREMOVE1 with the count 3,
        /// none found uses ITEMREMOVE0. The object is deleted only after OK.
        /// </summary>
        private void cameraConfigRemove(object sender, EventArgs e)
        {
            if (this.sharedGUIdata.treeNodeUnderMouse == null)
            {
                return;
            }
            TagInfo tag = (TagInfo) this.sharedGUIdata.treeNodeUnderMouse.Tag;
            String hostIDString = tag.itemID.ID;
            if (hostIDString != null && !hostIDString.Equals(""))
            {
                ArrayList objList = this.serverData.getAllObjects(typeof(MapObjectPosition), hostIDString);
                DialogResult dlgResult;
                String message;
                if (objList.Count == 0)
                {
                    message = String.Format(Resources.Strings.ITEMREMOVE0, this.sharedGUIdata.treeNodeUnderMouse.Text);
                }
                else
                {
                    message = String.Format(Resources.Strings.ITEMREMOVE1, this.sharedGUIdata.treeNodeUnderMouse.Text, objList.Count);
                }
            
                dlgResult = Utils.ShowMessageOKCancelButton(Resources.Strings.CONFIRM,message,this);
                if (dlgResult == DialogResult.OK)
                {
                    this.serverData.deleteObject(typeof(Camera), hostIDString);
                }
            }
        }

        /// <summary>
        /// Renames a folder only when its IDint is 0, it is not a cameraFolder, and it is not the
        /// root node. A name that already exists at that path shows DUPLICATENAME and changes
        /// nothing.
        /// </summary>
        private void OnRenameFolder(object sender, System.EventArgs e)
        {
            if (this.sharedGUIdata.treeNodeUnderMouse == null)
            {
                return;
            }
            TagInfo _tag = (TagInfo) this.sharedGUIdata.treeNodeUnderMouse.Tag;
            int id = _tag.itemID.IDint;
            if (id != 0 || _tag.itemID.TypeOfID == ItemType.cameraFolder || this.sharedGUIdata.treeNodeUnderMouse == this.hostTopNode)
            {
                return;
            }
            TextEntryForm textDialog = new TextEntryForm();

            // The dialog starts with the current name, and its Text property returns the edited
            // name.
            textDialog.Text = this.sharedGUIdata.treeNodeUnderMouse.Text;
            textDialog.Label = this.sharedGUIdata.stringResourceManager.GetString("RENAMEFOLDER");
            DialogResult dlgResult = textDialog.ShowDialog();
            if (dlgResult == DialogResult.OK)
            {
                String folderName = textDialog.Text;
                if (!this.serverData.ConfigFolderExist("servers", TreeNodeUtil.GetFolderPath(this.sharedGUIdata.treeNodeUnderMouse,ItemType.folder), folderName))
                {
                    this.serverData.ConfigFolderRename("servers", TreeNodeUtil.GetFolderPath(this.sharedGUIdata.treeNodeUnderMouse,ItemType.folder), folderName);
                    // The node is renamed first and its path is read again afterwards, so
                    // UpdateAllPaths receives the path computed after the rename.
                    this.sharedGUIdata.treeNodeUnderMouse.Text = folderName;
                    UpdateAllPaths(this.sharedGUIdata.treeNodeUnderMouse, TreeNodeUtil.GetFolderPath(this.sharedGUIdata.treeNodeUnderMouse,ItemType.folder));
                }
                else
                {
                    Utils.ShowMessageAsError(Resources.Strings.ERROR, Resources.Strings.DUPLICATENAME, this);
                }
            }
        }

        /// <summary>
        /// Walks the subtree recursively. For a folder child it extends the path with "." and the
        /// child's text; for any other child it loads that child's ConfigHost, sets Path and saves
        /// it. Example: path "A" with subfolder "B" holding a server saves the server with Path
        /// "A.B". A server directly under the parent gets "A".
        /// </summary>
        private void UpdateAllPaths(TreeNode parent, String path)
        {
            foreach(TreeNode child in parent.Nodes)
            {
                TagInfo _tag = (TagInfo) child.Tag;
                if (_tag.itemID.TypeOfID == ItemType.folder)
                {
                    String folderPath = path + "." + child.Text;
                    this.UpdateAllPaths(child, folderPath);
                }
                else
                {
                    ConfigHost h = (ConfigHost)this.serverData.getObject(_tag.itemID.ID, typeof(ConfigHost));
                    h.Path = path;
                    this.serverData.saveObject("", typeof(ConfigHost), h);
                }
            }
        }

        private void OnCreateFolder(object sender, System.EventArgs e)
        {
            if (this.sharedGUIdata.treeNodeUnderMouse == null)
            {
                return;
            }
            TagInfo _tag = (TagInfo) this.sharedGUIdata.treeNodeUnderMouse.Tag;
            
            // Only nodes with IDint 0 may get subfolders.
            if (_tag.itemID.IDint != 0)
            {
                // not the 'main' tree
                return;
            }
            if (_tag.itemID.TypeOfID == ItemType.server)
            {
                //not possible to create subfolder under a server
                return;
            }
            TextEntryForm textDialog = new TextEntryForm();
            textDialog.Label = this.sharedGUIdata.stringResourceManager.GetString("NEWFOLDER");
            if(textDialog.ShowDialog() == DialogResult.OK)
            {
                String folderName = textDialog.Text;
                // If a child node with this name already exists, nothing is created and no message
                // is shown.
                TreeNode child = TreeNodeUtil.FindTreeNodeName(this.sharedGUIdata.treeNodeUnderMouse, folderName,false);
                if (child == null)
                {
                    // Trim('.') strips dots at both ends. Under a node whose path is blank, "Site"
                    // is saved as "Site" rather than ".Site"; under "A" it becomes "A.Site". Dots
                    // the user typed at either end of the name are removed too.
                    this.serverData.ConfigFolderAdd("servers", (TreeNodeUtil.GetFolderPath(this.sharedGUIdata.treeNodeUnderMouse,ItemType.folder) + "." + folderName).Trim('.'));
                }
            }
        }

        /// <summary>
        /// Removes the folder at the node's path without asking for confirmation. Server nodes, and
        /// folders that still have child nodes, are refused with FOLDERINUSE.
        /// </summary>
        private void OnDeleteFolder(object sender, System.EventArgs e)
        {
            if (this.sharedGUIdata.treeNodeUnderMouse == null)
            {
                return;
            }
            TagInfo _tag = (TagInfo) this.sharedGUIdata.treeNodeUnderMouse.Tag;
            
            if (_tag.itemID.IDint != 0)
            {
                // not the 'main' tree
                return;
            }
            if (_tag.itemID.TypeOfID == ItemType.server || this.sharedGUIdata.treeNodeUnderMouse.Nodes.Count > 0)
            {
                Utils.ShowMessageAsError(Resources.Strings.ERROR, Resources.Strings.FOLDERINUSE, this);
                return;
            }
            this.serverData.ConfigFolderRemove("servers", TreeNodeUtil.GetFolderPath(this.sharedGUIdata.treeNodeUnderMouse,ItemType.folder));
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The root node is cleaned up and set to null so a second Dispose call skips it. The
            // designer components are disposed next, and base.Dispose always runs.
            if (disposing)
            {
                if (this.hostTopNode != null)
                {
                    this.hostTopNode.Cleanup();
                    this.hostTopNode = null;
                }
                if (components != null) 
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HostTree));
            this.contextMenuHostTop = new System.Windows.Forms.ContextMenu();
            this.menuItemTopNew = new System.Windows.Forms.MenuItem();
            this.menuItemTopSeperator = new System.Windows.Forms.MenuItem();
            this.menuItemCMCreateFolder = new System.Windows.Forms.MenuItem();
            this.menuItemCMRenameFolder = new System.Windows.Forms.MenuItem();
            this.menuItemCMDeleteFolder = new System.Windows.Forms.MenuItem();
            this.contextMenuHost = new System.Windows.Forms.ContextMenu();
            this.menuItemCMServerNew = new System.Windows.Forms.MenuItem();
            this.menuItemCMServerEdit = new System.Windows.Forms.MenuItem();
            this.menuItemCMServerDelete = new System.Windows.Forms.MenuItem();
            this.menuItemSep1 = new System.Windows.Forms.MenuItem();
            this.menuItemCMaddSlaves = new System.Windows.Forms.MenuItem();
            this.menuItemSep2 = new System.Windows.Forms.MenuItem();
            this.menuItemDisable = new System.Windows.Forms.MenuItem();
            this.menuItemEnable = new System.Windows.Forms.MenuItem();
            this.menuItemSep3 = new System.Windows.Forms.MenuItem();
            this.menuItemCMRefreshAccess = new System.Windows.Forms.MenuItem();
            this.contextMenuCMCamera = new System.Windows.Forms.ContextMenu();
            this.menuItemCMCameraDelete = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // contextMenuHostTop
            // 
            this.contextMenuHostTop.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemTopNew,
            this.menuItemTopSeperator,
            this.menuItemCMCreateFolder,
            this.menuItemCMRenameFolder,
            this.menuItemCMDeleteFolder});
            // 
            // menuItemTopNew
            // 
            this.menuItemTopNew.Index = 0;
            resources.ApplyResources(this.menuItemTopNew, "menuItemTopNew");
            this.menuItemTopNew.Click += new System.EventHandler(this.hostConfigNew);
            // 
            // menuItemTopSeperator
            // 
            this.menuItemTopSeperator.Index = 1;
            resources.ApplyResources(this.menuItemTopSeperator, "menuItemTopSeperator");
            // 
            // menuItemCMCreateFolder
            // 
            this.menuItemCMCreateFolder.Index = 2;
            resources.ApplyResources(this.menuItemCMCreateFolder, "menuItemCMCreateFolder");
            this.menuItemCMCreateFolder.Click += new System.EventHandler(this.OnCreateFolder);
            // 
            // menuItemCMRenameFolder
            // 
            this.menuItemCMRenameFolder.Index = 3;
            resources.ApplyResources(this.menuItemCMRenameFolder, "menuItemCMRenameFolder");
            this.menuItemCMRenameFolder.Click += new System.EventHandler(this.OnRenameFolder);
            // 
            // menuItemCMDeleteFolder
            // 
            this.menuItemCMDeleteFolder.Index = 4;
            resources.ApplyResources(this.menuItemCMDeleteFolder, "menuItemCMDeleteFolder");
            this.menuItemCMDeleteFolder.Click += new System.EventHandler(this.OnDeleteFolder);
            // 
            // contextMenuHost
            // 
            this.contextMenuHost.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCMServerNew,
            this.menuItemCMServerEdit,
            this.menuItemCMServerDelete,
            this.menuItemSep1,
            this.menuItemCMaddSlaves,
            this.menuItemSep2,
            this.menuItemDisable,
            this.menuItemEnable,
            this.menuItemSep3,
            this.menuItemCMRefreshAccess});
            // 
            // menuItemCMServerNew
            // 
            this.menuItemCMServerNew.Index = 0;
            resources.ApplyResources(this.menuItemCMServerNew, "menuItemCMServerNew");
            this.menuItemCMServerNew.Click += new System.EventHandler(this.hostConfigNew);
            // 
            // menuItemCMServerEdit
            // 
            this.menuItemCMServerEdit.Index = 1;
            resources.ApplyResources(this.menuItemCMServerEdit, "menuItemCMServerEdit");
            this.menuItemCMServerEdit.Click += new System.EventHandler(this.hostConfigEdit);
            // 
            // menuItemCMServerDelete
            // 
            this.menuItemCMServerDelete.Index = 2;
            resources.ApplyResources(this.menuItemCMServerDelete, "menuItemCMServerDelete");
            this.menuItemCMServerDelete.Click += new System.EventHandler(this.hostConfigDelete);
            // 
            // menuItemSep1
            // 
            this.menuItemSep1.Index = 3;
            resources.ApplyResources(this.menuItemSep1, "menuItemSep1");
            // 
            // menuItemCMaddSlaves
            // 
            this.menuItemCMaddSlaves.Index = 4;
            resources.ApplyResources(this.menuItemCMaddSlaves, "menuItemCMaddSlaves");
            this.menuItemCMaddSlaves.Click += new System.EventHandler(this.hostConfigSlaves);
            // 
            // menuItemSep2
            // 
            this.menuItemSep2.Index = 5;
            resources.ApplyResources(this.menuItemSep2, "menuItemSep2");
            // 
            // menuItemDisable
            // 
            this.menuItemDisable.Index = 6;
            resources.ApplyResources(this.menuItemDisable, "menuItemDisable");
            this.menuItemDisable.Click += new System.EventHandler(this.actionServerDisable);
            // 
            // menuItemEnable
            // 
            this.menuItemEnable.Index = 7;
            resources.ApplyResources(this.menuItemEnable, "menuItemEnable");
            this.menuItemEnable.Click += new System.EventHandler(this.actionServerEnable);
            // 
            // menuItemSep3
            // 
            this.menuItemSep3.Index = 8;
            resources.ApplyResources(this.menuItemSep3, "menuItemSep3");
            // 
            // menuItemCMRefreshAccess
            // 
            this.menuItemCMRefreshAccess.Index = 9;
            resources.ApplyResources(this.menuItemCMRefreshAccess, "menuItemCMRefreshAccess");
            this.menuItemCMRefreshAccess.Click += new System.EventHandler(this.configHostRefresh);
            // 
            // contextMenuCMCamera
            // 
            this.contextMenuCMCamera.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCMCameraDelete});
            // 
            // menuItemCMCameraDelete
            // 
            this.menuItemCMCameraDelete.Index = 0;
            resources.ApplyResources(this.menuItemCMCameraDelete, "menuItemCMCameraDelete");
            this.menuItemCMCameraDelete.Click += new System.EventHandler(this.cameraConfigRemove);
            // 
            // HostTree
            // 
            this.Name = "HostTree";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
        #endregion
    }
}
