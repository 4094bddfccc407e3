/*
 * Shows the management server's view layout groups and their layouts under one top node, with
 * optional checkboxes on layout nodes. Load builds the tree, records whether checkboxes are used
 * and tracks the largest number of view items found in any layout. The check helpers find layout
 * nodes by layout Id and set or read their checked state. SelectAll and DeSelectAll depend on the
 * checkbox flag set by Load, so Load must come first.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using static VideoOS.Administration.Client.StaticApp;
using VideoOS.Administration.Controls.Properties;
using VideoOS.Common.SharedComponent;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Controls
{
    public class LayoutTree : TreeBase
    {
        private int _imageRootNode;
        private int _unknownNodeImage;
        private bool _withCheckBox;
        private int _maxNumberOfCameras;
        private IContainer components;

        public LayoutTree()
        {
            InitializeComponent();
            // Both values are indexes into the control's ImageList, used for group and top nodes
            // and for layouts without a thumbnail.
            _imageRootNode = 39; //Specific icons from ImagrelistXP
            _unknownNodeImage = 79; //Specific icons from ImagrelistXP
        }

        /// <summary>
        /// Returns display name for the ViewLayout. If one exists, ServerGroup.ViewLayouts[x].Properties display name will be returned. Otherwise, the existing name will be returned.
        /// </summary>
        /// <param name="layout"></param>
        /// <returns></returns>
        public static string GetViewLayoutDisplayName(ViewLayout layout)
        {
            if (layout == null)
                throw new ArgumentNullException("layout");

            // A null or empty resource name falls back to the layout's own Name.
            string displayName = ViewLayoutResourceHelper.GetViewLayoutDisplayName(layout.Id);
            if (string.IsNullOrEmpty(displayName))
                return layout.Name;
            return displayName;
        }

        /// <summary>
        /// Returns display name for the ViewLayoutGroup. If one exists, ServerGroup.ViewLayoutGroups[x].Properties display name will be returned. Otherwise, the existing name will be returned.
        /// </summary>
        /// <param name="group"></param>
        /// <returns></returns>
        public static string GetViewLayoutDisplayName(ViewLayoutGroup group)
        {
            if (group == null)
                throw new ArgumentNullException("group");

            string displayName = ViewLayoutResourceHelper.GetViewLayoutDisplayName(group.Id);
            if (string.IsNullOrEmpty(displayName))
                return group.Name;
            return displayName;
        }

        /// <summary>
        /// Call this to initialize the tree after the UltraTree is constructed from the Designer Windows Form Designer 
        /// </summary>
        /// <param name="withCheckBox"></param>
        public void Load(bool withCheckBox)
        {
            _withCheckBox = withCheckBox;
            try
            {
                BeginUpdate();
                // The top node gets a fresh GUID key so it cannot collide with the Id-based keys
                // of groups and layouts.
                var topNode = new UltraTreeNode(Guid.NewGuid().ToString(), Forms.TopNodeInTreeLayouts);
                var topNodeInfo = new ViewLayoutsInfoTree(0);
                // Uses ImageList.Images directly, so the ImageList must already be assigned when
                // Load runs.
                topNode.Override.NodeAppearance.Image = ImageList.Images[_imageRootNode];
                topNode.Override.LabelEdit = DefaultableBoolean.False;

                // Clearing happens only after the top node is prepared, and painting is suspended
                // throughout, so the user never sees the empty tree.
                Nodes.Clear();
                topNode.Tag = topNodeInfo;
                Nodes.Add(topNode);

                foreach (var group in App.VmoClient.ManagementServer.ViewLayoutGroups)
                {
                    var groupNode = new UltraTreeNode(group.Id.ToString(), GetViewLayoutDisplayName(group));
                    var groupInfo = new ViewLayoutGroupInfoTree(group);
                    groupNode.Tag = groupInfo;
                    groupNode.Override.NodeAppearance.Image = ImageList.Images[_imageRootNode];
                    foreach (var layout in group.ViewLayouts)
                    {
                        var cameraNode = new UltraTreeNode(layout.Id.ToString(), GetViewLayoutDisplayName(layout));
                        // The thumbnail comes from the layout definition XML; a null result falls
                        // back to the icon at _unknownNodeImage.
                        var thumbNail = ViewHandling.GetViewLayoutIcon(layout.DefinitionXml);
                        var info = new ViewLayoutInfoTree(layout, thumbNail);
                        cameraNode.Tag = info;
                        if (thumbNail == null)
                        {
                            cameraNode.Override.NodeAppearance.Image = ImageList.Images[_unknownNodeImage];
                        }
                        else
                        {
                            cameraNode.Override.NodeAppearance.Image = thumbNail;
                        }
                        // Each layout definition is parsed to count its view items, and the field
                        // keeps the largest count it has seen, which MaxNumberOfCameras reports.
                        var viewData = ViewHandling.CreateViewDataFromViewLayout(layout.DefinitionXml, layout.Name);
                        if (viewData.ViewItemsInfo.Count > _maxNumberOfCameras)
                            _maxNumberOfCameras = viewData.ViewItemsInfo.Count;
                        // Only layout nodes get checkboxes, while the group nodes and the top node
                        // never do.
                        if (withCheckBox)
                        {
                            cameraNode.Override.NodeStyle = NodeStyle.CheckBox;
                        }
                        groupNode.Nodes.Add(cameraNode);
                    }
                    topNode.Nodes.Add(groupNode);
                }
                topNode.ExpandAll();
            }
            finally
            {
                EndUpdate();
            }
            Update();
        }

        /// <summary>
        /// Select all camera nodes in tree.
        /// </summary>
        public void SelectAll()
        {
            try
            {
                BeginUpdate();
                // With no checkboxes this changes nothing, though painting is still suspended and
                // resumed.
                if (_withCheckBox)
                {
                    foreach (var group in App.VmoClient.ManagementServer.ViewLayoutGroups)
                    {
                        foreach (var layout in group.ViewLayouts)
                        {
                            // Layouts missing from the tree, such as ones added on the server
                            // after Load, are skipped.
                            var layoutNode = GetNodeByKey(layout.Id);
                            if (layoutNode != null)
                                layoutNode.CheckedState = CheckState.Checked;
                        }
                    }
                }
            }
            finally
            {
                EndUpdate();
            }
            Update();
        }

        /// <summary>
        /// Deselect all items
        /// </summary>
        public void DeSelectAll()
        {
            try
            {
                BeginUpdate();
                if (_withCheckBox)
                {
                    foreach (var group in App.VmoClient.ManagementServer.ViewLayoutGroups)
                    {
                        foreach (var layout in group.ViewLayouts)
                        {
                            var layoutNode = GetNodeByKey(layout.Id);
                            if (layoutNode != null)
                                layoutNode.CheckedState = CheckState.Unchecked;
                        }
                    }
                }
            }
            finally
            {
                EndUpdate();
            }
            Update();
        }

        /// <summary>
        /// Selects only layouts with number of cameras under the specified numberOfCameras limit.
        /// </summary>
        /// <param name="numberOfCameras">The limit.</param>
        public void SelectLayoutUnderCameraLimit(int numberOfCameras)
        {
            try
            {
                BeginUpdate();
                // Unlike SelectAll, this does not check the checkbox flag, so it sets checked
                // states even when Load ran without checkboxes.
                foreach (var group in App.VmoClient.ManagementServer.ViewLayoutGroups)
                {
                    foreach (var layout in group.ViewLayouts)
                    {
                        var layoutNode = GetNodeByKey(layout.Id);
                        if (layoutNode != null)
                        {
                            var viewData = ViewHandling.CreateViewDataFromViewLayout(layout.DefinitionXml, layout.Name);
                            // The limit is inclusive; with numberOfCameras 4, a layout with 4 view
                            // items is checked and one with 5 is unchecked.
                            if (viewData.ViewItemsInfo.Count > numberOfCameras)
                            {
                                layoutNode.CheckedState = CheckState.Unchecked;
                            }
                            else
                            {
                                layoutNode.CheckedState = CheckState.Checked;
                            }
                        }
                    }
                }
            }
            finally
            {
                EndUpdate();
            }
            Update();
        }

        /// <summary>
        /// Returns true if the node with the specified viewlayout id is checked, otherwise false
        /// </summary>
        /// <param name="layoutId"></param>
        /// <returns></returns>
        public bool IsViewLayoutNodeChecked(System.Guid layoutId)
        {
            var node = GetNodeByKey(layoutId);
            // Only CheckState.Checked counts, so an indeterminate node reports false.
            return node.CheckedState == CheckState.Checked;
        }

        /// <summary>
        /// Checks the node with the specified id
        /// </summary>
        /// <param name="layoutId"></param>
        public void CheckNode(System.Guid layoutId)
        {
            var node = GetNodeByKey(layoutId);
            node.CheckedState = CheckState.Checked;
        }

        /// <summary>
        /// UnChecks the node with the specified id
        /// </summary>
        /// <param name="layoutId"></param>
        public void UnCheckNode(System.Guid layoutId)
        {
            var node = GetNodeByKey(layoutId);
            node.CheckedState = CheckState.Unchecked;
        }

        /// <summary>
        /// The maximum number of cameras in the layouts in the tree.
        /// </summary>
        public int MaxNumberOfCameras
        {
            // Stays 0 until Load has parsed at least one layout.
            get { return _maxNumberOfCameras; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the components container, so Dispose has an object to dispose.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
