/*
 * Lets the user build a set of device groups, devices and site cameras by moving nodes from source
 * trees on the left into a selected-items tree on the right, and returns that set through public
 * collections. The caller sets the properties and fills the collections before showing the form.
 * The Load handler then loads the source trees and seeds three ID-keyed dictionaries from those
 * collections. The Add and Remove buttons, double-clicks and drag-and-drop all split a tree's
 * selected nodes into three dictionaries with SplitSelectedNodesToLists, then merge them into or
 * remove them from the shared state. UpdateSelectedTree rebuilds the right-hand tree from that
 * state, and UpdateButtons recomputes which buttons are enabled. OK copies the dictionaries back
 * into the collections, while Cancel leaves the collections as the caller filled them.
 */
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTree;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using static VideoOS.Administration.Client.StaticApp;
using VideoOS.Administration.Controls;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Extensions;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Dialog for selecting or editing devices and/or device groups, which can be members in a device group.
    /// This dialog also supports selection of only devices and is then used in many other contexts.
    /// </summary>
    public class DialogDeviceGroupEditMembers : Common.Controls.HelpForm
    {
        #region Private fields
        /// <summary>
        /// Created at the end of the Load handler, so it is null until the form has loaded; the
        /// mouse-leave handler checks for that.
        /// </summary>
        private System.Windows.Forms.ToolTip _toolTip;
        private IContainer components;
        private Panel pnlRight;
        private UltraButton cmdOK;
        private UltraButton cmdCancel;
        private UltraLabel lblSelected;
        private UltraButton cmdRemove;
        private UltraButton cmdAdd;
        private UltraTree treeSelected;
        /// <summary>
        /// Source tree on the "TabDeviceGroups" tab, holding devices and, when the context shows
        /// groups, device groups.
        /// </summary>
        private DevicesTree treeDevices;
        private SplitContainer splitContainer1;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl tabCtlTrees;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabDeviceGroups;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabRecorders;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabSiteDevices;
        /// <summary>
        /// Source tree on the "TabSites" tab; it is loaded and its tab is shown only when
        /// ShowSiteTree is true.
        /// </summary>
        private SitesDeviceTree treeSites;
        /// <summary>
        /// Source tree on the "TabRecorders" tab; its inner Tree gets its event handlers in the
        /// constructor rather than in InitializeComponent.
        /// </summary>
        private RecorderTreeAndFilter recorderTreeAndFilter;
        /// <summary>
        /// Maps an ImageList index to its Bitmap so each device node reuses the same image; filled
        /// lazily by GetBitmap.
        /// </summary>
        private readonly Dictionary<int, Bitmap> _cachedImages = new Dictionary<int, Bitmap>();
        /// <summary>
        /// The selection state is held in this dictionary and the next two, each keyed by ID so
        /// that adding the same item twice keeps one entry. treeSelected is only a view of them and
        /// is rebuilt from them after every change.
        /// </summary>
        private readonly Dictionary<Guid, DeviceGroup> _selectedGroups = new Dictionary<Guid, DeviceGroup>();
        private readonly Dictionary<Guid, Device> _selectedDevices = new Dictionary<Guid, Device>();
        private readonly Dictionary<Guid, SiteTreeNodeData> _selectedSiteDevices = new Dictionary<Guid, SiteTreeNodeData>();
        /// <summary>
        /// Cleared while UpdateSelectedTree marks nodes as selected, so treeSelected_AfterSelect
        /// does not call UpdateButtons once per node.
        /// </summary>
        private bool _shouldProcessSelectionEvents = true; // There is a performance issue if processing selections events while many nodes get highlighted
        #endregion

        #region Public constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public DialogDeviceGroupEditMembers()
        {
            // Creates the controls, and also wires the designer's handlers for treeDevices,
            // treeSites and treeSelected.
            InitializeComponent();

            // Lets the recorder tree accept nodes dragged back from treeSelected;
            // treeCommon_DragDrop then removes them from the selection.
            recorderTreeAndFilter.Tree.AllowDrop = true;

            // Common events
            recorderTreeAndFilter.Tree.AfterSelect += treeCommon_AfterSelect;
            // Same handlers that InitializeComponent attaches to treeDevices and treeSites, so all
            // three source trees behave alike.
            recorderTreeAndFilter.Tree.SelectionDragStart += treeCommon_SelectionDragStart;
            recorderTreeAndFilter.Tree.DragDrop += treeCommon_DragDrop;
            recorderTreeAndFilter.Tree.DragEnter += treeCommon_DragEnter;
            recorderTreeAndFilter.Tree.DoubleClick += treeCommon_DoubleClick;

        }
        #endregion

        #region Public properties
        /// <summary>
        /// Context of this dialog.
        /// </summary>
        public enum Context
        {
            /// <summary>
            /// Editing members of a device group
            /// </summary>
            DeviceGroupEditMembers,
            /// <summary>
            /// Selection of a device/devices and possibly device group/groups
            /// </summary>
            DeviceAndGroupSelection,
            /// <summary>
            /// Selection of a device/devices
            /// </summary>
            DeviceSelection,
        }

        /// <summary>
        /// ImageList for icons in the selected and in the recorder tree
        /// </summary>
        public ImageList ImageList { get; set; }

        /// <summary>
        /// Configuration manager for the current configuration
        /// </summary>
        public ConfigurationManager ConfigurationManager { get; set; }

        /// <summary>
        /// Device types for this context that should be loaded in the recorders tree
        /// </summary>
        public Collection<string> DeviceTypes { get; } = new Collection<string>();

        /// <summary>
        /// Should we use device groups in the tree selection
        /// </summary>
        public bool UseDeviceGroups { get; set; }

        /// <summary>
        /// Limit selection to only PTZ devices.
        /// </summary>
        public bool PtzDevicesOnly { get; set; }

        /// <summary>
        /// Limit selection to only devices supporting edge storage.
        /// </summary>
        public bool EdgeStorageDevicesOnly { get; set; }

        /// <summary>
        /// Should we show the site tree in the selection tabs
        /// </summary>
        public bool ShowSiteTree { get; set; }

        /// <summary>
        /// Pre-existing Selection of Devices
        /// </summary>
        public Collection<Device> DevicesInGroup { get; } = new Collection<Device>();

        /// <summary>
        /// Pre-existing Selection of Devices from Sites when MultiSiteEdit is enabled
        /// </summary>
        public Collection<SiteTreeNodeData> SiteDevices { get; } = new Collection<SiteTreeNodeData>();

        /// <summary>
        /// Pre-existing Selection of DeviceGroups
        /// </summary>
        public Collection<DeviceGroup> DeviceGroups { get; } = new Collection<DeviceGroup>();

        /// <summary>
        /// Name of the device group if editing this is the context
        /// </summary>
        public string DeviceGroupName { get; set; } = string.Empty;

        /// <summary>
        /// Context of this dialog
        /// </summary>
        public Context DialogContext { get; set; }

        /// <summary>
        /// In same cases you can choose between add-ing more devices or limiting dialog to one single device / device group
        /// </summary>
        public SelectionType SelectionType { get; set; } = SelectionType.All;
        #endregion

        #region Private methods
        /// <summary>
        /// Sets the title and help topic from DialogContext, builds the device filter, loads every
        /// source tree, and then seeds the selection state from the caller's collections.
        /// </summary>
        private void DialogDeviceGroupEditMembers_Load(object sender, EventArgs e)
        {
            // Only DeviceAndGroupSelection sets this to true, so the groups tab lists device
            // groups only in that context.
            bool showGroups = false;
            DeviceFilters df;
            bool multiSelect;
            switch (DialogContext)
            {
                case Context.DeviceGroupEditMembers:
                    // In the edit context, DeviceGroupName is formatted into the title.
                    string s = Properties.Forms.SelectGroupMembersHeader;
                    Text = string.Format(CultureInfo.InvariantCulture, s, DeviceGroupName);
                    helpTopic = "DialogDeviceGroupEditMembers";
                    break;
                case Context.DeviceAndGroupSelection:
                    string s2 = Properties.Forms.SelectDevicesAndGroups;
                    Text = s2;
                    helpTopic = "DialogDevicesAndGroups";
                    showGroups = true;
                    break;
                case Context.DeviceSelection:
                    string s3 = Properties.Forms.SelectDevices;
                    Text = s3;
                    helpTopic = "DialogDevicesAndGroups";
                    showGroups = false;
                    break;
            }

            // A value of zero means no filter flags, so every device of the listed types is loaded
            // unless one of the two flags below is added.
            df = 0;

            if (PtzDevicesOnly)
            {
                // The flags combine: with both PtzDevicesOnly and EdgeStorageDevicesOnly set, df
                // is Ptz | EdgeStorage and both trees get the same filter.
                df |= DeviceFilters.Ptz;
            }

            if (EdgeStorageDevicesOnly)
            {
                df |= DeviceFilters.EdgeStorage;
            }

            // Only SingleGroup turns off multi-select. SelectionType.All, the default, gives true.
            multiSelect = SelectionType != SelectionType.SingleGroup;

            treeDevices.ImageList = ImageList;
            // The same DeviceTypes array and filter are passed to the recorder tree below, so both
            // trees list the same kind of devices.
            treeDevices.Load(ConfigurationManager, DeviceTypes.ToArray(), df, false, false, showGroups, false, multiSelect);

            recorderTreeAndFilter.Tree.ImageList = ImageList;
            // This tree lists recorders and their devices, limited to hardware that passes the
            // ONLINE filter.
            recorderTreeAndFilter.Tree.Load(ConfigurationManager, RecorderTree.LoadHierarchy.RecordersDevices, DeviceTypes.ToArray() , df, HardwareFilters.ONLINE, false, false, RecorderTree.CheckedNodeBehavior.Default);

            // The site tab is hidden rather than removed, so tabSiteDevices still exists and the
            // tab checks in cmdAdd_Click and UpdateButtons stay valid.
            if (ShowSiteTree)
            {
                tabCtlTrees.Tabs["TabSites"].Visible = true;
                treeSites.Load(App.VmoClient, ImageList, App.HomeSiteConnectionInfo);
            }
            else
            {
                tabCtlTrees.Tabs["TabSites"].Visible = false;
            }

            treeSelected.ImageList = ImageList;
            // Nodes are sorted ascending with TreeSortComparer. UpdateSelectedTree assigns a new
            // comparer after each rebuild.
            treeSelected.Override.SortComparer = new TreeSortComparer();
            treeSelected.Override.Sort = SortType.Ascending;

            // When the input collections hold an ID more than once, the indexer keeps the last
            // item for that ID.
            Dictionary<Guid, Device> devices = new Dictionary<Guid, Device>();
            if (DevicesInGroup != null)
            {
                foreach (Device d in DevicesInGroup)
                {
                    devices[d.ID] = d;
                }
            }

            Dictionary<Guid, DeviceGroup> groups = new Dictionary<Guid, DeviceGroup>();
            if (DeviceGroups != null)
            {
                foreach (DeviceGroup g in DeviceGroups)
                {
                    groups[g.ID] = g;
                }
            }

            Dictionary<Guid, SiteTreeNodeData> siteTreeNodes = new Dictionary<Guid, SiteTreeNodeData>();
            if (SiteDevices != null)
            {
                foreach (SiteTreeNodeData item in SiteDevices)
                {
                    // Site items are keyed by their Id converted to a Guid, the same key that
                    // AddNewSelections, RemoveSelections and SplitSelectedNodesToLists use.
                    siteTreeNodes[new Guid(item.Id)] = item;
                }
            }

            // Passing false means the pre-existing members appear in treeSelected without being
            // highlighted.
            AddNewSelections(groups, devices, siteTreeNodes, false);

            // Runs before the tooltip is created; UpdateButtons does not use it.
            UpdateButtons();
            _toolTip = new System.Windows.Forms.ToolTip();
        }

        /// <summary>
        /// Adds the nodes selected in the tree on the active tab. The tab checks are independent,
        /// and at most one of them matches.
        /// </summary>
        private void cmdAdd_Click(object sender, EventArgs e)
        {
            UltraTree tree = null;
            if (tabCtlTrees.SelectedTab.TabPage == tabDeviceGroups)
            {
                tree = treeDevices;
            }
            if (tabCtlTrees.SelectedTab.TabPage == tabRecorders)
            {
                tree = recorderTreeAndFilter.Tree;
            }
            if (tabCtlTrees.SelectedTab.TabPage == tabSiteDevices)
            {
                tree = treeSites;
            }

            // A null tree means the selected tab page is none of the three known pages, and then
            // nothing is added.
            if (tree != null)
            {
                SplitSelectedNodesToLists(tree.SelectedNodes, out var groups, out var devices, out var siteTreeNodes);
                AddNewSelections(groups, devices, siteTreeNodes, true);
            }
        }

        /// <summary>
        /// Removes whatever is selected in treeSelected; the rebuild afterwards leaves no node
        /// highlighted.
        /// </summary>
        private void cmdRemove_Click(object sender, EventArgs e)
        {
            SplitSelectedNodesToLists(treeSelected.SelectedNodes, out var groups, out var devices, out var siteTreeNodes);
            RemoveSelections(groups, devices, siteTreeNodes);
        }

        /// <summary>
        /// Runs before the form closes with DialogResult.OK, which is set on cmdOK in
        /// InitializeComponent. It replaces the caller's collections with the current state.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            DevicesInGroup.Clear();
            DevicesInGroup.AddRange(_selectedDevices.Values);

            DeviceGroups.Clear();
            DeviceGroups.AddRange(_selectedGroups.Values);

            SiteDevices.Clear();
            SiteDevices.AddRange(_selectedSiteDevices.Values);
        }

        private void tabCtlTrees_SelectedTabChanged(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventArgs e)
        {
            UpdateButtons();
        }

        /// <summary>
        /// Shared by all source trees, so a selection change on any tab recomputes the Add button.
        /// </summary>
        private void treeCommon_AfterSelect(object sender, SelectEventArgs e)
        {
            UpdateButtons();
        }

        /// <summary>
        /// Acts only when the double-clicked node is part of the current selection. In that case
        /// the whole selection is added, not only that node.
        /// </summary>
        private void treeCommon_DoubleClick(object sender, EventArgs e)
        {
            UltraTree t = sender as UltraTree;
            MouseEventArgs me = e as MouseEventArgs;
            if (t != null && me != null)
            {
                UltraTreeNode n = t.GetNodeFromPoint(me.Location);
                if (n != null && t.SelectedNodes.Contains(n))
                {
                    SplitSelectedNodesToLists(t.SelectedNodes, out var groups, out var devices, out var siteTreeNodes);
                    // Skips the add and the rebuild of treeSelected when none of the selected
                    // nodes is a device, group or site node.
                    if ((groups != null && groups.Count > 0) || (devices != null && devices.Count > 0) || (siteTreeNodes != null && siteTreeNodes.Count > 0))
                    {
                        AddNewSelections(groups, devices, siteTreeNodes, true);
                    }
                }
            }
        }

        /// <summary>
        /// Source trees offer only Copy; treeSelected_DragEnter answers with Copy when the nodes
        /// can be added.
        /// </summary>
        private void treeCommon_SelectionDragStart(object sender, EventArgs e)
        {
            if (sender is UltraTree t)
            {
                t.DoDragDrop(t.SelectedNodes, DragDropEffects.Copy);
            }
        }

        /// <summary>
        /// Accepts any dragged node collection with Move, which matches the Move effect that
        /// treeSelected_SelectionDragStart offers when nodes are dragged back out.
        /// </summary>
        private void treeCommon_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(SelectedNodesCollection)))
            {
                e.Effect = DragDropEffects.Move;
            }
            else e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// A drop on a source tree removes the dropped items from the selection. This is the
        /// reverse of treeSelected_DragDrop.
        /// </summary>
        private void treeCommon_DragDrop(object sender, DragEventArgs e)
        {
            SplitSelectedNodesToLists((SelectedNodesCollection)e.Data.GetData(typeof(SelectedNodesCollection)), out var groups, out var devices, out var siteTreeNodes);
            RemoveSelections(groups, devices, siteTreeNodes);
        }

        /// <summary>
        /// Merges the given items into the selection state and then rebuilds treeSelected. When
        /// highlightNewSelections is true, the rebuild marks the given items as selected.
        /// </summary>
        private void AddNewSelections(Dictionary<Guid, DeviceGroup> groups, Dictionary<Guid, Device> devices, Dictionary<Guid, SiteTreeNodeData> siteDevices, bool highlightNewSelections)
        {
            // When UseDeviceGroups is false, groups are dropped silently, although devices and
            // site items are still added.
            if (UseDeviceGroups)
            {
                foreach (KeyValuePair<Guid, DeviceGroup> g in groups)
                {
                    _selectedGroups[g.Value.ID] = g.Value;
                }
            }
            foreach (KeyValuePair<Guid, Device> d in devices)
            {
                _selectedDevices[d.Value.ID] = d.Value;
            }
            foreach (KeyValuePair<Guid, SiteTreeNodeData> s in siteDevices)
            {
                // Only Camera nodes are kept from the site tree; site nodes of other types are
                // ignored.
                if (s.Value.NodeType == SiteTreeNodeType.Camera)
                {
                    _selectedSiteDevices[new Guid(s.Value.Id)] = s.Value;
                }
            }
            UpdateSelectedTree(groups, devices, siteDevices, highlightNewSelections);
        }

        /// <summary>
        /// Removing an ID that is not selected does nothing, so the same call works for nodes
        /// dropped from any tree.
        /// </summary>
        private void RemoveSelections(Dictionary<Guid, DeviceGroup> groups, Dictionary<Guid, Device> devices, Dictionary<Guid, SiteTreeNodeData> siteDevices)
        {
            foreach (KeyValuePair<Guid, DeviceGroup> g in groups)
            {
                _selectedGroups.Remove(g.Value.ID);
            }
            foreach (KeyValuePair<Guid, Device> d in devices)
            {
                _selectedDevices.Remove(d.Value.ID);
            }
            foreach (KeyValuePair<Guid, SiteTreeNodeData> siteDevice in siteDevices)
            {
                _selectedSiteDevices.Remove(new Guid(siteDevice.Value.Id));
            }
            // The null dictionaries are allowed because the false flag stops UpdateSelectedTree
            // from ever reading them.
            UpdateSelectedTree(null, null, null, false);
        }

        /// <summary>
        /// Clears and refills treeSelected from the three selection dictionaries, groups first,
        /// then devices, then site cameras. The nodes that match the highlight dictionaries are
        /// collected so they can be marked as selected in one batch.
        /// </summary>
        private void UpdateSelectedTree(Dictionary<Guid, DeviceGroup> highlightGroups, Dictionary<Guid, Device> highlightDevices, Dictionary<Guid, SiteTreeNodeData> highlightSiteDevices, bool highlightNewSelections)
        {
            // To handle long lists, all added nodes will not be marked selected.
            // I can add new nodes quickly, but Infragistics takes a lot of time
            // updating the tree when selected nodes changes. Therefore we cache
            // the nodes that will have to be marked as selected and at the end
            // we collectively mark them.
            List<UltraTreeNode> selectedNodes = new List<UltraTreeNode>();

            // Batching the clear and the re-adds in BeginUpdate/EndUpdate avoids repainting for
            // each node.
            treeSelected.BeginUpdate();
            treeSelected.Nodes.Clear();

            foreach (KeyValuePair<Guid, DeviceGroup> group in _selectedGroups)
            {
                UltraTreeNode node = CreateDeviceGroupNode(group.Value);
                treeSelected.Nodes.Add(node);
                // The flag is checked first, so the highlight dictionary is read only when it was
                // supplied.
                if (highlightNewSelections && highlightGroups.ContainsKey(group.Value.ID))
                {
                    selectedNodes.Add(node);
                }
            }

            foreach (KeyValuePair<Guid, Device> device in _selectedDevices)
            {
                UltraTreeNode node = CreateDeviceNode(device.Value);
                treeSelected.Nodes.Add(node);
                if (highlightNewSelections && highlightDevices.ContainsKey(device.Value.ID))
                {
                    selectedNodes.Add(node);
                }
            }

            foreach (KeyValuePair<Guid, SiteTreeNodeData> siteDevice in _selectedSiteDevices)
            {
                UltraTreeNode node = CreateSiteDeviceNode(siteDevice.Value);
                treeSelected.Nodes.Add(node);
                if (highlightNewSelections && highlightSiteDevices.ContainsKey(new Guid(siteDevice.Value.Id)))
                {
                    selectedNodes.Add(node);
                }
            }

            // If too many nodes, skip highlighting
            if (selectedNodes.Count <= 600)
            {
                // Marking a node as selected raises AfterSelect. With the flag false,
                // treeSelected_AfterSelect skips UpdateButtons, which is called once at the end
                // instead.
                _shouldProcessSelectionEvents = false;
                foreach (UltraTreeNode node in selectedNodes)
                {
                    node.Selected = true;
                }
                _shouldProcessSelectionEvents = true;
            }

            treeSelected.EndUpdate();
            // Reassigned after the rebuild, as in the Load handler, so the new nodes are sorted
            // with TreeSortComparer.
            treeSelected.Override.SortComparer = new TreeSortComparer();
            treeSelected.Update();
            // Recomputes the buttons, because the highlighted nodes and the node count both affect
            // Remove and, in SingleGroup mode, Add.
            UpdateButtons();
        }

        private void treeSelected_AfterSelect(object sender, SelectEventArgs e)
        {
            if (_shouldProcessSelectionEvents)
            {
                UpdateButtons();
            }
        }

        private void treeSelected_SelectionDragStart(object sender, EventArgs e)
        {
            // Offers Move, which the source trees' treeCommon_DragEnter accepts; dropping there
            // removes the items.
            treeSelected.DoDragDrop(treeSelected.SelectedNodes, DragDropEffects.Move);
        }

        private void treeSelected_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(SelectedNodesCollection)))
            {
                // The check uses the same rule as the Add button, so a drop is refused if any
                // dragged node could not be added.
                if (OkToAddSelected((SelectedNodesCollection)e.Data.GetData(typeof(SelectedNodesCollection))))
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else e.Effect = DragDropEffects.None;
            }
            else e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Adds the dropped nodes and highlights them, just as the Add button does.
        /// </summary>
        private void treeSelected_DragDrop(object sender, DragEventArgs e)
        {
            SplitSelectedNodesToLists((SelectedNodesCollection)e.Data.GetData(typeof(SelectedNodesCollection)), out var groups, out var devices, out var siteTreeNodes);
            AddNewSelections(groups, devices, siteTreeNodes, true);
        }

        /// <summary>
        /// Double-clicking a node that is part of the selection removes every selected node, not
        /// only the one clicked.
        /// </summary>
        private void treeSelected_DoubleClick(object sender, EventArgs e)
        {
            UltraTree t = sender as UltraTree;
            MouseEventArgs me = e as MouseEventArgs;
            if (t != null && me != null)
            {
                UltraTreeNode n = t.GetNodeFromPoint(me.Location);
                if (n != null && t.SelectedNodes.Contains(n))
                {
                    SplitSelectedNodesToLists(t.SelectedNodes, out var groups, out var devices, out var siteTreeNodes);
                    RemoveSelections(groups, devices, siteTreeNodes);
                }
            }
        }

        /// <summary>
        /// Hides and clears the tooltip when the pointer leaves an element.
        /// </summary>
        private void treeSelected_MouseLeaveElement(object sender, UIElementEventArgs e)
        {
            if (_toolTip != null)
            {
                _toolTip.Active = false;
                _toolTip.RemoveAll();
            }
        }

        /// <summary>
        /// Shows the description of the group or device under the pointer. Site nodes carry
        /// SiteTreeNodeData and get no tooltip. Any exception is swallowed, so a failed tooltip
        /// never interrupts mouse movement.
        /// </summary>
        private void treeSelected_MouseEnterElement(object sender, UIElementEventArgs e)
        {
            try
            {
                if (e.Element is TreeNodeUIElement tnue)
                {
                    UltraTreeNode node = tnue.Node;
                    if (node.Tag is DeviceGroupInfoTree)
                    {
                        _toolTip.SetToolTip(treeSelected, ((DeviceGroupInfoTree)node.Tag).DeviceGroup.Description);
                        // Switching Active off and on again makes the new text show for the
                        // element just entered.
                        _toolTip.Active = false;
                        _toolTip.Active = true;
                    }
                    if (node.Tag is DeviceInfoTree)
                    {
                        _toolTip.SetToolTip(treeSelected, ((DeviceInfoTree)node.Tag).Device.Description);
                        _toolTip.Active = false;
                        _toolTip.Active = true;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// While treeSelected has focus, selected nodes are drawn in the system highlight colours;
        /// when it loses focus they fall back to the inactive colours set in InitializeComponent.
        /// </summary>
        private void treeSelected_Enter(object sender, EventArgs e)
        {
            SetSelectedColorActivated();
        }

        private void treeSelected_Leave(object sender, EventArgs e)
        {
            SetSelectedColorDeActivated();
        }

        private void SetSelectedColorActivated()
        {
            treeSelected.BeginUpdate();
            treeSelected.Override.SelectedNodeAppearance.BackColor = Color.FromKnownColor(KnownColor.Highlight);
            treeSelected.Override.SelectedNodeAppearance.ForeColor = Color.FromKnownColor(KnownColor.HighlightText);
            treeSelected.EndUpdate();
            treeSelected.Refresh();
        }

        private void SetSelectedColorDeActivated()
        {
            treeSelected.BeginUpdate();
            treeSelected.Override.SelectedNodeAppearance.BackColor = Color.FromKnownColor(KnownColor.InactiveBorder);
            treeSelected.Override.SelectedNodeAppearance.ForeColor = Color.FromKnownColor(KnownColor.WindowText);
            treeSelected.EndUpdate();
            treeSelected.Refresh();
        }

        /// <summary>
        /// Enables Add and Remove from the active tab's selection, the selection type and the
        /// current contents of treeSelected.
        /// </summary>
        private void UpdateButtons()
        {
            bool okToUse = false;

            if (tabCtlTrees.SelectedTab != null && tabCtlTrees.SelectedTab.TabPage != null)
            {
                UltraTree tree = null;
                if (tabCtlTrees.SelectedTab.TabPage == tabDeviceGroups)
                {
                    tree = treeDevices;
                }
                if (tabCtlTrees.SelectedTab.TabPage == tabRecorders)
                {
                    tree = recorderTreeAndFilter.Tree;
                }
                if (tabCtlTrees.SelectedTab.TabPage == tabSiteDevices)
                {
                    tree = treeSites;
                }
                if (tree != null)
                {
                    okToUse = OkToAddSelected(tree.SelectedNodes);
                }
            }

            // In SingleGroup mode, Add also needs exactly one node selected in treeDevices and an
            // empty treeSelected. For example, once one group has been added, treeSelected has one
            // node and Add stays disabled until it is removed.
            cmdAdd.Enabled = okToUse && (SelectionType != SelectionType.SingleGroup || (treeDevices.SelectedNodes.Count == 1 && treeSelected.Nodes.Count == 0));
            // Remove is enabled for any non-empty selection, except in SingleGroup mode, where
            // exactly one selected node is required.
            cmdRemove.Enabled = (treeSelected.SelectedNodes.Count > 0 && SelectionType != SelectionType.SingleGroup) || treeSelected.SelectedNodes.Count == 1;
        }

        /// <summary>
        /// Returns false as soon as any node is a group while UseDeviceGroups is false, is not a
        /// device, group or site node, or is a site node other than a camera. An empty collection
        /// returns true.
        /// </summary>
        private bool OkToAddSelected(SelectedNodesCollection nodes)
        {
            foreach (UltraTreeNode node in nodes)
            {
                if (!(node.Tag is DeviceInfoTree || node.Tag is SiteTreeNodeData))
                {
                    if (node.Tag is DeviceGroupInfoTree)
                    {
                        if (!UseDeviceGroups)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }

                // Only add the first level in multiSiteEdit mode
                SiteTreeNodeData siteTreeNodeData = node.Tag as SiteTreeNodeData;
                if (siteTreeNodeData != null && siteTreeNodeData.NodeType != SiteTreeNodeType.Camera)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sorts nodes by their Tag into three new dictionaries keyed by ID. Nodes with any other
        /// Tag, such as recorder nodes, are skipped. Keying by ID collapses duplicates.
        /// </summary>
        private static void SplitSelectedNodesToLists(SelectedNodesCollection newNodes, out Dictionary<Guid, DeviceGroup> groups, out Dictionary<Guid, Device> devices, out Dictionary<Guid, SiteTreeNodeData> siteTreeNodes)
        {
            groups = new Dictionary<Guid, DeviceGroup>();
            devices = new Dictionary<Guid, Device>();
            siteTreeNodes = new Dictionary<Guid, SiteTreeNodeData>();

            foreach (UltraTreeNode node in newNodes)
            {
                if (node.Tag is DeviceInfoTree)
                {
                    Device device = ((DeviceInfoTree)node.Tag).Device;
                    devices[device.ID] = device;
                }
                else
                {
                    if (node.Tag is DeviceGroupInfoTree)
                    {
                        DeviceGroup group = ((DeviceGroupInfoTree)node.Tag).DeviceGroup;
                        groups[group.ID] = group;
                    }
                    else
                    {
                        if (node.Tag is SiteTreeNodeData)
                        {
                            SiteTreeNodeData siteTreeNodeData = (SiteTreeNodeData)node.Tag;
                            siteTreeNodes[new Guid(siteTreeNodeData.Id)] = siteTreeNodeData;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Delegate with an out parameter, so the factory can assign the object before it
        /// configures it.
        /// </summary>
        private delegate void RefAction<T>(out T obj);

        /// <summary>
        /// Runs the factory and disposes the object it has already assigned if a later step throws,
        /// then rethrows. If the factory throws before assigning, tmp is still null and nothing is
        /// disposed.
        /// </summary>
        private static T CreateWithDisposeOnException<T>(RefAction<T> factory) where T : class, IDisposable
        {
            T tmp = null;
            try
            {
                factory(out tmp);
            }
            catch (Exception)
            {
                tmp?.Dispose();

                throw;
            }

            return tmp;
        }

        /// <summary>
        /// The node key is the group ID as a string; the Tag wraps the group so
        /// SplitSelectedNodesToLists and the tooltip can reach it.
        /// </summary>
        private static UltraTreeNode CreateDeviceGroupNode(DeviceGroup deviceGroup)
        {
            return CreateWithDisposeOnException((out UltraTreeNode node) =>
            {
                node = new UltraTreeNode(deviceGroup.ID.ToString(), deviceGroup.Name);
                DeviceGroupInfoTree dg = new DeviceGroupInfoTree(deviceGroup);
                node.Tag = dg;
                node.LeftImages.Add(dg.RenderIcon(false));
            });
        }

        /// <summary>
        /// Looks up the registered type of the device to get its icon and sort order. The icon
        /// Bitmap comes from GetBitmap, so devices of the same type share one image.
        /// </summary>
        private UltraTreeNode CreateDeviceNode(Device device)
        {
            return CreateWithDisposeOnException((out UltraTreeNode node) =>
            {
                RegisteredDeviceType rdt = ConfigurationManager.RegisteredDeviceTypes[device.DeviceType];
                node = new UltraTreeNode(device.ID.ToString(), device.Name);
                DeviceInfoTree d = new DeviceInfoTree(device, GetBitmap(rdt.PrimaryIconNumber), rdt.SortOrder);
                node.Tag = d;
                node.LeftImages.Add(((IconInfo)d).RenderIcon(null));
                node.Expanded = true;
            });
        }

        /// <summary>
        /// The node text is the camera name followed by its management server name in brackets, for
        /// example "Camera 1 [Server A]". Unlike the other nodes it has no key, and its Tag is the
        /// SiteTreeNodeData itself.
        /// </summary>
        private static UltraTreeNode CreateSiteDeviceNode(SiteTreeNodeData siteDevice)
        {
            return CreateWithDisposeOnException((out UltraTreeNode node) =>
            {
                string t = string.Format(CultureInfo.CurrentCulture, "{0} [{1}]", ((VideoOS.Management.VmoClient.Device)siteDevice.CameraDevice).Name, siteDevice.VmoClient.ManagementServer.Name);
                node = new UltraTreeNode(t);
                node.LeftImages.Add(WpfControls.IconDefinition.Camera);
                node.Tag = siteDevice;
                node.Expanded = true;
            });
        }

        /// <summary>
        /// Looks up the ImageList only on the first request for a key. A null result, from an image
        /// that is not a Bitmap, is cached as well.
        /// </summary>
        private Bitmap GetBitmap(int key)
        {
            if (!_cachedImages.TryGetValue(key, out Bitmap image))
            {
                image = ImageList.Images[key] as Bitmap;
                _cachedImages.Add(key, image);
            }
            return image;
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components holds the designer-created components; the controls are disposed by the
            // base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout: builds the three source tabs and treeSelected, sets their
        /// appearance and sorting, and wires the handlers of every control except the recorder tree
        /// inside recorderTreeAndFilter.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogDeviceGroupEditMembers));
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab(true);
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTree.Override ultraTreeOverride9 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer1 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.UltraWinTree.Override ultraTreeOverride10 = new Infragistics.Win.UltraWinTree.Override();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer2 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override ultraTreeOverride11 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tabCtlTrees = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.tabDeviceGroups = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.treeDevices = new VideoOS.Administration.Controls.DevicesTree();
            this.tabRecorders = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.recorderTreeAndFilter = new VideoOS.Administration.Controls.RecorderTreeAndFilter();
            this.recorderTreeAndFilter.SelectType = ((Infragistics.Win.UltraWinTree.SelectType)(Infragistics.Win.UltraWinTree.SelectType.SingleAutoDrag));
            this.tabSiteDevices = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.treeSites = new VideoOS.Administration.Controls.SitesDeviceTree();
            this.pnlRight = new System.Windows.Forms.Panel();
            this.lblSelected = new Infragistics.Win.Misc.UltraLabel();
            this.cmdRemove = new Infragistics.Win.Misc.UltraButton();
            this.cmdAdd = new Infragistics.Win.Misc.UltraButton();
            this.treeSelected = new Infragistics.Win.UltraWinTree.UltraTree();
            this.cmdOK = new Infragistics.Win.Misc.UltraButton();
            this.cmdCancel = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabCtlTrees)).BeginInit();
            this.tabCtlTrees.SuspendLayout();
            this.tabDeviceGroups.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeDevices)).BeginInit();
            this.tabRecorders.SuspendLayout();
            this.tabSiteDevices.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeSites)).BeginInit();
            this.pnlRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeSelected)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tabCtlTrees);
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.pnlRight);
            // 
            // tabCtlTrees
            // 
            this.tabCtlTrees.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tabCtlTrees.Controls.Add(this.tabDeviceGroups);
            this.tabCtlTrees.Controls.Add(this.tabRecorders);
            this.tabCtlTrees.Controls.Add(this.tabSiteDevices);
            resources.ApplyResources(this.tabCtlTrees, "tabCtlTrees");
            this.tabCtlTrees.Name = "tabCtlTrees";
            this.tabCtlTrees.SharedControlsPage = this.ultraTabSharedControlsPage1;
            ultraTab1.Key = "TabDeviceGroups";
            ultraTab1.TabPage = this.tabDeviceGroups;
            resources.ApplyResources(ultraTab1, "ultraTab1");
            ultraTab1.ForceApplyResources = "";
            ultraTab2.Key = "TabRecorders";
            ultraTab2.TabPage = this.tabRecorders;
            resources.ApplyResources(ultraTab2, "ultraTab2");
            ultraTab2.ForceApplyResources = "";
            ultraTab3.Key = "TabSites";
            ultraTab3.TabPage = this.tabSiteDevices;
            resources.ApplyResources(ultraTab3, "ultraTab3");
            ultraTab3.ForceApplyResources = "";
            this.tabCtlTrees.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3});
            this.tabCtlTrees.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.tabCtlTrees_SelectedTabChanged);
            // 
            // ultraTabSharedControlsPage1
            // 
            resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            // 
            // tabDeviceGroups
            // 
            this.tabDeviceGroups.Controls.Add(this.treeDevices);
            resources.ApplyResources(this.tabDeviceGroups, "tabDeviceGroups");
            this.tabDeviceGroups.Name = "tabDeviceGroups";
            // 
            // treeDevices
            // 
            this.treeDevices.AllowDrop = true;
            resources.ApplyResources(this.treeDevices, "treeDevices");
            this.treeDevices.HideSelection = false;
            this.treeDevices.Name = "treeDevices";
            appearance1.BackColor = System.Drawing.SystemColors.InactiveBorder;
            appearance1.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            ultraTreeOverride9.SelectedNodeAppearance = appearance1;
            ultraTreeOverride9.SelectionType = Infragistics.Win.UltraWinTree.SelectType.SingleAutoDrag;
            ultraTreeOverride9.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            ultraTreeOverride9.SortComparer = treeSortComparer1;
            this.treeDevices.Override = ultraTreeOverride9;
            this.treeDevices.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.treeDevices.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeCommon_AfterSelect);
            this.treeDevices.SelectionDragStart += new System.EventHandler(this.treeCommon_SelectionDragStart);
            this.treeDevices.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeCommon_DragDrop);
            this.treeDevices.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeCommon_DragEnter);
            this.treeDevices.DoubleClick += new System.EventHandler(this.treeCommon_DoubleClick);
            // 
            // tabRecorders
            // 
            this.tabRecorders.Controls.Add(this.recorderTreeAndFilter);
            resources.ApplyResources(this.tabRecorders, "tabRecorders");
            this.tabRecorders.Name = "tabRecorders";
            // 
            // recorderTreeAndFilter
            // 
            this.recorderTreeAndFilter.AllowDrop = true;
            resources.ApplyResources(this.recorderTreeAndFilter, "recorderTreeAndFilter");
            this.recorderTreeAndFilter.Name = "recorderTreeAndFilter";
            // 
            // tabSiteDevices
            // 
            this.tabSiteDevices.Controls.Add(this.treeSites);
            resources.ApplyResources(this.tabSiteDevices, "tabSiteDevices");
            this.tabSiteDevices.Name = "tabSiteDevices";
            // 
            // treeSites
            // 
            resources.ApplyResources(this.treeSites, "treeSites");
            this.treeSites.FullRowSelect = true;
            this.treeSites.HideSelection = false;
            this.treeSites.Name = "treeSites";
            ultraTreeOverride10.Sort = Infragistics.Win.UltraWinTree.SortType.DescendingWithHierarchy;
            ultraTreeOverride10.SortComparer = treeSortComparer2;
            this.treeSites.Override = ultraTreeOverride10;
            this.treeSites.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.treeSites.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeCommon_AfterSelect);
            this.treeSites.SelectionDragStart += new System.EventHandler(this.treeCommon_SelectionDragStart);
            this.treeSites.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeCommon_DragDrop);
            this.treeSites.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeCommon_DragEnter);
            this.treeSites.DoubleClick += new System.EventHandler(this.treeCommon_DoubleClick);
            // 
            // pnlRight
            // 
            this.pnlRight.BackColor = System.Drawing.SystemColors.Control;
            this.pnlRight.Controls.Add(this.lblSelected);
            this.pnlRight.Controls.Add(this.cmdRemove);
            this.pnlRight.Controls.Add(this.cmdAdd);
            this.pnlRight.Controls.Add(this.treeSelected);
            resources.ApplyResources(this.pnlRight, "pnlRight");
            this.pnlRight.Name = "pnlRight";
            // 
            // lblSelected
            // 
            resources.ApplyResources(this.lblSelected, "lblSelected");
            this.lblSelected.Name = "lblSelected";
            // 
            // cmdRemove
            // 
            resources.ApplyResources(this.cmdRemove, "cmdRemove");
            appearance5.Image = ((object)(resources.GetObject("appearance5.Image")));
            resources.ApplyResources(appearance5.FontData, "appearance5.FontData");
            resources.ApplyResources(appearance5, "appearance5");
            appearance5.ForceApplyResources = "FontData|";
            this.cmdRemove.Appearance = appearance5;
            this.cmdRemove.Name = "cmdRemove";
            this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
            // 
            // cmdAdd
            // 
            resources.ApplyResources(this.cmdAdd, "cmdAdd");
            appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
            appearance2.ImageHAlign = Infragistics.Win.HAlign.Right;
            resources.ApplyResources(appearance2, "appearance2");
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            appearance2.ForceApplyResources = "|FontData";
            this.cmdAdd.Appearance = appearance2;
            this.cmdAdd.Name = "cmdAdd";
            this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
            // 
            // treeSelected
            // 
            this.treeSelected.AllowDrop = true;
            resources.ApplyResources(this.treeSelected, "treeSelected");
            this.treeSelected.HideSelection = false;
            this.treeSelected.Name = "treeSelected";
            appearance3.BackColor = System.Drawing.SystemColors.InactiveBorder;
            appearance3.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            resources.ApplyResources(appearance3, "appearance3");
            appearance3.ForceApplyResources = "FontData|";
            ultraTreeOverride11.SelectedNodeAppearance = appearance3;
            ultraTreeOverride11.SelectionType = Infragistics.Win.UltraWinTree.SelectType.SingleAutoDrag;
            this.treeSelected.Override = ultraTreeOverride11;
            this.treeSelected.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.treeSelected.ShowRootLines = false;
            this.treeSelected.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeSelected_AfterSelect);
            this.treeSelected.SelectionDragStart += new System.EventHandler(this.treeSelected_SelectionDragStart);
            this.treeSelected.MouseEnterElement += new Infragistics.Win.UIElementEventHandler(this.treeSelected_MouseEnterElement);
            this.treeSelected.MouseLeaveElement += new Infragistics.Win.UIElementEventHandler(this.treeSelected_MouseLeaveElement);
            this.treeSelected.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeSelected_DragDrop);
            this.treeSelected.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeSelected_DragEnter);
            this.treeSelected.DoubleClick += new System.EventHandler(this.treeSelected_DoubleClick);
            this.treeSelected.Enter += new System.EventHandler(this.treeSelected_Enter);
            this.treeSelected.Leave += new System.EventHandler(this.treeSelected_Leave);
            // 
            // cmdOK
            // 
            resources.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Name = "cmdCancel";
            // 
            // DialogDeviceGroupEditMembers
            // 
            this.AcceptButton = this.cmdOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cmdCancel;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogDeviceGroupEditMembers";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DialogDeviceGroupEditMembers_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabCtlTrees)).EndInit();
            this.tabCtlTrees.ResumeLayout(false);
            this.tabDeviceGroups.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeDevices)).EndInit();
            this.tabRecorders.ResumeLayout(false);
            this.tabSiteDevices.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeSites)).EndInit();
            this.pnlRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeSelected)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
