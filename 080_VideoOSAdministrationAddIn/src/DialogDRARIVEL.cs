/*
 * Runs a two-pane picker: the source tree (treeDRARIVEL) lists the objects and object groups
 * allowed by DRARIVELFilters, and treeSelected holds the user's picks. The caller sets the public
 * properties before showing the dialog. Load fills both trees, and OK writes the picked ids back
 * into SelectedSingleItems and SelectedGroupItems. Add, double-click and drag build fresh nodes
 * from the source selection and pass them to AddToSelectedTree. Remove, double-click and drag back
 * onto the source tree go through RemoveFromSelectedTree. Both helpers end by refreshing
 * treeSelected, and UpdateButtons keeps the Add and Remove buttons in step with the two
 * selections.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using VideoOS.Administration.Controls;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    public partial class DialogDRARIVEL : Common.Controls.HelpForm
    {
        public DialogDRARIVEL()
        {
            InitializeComponent();
            // treeSelected gets its own comparer but Sort None, so picks stay in the order they
            // were added, unlike the source tree, which the designer sorts descending.
            treeSelected.Override.SortComparer = new TreeSortComparer();
            treeSelected.Override.Sort = Infragistics.Win.UltraWinTree.SortType.None;
        }

        /// <summary>
        /// Only picks the word, sources or targets, that is placed into the title and the label
        /// during Load.
        /// </summary>
        public bool SourcePicker { get; set; }
        public IEnumerable<DRARIVELFilter> DRARIVELFilters { get; set; }
        /// <summary>
        /// Input and output at once: read at Load as the initial picks, then replaced with new
        /// lists when OK is pressed; after Cancel it still holds the caller's value.
        /// </summary>
        public IEnumerable<Guid> SelectedSingleItems { get; set; }
        public IEnumerable<Guid> SelectedGroupItems { get; set; }
        public ImageList ImageList { get; set; }

        #region dialog stuff

        private void DialogDRARIVEL_Load(object sender, EventArgs e)
        {
            var lbl = SourcePicker ? Properties.Forms.DialogDRARIVELSources : Properties.Forms.DialogDRARIVELTargets;

            // The title and label are both built from format strings that take the sources or
            // targets word as their single argument.
            Text = string.Format(CultureInfo.InvariantCulture, Properties.Forms.DialogDRARIVELTitle, lbl);
            lblSources.Text = string.Format(CultureInfo.InvariantCulture, Properties.Forms.DialogDRARIVELSelectTypeLabel, lbl);

            treeDRARIVEL.ImageList = ImageList;
            // Add MIPs and corresponding objects
            treeDRARIVEL.Load(lbl, DRARIVELFilters);

            // Nodes for the current picks are collected first and added in one batch, so the
            // duplicate check and the single refresh in AddToSelectedTree cover them together.
            var addNodes = new List<Infragistics.Win.UltraWinTree.UltraTreeNode>();
            if (SelectedSingleItems != null)
            {
                foreach (var v in SelectedSingleItems)
                {
                    // Ids that no longer resolve against DRARIVELFilters are silently left out.
                    // Pressing OK then writes back only the ids that still resolve.
                    var mo = VmoDRARIVELHelper.GetObject(v, DRARIVELFilters);
                    if (mo != null)
                    {
                        addNodes.Add(DRARIVELTree.BuildDrarivelObjectNode(mo));
                    }
                }
            }
            if (SelectedGroupItems != null)
            {
                foreach (var v in SelectedGroupItems)
                {
                    var mog = VmoDRARIVELHelper.GetObjectGroup(v, DRARIVELFilters);
                    if (mog != null)
                    {
                        addNodes.Add(DRARIVELTree.BuildDrarivelObjectGroupNode(mog));
                    }
                }
            }
            // false leaves the initial picks unselected, so the dialog opens with Remove disabled.
            AddToSelectedTree(addNodes, false);

            UpdateButtons();
        }

        /// <summary>
        /// Copies the source selection into new nodes, so the source tree keeps its own nodes.
        /// Nodes whose Tag is neither an object nor a group are skipped.
        /// </summary>
        private void cmdAdd_Click(object sender, EventArgs e)
        {
            var addNodes = new List<Infragistics.Win.UltraWinTree.UltraTreeNode>();
            foreach (Infragistics.Win.UltraWinTree.UltraTreeNode n in treeDRARIVEL.SelectedNodes)
            {
                var i = n.Tag as DRARIVELObjectInfoTree;
                if (i != null)
                {
                    addNodes.Add(DRARIVELTree.BuildDrarivelObjectNode(i.DRARIVELObject));
                }
                else
                {
                    var g = n.Tag as DRARIVELObjectGroupInfoTree;
                    if (g != null)
                    {
                        addNodes.Add(DRARIVELTree.BuildDrarivelObjectGroupNode(g.DRARIVELObjectGroup));
                    }
                }
            }

            AddToSelectedTree(addNodes, true);
        }

        private void cmdRemove_Click(object sender, EventArgs e)
        {
            RemoveFromSelectedTree(treeSelected.SelectedNodes);
        }

        /// <summary>
        /// Runs before the dialog closes, because cmdOK carries DialogResult.OK. Only the top-level
        /// nodes of treeSelected are read, and each Tag is sorted into the single list or the group
        /// list by its type.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            var selectedSingleItems = new List<Guid>();
            var selectedGroupItems = new List<Guid>();
            foreach (Infragistics.Win.UltraWinTree.UltraTreeNode n in treeSelected.Nodes)
            {
                var i = n.Tag as DRARIVELObjectInfoTree;
                if (i != null)
                {
                    selectedSingleItems.Add(i.DRARIVELObject.Id);
                }
                else
                {
                    var g = n.Tag as DRARIVELObjectGroupInfoTree;
                    if (g != null)
                    {
                        selectedGroupItems.Add(g.DRARIVELObjectGroup.Id);
                    }
                }
            }
            SelectedSingleItems = selectedSingleItems;
            SelectedGroupItems = selectedGroupItems;
        }

        #endregion dialog stuff

        #region Tree events

        private void treeCommon_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
        {
            UpdateButtons();
        }

        /// <summary>
        /// Double-clicking a selected source node adds the whole source selection, the same as
        /// pressing Add. If the args are not MouseEventArgs, nothing happens.
        /// </summary>
        private void treeCommon_DoubleClick(object sender, EventArgs e)
        {
            var tree = sender as Infragistics.Win.UltraWinTree.UltraTree;
            var me = e as MouseEventArgs;
            if (tree != null && me != null)
            {
                var node = tree.GetNodeFromPoint(me.Location);
                if (node != null && tree.SelectedNodes.Contains(node))
                {
                    var addNodes = new List<Infragistics.Win.UltraWinTree.UltraTreeNode>();
                    // The loop reads treeDRARIVEL even when sender is treeSelected, but only treeDRARIVEL is
                    // wired to this handler. A double-click only acts when it lands on a node that
                    // is already selected, so clicks on empty space or on an unselected node are
                    // ignored.
                    foreach (Infragistics.Win.UltraWinTree.UltraTreeNode n in treeDRARIVEL.SelectedNodes)
                    {
                        var i = n.Tag as DRARIVELObjectInfoTree;
                        if (i != null)
                        {
                            addNodes.Add(DRARIVELTree.BuildDrarivelObjectNode(i.DRARIVELObject));
                        }
                        else
                        {
                            var g = n.Tag as DRARIVELObjectGroupInfoTree;
                            if (g != null)
                            {
                                addNodes.Add(DRARIVELTree.BuildDrarivelObjectGroupNode(g.DRARIVELObjectGroup));
                            }
                        }
                    }

                    AddToSelectedTree(addNodes, true);
                }
            }
        }

        /// <summary>
        /// The source tree offers its selection with the Copy effect, which treeSelected_DragEnter
        /// accepts.
        /// </summary>
        private void treeCommon_SelectionDragStart(object sender, EventArgs e)
        {
            var tree = sender as Infragistics.Win.UltraWinTree.UltraTree;
            tree?.DoDragDrop(tree.SelectedNodes, DragDropEffects.Copy);
        }

        /// <summary>
        /// Accepts Move, the effect treeSelected_SelectionDragStart offers, so dragging picks back
        /// onto the source tree is the drag form of Remove.
        /// </summary>
        private void treeCommon_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(Infragistics.Win.UltraWinTree.SelectedNodesCollection)))
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }
        private void treeCommon_DragDrop(object sender, DragEventArgs e)
        {
            var nodes = (Infragistics.Win.UltraWinTree.SelectedNodesCollection)e.Data.GetData(
                                                typeof(Infragistics.Win.UltraWinTree.SelectedNodesCollection));
            // The dropped collection is handed over whole. RemoveFromSelectedTree removes each
            // node from treeSelected.Nodes.
            RemoveFromSelectedTree(nodes);
        }

        private void RemoveFromSelectedTree(Infragistics.Win.UltraWinTree.SelectedNodesCollection nodes)
        {
            treeSelected.BeginUpdate();
            // The nodes are copied to a list first, because the argument is often
            // treeSelected.SelectedNodes, which changes as its nodes leave the tree.
            var removeNodes = new List<Infragistics.Win.UltraWinTree.UltraTreeNode>();
            foreach (Infragistics.Win.UltraWinTree.UltraTreeNode n in nodes)
            {
                removeNodes.Add(n);
            }
            foreach (var n in removeNodes)
            {
                treeSelected.Nodes.Remove(n);
            }
            treeSelected.EndUpdate();
            treeSelected.RefreshSort();
            treeSelected.Update();
        }

        /// <summary>
        /// Appends each node unless a node with an equal Tag is already present. In that case the
        /// existing node is collected in its place, so an item is never listed twice and re-adding
        /// it just selects it.
        /// </summary>
        private void AddToSelectedTree(IEnumerable<Infragistics.Win.UltraWinTree.UltraTreeNode> nodes, bool selectAddedNodes)
        {
            var newNodes = new List<Infragistics.Win.UltraWinTree.UltraTreeNode>();
            treeSelected.BeginUpdate();
            foreach (var n2 in nodes)
            {
                bool toAdd = true;
                foreach (Infragistics.Win.UltraWinTree.UltraTreeNode n in treeSelected.Nodes)
                {
                    // Example: the user adds three items and one of them is already present. Two
                    // nodes are appended and newNodes holds three, the existing one plus the two
                    // new ones.
                    if (n.Tag.Equals(n2.Tag))
                    {
                        toAdd = false;
                        newNodes.Add(n);
                        break;
                    }
                }
                if (toAdd)
                {
                    treeSelected.Nodes.Add(n2);
                    newNodes.Add(n2);
                }
            }
            // When selection is not wanted, or more than 600 nodes were added, newNodes is emptied
            // and nothing new is selected.
            if (!selectAddedNodes || newNodes.Count > 600)
            {
                newNodes.Clear();
            }
            // While the flag is off, treeSelected_AfterSelect skips UpdateButtons during the bulk
            // AddRange. The single UpdateButtons call at the end brings the buttons up to date.
            _shouldProcessSelectionEvents = false;
            treeSelected.SelectedNodes.AddRange(newNodes, true);
            _shouldProcessSelectionEvents = true;
            treeSelected.EndUpdate();
            treeSelected.RefreshSort();
            treeSelected.Update();
            UpdateButtons();
        }

        private bool _shouldProcessSelectionEvents = true;

        /// <summary>
        /// Selection changes made by AddToSelectedTree are ignored here. Those made by the user
        /// refresh the buttons.
        /// </summary>
        private void treeSelected_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
        {
            if (_shouldProcessSelectionEvents)
            {
                UpdateButtons();
            }
        }

        /// <summary>
        /// Offers only Move, which the source tree's DragEnter accepts. treeSelected's own
        /// DragEnter answers only with Copy or None.
        /// </summary>
        private void treeSelected_SelectionDragStart(object sender, EventArgs e)
        {
            treeSelected.DoDragDrop(treeSelected.SelectedNodes, DragDropEffects.Move);
        }

        private void treeSelected_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(Infragistics.Win.UltraWinTree.SelectedNodesCollection)))
            {
                // The drag is accepted only when every dragged node carries an object or group
                // Tag, the same rule that enables Add.
                if (OkToAddSelected((Infragistics.Win.UltraWinTree.SelectedNodesCollection)e.Data.GetData(
                                            typeof(Infragistics.Win.UltraWinTree.SelectedNodesCollection))))
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void treeSelected_DragDrop(object sender, DragEventArgs e)
        {
            var nodes = (Infragistics.Win.UltraWinTree.SelectedNodesCollection)e.Data.GetData(
                                                typeof(Infragistics.Win.UltraWinTree.SelectedNodesCollection));
            // As in cmdAdd_Click, new nodes are built from the dropped Tags rather than moving the
            // dragged nodes.
            var addNodes = new List<Infragistics.Win.UltraWinTree.UltraTreeNode>();
            foreach (Infragistics.Win.UltraWinTree.UltraTreeNode n in nodes)
            {
                var i = n.Tag as DRARIVELObjectInfoTree;
                if (i != null)
                {
                    addNodes.Add(DRARIVELTree.BuildDrarivelObjectNode(i.DRARIVELObject));
                }
                else
                {
                    var g = n.Tag as DRARIVELObjectGroupInfoTree;
                    if (g != null)
                    {
                        addNodes.Add(DRARIVELTree.BuildDrarivelObjectGroupNode(g.DRARIVELObjectGroup));
                    }
                }
            }
            AddToSelectedTree(addNodes, true);
        }

        /// <summary>
        /// Double-clicking a selected pick removes every selected pick. A click on empty space or
        /// on an unselected node does nothing.
        /// </summary>
        private void treeSelected_DoubleClick(object sender, EventArgs e)
        {
            var me = e as MouseEventArgs;
            if (sender == treeSelected && me != null)
            {
                var node = treeSelected.GetNodeFromPoint(me.Location);
                if (node != null && treeSelected.SelectedNodes.Contains(node))
                {
                    RemoveFromSelectedTree(treeSelected.SelectedNodes);
                }
            }
        }

        private void treeSelected_Enter(object sender, EventArgs e)
        {
            SetSelectedColorActivated();
        }

        private void treeSelected_Leave(object sender, EventArgs e)
        {
            SetSelectedColorDeActivated();
        }

        /// <summary>
        /// Changes the shared SelectedNodeAppearance, so every selected node turns to system
        /// highlight colors while treeSelected has focus.
        /// </summary>
        private void SetSelectedColorActivated()
        {
            treeSelected.BeginUpdate();
            treeSelected.Override.SelectedNodeAppearance.BackColor = Color.FromKnownColor(KnownColor.Highlight);
            treeSelected.Override.SelectedNodeAppearance.ForeColor = Color.FromKnownColor(KnownColor.HighlightText);
            treeSelected.EndUpdate();
            treeSelected.Refresh();
        }

        /// <summary>
        /// Goes back to the inactive colors that the designer also sets, so picks stay visible but
        /// muted when focus leaves.
        /// </summary>
        private void SetSelectedColorDeActivated()
        {
            treeSelected.BeginUpdate();
            // Need to change the color to see the selected node in selected treeview
            treeSelected.Override.SelectedNodeAppearance.BackColor = Color.FromKnownColor(KnownColor.InactiveBorder);
            treeSelected.Override.SelectedNodeAppearance.ForeColor = Color.FromKnownColor(KnownColor.WindowText);
            treeSelected.EndUpdate();
            treeSelected.Refresh();
        }
        #endregion Tree events

        #region helpers

        /// <summary>
        /// Add is enabled only for a non-empty source selection made up entirely of objects and
        /// groups. Remove is enabled when any pick is selected.
        /// </summary>
        private void UpdateButtons()
        {
            var add = OkToAddSelected(treeDRARIVEL.SelectedNodes);
            cmdAdd.Enabled = add;

            cmdRemove.Enabled = treeSelected.SelectedNodes.Count > 0;
        }

        /// <summary>
        /// Returns false for a null or empty collection and for any node with another kind of Tag.
        /// For example, two objects plus one node with a different Tag give false.
        /// </summary>
        private static bool OkToAddSelected(Infragistics.Win.UltraWinTree.SelectedNodesCollection nodes)
        {
            if (nodes == null || nodes.Count == 0)
                return false;

            foreach (Infragistics.Win.UltraWinTree.UltraTreeNode n in nodes)
            {
                if (!(n.Tag is DRARIVELObjectGroupInfoTree) &&
                    !(n.Tag is DRARIVELObjectInfoTree))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion helpers
    }
}
