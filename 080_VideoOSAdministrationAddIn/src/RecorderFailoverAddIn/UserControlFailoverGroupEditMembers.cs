/*
 * A Windows Forms control for choosing which failover servers belong to a group: the left tree
 * lists the available servers and the right tree shows the chosen ones. Call Initialize before the
 * control loads, because OnLoad reads the image list and the current members to fill both trees.
 * Buttons, double-clicks and drags between the trees all go through SplitSelectedNodesToLists and
 * then into AddNewSelections or RemoveSelections. Those methods edit _selectedFailoverServers, the
 * list that holds the selection, and then rebuild the right tree from it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.Controls;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn.RecorderFailoverAddIn
{
    public class UserControlFailoverGroupEditMembers : UserControl
    {
        /// <summary>
        /// Pairs a server with a Priority that can be changed; it starts at the server's Position
        /// and decides the order in the selected list.
        /// </summary>
        private class SelectedFailoverServer
        {            
            public int Priority { get; set; }
            public FailoverServer FailoverServer { get; private set; }
            public Guid Id { [System.Diagnostics.DebuggerStepThrough] get { return FailoverServer.Id; } }
            public string Name { [System.Diagnostics.DebuggerStepThrough] get { return FailoverServer.Name; } }

            public SelectedFailoverServer(FailoverServer failoverServer)
            {
                FailoverServer = failoverServer;
                Priority = failoverServer.Position;
            }
        }

        /// <summary>
        /// Orders by Priority alone, so servers with equal priorities compare as 0, and List.Sort,
        /// which is not stable, may swap them. A null argument throws.
        /// </summary>
        private class CollectionPrioritySortComparer : IComparer<SelectedFailoverServer>
        {
            public int Compare(SelectedFailoverServer x, SelectedFailoverServer y)
            {
                if (x == null) throw new ArgumentNullException("x");
                if (y == null) throw new ArgumentNullException("y");

                if (x.Priority < y.Priority) return -1;
                if (x.Priority > y.Priority) return 1;
                return 0;
            }
        }

        //All private variables
        private List<SelectedFailoverServer> _selectedFailoverServers = new List<SelectedFailoverServer>();
        private System.Windows.Forms.ImageList _imageList;
        /// <summary>
        /// The group's members when editing began; AddNewSelections uses it to tell original
        /// members from newly added servers.
        /// </summary>
        private ReadOnlyCollection<FailoverServer> _serversInGroup;

        private IContainer components;
        private Panel pnlLeft;
        private UltraLabel lblAvailable;
        private FailoverServersTree treeFailoverServers;
        private Panel pnlRight;
        private UltraLabel lblSelected;
        private UltraButton cmdRemove;
        private UltraButton cmdAdd;
        private UltraTree treeSelected;

        public UserControlFailoverGroupEditMembers()
        {
            InitializeComponent();
            // The left tree is used here only for picking, so status overlays are turned off.
            treeFailoverServers.ShowStatusOverlayIcons = false;
        }

        /// <summary>
        /// Follows the order of _selectedFailoverServers, which is sorted by priority after each
        /// add. ToList makes a snapshot, so later edits do not change a collection that was already
        /// returned.
        /// </summary>
        public ReadOnlyCollection<FailoverServer> SelectedFailoverServers
        {
            get
            {
                return (from sf in _selectedFailoverServers select sf.FailoverServer).ToList().AsReadOnly();
            }
        }

        /// <summary>
        /// OnLoad reads both values, and AddNewSelections needs _serversInGroup to be set, so this
        /// must run before the control loads. The member list is wrapped, not copied.
        /// </summary>
        public void Initialize(System.Windows.Forms.ImageList imageList, IList<FailoverServer> serversInGroup)
        {
            _imageList = imageList;
            _serversInGroup = new ReadOnlyCollection<FailoverServer>(serversInGroup);
        }

        private static bool FailoverInList(IEnumerable<FailoverServer> list, FailoverServer item)
        {
            // A null list gives false; servers match by Id, not by reference.
            return list != null && list.Any(fs => fs.Id == item.Id);
        }
        
        /// <summary>
        /// Returns true only when every node's Tag is a FailoverServerInfoTree. An empty selection
        /// also gives true, and adding nothing changes no state.
        /// </summary>
        private static bool OkToAddSelected(SelectedNodesCollection nodes)
        {
            foreach (UltraTreeNode node in nodes)
            {
                if (!(node.Tag is FailoverServerInfoTree))
                {
                    return false;
                }
            }

            return true;
        }

        private void UpdateButtons()
        {
            cmdAdd.Enabled = OkToAddSelected(treeFailoverServers.SelectedNodes);
            cmdRemove.Enabled = treeSelected.SelectedNodes.Count > 0;
        }

        /// <summary>
        /// Removes by Id, so any entry for the same server goes, whichever object was passed. The
        /// tree is then rebuilt with no highlights.
        /// </summary>
        private void RemoveSelections(List<FailoverServer> failoverServers)
        {
            foreach (FailoverServer f in failoverServers)
            {
                _selectedFailoverServers.RemoveAll(fs => fs.Id == f.Id);
            }

            UpdateSelectedTree(null, false);
        }
        /// <summary>
        /// Nodes whose Tag is not a FailoverServerInfoTree, such as group or folder nodes, are
        /// skipped without notice, so the output may be shorter than the selection.
        /// </summary>
        private static void SplitSelectedNodesToLists(SelectedNodesCollection newNodes, out List<FailoverServer> failoverServers)
        {
            failoverServers = new List<FailoverServer>();

            foreach (UltraTreeNode newNode in newNodes)
            {
                FailoverServerInfoTree failoverServer = newNode.Tag as FailoverServerInfoTree;
                if (failoverServer != null)
                {
                    failoverServers.Add(failoverServer.FailoverServer);
                }
            }
        }
        /// <summary>
        /// The Tag carries a FailoverServerInfoTree, so SplitSelectedNodesToLists can read the
        /// server back when nodes are removed from or dragged out of the right tree.
        /// </summary>
        private static UltraTreeNode CreateFailoverNode(SelectedFailoverServer selectedFailoverServer)
        {
            UltraTreeNode newNode = new UltraTreeNode(selectedFailoverServer.Id.ToString(), selectedFailoverServer.Name);
            FailoverServerInfoTree failoverServer = new FailoverServerInfoTree(selectedFailoverServer.FailoverServer);
            newNode.LeftImages.Add(failoverServer.RenderIcon(null, false));
            newNode.Tag = failoverServer;
            return newNode;
        }

        /// <summary>
        /// Clears the tree and rebuilds every node in list order; BeginUpdate and EndUpdate hold
        /// back redrawing until the rebuild is done. A node is selected only when highlighting is
        /// on and its server is in highLightDevices.
        /// </summary>
        private void UpdateSelectedTree(List<FailoverServer> highLightDevices, bool highlightNewSelections)
        {
            treeSelected.BeginUpdate();
            treeSelected.Nodes.Clear();             
            foreach (SelectedFailoverServer selectedFailoverServer in _selectedFailoverServers)
            {
                UltraTreeNode newNode = CreateFailoverNode(selectedFailoverServer);

                treeSelected.Nodes.Add(newNode);

                newNode.Selected = highlightNewSelections && FailoverInList(highLightDevices, selectedFailoverServer.FailoverServer);
            }
            treeSelected.EndUpdate();
            treeSelected.Update();
        }

        /// <summary>
        /// Orders the incoming servers by Position before adding them, so a batch keeps its
        /// relative order among servers of equal priority.
        /// </summary>
        private void AddNewSelections(List<FailoverServer> failoverServers, bool highlightNewSelections)
        {
            var list = from fs in failoverServers orderby fs.Position select new SelectedFailoverServer(fs);
            List<FailoverServer> added = new List<FailoverServer>();
            foreach (var selectedFailoverServer in list)
            {
                // Servers already chosen are skipped, so adding or dropping the same server again
                // changes nothing.
                if (_selectedFailoverServers.Any(fs => fs.Id == selectedFailoverServer.Id))
                    continue;
                if (_serversInGroup.Any(s => s.Id == selectedFailoverServer.Id) == false)
                {
                    // Servers not in the original group go after the members. For example, with
                    // two entries already chosen, the first new server gets priority 1002 and the
                    // next one in the same batch gets 1003.
                    selectedFailoverServer.Priority = _selectedFailoverServers.Count + 1000;
                }
                _selectedFailoverServers.Add(selectedFailoverServer);
                added.Add(selectedFailoverServer.FailoverServer);
            }

            // Sorting after the loop makes the list order, and so the tree order, follow the
            // priorities.
            _selectedFailoverServers.Sort(new CollectionPrioritySortComparer());
            // Highlights the whole requested list, so servers that were already chosen are
            // selected again too.
            UpdateSelectedTree(failoverServers, highlightNewSelections);
        }

        #region UI Events

        private void OnLoad(object sender, EventArgs e)
        {
            // Without an image list the left tree is not loaded and stays empty.
            if (_imageList != null)
            {
                treeFailoverServers.ImageList = _imageList;
                treeFailoverServers.Load(false, true, false);
                treeSelected.ImageList = _imageList;
            }

            List<FailoverServer> selectedNodes = new List<FailoverServer>();
            // Seeds the selection with the current members, with no highlight; they keep their
            // Position as their priority.
            if (_serversInGroup != null)
            {
                foreach (FailoverServer failoverServer in _serversInGroup)
                {
                    selectedNodes.Add(failoverServer);
                }
                AddNewSelections(selectedNodes, false);
            }
            UpdateButtons();
        }

        private void OnAdd(object sender, EventArgs e)
        {
            List<FailoverServer> failoverServers;
            SplitSelectedNodesToLists(treeFailoverServers.SelectedNodes, out failoverServers);
            AddNewSelections(failoverServers, true);
        }
        private void OnRemove(object sender, EventArgs e)
        {
            List<FailoverServer> failoverServers;
            SplitSelectedNodesToLists(treeSelected.SelectedNodes, out failoverServers);
            RemoveSelections(failoverServers);
        }

        private void treeFailoverServers_AfterSelect(object sender, SelectEventArgs e)
        {
            UpdateButtons();
        }

        private void treeSelected_AfterSelect(object sender, SelectEventArgs e)
        {
            UpdateButtons();
        }

        /// <summary>
        /// Dropping nodes onto the left tree removes the matching servers from the selection,
        /// whichever tree the nodes came from.
        /// </summary>
        private void treeFailoverServers_DragDrop(object sender, DragEventArgs e)
        {
            List<FailoverServer> cameras;
            SplitSelectedNodesToLists((SelectedNodesCollection)e.Data.GetData(typeof(SelectedNodesCollection)), out cameras);
            RemoveSelections(cameras);
        }

        private void treeSelected_DragDrop(object sender, DragEventArgs e)
        {
            List<FailoverServer> cameras;
            SplitSelectedNodesToLists((SelectedNodesCollection)e.Data.GetData(typeof(SelectedNodesCollection)), out cameras);
            AddNewSelections(cameras, true);
        }

        private void treeFailoverServers_DragEnter(object sender, DragEventArgs e)
        {
            // Any node collection is accepted here, and it shows as a move.
            if (e.Data.GetDataPresent(typeof(SelectedNodesCollection)))
                e.Effect = DragDropEffects.Move;
            else
                e.Effect = DragDropEffects.None;
        }

        private void treeSelected_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(SelectedNodesCollection)))
            {
                // The drop is allowed only if every dragged node carries a server, the same test
                // that enables the Add button.
                if (OkToAddSelected((SelectedNodesCollection)e.Data.GetData(typeof(SelectedNodesCollection))))
                    e.Effect = DragDropEffects.Copy;
                else
                    e.Effect = DragDropEffects.None;
            }
            else
                e.Effect = DragDropEffects.None;
        }

        private void treeFailoverServers_DoubleClick(object sender, EventArgs e)
        {
            List<FailoverServer> failoverServers;
            SplitSelectedNodesToLists(treeFailoverServers.SelectedNodes, out failoverServers);
            AddNewSelections(failoverServers, true);
        }

        private void treeSelected_DoubleClick(object sender, EventArgs e)
        {
            List<FailoverServer> failoverServers;
            SplitSelectedNodesToLists(treeSelected.SelectedNodes, out failoverServers);
            RemoveSelections(failoverServers);
        }
        private void treeFailoverServers_SelectionDragStart(object sender, EventArgs e)
        {
            // Copy here and Move from the right tree match the effects that each DragEnter handler
            // offers.
            treeFailoverServers.DoDragDrop(treeFailoverServers.SelectedNodes, DragDropEffects.Copy);
        }

        private void treeSelected_SelectionDragStart(object sender, EventArgs e)
        {
            treeSelected.DoDragDrop(treeSelected.SelectedNodes, DragDropEffects.Move);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The left tree allows single selection with auto-drag and is sorted
        /// ascending; the right tree sets no sort, so its rows stay in list order.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UserControlFailoverGroupEditMembers));
            Override override1 = new Override();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            TreeSortComparer treeSortComparer1 = new TreeSortComparer();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Override override2 = new Override();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.pnlLeft = new Panel();
            this.lblAvailable = new UltraLabel();
            this.treeFailoverServers = new FailoverServersTree();
            this.pnlRight = new Panel();
            this.lblSelected = new UltraLabel();
            this.cmdRemove = new UltraButton();
            this.cmdAdd = new UltraButton();
            this.treeSelected = new UltraTree();
            this.pnlLeft.SuspendLayout();
            ((ISupportInitialize)this.treeFailoverServers).BeginInit();
            this.pnlRight.SuspendLayout();
            ((ISupportInitialize)this.treeSelected).BeginInit();
            this.SuspendLayout();
            // 
            // pnlLeft
            // 
            resources.ApplyResources(this.pnlLeft, "pnlLeft");
            this.pnlLeft.BackColor = SystemColors.Control;
            this.pnlLeft.Controls.Add(this.lblAvailable);
            this.pnlLeft.Controls.Add(this.treeFailoverServers);
            this.pnlLeft.Name = "pnlLeft";
            // 
            // lblAvailable
            // 
            resources.ApplyResources(this.lblAvailable, "lblAvailable");
            this.lblAvailable.Name = "lblAvailable";
            // 
            // treeFailoverServers
            // 
            this.treeFailoverServers.AllowDrop = true;
            resources.ApplyResources(this.treeFailoverServers, "treeFailoverServers");
            this.treeFailoverServers.HideSelection = false;
            this.treeFailoverServers.Name = "treeFailoverServers";
            appearance3.BackColor = SystemColors.InactiveBorder;
            appearance3.ForeColor = SystemColors.WindowText;
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            resources.ApplyResources(appearance3, "appearance3");
            appearance3.ForceApplyResources = "FontData|";
            override1.SelectedNodeAppearance = appearance3;
            override1.SelectionType = SelectType.SingleAutoDrag;
            override1.Sort = SortType.Ascending;
            override1.SortComparer = treeSortComparer1;
            this.treeFailoverServers.Override = override1;
            this.treeFailoverServers.ScrollBounds = ScrollBounds.ScrollToFill;
            this.treeFailoverServers.AfterSelect += new AfterNodeSelectEventHandler(this.treeFailoverServers_AfterSelect);
            this.treeFailoverServers.SelectionDragStart += new EventHandler(this.treeFailoverServers_SelectionDragStart);
            this.treeFailoverServers.DragDrop += new DragEventHandler(this.treeFailoverServers_DragDrop);
            this.treeFailoverServers.DragEnter += new DragEventHandler(this.treeFailoverServers_DragEnter);
            this.treeFailoverServers.DoubleClick += new EventHandler(this.treeFailoverServers_DoubleClick);
            // 
            // pnlRight
            // 
            resources.ApplyResources(this.pnlRight, "pnlRight");
            this.pnlRight.BackColor = SystemColors.Control;
            this.pnlRight.Controls.Add(this.lblSelected);
            this.pnlRight.Controls.Add(this.cmdRemove);
            this.pnlRight.Controls.Add(this.cmdAdd);
            this.pnlRight.Controls.Add(this.treeSelected);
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
            appearance4.Image = resources.GetObject("appearance4.Image");
            resources.ApplyResources(appearance4.FontData, "appearance4.FontData");
            resources.ApplyResources(appearance4, "appearance4");
            appearance4.ForceApplyResources = "FontData|";
            this.cmdRemove.Appearance = appearance4;
            this.cmdRemove.Name = "cmdRemove";
            this.cmdRemove.Click += new EventHandler(this.OnRemove);
            // 
            // cmdAdd
            // 
            resources.ApplyResources(this.cmdAdd, "cmdAdd");
            appearance1.Image = resources.GetObject("appearance1.Image");
            appearance1.ImageHAlign = HAlign.Right;
            resources.ApplyResources(appearance1, "appearance1");
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            appearance1.ForceApplyResources = "FontData|";
            this.cmdAdd.Appearance = appearance1;
            this.cmdAdd.Name = "cmdAdd";
            this.cmdAdd.Click += new EventHandler(this.OnAdd);
            // 
            // treeSelected
            // 
            this.treeSelected.AllowDrop = true;
            resources.ApplyResources(this.treeSelected, "treeSelected");
            this.treeSelected.FullRowSelect = true;
            this.treeSelected.HideSelection = false;
            this.treeSelected.Name = "treeSelected";
            appearance2.BackColor = SystemColors.Highlight;
            appearance2.ForeColor = SystemColors.HighlightText;
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            resources.ApplyResources(appearance2, "appearance2");
            appearance2.ForceApplyResources = "FontData|";
            override2.SelectedNodeAppearance = appearance2;
            override2.SelectionType = SelectType.Single;
            this.treeSelected.Override = override2;
            this.treeSelected.ShowRootLines = false;
            this.treeSelected.AfterSelect += new AfterNodeSelectEventHandler(this.treeSelected_AfterSelect);
            this.treeSelected.SelectionDragStart += new EventHandler(this.treeSelected_SelectionDragStart);
            this.treeSelected.DragDrop += new DragEventHandler(this.treeSelected_DragDrop);
            this.treeSelected.DragEnter += new DragEventHandler(this.treeSelected_DragEnter);
            this.treeSelected.DoubleClick += new EventHandler(this.treeSelected_DoubleClick);
            // 
            // UserControlFailoverGroupEditMembers
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pnlRight);
            this.Controls.Add(this.pnlLeft);
            this.Name = "UserControlFailoverGroupEditMembers";
            this.Load += new EventHandler(this.OnLoad);
            this.pnlLeft.ResumeLayout(false);
            ((ISupportInitialize)this.treeFailoverServers).EndInit();
            this.pnlRight.ResumeLayout(false);
            ((ISupportInitialize)this.treeSelected).EndInit();
            this.ResumeLayout(false);
        }
    }
}
