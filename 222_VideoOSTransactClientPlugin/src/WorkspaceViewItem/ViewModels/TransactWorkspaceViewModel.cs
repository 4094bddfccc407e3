/*
 * Drives the Transact workspace: it holds the selectable sources, the search filters and one page
 * of transaction lines. The Search, PreviousPage and NextPage commands first set _currentPage and
 * then call PerformSearch. PerformSearch asks the query client for PageSize lines starting at
 * _currentPage * PageSize, writes an audit entry, refills TransactLines and updates PageText. A
 * failed query sets ServerError, which disables both paging commands until a later query succeeds.
 */
using VideoOS.Transact.ClientPlugin.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Windows.Input;
using VideoOS.Platform;
using VideoOS.Platform.Transact.Services.Client;
using VideoOS.Platform.Transact.Services.DataContracts;
using VideoOS.Platform.Transact.Services.Exceptions;
using VideoOS.Platform.Util;
using VideoOS.UI.Common.WPF.MultipleSelectComboBoxControl;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Transact.Common;
using VideoOS.Transact.Common.AuditLog;

namespace VideoOS.Transact.ClientPlugin.WorkspaceViewItem.ViewModels
{
    /// <summary>
    /// Main view model for the Transact workspace.
    /// </summary>
    internal class TransactWorkspaceViewModel : ViewModelBase
    {
        /// <summary>
        /// Used both as the request size and as the test in HasNextPage: a full page suggests that
        /// more lines may follow.
        /// </summary>
        private const int PageSize = 100;

        private readonly ObservableCollection<TransactLineViewModel> _transactLines = new ObservableCollection<TransactLineViewModel>();

        /// <summary>
        /// Zero-based page index; the server offset is this value times PageSize.
        /// </summary>
        private int _currentPage;
        private string _pageText = string.Empty;

        private readonly ITransactQueryClient _queryClient;
        private readonly ITransactSourceItemManager _itemManager;
        private readonly IAuditLogger _auditLogger;

        private string _searchText;
        private string _errorText;
        private bool _serverError;
        private TransactLineViewModel _selectedLine;
        private LineVideoViewModel _selectedLineVideo;
        private bool _searchInProgress;
        private DateTime _searchTimeIntervalBegin;
        private DateTime _searchTimeIntervalEnd;

        private readonly DelegateCommand _searchCommand;
        private readonly DelegateCommand _previousPageCommand;
        private readonly DelegateCommand _nextPageCommand;
        private readonly ObservableCollection<Item<Platform.Item>> _sources;
        private Image _fontImage;

        public TransactWorkspaceViewModel(ITransactQueryClient queryClient, ITransactSourceItemManager itemManager, IAuditLogger auditLogger)
        {
            _queryClient = queryClient;
            _itemManager = itemManager;
            _auditLogger = auditLogger;
            _searchCommand = new DelegateCommand(_ =>
            {
                // A new search always starts again at the first page.
                ResetPagingAndSearch();
            });
            // The CanExecute predicates are checked again only when FireCanExecuteChanged is
            // called, after each search and on every ServerError change.
            _previousPageCommand = new DelegateCommand(_ => DecreasePageAndSearch(), _ => HasPreviousPage());
            _nextPageCommand = new DelegateCommand(_ => IncreasePageAndSearch(), _ => HasNextPage());
            // PerformSearch compares this name to decide whether to sort the results by timestamp
            // on the client.
            Sorting = nameof(Platform.Transact.SortOrder.TimeDescending);

            // Only licensed sources are added, ordered by name with a numeric-aware compare. Each
            // starts selected, so the first search covers all of them.
            _sources = new ObservableCollection<Item<Platform.Item>>();
            
            // Get all items with license and that are enabled
            _itemManager.GetItems().Cast<Common.Configuration.TransactSourceItem>().Where(i => i.IsLicensed).OrderBy(i => i.Name, Comparer<string>.Create(Sort.NumericStringCompare)).Select(s => new Item<Platform.Item>
            {
                Text = s.DecoratedName,
                Tag = s,
                Tooltip = s.Name,
                IsSelected = true
            }).ForEach(s => Sources.Add(s));
        }

        public Image FontImage
        {
            get { return _fontImage; }
            set
            {
                // Raise change event to make the inner controls update their sizes and for the IconButton control to refresh the font image
                SetProperty(ref _fontImage, value, nameof(FontImage));
            }
        }

        public ObservableCollection<Item<Platform.Item>> Sources
        {
            get { return _sources; }
        }

        public ObservableCollection<TransactLineViewModel> TransactLines
        {
            get { return _transactLines; }
        }

        public TransactLineViewModel SelectedLine
        {
            get { return _selectedLine; }
            set
            {
                // The video view model is rebuilt before the SelectedLine change is raised, and
                // setting null clears it.
                SelectedLineVideo = value != null ? new LineVideoViewModel(value) : null;
                SetProperty(ref _selectedLine, value, nameof(SelectedLine));
            }
        }

        public LineVideoViewModel SelectedLineVideo
        {
            get { return _selectedLineVideo; }
            private set
            {
                SetProperty(ref _selectedLineVideo, value, nameof(SelectedLineVideo));
            }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                SetProperty(ref _searchText, value, nameof(SearchText));
            }
        }

        public bool ServerError
        {
            get { return _serverError; }
            private set
            {
                SetProperty(ref _serverError, value, nameof(ServerError));
                // Both paging predicates read ServerError, so the buttons must be checked again
                // whenever it changes.
                _previousPageCommand.FireCanExecuteChanged();
                _nextPageCommand.FireCanExecuteChanged();
            }
        }

        public string ErrorText
        {
            get { return _errorText; }
            set { SetProperty(ref _errorText, value, nameof(ErrorText)); }
        }

