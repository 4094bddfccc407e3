using System.Windows;

using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;

namespace VideoOS.RemoteClient.Application.UI.Common.SelectionTree
{
    /// <summary>
    /// Represents a data item (model) in a selection tree. Contains methods and properties required to
    /// manage end extend the base class.
    /// </summary>
    class SelectionTreeViewItemData : TreeViewItemData
    {
        private bool _isChecked;
        private bool _canBeChecked;

        /// <summary>
        /// This is a plain auto property, so changing it raises no property change notification.
        /// </summary>
        public bool IsEnabled { get; set; }

        public override bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                // Notification happens only on a real change, so setting the same value raises no
                // event.
                if (_isChecked != value)
                {
                    _isChecked = value;
                    NotifyPropertyChanged("IsChecked");
                }
            }
        }

        public override bool CanBeChecked
        {
            get { return _canBeChecked; }
            // The setter is protected, so outside code sets this only through the constructor.
            protected set
            {
                if (_canBeChecked != value)
                {
                    _canBeChecked = value;
                    NotifyPropertyChanged("CanBeChecked");
                }
            }
        }

        internal SelectionTreeViewItemData(object identifier, string header, bool hasPossibleSubItems, TreeViewItemData parent, bool canBeChecked, bool isEnabled)
            : base(identifier, header, hasPossibleSubItems, parent)
        {
            // The field is assigned directly, so construction raises no CanBeChecked notification.
            _canBeChecked = canBeChecked;
            IsEnabled = isEnabled;
        }
    }

    /// <summary>
    /// Represents a data item (model) in a selection tree that contains a view layout.
    /// </summary>
    class SelectionTreeViewWindowData : SelectionTreeViewItemData
    {
        /// <summary>
        /// This is null until assigned after construction.
        /// </summary>
        public View DisplayedView { get; set; }

        internal SelectionTreeViewWindowData(object identifier, string header, bool hasPossibleSubItems, TreeViewItemData parent, bool canBeChecked, bool isEnabled)
            : base(identifier, header, hasPossibleSubItems, parent, canBeChecked, isEnabled)
        {

        }
    }
}
