using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.Application.DRARIVEL;
using VideoOS.RemoteClient.Groups.ViewModels;
using VideoOS.RemoteClient.UI.Common.WPF.Controllers.LoggedInState;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;


namespace VideoOS.RemoteClient.Application.UI.Common.ViewTree
{
    /// <summary>
    /// The combined view model for the tree view system.
    /// </summary>
    public class TreeViewModel : ViewModelBase
    {
        private readonly IList<TreeNodeBase> _rootItems;
        private readonly ITreeNodeFactory _nodeFactory;
        private TreeNodeBase _selectedNode;

        /// <summary>
        /// Fires when <see cref="SelectedNode"/> changes.
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged = delegate { };

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeViewModel"/> class.
        /// </summary>
        /// <param name="nodeFactory">The node factory.</param>
        public TreeViewModel(ITreeNodeFactory nodeFactory)
        {
            _nodeFactory = nodeFactory;
            // OfType removes the null root nodes the factory can return.
            _rootItems = new List<TreeNodeBase>(_nodeFactory.CreateRootNodes(this).OfType<TreeNodeBase>());
        }

        /// <summary>
        /// Gets the root items.
        /// </summary>
        /// <value>
        /// The root items.
        /// </value>
        public IList<TreeNodeBase> RootItems
        {
            get { return _rootItems; }
        }

        /// <summary>
        /// Gets the selected node.
        /// </summary>
        /// <value>
        /// The selected node.
        /// </value>
        public TreeNodeBase SelectedNode
        {
            get { return _selectedNode; }

            set
            {
                // Select in tree
                var oldSelectedNode = SelectedNode;
                if (SetProperty(ref _selectedNode, value))
                {
                    if (SelectedNode != null)
                    {
                        // This re-enters NotifyIsSelectedChanged. Setting SelectedNode to the same
                        // node is no change, so it stops there.
                        SelectedNode.IsSelected = true;
                    }
                    if (oldSelectedNode != null)
                    {
                        // Clearing the old node re-enters NotifyIsSelectedChanged. SelectedNode is
                        // no longer that node, so the new selection is kept.
                        oldSelectedNode.IsSelected = false;
                    }

                    OnSelectionChanged(_selectedNode, oldSelectedNode);
                }
            }
        }

        /// <summary>
        /// Called when the selection has changed.
        /// </summary>
        /// <param name="newNode">The new node.</param>
        /// <param name="oldNode">The old node.</param>
        protected virtual void OnSelectionChanged(TreeNodeBase newNode, TreeNodeBase oldNode)
        {
            // The event starts with an empty handler, so it is never null here.
            SelectionChanged(this, new SelectionChangedEventArgs(newNode, oldNode));
        }

        internal void NotifyIsSelectedChanged(TreeNodeBase node)
        {
            if (node.IsSelected)
            {
                SelectedNode = node;
            }
            else
            {
                // Only clears when this node is the selection. A late deselect from a previous
                // node cannot wipe a newer selection.
                if (SelectedNode == node)
                {
                    SelectedNode = null;
                }
            }
        }
    }
}
