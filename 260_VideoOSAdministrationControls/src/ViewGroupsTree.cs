/*
 * Builds and maintains a two-level tree: one root node and a ViewGroupNode for each public view
 * group on the management server, keyed by group id and labelled with the group name. Load
 * rebuilds the tree inside BeginUpdate/EndUpdate and selects the root; it can allow label editing
 * on every group except the private view group. ValidateTree compares the loaded nodes with the
 * server's groups, and SelectViewGroupNode and UpdateNode find nodes by the id key.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Controls

{
    public class ViewGroupsTree : TreeBase
    {
        #region Private fields

        private bool _labelEdit;
        private readonly int _imageRootNode;
        private System.ComponentModel.IContainer components;

        #endregion Private fields

        #region Constructor

        public ViewGroupsTree()
        {
            InitializeComponent();
            // Index into the inherited ImageList for the default node image; an index outside
            // ImageList.Images makes Load fail and show an error.
            _imageRootNode = 50;
        }
        #endregion

        #region Public methods

        public void Load(bool labelEdit)
        {
            _labelEdit = labelEdit;
            try
            {
                BeginUpdate();
                Nodes.Clear();

                Override.NodeAppearance.Image = ImageList.Images[_imageRootNode];
                // The root gets a new Guid key on each Load, so it is reached as Nodes[0] rather
                // than by key.
                var viewGroupsTreeRootNode = new ViewGroupsTreeRootNode(Guid.NewGuid().ToString(),
                                                                Properties.Forms.TopNodeInTreeViewGroups);
                Nodes.Add(viewGroupsTreeRootNode);

                foreach (var publicViewGroup in StaticApp.App.VmoClient.ManagementServer.PublicViewGroups)
                {
                    var viewGroupNode = new ViewGroupNode(publicViewGroup.Id.ToString(), publicViewGroup.Name)
                                         {
                                             Tag = new ViewGroupInfoTree(publicViewGroup)
                                         };
                    
                    // The private view group is never made editable, even when label editing is
                    // requested.
                    if (_labelEdit)
                    {
                        if (publicViewGroup.Id != CommonIds.PrivateViewGroupId)
                            viewGroupNode.Override.LabelEdit = Infragistics.Win.DefaultableBoolean.True;
                    }

                    viewGroupsTreeRootNode.Nodes.Add(viewGroupNode);
                }

                viewGroupsTreeRootNode.ExpandAll();
            }
            catch (Exception ex)
            {
                // Failures are shown and then swallowed, so the tree may hold only the groups
                // added before the error.
                Utils.ShowMessageAsError(@"Unable to load ViewGroups", ex);
            }
            finally
            {
                EndUpdate();
            }
            Update();
            SelectRootNode();
        }

        /// <summary>
        /// Returns false for an empty tree. The first loop matches children to groups by display
        /// name, while the second requires a child keyed by each group id. A group renamed on the
        /// server without a matching UpdateNode call therefore fails the first check.
        /// </summary>
        public bool ValidateTree()
        {
            if (Nodes == null || Nodes.Count <= 0)
                return false;
            var node = Nodes[0];

            foreach (var n in node.Nodes)
            {
                if (StaticApp.App.VmoClient.ManagementServer.PublicViewGroups.FirstOrDefault(f => f.Name == n.Text) == null)
                    return false;
            }

            foreach (var viewGroup in StaticApp.App.VmoClient.ManagementServer.PublicViewGroups)
            {
                UltraTreeNode tn = null;
                try
                {
                    // Any exception from the key lookup is swallowed and leaves tn null, which
                    // fails the check.
                    tn = node.Nodes[viewGroup.Id.ToString()];
                }
                catch { }
                
                if (tn == null)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// A null view group selects the root; Nodes[0] throws if the tree is empty, and an unknown
        /// id leaves the selection unchanged.
        /// </summary>
        public void SelectViewGroupNode(ViewGroup viewGroup)
        {
            UltraTreeNode selectNode;
            if (viewGroup == null)
                selectNode = Nodes[0];
            else
                selectNode = GetNodeByKey(viewGroup.Id.ToString());
            if (selectNode == null)
                return;
            // Deselecting first makes the next assignment a real change even for a node that is
            // already selected.
            if (selectNode.Selected == true)
                selectNode.Selected = false;
            selectNode.Selected = true;
            if (ActiveNode != selectNode)
                ActiveNode = selectNode;
            selectNode.BringIntoView();
        }

        public void UpdateNode(ViewGroup viewGroup)
        {
            if (viewGroup == null)
                throw new ArgumentNullException("viewGroup");
                
            var tn = GetNodeByKey(viewGroup.Id.ToString());
            if (tn != null)
            {
                // Only the node text changes; the ViewGroupInfoTree in the Tag stays as Load
                // created it. An unknown id is ignored.
                tn.Text = viewGroup.Name;
            }
        }
        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
