/*
 * Shows a lazily filled tree of DRARIVEL object groups and objects under a single root node. Load
 * stores the filter set, puts the folder icons in static fields and adds the root with a null Tag.
 * A node's children are created on its first expansion, when OnBeforeExpand asks VmoDRARIVELHelper
 * for the groups and objects under that group's Id, or for the groups under Guid.Empty at the
 * root. The static Build methods turn each result into a node whose Tag wraps the source object,
 * and group nodes get the shared folder icons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Management.VmoClient;
using VideoOS.Common.Integration.Rule;
using VideoOS.Administration.WpfControls;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.Client;

namespace VideoOS.Administration.Controls
{
    public class DRARIVELTree : TreeBase
    {
        /// <summary>
        /// Static, so all instances share them. Load sets them and the static group-node builder
        /// reads them, so group nodes built before any Load have no image.
        /// </summary>
        private static Image GroupCollapsedIcon = null;
        private static Image GroupExpandedIcon = null;

        /// <summary>
        /// Captured by Load and passed to the helper on every later expansion. A different filter
        /// set only takes effect after another Load.
        /// </summary>
        IEnumerable<DRARIVELFilter> _drarivelFilters;

        public DRARIVELTree()
        {
            // InitializeComponent runs after this and sets HideSelection to false, so false is the
            // value left in effect.
            HideSelection = true;
            InitializeComponent();
        }

        public bool Load(string rootNodeName, IEnumerable<DRARIVELFilter> drarivelFilters)
        {
            _drarivelFilters = drarivelFilters;
            BeginUpdate();
            // Clearing drops all nodes built by earlier expansions, so each group is fetched again
            // the next time it is expanded.
            Nodes.Clear();
            GroupCollapsedIcon = GetImageListBitmap(IconDefinition.FolderClosed);
            GroupExpandedIcon = GetImageListBitmap(IconDefinition.FolderOpen);

            // Labels are locked and double-click only toggles expansion. Nodes are sorted
            // ascending by TreeSortComparer, so children appear in comparer order, not in the
            // order groups and then objects are added.
            Override.LabelEdit = Infragistics.Win.DefaultableBoolean.False;
            Override.NodeDoubleClickAction = NodeDoubleClickAction.ToggleExpansion;
            Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnExpand;
            Override.SelectionType = SelectType.SingleAutoDrag;
            Override.Sort = SortType.Ascending;
            Override.SortComparer = new TreeSortComparer();

            // The null Tag marks the root, which sends it down the branch of OnBeforeExpand that
            // lists top-level groups for Guid.Empty.
            UltraTreeNode topNode = new UltraTreeNode();
            topNode.Text = rootNodeName;
            topNode.Tag = null;

            Nodes.Add(topNode);
            topNode.Expanded = true;

            EndUpdate();
            return true;
        }

        protected override void OnBeforeExpand(CancelableNodeEventArgs e)
        {
            // Children are built only while a node has none, so each node is filled once. Later
            // expansions reuse those nodes until Load clears the tree.
            if (e != null && !e.TreeNode.HasNodes)
            {
                BeginUpdate();
                DRARIVELObjectGroupInfoTree groupInfoTree = e.TreeNode.Tag as DRARIVELObjectGroupInfoTree;
                if (groupInfoTree != null)
                {
                    DRARIVELObjectGroup drarivelGroup = groupInfoTree.DRARIVELObjectGroup;
                    drarivelGroup.DRARIVELObjects.Refresh(false);
                    drarivelGroup.DRARIVELObjectGroups.Refresh(false);

                    foreach (var mg in VmoDRARIVELHelper.GetObjectGroups(drarivelGroup.Id, _drarivelFilters))
                    {
                        UltraTreeNode node = BuildDrarivelObjectGroupNode(mg);
                        e.TreeNode.Nodes.Add(node);
                    }
                    foreach (var m in VmoDRARIVELHelper.GetObjects(drarivelGroup.Id, _drarivelFilters))
                    {
                        UltraTreeNode node = BuildDrarivelObjectNode(m);
                        e.TreeNode.Nodes.Add(node);
                    }
                }
                else
                {
                    // At the root only groups are listed, no objects.
                    foreach (var mg in VmoDRARIVELHelper.GetObjectGroups(Guid.Empty, _drarivelFilters))
                    {
                        UltraTreeNode node = BuildDrarivelObjectGroupNode(mg);
                        e.TreeNode.Nodes.Add(node);
                    }
                }
                EndUpdate();
            }
            base.OnBeforeExpand(e);
        }

        public static UltraTreeNode BuildDrarivelObjectGroupNode(DRARIVELObjectGroup drarivelObjectGroup)
        {
            if(drarivelObjectGroup == null)
                throw new ArgumentException("Parameter can not be NULL", nameof(drarivelObjectGroup));

            // The shown name comes from the formatter when it returns info, otherwise from the
            // group's own Name.
            DRARIVELItemInfo info = DRARIVELItemFormatHelper.FormatDRARIVELGroup(drarivelObjectGroup.CustomData, drarivelObjectGroup.Kind);
            UltraTreeNode node = new UltraTreeNode{
                Text = info != null ? info.Name : drarivelObjectGroup.Name
            };
            node.Tag = new DRARIVELObjectGroupInfoTree(drarivelObjectGroup);
            // CheckOnExpand lets a group show an expander before its children have been fetched.
            node.Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnExpand;
            node.Override.NodeAppearance.Image = GroupCollapsedIcon;
            node.Override.ExpandedNodeAppearance.Image = GroupExpandedIcon;
            return node;
        }

        public static UltraTreeNode BuildDrarivelObjectNode(DRARIVELObject drarivelObject)
        {
            if(drarivelObject == null)
                throw new ArgumentException("Parameter can not be NULL", nameof(drarivelObject));

            DRARIVELItemInfo info = DRARIVELItemFormatHelper.FormatDRARIVELItem(drarivelObject.CustomData);
            UltraTreeNode node = new UltraTreeNode{
                Text = info != null ? info.Name : drarivelObject.Name
            };
            node.Tag = new DRARIVELObjectInfoTree(drarivelObject); 
            // Objects show no expander. Their icon comes only from the formatter info and is null
            // when none is returned.
            node.Override.ShowExpansionIndicator = ShowExpansionIndicator.Never;
            node.Override.NodeAppearance.Image = info != null ? info.Icon : null;
            return node;
        }

        protected override void Dispose(bool disposing)
        {
            // Nothing here assigns components, so it stays null unless the designer adds
            // components.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        // Required designer variable.
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            SuspendLayout();
            // 
            // DRARIVELTree
            // 
            FullRowSelect = true;
            HideSelection = false;
            ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            ResumeLayout(false);
        }
        #endregion
    }
}
