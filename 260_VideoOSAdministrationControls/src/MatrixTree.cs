using System;
using System.Collections.Generic;
using System.ComponentModel;

using Infragistics.Win.UltraWinTree;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Class inheriting from TreeBase to display matrix view configuration 
    /// </summary>
    public class MatrixTree : TreeBase
    {
        private bool _labelEdit;
        private readonly int _imageRootNode;
        private IContainer components;

        /// <summary>
        /// The public MatrixTree constructor
        /// </summary>
        public MatrixTree()
        {
            // This is a required call by the Windows.Forms Designer.
            InitializeComponent();

            // Index of the node image in the image list
            _imageRootNode = 58;
        }

        /// <summary>
        /// The "Load" method - creates new MatrixTree according to the configurationManager
        /// </summary>
        /// <param name="configurationManager">Map configurationManager</param>
        /// <param name="labelEdit">Label editing</param>
        public void Load(ConfigurationManager configurationManager, bool labelEdit)
        {
            if (configurationManager == null)
                throw new ArgumentNullException("configurationManager");

            // BeginUpdate is paired with EndUpdate in the finally block, so painting resumes even
            // if building the nodes throws.
            try
            {
                BeginUpdate();
                _labelEdit = labelEdit;
                Override.NodeAppearance.Image = ImageList.Images[_imageRootNode];

                // The root key is a fresh GUID, so it cannot clash with the matrix ID keys of the
                // child nodes.
                UltraTreeNode root = new UltraTreeNode(Guid.NewGuid().ToString(),
                                                string.Format(Properties.Forms.TopNodeInTreeMatrix, OemResources.Instance.Manager.MatrixApplicationName));

                // Clearing before adding means a repeated Load replaces the tree rather than
                // appending to it.
                Nodes.Clear();
                Nodes.Add(root);

                foreach (MatrixView item in configurationManager.MatrixViews.Values)
                {
                    // Child nodes are keyed by IDMatrix as a string. SelectMatrixNode and
                    // UpdateNode look nodes up by the same key, so the formats must stay in step.
                    UltraTreeNode subNode = new UltraTreeNode(item.IDMatrix.ToString(), item.Name);
                    // Tag holds the MatrixView so GetMatrixList can hand back the configuration
                    // objects.
                    subNode.Tag = item;
                    // Label editing is enabled per child node only, so the root label stays fixed.
                    if (_labelEdit)
                        subNode.Override.LabelEdit = Infragistics.Win.DefaultableBoolean.True;

                    root.Nodes.Add(subNode);
                }
                root.ExpandAll();

                // Passing null selects the root, so every load ends with the root selected and
                // active.
                SelectMatrixNode(null);
            }
            finally
            {
                EndUpdate();
            }
            // Update forces an immediate repaint once updates are resumed.
            Update();

        }
        /// <summary>
        /// Selecting one node in the tree only two possibilities - 
        /// matrixView or null - select root node
        /// </summary>
        /// <param name="matrixView">MatrixView</param>
        public void SelectMatrixNode(MatrixView matrixView)
        {
            UltraTreeNode node;

            // Nodes[0] is the root created by Load. Before Load the collection is empty and this
            // index fails.
            if (matrixView == null)
                node = Nodes[0];
            else
                node = GetNodeByKey(matrixView.IDMatrix.ToString());
            if (node == null)
                return;

            // Clearing the selection first makes it set again, so selection handling runs even for
            // an already selected node.
            if (node.Selected)
                node.Selected = false;

            node.Selected = true;
            // ActiveNode is assigned only when it differs, to avoid a redundant activation.
            if (ActiveNode != node)
                ActiveNode = node;
            node.BringIntoView();
        }
        /// <summary>
        /// Get type of the node 
        /// </summary>
        /// <param name="node">UltraTreeNode</param>
        /// <returns>Node type</returns>
        public string GetType(UltraTreeNode node)
        {
            if (node == null)
                throw new ArgumentNullException("node");

            if (!node.HasNodes)
                return "Matrix";
                
            return "Matrix";
        }
        /// <summary>
        /// Get matrix list from node
        /// </summary>
        /// <param name="node">UltraTreeNode</param>
        /// <returns>Matrix view list</returns>
        public List<MatrixView> GetMatrixList(UltraTreeNode node)
        {
            if (node == null)
                throw new ArgumentNullException("node");

            var matrixViewList = new List<MatrixView>();
            // A node with children yields its tagged children, and a leaf yields its own view. The
            // untagged root itself is never added. For example, a root with three views gives
            // three items, a single view node gives one, and a root with no views gives an empty
            // list.
            if (node.HasNodes)
            {
                foreach (UltraTreeNode childNode in node.Nodes)
                {
                    if (childNode.Tag is MatrixView)
                        matrixViewList.Add((MatrixView)childNode.Tag);
                }
            }
            else
            {
                if (node.Tag is MatrixView)
                    matrixViewList.Add((MatrixView)node.Tag);
            }
            return matrixViewList;
        }

        /// <summary>
        /// Update single node
        /// </summary>
        /// <param name="matrixView">MatrixView</param>
        public void UpdateNode(MatrixView matrixView)
        {
            if (matrixView == null)
                throw new ArgumentNullException("matrixView");

            // Throws if no node carries this view's IDMatrix key.
            GetNodeByKey(matrixView.IDMatrix.ToString()).Text = matrixView.Name;
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
