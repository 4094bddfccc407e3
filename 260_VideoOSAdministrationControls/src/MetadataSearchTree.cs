/*
 * Builds and maintains a two-level tree: one root node with a MetadataSearchNode for each metadata
 * category the management server reports, keyed by category id and labelled through
 * Categories.GetValue. Load rebuilds the whole tree inside BeginUpdate/EndUpdate and selects the
 * root. ValidateTree compares the loaded children with the server's current categories.
 * SelectViewGroupNode and UpdateNode find nodes by the id key, so they depend on Load having run
 * first.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Management.VmoClient;
using VideoOS.MetadataSearch.Common;

namespace VideoOS.Administration.Controls

{
    public class MetadataSearchTree : TreeBase
    {
        #region Private fields

        private readonly int _imageRootNode;
        private System.ComponentModel.IContainer components;

        #endregion Private fields

        #region Constructor

        public MetadataSearchTree()
        {
            InitializeComponent();
            // Index into the inherited ImageList for the default node image; an index outside
            // ImageList.Images throws inside Load's try block, and the error is then shown to the
            // user.
            _imageRootNode = 165;
        }
        #endregion

        #region Public methods

        public void Load()
        {
            try
            {
                BeginUpdate();
                Nodes.Clear();

                Override.NodeAppearance.Image = ImageList.Images[_imageRootNode];
                // The root key is a new Guid on every Load, so the root is reached as Nodes[0]
                // rather than by key.
                var metadataSearchTreeRootNode = new MetadataSearchTreeRootNode(Guid.NewGuid().ToString(),
                                                                Properties.Forms.TopNodeInTreeMetadataSearch);
                Nodes.Add(metadataSearchTreeRootNode);

                foreach (var metadataCategory in StaticApp.App.VmoClient.ManagementServer.MetadataCategories)
                {
                    // Each child key is the category id string, which GetNodeByKey, ValidateTree
                    // and UpdateNode later match against.
                    var metadataSearchNode = new MetadataSearchNode(metadataCategory.Id.ToString(), Categories.GetValue(metadataCategory.Id))
                                         {
                                             Tag = new MetadataSearchInfoTree(metadataCategory)
                                         };
                    metadataSearchTreeRootNode.Nodes.Add(metadataSearchNode);
                }

                metadataSearchTreeRootNode.ExpandAll();
            }
            catch (Exception ex)
            {
                // Any failure is shown and then swallowed, so the tree may hold only the
                // categories added before the error.
                Utils.ShowMessageAsError(@"Unable to load Metadata Search", ex);
            }
            finally
            {
                EndUpdate();
            }
            // These run after EndUpdate even when loading failed, so the repaint and root
            // selection happen once per Load.
            Update();
            SelectRootNode();
        }

        /// <summary>
        /// Returns true only when the root's child keys and the server's category ids match as
        /// sets, and false for an empty tree. Example: with two categories on the server and one
        /// child node, the first loop passes but the second finds no node for the other id and
        /// returns false.
        /// </summary>
        public bool ValidateTree()
        {
            if (Nodes == null || Nodes.Count <= 0)
                return false;
            var node = Nodes[0];

            foreach (var n in node.Nodes)
            {
                if (StaticApp.App.VmoClient.ManagementServer.MetadataCategories.FirstOrDefault(f => f.Id.ToString() == n.Key) == null)
                    return false;
            }

            foreach (var metadataCategory in StaticApp.App.VmoClient.ManagementServer.MetadataCategories)
            {
                UltraTreeNode tn = null;
                try
                {
                    // Any exception from the key lookup is swallowed and leaves tn null, which
                    // counts as a missing node.
                    tn = node.Nodes[metadataCategory.Id.ToString()];
                }
                catch { }

                if (tn == null)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// A null category selects the root; Nodes[0] throws if the tree was never loaded, and an
        /// unknown category id leaves the selection unchanged.
        /// </summary>
        public void SelectViewGroupNode(MetadataCategory metadataCategory)
        {
            UltraTreeNode selectNode;
            if (metadataCategory == null)
                selectNode = Nodes[0];
            else
                selectNode = GetNodeByKey(metadataCategory.Id.ToString());
            if (selectNode == null)
                return;
            // Deselecting first makes the following assignment a real change even when the node is
            // already selected.
            if (selectNode.Selected == true)
                selectNode.Selected = false;
            selectNode.Selected = true;
            if (ActiveNode != selectNode)
                ActiveNode = selectNode;
            selectNode.BringIntoView();
        }

        public void UpdateNode(MetadataCategory metadataCategory)
        {
            if (metadataCategory == null)
                throw new ArgumentNullException("metadataCategory");

            var tn = GetNodeByKey(metadataCategory.Id.ToString());
            if (tn != null)
            {
                // Only the displayed text is refreshed, again through Categories.GetValue; the
                // node's Tag keeps the MetadataSearchInfoTree created by Load. An unknown id is
                // ignored.
                tn.Text = Categories.GetValue(metadataCategory.Id);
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
