// Stand-in for Aga.Controls (TreeViewAdv): the model node, the view's tree node and the node check box.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Aga.Controls.Tree
{
    /// <summary>A node of a tree model; a view shows it through a <see cref="TreeNodeAdv"/>.</summary>
    public class Node
    {
    }

    /// <summary>A node as the tree view shows it: the model node it stands for, its parent and its children.</summary>
    public class TreeNodeAdv
    {
        private readonly List<TreeNodeAdv> _children = new List<TreeNodeAdv>();

        public TreeNodeAdv(object tag)
        {
            Tag = tag;
            Children = new ReadOnlyCollection<TreeNodeAdv>(_children);
        }

        public object Tag { get; }

        public TreeNodeAdv Parent { get; private set; }

        public ReadOnlyCollection<TreeNodeAdv> Children { get; }

        /// <summary>Adds a child node below this one.</summary>
        public TreeNodeAdv Add(TreeNodeAdv child)
        {
            child.Parent = this;
            _children.Add(child);
            return child;
        }
    }
}

namespace Aga.Controls.Tree.NodeControls
{
    /// <summary>The check box column of a tree view: it holds a checked state for each node, unchecked at first.</summary>
    public class NodeCheckBox
    {
        private readonly Dictionary<TreeNodeAdv, bool> _values = new Dictionary<TreeNodeAdv, bool>();

        public object GetValue(TreeNodeAdv node)
        {
            return _values.TryGetValue(node, out bool value) && value;
        }

        public void SetValue(TreeNodeAdv node, object value)
        {
            _values[node] = (bool)value;
        }
    }
}
