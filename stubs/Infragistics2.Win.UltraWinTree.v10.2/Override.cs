// Stand-in for Infragistics.Win.UltraWinTree.Override: settings of a tree, of a node collection or of
// a node; a setting left at Default takes the one above it. A change is handed to the owner, which
// sorts its nodes again, or shows check boxes, label editing and expansion indicators. A node's
// editor (UseEditor, Editor) is offered when the node is clicked.
using System;
using System.Collections;

namespace Infragistics.Win.UltraWinTree
{
    public class Override
    {
        private SortType _sort;
        private IComparer _sortComparer;
        private ShowExpansionIndicator _showExpansionIndicator;
        private NodeStyle _nodeStyle;
        private DefaultableBoolean _labelEdit;

        public Override()
        {
        }

        internal Override(Action<string> changed)
        {
            Changed = changed;
        }

        /// <summary>The owner's handling of a changed setting.</summary>
        internal Action<string> Changed { get; set; }

        /// <summary>Hands every setting to the owner, as when the override is assigned to it.</summary>
        internal void ApplyAll()
        {
            Changed?.Invoke(nameof(Sort));
            Changed?.Invoke(nameof(NodeStyle));
            Changed?.Invoke(nameof(LabelEdit));
            Changed?.Invoke(nameof(ShowExpansionIndicator));
        }

        public Appearance NodeAppearance { get; set; } = new Appearance();

        public Appearance SelectedNodeAppearance { get; set; } = new Appearance();

        public Appearance ExpandedNodeAppearance { get; set; } = new Appearance();

        public NodeDoubleClickAction NodeDoubleClickAction { get; set; }

        public SelectType SelectionType { get; set; }

        public SortType Sort
        {
            get { return _sort; }
            set { Set(ref _sort, value, nameof(Sort)); }
        }

        public IComparer SortComparer
        {
            get { return _sortComparer; }
            set { Set(ref _sortComparer, value, nameof(Sort)); }
        }

        public ShowExpansionIndicator ShowExpansionIndicator
        {
            get { return _showExpansionIndicator; }
            set { Set(ref _showExpansionIndicator, value, nameof(ShowExpansionIndicator)); }
        }

        public NodeStyle NodeStyle
        {
            get { return _nodeStyle; }
            set { Set(ref _nodeStyle, value, nameof(NodeStyle)); }
        }

        public DefaultableBoolean LabelEdit
        {
            get { return _labelEdit; }
            set { Set(ref _labelEdit, value, nameof(LabelEdit)); }
        }

        /// <summary>Whether the node's value is edited through Editor (on a click of the node).</summary>
        public DefaultableBoolean UseEditor { get; set; }

        public ShowEditorButtons ShowEditorButtons { get; set; }

        /// <summary>The node's editor: an EditorWithCombo offers its value list on a click of the node.</summary>
        public object Editor { get; set; }

        public DefaultableBoolean ReserveCheckBoxSpace { get; set; }

        /// <summary>Releases nothing: the settings hold no resources.</summary>
        public void Dispose()
        {
        }

        public void ResetSort()
        {
            _sortComparer = null;
            Sort = SortType.Default;
        }

        private void Set<T>(ref T field, T value, string name)
        {
            field = value;
            Changed?.Invoke(name);
        }
    }

    /// <summary>The columns of a tree shown as a grid; the trees here show none.</summary>
    public class UltraTreeColumnSet
    {
    }

    public class UltraTreeColumnSettings
    {
        public UltraTreeColumnSet RootColumnSet { get; set; }
    }

    public enum SortType
    {
        Default,
        None,
        Ascending,
        Descending,
        /// <summary>Descending on every level below too (as each level resolves its parents' override).</summary>
        DescendingWithHierarchy,
        /// <summary>In the order the nodes were added (not sorted).</summary>
        DisplayOrder
    }

    public enum ShowEditorButtons
    {
        Default,
        Always,
        ForSelectedNodeOnly,
        Never
    }

    public enum ShowExpansionIndicator
    {
        Default,
        Always,
        Never,
        CheckOnDisplay,
        CheckOnExpand
    }

    public enum NodeDoubleClickAction
    {
        Default,
        None,
        ToggleExpansion
    }

    public enum NodeStyle
    {
        Default,
        Standard,
        CheckBox,
        /// <summary>A check box with a third, indeterminate state (shown as a check box here).</summary>
        CheckBoxTriState,
        /// <summary>No check box: the node only expands.</summary>
        ExpandOnly
    }

    public enum SelectType
    {
        Default,
        None,
        Single,
        SingleAutoDrag,
        Extended,
        ExtendedAutoDrag
    }

    public enum ScrollBounds
    {
        ScrollToLastItem,
        ScrollToFill,
        None,
        Default,
        NearItem
    }
}
