/*
 * Hosts the client's navigation panel. One TreeView is shared by several sub-tree objects for
 * plug-ins, alarms, maps, roles, hosts, general settings and time profiles, and New/Edit/Delete
 * buttons and an edit-mode check box sit beside it. SetBaseReferences must run first: it wires the
 * tree events, creates the sub-trees over the same TreeView and sets InitComplete, which the fill
 * and status handlers check before doing work. Clicks read the TagInfo in each node's Tag to set
 * buttons and context menus, while buttons and keys go to the sub-tree that owns the item type in
 * sharedGUIdata.currSelectedItem. Status messages and access changes are moved to the UI thread
 * and rebuild the affected sub-trees, and drag and drop works only in configMode, with its state
 * kept in sharedGUIdata.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Data;
using System.Net.Sockets;
using System.Windows.Forms;

using System.Resources;

using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.Controls.General;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Util;

using VideoOS.Central.Shared;
using VideoOS.Central.Shared.Info;
using VideoOS.Central.Shared.Command;
using VideoOS.Shared.ActiveDirectory;

namespace VideoOS.Central.ClientControl.Panels.NavigationTree
{
    /// <summary>
    /// Implements ICentralPanel through Caption, Active and CaptionStringChangedEvent, and acts as
    /// the dispatcher between the shared TreeView and the sub-tree objects that fill it.
    /// </summary>
    public class NavigationTreeControl : UserControl, ICentralPanel
	{
        /// <summary>
        /// The single TreeView that every sub-tree object receives in its constructor, so all of
        /// them add and remove their nodes in this one control.
        /// </summary>
        private TreeView cfgTree;
        private ContextMenu contextMenuFilter;
        private MenuItem menuItemCMFilterEdit;
        private Panel panelButton;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Switched on after a drag that began in this tree finishes, and switched off again when a
        /// drop arrives.
        /// </summary>
        private Timer timer = new Timer();

        private VideoOS.Central.ClientControl.Panels.PlugInTree _plugInTree;
        private VideoOS.Central.ClientControl.Panels.NavigationTree.AlarmTree _alarmTree;
        private VideoOS.Central.ClientControl.Panels.NavigationTree.MapTree _mapTree;
        private VideoOS.Central.ClientControl.Panels.NavigationTree.RoleTree _roleTree;
        private VideoOS.Central.ClientControl.Panels.NavigationTree.HostTree _hostTree;
        private VideoOS.Central.ClientControl.Panels.NavigationTree.GeneralTree _generalTree;
        private VideoOS.Central.ClientControl.Panels.NavigationTree.TimeProfileTree _alarmTimeProfileTree;

        /// <summary>
        /// Node last chosen by selection or right-click, kept alongside
        /// sharedGUIdata.treeNodeUnderMouse.
        /// </summary>
        TreeNode mapNode;
        /// <summary>
        /// Node being dragged out of this tree. The drop handler detaches it from its parent and
        /// re-adds it under the target, and the user-event case reads its parent role.
        /// </summary>
        private TreeNode treeDragNode;

		private ServerData serverData;
		private XPButton buttonNew;
		private XPButton buttonEdit;
		private XPButton buttonDelete;

		private ContextMenu modeMenu;
		private MenuItem menuItemBeep;
        private MenuItem menuItemContinuesBeep;
        private MenuItem menuItemNavigationFollow;

		private CheckBox checkBoxEdit;

		private SharedGUIdata sharedGUIdata;

		private EnvContainer env;

		private string captionString = "";
		/// <summary>
		/// Copy of serverData.ConfigAccess taken by ConfigAccessHandler. Fill and
		/// statusContentHandler2 use it to skip the admin-only alarm, role and user trees.
		/// </summary>
		private bool configAccess = false;
		/// <summary>
		/// Dialog that logout closes and disposes when it is set.
		/// </summary>
		private Form openDialog = null;
        /// <summary>
        /// False until SetBaseReferences has built the sub-trees. ConfigAccessHandler, Fill and
        /// statusContentHandler2 return early while it is false, because the sub-tree fields are
        /// still null then.
        /// </summary>
        private bool InitComplete = false;

        /// <summary>
        /// Sometimes the navigation cannot be activated when clicked on it. This makes sure that the navigation tree control gets the click
        /// </summary>
        public event EventHandler UnusedClick;

        /// <summary>
        /// The caller's wish for the edit check box. ConfigAccessHandler ANDs it with config
        /// access, so hiding the box survives later access changes.
        /// </summary>
        private bool IsEditBoxVisible = true;

		public NavigationTreeControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// All three buttons start disabled, and SetButtons enables them once a tagged node is
			// chosen.
			buttonDelete.Enabled = false;
			buttonEdit.Enabled = false;
			buttonNew.Enabled = false;

            // The tree and the button panel are added here; the sub-tree objects are added later
            // in SetBaseReferences.
            Controls.Add(cfgTree);
            Controls.Add(panelButton);

            // Clicks on the control, the button panel and the tree all raise UnusedClick through
            // OnClick.
            this.Click += new System.EventHandler(this.OnClick);
            panelButton.Click += new System.EventHandler(this.OnClick);
            cfgTree.Click += new System.EventHandler(this.OnClick);
		}


        /// <summary>
        /// Sets the references to the "global" object so we can access those quickly when we need them
        /// </summary>
        /// <param name="envContainer"></param>
		public void SetBaseReferences(EnvContainer envContainer)
		{
			// Must be called once after construction and before the panel is activated, because
			// every other handler relies on env, serverData and sharedGUIdata set here.
			env = envContainer;
			serverData = env.serverData;
			sharedGUIdata = env.sharedGUIdata;

            // Icons come from the shared list, so nodes built by any sub-tree index into the same
            // images.
            cfgTree.ImageList = env.sharedGUIdata.allIcons;
            cfgTree.DragOver += new DragEventHandler(this.treeMapOnDragOver);
            cfgTree.AfterSelect += new TreeViewEventHandler(this.treeMapSelect);
            cfgTree.DragEnter += new DragEventHandler(this.treeMapDragEnter);
            cfgTree.DragDrop += new DragEventHandler(this.treeMapDragDrop);
            cfgTree.ItemDrag += new ItemDragEventHandler(this.treeMapItemDrag);
            cfgTree.Scrollable = true;
            cfgTree.AllowDrop = true;

            // Registers the three mode menu items with the shared GUI data as tick-mark items.
            sharedGUIdata.AddMenuItem(menuItemBeep, SharedGUIdata.MenuType.Tickmark);
            sharedGUIdata.AddMenuItem(menuItemNavigationFollow, SharedGUIdata.MenuType.Tickmark);
            sharedGUIdata.AddMenuItem(menuItemContinuesBeep, SharedGUIdata.MenuType.Tickmark);

            // Selections made elsewhere in the application come back through event_MapFocus, so
            // the tree can follow them.
            sharedGUIdata.selectItemEvent += new SharedGUIdata.selectItemDelegate(event_MapFocus);

            Caption = sharedGUIdata.stringResourceManager.GetString("NAVIGATION_CAPTION");

			// Each sub-tree gets the environment and the same TreeView, and each is then added to
			// this control's Controls collection.
			_plugInTree = new PlugInTree(env, cfgTree);
			_alarmTree = new AlarmTree(env, cfgTree);
			_mapTree = new MapTree(env, cfgTree);
			_roleTree = new RoleTree(env, cfgTree);
			_hostTree = new HostTree(env, cfgTree);
			_generalTree = new GeneralTree(env, cfgTree);
			_alarmTimeProfileTree = new TimeProfileTree(env, cfgTree);

			Controls.Add(_plugInTree);
			Controls.Add(_alarmTree);
			Controls.Add(_mapTree);
			Controls.Add(_roleTree);
			Controls.Add(_hostTree);
			Controls.Add(_generalTree);
			Controls.Add(_alarmTimeProfileTree);

			// The server events are hooked only after the sub-tree fields are assigned, because
			// both handlers call into them. InitComplete is set last to open the guarded handlers.
			serverData.ConfigAccessEvent += new ServerData.ConfigAccessDelegate(this.ConfigAccessHandler);
			serverData.PluginItemsUpdatedEvent += new ServerData.PluginItemsUpdatedDelegate(this.UpdatePlugInTree);
			InitComplete = true;
		}

        /// <summary>
        /// Clear the global references to this object, to break circular dependencies that would cause non-release of memory
        /// </summary>
		public void ClearBaseReferences()
		{
			// Detaches the tree handlers added in SetBaseReferences. Using -= with a freshly
			// created delegate works because delegates compare equal by target and method.
			cfgTree.DragOver -= new DragEventHandler(this.treeMapOnDragOver);
			cfgTree.AfterSelect -= new TreeViewEventHandler(this.treeMapSelect);
			cfgTree.DragEnter -= new DragEventHandler(this.treeMapDragEnter);
			cfgTree.DragDrop -= new DragEventHandler(this.treeMapDragDrop);
			cfgTree.ItemDrag -= new ItemDragEventHandler(this.treeMapItemDrag);
		}
		
		internal void ConfigAccessHandler()
		{
			// The event can arrive on a non-UI thread. In that case the call is queued again with
			// BeginInvoke and the current call returns at once.
			if(InvokeRequired) 
			{
				BeginInvoke(new VideoOS.Central.ClientControl.Util.VoidFunctionDelegate(ConfigAccessHandler));
				return;
			}
			if (!InitComplete)
				return;
			try 
			{
                configAccess = serverData.ConfigAccess;
                bool access = configAccess;

                _generalTree.SetConfigAccess(access);

                // Without access, the alarm, time-profile and role branches are taken out of the
                // tree; with access they are put back. The general, map and host trees stay in
                // place and only receive the access flag.
                if (!access)
                {
                    _alarmTree.RemoveNode();
                    _alarmTimeProfileTree.RemoveNode();
                    _roleTree.RemoveNode();
                }
                else
                {
                    _alarmTree.AddNode();
                    _alarmTimeProfileTree.AddNode();
                    _roleTree.AddNode();
                }

                _mapTree.SetConfigAccess(access);
                _alarmTree.SetConfigAccess(access);
                _roleTree.SetConfigAccess(access);
                _hostTree.SetConfigAccess(access);

                // The edit box shows only with access and only when EditBoxVisible was not set
                // false. Setting Checked to true raises CheckStateChanged if the value changes,
                // and EditCheckMarkChanged then sets configMode to false.
                checkBoxEdit.Visible = access && IsEditBoxVisible;
                checkBoxEdit.Checked = true;

                // The buttons are hidden entirely without access; their Enabled state is still
                // managed by SetButtons.
                buttonNew.Visible = access;
                buttonEdit.Visible = access;
                buttonDelete.Visible = access;

                // Menu ticks mirror the shared flags, and the menu items are hidden while the GUI
                // settings are locked.
                menuItemBeep.Checked = sharedGUIdata.beepMode;
                menuItemContinuesBeep.Checked = sharedGUIdata.beepContinuesMode;
                menuItemNavigationFollow.Checked = sharedGUIdata.navigationFollowFlag;
                menuItemBeep.Visible = !sharedGUIdata.GUIsettings.locked;
                menuItemContinuesBeep.Visible = !sharedGUIdata.GUIsettings.locked;
                menuItemNavigationFollow.Visible = !sharedGUIdata.GUIsettings.locked;
            }
			catch (Exception e) 
			{
				// Any failure is only logged with a setConfigAccess prefix, so the steps after the
				// failing one are skipped for this call.
				serverData.Log("setConfigAccess: " + e.Message);
			}
		}


        /// <summary>
        /// Setup the tree. Must find all is recursive mode, so that we know which nodes are already expanded.
        /// </summary>
		private void Fill()
		{
			if (!InitComplete)
				return;
			// Refreshes configAccess first, because the alarm and role trees below are built only
			// when it is true.
			ConfigAccessHandler();

            _hostTree.Fill();

			// The map tree is requested from the server instead of being built here.
			serverData.requestNewMapTree();

			if (configAccess) 
			{
				_alarmTree.makeAlarmTree();
                _roleTree.UpdateUserTree();
			}

			// Plug-in nodes are built only once serverData.plugInTypes has been loaded.
			if (serverData.plugInTypes != null)
			{
				_plugInTree.MakePlugInTree();
				_plugInTree.UpdatePlugInTree();
			}
		}

		/// <summary>
		/// Visibility of edit check box
		/// </summary>
		public bool EditBoxVisible
		{
			get	{	return checkBoxEdit.Visible;	}
			// Also stores the value, so ConfigAccessHandler does not show the box again on the
			// next access change.
			set	{ checkBoxEdit.Visible = value; IsEditBoxVisible = value; }
		}
		/// <summary>
		/// Is the edit check box checked or not
		/// </summary>
		public bool EditBoxChecked
		{
			get	{	return checkBoxEdit.Checked;	}
			// Changing Checked can first run EditCheckMarkChanged, which writes the inverse into
			// configMode. The assignment after it decides the value that stays, which equals
			// value.
			set	{
					checkBoxEdit.Checked = value; 
					sharedGUIdata.configMode = value;
				}
		}

        /// <summary>
        /// Sometimes the navigation cannot be activated when clicked on it. This makes sure that the navigation tree control gets the click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnClick(object sender, EventArgs e)
        {
            // The event is raised with null arguments, so handlers must not rely on the EventArgs.
            if (UnusedClick != null)
            {
                UnusedClick(this, null);
            }
        }

        /// <summary>
        /// Make sure we are logged out of the server. invokes to the Logout function using BeginInvoke, else exceptions that
        /// are hard to catch
        /// </summary>
        public void Logout()
        {
            // if different thread, invoke to this thread
            if (InvokeRequired)
            {
                // Queues the lower-case logout on the UI thread instead of calling it across
                // threads.
                BeginInvoke(new VideoOS.Central.ClientControl.Util.VoidFunctionDelegate(logout));
                return;
            }
            logout();
        }


		/*===============================================================*\
		*                      Central application API				    *
		\*===============================================================*/


		/// <summary>
		/// StatusContentResponseDelegate handler
		/// </summary>
		/// <param name="scr"></param>
		public void statusContentHandler(StatusContentResponse scr)
		{
			// Always queued with BeginInvoke, even when already on the UI thread, so the thread
			// that delivers the response does not wait for tree rebuilds.
			VideoOS.Central.ClientControl.Util.StatusContentHandlerDelegate d = new VideoOS.Central.ClientControl.Util.StatusContentHandlerDelegate(this.statusContentHandler2);
			this.BeginInvoke(d, new object[] {scr});
		}

		private void statusContentHandler2(StatusContentResponse scr)
		{
			if (!InitComplete)
				return;

            // When mapHiarchy is set, the whole map tree is requested and UpdateMapTree is skipped
            // by short-circuit. Otherwise UpdateMapTree decides from the changed maps whether a
            // full request is needed.
            if (scr.mapHiarchy || UpdateMapTree(scr.changedMaps))
			{
				Cursor = System.Windows.Forms.Cursors.WaitCursor;
				serverData.requestNewMapTree();
				Cursor = System.Windows.Forms.Cursors.Default;
			}
			// User changes matter only with config access. The security manager and user selection
			// on serverData are set to null before the user tree is rebuilt.
			if (scr.userHiarchy && configAccess)
			{
				serverData.SecurityManager = null;
				serverData.UserSelection = null;
				this.UpdateUserTree();
			}
			if (scr.roleHiarchy)
			{
				// Role changes drop the role list, rebuild the role tree and then write
				// ConfigAccess back through its own setter.
				serverData.roleList = null;
				MakeNewRoleTree();
				serverData.ConfigAccess = serverData.ConfigAccess;
			}
			if (scr.alarmDefinitions)
				MakeAlarmTree();
			if (scr.timeProfileChanged)
			{
                // Time profiles are reloaded from the server before their tree is rebuilt from
                // them.
                serverData.loadTimeProfiles();
                MakeTimeProfileTree();
			}
			if (scr.destinations)
				MakeDestinationTree();
		}

		/// <summary>
		/// The Caption string. Change that and change the caption at the top of the Navigation Window
		/// </summary>
		public string Caption
		{
			get { return captionString; }
			set 
			{
				// Setting the caption raises CaptionStringChangedEvent so the hosting window can
				// update its title.
				captionString = value;	
				if (CaptionStringChangedEvent != null)
					CaptionStringChangedEvent(this);
			}
		}

        /// <summary>
        /// Is this the active tempalte or not
        /// </summary>
		public bool Active 
		{
			set
			{
				// Activation defers Fill with BeginInvoke so it runs after the current message.
				// Deactivation shows the no-session caption and clears every sub-tree through
				// Logout.
				if (value)
				{
					Caption = sharedGUIdata.stringResourceManager.GetString("NAVIGATION_CAPTION");
					BeginInvoke(new VideoOS.Central.ClientControl.Util.VoidFunctionDelegate(Fill));
				}
				else
				{
					Caption = sharedGUIdata.stringResourceManager.GetString("NoServerSession");
					Logout();
				}
			}
		}

		/// <summary>
		/// Event that is called when Caption text changes
		/// </summary>
		public event CentralPanelEventDelegate CaptionStringChangedEvent;

		/// <summary>
		/// method to call when selecting an item on the navigation tree
		/// </summary>
		private void treeMapSelect(object server, TreeViewEventArgs e)
		{
			// Selections made by code, such as those from event_MapFocus, arrive with
			// TreeViewAction.Unknown and are ignored. This way, following an outside selection
			// does not echo it back through selectItem.
			if (TreeViewAction.Unknown == e.Action)
				return;

			mapNode = e.Node;
			sharedGUIdata.treeNodeUnderMouse = e.Node;

			// Untagged nodes are still recorded as under the mouse but are never passed on as an
			// application selection.
			if (null == e.Node.Tag)
				return;

			TagInfo ti = (TagInfo)e.Node.Tag;
			ItemType type = ti.itemID.TypeOfID;

			switch (type)
			{
				case ItemType.servers:
					// A servers folder gets a new tag whose ID is the node's folder path, so the
					// selection carries which folder was chosen.
					ti = new TagInfo(new ItemID(ItemType.servers, TreeNodeUtil.GetFolderPath(e.Node)), null);
					break;
			}

			// call application that somebody has selected an item
			sharedGUIdata.selectItem(ti);
			SetButtons(ti);

            this.Focus();
		}

		/// <summary>
		/// MaouseDown event to be able to handle context menu and double click
		/// </summary>
		private void treeMapMouseDown(object sender, MouseEventArgs e)
		{
			// Right-click picks the node under the cursor even when it is not selected, so the
			// context menu and buttons match that node.
			if (e.Button == MouseButtons.Right)
			{
				mapNode = cfgTree.GetNodeAt(e.X, e.Y);
				sharedGUIdata.treeNodeUnderMouse = mapNode;

				if (null == mapNode)
					return;
                // A missing Tag gives a null ti, which leaves the buttons and the context menu as
                // they were.
                TagInfo ti = (TagInfo)mapNode.Tag;

				bool editButton = false;
                bool deleteButton = false;

				if (ti != null)
				{
					// SetButtons sets the context menu and all buttons first. The switch then lets
					// the owning sub-tree prepare its menu and overrides Edit and Delete, leaving
					// New as SetButtons set it. Any type not listed keeps both flags false, so
					// Edit and Delete end up disabled on right-click.
					SetButtons(ti);
					cfgTree.ContextMenu = ti.nodeMenu;

					switch (ti.itemID.TypeOfID)	// setup context menu depending on selection
					{
						case ItemType.alarm:
							_alarmTree.ContextMenuSelect(ti.itemID, mapNode);
							editButton = true;
							deleteButton = true;
							break;
						case ItemType.alarms:
							_alarmTree.ContextMenuSelect(ti.itemID, mapNode);
							break;
                        case ItemType.alarmTime: // Alarm time
                            _alarmTimeProfileTree.ContextMenuSelect(ti.itemID, ItemType.alarmTime);
                            editButton = true;
                            deleteButton = true;
                            break;
                        case ItemType.alarmTimes: // Alarm time
                            _alarmTimeProfileTree.ContextMenuSelect(ti.itemID, ItemType.alarmTimes);
                            break;

						case ItemType.map: // Map
							_mapTree.ContextMenuSelect(ti.itemID.TypeOfID);
							editButton = true;
							deleteButton = true;
							break;
						case ItemType.maps:
							_mapTree.ContextMenuSelect(ti.itemID.TypeOfID);
							break;

						case ItemType.server: // Host
						case ItemType.servers:
							// For hosts and host folders, the host tree's return value decides
							// both Edit and Delete.
							editButton = _hostTree.ContextMenuSelect(ti.itemID);
                            deleteButton = editButton;
							break;

						case ItemType.auxiliary:
						case ItemType.camera:
						case ItemType.microphone:
							// Devices can be edited when the host tree allows it, but Delete stays
							// disabled.
							editButton = _hostTree.ContextMenuSelect(ti.itemID);
							break;

						case ItemType.user:
						case ItemType.users:
						case ItemType.role:
							_roleTree.ContextMenuSelect(ti.itemID);
							break;
					}

					buttonEdit.Enabled = editButton;
					buttonDelete.Enabled = deleteButton;
				}
			}

			// Left-click disables all buttons first, so clicking empty space or an untagged node
			// leaves them disabled.
			if (e.Button == MouseButtons.Left)
			{
				TreeNode clickedNode = cfgTree.GetNodeAt(e.X, e.Y);

				buttonDelete.Enabled = false;
				buttonEdit.Enabled = false;
				buttonNew.Enabled = false;

				if (null == clickedNode)
					return;
				if (clickedNode.Tag == null)
					return;

                TagInfo ti = (TagInfo)clickedNode.Tag;

				SetButtons(ti);
			}
		}

		/// <summary>
		/// Maps an item type to the New/Edit/Delete state and to the node's context menu. A null ti
		/// leaves all three buttons disabled and the context menu unchanged.
		/// </summary>
		internal void SetButtons(TagInfo ti) 
		{
			buttonDelete.Enabled = false;
			buttonEdit.Enabled = false;
			buttonNew.Enabled = false;

            if (ti != null)
            {
                cfgTree.ContextMenu = ti.nodeMenu;

                // Folder types allow only New, and the settings-like leaves further down allow
                // only Edit.
                switch (ti.itemID.TypeOfID)
                {
                    case ItemType.maps:
                    case ItemType.generalFolder:
                    case ItemType.servers:
                    case ItemType.alarms:
                    case ItemType.destinations: // Alarm email destinations
                    case ItemType.roles:
                    case ItemType.alarmTimes:
                        buttonNew.Enabled = true;
                        break;
                    case ItemType.server:
                        // For a server, Edit and Delete are enabled only when no session exists
                        // for its Guid or the session is disabled or waiting to reconnect. Any
                        // other session state disables them, while New stays enabled.
                        bool isStarted = true;
                        ServerSessionInfo ssi = serverData.getSSI(new Guid(ti.itemID.ID));
                        if (ssi == null || ssi.getState() == ServerSessionInfo.SessionState.disabled || ssi.getState() == ServerSessionInfo.SessionState.reconnectdelay)
                        {
                            isStarted = true;
                        }
                        else
                        {
                            isStarted = false;
                        }
                        buttonNew.Enabled = true;
                        buttonEdit.Enabled = isStarted;
                        buttonDelete.Enabled = isStarted;
                        break;

                    case ItemType.map:
                    case ItemType.role:
                        buttonNew.Enabled = true;
                        // Delete is refused for the item whose ID equals
                        // CentralRole.ADMINGUIDstring; Edit and New stay enabled.
                        buttonDelete.Enabled = (ti.itemID.ID != CentralRole.ADMINGUIDstring);
                        buttonEdit.Enabled = true;
                        break;

                    case ItemType.alarm:
                    case ItemType.destination:
                    case ItemType.alarmTime: // Time profile item
                        buttonNew.Enabled = true;
                        buttonDelete.Enabled = true;
                        buttonEdit.Enabled = true;
                        break;

                    case ItemType.filter:
                    case ItemType.logsetting:
                    case ItemType.generalSettings:
                    case ItemType.priorityDefinition:
                        buttonEdit.Enabled = true;
                        break;

                }
            }
		}

		private void clickNew(object sender, EventArgs e)
		{
			// Acts on sharedGUIdata.currSelectedItem, not on the tree's selected node. Folders and
			// items of the same kind go to the same sub-tree, and types without a case do nothing.
			if (sharedGUIdata.currSelectedItem != null)
			{
                switch (sharedGUIdata.currSelectedItem.itemID.TypeOfID)
				{
					case ItemType.server:
					case ItemType.servers:
						_hostTree.hostConfigNew(sender, e);
						break;
					case ItemType.map:
						_mapTree.mapConfigNew(sender, e);
						break;
					case ItemType.alarm:
					case ItemType.alarms:
						_alarmTree.alarmConfigNew(sender, e);
						break;
					case ItemType.alarmTime: // Alarm time profile
					case ItemType.alarmTimes: // Alarm time profile folder
						_alarmTimeProfileTree.alarmConfigNew(sender, e);
						break;
					case ItemType.role:
					case ItemType.roles:
						_roleTree.roleConfigNew(sender, e);
						break;
					case ItemType.destinations: // Alarm email destinations
					case ItemType.destination: // Alarm email destinations
						_generalTree.destConfigNew(sender, e);
						break;
				}
			}
		}
		private void clickEdit(object sender, EventArgs e)
		{
			// Only single items and the settings nodes are edited. The alarm filter goes to the
			// alarm tree, and log, general and priority settings go to the general tree.
			if (sharedGUIdata.currSelectedItem != null)
			{
                switch (sharedGUIdata.currSelectedItem.itemID.TypeOfID)
				{
					case ItemType.server:
						_hostTree.hostConfigEdit(sender, e);
						break;
					case ItemType.map:
						_mapTree.mapConfigEdit(sender, e);
						break;
					case ItemType.alarm:
						_alarmTree.alarmConfigEdit(sender, e);
						break;
                    case ItemType.alarmTime: // Alarm time profile
                        _alarmTimeProfileTree.alarmConfigEdit(sender, e);
                        break;
                    case ItemType.role: // Role
						_roleTree.roleConfigEdit(sender, e);
						break;

					case ItemType.destination: // Alarm email destination
						_generalTree.destConfigEdit(sender, e);
						break;

					case ItemType.filter: // Alarm filter
						_alarmTree.msgFilterConfig(sender, e);
						break;

					case ItemType.logsetting:
						_generalTree.configLogSettings(sender, e);
						break;
					case ItemType.generalSettings:
						_generalTree.generalSettingsEdit(sender, e);
						break;
					case ItemType.priorityDefinition: // Priorities
						_generalTree.generalPriorityEdit(sender, e);
						break;
				}
			}
		}


		private void clickDelete(object sender, EventArgs e)
		{
			// Checks buttonDelete.Enabled again, so a call made while the button is disabled does
			// nothing. Types without a case fall through and only clear treeNodeUnderMouse.
			if (buttonDelete.Enabled && sharedGUIdata.currSelectedItem != null)
			{
				ItemType type = sharedGUIdata.currSelectedItem.itemID.TypeOfID;
				switch (type)
				{
					case ItemType.server:
                        _hostTree.hostConfigDelete(sender, e);
						break;
					case ItemType.map:
						_mapTree.mapConfigDelete(sender, e);
						break;
					case ItemType.alarm:
						_alarmTree.alarmConfigDelete(sender, e);
						break;
                    case ItemType.alarmTime: // Alarm time profile
                        _alarmTimeProfileTree.alarmConfigDelete(sender, e);
                        break;
					case ItemType.role:
						_roleTree.roleConfigDelete(sender, e);
                        break;
					case ItemType.destination: // Alarm email destination
						_generalTree.destConfigDelete(sender, e);
						break;
					default:
						break;
				}
				sharedGUIdata.treeNodeUnderMouse = null;
				sharedGUIdata.treeNodeUnderMouse = null;
			}
		}

		private void keyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Ctrl+E toggles edit mode and Ctrl+B toggles beep mode. Delete, Insert and F2 act
			// only while the matching button is enabled, F1 asks for help, and every key is then
			// passed to sharedGUIdata.keyPressed.
			if (e.Control && e.KeyData == (Keys.E|Keys.Control))
			{
				clickEditMode(null, null);
			}
			if (e.Control && e.KeyData == (Keys.B|Keys.Control))
			{
				clickBeepMode(null, null);
			}
			if (e.KeyData == Keys.Delete && buttonDelete.Enabled)
			{
				clickDelete(null, null);
			}
			if (e.KeyData == Keys.Insert && buttonNew.Enabled)
			{
				clickNew(null, null);
			}
			if (e.KeyData == Keys.F2 && buttonEdit.Enabled)
			{
				clickEdit(null, null);
			}
			if (e.KeyData == Keys.F1)
			{
				sharedGUIdata.HelpRequested(this);
			}
			sharedGUIdata.keyPressed(e.KeyData);
		}

		/// <summary>
		/// Start draging soemthing out of the tree
		/// </summary>
        public void treeMapItemDrag(object sender, ItemDragEventArgs e)
        {
            // Dragging starts only in config mode, so nothing leaves the tree in view mode.
            if (!sharedGUIdata.configMode)
                return;

            treeDragNode = (TreeNode)e.Item;
            TagInfo ti = (TagInfo)treeDragNode.Tag;

            if (ti != null)
            {
                // NavigationDragStart marks drags that began in this tree. The drop and drag-over
                // handlers use it to tell moves within the tree from drags that began elsewhere.
                sharedGUIdata.NavigationDragStart = true;

                sharedGUIdata.offsetX = 0;
                sharedGUIdata.offsetY = 0;

                // The start time and zeroed offsets are left in sharedGUIdata for whichever view
                // receives the drop.
                sharedGUIdata.dragTicks = DateTime.Now.Ticks;
                switch (ti.itemID.TypeOfID)
                {
                    case ItemType.map:
                        sharedGUIdata.dragItemId = ti.itemID;
                        // DoDragDrop blocks until the drop or cancel, so the flag reset and
                        // cleanup after the switch run only once the whole drag is over.
                        DoDragDrop(e.Item.ToString(), DragDropEffects.Copy);
                        break;

                    case ItemType.plugin: // could be main drag of a plugininterface item to attach it to a part of the tree
                        try
                        {
                            // A plug-in node is dragged only when the icon lookup for its Guid
                            // gives null. A bad Guid or a failed lookup is swallowed, and nothing
                            // is dragged.
                            if (sharedGUIdata.PlugInTypeToAllIconIX[new Guid(ti.itemID.ID)] == null)
                            {
                                sharedGUIdata.dragItemId = ti.itemID;
                                cfgTree.DoDragDrop(e.Item.ToString(), DragDropEffects.Copy);
                            }
                        }
                        catch (System.Exception) { }
                        break;


                    case ItemType.server:
                    case ItemType.auxiliary:
                    case ItemType.camera:
                    case ItemType.microphone:
                        sharedGUIdata.dragItemId = ti.itemID;
                        cfgTree.DoDragDrop(e.Item.ToString(), DragDropEffects.Copy);
                        break;

                    case ItemType.user:
                    case ItemType.users:
                        sharedGUIdata.dragItemId = ti.itemID;
                        this.DoDragDrop(e.Item.ToString(), DragDropEffects.Copy);
                        break;

                    case ItemType.userEvent:
                        sharedGUIdata.dragItemId = ti.itemID;
                        this.DoDragDrop(e.Item.ToString(), DragDropEffects.Copy);
                        break;

                    case ItemType.alarm:
                    case ItemType.alarmTime:
                        sharedGUIdata.dragItemId = ti.itemID;
                        this.DoDragDrop(e.Item.ToString(), DragDropEffects.Copy);
                        break;

                    // Other types set no drag item, but the flag reset, cleanup and timer below
                    // still run.
                    default:
                        break;
                }// switch
                sharedGUIdata.NavigationDragStart = false;
                sharedGUIdata.dragDropCleanup();
                timer.Enabled = true;
            }
        } // method treeMapItemDrag

        private void treeMapDragEnter(object sender, DragEventArgs e)
        {
            if (!sharedGUIdata.configMode)
                return;

            // Accepts any entry as Copy in config mode; treeMapOnDragOver then refines the effect
            // node by node.
            e.Effect = DragDropEffects.Copy;
        }

        public void treeMapDragDrop(object sender, DragEventArgs e)
        {
            // Stops the timer that the end of a drag from this tree switched on.
            timer.Enabled = false;
            if (sharedGUIdata.configMode && sharedGUIdata.dragItemId != null)
            {
                try
                {
                    // Drop coordinates are in screen space and are converted to tree client space
                    // before the hit test.
                    Point pt = new Point(e.X, e.Y);
                    pt = cfgTree.PointToClient(pt);

                    TreeNode pNode = cfgTree.GetNodeAt(pt.X, pt.Y);

                    // A device or plug-in dropped here from outside the tree means taking it off
                    // the map dragMapId. Its position is deleted, that map is redrawn and the drag
                    // item is cleared.
                    if (sharedGUIdata.dragItemId.TypeOfID == ItemType.camera || sharedGUIdata.dragItemId.TypeOfID == ItemType.auxiliary || sharedGUIdata.dragItemId.TypeOfID == ItemType.microphone || sharedGUIdata.dragItemId.TypeOfID == ItemType.plugin)
                    {
                        if (!sharedGUIdata.NavigationDragStart)
                        {
                            e.Effect = DragDropEffects.Move;
                            serverData.deletemapObjectPosition(sharedGUIdata.dragMapId, sharedGUIdata.dragItemId.ID);
                            serverData.serverCommandThread.getMapDraw(sharedGUIdata.dragMapId);
                            sharedGUIdata.dragItemId = null;
                            return;
                        }
                    }

                    // Users dropped on a role are added to it; any other target is ignored, and
                    // the handler ends either way.
                    if (sharedGUIdata.dragItemId.TypeOfID == ItemType.user || sharedGUIdata.dragItemId.TypeOfID == ItemType.users) // user
                    {
                        // target can only be a role at this time
                        if (pNode != null)
                        {
                            TagInfo ti = (TagInfo)pNode.Tag;

                            if (ti.itemID.TypeOfID == ItemType.role)
                            {
                                serverData.roleModify(new Guid(ti.itemID.ID), "ADDUSER", sharedGUIdata.dragItemId.ID);
                            }
                        }
                        return;
                    }

                    // A user event dropped on a role is added to it. Dropped on any other node, it
                    // is removed from the role above the dragged node, if the role tree allows
                    // removal by that role's name.
                    if (sharedGUIdata.dragItemId.TypeOfID == ItemType.userEvent) // userEvents
                    {
                        if (sharedGUIdata.dragItemId == null)
                            return;

                        // target can only be a role at this time
                        if (pNode != null)
                        {
                            TagInfo ti = (TagInfo)pNode.Tag;
                            // remove from role
                            if (ti.itemID.TypeOfID != ItemType.role)
                            {
                                TagInfo from = (TagInfo)treeDragNode.Parent.Tag;
                                string id = sharedGUIdata.dragItemId.ID;
                                string name = treeDragNode.Parent.Text;

                                if (_roleTree.CanRemoveFromRole(id, name))
                                {
                                    serverData.roleModify(new Guid(from.itemID.ID), "REMOVEUSER", sharedGUIdata.dragItemId.ID);
                                }
                            }
                            else
                            {
                                serverData.roleModify(new Guid(ti.itemID.ID), "ADDUSER", sharedGUIdata.dragItemId.ID);
                            }
                        }
                        return;
                    }// type 


                    // Maps move only within this tree and only onto another map that is neither
                    // the dragged map nor below it, since either would place a map inside itself.
                    if (pNode != null && sharedGUIdata.dragItemId.TypeOfID == ItemType.map && sharedGUIdata.NavigationDragStart)
                    { // Maps - move in tree
                        TagInfo ti = (TagInfo)pNode.Tag;

                        if (ti.itemID.TypeOfID != ItemType.map)
                            return;

                        if (!checkTreeTags(pNode, sharedGUIdata.dragItemId.ID))
                            return; // already a member of the tree

                        // The node is moved in the tree first, and then the server gets the new
                        // parent ID with the map's name, color and background unchanged.
                        treeDragNode.Parent.Nodes.Remove(treeDragNode);
                        pNode.Nodes.Add(treeDragNode);

                        string itemTo = ((TagInfo)pNode.Tag).itemID.ID;

                        MapInfo mi = (MapInfo)serverData.getObject(sharedGUIdata.dragItemId.ID, typeof(MapInfo));

                        serverData.updateMap(mi.name, itemTo, sharedGUIdata.dragItemId.ID, mi.color, mi.backgroundFile);
                    }
                    if (pNode != null && sharedGUIdata.dragItemId.TypeOfID == ItemType.alarm)
                    { // Alarm types - move in tree
                        TagInfo ti = (TagInfo)pNode.Tag;
                        if (ti.itemID.TypeOfID != ItemType.alarms)
                            return; // not a folder

                        treeDragNode.Parent.Nodes.Remove(treeDragNode);
                        pNode.Nodes.Add(treeDragNode); // place in new tree location

                        // full path to that folder
                        string folder = "";
                        // Builds a dotted path from the target up to, but not including, the root.
                        // Example: with Root > A > B and B as target, folder becomes "B." then
                        // "A.B.", trimmed to "A.B"; dropping on the root itself gives an empty
                        // group.
                        for (TreeNode tnt = pNode; tnt.Parent != null; tnt = tnt.Parent)
                            folder = tnt.Text + "." + folder;
                        folder = folder.Trim('.');

                        // Set this alarm to another group
                        ConfigAlarmDetail cad = serverData.getConfigAlarmDetail(sharedGUIdata.dragItemId.IDint);
                        // The alarm detail is fetched by its integer ID, regrouped and saved with
                        // an empty key.
                        cad.group = folder;
                        serverData.saveObject("", typeof(ConfigAlarmDetail), cad);
                    }
                    if (pNode != null && sharedGUIdata.dragItemId.TypeOfID == ItemType.alarmTime)
                    { // Alarm time profiles - move in tree
                        TagInfo ti = (TagInfo)pNode.Tag;
                        if (ti.itemID.TypeOfID != ItemType.alarmTimes)
                            return; // not a folder

                        treeDragNode.Parent.Nodes.Remove(treeDragNode);
                        pNode.Nodes.Add(treeDragNode); // place in new tree location

                        // full path to that folder
                        string folder = "";
                        for (TreeNode tnt = pNode; tnt.Parent != null; tnt = tnt.Parent)
                            folder = tnt.Text + "." + folder;
                        folder = folder.Trim('.');

                        // Set this profile to another group
                        TimeProfile cad = serverData.getConfigAlarmTime(new Guid(sharedGUIdata.dragItemId.ID));
                        // Uses the same dotted path rule as alarms, stored in the profile's Path
                        // and saved under the profile's Id.
                        cad.Path = folder;
                        serverData.saveObject(cad.Id.ToString(), typeof(TimeProfile), cad);
                    }
                    // A server dropped from outside the tree only loses its map position. One
                    // dragged inside the tree must land on a servers folder and takes that
                    // folder's path.
                    if (pNode != null && sharedGUIdata.dragItemId.TypeOfID == ItemType.server)
                    {
                        if (!sharedGUIdata.NavigationDragStart)
                        {
                            serverData.deletemapObjectPosition(sharedGUIdata.dragMapId, sharedGUIdata.dragItemId.ID);
                            sharedGUIdata.dragItemId = null;
                        }
                        else
                        {
                            TagInfo ti = (TagInfo)pNode.Tag;
                            if (ti.itemID.TypeOfID != ItemType.servers)
                                return; // not a folder
                            treeDragNode.Parent.Nodes.Remove(treeDragNode);
                            pNode.Nodes.Add(treeDragNode); // place in new tree location

                            // full path to that folder
                            string folder = TreeNodeUtil.GetFolderPath(pNode, ItemType.servers);

                            // Set this host to another path
                            ConfigHost cad = (ConfigHost)serverData.getObject(sharedGUIdata.dragItemId.ID, typeof(ConfigHost));
                            cad.Path = folder;
                            serverData.saveObject("", typeof(ConfigHost), cad);
                        }
                    }
                }
                catch (SocketException se)
                {
                    // A socket error during any server call is reported with the current method to
                    // serverData's server-lost handling.
                    serverData.ServerLost(new StackFrame(true).GetMethod(), se);
                }
            }
        }

		/// <summary>
		/// Leaving the tree needs no work here; the end of a drag from this tree is handled after
		/// DoDragDrop returns in treeMapItemDrag.
		/// </summary>
		private void DragLeave_treeView(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// return false if tn+its parents have the item with the Guid id
		/// </summary>
        private bool checkTreeTags(TreeNode tn, string id)
        {
            // Walks from tn up to the root, and a match anywhere returns false. Example: dragging
            // map M over its child C finds M as C's parent, so false is returned and the drop is
            // refused.
            TagInfo ti = (TagInfo)tn.Tag;
            if (ti.itemID.ID.Equals(id))
            {
                return false;
            }
            while (tn.Parent != null)
            {
                tn = tn.Parent;
                ti = (TagInfo)tn.Tag;
                if (ti.itemID.ID.Equals(id))
                    return false;
            }
            return true;
        }

		/// <summary>
		/// Identify the tree node you are currently covering up with the drag and drop and determine what the outcome should be (move, copy or prohibited)
		/// </summary>
        private void treeMapOnDragOver(object sender, DragEventArgs e)
        {
            // Nothing is shown in view mode or when there is no drag item.
            if (!sharedGUIdata.configMode)
                return;

            Point pt = new Point(e.X, e.Y);
            pt = cfgTree.PointToClient(pt);

            TreeNode pNode = cfgTree.GetNodeAt(pt.X, pt.Y);
            TagInfo ti = null;

            if (pNode != null)
                ti = (TagInfo)pNode.Tag;

            if (sharedGUIdata.dragItemId == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // Servers from outside the tree may drop anywhere, which removes them from a map.
            // Servers dragged inside the tree may drop only on a servers folder.
            if (sharedGUIdata.dragItemId.TypeOfID == ItemType.server)
            {
                if (!sharedGUIdata.NavigationDragStart)
                {
                    e.Effect = DragDropEffects.Copy;
                    return;
                }
                else
                {
                    if (ti != null && ti.itemID.TypeOfID == ItemType.servers)
                    {
                        e.Effect = DragDropEffects.Copy;
                        return;
                    }
                    else
                    {
                        e.Effect = DragDropEffects.None;
                        return;
                    }
                }
            }

            // Devices, plug-ins and user events are accepted only when they come from outside the
            // tree.
            if (sharedGUIdata.dragItemId.TypeOfID == ItemType.auxiliary || sharedGUIdata.dragItemId.TypeOfID == ItemType.camera || sharedGUIdata.dragItemId.TypeOfID == ItemType.microphone
                       || sharedGUIdata.dragItemId.TypeOfID == ItemType.plugin || sharedGUIdata.dragItemId.TypeOfID == ItemType.userEvent)
            {
                if (sharedGUIdata.NavigationDragStart)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }
                else
                {
                    e.Effect = DragDropEffects.Copy;
                    return;
                }
            }

            // Any other item is accepted only over a node that is not the item itself or below it;
            // empty space refuses the drop.
            if (pNode != null)
            {
                if (!checkTreeTags(pNode, sharedGUIdata.dragItemId.ID))
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
                return;
            }
        } // treemapondragover

		internal void UpdatePlugInTree()
		{
			// Called directly from serverData.PluginItemsUpdatedEvent without switching threads.
			_plugInTree.UpdatePlugInTree();
		}

		internal void MakeAlarmTree()
		{
			_alarmTree.makeAlarmTree();
		}

        internal void MakeTimeProfileTree()
		{
            _alarmTimeProfileTree.makeAlarmTimeTree();
		}

		internal bool UpdateMapTree(System.Collections.ArrayList maps)
		{
            // A true result tells statusContentHandler2 to request a full map tree.
            return _mapTree.UpdateMapTree(maps);
		}

		internal void UpdateUserTree()
		{
			_roleTree.UpdateUserTree();
		}
		internal void MakeNewRoleTree()
		{
			_roleTree.MakeNewRoleTree();
		}
		internal void MakeDestinationTree()
		{
			_generalTree.MakeDestinationTree();
		}

		// MenuItems from context menu
		private void EditCheckMarkChanged(object sender, EventArgs e)
		{
			// Stores the inverse of the check state, so a checked box means configMode is false.
			sharedGUIdata.configMode = !checkBoxEdit.Checked;
		}

		private void clickEditMode(object sender, EventArgs e)
		{
			// The check box is set after the toggle. Its change handler writes the inverse of the
			// inverse, so configMode keeps the toggled value.
			sharedGUIdata.toggleConfigMode();
			checkBoxEdit.Checked = !sharedGUIdata.configMode;
		}

		private void clickBeepMode(object sender, EventArgs e)
		{
			// The menu tick is read back from the shared flag after the toggle, so both always
			// agree.
			sharedGUIdata.toggleBeepMode();
			menuItemBeep.Checked = sharedGUIdata.beepMode;
		}

        private void clickBeepContinuesMode(object sender, EventArgs e)
        {
            sharedGUIdata.toggleBeepContinuesMode();
            menuItemContinuesBeep.Checked = sharedGUIdata.beepContinuesMode;
        }

		private void clickNavigationFollow(object sender, EventArgs e)
		{
			// Only the shared flag changes here; event_MapFocus reads it on the next outside
			// selection.
			sharedGUIdata.navigationFollowFlag = !sharedGUIdata.navigationFollowFlag;
			menuItemNavigationFollow.Checked = sharedGUIdata.navigationFollowFlag;
		}

		private void onHelp(object sender, HelpEventArgs hlpevent)
		{
			sharedGUIdata.HelpRequested(this);
			// Marked as handled so the help request does not travel on to parent controls.
			hlpevent.Handled = true;
        }


        /// <summary>
        /// Selected TreeNode must be seen, when an item has been selected in the Main Window.
        /// </summary>
        private void event_MapFocus(TagInfo ti)
        {
            // Maps are always shown and selected in the tree. Hosts, devices and plug-ins are
            // followed only when navigationFollowFlag is set; otherwise only the buttons are
            // cleared.
            if (ti == null)
                return;

            if (ti.itemID.TypeOfID == ItemType.map)
            {
                TreeNode nMap = TreeNodeUtil.FindTreeNode(_mapTree.mapTopNode, ti.itemID.ID);
                sharedGUIdata.treeNodeUnderMouse = nMap;
                if (null != nMap)
                {
                    nMap.EnsureVisible();
                    cfgTree.SelectedNode = nMap;
                    cfgTree.Select();
                }
                // Buttons are cleared after the map is selected, because the code-driven selection
                // arrives with TreeViewAction.Unknown and treeMapSelect does not set them.
                SetButtons(null);
            }
            else if (ti.itemID.TypeOfID == ItemType.server || ti.itemID.TypeOfID == ItemType.auxiliary ||
                     ti.itemID.TypeOfID == ItemType.microphone || ti.itemID.TypeOfID == ItemType.camera)
            {
                if (!sharedGUIdata.navigationFollowFlag)
                {
                    SetButtons(null);
                    return; // do nothing, but stay at the Configuration tab
                }

                TreeNode nHost = TreeNodeUtil.FindTreeNode(_hostTree.hostTopNode, ti.itemID.ID);
                // Does nothing when that node is already selected. A null result clears the tree
                // selection and leaves the buttons as they are.
                if (cfgTree.SelectedNode != nHost)
                {
                    cfgTree.SelectedNode = nHost;
                    if (null != nHost)
                    {
                        nHost.EnsureVisible();
                        cfgTree.SelectedNode = nHost;
                        cfgTree.Select();
                        SetButtons((TagInfo)nHost.Tag);
                    }
                }
            }
            else if (ti.itemID.TypeOfID == ItemType.plugin)
            {
                if (!sharedGUIdata.navigationFollowFlag)
                {
                    SetButtons(null);
                    return; // do nothing, but stay at the Configuration tab
                }

                TreeNode nPlugIn = findPlugInTreeNode(ti.itemID.ID);
                if (cfgTree.SelectedNode != nPlugIn)
                {
                    cfgTree.SelectedNode = nPlugIn;
                    if (null != nPlugIn)
                    {
                        nPlugIn.EnsureVisible();
                        cfgTree.SelectedNode = nPlugIn;
                        cfgTree.Select();
                        SetButtons((TagInfo)nPlugIn.Tag);
                    }
                }
            }
        }

        private TreeNode findPlugInTreeNode(string ID)
        {
            // Only top-level nodes tagged plugin that have children are searched; null is returned
            // when no such folder holds the ID.
            foreach (TreeNode folderTn in cfgTree.Nodes)
            {
                TagInfo ti = (TagInfo)folderTn.Tag;
                if (folderTn.Nodes.Count > 0 && ti.itemID.TypeOfID == ItemType.plugin)
                {
                    TreeNode foundNode = TreeNodeUtil.FindTreeNode(folderTn, ID);
                    if (foundNode != null)
                        return foundNode;
                }
            }
            return null;
        }

        /// <summary>
        /// On stop the server session, remove objects
        /// </summary>
        public void logout()
		{
			// A dialog left open from the session is closed and disposed first.
			if (openDialog != null)
			{
				openDialog.Close();
				openDialog.Dispose();
				openDialog = null;
			}
			
			// Host nodes are cleared and the host top node logged out before the tree collapses.
			// Every other sub-tree then removes its own nodes.
			_hostTree.hostTopNode.Nodes.Clear();
			_hostTree.hostTopNode.Logout();
			cfgTree.CollapseAll();

		    _plugInTree.RemovePlugInTree();
			_alarmTree.RemoveAll();
			_mapTree.RemoveAll();
			_roleTree.RemoveNode();
			_generalTree.RemoveAll();
			_alarmTimeProfileTree.RemoveNode();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are disposed only on explicit disposal; the base class releases
			// the rest.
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
			ComponentResourceManager resources = new ComponentResourceManager(typeof(NavigationTreeControl));
			this.cfgTree = new System.Windows.Forms.TreeView();
			this.contextMenuFilter = new System.Windows.Forms.ContextMenu();
			this.menuItemCMFilterEdit = new System.Windows.Forms.MenuItem();
			this.panelButton = new System.Windows.Forms.Panel();
			this.checkBoxEdit = new System.Windows.Forms.CheckBox();
			this.modeMenu = new System.Windows.Forms.ContextMenu();
			this.menuItemBeep = new System.Windows.Forms.MenuItem();
			this.menuItemContinuesBeep = new System.Windows.Forms.MenuItem();
			this.menuItemNavigationFollow = new System.Windows.Forms.MenuItem();
			this.buttonDelete = new VideoOS.Central.ClientControl.Controls.General.XPButton();
			this.buttonEdit = new VideoOS.Central.ClientControl.Controls.General.XPButton();
			this.buttonNew = new VideoOS.Central.ClientControl.Controls.General.XPButton();
			this.panelButton.SuspendLayout();
			this.SuspendLayout();
			// 
			// cfgTree
			// 
			this.cfgTree.BackColor = System.Drawing.Color.WhiteSmoke;
			resources.ApplyResources(this.cfgTree, "cfgTree");
			this.cfgTree.ItemHeight = 16;
			this.cfgTree.Name = "cfgTree";
			this.cfgTree.Sorted = true;
			this.cfgTree.DragLeave += new System.EventHandler(this.DragLeave_treeView);
			this.cfgTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeMapMouseDown);
			this.cfgTree.KeyUp += new System.Windows.Forms.KeyEventHandler(this.keyUp);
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
			// 
			// panelButton
			// 
			this.panelButton.Controls.Add(this.checkBoxEdit);
			this.panelButton.Controls.Add(this.buttonDelete);
			this.panelButton.Controls.Add(this.buttonEdit);
			this.panelButton.Controls.Add(this.buttonNew);
			resources.ApplyResources(this.panelButton, "panelButton");
			this.panelButton.Name = "panelButton";
			// 
			// checkBoxEdit
			// 
			resources.ApplyResources(this.checkBoxEdit, "checkBoxEdit");
			this.checkBoxEdit.Name = "checkBoxEdit";
			this.checkBoxEdit.CheckStateChanged += new System.EventHandler(this.EditCheckMarkChanged);
			// 
			// modeMenu
			// 
			this.modeMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemBeep,
            this.menuItemContinuesBeep,
			this.menuItemNavigationFollow});
			// 
			// menuItemBeep
			// 
			this.menuItemBeep.Index = 0;
			resources.ApplyResources(this.menuItemBeep, "menuItemBeep");
			this.menuItemBeep.Click += new System.EventHandler(this.clickBeepMode);
			// 
			// menuItemContinuesBeep
			// 
			this.menuItemContinuesBeep.Index = 1;
			resources.ApplyResources(this.menuItemContinuesBeep, "menuItemContinuesBeep");
			this.menuItemContinuesBeep.Click += new System.EventHandler(this.clickBeepContinuesMode);
			// 
			// menuItemNavigationFollow
			// 
			this.menuItemNavigationFollow.Index = 2;
			resources.ApplyResources(this.menuItemNavigationFollow, "menuItemNavigationFollow");
			this.menuItemNavigationFollow.Click += new System.EventHandler(this.clickNavigationFollow);
			// 
			// buttonDelete
			// 
			this.buttonDelete.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.buttonDelete, "buttonDelete");
			this.buttonDelete.Image = ((System.Drawing.Image)(resources.GetObject("buttonDelete.Image")));
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Click += new System.EventHandler(this.clickDelete);
			// 
			// buttonEdit
			// 
			this.buttonEdit.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.buttonEdit, "buttonEdit");
			this.buttonEdit.Image = ((System.Drawing.Image)(resources.GetObject("buttonEdit.Image")));
			this.buttonEdit.Name = "buttonEdit";
			this.buttonEdit.Click += new System.EventHandler(this.clickEdit);
			// 
			// buttonNew
			// 
			resources.ApplyResources(this.buttonNew, "buttonNew");
			this.buttonNew.BackColor = System.Drawing.Color.White;
			this.buttonNew.Image = ((System.Drawing.Image)(resources.GetObject("buttonNew.Image")));
			this.buttonNew.Name = "buttonNew";
			this.buttonNew.Click += new System.EventHandler(this.clickNew);
			// 
			// NavigationTreeControl
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "NavigationTreeControl";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.onHelp);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.keyUp);
			this.panelButton.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
