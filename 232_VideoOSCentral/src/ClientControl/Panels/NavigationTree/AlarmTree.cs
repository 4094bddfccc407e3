  /*
   * Builds and maintains the alarm-definition branch of a shared TreeView. Folder nodes come from
   * the server's "alarms" config folders, and alarm nodes come from the server's alarm list, each
   * placed under its group folder. Context-menu clicks read sharedGUIdata.treeNodeUnderMouse and
   * its TagInfo. They either open modal dialogs or call serverData to create, edit or delete
   * alarms, manage folders, clean up, or toggle disable status. A confirmed alarm dialog triggers
   * makeAlarmTree, which rebuilds the whole branch and keeps expanded nodes open. Folder and
   * disabled-set change events, subscribed on Load, are posted to the UI thread with BeginInvoke.
   */
  using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;

using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.ExceptionDialog;
using VideoOS.Central.Shared.Command;
using VideoOS.Central.Shared.Info;

namespace VideoOS.Central.ClientControl.Panels.NavigationTree
{
	/// <summary>
	/// Configuration Tree and forms.
	/// </summary>
	internal class AlarmTree : System.Windows.Forms.UserControl
	{
		#region Variables
		private ServerData serverData;
		private SharedGUIdata sharedGUIdata;

		/// <summary>
		/// Shared tree supplied by the caller; this control only adds, removes and fills its own
		/// top node in it.
		/// </summary>
		private System.Windows.Forms.TreeView cfgTree;
		/// <summary>
		/// Root of the branch, created once in the constructor and kept, so RemoveNode/AddNode
		/// detach and reattach the same node with its children and tags intact.
		/// </summary>
		private System.Windows.Forms.TreeNode alarmTopNode;

		private System.Windows.Forms.ContextMenu contextMenuAlarmConfig;
		private System.Windows.Forms.MenuItem menuItemCMAlarmNew;
		private System.Windows.Forms.MenuItem menuItemCMAlarmEdit;
		private System.Windows.Forms.MenuItem menuItemCMAlarmDelete;
		private System.Windows.Forms.MenuItem menuItemCMAlarmSep;
		private System.Windows.Forms.MenuItem menuItemCMAlarmSettings;

		private System.Windows.Forms.ContextMenu contextMenuFilter;
		private System.Windows.Forms.MenuItem menuItemCMFilterEdit;
		private MenuItem menuItem1;
		private MenuItem menuItemCMCreateFolder;
		private MenuItem menuItemCMRenameFolder;
		private MenuItem menuItemCMDeleteFolder;
		private MenuItem menuItem2;
	    private MenuItem menuItemCMCleanUp;
	    /// <summary>
	    /// Its check state mirrors whether the alarm node shows the disabled icon (see
	    /// ContextMenuSelect); clicking it toggles the server status.
	    /// </summary>
	    private MenuItem menuItemDisableAlarm;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region Init+Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		internal AlarmTree(EnvContainer env, TreeView treeView)
		{
			serverData = env.serverData;
			sharedGUIdata = env.sharedGUIdata;
			cfgTree = treeView;

			InitializeComponent();

			// The top node's TagInfo carries ItemType.alarms and contextMenuAlarmConfig, so
			// right-clicking the root offers the same folder menu as any alarm folder.
			alarmTopNode = cfgTree.Nodes.Add(sharedGUIdata.stringResourceManager.GetString("Alarmdefinitions"));
			alarmTopNode.ImageIndex = sharedGUIdata.folderClosedIx;
			alarmTopNode.SelectedImageIndex = sharedGUIdata.folderClosedIx;
			alarmTopNode.Tag = new TagInfo(ItemType.alarms, contextMenuAlarmConfig);
		}
		/// <summary>
		/// Constructor/OnLoad
		/// </summary>
		private void OnLoad(object sender, System.EventArgs e)
		{
			serverData.configFoldersChangedEvent += new ServerData.ConfigFoldersChangedDelegate(serverData_configFoldersChangedEvent);
            sharedGUIdata.ConfigAlarmDisabledChangedEvent += UpdateAllAlarmIcons;
		}