        public string PageText
        {
            get { return _pageText; }
            // Null becomes an empty string, so bindings never see null.
            private set { SetProperty(ref _pageText, value ?? string.Empty, nameof(PageText)); }
        }

        public DateTime SearchTimeIntervalBegin
        {
            get { return _searchTimeIntervalBegin; }
            set
            {
                SetProperty(ref _searchTimeIntervalBegin, value, nameof(SearchTimeIntervalBegin));
            }
        }

        public DateTime SearchTimeIntervalEnd
        {
            get { return _searchTimeIntervalEnd; }
            set
            {
                SetProperty(ref _searchTimeIntervalEnd, value, nameof(SearchTimeIntervalEnd));
            }
        }

        public string Sorting { get; set; }

        public ICommand Search
        {
            get { return _searchCommand; }
        }

        public ICommand PreviousPage
        {
            get { return _previousPageCommand; }
        }

        public ICommand NextPage
        {
            get { return _nextPageCommand; }
        }

        public bool SearchInProgress
        {
            get { return _searchInProgress; }
            private set { SetProperty(ref _searchInProgress, value, nameof(SearchInProgress)); }
        }

        private void IncreasePageAndSearch()
        {
            // No bounds check is done here; the range is enforced only through HasNextPage gating
            // the command.
            _currentPage = _currentPage + 1;

            PerformSearch();
        }

        private void DecreasePageAndSearch()
        {
            // Can go below zero only if the command runs while HasPreviousPage is false.
            _currentPage = _currentPage - 1;

            PerformSearch();
        }

        private void ResetPagingAndSearch()
        {
            ResetPaging();

            PerformSearch();
        }

        private void ResetPaging()
        {
            _currentPage = 0;
        }

        private void UpdatePageText()
        {
            // The range is hidden after an error or when a page comes back empty.
            if (ServerError || TransactLines.Count == 0)
            {
                PageText = string.Empty;
                return;
            }

            // For example, page 2 with 37 lines gives "201 - 237".
            var from = (_currentPage * PageSize) + 1;
            var to = (_currentPage * PageSize) + TransactLines.Count;

            PageText = string.Format(CultureInfo.CurrentCulture, "{0} - {1}", from, to);
        }

        /// <summary>
        /// Exceptions are caught inside this method because it is async void. SearchInProgress
        /// stays true across the awaits.
        /// </summary>
        private async void PerformSearch()
        {
            try
            {
                SearchInProgress = true;
                // Page 3 requests offset 300. Only the sources that are currently selected are
                // sent as IDs.
                var queryParameters = new GetExtendedTransactionLinesParameters
                {
                    Count = PageSize,
                    From = _currentPage * PageSize,
                    Substring = SearchText,
                    UtcFrom = SearchTimeIntervalBegin.ToUniversalTime(),
                    UtcTo = SearchTimeIntervalEnd.ToUniversalTime(),
                    SourceIds = Sources.Where(s => s.IsSelected).Select(s => s.Data.FQID.ObjectId).ToArray(),
                    SortOrder = Sorting
                };

                var result = await _queryClient.GetExtendedTransactionLinesAsync(queryParameters);
                // Cleared before the results are processed, so paging is enabled again after an
                // earlier failure.
                ServerError = false;

                IEnumerable<ExtendedTransactionLine> lines = result.TransactionLines;
                var sourceNames = Sources.Where(s => s.IsSelected).Select(s => s.Data.Name).ToArray();
                // The audit entry is awaited before the list is refreshed. If it throws, the
                // general catch sets ServerError and TransactLines keeps its old lines.
                await _auditLogger.GetTransactionLines(queryParameters.Substring, queryParameters.UtcFrom, queryParameters.UtcTo, sourceNames, lines.ToList().Count());

                // Only TimeDescending is sorted again here, newest first by LineTimestamp; any
                // other order keeps the sequence the server returned.
                if (Sorting == nameof(Platform.Transact.SortOrder.TimeDescending))
                {
                    lines = result.TransactionLines.OrderByDescending(l => l.LineTimestamp);
                }

                TransactLines.Clear();
                foreach (var line in lines)
                {
                    TransactLines.Add(new TransactLineViewModel(_itemManager, line));
                }
                // HasNextPage depends on the new line count, so the buttons are checked again
                // after the list is filled.
                _previousPageCommand.FireCanExecuteChanged();
                _nextPageCommand.FireCanExecuteChanged();
            }
            catch (TransactServiceException ex)
            {
                ServerError = true;
                // A fault reporting UnknownSource gets its own message, an inner TimeoutException
                // gets the timeout message, and anything else gets the generic fetch error. The
                // old lines stay in the list, but the page text is cleared.
                var queryServiceException = ex.InnerException as FaultException<QueryServiceFaultDetail>;
                if (queryServiceException != null && queryServiceException.Detail.ErrorCode == QueryServiceFaultErrorCodes.UnknownSource)
                {
                    ErrorText = Strings.TransactDataUnknownSourceError;
                }
                else if (ex.InnerException is TimeoutException)
                {
                    ErrorText = Strings.TransactWorkspaceView_TimeoutError;
                }
                else
                {
                    ErrorText = Strings.TransactDataFetchError;
                }
            }
            catch (Exception)
            {
                // Any other failure, including one from the audit logger, is reported with the
                // generic fetch error.
                ServerError = true;
                ErrorText = Strings.TransactDataFetchError;
            }

            // Runs after success and after any caught exception.
            UpdatePageText();

            SearchInProgress = false;
        }

        private bool HasPreviousPage()
        {
            return !ServerError && _currentPage > 0;
        }

        private bool HasNextPage()
        {
            // A page shorter than PageSize is taken as the last one.
            return !ServerError && _transactLines.Count >= PageSize;
        }
    }
}
