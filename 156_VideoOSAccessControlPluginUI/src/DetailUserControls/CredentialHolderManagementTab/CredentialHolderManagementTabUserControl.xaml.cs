/*
 * Runs the credential holder tab for one access control system. Init sets the description and
 * content visibility from the system's enabled, search and picture-override flags, subscribes to
 * configuration events and starts a search. Searches run asynchronously through the access control
 * client, and _currentSearchText acts as a lock so only one runs at a time; a search found stale
 * on return is restarted. Results fill an observable collection behind a sorted grid, and each
 * selection gets a fresh detail model that the events refresh. Close unsubscribes and clears the
 * system.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using VideoOS.AccessControl.Plugin.Resources;
using VideoOS.AccessControl.Plugin.Resources.Strings;
using VideoOS.AccessControl.Plugin.UI.ModalDialog;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.CredentialHolderManagementTab
{
    public partial class CredentialHolderManagementTabUserControl : UserControl, IDetailUserControl
    {
        /// <summary>
        /// Row item for the results grid, filled once from a search result; its values do not
        /// change after construction.
        /// </summary>
        public class CredentialHolderInfo : System.ComponentModel.INotifyPropertyChanged
        {
            private AccessControlCredentialHolderSearchResult _accessControlCredentialHolderSearchResult;
            private AccessControlSystemManager _accessControlSystemManager;

            public CredentialHolderInfo(AccessControlCredentialHolderSearchResult accessControlCredentialHolderSearchResult)
            {
            }

            public CredentialHolderInfo(AccessControlSystemManager accessControlSystemManager, AccessControlCredentialHolderSearchResult accessControlCredentialHolderSearchResult)
            {
                _accessControlCredentialHolderSearchResult = accessControlCredentialHolderSearchResult;
                _accessControlSystemManager = accessControlSystemManager;

                CredentialHolderName = _accessControlCredentialHolderSearchResult.Name;
                // Roles are joined the same way as in the detail model, so grid and detail pane
                // show the same "A, B" form.
                CredentialHolderRoles = string.Join(", ", _accessControlCredentialHolderSearchResult.CredentialHolderRoles);

                // This id is passed to the detail model on selection, and the change events match
                // against it.
                CredentialHolderId = accessControlCredentialHolderSearchResult.AccessControlCredentialHolderId;
            }

            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged = (a, b) => { };

            public string CredentialHolderName { get; private set; }

            public string CredentialHolderRoles { get; private set; }

            public string CredentialHolderId { get; private set; }
        }

        /// <summary>
        /// The same collection instance is kept for the control's lifetime: each search clears and
        /// refills it, and the grid is bound to it once on load.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<CredentialHolderInfo> _credentialHolderInfos =
            new ObservableCollection<CredentialHolderInfo>();

        private AccessControlSystemManager _accessControlSystemManager = null;

        /// <summary>
        /// Set by Init. DoCredentialHolderSearch dereferences it and the system manager without a
        /// null check, so Init must run before any search.
        /// </summary>
        private AccessControlClient _accessControlClient = null;

        public UserControl WPFUserControl => this;

        /// <summary>
        /// Nothing here goes through the save path: the flag stays false, apply does nothing and
        /// validation always passes, since picture changes go straight from the detail model to the
        /// configuration manager.
        /// </summary>
        public bool SomeConfigarationChangesPending { get; set; } = false;
        public event EventHandler ConfigurationChangedByUser = (a, b) => { };
        public event EventHandler ForceSaveConfiguration = (a, b) => { };

        public void Init(AccessControlSystemManager accessControlSystemManager, AccessControlClient accessControlClient, AccessControlClient accessControlClientExtendedTimeout)
        {
            // Re-initialising with the same manager does nothing, which keeps the handlers from
            // being subscribed twice. Close resets the manager to null, so a later Init for the
            // same system runs fully.
            if (_accessControlSystemManager == accessControlSystemManager)
            {
                return;
            }

            if (accessControlClient == null)
            {
                throw new ArgumentNullException("accessControlClient");
            }

            _accessControlSystemManager = accessControlSystemManager;
            _accessControlClient = accessControlClient;

            // Handlers on the singleton keep this control referenced until Close removes them, so
            // every Init that gets past the early return needs a matching Close.
            AccessControlSystemConfigurationManager.Instance.CredentialHoldersChanged += AccessControlSystemConfigurationManager_CredentialHoldersChanged;
           
            AccessControlSystemConfigurationManager.Instance.CredentialHoldersInvalidated += AccessControlSystemConfigurationManager_CredentialHoldersInvalidated;

            var credentialHolderSearchSupported = false;
            var credentialHolderImageOverrideEnabled = false;
            var accessControlSystemEnabled = false;
            // Looks up the system with the matching id. If none matches, all three flags stay
            // false and the tab shows the system-disabled text.
            foreach (var accessControlSystemManager1 in AccessControlSystemConfigurationManager.Instance.AccessControlSystems)
            {
                if (accessControlSystemManager1.Id == _accessControlSystemManager.Id)
                {
                    accessControlSystemEnabled = accessControlSystemManager1.Enabled;
                    credentialHolderSearchSupported = AccessControlSystemConfigurationManager.Instance.GetCredentialHolderSearchSupported(accessControlSystemManager1.Id);
                    credentialHolderImageOverrideEnabled = AccessControlSystemConfigurationManager.Instance.GetCredentialHolderImageOverrideEnabled(accessControlSystemManager.Id);
                    break;
                }
            }

            var descriptionText = string.Format(CultureInfo.CurrentCulture, StringResources.CredentialHolderManagementTabUserControl_DescriptionNormal, OemResources.SmartClientProductName);
            Visibility credentialHolderManagementContentVisibility = Visibility.Visible;

            // The checks are ordered by precedence: a disabled system wins over missing search
            // support, and both hide the content. Missing picture override only changes the text
            // and keeps search usable.
            if (!accessControlSystemEnabled)
            {
                descriptionText = StringResources.CredentialHolderManagementTabUserControl_SystemDisabled;
                credentialHolderManagementContentVisibility = Visibility.Collapsed;
            }
            else if (!credentialHolderSearchSupported)
            {
                descriptionText = StringResources.CredentialHolderManagementTabUserControl_NoCardHolderSearch;
                credentialHolderManagementContentVisibility = Visibility.Collapsed;
            }
            else if (!credentialHolderImageOverrideEnabled)
            {
                descriptionText = string.Format(CultureInfo.CurrentCulture, StringResources.CredentialHolderManagementTabUserControl_NoCardholderPictureOverride, OemResources.SmartClientProductName);
            }

            _descriptionText.Text = descriptionText;
            _credentialHolderManagementContentGrid.Visibility = credentialHolderManagementContentVisibility;
            // The detail pane starts with an empty model (no manager, empty id), so nothing is
            // loaded until a row is selected.
            _credentialHolderInfoUserControl.DataContext = new CredentialHolderInfoModel(null, string.Empty);
            _searchTextBox.SearchText = string.Empty;
            DoCredentialHolderSearch();
        }

        public void Close()
        {
            AccessControlSystemConfigurationManager.Instance.CredentialHoldersChanged -= AccessControlSystemConfigurationManager_CredentialHoldersChanged;
            AccessControlSystemConfigurationManager.Instance.CredentialHoldersInvalidated -= AccessControlSystemConfigurationManager_CredentialHoldersInvalidated;
            // With the manager cleared, a later Init for the same system runs again. A search
            // response arriving after Close is treated as stale and does not start a new search.
            _accessControlSystemManager = null;
        }

        public void ApplyConfigurationToAccessControlSystemItem()
        {

        }

        public bool ValidateConfiguration()
        {
            return true;
        }
        
        public CredentialHolderManagementTabUserControl()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Binds the grid to the shared collection and sorts by the first column ascending.
        /// SortDirection only shows the header arrow, while the SortDescription orders the view
        /// itself.
        /// </summary>
        private void EventMappingTabUserControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            _credentialHolderDataGrid.ItemsSource = _credentialHolderInfos;

            _credentialHolderDataGrid.Columns[0].SortDirection = System.ComponentModel.ListSortDirection.Ascending;
            _credentialHolderDataGrid.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription(_credentialHolderDataGrid.Columns[0].SortMemberPath, System.ComponentModel.ListSortDirection.Ascending));
        }

        private void AccessControlSystemConfigurationManager_CredentialHoldersChanged(object sender, AccessControlSystemConfigurationManager.CredentialHoldersChangedEventArgs e)
        {
            // Configuration events can arrive on another thread. The handler re-posts itself to
            // this control's dispatcher and returns, so the code below always runs on the UI
            // thread.
            if (Dispatcher.CurrentDispatcher != Dispatcher)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    AccessControlSystemConfigurationManager_CredentialHoldersChanged(sender, e);
                }));
                return;
            }
            // Only the holder shown in the detail pane is refreshed; the grid rows, built from
            // search results, are not updated by this event.
            if (_credentialHolderInfoUserControl.DataContext is CredentialHolderInfoModel foundCredentialHolderInfo)
            {
                if (e.ChangedCredentialHolders.ContainsKey(foundCredentialHolderInfo.CredentialHolderId))
                {
                    foundCredentialHolderInfo.UpdateCredentialHolderInformation();
                }
            }
        }

        private void AccessControlSystemConfigurationManager_CredentialHoldersInvalidated(object sender, AccessControlSystemConfigurationManager.CredentialHoldersInvalidatedEventArgs e)
        {
            if (Dispatcher.CurrentDispatcher != Dispatcher)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    AccessControlSystemConfigurationManager_CredentialHoldersInvalidated(sender, e);
                }));
                return;
            }
            if (_credentialHolderInfoUserControl.DataContext is CredentialHolderInfoModel foundCredentialHolderInfo)
            {
                // An empty id set means every holder was invalidated, so the shown holder is
                // refreshed then as well. Otherwise it is refreshed only when its id is listed.
                if (e.InvalidatedCredentialHolderIds.Any())
                {
                    if (e.InvalidatedCredentialHolderIds.Contains(foundCredentialHolderInfo.CredentialHolderId))
                    {
                        foundCredentialHolderInfo.UpdateCredentialHolderInformation();
                    }
                }
                else // everything is invalidated
                {
                    foundCredentialHolderInfo.UpdateCredentialHolderInformation();
                }
            }
        }

        /// <summary>
        /// Searches with the current text. While a search is running, the call is ignored, and the
        /// response handler sees the changed text and searches again.
        /// </summary>
        private void SearchTextBox_OnSearchTextChangedDelayed(object sender, EventArgs e)
        {
            DoCredentialHolderSearch();
        }

        private void _credentialHolderDataGrid_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection, such as when the list is emptied for a new search, gets an
            // empty model. Any selection replaces the detail model rather than updating the old
            // one.
            var credentialHolderInfo = _credentialHolderDataGrid.SelectedItem as CredentialHolderInfo;
            if (credentialHolderInfo == null)
            {
                _credentialHolderInfoUserControl.DataContext = new CredentialHolderInfoModel(null, string.Empty);
                return;
            }

            _credentialHolderInfoUserControl.DataContext = new CredentialHolderInfoModel(_accessControlSystemManager, credentialHolderInfo.CredentialHolderId);
        }

        /// <summary>
        /// _currentSearchText is non-null exactly while a search is in flight and holds the text it
        /// started with. _currentSearchSystemManager holds the system it started for, so the
        /// response can tell whether it is stale.
        /// </summary>
        private string _currentSearchText = null;
        private AccessControlSystemManager _currentSearchSystemManager = null;
        private void DoCredentialHolderSearch()
        {
            if (_currentSearchText != null)
            {
                // There is a search in progress, do nothing. After it complete we'll check if user has changed the text, and then search again.
                return;
            }

            // Old results and status are cleared before the request, so the grid never mixes
            // results from two searches.
            _credentialHolderInfos.Clear();
            _searchInfoTextBlock.Text = StringResources.CredentialHolder_Searching;

            // At most 50000 results are requested; when the response reports a partial result, the
            // user is asked to narrow the search.
            var getCredentialHoldersResponseTask = _accessControlClient.SearchCredentialHoldersAsync(new SearchCredentialHoldersParams
            {
                AccessControlSystemId = _accessControlSystemManager.Id,
                SearchString = _searchTextBox.SearchText,
                SearchLimit = 50000
            });
            // Setting the lock here makes later calls return early until the response handler
            // clears it.
            _currentSearchText = _searchTextBox.SearchText;
            _currentSearchSystemManager = _accessControlSystemManager;
#pragma warning disable CA2008

            // The continuation may run on a thread other than the UI thread, so the handler first
            // marshals itself to the dispatcher.
            getCredentialHoldersResponseTask.ContinueWith(HandleSearchCredentialHoldersResponse);
#pragma warning restore CA2008
        }

        private void HandleSearchCredentialHoldersResponse(Task<SearchCredentialHoldersResp> task)
        {
            if (Dispatcher.CurrentDispatcher != Dispatcher)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    HandleSearchCredentialHoldersResponse(task);
                }));
                return;
            }

            // A faulted task is logged and reported. Any other outcome is first checked for
            // staleness before its results are used.
            if (!task.IsFaulted)
            {
                // For example, if the user typed "ab" while a search for "a" ran, the "a" results
                // are dropped, the lock is cleared and a new search for "ab" starts, unless Close
                // has cleared the system.
                if (_currentSearchText != _searchTextBox.SearchText || _currentSearchSystemManager != _accessControlSystemManager)
                {
                    // The search text or system has changed. Do a new search, the _currentSearchText is locking subsequent searches until this one is completed.
                    _currentSearchText = null;
                    if (_accessControlSystemManager != null)
                    {
                        DoCredentialHolderSearch();
                    }
                    return;
                }

                // A cancelled task is not faulted but has no result, so it ends up with the
                // search-failed text.
                if (task.Status == TaskStatus.RanToCompletion)
                {
                    foreach (var accessControlCredentialHolderSearchResult in task.Result.SearchResults)
                    {
                        var credentialHolderInfo = new CredentialHolderInfo(_accessControlSystemManager, accessControlCredentialHolderSearchResult);
                        _credentialHolderInfos.Add(credentialHolderInfo);
                    }
                    // Partial results are still listed, and the narrow-search hint takes
                    // precedence over the no-results text.
                    if(task.Result.PartialResult)
                    {
                        _searchInfoTextBlock.Text = StringResources.CredentialHolder_NarrowSearch;
                    }
                    else if (!_credentialHolderInfos.Any())
                    {
                        _searchInfoTextBlock.Text = StringResources.CredentialHolder_NoCardholder;
                    }
                    else
                    {
                        _searchInfoTextBlock.Text = string.Empty;
                    }

                }
                else
                {
                    _searchInfoTextBlock.Text = StringResources.CredentialHolder_SearchFailed;
                }

                // The lock is released after a completed or cancelled search. The fault branch
                // below also releases it but makes no staleness check, so a search restarts only
                // on the next text change.
                _currentSearchText = null;
            }
            else
            {
                EnvironmentManager.Instance.Log(true, nameof(CredentialHolderManagementTabUserControl), $@"Credential holder search failed, exception: {task.Exception}");
                _searchInfoTextBlock.Text = StringResources.CredentialHolder_SearchFailed;
                _currentSearchText = null;
            }
        }
    }
}