		private void serverData_configFoldersChangedEvent()
		{
			// The folder event may be raised off the UI thread; BeginInvoke re-posts this same
			// method to the UI thread and returns at once, so the update then runs asynchronously.
			if (this.InvokeRequired)
			{
				// Marshal the delegate...
				this.BeginInvoke(new TreeNodeServers.DelegateFunction(serverData_configFoldersChangedEvent));
				return;
			}

			if (serverData.ConfigFolders != null)
			{
				// Only folders missing from the tree are created, so calling this repeatedly adds
				// no duplicate nodes.
				ArrayList list = serverData.ConfigFolders.FolderNodes("alarms");
				if (list != null)
				{
					foreach (string s in list)
					{
						if (TreeNodeUtil.FindTreeNodeName(alarmTopNode, s, false) == null)
							TreeNodeUtil.MakeOrGetNode(alarmTopNode, sharedGUIdata, s, contextMenuAlarmConfig, ItemType.alarms);
					}
				}
				// Cleanup any empty nodes (deleted)
				TreeNodeUtil.RemoveUndefinedFolders(alarmTopNode, ItemType.alarms, list);
			}
		}
		#endregion

        #region Public methods
		/// <summary>
		/// Remove the Configuration tree
		/// </summary>
		internal void RemoveNode()
		{
			if (alarmTopNode != null)
			{
				if (cfgTree.Nodes.Contains(alarmTopNode))
				{
					cfgTree.Nodes.Remove(alarmTopNode);
				}
			}
		}
		/// <summary>
		/// Add the Configuration tree
		/// </summary>
		internal void AddNode()
		{
			// Guarded so a second AddNode doesn't add the node twice.
			if (cfgTree.Nodes.Contains(alarmTopNode) == false)
				cfgTree.Nodes.Add(alarmTopNode);
		}

		/// <summary>
		/// Config access is stored only as menu visibility; ContextMenuSelect later copies
		/// menuItemCMAlarmNew.Visible into the folder items, so this call decides them too.
		/// </summary>
		internal void SetConfigAccess(bool c)
		{
			menuItemCMAlarmNew.Visible = c;
			menuItemCMAlarmEdit.Visible = c;
			menuItemCMAlarmDelete.Visible = c;

			menuItemCMCreateFolder.Visible = c;
			menuItemCMRenameFolder.Visible = c;
		}
		/// <summary>
		/// Alters the context menu on a context menu open event.
		/// </summary>
		internal void ContextMenuSelect(ItemID itemID, TreeNode node)
		{
			// On an alarm node the folder and settings items are hidden, and edit/delete are
			// enabled.
			if (itemID.TypeOfID == ItemType.alarm) // point to an alarm
			{
				menuItemCMAlarmEdit.Enabled = true;
				menuItemCMAlarmDelete.Enabled = true;
				menuItemCMAlarmSettings.Visible = false;
				menuItemCMAlarmSep.Visible = false;
				menuItem1.Visible = false;

				menuItemCMCreateFolder.Visible = false;
				menuItemCMRenameFolder.Visible = false;
				menuItemCMDeleteFolder.Visible = false;

			    // Clean-up is enabled only when the server grants the "alarmcleanup" permission.
			    if (serverData.isAllowed("alarmcleanup", null))
			        menuItemCMCleanUp.Enabled = true;
			    else
			        menuItemCMCleanUp.Enabled = false;

			    menuItemDisableAlarm.Visible = true;
                // Disabled state is read back from the icon, e.g. a node showing
                // alarmDisabledIconIx gets a checked item.
                menuItemDisableAlarm.Checked = node.ImageIndex == sharedGUIdata.alarmDisabledIconIx;
            }
			else if (itemID.TypeOfID == ItemType.alarms) // Folder
			{
				menuItemCMAlarmEdit.Enabled = false;
				menuItemCMAlarmDelete.Enabled = false;
				menuItemCMAlarmSettings.Visible = true;
				menuItemCMAlarmSep.Visible = true;
				menuItem1.Visible = true;

				// Folder items follow the config-access flag; rename and delete are further hidden
				// when the node's ID is the empty string.
				menuItemCMCreateFolder.Visible = menuItemCMAlarmNew.Visible;
                menuItemCMRenameFolder.Visible = menuItemCMAlarmNew.Visible && itemID.ID != "";
                menuItemCMDeleteFolder.Visible = menuItemCMAlarmNew.Visible && itemID.ID != "";
			    menuItemCMCleanUp.Enabled = false;
                menuItemDisableAlarm.Visible = false;
			}
		}
		/// <summary>
		/// Remove all. Used when logoff occurs
		/// </summary>
		internal void RemoveAll()
		{
			RemoveNode();
		}

