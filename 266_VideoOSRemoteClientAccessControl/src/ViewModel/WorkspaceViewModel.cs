/*
 * Builds the access-control workspace: an events tab, a units tab and a cardholders tab. One
 * filter tree of enabled doors is shared by the events and units tabs. The selected tab index is
 * saved in the view item's properties and restored on construction. The public search methods
 * switch to the events tab before passing the filter along.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.AccessControl.Resources;
using VideoOS.UI.Common.WPF.FilterTree;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.AccessControl.ViewModel
{
    /*
        Kind of a convenience class that just holds pieces that is used by other viewmodels so we do not have to share all those individual things
    */

    public class WorkspaceViewModel : ViewModelBase, IWorkspaceViewModel
    {
        /// <summary>
        /// Fixed identifier of the "Other" custom entry in the filter tree.
        /// </summary>
        private static readonly Guid OtherId = new Guid("21CBDA94-F012-4560-888B-F46FC3DDE685");
        private readonly ViewItemManager _viewItemManager;

        private readonly EventsTabViewModel _eventsTabViewModel;
        private readonly UnitsTabViewModel _unitsTabViewModel;

        private int _selectedTabItemIndex;
        /// <summary>
        /// Property key under which the selected tab index is stored as a string.
        /// </summary>
        private string SaveSelectedIndexKey = "SelectedIndexKey";

        public WorkspaceViewModel(ViewItemManager viewItemManager)
        {
            _viewItemManager = viewItemManager;
            // The system count decides whether the filter tree gets per-system top-level nodes and
            // is also passed to the events tab.
            int numberOfAccessControlSystems = AccessControlManagerCore.Instance.GetAccessControlSystemManagers(false).Count;
            // One filter tree instance is shared by both tabs, so filter state set in one is
            // visible to the other.
            var filterTreeUserControlViewModel = BuildFilterTree(numberOfAccessControlSystems);

            _eventsTabViewModel = new EventsTabViewModel(viewItemManager, filterTreeUserControlViewModel, numberOfAccessControlSystems);
            _unitsTabViewModel = new UnitsTabViewModel(viewItemManager, filterTreeUserControlViewModel);
            TabItems = new List<object>
            {
                _eventsTabViewModel,
                _unitsTabViewModel,
                new CardholdersTabViewModel(viewItemManager, AccessControlManagerCore.Instance, this)
            };
            // Restores only a parsed value below the tab count of three: "2" selects index 2; "5",
            // an empty value or non-numeric text selects 0.
            if (int.TryParse(viewItemManager.GetProperty(SaveSelectedIndexKey), out int parsedValue) && parsedValue < TabItems.Count)
                SelectedTabItemIndex = parsedValue;
            else
                SelectedTabItemIndex = 0;
        }

        private FilterTreeUserControlViewModel BuildFilterTree(int numberOfAccessControlSystems)
        {
            // Top-level nodes appear only when there are two or more systems; with one or none,
            // null is passed and doors are listed flat.
            IEnumerable<FilterTreeTopLevelItemContent> topLevelScopeTreeElementImpl =
                numberOfAccessControlSystems > 1 ? 
                    AccessControlManagerCore.Instance.GetAccessControlSystemManagers(false).Select(s => new FilterTreeTopLevelItemContent(s)) : 
                    null;

            // Only enabled doors from all systems become filter items.
            var doorUnits =
                DoorHelper
                    .GetDoorUnits(AccessControlManagerCore.Instance.GetAccessControlSystemManagers(false))
                    .Where(d => d.Enabled)
                    .Select(d => new FilterTreeItemContent(d));

            CustomTreeItemContent[] customTreeItemContent =
            {
                new CustomTreeItemContent(Strings.OTHER_MENU_ITEM, OtherId)
            };

            var filterTreeUserControlViewModel = new FilterTreeUserControlViewModel(
                Strings.ALL_DOORS,
                topLevelScopeTreeElementImpl,
                doorUnits,
                true,
                customTreeItemContent
            );

            return filterTreeUserControlViewModel;
        }

        public void Close()
        {
            // Only the units tab is closed here.
            _unitsTabViewModel.Close();
        }

        public List<object> TabItems { get; }

        public int SelectedTabItemIndex
        {
            get => _selectedTabItemIndex;
            set
            {
                // Persists only when SetProperty returns true; invariant culture keeps the saved
                // text parsable in any locale.
                if (SetProperty(ref _selectedTabItemIndex, value, () => SelectedTabItemIndex))
                {
                    _viewItemManager.SetProperty(SaveSelectedIndexKey, _selectedTabItemIndex.ToString(CultureInfo.InvariantCulture));
                }
            }
        }

        public void SetEventListSearchFilter(string credentialHolderName)
        {
            // Switching to the events tab first means the filter is applied to the tab that
            // becomes visible.
            SelectedTabItemIndex = TabItems.IndexOf(_eventsTabViewModel);
            _eventsTabViewModel.SetSearchFilter(credentialHolderName);
        }

        public void SetEventListSearchCardholderId(string cardholderId, string cardholderName)
        {
            // Same order as above: select the events tab, then apply the cardholder id and name.
            SelectedTabItemIndex = TabItems.IndexOf(_eventsTabViewModel);
            _eventsTabViewModel.SetCardholderId(cardholderId, cardholderName);
        }
    }
}
