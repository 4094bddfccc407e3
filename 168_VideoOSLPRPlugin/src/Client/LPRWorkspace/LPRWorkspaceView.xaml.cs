/*
 * Code-behind for the licence-plate search workspace. Init binds the view to its view model,
 * restores the last search from string properties of the view item, and applies it once the
 * country-code, plate-list and video-source caches are all complete. Each filter, paging, sort or
 * selection change in the controls starts a search through DoSearch and writes the current state
 * back through SaveSearch. _updatingSearchFilterFromCode is set while code pushes values into the
 * controls, so the change events this raises neither search nor overwrite the stored state. Init
 * must run before any handler fires, and Close detaches what Init attached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using VideoOS.LPR.Plugin.Client.Communication;
using VideoOS.LPR.Plugin.Client.Dialogs;
using VideoOS.LPR.Plugin.Client.LPRWorkspace.LPREventDetailsControl;
using VideoOS.LPR.Plugin.Client.LPRWorkspace.SelectIntervalComboBoxControl;
using VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using VideoOS.UI.Common.WPF.MultipleSelectComboBoxControl;
using Item = VideoOS.UI.Common.WPF.MultipleSelectComboBoxControl.Item;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace
{
    /// <summary>
    /// Interaction logic for LPRWorkspaceView.xaml
    /// </summary>
    public partial class LPRWorkspaceView
    {
        /// <summary>
        /// Keys under which SaveSearch stores each search setting as a string property of the view
        /// item, and under which LoadSavedSearchSettings reads them back. Renaming a key makes
        /// previously stored values unreadable, and that setting falls back to its default.
        /// </summary>
        private const string SaveTextKey = "Text";
        private const string SaveCustomToTimeKey = "CustomToTime";
        private const string SaveCustomFromTimeKey = "CustomFromTime";
        private const string SaveSelectedIndexKey = "SelectedIndex";
        private const string SaveCountryCodesKey = "CountryCodes";
        private const string SaveVideoSourcesKey = "VideoSources";
        private const string SaveListsKey = "Lists";
        private const string SaveSortMemberPathKey = "SortMemberPath";
        private const string SaveListSortDirectionKey = "ListSortDirection";
        private const string SavePageKey = "Page";
        private const string SaveSelectedItemIdKey = "SelectedItemId";

        private LPRWorkspaceViewModel _lprWorkspaceViewModel;
        /// <summary>
        /// Last filter read, saved or parked. LoadSearchFromFilter parks a filter here while the
        /// caches are incomplete, the ListsUpdated handler applies it later, and
        /// LoadSelectedSearchLine takes the row id to reselect from it.
        /// </summary>
        private SearchSettings _savedSearchSettings = new SearchSettings();
        private ServerCommunication _serverCommunication;
        private ViewItemManager _viewItemManager;
        /// <summary>
        /// Delays the start of the search animation by its 500 ms interval. The tick stops the
        /// timer, so a search finishing sooner never shows the animation.
        /// </summary>
        private readonly DispatcherTimer _searchAnimationDispatcherTimer = new DispatcherTimer();
        /// <summary>
        /// Serialises the initial load in Init against the ListsUpdated handler, so only one of
        /// them applies a search at a time.
        /// </summary>
        private readonly object _cacheLock = new object();
        private object _themeChangedReceiver;
        /// <summary>
        /// True while code writes values into the filter controls or the grid selection. DoSearch
        /// and SaveSearch return without doing anything while it is set.
        /// </summary>
        private bool _updatingSearchFilterFromCode;
        /// <summary>
        /// Set once, the first time all three caches are complete. The ListsUpdated handler then
        /// ignores further events and also unsubscribes.
        /// </summary>
        private volatile bool _isConfigurationSettingsLoaded;
        /// <summary>
        /// Recorded by DoSearch and consumed by the SearchResultsReady handler. It decides between
        /// restoring the saved selected row and the default first-row selection.
        /// </summary>
        private bool _useSavedSelectedItem;

        public LPRWorkspaceView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The three view-model events are subscribed before LoadSavedSearch runs, so the search it
        /// starts reports back to these handlers.
        /// </summary>
        public void Init(LPRWorkspaceViewModel lprWorkspaceViewModel, ServerCommunication serverCommunication, ViewItemManager viewItemManager)
        {
            _lprWorkspaceViewModel = lprWorkspaceViewModel;
            _serverCommunication = serverCommunication;
            _viewItemManager = viewItemManager;

            // XAML bindings resolve against the view model from here on.
            DataContext = _lprWorkspaceViewModel;

            _themeChangedReceiver = EnvironmentManager.Instance.RegisterReceiver(ThemeChangeHandler, new MessageIdFilter(MessageId.SmartClient.ThemeChangedIndication));

            _searchAnimationDispatcherTimer.Interval = TimeSpan.FromMilliseconds(500);
            _searchAnimationDispatcherTimer.Tick += _searchAnimationDispatcherTimer_Tick;
            _lprWorkspaceViewModel.ListsUpdated += _lprWorkspaceViewModel_ListsUpdated;
            _lprWorkspaceViewModel.SearchResultsReady += _lprWorkspaceViewModel_SearchResultsReady;
            _lprWorkspaceViewModel.PropertyChanged += _lprWorkspaceViewModel_PropertyChanged;

            // Sets the refresh icon for the current theme before anything is shown.
            ApplyTheme();
            // The same lock is taken in the ListsUpdated handler, so the initial load and a cache
            // completion cannot load a search at the same time.
            lock (_cacheLock)
            {
                LoadSavedSearch();
            }
            // Redraws the sort arrows after the restore. If the caches were not complete, the
            // columns were not touched and all headers get the plain template.
            UpdateHeaderTemplates();
        }

        /// <summary>
        /// Undoes the subscriptions made in Init and closes the details control. The ListsUpdated
        /// handler may already have been removed by itself once the caches completed.
        /// </summary>
        internal void Close()
        {
            _lprWorkspaceViewModel.ListsUpdated -= _lprWorkspaceViewModel_ListsUpdated;
            _lprWorkspaceViewModel.SearchResultsReady -= _lprWorkspaceViewModel_SearchResultsReady;
            _lprWorkspaceViewModel.PropertyChanged -= _lprWorkspaceViewModel_PropertyChanged;
            EnvironmentManager.Instance.UnRegisterReceiver(_themeChangedReceiver);
            _lprEventDetails.Close();
        }

        /// <summary>
        /// Builds a filter holding only the plate text and one country code over the whole time
        /// range, with MinValue..MaxValue as the custom bounds. The other settings are left at
        /// their SearchSettings defaults. Applying it goes through LoadSearchFromFilter, so it is
        /// parked when the caches are incomplete, and nothing is saved until the next user change.
        /// </summary>
        internal void SetSearchFilter(string licensePlate, string countryCode)
        {
            var searchFilter = new SearchSettings
            {
                Text = licensePlate,
                SelectIntervalState = new CacheState
                {
                    SelectedIndex = CacheState.AllIntervalIndex,
                    CustomFromTime = DateTime.MinValue,
                    CustomToTime = DateTime.MaxValue
                }
            };
            searchFilter.CountryCodes.Add(countryCode);
            LoadSearchFromFilter(searchFilter);
        }

        /// <summary>
        /// Receiver for the theme-changed message. It returns null because no reply is sent, and it
        /// refreshes both the details control and the refresh icon.
        /// </summary>
        private object ThemeChangeHandler(Message meassage, FQID dest, FQID source)
        {
            _lprEventDetails.ThemeChanged();
            ApplyTheme();
            return null;
        }

        /// <summary>
        /// After a restore that carried a saved row id, that row is reselected once and the flag is
        /// cleared, so later searches fall back to the normal rule.
        /// </summary>
        void _lprWorkspaceViewModel_SearchResultsReady(object sender, SearchResultReadyEventArgs e)
        {
            if (_useSavedSelectedItem)
            {
                LoadSelectedSearchLine();
                _useSavedSelectedItem = false;
            }
            else
            {
                // Setting SelectedIndex raises SelectionChanged, which saves the search, so the
                // newly selected row id is stored too.
                if (e.SelectFirstEntry)
                {
                    _searchResultsDataGrid.SelectedIndex = 0;
                }
            }
        }

        private void _lprWorkspaceViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only SearchInProgress matters here. The start of the animation is left to the timer,
            // and the end of a search decides between the report button and the no-results text.
            if (e.PropertyName == "SearchInProgress")
            {
                bool showNoResultMessage = false;
                bool showReportButton = false;
                if (_lprWorkspaceViewModel.SearchInProgress)
                {
                    // Restarting an already running timer is avoided, so repeated true
                    // notifications do not push the animation start further back.
                    if (!_searchAnimationDispatcherTimer.IsEnabled)
                    {
                        _searchAnimationDispatcherTimer.Start();
                    }
                }
                else
                {
                    _searchAnimationDispatcherTimer.Stop();
                    if (_lprWorkspaceViewModel.LPREventListViewModel.LPREventLines.Count > 0)
                    {
                        showReportButton = true;
                    }
                    else
                    {
                        showNoResultMessage = true;
                    }
                }

                // While a search runs, both elements are hidden. Hidden keeps the button's layout
                // space, while Collapsed removes the message's space.
                _reportButton.Visibility = showReportButton ? Visibility.Visible : Visibility.Hidden;
                _noSearchResultsTextBlock.Visibility = showNoResultMessage ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        [SuppressMessage("Microsoft.Performance",
             "CA1811:AvoidUncalledPrivateCode",
             Justification = "Called from xaml.")]
        void _searchTextBox_OnSearchTextChangedDelayed(object sender, EventArgs e)
        {
            // Any filter change goes back to page 0, because the old page number may be past the
            // end of the new result set. It also passes true, so the end time is taken afresh from
            // the interval control.
            DoSearch(0, true);
            SaveSearch();
        }

        [SuppressMessage("Microsoft.Performance",
             "CA1811:AvoidUncalledPrivateCode",
             Justification = "Called from xaml.")]
        void _countryCodeMultiSelectComboBox_OnSelectedItemsChanged(object sender, EventArgs e)
        {
            DoSearch(0, true);
            SaveSearch();
        }

        [SuppressMessage("Microsoft.Performance",
             "CA1811:AvoidUncalledPrivateCode",
             Justification = "Called from xaml.")]
        void _videoSourceMultiSelectComboBox_OnSelectedItemsChanged(object sender, EventArgs e)
        {
            DoSearch(0, true);
            SaveSearch();
        }

        [SuppressMessage("Microsoft.Performance",
             "CA1811:AvoidUncalledPrivateCode",
             Justification = "Called from xaml.")]
        void _listMultiSelectComboBox_OnSelectedItemsChanged(object sender, EventArgs e)
        {
            DoSearch(0, true);
            SaveSearch();
        }

        [SuppressMessage("Microsoft.Performance",
             "CA1811:AvoidUncalledPrivateCode",
             Justification = "Called from xaml.")]
        void _selectIntervalComboBox_OnTimeIntervalChanged(object sender, EventArgs e)
        {
            DoSearch(0, true);
            SaveSearch();
        }

        void _reportButton_OnClick(object sender, RoutedEventArgs e)
        {
            _lprWorkspaceViewModel.CreateReport();
        }

        void _previousPageButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Paging keeps the end time of the last full search (false), so events arriving in the
            // meantime do not shift rows between pages.
            DoSearch(_lprWorkspaceViewModel.Page - 1, false);
            SaveSearch();
        }

        void _nextPageButton_OnClick(object sender, RoutedEventArgs e)
        {
            DoSearch(_lprWorkspaceViewModel.Page + 1, false);
            SaveSearch();
        }

        void _refreshButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Refresh restarts at page 0 with a new end time, so events recorded since the last
            // search are included.
            DoSearch(0, true);
            SaveSearch();
        }

        void _searchStoryBoard_OnCompleted(object sender, EventArgs e)
        {
            // Restarting the storyboard each time it completes loops the animation for as long as
            // SearchInProgress stays true. StartSearchAnimation stops the loop once the search
            // ends.
            StartSearchAnimation();
        }

        void _searchAnimationDispatcherTimer_Tick(object sender, EventArgs e)
        {
            // The first tick starts the storyboard and stops the timer, making the delay one-shot.
            // From then on, the storyboard's Completed handler keeps the animation going.
            StartSearchAnimation();
            _searchAnimationDispatcherTimer.Stop();
        }

        private void StartSearchAnimation()
        {
            if (_lprWorkspaceViewModel.SearchInProgress)
            {
                // FindResource throws if the key is missing; the null check only guards against a
                // resource of another type.
                var storyBoard = FindResource("_searchStoryBoard") as Storyboard;
                if (storyBoard != null)
                {
                    storyBoard.Begin();
                }
            }
        }

        void _searchResultsDataGrid_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A selection that is not an event line, or no selection, passes null to the details
            // control. Saving afterwards stores the selected row id.
            _lprEventDetails.SetLPREventLiveViewModel(_searchResultsDataGrid.SelectedItem as LPREventLineViewModel);
            SaveSearch();
        }

        void _searchResultsDataGrid_OnSorting(object sender, DataGridSortingEventArgs e)
        {
            // Sorting is handled here instead of by the grid, because results are sorted by the
            // search itself.
            e.Handled = true;
            // First click on Timestamp gives Descending and first click on any other column gives
            // Ascending; later clicks toggle. Example: Number goes null→Ascending,
            // Ascending→Descending, Descending→Ascending.
            if (e.Column.SortMemberPath == "Timestamp")
            {
                e.Column.SortDirection = e.Column.SortDirection != ListSortDirection.Descending ? ListSortDirection.Descending : ListSortDirection.Ascending;
            }
            else
            {
                e.Column.SortDirection = e.Column.SortDirection != ListSortDirection.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending;
            }
            // All other columns are cleared, so at most one column carries a direction.
            // GetSortMemberPath and GetListSortDirection take the first column that has one.
            foreach (var dataGridColumn in _searchResultsDataGrid.Columns)
            {
                if (dataGridColumn != e.Column)
                {
                    dataGridColumn.SortDirection = null;
                }
            }
            UpdateHeaderTemplates();
            // A new sort restarts at page 0 but keeps the previous end time.
            DoSearch(0, false);
            SaveSearch(); 
        }

        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Fixing this will make the code difficult to read")]
        void _searchResultsDataGrid_OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Look if we right clicked on a cell or on the header
            DependencyObject dependencyObject = (DependencyObject)e.OriginalSource;
            // Walks up the visual tree from the clicked element to the nearest cell or column
            // header. A click on a header, or on neither, leaves without a menu.
            while (dependencyObject != null
                   && !(dependencyObject is DataGridCell)
                   && !(dependencyObject is DataGridColumnHeader))
            {
                dependencyObject = VisualTreeHelper.GetParent(dependencyObject);
            }
            if (!(dependencyObject is DataGridCell))
            {
                return;
            }
            var column = ((DataGridCell)dependencyObject).Column;

            // The row is found the same way, starting from the cell, because the row's DataContext
            // holds the event line.
            while (dependencyObject != null && !(dependencyObject is DataGridRow))
            {
                dependencyObject = VisualTreeHelper.GetParent(dependencyObject);
            }
            if (dependencyObject == null)
            {
                return;
            }
            var lprEventLineViewModel = ((DataGridRow)dependencyObject).DataContext as LPREventLineViewModel;
            if (lprEventLineViewModel == null)
            {
                return;
            }

            var contextMenu = new ContextMenu();

            // The add/remove item is offered only with write access to lists on the line's site.
            // Its text reflects OnUnlistedList: an unlisted plate gets "add", any other gets
            // "remove".
            if (LPRPluginDefinition.HasListsWriteAccess(lprEventLineViewModel.SiteId))
            {
                var addRemoveFromListMenuItem = new MenuItem
                {
                    Header = lprEventLineViewModel.OnUnlistedList ? ClientResources.ClientStrings.LPRWorkSpaceView_ResultsContextMenuAddToList : ClientResources.ClientStrings.LPRWorkSpaceView_ResultsContextMenuRemoveFromList,
                    Tag = lprEventLineViewModel
                };
                addRemoveFromListMenuItem.Click += addRemoveFromListMenuItem_Click;
                contextMenu.Items.Add(addRemoveFromListMenuItem);
            }

            // Filtering by value is not offered for the Timestamp column, which has no matching
            // case in filterMenuItem_Click.
            if (column.SortMemberPath != "Timestamp")
            {
                var filterMenuItem = new MenuItem
                {
                    Header = ClientResources.ClientStrings.LPRWorkSpaceView_FilterByThis,
                    Tag = new Tuple<LPREventLineViewModel, DataGridColumn>(lprEventLineViewModel, column)
                };
                filterMenuItem.Click += filterMenuItem_Click;
                contextMenu.Items.Add(filterMenuItem);
            }

            // With nothing to offer, the event is marked handled and no menu is assigned.
            if (contextMenu.Items.Count == 0)
            {
                e.Handled = true;
                return;
            }

            ((DataGridRow)dependencyObject).ContextMenu = contextMenu;
        }

        void addRemoveFromListMenuItem_Click(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                var lprEventLineViewModel = (LPREventLineViewModel)menuItem.Tag;
                // The choice is read again at click time from the line's OnUnlistedList, matching
                // the header chosen when the menu was built.
                if (lprEventLineViewModel.OnUnlistedList)
                {
                    AddLicensePlateToList(lprEventLineViewModel);
                }
                else
                {
                    RemoveLicensePlateFromList(lprEventLineViewModel);
                }
            }
        }

        void filterMenuItem_Click(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                var menuTag = (Tuple<LPREventLineViewModel, DataGridColumn>)menuItem.Tag;
                // Narrows the filter to the clicked cell's value. The number goes into the search
                // text wrapped in double quotes. Country items are matched on their Tag. Source
                // and list items are matched on their display text, so every item with the same
                // text becomes selected.
                switch (menuTag.Item2.SortMemberPath)
                {
                    case "Number":
                        _searchTextBox.SearchText = "\"" + menuTag.Item1.Number + "\"";
                        break;
                    case "Country":
                        foreach (Item item in _lprWorkspaceViewModel.SearchCountryCodes)
                        {
                            item.IsSelected = (string)item.Tag == menuTag.Item1.Country;
                        }
                        // Update is called after changing IsSelected on the items, so the combo
                        // box reflects the new selection.
                        _countryCodeMultiSelectComboBox.Update();
                        break;
                    case "Source":
                        foreach (Item item in _lprWorkspaceViewModel.SearchVideoSources)
                        {
                            item.IsSelected = item.Text == menuTag.Item1.Source;
                        }
                        _videoSourceMultiSelectComboBox.Update();
                        break;
                    case "List":
                        foreach (Item item in _lprWorkspaceViewModel.SearchLists)
                        {
                            item.IsSelected = item.Text == menuTag.Item1.List;
                        }
                        _listMultiSelectComboBox.Update();
                        break;
                }
                // The filter is narrowed and the search restarts at page 0 with a new end time.
                DoSearch(0, true);
                SaveSearch();
            }
        }

        [SuppressMessage("Microsoft.Performance",
             "CA1811:AvoidUncalledPrivateCode",
             Justification = "Called from xaml.")]
        void _lprEventDetails_OnAddLicensePlateToList(object sender, LPREventLineEventArgs e)
        {
            AddLicensePlateToList(e.LprEventLineViewModel);
        }

        [SuppressMessage("Microsoft.Performance",
             "CA1811:AvoidUncalledPrivateCode",
             Justification = "Called from xaml.")]
        void _lprEventDetails_OnRemoveLicensePlateFromList(object sender, LPREventLineEventArgs e)
        {
            RemoveLicensePlateFromList(e.LprEventLineViewModel);
        }

        void _lprWorkspaceViewModel_ListsUpdated(object sender, EventArgs e)
        {
            // The event can arrive off the UI thread; it is re-posted asynchronously to the
            // dispatcher and handled there.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() => _lprWorkspaceViewModel_ListsUpdated(sender, e)));
                return;
            }
            lock (_cacheLock)
            {
                var configurationSettingsCache = ConfigurationSettingsCache.Instance;
                // Nothing happens until all three caches report complete; the first such event
                // applies the filter once.
                if (!_isConfigurationSettingsLoaded && configurationSettingsCache.CountryCodesComplete && configurationSettingsCache.LicensePlateListsComplete && configurationSettingsCache.VideoSourcesComplete)
                {
                    _isConfigurationSettingsLoaded = true;
                    _lprWorkspaceViewModel.ListsUpdated -= _lprWorkspaceViewModel_ListsUpdated;
                    // Applies _savedSearchSettings, so a filter parked by SetSearchFilter before
                    // the caches were complete is the one applied here.
                    LoadSearchFromFilter(_savedSearchSettings);
                }
            }
        }

        private void ApplyTheme()
        {
            // Both icons are hidden first, so exactly one of them is visible after the branch.
            _refreshImageDark.Visibility = Visibility.Hidden;
            _refreshImageLight.Visibility = Visibility.Hidden;
            if (ClientControl.Instance.Theme.ThemeType == ThemeType.Dark)
            {
                _refreshImageDark.Visibility = Visibility.Visible;
            }
            else
            {
                _refreshImageLight.Visibility = Visibility.Visible;
            }
        }

        private SearchSettings LoadSavedSearchSettings()
        {
            // Each stored property is read on its own. A missing or unparsable value falls back to
            // the default of a new SearchSettings or CacheState, so one bad entry does not discard
            // the rest.
            var searchSettings = new SearchSettings();

            searchSettings.Text = _viewItemManager.GetProperty(SaveTextKey) ?? searchSettings.Text;

            var selectIntervalState = new CacheState();
            var selectIntervalStateDefault = new CacheState();
            long customFromTimeTicks;
            // Times are stored as DateTime.ToBinary values. FromBinary restores both the ticks and
            // the DateTimeKind.
            selectIntervalState.CustomFromTime = Int64.TryParse(_viewItemManager.GetProperty(SaveCustomFromTimeKey), out customFromTimeTicks) ? DateTime.FromBinary(customFromTimeTicks) : selectIntervalStateDefault.CustomFromTime;
            long customToTimeTicks;
            selectIntervalState.CustomToTime = Int64.TryParse(_viewItemManager.GetProperty(SaveCustomToTimeKey), out customToTimeTicks) ? DateTime.FromBinary(customToTimeTicks) : selectIntervalStateDefault.CustomToTime;
            int selectedIndex;
            selectIntervalState.SelectedIndex = Int32.TryParse(_viewItemManager.GetProperty(SaveSelectedIndexKey), out selectedIndex) ? selectedIndex : selectIntervalStateDefault.SelectedIndex;
            searchSettings.SelectIntervalState = selectIntervalState;

            // The country codes come from a '#'-joined string, for example "DK#SE"→["DK","SE"]. An
            // empty or whitespace value yields null and keeps the default.
            searchSettings.CountryCodes = ReadStringOfNumberSignSeperatedStrings(_viewItemManager.GetProperty(SaveCountryCodesKey)) ?? searchSettings.CountryCodes;

            // Video sources and lists are ','-joined GUID strings. Each piece must be a valid
            // GUID, because the reader uses the throwing Guid constructor.
            searchSettings.VideoSources = ReadStringOfCommaSeperatedGuids(_viewItemManager.GetProperty(SaveVideoSourcesKey)) ?? searchSettings.VideoSources;

            searchSettings.Lists = ReadStringOfCommaSeperatedGuids(_viewItemManager.GetProperty(SaveListsKey)) ?? searchSettings.Lists;

            searchSettings.SortMemberPath = _viewItemManager.GetProperty(SaveSortMemberPathKey) ?? searchSettings.SortMemberPath;

            ListSortDirection listSortDirection;
            // Accepts the enum names that SaveSearch writes with ToString.
            searchSettings.ListSortDirection = Enum.TryParse(_viewItemManager.GetProperty(SaveListSortDirectionKey), out listSortDirection) ? listSortDirection : searchSettings.ListSortDirection;

            int page;
            searchSettings.Page = Int32.TryParse(_viewItemManager.GetProperty(SavePageKey), out page) ? page : searchSettings.Page;

            Guid selectedItemId;
            searchSettings.SelectedItemId = Guid.TryParse(_viewItemManager.GetProperty(SaveSelectedItemIdKey), out selectedItemId) ? selectedItemId : searchSettings.SelectedItemId;

            return searchSettings;
        }

        private void LoadSavedSearch()
        {
            // The result is kept in _savedSearchSettings, so a load deferred for incomplete caches
            // can be applied later by the ListsUpdated handler.
            _savedSearchSettings = LoadSavedSearchSettings();
            LoadSearchFromFilter(_savedSearchSettings);
        }

        private void LoadSearchFromFilter(SearchSettings searchSettings)
        {
            // Calls from other threads are marshalled synchronously to the UI thread because the
            // controls below belong to it.
            if (!Dispatcher.CheckAccess())
            {
                // Calls from other threads are marshalled synchronously to the UI thread because
                // the controls below belong to it.
                Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() => LoadSearchFromFilter(searchSettings)));
                return;
            }

            var configurationSettingsCache = ConfigurationSettingsCache.Instance;
            if (configurationSettingsCache.CountryCodesComplete && configurationSettingsCache.LicensePlateListsComplete && configurationSettingsCache.VideoSourcesComplete)
            {
                // Setting the controls raises their change events. The flag makes those events
                // neither search nor save halfway through the restore.
                _updatingSearchFilterFromCode = true;

                _searchTextBox.SearchText = searchSettings.Text;
                _selectIntervalComboBox.CacheState = searchSettings.SelectIntervalState;

                foreach (var item in _lprWorkspaceViewModel.SearchCountryCodes)
                {
                    // An empty list in the filter selects every item. Otherwise only items whose
                    // tag is in the list are selected; for example, ["DK"] selects just the item
                    // tagged "DK". The same rule is used for video sources and lists.
                    if (searchSettings.CountryCodes.Count == 0 || searchSettings.CountryCodes.Contains(item.Tag))
                    {
                        item.IsSelected = true;
                    }
                    else
                    {
                        item.IsSelected = false;
                    }
                }
                _countryCodeMultiSelectComboBox.Update();

                foreach (var item in _lprWorkspaceViewModel.SearchVideoSources)
                {
                    if (searchSettings.VideoSources.Count == 0 || searchSettings.VideoSources.Contains((Guid)item.Tag))
                    {
                        item.IsSelected = true;
                    }
                    else
                    {
                        item.IsSelected = false;
                    }
                }
                _videoSourceMultiSelectComboBox.Update();

                foreach (var item in _lprWorkspaceViewModel.SearchLists)
                {
                    if (searchSettings.Lists.Count == 0 || searchSettings.Lists.Contains((Guid)item.Tag))
                    {
                        item.IsSelected = true;
                    }
                    else
                    {
                        item.IsSelected = false;
                    }
                }
                _listMultiSelectComboBox.Update();

                foreach (DataGridColumn dataGridColumn in _searchResultsDataGrid.Columns)
                {
                    // A stored sort path that matches no column clears every column. The search
                    // then uses the fallback of Timestamp, descending.
                    if (dataGridColumn.SortMemberPath == searchSettings.SortMemberPath)
                    {
                        dataGridColumn.SortDirection = searchSettings.ListSortDirection;
                    }
                    else
                    {
                        dataGridColumn.SortDirection = null;
                    }
                }
                UpdateHeaderTemplates();

                // The flag must be cleared before DoSearch, which returns at once while it is set.
                _updatingSearchFilterFromCode = false;

                // The restored page is searched with a new end time. The third argument asks
                // SearchResultsReady to reselect the stored row when a row id was saved.
                DoSearch(searchSettings.Page, true, searchSettings.SelectedItemId != Guid.Empty);

                _lprWorkspaceViewModel.SearchEnabled = true;
            }
            else
            {
                // The caches are not complete yet, so the filter is parked;
                // _lprWorkspaceViewModel_ListsUpdated applies it once all three caches are
                // complete.
                _savedSearchSettings = searchSettings;
            }
        }

        private void LoadSelectedSearchLine()
        {
            // The flag keeps the SelectionChanged handler from saving while the stored row is
            // reselected.
            _updatingSearchFilterFromCode = true;
            if (_savedSearchSettings.SelectedItemId != Guid.Empty)
            {
                // Linear scan of the current page. If the stored id is not on this page, the
                // selection is left unchanged.
                foreach (LPREventLineViewModel lprEventLineViewModel in _searchResultsDataGrid.ItemsSource)
                {
                    if (lprEventLineViewModel.Id == _savedSearchSettings.SelectedItemId)
                    {
                        _searchResultsDataGrid.SelectedIndex = _searchResultsDataGrid.Items.IndexOf(lprEventLineViewModel);
                        break;
                    }
                }
            }
            _updatingSearchFilterFromCode = false;
        }

        private void SaveSearch()
        {
            // Skipped during restores, so the values stored before the restore are not overwritten
            // with partly applied control states.
            if (!_updatingSearchFilterFromCode)
            {
                _savedSearchSettings = new SearchSettings();

                _savedSearchSettings.Text = _searchTextBox.SearchText;
                _savedSearchSettings.SelectIntervalState = _selectIntervalComboBox.CacheState;
                _savedSearchSettings.CountryCodes = new List<string>();
                foreach (var item in _lprWorkspaceViewModel.SearchCountryCodes)
                {
                    if (item.IsSelected)
                    {
                        // Country items whose Tag is not a non-empty string are never stored.
                        var countryCode = item.Tag as string;
                        if (!String.IsNullOrEmpty(countryCode))
                        {
                            _savedSearchSettings.CountryCodes.Add(countryCode);
                        }
                    }
                }
                _savedSearchSettings.VideoSources = new List<Guid>();
                foreach (var item in _lprWorkspaceViewModel.SearchVideoSources)
                {
                    if (item.IsSelected)
                    {
                        _savedSearchSettings.VideoSources.Add((Guid) item.Tag);
                    }
                }
                _savedSearchSettings.Lists = new List<Guid>();
                foreach (var item in _lprWorkspaceViewModel.SearchLists)
                {
                    if (item.IsSelected)
                    {
                        _savedSearchSettings.Lists.Add((Guid)item.Tag);
                    }
                }
                _savedSearchSettings.SortMemberPath = GetSortMemberPath();
                _savedSearchSettings.ListSortDirection = GetListSortDirection();
                _savedSearchSettings.Page = _lprWorkspaceViewModel.Page;
                var selectedLine = _searchResultsDataGrid.SelectedItem as LPREventLineViewModel;
                // Guid.Empty is stored when no event line is selected; on load it means "no row to
                // restore".
                _savedSearchSettings.SelectedItemId = selectedLine != null ? selectedLine.Id : Guid.Empty;

                // Every setting is written as a string. Numbers and times use the invariant
                // culture, so they parse back the same way regardless of the user's locale.
                _viewItemManager.SetProperty(SaveTextKey, _savedSearchSettings.Text);
                _viewItemManager.SetProperty(SaveCustomFromTimeKey, _savedSearchSettings.SelectIntervalState.CustomFromTime.ToBinary().ToString(CultureInfo.InvariantCulture));
                _viewItemManager.SetProperty(SaveCustomToTimeKey, _savedSearchSettings.SelectIntervalState.CustomToTime.ToBinary().ToString(CultureInfo.InvariantCulture));
                _viewItemManager.SetProperty(SaveSelectedIndexKey, _savedSearchSettings.SelectIntervalState.SelectedIndex.ToString(CultureInfo.InvariantCulture));
                // An empty list is written as an empty string. LoadSavedSearchSettings treats that
                // as absent and falls back to the SearchSettings default.
                _viewItemManager.SetProperty(SaveCountryCodesKey, CreateNumberSignSeperatedStringOfStrings(_savedSearchSettings.CountryCodes));
                _viewItemManager.SetProperty(SaveVideoSourcesKey, CreateCommaSeperateStringOfGuids(_savedSearchSettings.VideoSources));
                _viewItemManager.SetProperty(SaveListsKey, CreateCommaSeperateStringOfGuids(_savedSearchSettings.Lists));
                _viewItemManager.SetProperty(SaveSortMemberPathKey, _savedSearchSettings.SortMemberPath);
                _viewItemManager.SetProperty(SaveListSortDirectionKey, _savedSearchSettings.ListSortDirection.ToString());
                _viewItemManager.SetProperty(SavePageKey, _savedSearchSettings.Page.ToString(CultureInfo.InvariantCulture));
                _viewItemManager.SetProperty(SaveSelectedItemIdKey, _savedSearchSettings.SelectedItemId.ToString());
            }
        }

        private static string CreateNumberSignSeperatedStringOfStrings(IEnumerable<string> listOfStrings)
        {
            // Appends '#' after each code and then drops the last character. For example,
            // ["DK","SE"]→"DK#SE#"→"DK#SE", and an empty list gives "".
            return RemoveLastSign(listOfStrings.Aggregate(String.Empty, (current, stringValue) => current + stringValue + "#"));
        }

        private static List<string> ReadStringOfNumberSignSeperatedStrings(string stringOfStrings)
        {
            if (!String.IsNullOrWhiteSpace(stringOfStrings))
            {
                // Splits on every '#' and keeps empty pieces, so "DK##SE" yields three entries,
                // one of them empty.
                var strings = stringOfStrings.Split(new[] { '#' });
                return strings.Select(stringValue => stringValue).ToList();
            }
            return null;
        }

        private static string CreateCommaSeperateStringOfGuids(IEnumerable<Guid> listOfGuids)
        {
            // A null format gives the default "D" GUID form with hyphens, which the Guid
            // constructor in ReadStringOfCommaSeperatedGuids parses back.
            return RemoveLastSign(listOfGuids.Aggregate(String.Empty, (current, guidValue) => current + guidValue.ToString(null, CultureInfo.InvariantCulture) + ","));
        }

        private static List<Guid> ReadStringOfCommaSeperatedGuids(string stringOfGuids)
        {
            if (!String.IsNullOrWhiteSpace(stringOfGuids))
            {
                var guids = stringOfGuids.Split(new[] { ',' });
                // new Guid throws FormatException on a malformed piece instead of falling back to
                // a default.
                return guids.Select(guid => new Guid(guid)).ToList();
            }
            return null;
        }

        /// <summary>
        /// Drops the last character, whatever it is. An empty string is returned unchanged.
        /// </summary>
        private static string RemoveLastSign(string stringSeperatedBySigns)
        {
            var returnValue = stringSeperatedBySigns;
            if (returnValue.Length > 0)
            {
                returnValue = returnValue.Remove(returnValue.Length - 1, 1);
            }

            return returnValue;
        }

        private void AddLicensePlateToList(LPREventLineViewModel lprEventLineViewModel)
        {
            // Shown modally. This view starts no new search when the dialog closes.
            var addToListWindow = new AddToListWindow(lprEventLineViewModel.Number, _serverCommunication);
            addToListWindow.ShowDialog();
        }

        private void RemoveLicensePlateFromList(LPREventLineViewModel lprEventLineViewModel)
        {
            var removeListWindow = new RemoveListWindow(lprEventLineViewModel.SiteId, lprEventLineViewModel.List, lprEventLineViewModel.Number, _serverCommunication, null);
            removeListWindow.ShowDialog();
        }

        private void DoSearch(int page, bool updateToTime, bool useSavedSelectedItem = false)
        {
            // Change events raised while code fills the controls are ignored here; the caller
            // searches once afterwards.
            if (_updatingSearchFilterFromCode)
            {
                return;
            }

            // Assigned on every call, so a later ordinary search clears a pending row restore.
            _useSavedSelectedItem = useSavedSelectedItem;
            _lprWorkspaceViewModel.SortTarget = "Timestamp";
            // Without a sorted column, GetListSortDirection returns Descending, so the default
            // order is newest first.
            _lprWorkspaceViewModel.SortAscending = GetListSortDirection() == ListSortDirection.Ascending;
            // Maps grid column paths to the view model's sort target names. An unknown path keeps
            // "Timestamp".
            switch (GetSortMemberPath())
            {
                case "Number":
                    _lprWorkspaceViewModel.SortTarget = "ObjectValue";
                    break;
                case "Country":
                    _lprWorkspaceViewModel.SortTarget = "CustomTag";
                    break;
                case "Timestamp":
                    _lprWorkspaceViewModel.SortTarget = "Timestamp";
                    break;
                case "Source":
                    _lprWorkspaceViewModel.SortTarget = "SourceName";
                    break;
                case "List":
                    _lprWorkspaceViewModel.SortTarget = "Message";
                    break;
            }

            // Set the search parameters
            _lprWorkspaceViewModel.SearchText = _searchTextBox.SearchText;
            _lprWorkspaceViewModel.SearchFromTime = _selectIntervalComboBox.TimeIntervalBegin;
            
            if (updateToTime)
            {
                // An open-ended interval (end MaxValue) is capped at the current time. When
                // updateToTime is false, the previous SearchToTime is kept, so paging and sorting
                // see the same time window.
                _lprWorkspaceViewModel.SearchToTime = _selectIntervalComboBox.TimeIntervalEnd == DateTime.MaxValue ? DateTime.Now : _selectIntervalComboBox.TimeIntervalEnd;
            }
            _lprWorkspaceViewModel.Page = page;
            // Page and all criteria must be set before SearchAsync, which starts the search with
            // them.
            _lprWorkspaceViewModel.SearchAsync();
        }

        private string GetSortMemberPath()
        {
            // Returns the first column with a sort direction, and Timestamp when none has one.
            // This matches the single-sorted-column rule kept by the Sorting handler.
            foreach (var dataGridColumn in _searchResultsDataGrid.Columns)
            {
                if (dataGridColumn.SortDirection.HasValue)
                {
                    return dataGridColumn.SortMemberPath;
                }
            }
            return "Timestamp";
        }

        private ListSortDirection GetListSortDirection()
        {
            ListSortDirection returnValue = ListSortDirection.Descending;
            foreach (var dataGridColumn in _searchResultsDataGrid.Columns)
            {
                if (dataGridColumn.SortDirection.HasValue)
                {
                    returnValue = dataGridColumn.SortDirection.GetValueOrDefault();
                    break;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Each sorted column gets an up or down arrow template and every other column the plain
        /// one. All three resource keys must exist, because FindResource throws for a missing key.
        /// </summary>
        private void UpdateHeaderTemplates()
        {
            foreach (var dataGridColumn in _searchResultsDataGrid.Columns)
            {
                if (dataGridColumn.SortDirection.HasValue)
                {
                    if (dataGridColumn.SortDirection.GetValueOrDefault() == ListSortDirection.Ascending)
                    {
                        dataGridColumn.HeaderTemplate = FindResource("HeaderTemplateArrowUp") as DataTemplate;
                    }
                    else
                    {
                        dataGridColumn.HeaderTemplate = FindResource("HeaderTemplateArrowDown") as DataTemplate;
                    }
                }
                else
                {
                    dataGridColumn.HeaderTemplate = FindResource("HeaderTemplate") as DataTemplate;
                }
            }
        }
    }
}