		public void msgFilterConfig(object sender, System.EventArgs e)
		{
            Dialogs.Config.Alarm.MsgFilterForm msgFilterForm = new VideoOS.Central.ClientControl.Dialogs.Config.Alarm.MsgFilterForm(serverData, sharedGUIdata);
			// openDialog holds the modal form while it is shown and is cleared afterwards, the
			// same pattern used by every dialog below.
			sharedGUIdata.openDialog = msgFilterForm;
			// Modal dialog
			DialogResult result = msgFilterForm.ShowDialog();
			sharedGUIdata.openDialog = null;
		}

		/// <summary>
		/// Create all alarm nodes.
		/// </summary>
		public void makeAlarmTree()
		{
            // Layout is suspended for the whole rebuild so the tree isn't redrawn per node.
            SuspendLayout();

			// Save state & clear
			Hashtable openNodes = new Hashtable();
			// Expanded nodes are recorded before Clear, because Clear discards them; OpenItems
			// re-expands them at the end.
			TreeNodeUtil.GetOpenItems(alarmTopNode,  ref openNodes);
			alarmTopNode.Nodes.Clear();

			// Apply folder
			serverData_configFoldersChangedEvent();

			// Get the Alarm definitions
			ArrayList list = serverData.getConfigAlarm();
			if (list != null)
			{
				// An alarm with a null or empty group goes directly under the top node; otherwise
				// MakeOrGetNode yields its group folder, creating it if absent.
				foreach (ConfigAlarmDetail cAlarm in list)
				{
					TreeNode pNode;
					if (cAlarm.group == null || cAlarm.group == "") // Put at top if no group
						pNode = alarmTopNode;
					else
						pNode = TreeNodeUtil.MakeOrGetNode(alarmTopNode, sharedGUIdata, cAlarm.group, contextMenuAlarmConfig, ItemType.alarms);

					TreeNode camera = pNode.Nodes.Add(cAlarm.name);
					camera.Tag = new TagInfo (new VideoOS.Central.Shared.Info.ItemID(ItemType.alarm, cAlarm.id), contextMenuAlarmConfig);
					// All alarms start with the enabled icon; disabled ones are marked below from
					// the shared disabled set.
					camera.ImageIndex = camera.SelectedImageIndex = sharedGUIdata.alarmIconIx;
				}
			}

			// Disabled icons are applied after all nodes exist; with a null disabled set every
			// alarm keeps the enabled icon.
			if (sharedGUIdata.ConfigAlarmDisabled != null)
				UpdateAllAlarmIconsNodes(alarmTopNode, sharedGUIdata.ConfigAlarmDisabled);

			// Restore open state
			TreeNodeUtil.OpenItems(alarmTopNode, openNodes);

            ResumeLayout();
		}


	    private delegate void UpdateAllAlarmIconsNodesDelegate(TreeNode node, Hashtable disabledAlarmDefinitions);

