// Stand-in for Infragistics.Win.UltraWinTree.TreeNodesCollection: the child nodes of a tree or of a
// node, hidden ones included, in the order of their Override's sort (ascending, descending or as
// added) through the sort comparer, or by text. The visible nodes stand in the same order in the
// Windows Forms tree view below.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    public class TreeNodesCollection : IEnumerable<UltraTreeNode>
    {
        private readonly List<UltraTreeNode> _nodes = new List<UltraTreeNode>();
        private readonly UltraTree _tree;
        private Override _override;

        internal TreeNodesCollection(UltraTree tree)
        {
            _tree = tree;
        }

        internal TreeNodesCollection(UltraTreeNode parentNode)
        {
            ParentNode = parentNode;
        }

        internal UltraTreeNode ParentNode { get; }

        internal UltraTree Tree => _tree ?? ParentNode?.Control;

        private TreeNodeCollection Shown => ParentNode != null ? ((TreeNode)ParentNode).Nodes : ((TreeView)_tree).Nodes;

        public Override Override => _override ?? (_override = new Override(setting =>
        {
            if (setting == nameof(Override.Sort))
                Sort();
            else
                UpdatePlaceholders();
        }));

        public int Count => _nodes.Count;

        public UltraTreeNode this[int index] => _nodes[index];

        public UltraTreeNode this[string key] => _nodes.Find(n => n.Key == key);

        public int IndexOf(UltraTreeNode node)
        {
            return _nodes.IndexOf(node);
        }

        public bool Exists(string key)
        {
            return this[key] != null;
        }

        public UltraTreeNode Add()
        {
            return Add(null, null);
        }

        public UltraTreeNode Add(string key)
        {
            return Add(key, null);
        }

        public UltraTreeNode Add(string key, string text)
        {
            return Add(new UltraTreeNode(key, text));
        }

        /// <summary>
        /// Keys are not checked for duplicates here, while the real UltraTree requires each node's
        /// key to be unique across the tree and throws when one is added twice.
        /// </summary>
        public UltraTreeNode Add(UltraTreeNode node)
        {
            Insert(_nodes.Count, node);
            return node;
        }

        public void AddRange(UltraTreeNode[] nodes)
        {
            foreach (UltraTreeNode node in nodes)
                Add(node);
        }

        public void Insert(int index, UltraTreeNode node)
        {
            if (node == null)
                throw new ArgumentNullException(nameof(node));
            node.ParentCollection?.Remove(node);
            node.ParentCollection = this;
            _nodes.Insert(SortedIndex(node, index), node);
            Show(node);
            ParentNode?.UpdatePlaceholder();
        }

        public UltraTreeNode Insert(int index, string key, string text)
        {
            UltraTreeNode node = new UltraTreeNode(key, text);
            Insert(index, node);
            return node;
        }

        public void Remove(UltraTreeNode node)
        {
            if (!_nodes.Remove(node))
                return;
            Tree?.SetSelected(node, false);
            ((TreeNode)node).Remove();
            node.ParentCollection = null;
            ParentNode?.UpdatePlaceholder();
        }

        public void RemoveAt(int index)
        {
            Remove(_nodes[index]);
        }

        public void Clear()
        {
            foreach (UltraTreeNode node in _nodes.ToArray())
                Remove(node);
        }

        public NodeEnumerator GetEnumerator()
        {
            return new NodeEnumerator(_nodes);
        }

        IEnumerator<UltraTreeNode> IEnumerable<UltraTreeNode>.GetEnumerator()
        {
            return _nodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _nodes.GetEnumerator();
        }

        /// <summary>The first setting that is not Default from this collection up to the tree's.</summary>
        internal T OverrideResolved<T>(Func<Override, T> setting, T defaultValue)
        {
            if (_override != null && !Equals(setting(_override), defaultValue))
                return setting(_override);
            if (ParentNode?.ParentCollection != null)
                return ParentNode.ParentCollection.OverrideResolved(setting, defaultValue);
            UltraTree tree = Tree;
            return tree == null ? defaultValue : setting(tree.Override);
        }

        /// <summary>Puts the node where the sort places it after its text or tag changed.</summary>
        internal void Reposition(UltraTreeNode node)
        {
            if (OverrideResolved(o => o.Sort, SortType.Default) == SortType.Default || OverrideResolved(o => o.Sort, SortType.Default) == SortType.None)
                return;
            int index = _nodes.IndexOf(node);
            _nodes.RemoveAt(index);
            int sorted = SortedIndex(node, index);
            _nodes.Insert(sorted, node);
            if (sorted != index && node.TreeView != null)
            {
                ((TreeNode)node).Remove();
                Show(node);
            }
        }

        /// <summary>Sorts this collection and every collection below it again.</summary>
        internal void Sort()
        {
            UltraTreeNode[] nodes = _nodes.ToArray();
            _nodes.Clear();
            foreach (UltraTreeNode node in nodes)
            {
                _nodes.Insert(SortedIndex(node, _nodes.Count), node);
                node.Nodes.Sort();
            }
            for (int i = 0; i < _nodes.Count; i++)
            {
                if (_nodes[i].TreeView != null)
                    ((TreeNode)_nodes[i]).Remove();
            }
            foreach (UltraTreeNode node in _nodes)
                Show(node);
        }

        /// <summary>Shows a visible node at its place among the visible nodes, or takes a hidden one out.</summary>
        internal void Show(UltraTreeNode node)
        {
            TreeNodeCollection shown = Shown;
            if (!node.Visible)
            {
                if (node.TreeView != null || shown.Contains(node))
                    ((TreeNode)node).Remove();
                return;
            }
            if (shown.Contains(node))
                return;
            int index = 0;
            foreach (UltraTreeNode other in _nodes)
            {
                if (other == node)
                    break;
                if (other.Visible)
                    index++;
            }
            shown.Insert(index, node);
            node.ApplyImage();
            node.UpdatePlaceholder();
        }

        internal void UpdatePlaceholders()
        {
            foreach (UltraTreeNode node in _nodes)
            {
                node.UpdatePlaceholder();
                node.Nodes.UpdatePlaceholders();
            }
        }

        private int SortedIndex(UltraTreeNode node, int index)
        {
            SortType sort = OverrideResolved(o => o.Sort, SortType.Default);
            if (sort == SortType.DescendingWithHierarchy)
                sort = SortType.Descending;
            if (sort != SortType.Ascending && sort != SortType.Descending)
                return Math.Min(index, _nodes.Count);
            IComparer comparer = OverrideResolved<IComparer>(o => o.SortComparer, null) ?? new TextComparer();
            int position = 0;
            while (position < _nodes.Count)
            {
                int result = comparer.Compare(_nodes[position], node);
                if (sort == SortType.Descending)
                    result = -result;
                if (result > 0)
                    break;
                position++;
            }
            return position;
        }

        private sealed class TextComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                return string.Compare(((TreeNode)x).Text, ((TreeNode)y).Text, StringComparison.CurrentCulture);
            }
        }
    }

    /// <summary>Walks the nodes of a collection.</summary>
    public sealed class NodeEnumerator : IEnumerator<UltraTreeNode>
    {
        private readonly UltraTreeNode[] _nodes;
        private int _index = -1;

        internal NodeEnumerator(List<UltraTreeNode> nodes)
        {
            _nodes = nodes.ToArray();
        }

        public UltraTreeNode Current => _nodes[_index];

        object IEnumerator.Current => Current;

        public bool MoveNext()
        {
            return ++_index < _nodes.Length;
        }

        public void Reset()
        {
            _index = -1;
        }

        public void Dispose()
        {
        }
    }
}
