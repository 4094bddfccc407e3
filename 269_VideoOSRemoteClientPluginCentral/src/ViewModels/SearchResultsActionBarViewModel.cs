/*
 * Builds the action bar shown over the selected search results: it holds the built-in actions
 * (export, bookmarks, floating window, report, snapshot, evidence lock) and every toolbar action
 * that loaded plugins provide, in one observable collection. Whenever the search view model raises
 * a change for SelectedSearchResults, the bar recomputes its visibility and selection text. It
 * then groups the selection by search agent plugin id and hands those groups to each action so it
 * can update its own enabled state. Action callbacks receive the selected results and return an
 * ActivateResult. The bar reacts to action events by reporting modified rows or by restarting the
 * search. Dispose detaches every handler that the constructor and AddSearchResultAction attached.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Microsoft.Extensions.Logging;
using VideoOS.Platform.Search;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Export.Validation;
using VideoOS.RemoteClient.Application.UI.Bookmark;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.UI.Search;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Utility;
using VideoOS.UI.Common.WPF.Utils.ExtensionMethods;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.SearchAgents.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Managers;
using VideoOS.UI.Common.Controllers;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Toolbar;
using System.Globalization;
using VideoOS.UI.Common;
using VideoOS.RemoteClient.Application.Controllers;
using System.Windows;
using VideoOS.Platform.Data;
using System.Threading;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Extensions;
using VideoOS.Platform.UI.Controls;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Application.UI.Export.DataValidation;
using VideoOS.RemoteClient.Application.Components;
using VideoOS.RemoteClient.Application;
using VideoOS.UI.Common.WPF.Dashboard;
using VideoOS.Platform.Search.Results;

using ISearchManager = VideoOS.RemoteClient.Application.Components.Search.ISearchManager;

using EnumOption = VideoOS.RemoteClient.Application.Data.Options.EnumOption;
using Camera = VideoOS.Shared.ServerAPI.Camera;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels
{
    internal partial class SearchResultsActionBarViewModel : ViewModelBase, ISearchResultsActionBarViewModel
    {
        private bool _isVisible;
        private string _selectionCountDisplayText;
        private readonly IWorkroom _workroom;
        /// <summary>
        /// Taken from the workroom's window manager in the constructor. Almost every action reaches
        /// options, server configuration, export and windows through it.
        /// </summary>
        private readonly IControllerManager _controllerManager;
        private readonly ILogger _logger;
        private readonly IResourceManager _resourceManager;
        private readonly IDialogController _dialogController;
        private readonly ISearchManager _searchManager;
        private readonly ITimeZoneManager _timeZoneManager;

        private readonly IExportDataValidator _exportDataValidator;
        private readonly IServerConfigurationFactory _serverConfigurationFactory;
        private readonly ISnapshotHandlerFactory _snapshotHandlerFactory;
        /// <summary>
        /// Builds a new delete handler for each confirmed delete, bound to the results being
        /// deleted, so no handler outlives a single delete operation.
        /// </summary>
        private readonly Func<IEnumerable<SearchResultData>, IDeleteBookmarkHandler> _deleteBookmarkHandlerFactory;
        private readonly ISearchReportHandler _searchReportHandler;
        private readonly IEvidenceLockManager _evidenceLockManager;

        /// <summary>
        /// Makes Dispose idempotent, so event handlers are detached and actions disposed at most
        /// once.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Compared with each search definition's SearchAgentPluginId to find the bookmark searches
        /// to rerun after create, edit or delete. It is also the single plugin id given to the edit
        /// and delete bookmark actions.
        /// </summary>
        private static readonly Guid BookmarkProviderPluginId = new Guid("A33FB5B5-5F9E-49DD-BD1C-1ABB813AF961");

        public ISearchViewModel SearchViewModel { get; }

        /// <summary>
        /// Filled once in the constructor: built-in actions first, then plugin actions. The order
        /// of the Add calls is the order the bar shows them in.
        /// </summary>
        public ObservableCollection<ISearchResultsActionViewModel> SearchResultActions { get; } =
            new ObservableCollection<ISearchResultsActionViewModel>();

        public bool IsVisible {
            get { return _isVisible; }
            private set { SetProperty(ref _isVisible, value); }
        }
        public string SelectionCountDisplayText {
            get { return _selectionCountDisplayText; }
            private set { SetProperty(ref _selectionCountDisplayText, value); }
        }

        public ICommand ClearSelectedCommand { get; private set; }

        /// <summary>
        /// Only searchViewModel and workroom are null-checked. The other dependencies are stored as
        /// given and used only when the matching action runs.
        /// </summary>
        public SearchResultsActionBarViewModel([NotNull] ISearchViewModel searchViewModel,
            [NotNull] IWorkroom workroom, ILogger logger, IResourceManager resourceManager, IDialogController dialogController,
            ISearchManager searchManager, IExportDataValidator exportDataValidator,
            IServerConfigurationFactory serverConfigurationFactory,  ISnapshotHandlerFactory snapshotHandlerFactory,
            Func<IEnumerable<SearchResultData>, IDeleteBookmarkHandler> deleteBookmarkHandlerFactory,
            ISearchReportHandler searchReportHandler, ITimeZoneManager timeZoneManager, IEvidenceLockManager evidenceLockManager)
        {
            searchViewModel.NullCheck();
            workroom.NullCheck();

            SearchViewModel = searchViewModel;
            _workroom = workroom;
            // Must be set before the Add*Actions calls below, because those read the option
            // manager and export manager through it while building the actions.
            _controllerManager = _workroom.WindowManager.ControllerManager;
            _logger = logger;
            _resourceManager = resourceManager;
            _dialogController = dialogController;
            _searchManager = searchManager;
            _exportDataValidator = exportDataValidator;
            _serverConfigurationFactory = serverConfigurationFactory;
            _snapshotHandlerFactory = snapshotHandlerFactory;
            _deleteBookmarkHandlerFactory = deleteBookmarkHandlerFactory;
            _searchReportHandler = searchReportHandler;
            _timeZoneManager = timeZoneManager;
            _evidenceLockManager = evidenceLockManager;

            // The handler is removed again in Dispose. Without that, the search view model would
            // keep this bar alive.
            SearchViewModel.PropertyChanged += SearchViewModel_PropertyChanged;
            ClearSelectedCommand = new DelegateCommand(o => SearchViewModel.ClearSelection());

            // Actions are added before the two Update calls, so the initial visibility and enabled
            // states already reflect any selection that existed before the bar was created.
            AddCommonSearchResultActions();
            AddDrarivelSearchResultActions();
            UpdateIsVisible();
            UpdateSearchActionEnabledStates();
        }

        /// <summary>
        /// Only a change of SelectedSearchResults matters. Other property notifications from the
        /// search view model are ignored, so visibility and enabled states are never recomputed for
        /// them.
        /// </summary>
        private void SearchViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SearchViewModel.SelectedSearchResults))
            {
                UpdateIsVisible();
                UpdateSearchActionEnabledStates();
            }
        }

        /// <summary>
        /// Maps the selection count to visibility and text. For 0 the bar hides and the text is
        /// emptied. For 1 a fixed singular string is used. For 3 the plural format string receives
        /// 3. A count can't be negative, so these branches cover every case.
        /// </summary>
        private void UpdateIsVisible()
        {
            var count = SearchViewModel.SelectedSearchResults.Count;
            if (count == 0)
            {
                SelectionCountDisplayText = string.Empty;
                IsVisible = false;
            }
            else if (count == 1)
            {
                IsVisible = true;
                SelectionCountDisplayText = Strings.ActionBarSelectedSearchResultsSingle;
            }
            else if (count > 1)
            {
                IsVisible = true;
                SelectionCountDisplayText = string.Format(CultureInfo.CurrentCulture, Strings.ActionBarSelectedSearchResultsMultiple, count);
            }
        }

        /// <summary>
        /// The grouping is computed once per selection change and shared by all actions. Each
        /// action decides from the plugin ids present whether it applies.
        /// </summary>
        private void UpdateSearchActionEnabledStates()
        {
            var selectedResultsBySearchAgentPlugin = GetSearchAgentPluginIdToSearchResultsDictionary(SearchViewModel.SelectedSearchResults);
            foreach (var action in SearchResultActions)
            {
                action.UpdateAction(selectedResultsBySearchAgentPlugin);
            }
        }

        /// <summary>
        /// Groups results by the plugin id of the search agent that produced them. Only
        /// single-result wrappers carry a search definition. Any other wrapper is filed under
        /// Guid.Empty. For example, two bookmark results and one grouped result give two keys: the
        /// bookmark provider id with two entries, and Guid.Empty with one.
        /// </summary>
        internal static Dictionary<Guid, List<ISearchResultDataWrapper>> GetSearchAgentPluginIdToSearchResultsDictionary(IEnumerable<ISearchResultDataWrapper> searchResults)
        {
            var dictionary = new Dictionary<Guid, List<ISearchResultDataWrapper>>();
            foreach (var searchResult in searchResults)
            {
                var searchAgentPluginId = Guid.Empty;
                if (searchResult is ISingleSearchResultDataWrapper singleSearchResult)
                {
                    searchAgentPluginId = singleSearchResult.SearchDefinitionWrapper.SearchDefinition.SearchAgentPluginId;
                }

                // Each result is appended to the list returned for its key, so results sharing a
                // plugin id accumulate in one list across iterations.
                var searchResultList = dictionary.GetValueOrDefault(searchAgentPluginId, new List<ISearchResultDataWrapper>(), true);
                searchResultList.Add(searchResult);
            }
            return dictionary;
        }

        /// <summary>
        /// Builds the built-in actions. Each one wraps a callback in this class and a list of
        /// plugin ids. Export, bookmark, snapshot and evidence lock actions also take an enabled
        /// check and the option manager. The checks are passed as lambdas, so the option values are
        /// read when the action asks, not captured here.
        /// </summary>
        private void AddCommonSearchResultActions()
        {
            SCSearchToolbarPlugin scAction;

            var snapshotIconSource = new VideoOSIconBuiltInSource() { Icon = VideoOSIconBuiltInSource.Icons.CameraSnapshot };
            var evidenceLockIconSource = new VideoOSIconBuiltInSource() { Icon = VideoOSIconBuiltInSource.Icons.Protect };
            var exportIconSourceBase = new VideoOSIconBuiltInSource() { Icon = VideoOSIconBuiltInSource.Icons.Export };
            var createReportIconSourceBase = new VideoOSIconBuiltInSource() { Icon = VideoOSIconBuiltInSource.Icons.Documentreport };
            var createBookmarkIconSourceBase = new VideoOSIconBuiltInSource() { Icon = VideoOSIconBuiltInSource.Icons.Badge };
            var editBookmarkIconSourceBase = new VideoOSIconBuiltInSource() { Icon = VideoOSIconBuiltInSource.Icons.Editbadge };
            var deleteBookmarkIconSourceBase = new VideoOSIconBuiltInSource() { Icon = VideoOSIconBuiltInSource.Icons.Deletebadge };
            var sendToFloatingWindowIconSourceBase = new VideoOSIconBuiltInSource() { Icon = VideoOSIconBuiltInSource.Icons.ChangeWindowMode };

            // Export
            scAction = new SCSearchToolbarPluginWithEnableOption(
                    Strings.SearchResultsActionExportTitle, Strings.SearchResultsActionExportTooltip, exportIconSourceBase, ToolbarPluginOverflowMode.AsNeeded,
                    OpenExportDialog, Enumerable.Empty<Guid>(),
                    () => _controllerManager.ApplicationController.ExportManager.IsExportOptionEnabled,
                    _controllerManager.ApplicationController.OptionManager);
            // The final argument is a fixed name for the action. The false flag marks it as built
            // in, unlike the plugin actions added with true.
            AddSearchResultAction(new SearchResultsActionViewModel(scAction, _resourceManager, false, "SearchResultsActionExport"));

            // Create Bookmark
            scAction = new SCSearchToolbarPluginWithEnableOption(
                    Strings.SearchResultsActionCreateBookmarkTitle, Strings.SearchResultsActionCreateBookmarkTooltip, createBookmarkIconSourceBase, ToolbarPluginOverflowMode.AsNeeded,
                    CreateBookmark, Enumerable.Empty<Guid>(), () => BookmarkEnabled, _controllerManager.ApplicationController.OptionManager);
            AddSearchResultAction(new SearchResultsActionViewModel(scAction, _resourceManager, false, "SearchResultsActionCreateBookmark"));

            // Send to floating window
            scAction = new SCSearchToolbarPlugin(
                    Strings.SearchResultsActionSendToFloatingWindowTitle, Strings.SearchResultsActionSendToFloatingWindowTooltip, sendToFloatingWindowIconSourceBase, ToolbarPluginOverflowMode.AsNeeded,
                    SendToFloatingWindow, Enumerable.Empty<Guid>());
            AddSearchResultAction(new SearchResultsActionViewModel(scAction, _resourceManager, false, "SearchResultsActionSendToFloatingWindow"));

            // Create Report
            scAction = new SCSearchToolbarPlugin(
                    Strings.SearchResultActionCreateReportTitle, Strings.SearchResultActionCreateReportTooltip, createReportIconSourceBase, ToolbarPluginOverflowMode.AsNeeded,
                    CreateReport, Enumerable.Empty<Guid>());
            AddSearchResultAction(new SearchResultsActionViewModel(scAction, _resourceManager, false, "SearchResultsActionCreateReport"));

            // Edit Bookmark
            scAction = new SCSearchToolbarPluginWithEnableOption(
                    Strings.SearchResultsActionEditBookmarkTitle, Strings.SearchResultsActionEditBookmarkTooltip, editBookmarkIconSourceBase, ToolbarPluginOverflowMode.AsNeeded,
                    EditBookmark, new[] { BookmarkProviderPluginId }, () => BookmarkEnabled, _controllerManager.ApplicationController.OptionManager);
            // Edit and delete carry the bookmark provider id. Their callbacks cast every result to
            // BookmarkSearchResultData, so they depend on receiving bookmark results only.
            AddSearchResultAction(new SearchResultsActionViewModel(scAction, _resourceManager, false, "SearchResultsActionEditBookmark"));

            // Delete Bookmark
            scAction = new SCSearchToolbarPluginWithEnableOption(
                    Strings.SearchResultsActionDeleteBookmarkTitle, Strings.SearchResultsActionDeleteBookmarkTooltip, deleteBookmarkIconSourceBase, ToolbarPluginOverflowMode.AlwaysInOverflow,
                    DeleteBookmark, new[] { BookmarkProviderPluginId }, () => BookmarkEnabled, _controllerManager.ApplicationController.OptionManager);
            AddSearchResultAction(new SearchResultsActionViewModel(scAction, _resourceManager, false, "SearchResultsActionDeleteBookmark"));

            // Snapshot
            scAction = new SCSearchToolbarPluginWithEnableOption(
                    Strings.SearchResultsActionSnapshotTitle, Strings.SearchResultsActionSnapshotTooltip, snapshotIconSource, ToolbarPluginOverflowMode.AlwaysInOverflow,
                    CreateSnapshot, Enumerable.Empty<Guid>(), () => SnapshotEnabled, _controllerManager.ApplicationController.OptionManager);
            AddSearchResultAction(new SearchResultsActionViewModel(scAction, _resourceManager, false, "SearchResultsActionCreateSnapshot"));

            // Create Evidence Lock
            scAction = new SCSearchToolbarPluginWithEnableOption(
                    Strings.SearchResultsActionCreateEvidenceLockTitle, Strings.SearchResultsActionCreateEvidenceLockTooltip, evidenceLockIconSource, ToolbarPluginOverflowMode.AlwaysInOverflow,
                    CreateEvidenceLock, Enumerable.Empty<Guid>(), () => EvidenceLockEnabled, _controllerManager.ApplicationController.OptionManager);
            AddSearchResultAction(new SearchResultsActionViewModel(scAction, _resourceManager, false, "SearchResultsActionCreateEvidenceLock"));

        }

        /// <summary>
        /// Caps how many distinct cameras SendToFloatingWindow passes on. With a larger selection,
        /// the user is asked first.
        /// </summary>
        private static int MaxCamerasToSendToFloatingWindow { get; } = 36;

        /// <summary>
        /// Adds the padded span of each selected result of a known device to the export and opens the export
        /// workspace, as the client's own add-to-export command does.
        /// </summary>
        private ActivateResult OpenExportDialog(IEnumerable<SearchResultData> selectedSearchResults)
        {
            var serverConfiguration = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration;
            var itemsToExport = new List<(Device, VideoOS.Platform.Util.TimeInterval)>();
            foreach (var result in selectedSearchResults)
            {
                // Results with no item, or whose object id matches no device in the server
                // configuration, are skipped without notice. Only known devices reach the export
                // list.
                var device = result.Item == null ? null : serverConfiguration.GetDevice(result.Item.FQID.ObjectId);
                if (device != null)
                {
                    itemsToExport.Add((device, new VideoOS.Platform.Util.TimeInterval(result.BeginTimeWithPadding, result.EndTimeWithPadding)));
                }
            }

            var exportManager = _controllerManager.ApplicationController.ExportManager;
            // ToList forces the sequence returned by AddToExport to be enumerated, so its work
            // completes before the export workspace is opened.
            exportManager.AddToExport(itemsToExport).ToList();
            exportManager.NavigateToExportWorkSpace();
            return ActivateResult.Default;
        }

        /// <summary>
        /// Starts snapshot creation with a modeless progress dialog. The handler reports once,
        /// through AllResultsReceived, with the success count and the failed snapshots.
        /// </summary>
        private ActivateResult CreateSnapshot(IEnumerable<SearchResultData> srd)
        {
            var handler = _snapshotHandlerFactory.CreateSnapshotHandler(srd, _logger, _controllerManager.ApplicationController.OptionManager);
            var progressDialog = new ProgressBarDialog
            {
                Title = Strings.SearchResultsActionSnapshotProgressDialogTitle,
                ProgressBarStatusText = srd.Count() > 1
                        ? string.Format(CultureInfo.CurrentCulture, Strings.SearchResultsActionSnapshotProgressDialogTextMulti, srd.Count())
                        : Strings.SearchResultsActionSnapshotProgressDialogTextSingle,
                Owner = GetCurrentWindow(),
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };


            // The handler is attached before GetSnapshots is called, so a quick completion can't
            // be missed.
            handler.AllResultsReceived += (sender, args) =>
            {
                // BeginInvoke on the dialog's own dispatcher runs the update on the thread that
                // owns the dialog, which WPF requires before its properties can be changed.
                progressDialog.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new ThreadStart(() =>
                    {
                        string succeededStatusText;
                        // The success text is chosen from the success count: 0 gives "no snapshot
                        // created", 1 gives the singular text, and 5 gives the multi text
                        // formatted with 5.
                        if (args.NumberOfSuccessfulResults == 0)
                        {
                            succeededStatusText = Strings.SearchResultsActionSnapshotProgressDialogTextNoSnapshotCreated;
                        }
                        else if (args.NumberOfSuccessfulResults == 1)
                        {
                            succeededStatusText = Strings.SearchResultsActionSnapshotProgressDialogTextSuccessSingle;
                        }
                        else
                        {
                            succeededStatusText = string.Format(CultureInfo.CurrentCulture, Strings.SearchResultsActionSnapshotProgressDialogTextSuccessMulti, args.NumberOfSuccessfulResults);
                        }

                        progressDialog.SucceededStatusText = succeededStatusText;
                        // The dialog is marked as succeeded even when some snapshots failed.
                        // Failures are reported in a separate error message below.
                        progressDialog.UpdateStatus(true, false);

                        // For one failure, the message carries only the error text. For several,
                        // it carries the failure count and then the error text, and the failed
                        // items are passed to the error dialog.
                        if (args.FailedSnapshots.Count() > 0)
                        {
                            string failedStatusText;
                            if (args.FailedSnapshots.Count() == 1)
                            {
                                failedStatusText = string.Format(
                                CultureInfo.CurrentCulture,
                                Strings.SearchResultsActionSnapshotFailureMessageSingle,
                                args.ErrorMessage);
                            }
                            else
                            {
                                failedStatusText = string.Format(
                                CultureInfo.CurrentCulture,
                                Strings.SearchResultsActionSnapshotFailureMessageMulti,
                                args.FailedSnapshots.Count(),
                                args.ErrorMessage);
                            }

                            _dialogController.ShowMessageAsError(
                                Strings.SearchResultsActionSnapshotFailureTitle,
                                failedStatusText,
                                args.FailedSnapshots,
                                _dialogController.GetWindowContextFromSelectedWindow());
                        }
                    }));
            };

            // Show, not ShowDialog, so this call returns and GetSnapshots starts while the dialog
            // is open.
            progressDialog.Show();
            handler.GetSnapshots();
            return ActivateResult.Default;
        }

        /// <summary>
        /// Opens the evidence lock dialog spanning every selected result. The span runs from the
        /// earliest padded begin to the latest padded end. For results at 10:00–10:05 and
        /// 10:30–10:40, for example, the lock covers 10:00–10:40.
        /// </summary>
        private ActivateResult CreateEvidenceLock(IEnumerable<SearchResultData> srd)
        {
            var searchTreeNodeFactory = new SearchTreeNodeFactory(_workroom);
            var searchResults = srd.ToList();
            var begin = searchResults.Min(x => x.BeginTimeWithPadding);
            var end = searchResults.Max(x => x.EndTimeWithPadding);
            var selectedDevices = new List<Camera>();
            foreach (var s in searchResults)
            {
                // Only items of kind Camera are preselected. A camera that several results share
                // is added once, because of the Contains check.
                if (s.Item is not null && s.Item.FQID.Kind == Kind.Camera)
                {
                    var camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(s.Item.FQID.ObjectId);
                    if (camera != null && !selectedDevices.Contains(camera))
                    {
                        selectedDevices.Add(camera);
                    }
                }
            }

            // The fourth argument is a factory for the dialog's camera picker. It builds a
            // CameraSearchViewModel whose result callback forwards the picked cameras to the
            // dialog's addItemAction.
            _evidenceLockManager.ShowCreateDialog(
                _dialogController.GetWindowContextFromSelectedWindow()
                , begin
                , end
                , addItemAction => CameraSearchViewModel.Create(
                             _searchManager,
                             searchTreeNodeFactory,
                             false,
                             c => c,
                             cams => addItemAction.Invoke(cams), false),
                selectedDevices);

            return ActivateResult.Default;
        }

        private bool SnapshotEnabled => IsOptionAvailable(OptionId.Snapshot);
        /// <summary>
        /// Requires the client's EvidenceLock option to be available. When system information
        /// exists, at least one connected server must also report EvidenceLock in its options. With
        /// the option available and two servers where only the second supports it, the loop stops
        /// at the second and returns true.
        /// </summary>
        private bool EvidenceLockEnabled
        {
            get
            {
                var evidenceLockEnabled = IsOptionAvailable(OptionId.EvidenceLock);
                // If system information is null, the server check is skipped and the option value
                // alone decides.
                if (evidenceLockEnabled && _controllerManager.ApplicationController.SystemInformation is not null )
                {
                    evidenceLockEnabled = false;
                    foreach (var connectedServerId in _controllerManager.ServerCommandController.ConnectedServerIds)
                    {
                        var serverOptions = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerOptions(connectedServerId);
                        if ((serverOptions is not null) && (serverOptions.EvidenceLock))
                        {
                            evidenceLockEnabled = true;
                            break;
                        }
                    }
                }
                return evidenceLockEnabled;
            }
        }

        private bool BookmarkEnabled {
            get {
                var optionManager = _controllerManager.ApplicationController.OptionManager;
                var bookmarkOption = optionManager.GetOption(OptionId.UserInterfaceClientBookmarkMode) as EnumOption;

                // Bookmark actions are enabled unless the client's bookmark mode is Unavailable, as the
                // client's own preview does; that mode disables create, edit and delete.
                return (OptionBookmarkMode)bookmarkOption.Value != OptionBookmarkMode.Unavailable;
            }
        }

        /// <summary>
        /// Adds one browse bookmark per result, in trigger-time order. The before and after spans
        /// are measured from the trigger time. A result triggered at 10:00:10 with padded span
        /// 10:00:00–10:00:40 gives 10 seconds before and 30 seconds after.
        /// </summary>
        private ActivateResult CreateBookmark(IEnumerable<SearchResultData> srd)
        {
            var orderedSearchResults = srd.OrderBy(i => i.TriggerTime);
            var browseBookmarksStruct = new List<AddBrowseBookmarksStruct>();
            var wnd = new BookmarkEdit();
            wnd.Initialize(SearchViewModel.Workroom);

            foreach (var result in orderedSearchResults)
            {
                browseBookmarksStruct.Add(new AddBrowseBookmarksStruct(
                    result.Item.FQID.ObjectId,
                    result.TriggerTime,
                    result.TriggerTime - result.BeginTimeWithPadding,
                    result.EndTimeWithPadding - result.TriggerTime));
            }

            wnd.AddBrowseBookmarks(browseBookmarksStruct, false);
            // Only a successful close reruns the bookmark searches. Cancelling leaves the results
            // as they are.
            wnd.Closed += (sender, args) =>
            {
                if (wnd.Succeeded)
                {
                    BookmarkDialogClosed();
                }
            };

            return ActivateResult.Default;
        }

        /// <summary>
        /// Restarts only the search definitions served by the bookmark provider, and only if at
        /// least one exists, so a new bookmark appears without rerunning unrelated searches.
        /// </summary>
        internal void BookmarkDialogClosed()
        {
            var searcheAgentsToBeStarted =
                SearchViewModel.SearchDefinitions.Where(x => x.SearchDefinitionWrapper.SearchDefinition.SearchAgentPluginId == BookmarkProviderPluginId)
                .ToList();
            if (searcheAgentsToBeStarted.Any())
            {
                SearchViewModel.StartSearch(searcheAgentsToBeStarted);
            }
        }

        /// <summary>
        /// Loads the current server copy of each selected bookmark, opens the editor with them, and
        /// then applies the edited bookmarks to the matching results. The changed results are
        /// returned in ModifiedResults, so the caller can refresh those rows.
        /// </summary>
        private ActivateResult EditBookmark(IEnumerable<SearchResultData> srd)
        {
            var wnd = new BookmarkEdit();
            wnd.Initialize(SearchViewModel.Workroom);
            var orderedSearchResults = srd.OrderBy(i => i.TriggerTime);

            List<EditBookmarkStruct> editBookmarkStructs = new List<EditBookmarkStruct>();
            foreach (var orderedSearchResult in orderedSearchResults)
            {
                var bookmarkFQID = ((BookmarkSearchResultData)orderedSearchResult).Bookmark.BookmarkFQID;
                
                // A communication failure for one bookmark shows a warning and skips it. The
                // remaining bookmarks are still collected, so one unreachable bookmark doesn't
                // block editing the rest.
                try
                {
                    editBookmarkStructs.Add(new EditBookmarkStruct(orderedSearchResult.Item.FQID.ObjectId, BookmarkService.Instance.BookmarkGet(bookmarkFQID)));
                }
                catch (VideoOS.Common.CommandApi.CommandAPICommunicationException)
                {
                    _dialogController.ShowMessageAsWarning(Strings.SearchResultsActionEditBookmarkErrorTitle,
                        Strings.SearchResultsActionEditBookmarkErrorText, _dialogController.GetWindowContextFromSelectedWindow());
                }
            }

            // When every fetch failed, the editor is never opened and Default is returned.
            if (editBookmarkStructs.Any())
            {
                var updatedEditBookmarkStructs = wnd.Edit(editBookmarkStructs);
                if (updatedEditBookmarkStructs.Any())
                {
                    var modifiedList = new List<SearchResultData>();
                    foreach (var searchResult in srd)
                    {
                        var bookmarkSearchResult = (BookmarkSearchResultData)searchResult;
                        // Edits are matched to results by the bookmark's object id. When nothing
                        // matches, FirstOrDefault yields the default struct, and the comparison
                        // with default(EditBookmarkStruct) below skips that result.
                        var updatedBookmarkData = updatedEditBookmarkStructs.FirstOrDefault(x => x.Bookmark.BookmarkFQID.ObjectId == bookmarkSearchResult.Bookmark.BookmarkFQID.ObjectId);
                        if (!default(EditBookmarkStruct).Equals(updatedBookmarkData))
                        {
                            bookmarkSearchResult.UpdateBookmark(updatedBookmarkData.Bookmark);
                            modifiedList.Add(bookmarkSearchResult);
                        }
                    }

                    // If an edit moved a bookmark outside the searched time scope, the bookmark
                    // searches are rerun so the results match the new times. Edits that stay
                    // inside the scope rely on ModifiedResults alone.
                    if (!AreAllSearchResultsInScope(SearchViewModel.SelectedTimeScope, modifiedList))
                    {
                        var searcheAgentsToBeStarted =
                            SearchViewModel.SearchDefinitions.Where(x => x.SearchDefinitionWrapper.SearchDefinition.SearchAgentPluginId == BookmarkProviderPluginId)
                            .ToList();
                        if (searcheAgentsToBeStarted.Any())
                        {
                            SearchViewModel.StartSearch(searcheAgentsToBeStarted);
                        }
                    }

                    return new ActivateResult() { ModifiedResults = modifiedList};
                }
            }
            return ActivateResult.Default;
        }

        /// <summary>
        /// A result counts as out of scope only if it lies entirely before From or entirely after
        /// To. Overlap is enough to stay in scope. With a scope of 10:00–11:00, a result at
        /// 09:50–10:05 is in scope, while one at 11:05–11:10 is not. An empty sequence returns
        /// true.
        /// </summary>
        private static bool AreAllSearchResultsInScope(ITimeScope timeScope, IEnumerable<SearchResultData> searchResults)
        {
            var start = timeScope.From;
            var end = timeScope.To;

            var isBookmarkOutsideOfCurrentSearch = searchResults.Any(r => r.EndTimeWithPadding < start || r.BeginTimeWithPadding > end);
            return !isBookmarkOutsideOfCurrentSearch;
        }

        /// <summary>
        /// Asks for confirmation with the bookmark headers listed. It then deletes through a
        /// handler created for these results and blocks on a modal progress dialog until the user
        /// closes it.
        /// </summary>
        private ActivateResult DeleteBookmark(IEnumerable<SearchResultData> srd)
        {
            var bookmarkNames = new List<string>();
            var searchResults = srd.ToList();
            foreach (var searchResult in searchResults)
            {
                bookmarkNames.Add(((BookmarkSearchResultData)searchResult).Bookmark.Header);
            }

            // Delete confirm dialog message
            var confirmTitle = Strings.SearchResultsActionDeleteBookmarkConfirmDialogTitleSingle;
            var confirmMessage = Strings.SearchResultsActionDeleteBookmarkConfirmDialogTextSingle;

            // Progress dialog info
            var progressTitle = Strings.SearchResultsActionDeleteBookmarkProgressDialogTitleSingle;
            var progressStatusText = Strings.SearchResultsActionDeleteBookmarkProgressDialogStatusTextSingle;
            var progressSuccesText = Strings.SearchResultsActionDeleteBookmarkProgressDialogSuccesTextSingle;

            // Any count other than 1 uses the plural texts, formatted with the count. The success
            // text stays singular here and is replaced later if more than one delete succeeds.
            if (bookmarkNames.Count != 1)
            {
                confirmTitle = Strings.SearchResultsActionDeleteBookmarkConfirmDialogTitleMultiple;
                confirmMessage = string.Format(CultureInfo.CurrentCulture, Strings.SearchResultsActionDeleteBookmarkConfirmDialogTextMultiple, bookmarkNames.Count);
                progressTitle = Strings.SearchResultsActionDeleteBookmarkProgressDialogTitleMultiple;
                progressStatusText = string.Format(CultureInfo.CurrentCulture, Strings.SearchResultsActionDeleteBookmarkProgressDialogStatusTextMultiple, bookmarkNames.Count);
            }

            var dialogResult = _dialogController.ShowMessageAsYesNoQuestion(confirmTitle, confirmMessage, bookmarkNames, _dialogController.GetWindowContextFromSelectedWindow());
            // The dialog result is a nullable bool, so only an explicit yes proceeds. No, or
            // closing the dialog, deletes nothing.
            if (dialogResult is true)
            {
                var handler = _deleteBookmarkHandlerFactory(searchResults);

                var currentWindow = GetCurrentWindow();
                var progressDialog = new ProgressBarDialog { Title = progressTitle, ProgressBarStatusText = progressStatusText, Owner = currentWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner };

                // The handler is attached before DeleteBookmarksAsync starts. The result is
                // marshalled to the application dispatcher, so the dialog is updated on the UI
                // thread.
                handler.AllResultsReceived += (sender, args) =>
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => deleteBookmarkHandler_OnAllResultsReceived(args, progressSuccesText, progressDialog)));
                };

                handler.DeleteBookmarksAsync();
                // ShowDialog comes after the async start because it blocks here until the dialog
                // closes, while the delete runs and the callback updates the dialog.
                progressDialog.ShowDialog();
            }

            return ActivateResult.Default;
        }

        /// <summary>
        /// Chooses the failure or success text from the counts, updates the progress dialog, and
        /// then reruns the bookmark searches whatever the outcome. For 1 failure and 2 successes,
        /// the "single but some succeeded" text gets 2 and 3. For 3 failures and none succeeded,
        /// the multiple text gets 3. For 4 successes and no failures, the success text gets 4.
        /// </summary>
        internal void deleteBookmarkHandler_OnAllResultsReceived(
            DeleteBookmarkHandlerEventArgs args,
            string progressSuccesText,
            ProgressBarDialog progressDialog)
        {
            var failedResults = args.FailedBookmarks.ToList();
            // Show info to user
            if (failedResults.Count > 0)
            {
                var failTextMessageForSingleBookmark = Strings.SearchResultsActionDeleteBookmarkFailureTextSingle;
                var failTitle = Strings.SearchResultsActionDeleteBookmarkFailureTitleSingle;

                if (failedResults.Count > 1)
                {
                    failTextMessageForSingleBookmark = string.Format(CultureInfo.CurrentCulture, Strings.SearchResultsActionDeleteBookmarkFailureTextMultiple, failedResults.Count);
                    failTitle = Strings.SearchResultsActionDeleteBookmarkFailureTitleMultiple;
                }

                // When some deletes succeeded, the message is rebuilt to include the success count
                // and the total attempted, which is successes plus failures.
                if (args.SuccesCounter > 0)
                {
                    if (failedResults.Count == 1)
                    {
                        failTextMessageForSingleBookmark = string.Format(CultureInfo.CurrentCulture, Strings.SearchResultsActionDeleteBookmarkFailureTextSingleButSomeSucceeded, args.SuccesCounter, args.SuccesCounter + failedResults.Count);
                    }
                    else
                    {
                        failTextMessageForSingleBookmark = string.Format(CultureInfo.CurrentCulture, Strings.SearchResultsActionDeleteBookmarkFailureTextMultipleButSomeSucceeded, args.SuccesCounter, args.SuccesCounter + failedResults.Count, failedResults.Count);
                    }
                }

                progressDialog.FailedStatusText = failTextMessageForSingleBookmark;
                // The dialog shows the failure state and an error dialog lists the failed
                // bookmarks, so the failure is visible even after the progress dialog is closed.
                progressDialog.UpdateStatus(false, true);
                _dialogController.ShowMessageAsError(failTitle, failTextMessageForSingleBookmark, failedResults, _dialogController.GetWindowContextFromSelectedWindow());
            }
            else
            {
                if (args.SuccesCounter > 1)
                {
                    progressSuccesText = string.Format(CultureInfo.CurrentCulture, Strings.SearchResultsActionDeleteBookmarkProgressDialogSuccessTextMultiple, args.SuccesCounter);
                }

                progressDialog.SucceededStatusText = progressSuccesText;
                progressDialog.UpdateStatus(true, false);
            }

            // Refresh bookmark list
            var searcheAgentsToBeStarted =
                            SearchViewModel.SearchDefinitions.Where(x => x.SearchDefinitionWrapper.SearchDefinition.SearchAgentPluginId == BookmarkProviderPluginId)
                            .ToList();
            SearchViewModel.StartSearch(searcheAgentsToBeStarted);
        }

        private Window GetCurrentWindow()
        {
            return _controllerManager.MultiWindowController.GetCurrentWindow();
        }

        /// <summary>
        /// Adds every non-null search toolbar plugin from every loaded plugin definition, in the
        /// order the definitions and their lists give. These are flagged with true and carry no
        /// fixed name, unlike the built-in actions.
        /// </summary>
        private void AddDrarivelSearchResultActions()
        {
            foreach (var pluginDefinition in EnvironmentManager.Instance.AllPluginDefinitions)
            {
                if (pluginDefinition.SearchToolbarPlugins is not null)
                {
                    var toolbarPlugins = pluginDefinition.SearchToolbarPlugins.Where(x => x != null);
                    foreach (var toolbarPlugin in toolbarPlugins)
                    {
                        AddSearchResultAction(new SearchResultsActionViewModel(toolbarPlugin, _resourceManager, true, null));
                    }
                }
            }
        }

        /// <summary>
        /// Opens the selected cameras in a floating playback window. Browsing starts at the trigger
        /// time of the earliest-beginning result, and the timeline selection spans from the
        /// earliest padded begin to the latest padded end among the results that are sent.
        /// </summary>
        private ActivateResult SendToFloatingWindow(IEnumerable<SearchResultData> selectedSearchResults)
        {
            var selectedSearchResultsSorted = selectedSearchResults.OrderBy(r => r.BeginTimeWithPadding).ToList();
            // The camera ids keep the order of each camera's earliest-beginning result, so the cap
            // below keeps the cameras whose results start first.
            var cameraIdsInSelectedSearchResults = selectedSearchResultsSorted.Select(i => i.Item.FQID.ObjectId).Distinct().ToList();
            if (cameraIdsInSelectedSearchResults.Count > MaxCamerasToSendToFloatingWindow)
            {
                // Show dialog and at most MaxCamerasToSendToFloatingWindow cameras will be sent to the floating window.
                var response = _dialogController.ShowMessageAsOkCancel(Strings.SearchResultsActionSendToFloatingWindowMaxCamerasWarningTitle,
                    string.Format(CultureInfo.CurrentCulture, Strings.SearchResultsActionSendToFloatingWindowMaxCamerasWarningText, MaxCamerasToSendToFloatingWindow, cameraIdsInSelectedSearchResults.Count),
                    _dialogController.GetWindowContextFromSelectedWindow()
                );

                // Anything other than OK, including closing the dialog, cancels the whole action,
                // and nothing is opened.
                if (response != true)
                {
                    return ActivateResult.Default;
                }
            }

            var firstCameraIdsInSelectedSearchResults = cameraIdsInSelectedSearchResults.Take(MaxCamerasToSendToFloatingWindow);
            // Results from cameras beyond the cap are dropped, so they can't widen the time
            // interval. With results at 10:00–10:02 (trigger 10:01) and 10:05–10:20, browsing
            // starts at 10:01 and the interval is 10:00–10:20.
            var firstSelectedSearchResultsSorted = selectedSearchResultsSorted.Where(r => firstCameraIdsInSelectedSearchResults.Contains(r.Item.FQID.ObjectId)).OrderBy(r => r.BeginTimeWithPadding).ToList();
            var firstSearchResult = firstSelectedSearchResultsSorted.First();
            var triggerTime = firstSearchResult.TriggerTime;
            var beginTime = firstSearchResult.BeginTimeWithPadding;
            // The end time comes from the result that ends last, not from the last to begin. A
            // long early result can therefore set the interval's end.
            var maxEndTime = firstSelectedSearchResultsSorted.OrderBy(r => r.EndTimeWithPadding).Last().EndTimeWithPadding;
            var detachedWindowStartupOption = new PlaybackDetachedWindowStartupOptions()
            {
                BrowseTime = triggerTime,
                TimelineSelectionMode = Application.Controllers.TimelineState.TimelineSelectionModeType.TimelineSelectionModeEnabled,
                TimeInterval = new VideoOS.UI.Common.WPF.Timeline.InterfaceData.TimeInterval(beginTime, maxEndTime)
            };

            // A FloatingWindowNoWorkroomsException is caught, and the action returns Default
            // without showing a message.
            try
            {
                SearchViewModel.ControllerManager.MultiWindowController.ShowCamerasInFloatingWindow(firstCameraIdsInSelectedSearchResults, detachedWindowStartupOption);
            }
            catch (VideoOS.RemoteClient.Application.Controllers.MultiWindowController.FloatingWindowNoWorkroomsException)
            {
            }

            return ActivateResult.Default;
        }

        /// <summary>
        /// Opens the report dialog for the current selection with a default name, an empty second
        /// text, the current time and the logged-in user. The dialog itself receives the view
        /// model's sorted selection. The argument is used only for the count checks.
        /// </summary>
        private ActivateResult CreateReport(IEnumerable<SearchResultData> selectedSearchResults)
        {
            // The callback's results must match the view model's selection in count, because the
            // report is built from SelectedSearchResultsSorted rather than from this argument.
            if (selectedSearchResults.Count() != SearchViewModel.SelectedSearchResults.Count)
            {
                throw new ArgumentException("Number of selected results don't match.");
            }

            var numberOfResults = selectedSearchResults.Count();
            if (numberOfResults == 0)
            {
                return ActivateResult.Default;
            }

            var initialReportName = Strings.SearchResultsActionCreateReportDefaultReportName;
            // The current time is converted by the time zone manager and formatted with the
            // general "G" pattern, which gives short date plus long time in the current culture.
            var timestamp = _timeZoneManager.ConvertAndFormat("G", DateTime.Now);
            var userName = GetCurrentlyLoggedInUser();

            var window = _searchReportHandler.GetSearchReportDialog(
                SearchViewModel.SelectedSearchResultsSorted,
                initialReportName, 
                string.Empty,
                timestamp,
                userName);

            window.ShowDialog();

            return ActivateResult.Default;
        }

        private string GetCurrentlyLoggedInUser()
        {
            return _controllerManager.ServerCommandController.VMODomainAndUser;
        }

        /// <summary>
        /// Every action, built-in or from a plugin, is wired the same way. Deleted results and a
        /// requested restart share one handler, because both are answered by restarting the search.
        /// </summary>
        private void AddSearchResultAction(ISearchResultsActionViewModel searchResultAction)
        {
            SearchResultActions.Add(searchResultAction);
            searchResultAction.ActionResultsModified += SearchResultAction_ActionResultsModified;
            searchResultAction.ActionResultsDeleted += SearchResultAction_ActionResultsDeletedOrSearchRestartRequested;
            searchResultAction.ActionResultsRequestedRestartOfSearch += SearchResultAction_ActionResultsDeletedOrSearchRestartRequested;
        }

        private void SearchResultAction_ActionResultsModified(object sender, EventArgs<List<SearchResultData>> e)
        {
            // Modified results are matched through their DRARIVEL data, and only rows in the current
            // selection are reported as modified.
            var modifiedSearchResults = new HashSet<SearchResultData>(e.Value);
            var affectedRows = SearchViewModel.SelectedSearchResults.Where(x => x is ISingleSearchResultDataWrapper &&
                                                                                modifiedSearchResults.Contains((x as ISingleSearchResultDataWrapper).ToDrarivelSearchResultData()));
            SearchViewModel.SearchResultsModified(affectedRows);
        }

        private void SearchResultAction_ActionResultsDeletedOrSearchRestartRequested(object sender, EventArgs e)
        {
            // Passes null rather than a list of definitions, unlike the bookmark refreshes, which
            // name the definitions to rerun.
            SearchViewModel.StartSearch(null);
        }

        private bool IsOptionAvailable(OptionId option)
        {
            var enumOption = _controllerManager.ApplicationController.OptionManager.GetOption(option) as EnumOption;
            // A missing option, or one that is not an EnumOption, counts as available. Only an
            // explicit Unavailable disables the action.
            if (enumOption != null && (OptionAvailable)enumOption.Value == OptionAvailable.Unavailable)
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Standard dispose pattern. SuppressFinalize tells the garbage collector that no
        /// finalization work remains once Dispose has run.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A call with disposing false, as would come from a finalizer, does nothing. The
            // handlers and actions are managed objects that are released only on an explicit
            // Dispose.
            if (_disposed || !disposing) return;
            _disposed = true;

            SearchViewModel.PropertyChanged -= SearchViewModel_PropertyChanged;
            // Detaches exactly the three handlers that AddSearchResultAction attached, then
            // disposes each action, because the bar owns the actions it created.
            SearchResultActions.ForEach(a =>
            {
                a.ActionResultsModified -= SearchResultAction_ActionResultsModified;
                a.ActionResultsDeleted -= SearchResultAction_ActionResultsDeletedOrSearchRestartRequested;
                a.ActionResultsRequestedRestartOfSearch -= SearchResultAction_ActionResultsDeletedOrSearchRestartRequested;
                a.Dispose();
            });
        }
    }
}
