/*
 * Keeps the filter and sort state for a licence-plate event search, turns it into a nested query,
 * runs it against the server and feeds the results to an event-list view model. The constructor
 * seeds the filter collections, subscribes to configuration changes and merges in the configured
 * country codes, video sources and plate lists through UpdateLists. SearchAsync builds one AND
 * group out of per-filter condition groups and stores it with the sort order. It then starts the
 * server search and handles each result task as it completes. CreateReport reuses that stored
 * group and order, so it can only produce a report after a search has built them. Close must be
 * called to drop the subscription to the shared configuration cache.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Threading;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Plugin.Client.Communication;
using VideoOS.LPR.Plugin.Client.LPRWorkspace.Report;
using VideoOS.LPR.Plugin.Utils;
using VideoOS.UI.Common.WPF.MultipleSelectComboBoxControl;
using VideoOS.LPR.Common.Utils;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels
{
    /// <summary>
    /// View model for the LPR workspace. The three Search* collections hold selectable Item filters
    /// whose IsSelected flags drive both the query built in SearchAsync and the report header built
    /// in CreateReport.
    /// </summary>
    public class LPRWorkspaceViewModel : BaseViewModel
    {
        #region Private Fields

        /// <summary>
        /// Results are requested in pages of this many events.
        /// </summary>
        public const int PageSize = 100;

        private LPREventListViewModel _lprEventListViewModel;
        private ServerCommunication _serverCommunication;
        private Dispatcher _dispatcher;
        private int _page;
        private bool _searchInProgress;
        private bool _timeoutError;
        private bool _searchEnabled;
        private SearchGroup _currentSearchGroup;
        private SearchOrders _currentSearchOrder;

        #endregion

        /// <summary>
        /// Both events start with an empty delegate, so raising them without subscribers does not
        /// throw a NullReferenceException.
        /// </summary>
        public event EventHandler<SearchResultReadyEventArgs> SearchResultsReady = delegate { };
        public event EventHandler ListsUpdated = delegate { };

        /// <summary>
        /// Id of the most recently started search. Results carrying another id belong to an older
        /// overlapping search, so they do not raise SearchResultsReady or set TimeoutError. The
        /// field goes back to Guid.Empty only when the current search finishes.
        /// </summary>
        private Guid _currentSearchId = Guid.Empty;

        /// <summary>
        /// Selectable country codes. The entry tagged UnknownCountryCodeTag is added in the
        /// constructor, so this collection is never empty once it is built.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public ObservableCollection<Item> SearchCountryCodes { get; set; }

        /// <summary>
        /// Selectable video sources, each tagged with its source Guid. Filtering is done by Text,
        /// while reports use the Tag.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public ObservableCollection<Item> SearchVideoSources { get; set; }

        /// <summary>
        /// Selectable licence-plate lists, each tagged with its list Guid. The unregistered-plate
        /// entry is kept last.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public ObservableCollection<Item> SearchLists { get; set; }

        /// <summary>
        /// Free text split into plate search terms by SearchAsync. Bare words match by Contains and
        /// double-quoted phrases match by Equals.
        /// </summary>
        public string SearchText { get; set; }
        /// <summary>
        /// DateTime.MinValue for SearchFromTime and DateTime.MaxValue for SearchToTime mean an open
        /// end. When both keep these values, no time condition is added.
        /// </summary>
        public DateTime SearchFromTime { get; set; }
        public DateTime SearchToTime { get; set; }

        /// <summary>
        /// Event field that results are ordered by. Ascending false means newest first when the
        /// target is Timestamp.
        /// </summary>
        public string SortTarget { get; set; }
        public bool SortAscending { get; set; }

        /// <summary>
        /// Raises PropertyChanged on every set, even when the value does not change.
        /// </summary>
        public bool TimeoutError
        {
            get
            {
                return _timeoutError;
            }

            set
            {
                _timeoutError = value;
                OnPropertyChanged("TimeoutError");
            }
        }

        public int Page
        {
            get
            {
                return _page;
            }

            set
            {
                // Negative values and unchanged values are ignored, so the page never goes below 0
                // and no redundant change notification is raised.
                if (_page != value && value >= 0)
                {
                    _page = value;
                    OnPropertyChanged("Page");
                }
            }
        }

        public bool SearchInProgress
        {
            get
            {
                return _searchInProgress;
            }
            set
            {
                if (_searchInProgress != value)
                {
                    _searchInProgress = value;
                    OnPropertyChanged("SearchInProgress");
                }
            }
        }

        /// <summary>
        /// Only stored and announced here. Nothing in this class reads it.
        /// </summary>
        public bool SearchEnabled
        {
            get
            {
                return _searchEnabled;
            }
            set
            {
                if (_searchEnabled != value)
                {
                    _searchEnabled = value;
                    OnPropertyChanged("SearchEnabled");
                }
            }
        }

        public LPREventListViewModel LPREventListViewModel { get { return _lprEventListViewModel; } }

        /// <summary>
        /// The dispatcher must be the one owning the UI that binds these collections. Configuration
        /// change events are marshalled back to it before the collections are rebuilt.
        /// </summary>
        public LPRWorkspaceViewModel(ServerCommunication serverCommunication, Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;
            _serverCommunication = serverCommunication;

            SearchCountryCodes = new ObservableCollection<Item>();
            SearchVideoSources = new ObservableCollection<Item>();
            SearchLists = new ObservableCollection<Item>();

            SearchText = string.Empty;
            // Open-ended defaults, so a first search applies no time condition.
            SearchFromTime = DateTime.MinValue;
            SearchToTime = DateTime.MaxValue;
            SortTarget = "Timestamp";
            SortAscending = false;

            // The unknown-country entry is added before UpdateLists runs, so the merge sees it as
            // already present. It is then moved to the end of the sorted list.
            SearchCountryCodes.Add(new Item { IsSelected = true, Text = ClientStrings.LPRWorkSpaceView_CountryCodeUnknownName, Tag = UnknownCountryCodeTag, Tooltip = ClientStrings.LPRWorkSpaceView_CountryCodeUnknownToolTip });
            _lprEventListViewModel = new LPREventListViewModel();
            // The shared cache keeps a reference to this instance through this handler until Close
            // removes it.
            ConfigurationSettingsCache.Instance.ConfigurationSettingsChangedEvent += Instance_ConfigurationSettingsChangedEvent;

            UpdateLists();
        }

        /// <summary>
        /// Unsubscribes from the singleton cache. Without this call the view model stays reachable
        /// and keeps rebuilding its lists on every configuration change.
        /// </summary>
        public void Close()
        {
            ConfigurationSettingsCache.Instance.ConfigurationSettingsChangedEvent -= Instance_ConfigurationSettingsChangedEvent;
        }

        /// <summary>
        /// Builds report header properties and a one-line summary from the current filter
        /// selections, then hands them to LPRReportManager with the group and order stored by the
        /// last search.
        /// </summary>
        public void CreateReport()
        {
            // Both fields are null before any search and after a search that was cut short because
            // a filter had nothing selected. In those cases no report is made.
            if (_currentSearchGroup != null && _currentSearchOrder != null)
            {
                List<KeyValuePair<string, string>> properties = new List<KeyValuePair<string, string>>();
                string periodString = ReportGetFormattedPeriodString(SearchFromTime, SearchToTime);
                properties.Add(new KeyValuePair<string, string>(ClientStrings.LPRReportManager_PropertyNamePeriod, periodString));
                var countryCodes = SearchCountryCodes.Where(x => x.IsSelected).ToList();
                // When every item is selected, the localized "all" text replaces the full list.
                // Otherwise the selected names are joined with commas. For example, DK and NO
                // selected out of three codes gives "DK, NO".
                string countryCodesText = countryCodes.Count() == SearchCountryCodes.Count() ? ClientStrings.LPRReportManager_PropertyValueAllCountryCodes : string.Join(", ", countryCodes.Select(x => x.Text));
                // The summary is shorter than the property text: "all" when every item is
                // selected, the item's own text for exactly one, and the "multiple" text
                // otherwise.
                string listCountryCodesSummary = countryCodes.Count() == SearchCountryCodes.Count() ? ClientStrings.LPRReportManager_PropertyValueAllCountryCodes : countryCodes.Count() == 1 ? countryCodes[0].Text : ClientStrings.LPRReportManager_PropertyValueMultipleCountryCodes;
                properties.Add(new KeyValuePair<string, string>(ClientStrings.LPRReportManager_PropertyNameCountryCodes, countryCodesText));

                var videosources = SearchVideoSources.Where(x => x.IsSelected).ToList();
                string videoSourcesText = videosources.Count() == SearchVideoSources.Count() ? ClientStrings.LPRReportManager_PropertyValueAllVideoSources : string.Join(", ", videosources.Select(x => x.Text));
                string listVideoSourcesSummary = videosources.Count() == SearchVideoSources.Count() ? ClientStrings.LPRReportManager_PropertyValueAllVideoSources : videosources.Count() == 1 ? videosources[0].Text : ClientStrings.LPRReportManager_PropertyValueMultipleVideoSources; properties.Add(new KeyValuePair<string, string>(ClientStrings.LPRReportManager_PropertyNameVideoSources, videoSourcesText));

                var lists = SearchLists.Where(x => x.IsSelected).ToList();
                string listsText = lists.Count() == SearchLists.Count() ? ClientStrings.LPRReportManager_PropertyValueAllLists : string.Join(", ", lists.Select(x => x.Text));
                string listsSummary = lists.Count() == SearchLists.Count() ? ClientStrings.LPRReportManager_PropertyValueAllLists : lists.Count() == 1 ? lists[0].Text : ClientStrings.LPRReportManager_PropertyValueMultipleLists;
                properties.Add(new KeyValuePair<string, string>(ClientStrings.LPRReportManager_PropertyNameLists, listsText));

                if (!string.IsNullOrEmpty(SearchText))
                {
                    properties.Add(new KeyValuePair<string, string>(ClientStrings.LPRReportManager_PropertyLicensePlate, SearchText));
                }

                // The summary fields are separated by four spaces. The plate text is appended only
                // when one was entered.
                string listSummary = periodString + "    " + listCountryCodesSummary + "    " + listVideoSourcesSummary + "    " + listsSummary;
                if (!string.IsNullOrEmpty(SearchText))
                {
                    listSummary += "    " + SearchText;
                }

                LPRReportManager reportManager = new LPRReportManager();
                // The selected video source Tags are unboxed as Guids, so every video source Tag
                // must hold a Guid.
                reportManager.CreateReport(_serverCommunication, videosources.Select(x => (Guid)x.Tag).ToList(), _currentSearchGroup, _currentSearchOrder, properties, listSummary);
            }
        }

        /// <summary>
        /// Create string for report from the search period
        /// </summary>
        internal static string ReportGetFormattedPeriodString(DateTime searchFrom, DateTime searchTo)
        {
            // MinValue and MaxValue stand for an open end and give an empty side. For example, an
            // open start and a set end produce " -> " followed by the formatted end time.
            string fromString = (searchFrom > DateTime.MinValue && searchFrom < DateTime.MaxValue) ? DateTimeFormatter.ToShortDateLongTime(searchFrom) : string.Empty;
            string toString = (searchTo > DateTime.MinValue && searchTo < DateTime.MaxValue) ? DateTimeFormatter.ToShortDateLongTime(searchTo) : string.Empty;
            return string.Format(System.Globalization.CultureInfo.CurrentUICulture, "{0} -> {1}", fromString, toString);
        }

        /// <summary>
        /// Builds one condition group per active filter and combines them with AND. It then runs
        /// the search and handles results from every returned task as they complete. If any filter
        /// has nothing selected, it returns early without contacting the server.
        /// </summary>
        public async Task SearchAsync()
        {

            // TimeoutError is reset here, so the early-return path also clears any error left from
            // the previous search.
            SearchInProgress = true;
            TimeoutError = false;

            List<SearchGroup> searchConditions = new List<SearchGroup>();
            bool noHitConditionChecked = false; // Set to true when a condition has been marked as condition that results in 0 hits

            // N.B. the type needs to be searched for explicitly until search client is updated.
            searchConditions.Add(
                new SearchGroup
                {
                    GroupOperator = LogicalOperator.And,
                    SearchElements = new SearchElement[]
                        {
                            new SearchElement
                            {
                                SearchOperator = SearchOperator.Equals,
                                SearchTarget = "Type",
                                SearchValue = "LPR Event"
                            }
                        }
                });

            // Whitespace-only text adds no condition.
            if (!string.IsNullOrWhiteSpace(SearchText))
            {
                var searchElements = new List<SearchElement>();

                // At each position a bare word is tried first. A double quote is not a word
                // character, so a quoted phrase is taken whole by the second branch. For example,
                // AB "CD EF" gives the terms AB and "CD EF". A quote with no closing quote falls
                // back to matching the word that follows it.
                var re = new Regex("(?<match>\\w+)|\\\"(?<match>[\\w\\s]*)\"");
                MatchCollection mc = re.Matches(SearchText);
                foreach (Match m in mc)
                {
                    // Value is the full match, so quoted matches still include their quotes at
                    // this point.
                    string val = m.Value;
                    val = val.Trim();
                    if (val.StartsWith("\"", StringComparison.OrdinalIgnoreCase) && val.EndsWith("\"", StringComparison.OrdinalIgnoreCase))
                    {
                        // Strips the surrounding quotes, so a quoted phrase becomes an exact
                        // match. "CD EF" becomes CD EF.
                        val = val.Substring(1, val.Length - 2);
                        val = val.Trim();
                        searchElements.Add(
                            new SearchElement
                            {
                                SearchOperator = SearchOperator.Equals,
                                SearchTarget = "ObjectValue",
                                SearchValue = val
                            });
                    }
                    else
                    {
                        // A bare word matches any plate value that contains it.
                        searchElements.Add(
                            new SearchElement
                            {
                                SearchOperator = SearchOperator.Contains,
                                SearchTarget = "ObjectValue",
                                SearchValue = val
                            });
                    }

                }
                // Text made only of punctuation produces no matches, so no empty group is added.
                if (searchElements.Count > 0)
                {
                    searchConditions.Add(new SearchGroup
                    {
                        GroupOperator = LogicalOperator.And,
                        SearchElements = searchElements.ToArray()
                    });
                }
            }

            // If either bound is set, both comparisons are added, with the open side still at
            // MinValue or MaxValue. Both bounds are exclusive.
            if (SearchFromTime != DateTime.MinValue || SearchToTime != DateTime.MaxValue)
            {
                searchConditions.Add(new SearchGroup
                {
                    GroupOperator = LogicalOperator.And,
                    SearchElements = new SearchElement[]
                        {
                            new SearchElement
                                    {
                                        SearchOperator = SearchOperator.GreaterThan,
                                        SearchTarget = "Timestamp",
                                        SearchValue = SearchFromTime
                                    },
                            new SearchElement
                                    {
                                        SearchOperator = SearchOperator.LessThan,
                                        SearchTarget = "Timestamp",
                                        SearchValue = SearchToTime
                                    }
                        }
                });
            }

            // Splits the country codes into selected and unselected items and notes whether the
            // unknown entry is selected. This choice decides between an exclusion filter and an
            // inclusion filter.
            var countryCodesSelected = new List<Item>();
            var countryCodesNotSelected = new List<Item>();
            bool unknownCountryCodeSelected = false;
            foreach (Item item in SearchCountryCodes)
            {
                if (item.IsSelected)
                {
                    countryCodesSelected.Add(item);
                    if (item.Tag.Equals(UnknownCountryCodeTag))
                    {
                        unknownCountryCodeSelected = true;
                    }
                }
                else
                {
                    countryCodesNotSelected.Add(item);
                }
            }

            // Nothing selected out of a non-empty list can match nothing, which flags the early
            // return.
            if (countryCodesSelected.Count == 0 && SearchCountryCodes.Count > 0)
            {
                noHitConditionChecked = true;
            }
            else if (countryCodesSelected.Count != SearchCountryCodes.Count)
            {
                // When unknown is selected, events whose code is not in the list must still match.
                // Only the unselected known codes are excluded, with NotEquals joined by AND. For
                // example, with DK, NO and unknown, selecting DK and unknown gives CustomTag !=
                // NO.
                if (unknownCountryCodeSelected)
                {
                    var objectsToRemoveList = new List<SearchElement>();
                    foreach (Item item in countryCodesNotSelected)
                    {
                        objectsToRemoveList.Add(new SearchElement
                        {
                            SearchOperator = SearchOperator.NotEquals,
                            SearchTarget = "CustomTag",
                            SearchValue = item.Tag
                        });
                    }

                    if (objectsToRemoveList.Count > 0)
                    {
                        searchConditions.Add(new SearchGroup
                        {
                            GroupOperator = LogicalOperator.And,
                            SearchElements = objectsToRemoveList.ToArray()
                        });
                    }
                }
                else
                {
                    // Without unknown, only the selected codes are allowed, joined by OR. For
                    // example, selecting only DK gives CustomTag == DK.
                    var objectsToRemoveList = new List<SearchElement>();
                    foreach (Item item in countryCodesSelected)
                    {
                        if (!item.Tag.Equals(UnknownCountryCodeTag))
                        {
                            objectsToRemoveList.Add(new SearchElement
                            {
                                SearchOperator = SearchOperator.Equals,
                                SearchTarget = "CustomTag",
                                SearchValue = item.Tag
                            });
                        }
                    }
                    if (objectsToRemoveList.Count > 0)
                    {
                        searchConditions.Add(new SearchGroup
                        {
                            GroupOperator = LogicalOperator.Or,
                            SearchElements = objectsToRemoveList.ToArray()
                        });
                    }
                }
            }

            // Add video source to search
            var videoSourcesSelected = new List<Item>();
            foreach (Item item in SearchVideoSources)
            {
                if (item.IsSelected)
                {
                    videoSourcesSelected.Add(item);
                }
            }

            // Same rule as the country codes: no source selected means no hits, and every source
            // selected adds no condition.
            if (videoSourcesSelected.Count == 0 && SearchVideoSources.Count > 0)
            {
                noHitConditionChecked = true;
            }
            else if (videoSourcesSelected.Count != SearchVideoSources.Count)
            {
                // Sources are matched by display name against SourceName, not by their Guid Tag.
                var objectsToRemoveList = new List<SearchElement>();
                foreach (Item item in videoSourcesSelected)
                {
                    objectsToRemoveList.Add(new SearchElement
                    {
                        SearchOperator = SearchOperator.Equals,
                        SearchTarget = "SourceName",
                        SearchValue = item.Text
                    });
                }

                searchConditions.Add(new SearchGroup
                {
                    GroupOperator = LogicalOperator.Or,
                    SearchElements = objectsToRemoveList.ToArray()
                });
            }

            // Add lists to search
            var listsSelected = new List<Item>();
            foreach (Item item in SearchLists)
            {
                if (item.IsSelected)
                {
                    listsSelected.Add(item);
                }
            }

            // Same all, none or partial handling for plate lists. A partial selection matches the
            // Message field against each selected list name.
            if (listsSelected.Count == 0 && SearchLists.Count > 0)
            {
                noHitConditionChecked = true;
            }
            else if (listsSelected.Count != SearchLists.Count)
            {
                {
                    var objectsToRemoveList = new List<SearchElement>();
                    foreach (Item item in listsSelected)
                    {
                        // Solves a problem with not finding events with no list and comparing strings with CultureInfo.CurrentUICulture
                        string searchValue = item.Text;
                        // The unregistered entry is shown with the localized
                        // ClientStrings.ListUnlisted text. The query therefore uses the fixed
                        // Constants name instead.
                        if ((Guid)item.Tag == Constants.UnregisteredPlateId)
                        {
                            searchValue = Constants.UnregisteredPlateName;
                        }

                        objectsToRemoveList.Add(new SearchElement
                        {
                            SearchOperator = SearchOperator.Equals,
                            SearchTarget = "Message",
                            SearchValue = searchValue
                        });
                    }

                    searchConditions.Add(new SearchGroup
                    {
                        GroupOperator = LogicalOperator.Or,
                        SearchElements = objectsToRemoveList.ToArray()
                    });
                }
            }

            // In order to return an optimized ok result for this scenario
            if (noHitConditionChecked)
            {
                // Clear and remove listenings to events in the list of events from other sites.
                _currentSearchGroup = null;
                // Clearing the stored group and order stops CreateReport from reporting on a
                // search that was never run.
                _currentSearchOrder = null;
                _lprEventListViewModel.ClearSearch();

                SearchInProgress = false;
                return;
            }

            // The top-level AND always contains at least the event-type group.
            var searchGroup = new SearchGroup()
            {
                GroupOperator = LogicalOperator.And,
                SearchGroups = searchConditions.ToArray(),
            };

            var searchOrders = new SearchOrders
            {
                Orders = new SearchOrder[]
                {
                    new SearchOrder
                    {
                        // SortTarget is passed as given, so it must name a field the server can
                        // order by.
                        Direction = SortAscending ? Direction.Ascending : Direction.Descending,
                        Target = SortTarget
                    }
                }
            };

            _currentSearchGroup = searchGroup;
            _currentSearchOrder = searchOrders;

            // A fresh SearchId lets results from this run be told apart from those of earlier runs
            // still in flight.
            var searchInfo = new SearchInfo
            {
                SearchId = Guid.NewGuid(),
                SearchGroup = searchGroup,
                SearchOrders = searchOrders,
                Page = _page,
                PageSize = 100
            };

            // Set before any result can arrive, so the id checks in the loop below compare against
            // this run.
            _currentSearchId = searchInfo.SearchId;

            // The list view model is told about the new search before the server is queried, so it
            // is ready for UpdateSearchLines.
            _lprEventListViewModel.StartSearch(searchInfo);

            // The search can come back as several tasks, and each SearchResult carries its own
            // SiteId. The tasks are materialized into a list so that finished ones can be removed.
            var searchTasks = _serverCommunication.SearchLPREventsAsync(searchInfo, null).ToList();

            Task<SearchResult> searchTask;
            // Processes results in completion order, so faster result sets appear first.
            do
            {
                // Task.WhenAny returns a task that has already completed, so reading Result below
                // does not block.
                searchTask = await Task.WhenAny(searchTasks);
                // Worked out before the lines are merged in. It is true only for the first batch
                // to arrive while on page 0 with an empty list.
                var initialPage = _lprEventListViewModel.LPREventLines.Count == 0 && Page == 0;
                if (searchTask.Result.Result != null)
                {
                    // Results are merged even when their SearchId is not the current one. The list
                    // view model receives the id and can tell them apart.
                    _lprEventListViewModel.UpdateSearchLines(searchTask.Result.SearchId, searchTask.Result.Result, searchTask.Result.SiteId, _serverCommunication);
                }
                // Only the current search may set the timeout flag, so a late timeout from an
                // older run does not mark the newer one.
                if (searchTask.Result.TimeoutError && searchTask.Result.SearchId == _currentSearchId)
                {
                    TimeoutError = true;
                }
                if (searchTask.Result.SearchId == _currentSearchId)
                {
                    SearchResultsReady(this, new SearchResultReadyEventArgs(initialPage));
                }

                // Removing the finished task lets the next WhenAny wait only on tasks that are
                // still pending.
                searchTasks.Remove(searchTask);
            }
            while (searchTasks.Any());

            // Uses the last task to finish. If a newer search took over, its progress flag and id
            // are left untouched.
            if (searchTask.Result.SearchId == _currentSearchId)
            {
                _currentSearchId = Guid.Empty;
                SearchInProgress = false;
            }
        }

        /// <summary>
        /// The cache can raise this event on any thread. When the calling thread's dispatcher
        /// differs from _dispatcher, the handler re-queues itself there and returns, because the
        /// bound collections must only change on their owner thread.
        /// </summary>
        private void Instance_ConfigurationSettingsChangedEvent(object sender, EventArgs e)
        {
            if (System.Windows.Threading.Dispatcher.CurrentDispatcher != _dispatcher)
            {
                _dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() => Instance_ConfigurationSettingsChangedEvent(sender, e)));
                return;
            }

            UpdateLists();
        }

        /// <summary>
        /// Merges configuration into the three filter collections. Existing items keep their
        /// selection, new ones are added selected, and items missing from the configuration are
        /// kept. Each list is sorted with its special entry moved last. Each collection is then
        /// refilled in place, so its bindings stay attached.
        /// </summary>
        private void UpdateLists()
        {
            // Country codes
            List<Item> countryCodesSelectedItems = new List<Item>(SearchCountryCodes);
            // The current items were copied above, so they can be merged and sorted before the
            // bound collection is cleared.
            var countryCodes = ConfigurationSettingsCache.Instance.CountryCodes;

            foreach (var countryCode in countryCodes)
            {
                if (!DoesListContainItemWithTag(countryCodesSelectedItems, countryCode))
                {
                    string countryCodeTooltip = string.Empty;

                    if (Constants.CountryCodeMappingReverse.ContainsKey(countryCode))
                    {
                        countryCodeTooltip = ClientStrings.ResourceManager.GetString("CountryModule_" + Constants.CountryCodeMappingReverse[countryCode]);
                    }

                    // Duplicates are detected by the full code in Tag, while Text shows the
                    // trimmed form. For example, "NO-11.16" is shown as "NO".
                    countryCodesSelectedItems.Add(new Item { IsSelected = true, Text = TrimCountryCodeForUI(countryCode), Tag = countryCode, Tooltip = countryCodeTooltip });
                }
            }

            // Sorting relies on how Item compares itself.
            countryCodesSelectedItems.Sort();

            // Always put the unknown country code last
            foreach (var item in countryCodesSelectedItems)
            {
                // Every country code Tag is cast to string. The break ends the loop right after
                // the list is modified, which avoids the exception a List enumerator raises once
                // its list changes.
                if (((string)item.Tag).Equals(UnknownCountryCodeTag))
                {
                    countryCodesSelectedItems.Remove(item);
                    countryCodesSelectedItems.Add(item);
                    break;
                }
            }

            // Cleared and refilled rather than replaced, so views bound to this collection
            // instance see the new content.
            SearchCountryCodes.Clear();
            foreach (var item in countryCodesSelectedItems)
            {
                SearchCountryCodes.Add(item);
            }

            OnPropertyChanged("SearchCountryCodes");

            // Video souces
            List<Item> videoSourcesSelectedItems = new List<Item>(SearchVideoSources);
            var videoSources = ConfigurationSettingsCache.Instance.VideoSources;

            foreach (var videoSource in videoSources)
            {
                // Video sources are matched by their Guid Id, so a renamed source keeps its
                // existing item and its old Text.
                if (!DoesListContainItemWithTag(videoSourcesSelectedItems, videoSource.Id))
                {
                    videoSourcesSelectedItems.Add(new Item { IsSelected = true, Text = videoSource.Name, Tag = videoSource.Id, Tooltip = videoSource.Name });
                }
            }

            videoSourcesSelectedItems.Sort();

            SearchVideoSources.Clear();
            foreach (var item in videoSourcesSelectedItems)
            {
                SearchVideoSources.Add(item);
            }

            OnPropertyChanged("SearchVideoSources");

            // Lists
            List<Item> listsSelectedItems = new List<Item>(SearchLists);
            var lists = ConfigurationSettingsCache.Instance.LicensePlateLists;

            foreach (var list in lists)
            {
                // Lists are matched by ListId, so renaming a list does not add a second entry.
                if (!DoesListContainItemWithTag(listsSelectedItems, list.ListId))
                {
                    var itemName = list.ListName;
                    if (list.ListId == Constants.UnregisteredPlateId)
                    {
                        itemName = ClientStrings.ListUnlisted;
                    }
                    listsSelectedItems.Add(new Item { IsSelected = true, Text = itemName, Tag = list.ListId, Tooltip = itemName });
                }
            }

            listsSelectedItems.Sort();

            // Always put the unregistered in the end
            foreach (var item in listsSelectedItems)
            {
                // Same move-to-end and break as for the unknown country code. Every list Tag is
                // unboxed as a Guid.
                if (((Guid)item.Tag).Equals(Constants.UnregisteredPlateId))
                {
                    listsSelectedItems.Remove(item);
                    listsSelectedItems.Add(item);
                    break;
                }
            }

            SearchLists.Clear();
            foreach (var item in listsSelectedItems)
            {
                SearchLists.Add(item);
            }

            OnPropertyChanged("SearchLists");

            // Raised after all three collections are rebuilt, so subscribers see consistent lists.
            ListsUpdated(this, new EventArgs());
        }

        /// <summary>
        /// Linear search by Tag using object.Equals. Boxed Guids compare by value, and strings
        /// compare by ordinal content.
        /// </summary>
        private static bool DoesListContainItemWithTag(List<Item> list, object tag)
        {
            foreach (var lpItem in list)
            {
                if (((object)lpItem.Tag).Equals(tag))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sentinel tag for the unknown-country entry, kept apart from real code tags. When it is
        /// selected, SearchAsync switches to the exclusion filter.
        /// </summary>
        private const string UnknownCountryCodeTag = "UNKNOWN_COUNTRY_CODE_TAG";

        /// <summary>
        /// Strip off sub-site information
        /// From 'NO-11.16' to 'NO'
        /// </summary>
        public static string TrimCountryCodeForUI(string countryCode)
        {
            // Uses the last hyphen only. "A-B-C" becomes "A-B", a code without a hyphen is
            // returned unchanged, and "-X" becomes an empty string.
            int pos = countryCode.LastIndexOf('-');
            if (pos >= 0)
            {
                return countryCode.Substring(0, pos);
            }
            return countryCode;
        }
    }
}
