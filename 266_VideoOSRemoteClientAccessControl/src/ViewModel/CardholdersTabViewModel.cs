/*
 * Backs the cardholders tab. Only systems that support cardholder search are listed, and the first
 * of them is preselected. Changing the system or the search text starts a new Search. A counter
 * makes sure only the latest search replaces the list. Selecting a cardholder loads its details,
 * and ShowEvents hands its id and name to the workspace.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.Client;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.AccessControl.ViewModel
{
    /// <summary>
    /// The cardholders tab: the cardholders of a system whose names hold the search text; the
    /// selected one shows its details, and its events open in the events tab.
    /// </summary>
    public class CardholdersTabViewModel : ViewModelBase
    {
        /// <summary>
        /// At most this many cardholders are requested; when the system has more, PartialResult
        /// turns true.
        /// </summary>
        internal const int SearchLimit = 100;

        private readonly ViewItemManager _viewItemManager;
        private readonly AccessControlManagerCore _accessControlManager;
        private readonly IWorkspaceViewModel _workspaceViewModel;
        private AccessControlSystemManager _selectedSystem;
        private string _searchText = string.Empty;
        private CardholderViewModel _selectedCardholder;
        private bool _partialResult;
        private int _searchNumber;

        public CardholdersTabViewModel(ViewItemManager viewItemManager, AccessControlManagerCore accessControlManager, IWorkspaceViewModel workspaceViewModel)
        {
            _viewItemManager = viewItemManager;
            _accessControlManager = accessControlManager;
            _workspaceViewModel = workspaceViewModel;
            // The list is fixed at construction; systems added later do not appear.
            Systems = accessControlManager.GetAccessControlSystemManagers(false).Where(system => accessControlManager.IsCredentialHolderSearchSupported(system.Id)).ToList();
            // Set on the field, so no Search runs here. Cardholders stays empty until a setter or
            // Search is called.
            _selectedSystem = Systems.FirstOrDefault();
            // Whether the command can run follows SelectedCardholder, and ShowEvents checks for
            // null again itself.
            ShowEventsCommand = new DelegateCommand(_ => ShowEvents(), _ => SelectedCardholder != null);
        }

        public List<AccessControlSystemManager> Systems { get; }

        public AccessControlSystemManager SelectedSystem
        {
            get => _selectedSystem;
            set
            {
                if (SetProperty(ref _selectedSystem, value))
                {
                    // The returned Task is not awaited, so the setter returns before results
                    // arrive.
                    Search();
                }
            }
        }

        public string SearchText
        {
            get => _searchText;
            set
            {
                // Null becomes empty text. Setting the same text again makes SetProperty return
                // false, so no repeat search runs.
                if (SetProperty(ref _searchText, value ?? string.Empty))
                {
                    Search();
                }
            }
        }

        public ObservableCollection<CardholderViewModel> Cardholders { get; } = new ObservableCollection<CardholderViewModel>();

        /// <summary>
        /// True when the system found more cardholders than it returned.
        /// </summary>
        public bool PartialResult
        {
            get => _partialResult;
            private set => SetProperty(ref _partialResult, value);
        }

        public CardholderViewModel SelectedCardholder
        {
            get => _selectedCardholder;
            set
            {
                if (SetProperty(ref _selectedCardholder, value))
                {
                    // Clearing the selection loads nothing. Each newly selected row starts its own
                    // fetch.
                    _selectedCardholder?.LoadDetails(_accessControlManager);
                }
            }
        }

        public ICommand ShowEventsCommand { get; }

        public void ShowEvents()
        {
            if (SelectedCardholder != null)
            {
                _workspaceViewModel.SetEventListSearchCardholderId(SelectedCardholder.Id, SelectedCardholder.Name);
            }
        }

        /// <summary>
        /// Fills the cardholders again; only the latest search fills them.
        /// </summary>
        public async Task Search()
        {
            // The counter is increased before the null check, so a search with no system still
            // makes any pending search stale. That search's results are dropped and the old list
            // stays.
            int searchNumber = ++_searchNumber;
            if (_selectedSystem == null)
            {
                return;
            }

            var result = await _accessControlManager.SearchCredentialHoldersAsync(_selectedSystem.Id, _searchText, SearchLimit);
            // Typing "a" then "ab" starts searches 1 and 2. If search 1 finishes last, 1 != 2, so
            // its result is discarded.
            if (searchNumber == _searchNumber)
            {
                Cardholders.Clear();
                // A null result clears the list and sets PartialResult to false.
                foreach (var cardholder in result?.CredentialHolders ?? Enumerable.Empty<Platform.AccessControl.Internal.Data.AccessControlCredentialHolderSearchResult>())
                {
                    Cardholders.Add(new CardholderViewModel(cardholder));
                }
                PartialResult = result?.PartialResult ?? false;
            }
        }
    }
}
