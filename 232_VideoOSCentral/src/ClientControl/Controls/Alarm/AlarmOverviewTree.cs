/*
 * Shows alarms for one part of the system in three panes: a left tree of servers, devices and
 * plug-in items, a middle tree that counts the chosen item's alarms by state and by priority, and
 * an alarm grid on the right. setBaseReferences has to run first, since it stores the shared
 * server and GUI data, builds the left tree and subscribes to data events. Selecting a left node
 * sets the server load filter, pushes item and server lists into the grid's filter settings and
 * rebuilds the middle tree from the grid's counts. Selecting a middle node sets the grid's Other
 * filter to a state name or a priority number. Between rebuilds, the grid's add and remove events
 * move the cached state and priority counts up or down by one.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using VideoOS.Central.Shared;
using VideoOS.Central.Shared.Info;
using VideoOS.Central.Shared.Alarm;
using VideoOS.Central.PlugIn;
using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.Panels;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.ClientControl.ExceptionDialog;
using VideoOS.Central.ClientControl.Dialogs.Management;
using VideoOS.Central.ClientControl.Resources;

namespace VideoOS.Central.ClientControl.Controls.Alarm
{
    /// <summary>
    /// A control that shows a tree with server -> device/plugin -> module/plugitem. 
    /// The selected item is shown in a second tree with a subnode ByState and a subnode ByPriority. 
    /// Each subnode has all possible states and priorities represented.
    ///
    /// When clicking on one of the Server nodes or top level Plugin nodes all servers 
    /// below it will be selected. This will make sure that 
    /// all tree-structures shows alarm-info correctly.
    /// <br></br>
    /// Panels can be created with one tree and one or more AlarmGridControl
    /// </summary>
    public class AlarmOverviewTree : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Designer container; Dispose cleans up the server tree and disposes the container only
        /// when this is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.MenuItem menuItemShowLatestAlarms;
        private System.Windows.Forms.ContextMenu contextMenu1;

        /// <summary>
        /// Starts true, is copied into the menu tick in setBaseReferences and is flipped by
        /// click_ShowLatestAlarms.
        /// </summary>
        private bool showLatestAlarms = true;

        /// <summary>
        /// Both references are null until setBaseReferences runs, so handlers that read them, such
        /// as SplitterMovedHandler, must not fire before that call.
        /// </summary>
        private VideoOS.Central.ClientControl.Connection.ServerData serverData;
        private VideoOS.Central.ClientControl.Shared.SharedGUIdata sharedGUIdata;

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.TreeView treeViewItems;
        private System.Windows.Forms.TreeView treeViewStates;
        private AlarmGridControl alarmGridControl1;

        /// <summary>
        /// Colors a middle-tree node had before OnAfterSelectFilter highlighted it; they are put
        /// back when another node is picked.
        /// </summary>
        private Color saveSelectedBackColor = Color.Empty;
        private Color saveSelectedForeColor = Color.Black;

        /// <summary>
        /// Left-tree node for a single chosen item; null when a server group or top-level plug-in
        /// group is chosen, and BuildStateTree rereads the item and name from it on each rebuild.
        /// </summary>
        System.Windows.Forms.TreeNode selectedNode;
        /// <summary>
        /// Item whose alarms are shown; null when a group of servers is chosen instead.
        /// </summary>
        VideoOS.Central.Shared.Info.ItemID selectedItem;
        /// <summary>
        /// Text shown on the top node of the middle tree.
        /// </summary>
        string selectedName;
        /// <summary>
        /// Node drawn with a light blue background in the left tree; its color is reset before
        /// another node takes its place.
        /// </summary>
        System.Windows.Forms.TreeNode selectedTreeNode = null;
        /// <summary>
        /// Node currently highlighted in the middle tree.
        /// </summary>
        System.Windows.Forms.TreeNode selectedTreeNodePriority = null;
        /// <summary>
        /// The ByState and ByPriority folders under the middle tree's top node; they are kept
        /// between rebuilds and set to null whenever the middle tree is cleared, so
        /// DisplayStateTree creates them again.
        /// </summary>
        System.Windows.Forms.TreeNode statesTreeNode = null;
        System.Windows.Forms.TreeNode priorityTreeNode = null;

        /// <summary>
        /// Copy of the grid filter's Other value, taken when a left node is selected;
        /// DisplayStateTree selects the state or priority node whose search id equals it, so "3"
        /// selects priority 3.
        /// </summary>
        string TagID = "";

        /// <summary>
        /// List of open nodes for both existing panels on the right side.
        /// </summary>
        ArrayList openNodes = new ArrayList();

        /// <summary>
        /// Hashtables with states and priorities as keys referring to nodes in the state and priority sides of the tree.
        /// Used to adjust the counts
        /// </summary>
        Hashtable _treeNodeStates = new Hashtable();
        /// <summary>
        /// State nodes are keyed by AlarmInfo.stateEnum value and priority nodes by priority
        /// number; the add and remove handlers look up an alarm's state and priority here and
        /// change no count when no node is found.
        /// </summary>
        Hashtable _treeNodePriorities = new Hashtable();

        /// <summary>
        /// Hashtable with IDs of all servers shown in the current tree as keys
        /// </summary>
        Hashtable selectedServers;

        /// <summary>
        /// Root of the left tree; Logout empties it and reuses it as selectedNode.
        /// </summary>
        TreeNodeServers hostTopNode;
        /// <summary>
        /// Only created when serverData.plugInTypes is non-null at setup, and every use below
        /// checks plugInTypes first.
        /// </summary>
        PlugInTree pluginTopNode;
        /// <summary>
        /// Makes the first DisplayStateTree after setBaseReferences or Logout expand the top node
        /// and the ByState folder by default.
        /// </summary>
        bool _firstTime = true;

        /// <summary>
        /// Delegates used with BeginInvoke to run handlers again on the UI thread.
        /// </summary>
        internal delegate void BuildStateTreeDelegate();
        internal delegate void EventHandlerDelegate(object sender, TreeViewEventArgs e);

        /// <summary>
        /// Create a new instance of the AlarmOverviewTree
        /// </summary>
        public AlarmOverviewTree()
        {
            // InitializeComponent must come first because it creates the split containers the
            // handler is attached to.
            InitializeComponent();
            splitContainer1.SplitterMoved += new SplitterEventHandler(SplitterMovedHandler);
        }

        /// <summary>
        /// Set to true to show the tree and false to hide it
        /// </summary>
        /// <value><c>true</c> if [AlarmNavigationTree]; otherwise, <c>false</c>.</value>
        public bool AlarmNavigationTree
        {
            // Hides or shows both tree panes, so with false only the grid remains; the Other
            // filter text is also cleared in the grid's settings.
            set
            {
                splitContainer1.Panel1Collapsed = !value;
                splitContainer2.Panel1Collapsed = !value;
                if (alarmGridControl1 != null && alarmGridControl1.AlarmFilterSettings != null)
                {
                    alarmGridControl1.AlarmFilterSettings.Other = "";
                }
            }
        }

        /// <summary>
        /// Attached only to the outer splitter, yet it saves both splitter distances into the
        /// shared GUI settings; it dereferences sharedGUIdata, which is set by setBaseReferences.
        /// </summary>
        public void SplitterMovedHandler(object o, SplitterEventArgs e)
        {
            sharedGUIdata.GUIsettings.alarmTreeWidth1 = AlarmTreeWidth1;
            sharedGUIdata.GUIsettings.alarmTreeWidth2 = AlarmTreeWidth2;
        }

        /// <summary>
        /// Gets or sets the horizontal distance between the client edge of the splitter and the edge of the pane to the right of the splitter (in pixels).
        /// </summary>
        public int AlarmTreeWidth1
        {
            get
            {
                // For the vertical split used here this is the left pane's width in pixels; the
                // designer starts it at 200.
                return splitContainer1.SplitterDistance;
            }
            set
            {
                splitContainer1.SplitterDistance = value;
            }
        }

        /// <summary>
        /// Gets or sets the horizontal distance between the client edge of the splitter and the edge of the pane to the right of the splitter (in pixels).
        /// </summary>
        public int AlarmTreeWidth2
        {
            get
            {
                // Width of the middle tree pane inside the right half, also 200 pixels from the
                // designer.
                return splitContainer2.SplitterDistance;
            }
            set
            {
                splitContainer2.SplitterDistance = value;
            }
        }

        /// <summary>
        /// Set the references from the main ClientControl
        /// </summary>
        /// <param name="serverData">serverData</param>
        /// <param name="sharedGUIdata">sharedGUIdata</param>
        public void setBaseReferences(VideoOS.Central.ClientControl.Connection.ServerData serverData, VideoOS.Central.ClientControl.Shared.SharedGUIdata sharedGUIdata)
        {
            // The same instances are handed to the grid below, so tree and grid share one data
            // model.
            this.serverData = serverData;
            this.sharedGUIdata = sharedGUIdata;

            // Registers the menu item as a tick-mark entry in the shared menu, then syncs its
            // check state with the field.
            sharedGUIdata.AddMenuItem(menuItemShowLatestAlarms, SharedGUIdata.MenuType.Tickmark);
            menuItemShowLatestAlarms.Checked = showLatestAlarms;

            // Both trees draw icons from the shared image list, so ImageIndex values such as
            // folderClosedIx refer into allIcons.
            treeViewItems.ImageList = sharedGUIdata.allIcons;
            treeViewStates.ImageList = sharedGUIdata.allIcons;

            // Sorted trees order nodes by text, so state and priority nodes in the middle tree
            // appear alphabetically rather than in enum or number order.
            treeViewItems.Sorted = true;
            treeViewStates.Sorted = true;

            // Builds the server hierarchy root; Fill fills it later.
            hostTopNode = new TreeNodeServers(serverData, sharedGUIdata, null, null, null, false);
            treeViewItems.Nodes.Add(hostTopNode);

            // The plug-in tree attaches its nodes to treeViewItems itself; it is built and then
            // refreshed.
            pluginTopNode = (serverData.plugInTypes != null) ? new PlugInTree(EnvContainer.Instance, treeViewItems) : null;

            if (serverData.plugInTypes != null)
            {
                pluginTopNode.MakePlugInTree();
                pluginTopNode.UpdatePlugInTree();
            }

            alarmGridControl1.setBaseReferences(serverData, sharedGUIdata);

            // set callbacks
            serverData.alarmListChangedEvent += new ServerData.AlarmListChangedDelegate(BuildStateTree);
            // Each subscription here is removed again in ClearBaseReferences; removing a newly
            // made delegate works because delegates compare equal by target and method.
            serverData.serverTreeStateChangedEvent += new ServerData.serverTreeStateChangedDelegate(serverTreeStateChangedHandler);
            serverData.PluginItemsUpdatedEvent += new ServerData.PluginItemsUpdatedDelegate(UpdatePlugInTree);
            alarmGridControl1.OnAddEvent += new AlarmGridControl.OnAddEventHandler(OnAddEventHandler);
            alarmGridControl1.OnRemoveEvent += new AlarmGridControl.OnRemoveEventHandler(OnRemoveEventHandler);

            // Priority definitions or view filter changes can come from other threads, so they
            // route through ReDisplayAlarms, which marshals to the UI thread.
            sharedGUIdata.PriorityDefinitionValueChangedEvent += new VoidFunctionDelegate(ReDisplayAlarms);
            sharedGUIdata.ViewFilterValueChangedEvent += new VoidFunctionDelegate(ReDisplayAlarms);

            // Resets the default expansion for the first middle-tree build.
            _firstTime = true;

            // Selecting the root raises AfterSelect, so OnAfterSelectServer sets the load filter,
            // grid filter and middle tree as if the user had clicked it.
            treeViewItems.SelectedNode = hostTopNode;
        }

        /// <summary>
        /// Clear all link to SharedData
        /// </summary>
        public void ClearBaseReferences()
        {
            // Unsubscribes exactly the handlers that setBaseReferences added, then lets the grid
            // drop its own references.
            serverData.alarmListChangedEvent -= new ServerData.AlarmListChangedDelegate(BuildStateTree);

            serverData.serverTreeStateChangedEvent -= new ServerData.serverTreeStateChangedDelegate(serverTreeStateChangedHandler);
            serverData.PluginItemsUpdatedEvent -= new ServerData.PluginItemsUpdatedDelegate(UpdatePlugInTree);
            alarmGridControl1.OnAddEvent -= new AlarmGridControl.OnAddEventHandler(OnAddEventHandler);
            alarmGridControl1.OnRemoveEvent -= new AlarmGridControl.OnRemoveEventHandler(OnRemoveEventHandler);

            sharedGUIdata.PriorityDefinitionValueChangedEvent -= new VoidFunctionDelegate(ReDisplayAlarms);
            sharedGUIdata.ViewFilterValueChangedEvent -= new VoidFunctionDelegate(ReDisplayAlarms);

            alarmGridControl1.ClearBaseReferences();
        }

        internal void statusContentHandler(VideoOS.Central.Shared.Command.StatusContentResponse scr)
        {
            // Status replies go straight to the grid; the trees do not use them.
            alarmGridControl1.statusContentHandler(scr);
        }


        internal void Fill()
        {
            // Fills the server hierarchy under the left root.
            hostTopNode.Fill();
        }

        private void ReDisplayAlarms()
        {
            // Event may be raised off the UI thread; BeginInvoke queues Redisplay there and
            // returns at once.
            if (InvokeRequired)
            {
                BeginInvoke(new VoidFunctionDelegate(Redisplay));
                return;
            }
            Redisplay();
        }

        /// <summary>
        /// Redisplay the state tree and the alarm list
        /// </summary>
        public void Redisplay()
        {
            // Rebuilds counts and nodes from the grid's current alarms.
            BuildStateTree();
            // Also force repaint if data did not change
            alarmGridControl1.Invalidate(true);
        }

        /// <summary>
        /// Update the plugin tree with added or removed data
        /// </summary>
        public void UpdatePlugInTree()
        {
            // Same guard as in setBaseReferences: rebuild the plug-in nodes, then refresh them.
            if (serverData.plugInTypes != null)
            {
                pluginTopNode.MakePlugInTree();
                pluginTopNode.UpdatePlugInTree();
            }
        }

        private void OnAfterSelectServer(object sender, TreeViewEventArgs e)
        {
            // Also called directly from the ItemID setter, so it marshals to the UI thread itself.
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandlerDelegate(OnAfterSelectServer), new object[] { sender, e });
                return;
            }

            System.Windows.Forms.TreeNode node = e.Node;
            // Nodes without a Tag are ignored, leaving highlight, filters and middle tree
            // unchanged.
            if (node.Tag != null)
            {
                // Clear previous
                if (selectedTreeNode != null)
                    selectedTreeNode.BackColor = Color.Empty;

                // This is the node to use
                selectedTreeNode = node;
                // Selection is shown by back color, independent of TreeView's own highlight.
                selectedTreeNode.BackColor = Color.LightBlue;
                TagInfo ti = node.Tag as TagInfo;
                // Three cases: a top-level plug-in node selects the servers below it; any other
                // plug-in or non-server item selects that single item; a server node selects the
                // servers below it.
                if (ti.itemID.TypeOfID == VideoOS.Central.Shared.Info.ItemType.plugin)
                {
                    // Top plug in should show all
                    PlugInItemTypeDefinition pitd = serverData.PlugInItemType(ti.itemID.ID);
                    if (pitd != null && pitd.TopLevel)
                    {
                        // A group has no single item, so the node text becomes the middle tree's
                        // title and selectedItem stays null.
                        selectedName = node.Text;
                        selectedNode = null;
                        selectedItem = null;
                        selectedServers = new Hashtable();
                        GetPluginServerNodes(node);
                    }
                    else
                    {
                        // A null server table tells BuildViewFilter to filter on this one item.
                        selectedNode = e.Node;
                        selectedServers = null;
                        selectedItem = ti.itemID;
                    }
                }
                else if (ti.itemID.TypeOfID != VideoOS.Central.Shared.Info.ItemType.server)
                {
                    selectedNode = e.Node;
                    selectedServers = null;
                    selectedItem = ti.itemID;
                }
                else
                {
                    // Server node - levels above show 
                    selectedName = node.Text;
                    // For the root node (no parent) the server table stays empty; otherwise
                    // GetServerNodes collects server nodes found beneath this node.
                    selectedNode = null;
                    selectedItem = null;
                    selectedServers = new Hashtable();
                    if (node.Parent != null)
                    {
                        // Find all servers under this node
                        GetServerNodes(node);
                    }
                }

                // Set values in serverdata and get values back
                serverData.loadFilter.itemId = selectedItem;
                // Sends item, server table and loadAll false to the server before the grid filter
                // and middle tree are rebuilt, in that order.
                serverData.loadFilter.serverGuids = selectedServers;
                serverData.loadFilter.loadAll = false;

                serverData.requestSetLoadFilter();

                // Set references in AlarmGridControl for filtering
                BuildViewFilter();

                // Must build new tree now
                BuildStateTree();
            }
        }

        /// <summary>
        /// Depth-first walk: a server child is added keyed by the Guid parsed from its ID with its
        /// text as value and is not descended into; other children are searched. Guid parsing
        /// throws on a non-GUID ID and Hashtable.Add throws on a duplicate server.
        /// </summary>
        private void GetServerNodes(System.Windows.Forms.TreeNode node)
        {
            foreach (System.Windows.Forms.TreeNode child in node.Nodes)
            {
                TagInfo ti = child.Tag as TagInfo;
                if (ti.itemID.TypeOfID == VideoOS.Central.Shared.Info.ItemType.server)
                {
                    System.Guid ID = new System.Guid(ti.itemID.ID);
                    selectedServers.Add(ID, child.Text);
                }
                else
                {
                    GetServerNodes(child);
                }
            }
        }

        /// <summary>
        /// Looks only at direct children and treats each child's ID as a server GUID, with the same
        /// throwing rules as GetServerNodes.
        /// </summary>
        private void GetPluginServerNodes(System.Windows.Forms.TreeNode node)
        {
            foreach (System.Windows.Forms.TreeNode child in node.Nodes)
            {
                TagInfo ti = child.Tag as TagInfo;
                System.Guid ID = new System.Guid(ti.itemID.ID);
                selectedServers.Add(ID, child.Text);
            }
        }

        private void BuildViewFilter()
        {
            AlarmFilterSettings afs = alarmGridControl1.AlarmFilterSettings;

            // Save the possible TagID from startup (Active search)
            TagID = afs.Other;
            // Clearing Other drops any state or priority filter; the saved TagID lets
            // DisplayStateTree reselect the matching node.
            afs.Other = "";

            afs.CameraChoice = selectedItem;
            // Single item: the lists hold one name and the item's ID. Group: Keys and Values of
            // the same Hashtable enumerate in matching order, so names line up with GUIDs.
            if (selectedServers == null)
            {
                afs.serverNames = new ArrayList();
                afs.serverNames.Add(selectedName);
                afs.serverGuids = new ArrayList();
                afs.serverGuids.Add(selectedItem.ID);
            }
            else
            {
                afs.serverGuids = new ArrayList(selectedServers.Keys);
                afs.serverNames = new ArrayList(selectedServers.Values);
            }
            // Writing the settings back and calling SetFilter applies them to the grid.
            alarmGridControl1.AlarmFilterSettings = afs;
            alarmGridControl1.SetFilter();
        }

        internal void BuildStateTree()
        {
            // Raised by alarmListChangedEvent and by BeginInvoke from OnAddEventHandler; marshals
            // to the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new BuildStateTreeDelegate(BuildStateTree));
                return;
            }

            // A chosen node supplies item and name afresh; a direct item or a server group is
            // shown as is; with neither, the middle tree is emptied.
            if (selectedNode != null)
            {
                // Something selected. Build with it
                selectedItem = ((TagInfo)selectedNode.Tag).itemID;
                selectedName = selectedNode.Text;
                DisplayStateTree();
            }
            else if (selectedItem != null || selectedServers != null)
            {
                // Something selected. Build with it
                DisplayStateTree();
            }
            else
            {
                // Clear
                treeViewStates.Nodes.Clear();
                // Drops references to the removed folders so the next DisplayStateTree makes new
                // ones.
                statesTreeNode = null;
                priorityTreeNode = null;
            }
        }

        /// <summary>
        /// Use this to make a specific item be the selected item for possible tree and tree-nodes viewing, both above and below.It will also change what is shown in alarm GUI.
        /// </summary>
        public ItemID ItemID
        {
            // Setting a value that cannot hold alarms does nothing.
            set
            {
                if (!ItemID.CanItemContainAlarms(value.TypeOfID))
                    return;

                // A server is selected by calling the handler directly with its node; an unknown
                // server ID does nothing.
                if (value.TypeOfID == VideoOS.Central.Shared.Info.ItemType.server)
                {
                    // Must simulate a selection
                    TreeNode node = VideoOS.Central.ClientControl.Util.TreeNodeUtil.GetNode(treeViewItems.Nodes, value.ID);
                    if (node != null)
                    {
                        OnAfterSelectServer(this, new TreeViewEventArgs(node));
                    }
                    return;
                }

                try
                {
                    // Searches the whole left tree for a node whose tag ID matches, ignoring item
                    // type.
                    selectedNode = findItem(value);
                    if (selectedTreeNode != null)
                        selectedTreeNode.BackColor = Color.Empty;

                    if (selectedNode != null)
                    {
                        // Setting SelectedNode raises AfterSelect when the selection changes,
                        // which runs OnAfterSelectServer and rebuilds filters and the middle tree.
                        treeViewItems.SelectedNode = selectedNode;
                        if (selectedNode != null)
                        {
                            selectedTreeNode = selectedNode;
                            selectedNode.BackColor = Color.LightBlue;
                            selectedItem = ((TagInfo)selectedNode.Tag).itemID;
                        }
                    }
                    else
                    {
                        // Item not in the tree: the middle tree is built for it directly with its
                        // name from server data, and the grid filter is not rebuilt here.
                        selectedItem = value;
                        selectedName = serverData.getNameFromId(selectedItem);
                        selectedServers = null;

                        DisplayStateTree();
                    }

                    // The load filter is replaced only when all three hold: the item differs, the
                    // server table is a different reference, and the current filter loads
                    // everything.
                    if ((serverData.loadFilter.itemId != selectedItem)
                        && (serverData.loadFilter.serverGuids != selectedServers)
                        && serverData.loadFilter.loadAll == true)
                    {
                        serverData.loadFilter.itemId = selectedItem;
                        serverData.loadFilter.serverGuids = selectedServers;
                        serverData.loadFilter.loadAll = false;
                        serverData.requestSetLoadFilter();
                    }
                }
                catch (System.Exception e)
                {
                    // Any failure is shown in an error dialog owned by this control.
                    ExceptionDialog.Utils.ShowMessageAsError("Exception", e, this);
                }
            }
        }

        /// <summary>
        /// Checks each root node, then its descendants depth-first; the first node whose tag ID
        /// equals the item's ID is returned, or null.
        /// </summary>
        private TreeNode findItem(ItemID itemId)
        {
            TagInfo ti;
            TreeNode node;
            foreach (TreeNode rootChild in treeViewItems.Nodes)
            {
                ti = rootChild.Tag as TagInfo;
                if (ti != null && ti.itemID.ID == itemId.ID)
                    return rootChild;

                node = findItem(rootChild, itemId);
                if (node != null)
                    return node;
            }
            return null;
        }

        /// <summary>
        /// Recursive helper: children are tested before their own subtrees, so the first match in
        /// depth-first order wins.
        /// </summary>
        private TreeNode findItem(TreeNode node, ItemID itemId)
        {
            TagInfo ti;
            TreeNode fittingNode;
            foreach (TreeNode child in node.Nodes)
            {
                ti = child.Tag as TagInfo;
                if (ti != null && ti.itemID.ID == itemId.ID)
                    return child;

                fittingNode = findItem(child, itemId);
                if (fittingNode != null)
                    return fittingNode;
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the middle tree in place, reusing the top node, folders and cached state nodes
        /// so selection survives; counts come from the grid.
        /// </summary>
        private void DisplayStateTree()
        {
            // Clear list of previous Open Nodes (used to store which Panel 2 nodes were open as well)
            openNodes = new System.Collections.ArrayList();
            // After setBaseReferences or Logout the top node and ByState folder open by default;
            // otherwise the current expansion is recorded and reapplied at the end.
            if (_firstTime)
            {
                _firstTime = false;
                // default view at start
                openNodes.Add("TOP");
                openNodes.Add("STATES");
            }
            else if (treeViewStates.Nodes.Count > 0)
            {
                if (treeViewStates.Nodes[0].IsExpanded)
                {
                    openNodes.Add("TOP");
                }
                if (statesTreeNode != null && statesTreeNode.IsExpanded)
                {
                    openNodes.Add("STATES");
                }
                if (priorityTreeNode != null && priorityTreeNode.IsExpanded)
                {
                    openNodes.Add("PRIORITY");
                }
            }

            // A single item shows its own left-tree icon; groups show the closed folder icon.
            int iconIx = sharedGUIdata.folderClosedIx;
            if (selectedNode != null)
            {
                iconIx = selectedNode.ImageIndex;
            }

            // count //
            System.Collections.Hashtable state;
            int[] priorityCount;
            // state maps stateEnum to an int count and may lack a state; priorityCount is indexed
            // by priority number, and the loop below reads indexes 1 to PRIORITYMAX.
            alarmGridControl1.CountPrioritiesAndStates(out state, out priorityCount);

            // update top element will be a copy of the root
            TreeNode copyNode;
            // The top node is kept between rebuilds; only its text, icon and tag are refreshed.
            if (treeViewStates.Nodes.Count > 0)
            {
                copyNode = treeViewStates.Nodes[0];
            }
            else
            {
                copyNode = new TreeNode();
                treeViewStates.Nodes.Add(copyNode);
            }
            copyNode.Text = selectedName;
            copyNode.SelectedImageIndex = iconIx;
            copyNode.ImageIndex = iconIx;
            // This tag holds the shown item, which serverTreeStateChangedHandler reads to update
            // the icon.
            copyNode.Tag = new TagInfo(selectedItem, null); // No contextMenu

            // Folders are created once and reused until the middle tree is cleared.
            if (statesTreeNode == null)
            {
                statesTreeNode = new TreeNode(Strings.AlarmOverview_ByState, sharedGUIdata.folderClosedIx, sharedGUIdata.folderClosedIx);
                copyNode.Nodes.Add(statesTreeNode);
            }
            statesTreeNode.Tag = new TagInfo(selectedItem, null); // No contextMenu

            if (priorityTreeNode == null)
            {
                priorityTreeNode = new TreeNode(Strings.AlarmOverview_ByPriority, sharedGUIdata.folderClosedIx, sharedGUIdata.folderClosedIx);
                copyNode.Nodes.Add(priorityTreeNode);
            }
            priorityTreeNode.Tag = new TagInfo(selectedItem, null); // No contextMenu

            // States nodes
            List<TreeNodeAlarm> removeNodeStates = new List<TreeNodeAlarm>();
            // A state gets a node only when it is in the load filter and available; a missing
            // count becomes 0, an existing node only gets its count updated, and a new node is
            // added and cached.
            foreach (AlarmInfo.stateEnum s in Enum.GetValues(typeof(AlarmInfo.stateEnum)))
            {
                string stateText = sharedGUIdata.GetStateText(s);
                if (serverData.loadFilter.states[s] != null // Included in filter
                    && sharedGUIdata.StateAvailable(s)) // Available by server management
                {
                    int c = 0;
                    if (state[s] != null)
                        c = (int)state[s];
                    TreeNodeAlarm tna;
                    tna = (TreeNodeAlarm)_treeNodeStates[s];
                    if(tna != null)
                        tna.Count = c;
                    else
                    {
                        tna = new TreeNodeAlarm(stateText, c, sharedGUIdata.StateIconIx, s);
                        statesTreeNode.Nodes.Add(tna);
                        _treeNodeStates[s] = tna;
                    }

                    string searchId = s.ToString();
                    // Unknown-type tags carry the filter value: the state name here, so
                    // OnAfterSelectFilter puts s.ToString() into the grid's Other filter.
                    tna.Tag = new TagInfo(new ItemID(VideoOS.Central.Shared.Info.ItemType.unknown, searchId), null); // No contextMenu
                    // States without alarms are greyed out.
                    if (c == 0)
                    {
                        tna.ForeColor = Color.Gray;
                    }
                    else
                    {
                        tna.ForeColor = Color.Black;
                    }
                    // Reselects the node matching the Other value saved in BuildViewFilter.
                    if (TagID == searchId)
                        treeViewStates.SelectedNode = tna;
                }
                else
                {
                    // Remove this node if it exist
                    TreeNodeAlarm tna = (TreeNodeAlarm)_treeNodeStates[s];
                    if(tna != null)
                        removeNodeStates.Add(tna);
                }
            }
            // Remove nodes that should not be there
            foreach (TreeNodeAlarm tna in removeNodeStates)
            {
                statesTreeNode.Nodes.Remove(tna);
                _treeNodeStates.Remove(tna.StateValue);
            }

            // Priority nodes
            int index = 0;
            // Priority nodes are matched by position: with PRIORITYMAX 3, positions 0, 1 and 2
            // hold priorities 1, 2 and 3 and get their counts; surplus nodes are trimmed
            // afterwards.
            for (int i = 1; i <= sharedGUIdata.PriorityDefinition.PRIORITYMAX; i++)
            {
                int c = priorityCount[i];
                string name = sharedGUIdata.PriorityDefinition.PriorityText(i);
                TreeNodeAlarm tna;
                if (priorityTreeNode.Nodes.Count > index)
                {
                    tna = (TreeNodeAlarm)priorityTreeNode.Nodes[index];
                    tna.Count = c;
                }
                else
                {
                    // Priority nodes take the enum's default state value; the cache entry is
                    // written only when a node is created.
                    tna = new TreeNodeAlarm(name, c, sharedGUIdata.PriorityIconIx, default(AlarmInfo.stateEnum));
                    priorityTreeNode.Nodes.Add(tna);
                    _treeNodePriorities[i] = tna;
                }
                // Search id is the priority number as text, for example "2", which becomes the
                // Other filter value.
                string searchId = "" + i;
                tna.Tag = new TagInfo(new ItemID(VideoOS.Central.Shared.Info.ItemType.unknown, searchId), null); // No contextMenu
                tna.BackColor = sharedGUIdata.PriorityDefinition.PriorityColor(i);
                if (TagID == searchId)
                    treeViewStates.SelectedNode = tna;

                index++;
            }
            // Removes nodes left over when PRIORITYMAX has dropped since the last build.
            while (priorityTreeNode.Nodes.Count > index)
            {
                priorityTreeNode.Nodes.RemoveAt(index);
            }

            // Expand nodes according to previous settings
            if (openNodes.Contains("TOP"))
                copyNode.Expand();
            else
                copyNode.Collapse(false);
            if (openNodes.Contains("STATES"))
                statesTreeNode.Expand();
            else
                statesTreeNode.Collapse();
            if (openNodes.Contains("PRIORITY"))
                priorityTreeNode.Expand();
            else
                priorityTreeNode.Collapse();

            // Highlights the node reselected from TagID, if any.
            if (treeViewStates.SelectedNode != null)
            {
                selectedTreeNodePriority = treeViewStates.SelectedNode;
                selectedTreeNodePriority.BackColor = SystemColors.Highlight;
                selectedTreeNodePriority.ForeColor = SystemColors.HighlightText;
            }
        }

        /// <summary>
        /// Called when new alarm is added, so its count gets refreshed.
        /// """Done for performance reasons instead of BuildStateTree() to avoid finding count again""".
        /// </summary>
        /// <param name="alarmInfo"></param>
        internal void OnAddEventHandler(AlarmInfo alarmInfo)
        {
            // A null alarm signals a full refresh; the rebuild is always queued with BeginInvoke,
            // even on the UI thread.
            if (alarmInfo == null)
            {
                //Invoked when AlarmOverviewTree is Refresh. So, rebuild Tree
                BeginInvoke(new BuildStateTreeDelegate(BuildStateTree));
                return;
            }

            // An alarm with state X and priority 2 adds one to the X node and the priority 2 node,
            // if those nodes are cached.
            TreeNodeAlarm tna = (TreeNodeAlarm)_treeNodeStates[alarmInfo.state];
            if (tna != null)
            {
                tna.Count += 1;
            }

            tna = (TreeNodeAlarm)_treeNodePriorities[alarmInfo.priority];
            if (tna != null)
            {
                tna.Count += 1;
            }
        }

        /// <summary>
        /// Called when alarm is removed so its count gets refreshed.
        /// """Done for performance reasons instead of BuildStateTree() to avoid finding count again""".
        /// </summary>
        /// <param name="alarmInfo">AlarmInfo to remove</param>
        internal void OnRemoveEventHandler(AlarmInfo alarmInfo)
        {
            // A null alarm signals a cleared list, so every cached count is set to 0.
            if (alarmInfo == null)
            {
                //Invoked when AlarmOverviewTree is cleared. So, assign all counters to 0.
                foreach (TreeNodeAlarm priorityNode in _treeNodePriorities.Values)
                    priorityNode.Count = 0;
                foreach (TreeNodeAlarm stateNode in _treeNodeStates.Values)
                    stateNode.Count = 0;
                return;
            }

            // Mirror of OnAddEventHandler: one is taken from the cached state and priority nodes.
            TreeNodeAlarm tna = (TreeNodeAlarm)_treeNodeStates[alarmInfo.state];
            if (tna != null)
            {
                tna.Count -= 1;
            }

            tna = (TreeNodeAlarm)_treeNodePriorities[alarmInfo.priority];
            if (tna != null)
            {
                tna.Count -= 1;
            }
        }

        /// <summary>
        /// Marshals to the UI thread, then recomputes the middle tree's top icon from the item in
        /// its tag.
        /// </summary>
        internal void serverTreeStateChangedHandler()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new VoidFunctionDelegate(serverTreeStateChangedHandler));
                return;
            }
            if (treeViewStates.Nodes.Count > 0)
            {
                try
                {
                    TreeNode topNode = treeViewStates.Nodes[0];
                    ItemID ID = ((TagInfo)topNode.Tag).itemID;
                    if (ID != null)
                    {
                        int ix = sharedGUIdata.ToIconStateIX(ID, null);
                        topNode.SelectedImageIndex = ix;
                        topNode.ImageIndex = ix;
                    }
                }
                catch (Exception) { }		// Happens if no server connection is established
            }
        }

        /// <summary>
        /// Unknown-type tags (state and priority nodes) set the Other filter; the top node and
        /// folders carry the shown item, so they clear it and show all of that item's alarms.
        /// </summary>
        private void OnAfterSelectFilter(object sender, TreeViewEventArgs e)
        {
            System.Windows.Forms.TreeNode node = e.Node;
            if (node.Tag != null)
            {
                TagInfo ti = (TagInfo)node.Tag;
                AlarmFilterSettings afs = alarmGridControl1.AlarmFilterSettings;

                if (ti.itemID != null && ti.itemID.TypeOfID == VideoOS.Central.Shared.Info.ItemType.unknown)
                {
                    afs.Other = ti.itemID.ID;
                }
                else
                {
                    afs.Other = "";
                }
                alarmGridControl1.AlarmFilterSettings = afs;
                alarmGridControl1.SetFilter();

                // Restores the previous node's saved colors, then saves and overrides the new
                // node's, so a priority node gets its priority color back later.
                if (selectedTreeNodePriority != null)
                {
                    selectedTreeNodePriority.BackColor = saveSelectedBackColor;
                    selectedTreeNodePriority.ForeColor = saveSelectedForeColor;
                }
                selectedTreeNodePriority = node;

                saveSelectedBackColor = node.BackColor;
                saveSelectedForeColor = node.ForeColor;
                selectedTreeNodePriority.BackColor = SystemColors.Highlight;
                selectedTreeNodePriority.ForeColor = SystemColors.HighlightText;
            }
        }

        private void click_ShowLatestAlarms(object sender, System.EventArgs e)
        {
            // Flips the setting and keeps the menu tick and grid in step.
            showLatestAlarms = !showLatestAlarms;
            menuItemShowLatestAlarms.Checked = showLatestAlarms;
            alarmGridControl1.ShowLatestAlarms = showLatestAlarms;
        }

        /// <summary>
        /// Select whether new alarms are added at the top of the list or at the end
        /// Also whether new alarms will scroll in view
        /// </summary>
        public bool ShowLatestAlarms
        {
            set
            {
                // Passes straight to the grid; the field and menu tick are not changed.
                alarmGridControl1.ShowLatestAlarms = value;
            }
        }

        /// <summary>
        /// Finds the max alarm id of all the alarms in this tree that have a specific itemId.
        /// </summary>
        /// <param name="itemID"></param>
        /// <returns></returns>
        public long FindMaxIdForItem(VideoOS.Central.Shared.Info.ItemID itemID)
        {
            // The grid holds the alarms, so it computes the maximum.
            return alarmGridControl1.FindMaxIdForItem(itemID);
        }

        /// <summary>
        /// Clear all data
        /// </summary>
        public void Logout()
        {
            // Empties the left tree under its root and the middle tree, and resets selection so
            // the next build starts fresh.
            if (hostTopNode != null)
            {
                hostTopNode.Nodes.Clear();
                hostTopNode.Logout();
            }
            if (treeViewStates != null)
                treeViewStates.Nodes.Clear();
            statesTreeNode = null;
            priorityTreeNode = null;

            selectedItem = null;
            selectedName = "";
            selectedServers = new Hashtable();
            // The next BuildStateTree takes item and name from the root node.
            selectedNode = hostTopNode;
            alarmGridControl1.logout();
            // The state cache is reset because its nodes were removed, and _firstTime restores the
            // default expansion.
            _treeNodeStates = new Hashtable();
            _firstTime = true;
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The server tree is cleaned up only inside this check, before the designer
                // components are disposed.
                if (components != null)
                {
                    if (hostTopNode != null)
                    {
                        hostTopNode.Cleanup();
                        hostTopNode = null;
                    }

                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.menuItemShowLatestAlarms = new System.Windows.Forms.MenuItem();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeViewItems = new System.Windows.Forms.TreeView();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.treeViewStates = new System.Windows.Forms.TreeView();
            this.alarmGridControl1 = new VideoOS.Central.ClientControl.Controls.Alarm.AlarmGridControl();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemShowLatestAlarms});
            // 
            // menuItemShowLatestAlarms
            // 
            this.menuItemShowLatestAlarms.Index = 0;
            this.menuItemShowLatestAlarms.Text = "Show latest alarms";
            this.menuItemShowLatestAlarms.Click += new System.EventHandler(this.click_ShowLatestAlarms);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeViewItems);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(900, 403);
            this.splitContainer1.SplitterDistance = 200;
            this.splitContainer1.TabIndex = 0;
            // 
            // treeViewItems
            // 
            this.treeViewItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewItems.Location = new System.Drawing.Point(0, 0);
            this.treeViewItems.Name = "treeViewItems";
            this.treeViewItems.Size = new System.Drawing.Size(200, 403);
            this.treeViewItems.TabIndex = 0;
            this.treeViewItems.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnAfterSelectServer);
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.treeViewStates);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.alarmGridControl1);
            this.splitContainer2.Size = new System.Drawing.Size(696, 403);
            this.splitContainer2.SplitterDistance = 200;
            this.splitContainer2.TabIndex = 0;
            // 
            // treeViewStates
            // 
            this.treeViewStates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewStates.Location = new System.Drawing.Point(0, 0);
            this.treeViewStates.Name = "treeViewStates";
            this.treeViewStates.Size = new System.Drawing.Size(200, 403);
            this.treeViewStates.TabIndex = 0;
            this.treeViewStates.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnAfterSelectFilter);
            // 
            // alarmGridControl1
            // 
            this.alarmGridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.alarmGridControl1.Location = new System.Drawing.Point(0, 0);
            this.alarmGridControl1.Name = "alarmGridControl1";
            this.alarmGridControl1.Size = new System.Drawing.Size(492, 403);
            this.alarmGridControl1.TabIndex = 0;
            // 
            // AlarmOverviewTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "AlarmOverviewTree";
            this.Size = new System.Drawing.Size(900, 403);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