        /// <summary>
        /// Handler for ConfigAlarmDisabledChangedEvent; it always posts through BeginInvoke, so the
        /// refresh runs later on the UI thread, and does nothing until the disabled set is
        /// non-null.
        /// </summary>
        public void UpdateAllAlarmIcons()
        {
            if (alarmTopNode != null)
            {
                if (sharedGUIdata.ConfigAlarmDisabled != null)
                {
                    UpdateAllAlarmIconsNodesDelegate dlg = new UpdateAllAlarmIconsNodesDelegate(UpdateAllAlarmIconsNodes);
                    object[] args = new object[] {alarmTopNode, sharedGUIdata.ConfigAlarmDisabled};
                    this.BeginInvoke(dlg, args);
                }
            }
        }
        /// <summary>
        /// Recurses into folder nodes and sets each alarm's icon from the set keyed by IDint; e.g.
        /// alarm 7 with a non-null entry at key 7 gets the disabled icon. Every child's Tag must be
        /// a TagInfo.
        /// </summary>
        void UpdateAllAlarmIconsNodes(TreeNode node, Hashtable disabledAlarmDefinitions)
        {
            foreach (TreeNode n in node.Nodes)
            {
                TagInfo info = (TagInfo)n.Tag;
                if (info.itemID.TypeOfID == ItemType.alarms)
                {
                    UpdateAllAlarmIconsNodes(n, disabledAlarmDefinitions);
                    continue;
                }
                if (disabledAlarmDefinitions[info.itemID.IDint] != null)
                    n.ImageIndex = sharedGUIdata.alarmDisabledIconIx;
                else
                    n.ImageIndex = sharedGUIdata.alarmIconIx;
                // The selected icon is kept equal so selecting a node doesn't hide its disabled
                // state.
                n.SelectedImageIndex = n.ImageIndex;
            }
        }
		/// <summary>
		/// Create a blank Alarm and call the Alarm detail Dialog.
		/// Process the changed information before returning.
		/// </summary>
		public void alarmConfigNew(object sender, System.EventArgs e)
		{
			// Passed to AlarmDetailForm: -999999 with no alarm under the mouse, or the negated id
			// of the alarm under the mouse (alarm 12 gives -12).
			int alarmId = -999999;
			string folder = "";
			if (sharedGUIdata.treeNodeUnderMouse != null)
			{
				TagInfo info = (TagInfo)sharedGUIdata.treeNodeUnderMouse.Tag;

				if (info.itemID.TypeOfID == ItemType.alarm)
					alarmId = -info.itemID.IDint;	// Alarm, use negated id
				// On a folder node, the new alarm is given that folder's path.
				if (info.itemID.TypeOfID == ItemType.alarms)
					folder = TreeNodeUtil.GetFolderPath(sharedGUIdata.treeNodeUnderMouse, ItemType.alarms);
			}

			Dialogs.Config.Alarm.AlarmDetailForm alarmDetailForm = new VideoOS.Central.ClientControl.Dialogs.Config.Alarm.AlarmDetailForm(serverData, sharedGUIdata, alarmId, folder);
			sharedGUIdata.openDialog = alarmDetailForm;
			// Modal dialog
			DialogResult result = alarmDetailForm.ShowDialog();
			sharedGUIdata.openDialog = null;

			// The branch is rebuilt only on OK; a cancelled dialog leaves the tree as is.
			if (DialogResult.OK == result)
			{
				makeAlarmTree();
			}
		}
		/// <summary>
		/// Get the alarm Id from the node under the mouse.
		/// Call the alarmdetail dialog.
		/// Process the changed information before returning.
		/// </summary>
		public void alarmConfigEdit(object sender, System.EventArgs e)
		{
			if (sharedGUIdata.treeNodeUnderMouse == null)
				return;

			TagInfo info = (TagInfo)sharedGUIdata.treeNodeUnderMouse.Tag;

			int alarmId = info.itemID.IDint;
			// An ID of 0 or a non-alarm node (e.g. a folder) means there is nothing to edit.
			if (alarmId == 0)
				return;

			if (info.itemID.TypeOfID != ItemType.alarm)
				return;

			// OK we have the alarmid
			try
			{
				Dialogs.Config.Alarm.AlarmDetailForm alarmDetailForm = new VideoOS.Central.ClientControl.Dialogs.Config.Alarm.AlarmDetailForm(serverData, sharedGUIdata, alarmId, "");
				sharedGUIdata.openDialog = alarmDetailForm;
				
				// Modal dialog
				DialogResult result = alarmDetailForm.ShowDialog();
				sharedGUIdata.openDialog = null;

				if (DialogResult.OK == result)
				{
					makeAlarmTree();
				}
			}
			catch (Exception exp)
			{
				Utils.ShowMessageAsError(Resources.Strings.ERROR, exp, this);
				// The tree is rebuilt after an error too, so it reflects whatever the server now
				// holds.
				makeAlarmTree(); //just in case..
			}
		}
		/// <summary>
		/// Get the alarm Id from the node under the mouse.
		/// Check with the user
		/// Delete the alarm.
		/// </summary>
		public void alarmConfigDelete(object sender, System.EventArgs e)
		{
			if (sharedGUIdata.treeNodeUnderMouse == null)
				return;

			TagInfo info = (TagInfo)sharedGUIdata.treeNodeUnderMouse.Tag;

			int alarmId = info.itemID.IDint;
			if (alarmId == 0)
				return;

			if (info.itemID.TypeOfID != ItemType.alarm)
				return;

			if (DialogResult.OK.Equals(Utils.ShowMessageOKCancelButton(Resources.Strings.CONFIRM, Resources.Strings.CONFIRMDELETE + " " + sharedGUIdata.treeNodeUnderMouse.Text, this)))
			{
				// The server takes the id as a string; the tree is then rebuilt from the server's
				// list.
				serverData.deleteAlarm(""+alarmId);
				makeAlarmTree();
			}
		}

