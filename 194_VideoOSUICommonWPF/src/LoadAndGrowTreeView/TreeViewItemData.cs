using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace VideoOS.UI.Common.WPF.LoadAndGrowTreeView
{
    /// <summary>
    /// One node of a <see cref="LoadAndGrowTreeView"/>: what it stands for (<see cref="Identifier"/>), its
    /// text, its parent and its children. A node that may have children and has not been expanded yet
    /// holds one empty placeholder child, so the tree shows it as expandable; its real children are
    /// loaded when it is first expanded.
    /// </summary>
    public class TreeViewItemData : DependencyObject, INotifyPropertyChanged
    {
        private bool _isSelected;
        private bool _isExpanded;
        private bool _isChecked;
        private bool _canBeChecked;

        public TreeViewItemData(object identifier, string header, bool hasPossibleSubitems, TreeViewItemData parent)
        {
            Identifier = identifier;
            Header = header;
            Parent = parent;
            Children = new ObservableCollection<TreeViewItemData>();
            if (hasPossibleSubitems)
            {
                Children.Add(new TreeViewItemData(null, string.Empty, false, this));
            }

            ChildrenLoaded = !hasPossibleSubitems;
        }

        /// <summary>
        /// A top-level node.
        /// </summary>
        public TreeViewItemData(object identifier, string header, bool hasPossibleSubitems)
            : this(identifier, header, hasPossibleSubitems, null)
        {
        }

        /// <summary>
        /// A node whose container the tree names by <paramref name="automationId"/> for UI automation.
        /// </summary>
        public TreeViewItemData(object identifier, object header, bool hasPossibleSubitems, TreeViewItemData parent, string automationId)
            : this(identifier, header, hasPossibleSubitems, parent)
        {
            AutomationId = automationId;
        }

        /// <summary>
        /// A node whose header is given as an object; it shows as its text.
        /// </summary>
        public TreeViewItemData(object identifier, object header, bool hasPossibleSubitems, TreeViewItemData parent)
            : this(identifier, header?.ToString(), hasPossibleSubitems, parent)
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public object Identifier { get; }

        private string _header;

        /// <summary>
        /// The node's text; a rename sets it and the tree shows the new text.
        /// </summary>
        public string Header
        {
            get => _header;
            set
            {
                _header = value;
                NotifyPropertyChanged(nameof(Header));
            }
        }

        public string AutomationId { get; }

        /// <summary>
        /// The menu that the tree's owner opens for this node (null: none).
        /// </summary>
        public System.Windows.Controls.ContextMenu ContextMenu { get; set; }

        public TreeViewItemData Parent { get; }

        public ObservableCollection<TreeViewItemData> Children { get; }

        /// <summary>
        /// The children as a list, under the name the client's panels (240) read them by.
        /// </summary>
        public System.Collections.Generic.List<TreeViewItemData> SubItems => new System.Collections.Generic.List<TreeViewItemData>(Children);

        /// <summary>
        /// Whether the real children have replaced the placeholder.
        /// </summary>
        public bool ChildrenLoaded { get; private set; }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetField(ref _isSelected, value);
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetField(ref _isExpanded, value);
        }

        /// <summary>
        /// Whether the node is checked; a tree with check boxes binds it. Subclasses may keep their own state.
        /// </summary>
        public virtual bool IsChecked
        {
            get => _isChecked;
            set => SetField(ref _isChecked, value);
        }

        public virtual bool CanBeChecked
        {
            get => _canBeChecked;
            protected set => SetField(ref _canBeChecked, value);
        }

        /// <summary>
        /// Replaces the children, placeholder included, by <paramref name="children"/>.
        /// </summary>
        public void SetChildren(System.Collections.Generic.IEnumerable<TreeViewItemData> children)
        {
            Children.Clear();
            foreach (var child in children)
            {
                Children.Add(child);
            }

            ChildrenLoaded = true;
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void SetField(ref bool field, bool value, [CallerMemberName] string propertyName = "")
        {
            if (field == value)
            {
                return;
            }

            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
