/*
 * Builds a filter tree once, in the constructor. A root node holds every item, with the given
 * top-level parents directly below it. Each item's ancestor chain hangs below those, and the items
 * themselves are leaves when includeItems is set. Every node's FilteredItems collects each item at
 * or below it. Nodes are shared by Id through one dictionary, so items with the same ancestors
 * join the same branch. SelectedItem keeps the IsSelected flag on at most one node at a time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.UI.Common.WPF.FilterTree
{
    /// <summary>
    /// Builds the filter tree: a root that holds every item, below it the top-level parents (when given), then
    /// each item's chain of parents, and the items themselves as leaves when <c>includeItems</c> is set. Custom
    /// entries follow the root's children.
    /// </summary>
    public class FilterTreeUserControlViewModel : ViewModelBase
    {
        private FilterTreeItem _selectedItem;

        public FilterTreeUserControlViewModel(
            string rootTitle,
            IEnumerable<IFilterTreeItemContent> topLevelItems,
            IEnumerable<IFilterTreeItemContent> items,
            bool includeItems,
            IEnumerable<IFilterTreeItemContent> customItems)
        {
            var root = new FilterTreeItem(rootTitle, null) { IsExpanded = true };
            // Keyed by Id across the whole tree, so a content whose Id is met again reuses the
            // first node, wherever that node sits.
            var nodes = new Dictionary<Guid, FilterTreeItem>();
            foreach (var topLevelItem in topLevelItems ?? Enumerable.Empty<IFilterTreeItemContent>())
            {
                // If two top-level entries share an Id, both go under the root, but only the later
                // one is reused by items.
                nodes[topLevelItem.Id] = new FilterTreeItem(topLevelItem.Name, topLevelItem);
                root.Children.Add(nodes[topLevelItem.Id]);
            }

            foreach (var item in items ?? Enumerable.Empty<IFilterTreeItemContent>())
            {
                // The root's FilteredItems receives every item, including items that have no
                // parents.
                root.FilteredItems.Add(item);
                var chain = new List<IFilterTreeItemContent>();
                // Walking up from the direct parent and inserting at the front puts the outermost
                // ancestor first. For an item C whose parent is B, whose parent is A, the chain is
                // A, B; with top-level parent T it becomes T, A, B; with includeItems it becomes
                // T, A, B, C.
                for (var parent = item.Parent; parent != null; parent = parent.Parent)
                    chain.Insert(0, parent);
                if (item.TopLevelParent != null)
                    chain.Insert(0, item.TopLevelParent);
                if (includeItems)
                    chain.Add(item);

                // Each step finds or creates the child and adds the item to that node's
                // FilteredItems, so every node on the path counts it.
                var node = root;
                foreach (var content in chain)
                {
                    if (!nodes.TryGetValue(content.Id, out var child))
                    {
                        child = new FilterTreeItem(content.Name, content);
                        nodes[content.Id] = child;
                        node.Children.Add(child);
                    }
                    child.FilteredItems.Add(item);
                    node = child;
                }
            }

            // Custom entries come after all built children, are not in the dictionary, and never
            // receive FilteredItems.
            foreach (var customItem in customItems ?? Enumerable.Empty<IFilterTreeItemContent>())
                root.Children.Add(new FilterTreeItem(customItem.Name, customItem));

            RootItems = new ObservableCollection<FilterTreeItem> { root };
        }

        public ObservableCollection<FilterTreeItem> RootItems { get; }

        public FilterTreeItem SelectedItem
        {
            get => _selectedItem;
            set
            {
                // Clears the old node's flag before storing the new one, so only one node stays
                // flagged.
                if (_selectedItem != null)
                    _selectedItem.IsSelected = false;
                if (SetProperty(ref _selectedItem, value) && value != null)
                    value.IsSelected = true;
            }
        }
    }
}