		/// <summary>
		/// Create a folder in the tree.
		/// </summary>
		private void CreateFolder(object sender, System.EventArgs e)
		{
			if (sharedGUIdata.treeNodeUnderMouse == null)
				return;

			TagInfo info = (TagInfo)sharedGUIdata.treeNodeUnderMouse.Tag;
			int alarmId = info.itemID.IDint;
			// Folders are made only under a folder node, one with ID 0 that isn't an alarm.
			if (alarmId != 0)
				return;

			if (info.itemID.TypeOfID == ItemType.alarm)
				return;

			
			// Use a simple dialog to input the new folder name.
			TextEntryForm input = new TextEntryForm();
			input.Label = sharedGUIdata.stringResourceManager.GetString("NEWFOLDER");
			if (input.ShowDialog() == DialogResult.OK)
			{
				string name = input.Text;
				// A name already used by a child of this node is ignored without a message.
				if (TreeNodeUtil.FindTreeNodeName(sharedGUIdata.treeNodeUnderMouse, name,false) == null)
				{
					// The path is the parent path plus "." plus the name, with dots trimmed: under
					// the root "" + "." + "Doors" gives "Doors", under "Site" it gives
					// "Site.Doors". No node is added here; folder nodes come only from
					// serverData_configFoldersChangedEvent or makeAlarmTree.
					serverData.ConfigFolderAdd("alarms", (TreeNodeUtil.GetFolderPath(sharedGUIdata.treeNodeUnderMouse, ItemType.alarms) + "." + name).Trim('.'));
				}
			}
		}
		/// <summary>
		/// Rename a folder in the tree.
		/// </summary>
		private void RenameFolder(object sender, System.EventArgs e)
		{
			if (sharedGUIdata.treeNodeUnderMouse == null)
				return;

			TagInfo info = (TagInfo)sharedGUIdata.treeNodeUnderMouse.Tag;
			int alarmId = info.itemID.IDint;
			if (alarmId != 0)
				return;

			// The top node can't be renamed.
			if (info.itemID.TypeOfID == ItemType.alarm || sharedGUIdata.treeNodeUnderMouse == alarmTopNode)
				return;

			// Use a simple dialog to input the new folder name.
			TextEntryForm input = new TextEntryForm();
			input.Text = sharedGUIdata.treeNodeUnderMouse.Text;
			input.Label = sharedGUIdata.stringResourceManager.GetString("RENAMEFOLDER");
			if (input.ShowDialog() == DialogResult.OK)
			{
				string name = input.Text;
				if (!serverData.ConfigFolderExist("alarms", TreeNodeUtil.GetFolderPath(sharedGUIdata.treeNodeUnderMouse, ItemType.alarms), name))
				{
					// The server rename uses the old path, so it must run before the node text
					// changes.
					serverData.ConfigFolderRename("alarms", TreeNodeUtil.GetFolderPath(sharedGUIdata.treeNodeUnderMouse, ItemType.alarms), name);
					sharedGUIdata.treeNodeUnderMouse.Text = name;
					// GetPath is evaluated after the text change and yields the new path, e.g.
					// "Site.Doors" renamed to "Gates" gives "Site.Gates"; every alarm below then
					// has its group rewritten to match.
					UpdateAllPaths(sharedGUIdata.treeNodeUnderMouse, GetPath(sharedGUIdata.treeNodeUnderMouse));
				}
				else
				{
					Utils.ShowMessageAsError(Resources.Strings.ERROR, Resources.Strings.DUPLICATENAME, this);
				}
			}
		}

