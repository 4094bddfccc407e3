/*
 * View model for a dialog that lets the user browse, search, add and remove plates in license
 * plate lists, one page of 1000 plates at a time. Changing the selected list, the search text or
 * the page starts an asynchronous SearchList call tagged with a fresh search id. Its continuation
 * is posted to the dispatcher, and only a response whose id matches the latest search updates
 * LPRPlates. The available lists are rebuilt from ConfigurationSettingsCache at construction and
 * on each cache change, and Close must be called to detach from that event. Adding and removing
 * both refresh the current page once they succeed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using VideoOS.LPR.Plugin.Client.Communication;
using VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels;

namespace VideoOS.LPR.Plugin.Client.Dialogs
{
    public class ManageListsViewModel : BaseViewModel
    {
        /// <summary>
        /// Sent with every search and also used to compute the displayed range and to decide
        /// whether paging controls are shown.
        /// </summary>
        private const int _pageSize = 1000;
        private Window _window;
        private Dispatcher _dispatcher;
        private string _listsTooltip;
        private ICollection<ListModel> _lprLists;
        private ListModel _selectedList;
        private string _noSearchResultStr = "";
        private string _pageText = "";
        private bool _noSearchReslt;
        private int _page;
        private bool _showPage;
        /// <summary>
        /// Id of the most recent search; a response carrying any other id does not change the
        /// plates, so a late reply cannot overwrite newer results.
        /// </summary>
        private Guid _searchId;
        private ObservableCollection<PlateModel> _plates = new ObservableCollection<PlateModel>();
        private ICommand _searchCommand;
        private ICommand _addCommand;
        private ICommand _removeCommand;
        private ICommand _clearSearchCommand;
        private ICommand _closeCommand;
        private ICommand _pageUpCommand;
        private ICommand _pageDownCommand;
        private string _searchText = "";
        private ServerCommunication _serverCommunication;

        public ManageListsViewModel(ServerCommunication serverCommunication, Window window, Dispatcher dispatcher)
        {
            _serverCommunication = serverCommunication;
            _window = window;
            _dispatcher = dispatcher;
            // The cache holds a reference to this instance through this handler until Close
            // removes it.
            ConfigurationSettingsCache.Instance.ConfigurationSettingsChangedEvent += InstanceConfigurationSettingsChangedEvent;
            UpdateLPRLists();

            _searchCommand = new DelegateCommand(SearchEvents);
            _addCommand = new DelegateCommand(AddEvents);
            _removeCommand = new DelegateCommand(RemoveEvents);
            _clearSearchCommand = new DelegateCommand(ClearSearch);
            _closeCommand = new DelegateCommand(CloseWindow);
            _pageUpCommand = new DelegateCommand(PageUp);
            _pageDownCommand = new DelegateCommand(PageDown);

            VideoOS.Platform.ClientControl.Instance.RegisterUIControlForAutoTheming(window);
        }

        /// <summary>
        /// Call when the dialog closes; otherwise the cache event keeps this instance alive and it
        /// keeps rebuilding its lists.
        /// </summary>
        public void Close()
        {
            _window = null;
            ConfigurationSettingsCache.Instance.ConfigurationSettingsChangedEvent -= InstanceConfigurationSettingsChangedEvent;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public ICollection<ListModel> LPRLists
        {
            get
            {
                return _lprLists;
            }
            set
            {
                _lprLists = value;
                OnPropertyChanged("LPRLists");
            }
        }

        public string ListsTooltip
        {
            get
            {
                return _listsTooltip;
            }
            set
            {
                if (_listsTooltip != value)
                {
                    _listsTooltip = value;
                    OnPropertyChanged("ListsTooltip");
                }
            }
        }

        public ListModel SelectedList
        {
            get
            {
                return _selectedList;
            }

            set
            {
                // Null, and lists with an empty ListId, are ignored, so the previous list stays
                // selected. A new selection searches using the page number that is already
                // current.
                if (_selectedList != value && value != null && value.ListId != Guid.Empty)
                {
                    _selectedList = value;
                    OnPropertyChanged("SelectedList");
                    StartSearch();
                }
            }
        }

        /// <summary>
        /// Changed only by PageUp and PageDown; every actual change starts a new search.
        /// </summary>
        private int Page
        {
            get
            {
                return _page;
            }
            set
            {
                if (_page != value)
                {
                    _page = value;
                    StartSearch();
                }
            }
        }

        public string PageText
        {
            get
            {
                return _pageText;
            }

            set
            {
                _pageText = value;
                OnPropertyChanged("PageText");
            }
        }

        public bool ShowPage
        {
            get
            {
                return _showPage;
            }

            set
            {
                _showPage = value;
                OnPropertyChanged("ShowPage");
            }
        }

        public string NoSearchResultText
        {
            get
            {
                return _noSearchResultStr;
            }

            set
            {
                _noSearchResultStr = value;
                OnPropertyChanged("NoSearchResultText");
            }
        }

        public bool NoSearchResult
        {
            get
            {
                return _noSearchReslt;
            }

            set
            {
                _noSearchReslt = value;
                OnPropertyChanged("NoSearchResult");
            }
        }

        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                if (_searchText != value)
                {
                    _searchText = value;
                    OnPropertyChanged("SearchText");
                    // Every change of the text starts a search; results from earlier ones are
                    // discarded by their id.
                    StartSearch();
                }
            }
        }
        private void InstanceConfigurationSettingsChangedEvent(object sender, EventArgs e)
        {
            UpdateLPRLists();
        }

        /// <summary>
        /// Reads the selection and text once so that the request uses one consistent snapshot; does
        /// nothing until a list is selected. The new id supersedes any search still running.
        /// </summary>
        private void StartSearch()
        {
            var tmpSelectedList = SelectedList;
            if (tmpSelectedList == null)
                return;
            var tmpSearchText = SearchText;
            _searchId = Guid.NewGuid();

            Task<SearchListResp> task = _serverCommunication.SearchList(tmpSelectedList.SiteId, _searchId, tmpSelectedList.ListId, tmpSelectedList.ListName, tmpSearchText, _page, _pageSize);
            // ExecuteSynchronously runs this on the thread that finished the task, and it only
            // posts work to the dispatcher, so LPRPlates is changed on the UI thread.
            task.ContinueWith(t =>
            {
                _dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    if (!t.IsFaulted)
                    {
                        SearchListResp resp = t.Result;
                        if (resp != null)
                            SetSearchResult(resp);
                    }
                    else
                    {
                        // Marks every inner exception as handled so the task's failure counts as
                        // observed; the plates shown stay as they were.
                        t.Exception.Handle(x =>
                        {
                            return true;
                        });
                    }
                }));
            }, TaskContinuationOptions.ExecuteSynchronously);
        }

        /// <summary>
        /// Updates rows in place instead of swapping the collection, so the bound list keeps its
        /// items and only changed numbers raise notifications. Example: 5 rows shown and 3 plates
        /// returned updates the first 3 rows, then removes indexes 4 and 3 from the end.
        /// </summary>
        private void SetSearchResult(SearchListResp resp)
        {
            if (_searchId == resp.SearchId && resp.Plates != null)
            {
                int index = 0;
                foreach (var plate in resp.Plates)
                {
                    if (LPRPlates.Count() > index)
                    {
                        // Reused rows keep their previous ListId and SiteId; only Number is
                        // replaced.
                        if (plate != LPRPlates.ElementAt(index).Number)
                            LPRPlates.ElementAt(index).Number = plate;
                    }
                    else
                    {
                        LPRPlates.Add(new PlateModel()
                        {
                            Number = plate,
                            ListId = resp.ListId,
                            SiteId = resp.SiteId
                        });
                    }
                    index++;
                }
                if (LPRPlates.Count > resp.Plates.Count())
                {
                    for (int removeIndex = LPRPlates.Count - 1; removeIndex >= resp.Plates.Count(); removeIndex--)
                        LPRPlates.RemoveAt(removeIndex);
                }
                // Example: page 2 with 1000 plates gives pageStart 2001 and pageEnd "3000". An
                // empty page leaves pageEnd empty.
                int pageStart = _page * _pageSize + 1;
                string pageEnd = LPRPlates.Count > 0 ? (pageStart - 1 + LPRPlates.Count).ToString(CultureInfo.CurrentCulture) : "";
                PageText = string.Format(CultureInfo.CurrentUICulture, "{0} - {1}", pageEnd, pageStart);
                // Shown when a full page suggests more plates may follow, or on any later page so
                // the user can go back; page 0 with 999 plates hides it.
                ShowPage = (LPRPlates != null && (LPRPlates.Count >= _pageSize || _page > 0));
            }
            // Runs even for stale responses, so the empty-state text always follows the current
            // SearchText.
            SetNoSearchResultString();
        }

        /// <summary>
        /// Sends a single plate. On success it reruns the current search so the plate appears if it
        /// matches the filter and page; on failure it shows an error box on the UI thread.
        /// </summary>
        private void AddPlate(ListModel list, string plate)
        {
            Task task = _serverCommunication.AddToList(list.SiteId, list.ListId, list.ListName, new[] { plate });
            task.ContinueWith(new Action<Task>((Task t) =>
                {
                    _dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        if (!t.IsFaulted)
                        {
                            StartSearch();
                        }
                        else
                        {
                            var messageBox = new MessageBox(ClientResources.ClientStrings.ManageListsErrorAdding, ClientResources.ClientStrings.ManageListsErrorAddCaption);
                            VideoOS.Platform.ClientControl.Instance.RegisterUIControlForAutoTheming(messageBox);
                            messageBox.ShowDialog();
                            t.Exception.Handle(x =>
                            {
                                return true;
                            });
                        }
                    }));
                }));
        }

        private void RemovePlate(ListModel list, string plate)
        {
            // The confirmation window is given the server communication and performs the removal
            // itself; ShowDialog blocks until it closes.
            var removeListWindow = new RemoveListWindow(list.SiteId, list.ListName, plate, _serverCommunication, _window);
            removeListWindow.RemovePlateEvent += removeWindow_RemovePlateEvent;
            // When the dialog does not return true, the handler is detached here; otherwise the
            // event handler detaches itself.
            if (!removeListWindow.ShowDialog().Value)
                removeListWindow.RemovePlateEvent -= removeWindow_RemovePlateEvent;
        }

        /// <summary>
        /// Refreshes the current page after a removal, then detaches so the window no longer
        /// references this view model.
        /// </summary>
        private void removeWindow_RemovePlateEvent(object sender, EventArgs e)
        {
            StartSearch();
            (sender as RemoveListWindow).RemovePlateEvent -= removeWindow_RemovePlateEvent;
        }

        private void SetNoSearchResultString()
        {
            // The text is rebuilt on every result but is only meant to show while NoSearchResult
            // is true, which happens when no plates are listed.
            NoSearchResultText = string.Format(CultureInfo.CurrentCulture, ClientResources.ClientStrings.ManagedListsNoSearchhResult, SearchText);
            NoSearchResult = LPRPlates.Count <= 0;
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public ObservableCollection<PlateModel> LPRPlates
        {
            get
            {
                return _plates;
            }
            set
            {
                _plates = value;
            }
        }

        /// <summary>
        /// Skips the list whose id is Constants.UnregisteredPlateId and lists on sites without read
        /// access. The tooltip says it is loading only while nothing passed the filter and the
        /// cache reports its lists as incomplete. The selection is not reset here.
        /// </summary>
        private void UpdateLPRLists()
        {
            ICollection<ListModel> newLPRLists = new List<ListModel>();
            foreach (var item in ConfigurationSettingsCache.Instance.LicensePlateLists)
            {
                if (item.ListId != Constants.UnregisteredPlateId && LPRPluginDefinition.HasListsReadAccess(item.SiteId))
                {
                    newLPRLists.Add(item);
                }
            }
            if (newLPRLists.Count == 0 && !ConfigurationSettingsCache.Instance.LicensePlateListsComplete)
            {
                ListsTooltip = ClientResources.ClientStrings.Loading;
            }
            else
            {
                ListsTooltip = ClientResources.ClientStrings.ManageListsSelect;
            }
            LPRLists = newLPRLists;
        }


        public ICommand SearchCommand
        {
            get { return _searchCommand; }
        }

        public ICommand AddCommand
        {
            get { return _addCommand; }
        }

        public ICommand RemoveCommand
        {
            get { return _removeCommand; }
        }

        public ICommand ClearSearchCommand
        {
            get { return _clearSearchCommand; }
        }

        public ICommand CloseWindowCommand
        {
            get { return _closeCommand; }
        }

        public ICommand PageUpCommand
        {
            get { return _pageUpCommand; }
        }

        public ICommand PageDownCommand
        {
            get { return _pageDownCommand; }
        }

        private void SearchEvents(object obj)
        {
            StartSearch();
        }

        private void ClearSearch(object obj)
        {
            // Goes through the setter, so a search runs only if the text was not already empty.
            SearchText = "";
        }

        private void RemoveEvents(object obj)
        {
            // The command parameter must be the plate string; any other value is ignored.
            string plate = obj as string;
            if (plate != null)
            {
                RemovePlate(SelectedList, plate);
            }
        }

        private void AddEvents(object obj)
        {
            // The current search text is what gets added as the plate number.
            AddPlate(SelectedList, SearchText);
        }

        private void CloseWindow(object obj)
        {
            // Closes the window passed as the command parameter; it does not call this view
            // model's Close.
            Window window = obj as Window;
            if (window != null)
            {
                window.Close();
            }
        }

        private void PageUp(object obj)
        {
            // No upper bound; paging past the last page gives an empty page and the no-result
            // message.
            Page += 1;
        }

        private void PageDown(object obj)
        {
            // Keeps the page at zero or above.
            if (Page > 0)
                Page -= 1;
        }
    }

    /// <summary>
    /// One row of the plate list. Number notifies on every set, IsSelected only when it changes,
    /// and ListId and SiteId never notify.
    /// </summary>
    public class PlateModel : BaseViewModel
    {
        private string _number;

        private bool _isSelected;

        public string Number
        {
            get
            {
                return _number;
            }
            set
            {
                _number = value;
                OnPropertyChanged("Number");
            }
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        public Guid ListId { get; set; }
        public Guid SiteId { get; set; }

    }
}
