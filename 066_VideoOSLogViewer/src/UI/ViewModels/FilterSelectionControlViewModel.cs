/*
 * Drives one filter dropdown: a list of candidate values (FilterItems), each with a selected flag
 * and a visibility, kept in step with a Filters collection, supplied by the caller, that holds
 * applied filters of every type. Ticking or unticking an item starts a 500 ms wait that restarts
 * on each further change. When the wait runs out, Apply adds or removes this type's entries in
 * Filters and then runs the caller's apply command. Search text and the applied-only toggle only
 * decide which items are visible, never what is selected. Dispose detaches the item handlers so
 * later changes no longer reach Apply.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using VideoOS.LogServer.Communication.LogReaderServiceReference;
using VideoOS.LogViewer.Resources;
using VideoOS.LogViewer.UI.Models;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.LogViewer.UI.ViewModels
{
    internal class FilterSelectionControlViewModel : ViewModelBase, ITooltipBehavior, IDisposable
    {
        private readonly FilterType _filterType;
        private string _title;
        private bool _isTooltipEnabled;

        /// <summary>
        /// Maps each listed filter type to its localized title; a type missing from this table
        /// makes the constructor's lookup throw KeyNotFoundException.
        /// </summary>
        private Dictionary<FilterType, string> _filterTypeTitleMapping = new Dictionary<FilterType, string>
        {
            { FilterType.Category, Strings.CategoryFilterTitle },
            { FilterType.EventType, Strings.EventTypeFilterTitle },
            { FilterType.LogLevel, Strings.LogLevelFilterTitle },
            { FilterType.RuleName, Strings.RuleNameFilterTitle },
            { FilterType.ServiceName, Strings.ServiceNameFilterTitle },
            { FilterType.SourceName, Strings.SourceNameFilterTitle },
            { FilterType.SourceType, Strings.SourceTypeFilterTitle },
            { FilterType.User, Strings.UserFilterTitle },
            { FilterType.UserLocation, Strings.UserLocationFilterTitle },
            { FilterType.PermissionType, Strings.PermissionTypeFilterTitle}
        };

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                SetProperty(ref _title, value);
            }
        }

        public bool IsTooltipEnabled
        {
            get
            {
                return _isTooltipEnabled;
            }
            set
            {
                SetProperty(ref _isTooltipEnabled, value);
            }
        }

        private string _searchText;
        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                if (SetProperty(ref _searchText, value))
                {
                    IsClearSearchVisible = !string.IsNullOrEmpty(_searchText);

                    // An item stays visible only if its display text contains the search text,
                    // ignoring case under the current culture, and, in applied-only mode, it is
                    // also selected; an empty search matches every item because IndexOf returns 0
                    // for it.
                    FilterItems.ForEach(fi =>
                    {
                        fi.Visibility =
                            fi.DisplayValue.IndexOf(_searchText, StringComparison.CurrentCultureIgnoreCase) >= 0
                            && (!IsDisplayingAppliedFiltersOnly || fi.IsSelected)
                            ? Visibility.Visible
                            : Visibility.Collapsed;
                    });
                }
            }
        }

        private bool _isClearSearchVisible;
        public bool IsClearSearchVisible
        {
            get
            {
                return _isClearSearchVisible;
            }
            set
            {
                SetProperty(ref _isClearSearchVisible, value);
            }
        }

        private IReadOnlyList<FilterItem> _filterItems;
        public IReadOnlyList<FilterItem> FilterItems
        {
            get
            {
                return _filterItems;
            }
            set
            {
                // Handlers come off the old items before the swap so that changes on a discarded
                // list no longer start Apply.
                _filterItems?.ForEach(fi => fi.PropertyChanged -= FilterItem_PropertyChanged);

                if (SetProperty(ref _filterItems, value))
                {
                    // Each new item's IsSelected changes now flow to FilterItem_PropertyChanged,
                    // the debounced route into Apply.
                    _filterItems.ForEach(fi => fi.PropertyChanged += FilterItem_PropertyChanged);
                }
            }
        }

        private IAsyncCommand _applyFiltersCommand;
        public IAsyncCommand ApplyFiltersCommand
        {
            get
            {
                return _applyFiltersCommand;
            }
            set
            {
                SetProperty(ref _applyFiltersCommand, value);
            }
        }

        private IAsyncCommand _loadFilterValuesCommand;
        public IAsyncCommand LoadFilterValuesCommand
        {
            get
            {
                return _loadFilterValuesCommand;
            }
            set
            {
                SetProperty(ref _loadFilterValuesCommand, value);
            }
        }

        public int NumberOfAppliedFilters
        {
            get
            {
                // Counts selected items, not entries in Filters, and is 0 with no list; being
                // computed, it raises no notification itself, so Apply announces it explicitly.
                return FilterItems?.Count(fi => fi.IsSelected) ?? 0;
            }
        }

        private int _numberOfDisplayedTags;
        public int NumberOfDisplayedTags
        {
            get
            {
                return _numberOfDisplayedTags;
            }
            set
            {
                SetProperty(ref _numberOfDisplayedTags, value);
            }
        }

        private int _numberOfHiddenTags;
        public int NumberOfHiddenTags
        {
            get
            {
                return _numberOfHiddenTags;
            }
            set
            {
                SetProperty(ref _numberOfHiddenTags, value);
            }
        }

        private bool _isDisplayingAppliedFiltersOnly;
        public bool IsDisplayingAppliedFiltersOnly
        {
            get
            {
                return _isDisplayingAppliedFiltersOnly;
            }
            set
            {
                SetProperty(ref _isDisplayingAppliedFiltersOnly, value);
            }
        }

        public ObservableCollection<Filter> Filters { get; }

        public IAsyncCommand ApplyCommand { get; }

        public ICommand ClearFilterCommand { get; }

        public ICommand ClearFiltersCommand { get; }

        public ICommand ToggleDisplayAppliedFiltersOnlyCommand { get; }

        public ICommand ClearSearchCommand { get; }

        public FilterSelectionControlViewModel(
            FilterType filterType,
            IAsyncCommand applyFiltersCommand,
            IAsyncCommand loadFilterValuesCommand,
            ObservableCollection<Filter> filters)
            : this(filterType, applyFiltersCommand, filters)
        {
            // Variant for dropdowns whose values are loaded on demand; the three-argument form
            // leaves LoadFilterValuesCommand null.
            LoadFilterValuesCommand = loadFilterValuesCommand
                ?? throw new ArgumentNullException("loadFilterValuesCommand");
        }

        public FilterSelectionControlViewModel(
            FilterType filterType,
            IAsyncCommand applyFiltersCommand,
            ObservableCollection<Filter> filters)
        {
            _filterType = filterType;
            Title = _filterTypeTitleMapping[_filterType];

            ApplyFiltersCommand = applyFiltersCommand
                ?? throw new ArgumentNullException("applyFiltersCommand");

            Filters = filters ?? throw new ArgumentNullException("filters");

            IsDisplayingAppliedFiltersOnly = false;

            ApplyCommand = new AsyncDelegateCommand(_ => Apply());
            ClearFilterCommand = new DelegateCommand(filter => ClearFilter(filter));
            ClearFiltersCommand = new DelegateCommand(_ => ClearFilters());
            ToggleDisplayAppliedFiltersOnlyCommand = new DelegateCommand(_ => ToggleDisplayAppliedFiltersOnly());
            ClearSearchCommand = new DelegateCommand(_ => ClearSearch());
        }

        /// <summary>
        /// Clears the search and sets every item visible directly, whatever the SearchText setter
        /// recomputed, then leaves applied-only mode; selections are kept.
        /// </summary>
        public void ResetSelection()
        {
            ClearSearch();
            FilterItems.ForEach(fi => fi.Visibility = Visibility.Visible);
            IsDisplayingAppliedFiltersOnly = false;
        }

        private async Task Apply()
        {
            // Having every item selected is treated as having none: all of this type's entries are
            // removed, so the type does not narrow the results. An empty item list also counts as
            // all selected, and the loop then does nothing.
            var deselectAll = FilterItems.All(fi => fi.IsSelected);

            // Example with items A, B, C where A and B are selected and Filters holds C: A and B
            // are added and C is removed; with all three selected, any of A, B and C present in
            // Filters are removed.
            foreach (var filter in FilterItems)
            {
                var filterFromList = Filters.FirstOrDefault(i =>
                    i.FilterType == _filterType && i.Value == filter.Value);

                if (!deselectAll && filter.IsSelected)
                {
                    if (filterFromList == null)
                    {
                        Filters.Add(new Filter { FilterType = _filterType, Value = filter.Value });
                    }
                }
                else if (filterFromList != null)
                {
                    Filters.Remove(filterFromList);
                }
            }

            // The count is announced before the tag check below reads it.
            OnPropertyChanged(nameof(NumberOfAppliedFilters));

            // The number of applied filters may change during this period and break the
            // calculation of NumberOfHiddenTags, so we perform a post-assignment check
            // to fix that there.
            if (NumberOfHiddenTags + NumberOfDisplayedTags != NumberOfAppliedFilters)
            {
                // Example: 3 tags displayed, 1 hidden and 6 applied now gives a sum of 4, which
                // differs, so hidden becomes 6 - 3 = 3.
                NumberOfHiddenTags = NumberOfAppliedFilters - NumberOfDisplayedTags;
            }

            // Runs only after Filters is up to date, so the caller's command sees this type's new
            // entries.
            await ApplyFiltersCommand.ExecuteAsync(null);
        }

        private void ClearFilter(object filter)
        {
            // The command parameter must be a FilterItem; other objects fail the cast.
            var filterItem = (FilterItem)filter;

            var filterFromList = Filters.SingleOrDefault(f => f.Value == filterItem.Value && f.FilterType == _filterType);

            // If we've deselected a category, but other categories are still selected
            if (filterFromList == null)
            {
                // Example: A, B and C all selected leaves no entry for this type in Filters;
                // clearing A adds B and C, so the remaining selection is stated explicitly.
                FilterItems.Except(new[] { filterItem }).ForEach(i =>
                {
                    Filters.Add(new Filter { FilterType = _filterType, Value = i.Value });
                });
            }
            else
            {
                Filters.Remove(filterFromList);
            }

            // Unticking raises the IsSelected change, which starts the debounced Apply and brings
            // Filters in line with the items.
            filterItem.IsSelected = false;
        }

        private void ClearFilters()
        {
            // Each deselection fires its own change event, but the debounce merges them into one
            // Apply about 500 ms after the last.
            FilterItems.ForEach(fi =>
            {
                fi.IsSelected = false;
                fi.Visibility = Visibility.Visible;
            });

            IsDisplayingAppliedFiltersOnly = false;
        }

        private void ToggleDisplayAppliedFiltersOnly()
        {
            FilterItems.ForEach(fi =>
            {
                // Reads the flag before it flips below: leaving applied-only mode (flag true)
                // shows every search match, entering it (flag false) shows only selected matches.
                // A null search text counts as empty and matches everything.
                fi.Visibility =
                    fi.DisplayValue.IndexOf(_searchText ?? string.Empty, StringComparison.CurrentCultureIgnoreCase) >= 0
                    && (IsDisplayingAppliedFiltersOnly || fi.IsSelected)
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            });

            IsDisplayingAppliedFiltersOnly = !IsDisplayingAppliedFiltersOnly;
        }

        private void ClearSearch()
        {
            SearchText = string.Empty;
        }

        private readonly object _applyFiltersCtsLockObject = new object();
        private CancellationTokenSource _applyFiltersCts;

        private CancellationToken GetApplyFiltersCancellationToken()
        {
            // Cancels the wait started by any earlier change and hands out a fresh token; the lock
            // keeps two callers from replacing the source at the same time.
            lock (_applyFiltersCtsLockObject)
            {
                _applyFiltersCts?.Cancel();
                _applyFiltersCts = new CancellationTokenSource();
                return _applyFiltersCts.Token;
            }
        }

        /// <summary>
        /// Debounce: each IsSelected change restarts a 500 ms wait, so ticking three boxes 200 ms
        /// apart cancels the first two waits and runs Apply once, 500 ms after the third. Changes
        /// to other properties are ignored.
        /// </summary>
        private async void FilterItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(FilterItem.IsSelected))
            {
                var ct = GetApplyFiltersCancellationToken();

                // Wait to see if more properties of type 'IsSelected' gets updated
                try
                {
                    await Task.Delay(500, ct);
                }
                catch (OperationCanceledException)
                {
                    // Another filter item was selected/unselected during the wait period
                    return;
                }

                await Apply();
            }
        }

        #region IDisposable implementation

        private bool _disposed;

        /// <summary>
        /// Guarded by _disposed so repeated calls do nothing; disposing the token source and
        /// detaching from the items stops new changes from reaching Apply.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _applyFiltersCts?.Dispose();
                _applyFiltersCts = null;
                _filterItems?.ForEach(fi => fi.PropertyChanged -= FilterItem_PropertyChanged);
            }

            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
}