		private void OnDeleteFolder(object sender, System.EventArgs e)
		{
			if (sharedGUIdata.treeNodeUnderMouse == null)
				return;

			TagInfo info = (TagInfo)sharedGUIdata.treeNodeUnderMouse.Tag;
			int alarmId = info.itemID.IDint;
			if (alarmId != 0)
				return;

			// Only empty folders are deleted; a folder holding alarms or subfolders gets the
			// folder-in-use error. The node itself isn't removed here.
			if (info.itemID.TypeOfID != ItemType.alarms || sharedGUIdata.treeNodeUnderMouse.Nodes.Count > 0)
			{
				Utils.ShowMessageAsError(Resources.Strings.ERROR, Resources.Strings.FOLDERINUSE, this);
				return;
			}

			serverData.ConfigFolderRemove("alarms", TreeNodeUtil.GetFolderPath(sharedGUIdata.treeNodeUnderMouse, ItemType.alarms));
		}

		private string GetPath(TreeNode tn)
		{
			string path = tn.Text;
			// Walks up to, but not including, the top node, joining names with dots: top > Site >
			// Gates gives "Site.Gates".
			while (tn.Parent != null && tn.Parent != alarmTopNode)
			{
				tn = tn.Parent;
				path = tn.Text + "." + path;
			}
			return path.Trim('.');
		}
		private void UpdateAllPaths(TreeNode parent, string path)
		{
			foreach (TreeNode n in parent.Nodes)
			{
				TagInfo info = (TagInfo)n.Tag;
				if (info.itemID.TypeOfID == ItemType.alarms)
				{
					// Subfolders extend the path, e.g. "Site.Gates" with child "East" gives
					// "Site.Gates.East".
					string lpath = path + "." + n.Text;
					UpdateAllPaths(n, lpath);
					continue;
				}
				// OK, we have an Alarm,  get the Alarm and update the "group", then save it!
				ConfigAlarmDetail alarm = serverData.getConfigAlarmDetail(info.itemID.IDint);
				alarm.group = path;
				serverData.saveObject("", typeof(ConfigAlarmDetail), alarm);
			}
		}

		private void configAlarmSettings(object sender, System.EventArgs e)
		{
			// General settings are read as object 0; if none is returned the dialog isn't shown.
			GeneralSettings gSettings = (GeneralSettings)serverData.getObject(0, typeof(GeneralSettings));
			if (gSettings == null)
				return;

			Dialogs.Management.AlarmSettingsForm alarmSettings = new VideoOS.Central.ClientControl.Dialogs.Management.AlarmSettingsForm(gSettings, sharedGUIdata);
			sharedGUIdata.openDialog = alarmSettings;
			// Modal dialog
			DialogResult result = alarmSettings.ShowDialog();
			sharedGUIdata.openDialog = null;
			if (DialogResult.OK == result)
			{
                serverData.saveObject("", typeof(GeneralSettings), alarmSettings.generalSettings);
                // After saving, the cached generalSettings is replaced so other readers see the
                // new values.
                serverData.generalSettings = alarmSettings.generalSettings;
			}
		}

