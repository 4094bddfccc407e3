/*
 * Builds the list of access-control units shown in a tab, and the cameras of the selected unit.
 * Units come from the first available of three sources: units picked explicitly, then the doors
 * under the chosen filter tree node, then every enabled door of every access control system; doors
 * are expanded to all their descendant units. Changing the source, the picks or the search text
 * rebuilds the list through UpdateUnits, which closes the old unit view models, filters by name
 * and clears the selection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.Client;
using VideoOS.UI.Common.WPF.FilterTree;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.AccessControl.ViewModel
{
    /// <summary>
    /// The units tab: the units (doors and the units below them) of the search source, picked in the
    /// door filter tree or one by one in a dialog, narrowed by a text in their names, each with its
    /// state; the selected unit shows its cameras.
    /// </summary>
    public class UnitsTabViewModel : ViewModelBase
    {
        private readonly ViewItemManager _viewItemManager;
        private FilterTreeItem _selectedFilterTreeItem;
        private FilterTreeItem _selectedSearchSource;
        /// <summary>
        /// Null means there are no explicit picks, so UpdateUnits falls back to the tree node or to
        /// all doors.
        /// </summary>
        private ReadOnlyCollection<AccessControlOperationableInstance> _searchSourceOperationableInstanceElements;
        /// <summary>
        /// Never null, because the setter turns null into an empty string. IndexOf finds an empty
        /// string at 0 in every name, so an empty text keeps all units.
        /// </summary>
        private string _searchText = string.Empty;
        private OperationableInstanceViewModel _selectedUnit;
        private List<OperationableInstanceViewModel> _units = new List<OperationableInstanceViewModel>();

        public UnitsTabViewModel(ViewItemManager viewItemManager, FilterTreeUserControlViewModel filterTree)
        {
            _viewItemManager = viewItemManager;
            FilterTree = filterTree;
            // Fills the list at once. With no node and no picks yet, it holds the descendants of
            // every enabled door.
            UpdateUnits();
        }

        public FilterTreeUserControlViewModel FilterTree { get; }

        public FilterTreeItem SelectedFilterTreeItem
        {
            get => _selectedFilterTreeItem;
            set => SetProperty(ref _selectedFilterTreeItem, value);
        }

        /// <summary>
        /// The tree node whose doors are listed; the root lists every door.
        /// </summary>
        public FilterTreeItem SelectedSearchSource
        {
            get => _selectedSearchSource;
            set
            {
                if (SetProperty(ref _selectedSearchSource, value))
                {
                    // The field is cleared directly, so choosing a tree node drops any dialog
                    // picks without raising a change for that property, and UpdateUnits runs only
                    // once.
                    _searchSourceOperationableInstanceElements = null;
                    UpdateUnits();
                }
            }
        }

        /// <summary>
        /// The units picked one by one in the dialog; they replace the tree's source.
        /// </summary>
        public ReadOnlyCollection<AccessControlOperationableInstance> SearchSourceOperationableInstanceElements
        {
            get => _searchSourceOperationableInstanceElements;
            set
            {
                if (SetProperty(ref _searchSourceOperationableInstanceElements, value))
                {
                    UpdateUnits();
                }
            }
        }

        public string SearchText
        {
            get => _searchText;
            set
            {
                if (SetProperty(ref _searchText, value ?? string.Empty))
                {
                    UpdateUnits();
                }
            }
        }

        public List<OperationableInstanceViewModel> Units
        {
            get => _units;
            private set => SetProperty(ref _units, value);
        }

        public OperationableInstanceViewModel SelectedUnit
        {
            get => _selectedUnit;
            set
            {
                if (SetProperty(ref _selectedUnit, value))
                {
                    // Cameras is computed from the selected unit, so its change has to be raised
                    // here by hand.
                    OnPropertyChanged(nameof(Cameras));
                }
            }
        }

        /// <summary>
        /// Built anew on every read. Related items of kind Camera are looked up in the
        /// configuration, lookups that return null are skipped, and each item found is wrapped in a
        /// new CameraViewModel.
        /// </summary>
        public List<CameraViewModel> Cameras => _selectedUnit == null ? new List<CameraViewModel>()
            : _selectedUnit.AccessControlOperationableInstance.RelatedSurveillanceItems
                .Where(fqid => fqid.Kind == Kind.Camera)
                .Select(fqid => VideoOS.Platform.Configuration.Instance.GetItem(fqid))
                .Where(item => item != null)
                .Select(item => new CameraViewModel(item, null))
                .ToList();

        public void Close()
        {
            // Runs before every rebuild, and also closes the current units when called from
            // outside.
            _units.ForEach(unit => unit.Close());
        }

        private void UpdateUnits()
        {
            IEnumerable<AccessControlOperationableInstance> sources = _searchSourceOperationableInstanceElements;
            if (sources == null)
            {
                // A missing node, or a node without Content, lists all enabled doors. Otherwise
                // the node's FilteredItems of type FilterTreeItemContent supply the doors through
                // their Unit.
                var doors = _selectedSearchSource?.Content == null
                    ? DoorHelper.GetDoorUnits(AccessControlManagerCore.Instance.GetAccessControlSystemManagers(false)).Where(door => door.Enabled)
                    : _selectedSearchSource.FilteredItems.OfType<FilterTreeItemContent>().Select(content => content.Unit);
                // Only doors are expanded; explicit picks are used as they are.
                sources = doors.SelectMany(door => door.GetAllDoorDecendantUnits());
            }

            // Closes the view models that the new list is about to replace.
            Close();
            // Distinct drops repeated units. Names match case-insensitively in the current
            // culture, so "gate" keeps both "North Gate" and "GATE 2".
            Units = sources.Distinct()
                .Where(unit => unit.Name.IndexOf(_searchText, System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                .Select(unit => new OperationableInstanceViewModel(unit))
                .ToList();
            // The old selection belonged to the closed list, so it is cleared; this also raises a
            // change of Cameras when a unit was selected.
            SelectedUnit = null;
        }
    }
}
