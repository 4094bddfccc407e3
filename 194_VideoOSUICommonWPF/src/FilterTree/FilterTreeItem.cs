using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.UI.Common.WPF.FilterTree
{
    /// <summary>
    /// A node of the filter tree: the root ("all"), a parent such as a system or an area, an item itself, or a
    /// custom entry. <see cref="FilteredItems"/> are the items that stand below it (all of them for the root).
    /// </summary>
    public class FilterTreeItem : ViewModelBase
    {
        private bool _isExpanded;
        private bool _isSelected;

        public FilterTreeItem(string title, IFilterTreeItemContent content)
        {
            Title = title;
            Content = content;
        }

        public string Title { get; }

        /// <summary>The thing this node stands for; null for the root.</summary>
        public IFilterTreeItemContent Content { get; }

        public bool IsCustomItem => Content != null && Content.IsCustomItem;

        public ObservableCollection<FilterTreeItem> Children { get; } = new ObservableCollection<FilterTreeItem>();

        public List<IFilterTreeItemContent> FilteredItems { get; } = new List<IFilterTreeItemContent>();

        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetProperty(ref _isExpanded, value);
        }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }
    }
}
