// Stand-in for Infragistics.Win.UltraWinTree.UltraTreeNode: a node of an UltraTree, shown as a
// Windows Forms tree node. Its Nodes hold every child, hidden ones included; only the visible
// children stand in the tree view. Key is the node's name, LeftImages[0] its icon.
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    public class UltraTreeNode : TreeNode, System.IDisposable
    {
        private bool _visible = true;
        private Override _override;
        private TreeNode _placeholder;
        private bool _expandChecked;
        private bool _enabled = true;

        public UltraTreeNode()
        {
            Nodes = new TreeNodesCollection(this);
            LeftImages = new NodeImages(this);
        }

        /// <summary>A node read back from serialized form.</summary>
        protected UltraTreeNode(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            Nodes = new TreeNodesCollection(this);
            LeftImages = new NodeImages(this);
        }

        public UltraTreeNode(string key) : this(key, null)
        {
        }

        public UltraTreeNode(string key, string text) : this()
        {
            Name = key;
            Text = text;
        }

        public string Key
        {
            get { return Name; }
            set { Name = value; }
        }

        public new TreeNodesCollection Nodes { get; }

        /// <summary>A new text or tag moves the node to where the sort places it.</summary>
        public new string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                ParentCollection?.Reposition(this);
            }
        }

        public new object Tag
        {
            get { return base.Tag; }
            set
            {
                base.Tag = value;
                ParentCollection?.Reposition(this);
            }
        }

        /// <summary>The collection that holds this node.</summary>
        internal TreeNodesCollection ParentCollection { get; set; }

        public new UltraTreeNode Parent => ParentCollection?.ParentNode;

        public UltraTree Control => TreeView as UltraTree ?? ParentCollection?.Tree;

        public bool HasNodes => Nodes.Count > 0;

        public new int Level => Parent == null ? 0 : Parent.Level + 1;

        public NodeImages LeftImages { get; }

        public Override Override
        {
            get
            {
                if (_override == null)
                    Override = new Override();
                return _override;
            }
            set
            {
                _override = value ?? new Override();
                _override.Changed = setting =>
                {
                    if (setting == nameof(Override.Sort))
                        Nodes.Sort();
                    else
                        UpdatePlaceholder();
                };
                _override.NodeAppearance.PropertyChanged += (sender, e) => ApplyImage();
                _override.ApplyAll();
                ApplyImage();
            }
        }

        /// <summary>The node's own override, when it has one.</summary>
        internal Override OwnOverride => _override;

        /// <summary>A disabled node is greyed and cannot be selected.</summary>
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                ForeColor = value ? System.Drawing.Color.Empty : System.Drawing.SystemColors.GrayText;
            }
        }

        /// <summary>The object that the node shows.</summary>
        public object DataKey { get; set; }

        public string ForceApplyResources { get; set; }

        /// <summary>Moves the node to the end of another collection.</summary>
        public void Reposition(TreeNodesCollection nodes)
        {
            nodes.Add(this);
        }

        /// <summary>Moves the node into a collection at the index.</summary>
        public void Reposition(TreeNodesCollection nodes, int index)
        {
            nodes.Insert(index, this);
        }

        /// <summary>The node's own editor when it uses one; else null.</summary>
        public object EditorResolved => _override != null && _override.UseEditor == DefaultableBoolean.True ? _override.Editor : null;

        /// <summary>The width of the node's text.</summary>
        /// <summary>The size of the image the node shows (empty without one).</summary>
        public Size ImageSizeResolved
        {
            get
            {
                object image = LeftImages.Count > 0 ? LeftImages[0] : _override?.NodeAppearance.Image;
                if (image is Image)
                    return ((Image)image).Size;
                if (image is int && Control?.ImageList != null)
                    return Control.ImageList.ImageSize;
                return Size.Empty;
            }
        }

        public int TextWidth => TextRenderer.MeasureText(Text ?? string.Empty, NodeFont ?? TreeView?.Font ?? System.Windows.Forms.Control.DefaultFont).Width;

        public NodeStyle NodeStyleResolved
        {
            get
            {
                if (_override != null && _override.NodeStyle != NodeStyle.Default)
                    return _override.NodeStyle;
                return ParentCollection?.OverrideResolved(o => o.NodeStyle, NodeStyle.Default) ?? NodeStyle.Default;
            }
        }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible == value)
                    return;
                _visible = value;
                ParentCollection?.Show(this);
            }
        }

        public bool Expanded
        {
            get { return IsExpanded; }
            set
            {
                if (value)
                    Expand();
                else
                    Collapse();
            }
        }

        public bool Selected
        {
            get { return Control != null && Control.SelectedNodes.Contains(this); }
            set { Control?.SetSelected(this, value); }
        }

        public CheckState CheckedState
        {
            get { return Checked ? CheckState.Checked : CheckState.Unchecked; }
            set { Checked = value == CheckState.Checked; }
        }

        public TreeNodeUIElement UIElement => new TreeNodeUIElement(this);

        public new UltraTreeNode NextVisibleNode => base.NextVisibleNode as UltraTreeNode;

        public new UltraTreeNode PrevVisibleNode => base.PrevVisibleNode as UltraTreeNode;

        public UltraTreeNode GetSibling(NodePosition position)
        {
            if (ParentCollection == null)
                return null;
            int index = ParentCollection.IndexOf(this);
            switch (position)
            {
                case NodePosition.First:
                    return ParentCollection[0];
                case NodePosition.Last:
                    return ParentCollection[ParentCollection.Count - 1];
                case NodePosition.Previous:
                    return index > 0 ? ParentCollection[index - 1] : null;
                default:
                    return index + 1 < ParentCollection.Count ? ParentCollection[index + 1] : null;
            }
        }

        public void BringIntoView()
        {
            EnsureVisible();
        }

        /// <summary>Scrolls the node into view, with its shown children when asked.</summary>
        public void BringIntoView(bool includeChildren)
        {
            if (includeChildren && IsExpanded && base.Nodes.Count > 0)
                base.Nodes[base.Nodes.Count - 1].EnsureVisible();
            EnsureVisible();
        }

        public new void Remove()
        {
            ParentCollection?.Remove(this);
        }

        public void Dispose()
        {
            Remove();
        }

        /// <summary>
        /// A node without children that shows its expansion indicator until it is first expanded
        /// (CheckOnExpand: its children are loaded then) holds an empty tree node that gives it one.
        /// </summary>
        internal void UpdatePlaceholder()
        {
            ShowExpansionIndicator indicator = _override != null && _override.ShowExpansionIndicator != ShowExpansionIndicator.Default
                ? _override.ShowExpansionIndicator
                : ParentCollection?.OverrideResolved(o => o.ShowExpansionIndicator, ShowExpansionIndicator.Default) ?? ShowExpansionIndicator.Default;
            bool wanted = Nodes.Count == 0 && (indicator == ShowExpansionIndicator.Always || (indicator == ShowExpansionIndicator.CheckOnExpand && !_expandChecked));
            if (wanted && _placeholder == null)
            {
                _placeholder = new TreeNode();
                base.Nodes.Add(_placeholder);
            }
            else if (!wanted && _placeholder != null)
            {
                _placeholder.Remove();
                _placeholder = null;
            }
        }

        /// <summary>After its first expansion a CheckOnExpand node shows an indicator only with children.</summary>
        internal void ExpandChecked()
        {
            _expandChecked = true;
            UpdatePlaceholder();
        }

        /// <summary>Shows the first left image (an Image or an index of the tree's ImageList).</summary>
        internal void ApplyImage()
        {
            object image = LeftImages.Count > 0 ? LeftImages[0] : _override?.NodeAppearance.Image ?? Control?.NodeLevelOverrides.Find(Level)?.NodeAppearance.Image;
            UltraTree tree = Control;
            if (image is int)
            {
                ImageIndex = SelectedImageIndex = (int)image;
            }
            else if (image is Image && tree != null)
            {
                string key = tree.ImageKeyOf((Image)image);
                ImageKey = SelectedImageKey = key;
            }
        }
    }

    /// <summary>The images at the left of a node's text.</summary>
    public class NodeImages : Collection<object>
    {
        private readonly UltraTreeNode _node;

        internal NodeImages(UltraTreeNode node)
        {
            _node = node;
        }

        public new object this[int index]
        {
            get { return base[index]; }
            set
            {
                while (Count <= index)
                    Add(null);
                base[index] = value;
            }
        }

        protected override void InsertItem(int index, object item)
        {
            base.InsertItem(index, item);
            _node.ApplyImage();
        }

        protected override void SetItem(int index, object item)
        {
            base.SetItem(index, item);
            _node.ApplyImage();
        }
    }

    public enum NodePosition
    {
        First,
        Last,
        Next,
        Previous
    }
}
