/*
 * Backs the events tab. Search state is the search text, an optional cardholder id and the
 * selected filter tree item. Any change runs Search, which builds one query group from them. It
 * asks for the newest events, sorted by time descending, from offset 0. A counter ensures only the
 * latest search replaces Events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.EventServer.Communication.AccessControl.Client;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.Client;
using VideoOS.UI.Common.WPF.FilterTree;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.AccessControl.ViewModel
{
    /// <summary>
    /// The events tab: the newest access control events, narrowed by a cardholder (its id, or a
    /// text in its name) and by the doors under the node picked in the door filter tree.
    /// </summary>
    public class EventsTabViewModel : ViewModelBase
    {
        /// <summary>
        /// Only the newest 1000 matching events are shown; older ones are never fetched.
        /// </summary>
        internal const int MaxEventCount = 1000;

        private readonly ViewItemManager _viewItemManager;
        private string _searchText = string.Empty;
        private string _cardholderId;
        private FilterTreeItem _selectedFilterTreeItem;
        private int _searchNumber;

        public EventsTabViewModel(ViewItemManager viewItemManager, FilterTreeUserControlViewModel filterTree, int numberOfAccessControlSystems)
        {
            _viewItemManager = viewItemManager;
            FilterTree = filterTree;
            // A system column is shown only when there is more than one system.
            ShowSystemColumn = numberOfAccessControlSystems > 1;
        }

        public FilterTreeUserControlViewModel FilterTree { get; }

        public bool ShowSystemColumn { get; }

        public ObservableCollection<AccessControlEventLine> Events { get; } = new ObservableCollection<AccessControlEventLine>();

        public string SearchText
        {
            get => _searchText;
            set
            {
                // Typing always clears the cardholder id. After SetCardholderId("c7", "Ann"),
                // setting "Ann" again clears the id but runs no search. The list keeps showing
                // c7's events, yet the next search matches on the name.
                _cardholderId = null;
                if (SetProperty(ref _searchText, value ?? string.Empty))
                {
                    Search();
                }
            }
        }

        public FilterTreeItem SelectedFilterTreeItem
        {
            get => _selectedFilterTreeItem;
            set
            {
                if (SetProperty(ref _selectedFilterTreeItem, value))
                {
                    Search();
                }
            }
        }

        public void SetSearchFilter(string credentialHolderName)
        {
            SearchText = credentialHolderName;
        }

        /// <summary>
        /// Shows the events of one cardholder; its name stands in the search text.
        /// </summary>
        public void SetCardholderId(string cardholderId, string cardholderName)
        {
            // Writing the field directly bypasses the setter, which would clear the id and search
            // a second time. The change notification is therefore raised by hand, and a null name
            // becomes empty text.
            _searchText = cardholderName ?? string.Empty;
            OnPropertyChanged(nameof(SearchText));
            _cardholderId = cardholderId;
            Search();
        }

        /// <summary>
        /// Fills the events again; only the latest search fills them.
        /// </summary>
        public async Task Search()
        {
            int searchNumber = ++_searchNumber;
            // With no item, an item without content, or a custom item, there is no source filter.
            // Otherwise the sources are the ids of every descendant unit of the doors under the
            // item. The sequence is lazy and is enumerated in BuildSearchGroup.
            var sourceIds = _selectedFilterTreeItem?.Content == null || _selectedFilterTreeItem.IsCustomItem
                ? null
                : _selectedFilterTreeItem.FilteredItems.OfType<FilterTreeItemContent>().SelectMany(door => door.Unit.GetAllDoorDecendantUnits()).Select(unit => unit.Id);
            // Sorting by Time descending makes the first MaxEventCount results the newest.
            var orders = new SearchOrders { Orders = new[] { new SearchOrder { Direction = Direction.Descending, Target = "Time" } } };
            // Each search gets a new Guid and goes through the manager singleton.
            var result = await AccessControlManager.Instance.SearchEventsAsync(Guid.NewGuid(), BuildSearchGroup(_searchText, _cardholderId, sourceIds), orders, 0, MaxEventCount);
            // A null result leaves the previous events in place. A stale result is dropped, just
            // as in the cardholders tab.
            if (searchNumber == _searchNumber && result != null)
            {
                Events.Clear();
                foreach (var eventLine in result.AccessControlEvents)
                {
                    Events.Add(eventLine);
                }
            }
        }

        /// <summary>
        /// All of: the cardholder id (or else the text in the cardholder's name), and any one of the
        /// sources where sources are given.
        /// </summary>
        internal static SearchGroup BuildSearchGroup(string searchText, string cardholderId, IEnumerable<Guid> sourceIds)
        {
            var elements = new List<SearchElement>();
            if (!string.IsNullOrEmpty(cardholderId))
            {
                // The id takes precedence and the text is ignored: id "c7" with text "Ann" gives
                // only CardholderId equals "c7".
                elements.Add(new SearchElement { SearchOperator = SearchOperator.Equals, SearchTarget = "CardholderId", SearchValue = cardholderId });
            }
            else if (!string.IsNullOrEmpty(searchText))
            {
                elements.Add(new SearchElement { SearchOperator = SearchOperator.Contains, SearchTarget = "CardholderName", SearchValue = searchText });
            }

            var groups = new List<SearchGroup>();
            if (sourceIds != null)
            {
                // Text "Ann" with sources A and B gives CardholderName contains "Ann" AND
                // (SourceId = A OR SourceId = B).
                groups.Add(new SearchGroup
                {
                    GroupOperator = LogicalOperator.Or,
                    SearchElements = sourceIds.Select(id => new SearchElement { SearchOperator = SearchOperator.Equals, SearchTarget = "SourceId", SearchValue = id.ToString() }).ToArray()
                });
            }

            // With no id, no text and null sources, the group has no elements and no subgroups.
            return new SearchGroup { GroupOperator = LogicalOperator.And, SearchElements = elements.ToArray(), SearchGroups = groups.ToArray() };
        }
    }
}
