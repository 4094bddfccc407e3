// Stand-in for Infragistics.Win.UltraWinTree.UltraTree: a Windows Forms tree view whose nodes are
// UltraTreeNodes. Selection, activation, expansion and label editing go through the Infragistics
// events (BeforeSelect may cancel; OnValidateLabelEdit, which subclasses override, may cancel or
// change the text); the Override gives sorting, label editing, check boxes and the selection
// colours; the node under the mouse is reported through MouseEnterElement and MouseLeaveElement.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    public class UltraTree : TreeView, ISupportInitialize
    {
        private readonly List<UltraTreeNode> _selected = new List<UltraTreeNode>();
        private readonly Dictionary<Image, string> _imageKeys = new Dictionary<Image, string>();
        private UltraTreeNode _hotNode;
        private UltraTreeNode _activated;
        private Override _override;

        public new event BeforeNodeSelectEventHandler BeforeSelect;
        public new event AfterNodeSelectEventHandler AfterSelect;
        public event AfterNodeChangedEventHandler AfterActivate;
        /// <summary>Raised before a node is activated (selected by the user); a handler may cancel.</summary>
        public event BeforeNodeChangedEventHandler BeforeActivate;
        /// <summary>Raised when the user starts dragging the selected nodes.</summary>
        public event EventHandler SelectionDragStart;
        public new event BeforeNodeChangedEventHandler BeforeExpand;
        public new event AfterNodeChangedEventHandler AfterExpand;
        public new event AfterNodeChangedEventHandler AfterCollapse;
        public new event BeforeCheckEventHandler BeforeCheck;
        public new event AfterNodeChangedEventHandler AfterCheck;
        public new event BeforeNodeChangedEventHandler BeforeLabelEdit;
        public new event AfterNodeChangedEventHandler AfterLabelEdit;
        public event UIElementEventHandler MouseEnterElement;
        public event UIElementEventHandler MouseLeaveElement;

        public UltraTree()
        {
            _nodes = new TreeNodesCollection(this);
            _override = new Override(OnOverrideChanged);
            HideSelection = false;
        }

        /// <summary>
        /// The root nodes; setting it moves the given collection's nodes into the tree (as a designer does).
        /// </summary>
        public new TreeNodesCollection Nodes
        {
            get { return _nodes; }
            set
            {
                if (value == null || ReferenceEquals(value, _nodes))
                    return;
                UltraTreeNode[] nodes = value.ToArray();
                value.Clear();
                _nodes.Clear();
                _nodes.AddRange(nodes);
            }
        }

        private readonly TreeNodesCollection _nodes;

        public Override Override
        {
            get { return _override; }
            set
            {
                _override = value ?? new Override();
                _override.Changed = OnOverrideChanged;
                _override.ApplyAll();
            }
        }

        /// <summary>The overrides of the nodes of each level (0 the top), below their own.</summary>
        public NodeLevelOverridesCollection NodeLevelOverrides { get; } = new NodeLevelOverridesCollection();

        public UltraTreeColumnSettings ColumnSettings { get; } = new UltraTreeColumnSettings();

        /// <summary>The key under which the tree's layout would be saved.</summary>
        public string SettingsKey { get; set; }

        public Color ImageTransparentColor { get; set; }

        /// <summary>The space around a node's image (kept; the tree view draws its own).</summary>
        public int ImagePadding { get; set; }

        public Color NodeConnectorColor
        {
            get { return LineColor; }
            set { LineColor = value; }
        }

        /// <summary>Sorts every node collection again, as after the nodes' sort keys changed.</summary>
        public void RefreshSort()
        {
            Nodes.Sort();
        }

        public SelectedNodesCollection SelectedNodes => new SelectedNodesCollection(_selected);

        public UltraTreeNode ActiveNode
        {
            get { return SelectedNode as UltraTreeNode; }
            set
            {
                if (SelectedNode == value)
                    return;
                SelectedNode = value;
                Activated(value);
            }
        }

        public ScrollBounds ScrollBounds { get; set; }

        public Appearance Appearance { get; set; } = new Appearance();

        public UIElementBorderStyle DisplayStyle { get; set; }

        public UltraTreeNode GetNodeByKey(string key)
        {
            return base.Nodes.Find(key, true).OfType<UltraTreeNode>().FirstOrDefault() ?? FindHidden(Nodes, key);
        }

        public UltraTreeNode GetNodeFromPoint(Point point)
        {
            return GetNodeAt(point) as UltraTreeNode;
        }

        public UltraTreeNode GetNodeFromPoint(int x, int y)
        {
            return GetNodeFromPoint(new Point(x, y));
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        private static UltraTreeNode FindHidden(TreeNodesCollection nodes, string key)
        {
            foreach (UltraTreeNode node in nodes)
            {
                UltraTreeNode found = node.Key == key ? node : FindHidden(node.Nodes, key);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>Selects or deselects a node as a click would, through BeforeSelect and AfterSelect.</summary>
        internal void SetSelected(UltraTreeNode node, bool selected)
        {
            if (_selected.Contains(node) == selected)
                return;
            SelectType selectionType = SelectionTypeOf(node);
            List<UltraTreeNode> newSelection = selected && selectionType != SelectType.Extended && selectionType != SelectType.ExtendedAutoDrag
                ? new List<UltraTreeNode>()
                : new List<UltraTreeNode>(_selected);
            if (selected)
                newSelection.Add(node);
            else
                newSelection.Remove(node);
            if (node.TreeView == this || !selected)
                Select(newSelection, selected ? node : null);
        }

        private bool Select(List<UltraTreeNode> newSelection, UltraTreeNode active)
        {
            BeforeSelectEventArgs before = new BeforeSelectEventArgs(new SelectedNodesCollection(newSelection));
            OnBeforeSelect(before);
            if (before.Cancel)
                return false;
            _selected.Clear();
            _selected.AddRange(newSelection);
            if (active != null)
                ActiveNode = active;
            Invalidate();
            OnAfterSelect(new SelectEventArgs(new SelectedNodesCollection(newSelection)));
            return true;
        }

        /// <summary>
        /// How a node is selected: by its own override or the nearest parent's that says, else by the
        /// tree's.
        /// </summary>
        private SelectType SelectionTypeOf(UltraTreeNode node)
        {
            for (UltraTreeNode level = node; level != null; level = level.Parent)
            {
                if (level.OwnOverride != null && level.OwnOverride.SelectionType != SelectType.Default)
                    return level.OwnOverride.SelectionType;
            }
            return Override.SelectionType;
        }

        /// <summary>The tree's ImageList key of an image that a node shows.</summary>
        internal string ImageKeyOf(Image image)
        {
            string key;
            if (!_imageKeys.TryGetValue(image, out key))
            {
                if (ImageList == null)
                    ImageList = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
                key = "UltraTreeImage" + _imageKeys.Count;
                ImageList.Images.Add(key, image);
                _imageKeys.Add(image, key);
            }
            return key;
        }

        /// <summary>
        /// A click on an enabled node whose editor is an EditorWithCombo offers the editor's value
        /// list; the item chosen becomes the list's selected item (the editor's SelectionChanged)
        /// and the node's text.
        /// </summary>
        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);
            if (!(e.Node is UltraTreeNode node) || !node.Enabled || !(node.EditorResolved is EditorWithCombo editor))
                return;
            var menu = new ContextMenuStrip();
            foreach (ValueListItem item in editor.ValueList.ValueListItems)
            {
                ValueListItem chosen = item;
                menu.Items.Add(item.ToString(), null, (sender, args) =>
                {
                    editor.ValueList.SelectedItem = chosen;
                    node.Text = chosen.ToString();
                });
            }
            menu.Show(this, new Point(node.Bounds.Left, node.Bounds.Bottom));
        }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);
            SelectionDragStart?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            base.OnBeforeSelect(e);
            UltraTreeNode node = e.Node as UltraTreeNode;
            if (node != null && BeforeActivate != null)
            {
                var args = new CancelableNodeEventArgs(node);
                BeforeActivate(this, args);
                if (args.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
            }
            if (node != null && !node.Enabled)
                e.Cancel = true;
            else if (node != null && !_selected.Contains(node))
            {
                SelectType selectionType = SelectionTypeOf(node);
                bool extend = (ModifierKeys & Keys.Control) != 0 && (selectionType == SelectType.Extended || selectionType == SelectType.ExtendedAutoDrag);
                List<UltraTreeNode> newSelection = extend ? new List<UltraTreeNode>(_selected) : new List<UltraTreeNode>();
                newSelection.Add(node);
                e.Cancel = selectionType == SelectType.None || !Select(newSelection, null);
            }
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            Activated(e.Node as UltraTreeNode);
        }

        private void Activated(UltraTreeNode node)
        {
            if (node == null || node == _activated)
                return;
            _activated = node;
            OnAfterActivate(new NodeEventArgs(node));
        }

        private void OnOverrideChanged(string setting)
        {
            if (setting == nameof(Override.Sort))
                Nodes.Sort();
            else if (setting == nameof(Override.NodeStyle))
                CheckBoxes = Override.NodeStyle == NodeStyle.CheckBox || Override.NodeStyle == NodeStyle.CheckBoxTriState;
            else if (setting == nameof(Override.LabelEdit))
                LabelEdit = Override.LabelEdit == DefaultableBoolean.True;
            else
                Nodes.UpdatePlaceholders();
        }

        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            base.OnBeforeExpand(e);
            UltraTreeNode node = e.Node as UltraTreeNode;
            if (node == null)
                return;
            CancelableNodeEventArgs args = new CancelableNodeEventArgs(node);
            OnBeforeExpand(args);
            e.Cancel = args.Cancel;
            if (!e.Cancel)
                node.ExpandChecked();
        }

        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            base.OnAfterExpand(e);
            if (e.Node is UltraTreeNode)
                OnAfterExpand(new NodeEventArgs((UltraTreeNode)e.Node));
        }

        protected override void OnAfterCollapse(TreeViewEventArgs e)
        {
            base.OnAfterCollapse(e);
            if (e.Node is UltraTreeNode)
                OnAfterCollapse(new NodeEventArgs((UltraTreeNode)e.Node));
        }

        /// <summary>
        /// A node's check box has two states here: a handler that leaves the node's state as it is
        /// (Unchecked for an unchecked node) refuses the change like Cancel.
        /// </summary>
        protected override void OnBeforeCheck(TreeViewCancelEventArgs e)
        {
            base.OnBeforeCheck(e);
            if (e.Node is UltraTreeNode node && BeforeCheck != null)
            {
                var args = new BeforeCheckEventArgs(node, node.Checked ? CheckState.Unchecked : CheckState.Checked);
                BeforeCheck(this, args);
                e.Cancel |= args.Cancel || (args.NewValue == CheckState.Checked) == node.Checked;
            }
        }

        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            base.OnAfterCheck(e);
            if (e.Node is UltraTreeNode)
                OnAfterCheck(new NodeEventArgs((UltraTreeNode)e.Node));
        }

        protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
        {
            base.OnBeforeLabelEdit(e);
            CancelableNodeEventArgs args = new CancelableNodeEventArgs((UltraTreeNode)e.Node);
            OnBeforeLabelEdit(args);
            e.CancelEdit = args.Cancel;
        }

        /// <summary>The edited text goes through OnValidateLabelEdit; the node takes the text it leaves.</summary>
        protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
        {
            base.OnAfterLabelEdit(e);
            UltraTreeNode node = (UltraTreeNode)e.Node;
            e.CancelEdit = true;
            if (e.Label == null)
                return;
            ValidateLabelEditEventArgs args = new ValidateLabelEditEventArgs(node, e.Label);
            OnValidateLabelEdit(args);
            if (args.Cancel)
                return;
            node.Text = args.LabelEditText;
            OnAfterLabelEdit(new NodeEventArgs(node));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            UltraTreeNode node = GetNodeFromPoint(e.Location);
            if (node == _hotNode)
                return;
            if (_hotNode != null)
                MouseLeaveElement?.Invoke(this, new UIElementEventArgs(_hotNode.UIElement));
            _hotNode = node;
            if (node != null)
                MouseEnterElement?.Invoke(this, new UIElementEventArgs(node.UIElement));
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (_hotNode != null)
                MouseLeaveElement?.Invoke(this, new UIElementEventArgs(_hotNode.UIElement));
            _hotNode = null;
        }

        protected virtual void OnBeforeSelect(BeforeSelectEventArgs e)
        {
            BeforeSelect?.Invoke(this, e);
        }

        protected virtual void OnAfterSelect(SelectEventArgs e)
        {
            AfterSelect?.Invoke(this, e);
        }

        protected virtual void OnAfterActivate(NodeEventArgs e)
        {
            AfterActivate?.Invoke(this, e);
        }

        protected virtual void OnBeforeExpand(CancelableNodeEventArgs e)
        {
            BeforeExpand?.Invoke(this, e);
        }

        protected virtual void OnAfterExpand(NodeEventArgs e)
        {
            AfterExpand?.Invoke(this, e);
        }

        protected virtual void OnAfterCollapse(NodeEventArgs e)
        {
            AfterCollapse?.Invoke(this, e);
        }

        protected virtual void OnAfterCheck(NodeEventArgs e)
        {
            AfterCheck?.Invoke(this, e);
        }

        protected virtual void OnBeforeLabelEdit(CancelableNodeEventArgs e)
        {
            BeforeLabelEdit?.Invoke(this, e);
        }

        protected virtual void OnValidateLabelEdit(ValidateLabelEditEventArgs e)
        {
        }

        protected virtual void OnAfterLabelEdit(NodeEventArgs e)
        {
            AfterLabelEdit?.Invoke(this, e);
        }
    }

    public class NodeLevelOverridesCollection
    {
        private readonly Dictionary<int, Override> _overrides = new Dictionary<int, Override>();

        public Override this[int level]
        {
            get
            {
                Override levelOverride;
                if (!_overrides.TryGetValue(level, out levelOverride))
                    _overrides.Add(level, levelOverride = new Override());
                return levelOverride;
            }
        }

        internal Override Find(int level)
        {
            Override levelOverride;
            return _overrides.TryGetValue(level, out levelOverride) ? levelOverride : null;
        }
    }

    /// <summary>The selected nodes of a tree, in the order they were selected.</summary>
    public class SelectedNodesCollection : ReadOnlyCollection<UltraTreeNode>
    {
        internal SelectedNodesCollection(List<UltraTreeNode> nodes) : base(nodes.ToList())
        {
        }

        /// <summary>
        /// Selects the nodes, one by one as clicks would, after deselecting those selected before when
        /// clearExisting (so an empty list with clearExisting selects nothing).
        /// </summary>
        public void AddRange(IEnumerable<UltraTreeNode> nodes, bool clearExisting)
        {
            if (clearExisting)
                foreach (UltraTreeNode node in Items)
                    node.Selected = false;
            foreach (UltraTreeNode node in nodes)
                node.Selected = true;
        }
    }
}