		private void OnAlarmCleanUp(object sender, System.EventArgs e)
		{
            if (sharedGUIdata.treeNodeUnderMouse == null)
                return;

            TagInfo info = (TagInfo)sharedGUIdata.treeNodeUnderMouse.Tag;

            int alarmId = info.itemID.IDint;
            if (alarmId == 0)
                return;

            if (info.itemID.TypeOfID != ItemType.alarm)
                return;

            Dialogs.Management.AlarmCleanUpForm alarmCleanUpForm = new VideoOS.Central.ClientControl.Dialogs.Management.AlarmCleanUpForm();
            sharedGUIdata.openDialog = alarmCleanUpForm;
            alarmCleanUpForm.AlarmName = sharedGUIdata.treeNodeUnderMouse.Text;
            // The dialog receives the node's text and alarm id; its result is ignored and the tree
            // is not rebuilt.
            alarmCleanUpForm.AlarmId = alarmId;
            alarmCleanUpForm.ShowDialog();
            sharedGUIdata.openDialog = null;
		}

        #endregion

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
					components.Dispose();
			}
			// The base class disposes the control itself; components holds any designer-created
			// components.
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmTree));
            this.contextMenuAlarmConfig = new System.Windows.Forms.ContextMenu();
            this.menuItemCMAlarmNew = new System.Windows.Forms.MenuItem();
            this.menuItemCMAlarmEdit = new System.Windows.Forms.MenuItem();
            this.menuItemCMAlarmDelete = new System.Windows.Forms.MenuItem();
            this.menuItemCMAlarmSep = new System.Windows.Forms.MenuItem();
            this.menuItemCMAlarmSettings = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItemCMCreateFolder = new System.Windows.Forms.MenuItem();
            this.menuItemCMRenameFolder = new System.Windows.Forms.MenuItem();
            this.menuItemCMDeleteFolder = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItemCMCleanUp = new System.Windows.Forms.MenuItem();
            this.menuItemDisableAlarm = new System.Windows.Forms.MenuItem();
            this.contextMenuFilter = new System.Windows.Forms.ContextMenu();
            this.menuItemCMFilterEdit = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // contextMenuAlarmConfig
            // 
            this.contextMenuAlarmConfig.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCMAlarmNew,
            this.menuItemCMAlarmEdit,
            this.menuItemCMAlarmDelete,
            this.menuItemCMAlarmSep,
            this.menuItemCMAlarmSettings,
            this.menuItem1,
            this.menuItemCMCreateFolder,
            this.menuItemCMRenameFolder,
            this.menuItemCMDeleteFolder,
            this.menuItem2,
            this.menuItemCMCleanUp,
            this.menuItemDisableAlarm});
            // 
            // menuItemCMAlarmNew
            // 
            this.menuItemCMAlarmNew.Index = 0;
            resources.ApplyResources(this.menuItemCMAlarmNew, "menuItemCMAlarmNew");
            this.menuItemCMAlarmNew.Click += new System.EventHandler(this.alarmConfigNew);
            // 
            // menuItemCMAlarmEdit
            // 
            this.menuItemCMAlarmEdit.Index = 1;
            resources.ApplyResources(this.menuItemCMAlarmEdit, "menuItemCMAlarmEdit");
            this.menuItemCMAlarmEdit.Click += new System.EventHandler(this.alarmConfigEdit);
            // 
            // menuItemCMAlarmDelete
            // 
            this.menuItemCMAlarmDelete.Index = 2;
            resources.ApplyResources(this.menuItemCMAlarmDelete, "menuItemCMAlarmDelete");
            this.menuItemCMAlarmDelete.Click += new System.EventHandler(this.alarmConfigDelete);
            // 
            // menuItemCMAlarmSep
            // 
            this.menuItemCMAlarmSep.Index = 3;
            resources.ApplyResources(this.menuItemCMAlarmSep, "menuItemCMAlarmSep");
            // 
            // menuItemCMAlarmSettings
            // 
            this.menuItemCMAlarmSettings.Index = 4;
            resources.ApplyResources(this.menuItemCMAlarmSettings, "menuItemCMAlarmSettings");
            this.menuItemCMAlarmSettings.Click += new System.EventHandler(this.configAlarmSettings);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 5;
            resources.ApplyResources(this.menuItem1, "menuItem1");
            // 
            // menuItemCMCreateFolder
            // 
            this.menuItemCMCreateFolder.Index = 6;
            resources.ApplyResources(this.menuItemCMCreateFolder, "menuItemCMCreateFolder");
            this.menuItemCMCreateFolder.Click += new System.EventHandler(this.CreateFolder);
            // 
            // menuItemCMRenameFolder
            // 
            this.menuItemCMRenameFolder.Index = 7;
            resources.ApplyResources(this.menuItemCMRenameFolder, "menuItemCMRenameFolder");
            this.menuItemCMRenameFolder.Click += new System.EventHandler(this.RenameFolder);
            // 
            // menuItemCMDeleteFolder
            // 
            this.menuItemCMDeleteFolder.Index = 8;
            resources.ApplyResources(this.menuItemCMDeleteFolder, "menuItemCMDeleteFolder");
            this.menuItemCMDeleteFolder.Click += new System.EventHandler(this.OnDeleteFolder);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 9;
            resources.ApplyResources(this.menuItem2, "menuItem2");
            // 
            // menuItemCMCleanUp
            // 
            this.menuItemCMCleanUp.Index = 10;
            resources.ApplyResources(this.menuItemCMCleanUp, "menuItemCMCleanUp");
            this.menuItemCMCleanUp.Click += new System.EventHandler(this.OnAlarmCleanUp);
            // 
            // menuItemDisableAlarm
            // 
            this.menuItemDisableAlarm.Index = 11;
            resources.ApplyResources(this.menuItemDisableAlarm, "menuItemDisableAlarm");
            this.menuItemDisableAlarm.Click += new System.EventHandler(this.OnAlarmDisableEnable);
            // 
            // contextMenuFilter
            // 
            this.contextMenuFilter.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCMFilterEdit});
            // 
            // menuItemCMFilterEdit
            // 
            this.menuItemCMFilterEdit.Index = 0;
            resources.ApplyResources(this.menuItemCMFilterEdit, "menuItemCMFilterEdit");
            this.menuItemCMFilterEdit.Click += new System.EventHandler(this.msgFilterConfig);
            // 
            // AlarmTree
            // 
            this.Name = "AlarmTree";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.OnLoad);
            this.ResumeLayout(false);

		}
		#endregion

        private void OnAlarmDisableEnable(object sender, EventArgs e)
        {
            if (sharedGUIdata.treeNodeUnderMouse == null)
                return;

            var info = (TagInfo)sharedGUIdata.treeNodeUnderMouse.Tag;

            int alarmId = info.itemID.IDint;
            if (alarmId == 0)
                return;

            if (info.itemID.TypeOfID != ItemType.alarm)
                return;

            // The check state is flipped first, so the status sent reflects the new state.
            menuItemDisableAlarm.Checked = !menuItemDisableAlarm.Checked;

            // Sends 2 when the item is now checked (marked disabled) and 1 otherwise; the icon
            // isn't changed here, only by UpdateAllAlarmIcons or makeAlarmTree.
            serverData.serverCommandThread.SetItemStatus("SETALARMDEFINITION", info.itemID, menuItemDisableAlarm.Checked ? 2 : 1);
        }
	}
}
