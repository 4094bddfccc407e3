/*
 * Drives the hardware selection page of a firmware update wizard. It loads recorders and the
 * hardware that can take a firmware update, and offers a manufacturer drop-down plus a model
 * filter that decide which items are visible. It also keeps the user's multiple selection in step
 * with the shared wizard data. InitializeContents builds the selectable items, the recorder tree
 * and the manufacturer list, restores any earlier selection and returns a map from each item to
 * whether it starts selected. Every selection change passes through UpdateHardwareSelection, which
 * adds or drops hardware sharing a MAC address and then raises change notifications for the
 * counter, the tree and the select-all state. ProcessSelection copies the final choice back into
 * the shared data under its synchronization object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using JetBrains.Annotations;
using VideoOS.Administration.WpfControls.FilterSelection.Model;
using VideoOS.Administration.WpfControls.FilterSelection.Resources;
using VideoOS.Administration.WpfControls.FilterSelection.ViewModel;
using VideoOS.Administration.WpfControls.Mvvm;
using VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.Model;
using VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.View;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Sorting;
using DelegateCommand = VideoOS.Administration.WpfControls.Mvvm.DelegateCommand;

namespace VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.ViewModel
{
    /// <summary>
    /// Relies on the base class for Items, SelectedItems and UpdateSelection, and implements
    /// IMultipleSelectionHandler so that outside selection changes reach UpdateHardwareSelection
    /// through the explicit interface member.
    /// </summary>
    public sealed class PageViewModelFirmwareHardwareSelection : WizardPageBaseMultipleSelection<ObjectDetailsFirmwareViewModel>, IMultipleSelectionHandler
    {
        #region Constructors

        internal PageViewModelFirmwareHardwareSelection([NotNull] WizardFirmwareUpdateData data) : base(WizardPageBaseMultipleSelection.Behaviors.None)
        {
            // Fails at construction because nearly every member reads _data or locks on its
            // synchronization object.
            _data = data ?? throw new ArgumentNullException("data");

            // Starts as an empty view so bindings have something to show before
            // InitializeManufacturers replaces it with the real, sorted list.
            Manufacturers = new CollectionView(new List<Manufacturer>());
            UnselectHardwareCommand = new CommandDetails(new DelegateCommand(UnselectHardware));
            SelectedModelFilters = new ObservableCollection<Filter>();
            // The filter control runs this command, which filters on a pool thread through
            // ApplyFiltersAsync; PerformHardwareFiltering moves the work back to the dispatcher
            // when one is set.
            ApplyFiltersCommand = new AsyncDelegateCommand(ApplyFiltersAsync);
            // The control shares SelectedModelFilters with this class, so PerformHardwareFiltering
            // sees whichever models the user ticked.
            ModelFilterViewModel = new FilterSelectionControlViewModel(
                WizardFirmwareUpdateResource.Page_HardwareSelection_DropDownSelect,
                ApplyFiltersCommand,
                SelectedModelFilters);
        }

        #endregion

        #region Private members

        private readonly WizardFirmwareUpdateData _data;
        /// <summary>
        /// Serializes UpdateHardwareTreeItems so that concurrent reads of SelectedTreeItems don't
        /// interleave their IsSelected updates.
        /// </summary>
        private readonly object _treeLock = new object();
        /// <summary>
        /// One node per recorder that has supported hardware, built in InitializeTreeData and read
        /// by SelectedTreeItems and UpdateHardwareTreeItems.
        /// </summary>
        private IList<RecordingServerTreeNodeFirmware> _hardwareByRecordingServers;

        /// <summary>
        /// the items included in the current filter
        /// </summary>
        private IEnumerable<ObjectDetailsFirmwareViewModel> VisibleItems => Items.Where(i => i.IncludedInFilter);

        private Manufacturer _selectedManufacturer;

        #endregion

        #region Properties

        public ObservableCollection<Filter> SelectedModelFilters { get; }

        public FilterSelectionControlViewModel ModelFilterViewModel { get; }

        [UsedImplicitly]
        public CollectionView Manufacturers { get; private set; }

        [UsedImplicitly]
        public Manufacturer SelectedManufacturer
        {
            get => _selectedManufacturer;

            set
            {
                if (_selectedManufacturer == value)
                    return;

                // Once the user moves away from the placeholder, the view filters it out so it
                // can't be picked again.
                if (_selectedManufacturer == DefaultManufacturer)
                    Manufacturers.Filter = o => o != DefaultManufacturer;

                _selectedManufacturer = value;
                OnPropertyChanged("SelectedManufacturer");

                // Changing manufacturer drops the whole selection first, then rebuilds the model
                // options and the visibility for the new manufacturer.
                ClearDeviceSelection();
                RefreshModelFilterOptions();
                PerformHardwareFiltering(Items);
            }
        }

        public IEnumerable<RecordingServerTreeNodeFirmware> AllRecorders { get; private set; }

        public IEnumerable<ObjectDetailsFirmwareViewModel> AllHardware { get; private set; }

        [UsedImplicitly]
        public bool AllItemsSelectedWithFilter
        {
            // Compares counts only. With 3 visible items and 3 selected it reports true, and with
            // no visible items it is false.
            get => VisibleItems.Any() && SelectedItems.Count() == VisibleItems.Count();
            set
            {
                if (AllItemsSelectedWithFilter == value)
                    return;

                // Only visible items are added or removed; selections hidden by the filter stay as
                // they are.
                if (value)
                    SelectAllVisibleHardware();
                else
                    DeselectAllVisibleHardware();

                OnPropertyChanged("AllItemsSelectedWithFilter");
            }
        }

        /// <summary>
        /// Formatted with the invariant culture from the number of selected items and the total
        /// number of items.
        /// </summary>
        public string SelectedHardwareDevices
            => string.Format(CultureInfo.InvariantCulture, WizardFirmwareUpdateResource.SelectedCameras_Count,
                SelectedItems.Count(), Items.Count());

        public IEnumerable<RecordingServerTreeNodeFirmware> SelectedTreeItems
        {
            // Reading this has side effects: it flags the selected items, copies that state onto
            // the tree nodes and tells each recorder node to refresh its selected hardware.
            get
            {
                foreach (var item in SelectedItems)
                    item.IsSelected = true;

                UpdateHardwareTreeItems();

                foreach (var recordingServer in _hardwareByRecordingServers)
                    recordingServer.RaisePropertyChanged("SelectedRecordingServerHardwareItems");

                return _hardwareByRecordingServers;
            }
        }

        public CommandDetails UnselectHardwareCommand { get; }

        public IAsyncCommand ApplyFiltersCommand { get; }

        /// <summary>
        /// Placeholder shown while no manufacturer is chosen; being static, it is the same object
        /// for the == checks in SelectedManufacturer and RefreshModelFilterOptions on every page
        /// instance.
        /// </summary>
        public static Manufacturer DefaultManufacturer { get; } = new Manufacturer(WizardFirmwareUpdateResource.Page_HardwareSelection_DropDownSelect);

        #endregion

        /// <summary>
        /// Get all recorders and their hardware that supports firmware update
        /// </summary>
        protected override IDictionary<ObjectDetailsFirmwareViewModel, bool> InitializeContents()
        {
            // Maps each hardware view model to whether it starts selected.
            var deviceList = new Dictionary<ObjectDetailsFirmwareViewModel, bool>();

            try
            {
                lock (_data.SynchronizationObject)
                {
                    // Null means there was no earlier selection; hardware whose update already
                    // succeeded is left out so it isn't offered pre-selected again.
                    HashSet<Guid> initialSelectionIds = null;
                    if (_data.SelectedHardware != null && _data.SelectedHardware.Count > 0)
                        initialSelectionIds = new HashSet<Guid>(_data.SelectedHardware.Where(hardware => !hardware.FirmwareUpdateSucceeded).Select(hardware => hardware.Id));

                    // modelHardware is a deferred query, so each enumeration below calls
                    // FindHardware again for every recorder and keeps only hardware with no
                    // unsupported reason.
                    var modelRecorders = _data.Handler.FindRecorders();
                    var modelHardware = modelRecorders
                        .SelectMany(r => _data.Handler.FindHardware(r.Id)
                            .Where(h => !h.FirmwareUpdateUnsupportedReason.HasValue));

                    // Select is deferred, so the lambda reads AllHardware only when AllRecorders
                    // is enumerated, after AllHardware has been assigned on the next line.
                    AllRecorders = modelRecorders.Select(rec => new RecordingServerTreeNodeFirmware(rec.Id, rec.Name, AllHardware));
                    // Also deferred: every enumeration creates new view models, so the tree and
                    // the manufacturer list built from it hold objects separate from the keys of
                    // deviceList.
                    AllHardware = modelHardware.Select(modelHw => new ObjectDetailsFirmwareViewModel(modelHw, ObjectDetailsFirmwareViewModel.ObjectType.Hardware));
                    // Widens the restored selection in place before it is used to mark items
                    // below.
                    SelectHardwareDevicesWithSameMacs(initialSelectionIds, modelHardware);

                    foreach (var hw in modelHardware)
                    {
                        var viewModel = new ObjectDetailsFirmwareViewModel(hw, ObjectDetailsFirmwareViewModel.ObjectType.Hardware);

                        // Skips a view model equal to one already added, so Add cannot throw on a
                        // duplicate key.
                        if (deviceList.ContainsKey(viewModel))
                            continue;

                        var selected = initialSelectionIds != null && initialSelectionIds.Contains(viewModel.Id);
                        // A restored selection is made visible so the user sees it without first
                        // choosing a manufacturer.
                        if (selected)
                            viewModel.IncludedInFilter = true;
                        deviceList.Add(viewModel, selected);
                    }

                    InitializeTreeData(AllHardware);

                    var existingSelection = deviceList.Any(device => device.Value);
                    // The placeholder entry is offered only when nothing is selected yet.
                    InitializeManufacturers(AllHardware, !existingSelection);

                    if (existingSelection)
                    {
                        // Uses the first selected entry found; its manufacturer becomes the
                        // drop-down value, which also runs the setter's steps.
                        var firstSelection = deviceList.FirstOrDefault(device => device.Value); // take first selected item and use it's manufacturer to display list

                        var selectedManufacturerName = firstSelection.Key.ManufacturerName;
                        SelectedManufacturer = Manufacturers.SourceCollection
                            .OfType<Manufacturer>().FirstOrDefault(manufacturer => manufacturer.Name == selectedManufacturerName);

                        // Makes every item of that manufacturer visible, not only the selected
                        // ones.
                        IncludeAllHardwareModelsForManufacturer(deviceList.Keys, selectedManufacturerName);
                    }
                    RefreshModelFilterOptions();
                }
            }
            catch (FirmwareUpdateException exception)
            {
                // Only FirmwareUpdateException is wrapped, tagged with this page and the wizard
                // data; other exceptions pass through unchanged.
                throw new FirmwareUpdatePageLoadException(
                    FirmwareUpdatedWizardPage.SelectHardware,
                    _data,
                    exception.Message,
                    exception);
            }
            return deviceList;
        }

        private void ClearDeviceSelection()
        {
            // An empty new selection turns every current selection into an Unselected change, so
            // the result is an empty selection.
            UpdateHardwareSelection(new List<PageViewModelFirmwareHardwareSelection>());
        }

        /// <summary>
        /// Adds other devices with same MACs to the selection
        /// and removes the ones that do not support firmware update
        /// </summary>
        private static void SelectHardwareDevicesWithSameMacs(HashSet<Guid> initialSelectionIds, IEnumerable<HardwareObjectDetails> allHardware)
        {
            // Does nothing when there was no earlier selection.
            if (initialSelectionIds != null)
            {
                var itemsWithSameMacs = new HashSet<Guid>();
                var itemsUnsupportedForFirmwareUpdate = new HashSet<Guid>();

                foreach (var item in initialSelectionIds)
                {
                    // Ids not present in allHardware are left in the set untouched.
                    var sourceHardware = allHardware.FirstOrDefault(hw => hw.Id == item);
                    if (sourceHardware != null)
                    {
                        // For example, if selected A shares a MAC with B, differing only in letter
                        // case, B's id is added.
                        FindItemsWithTheSameMac(allHardware, sourceHardware).ForEach(i => itemsWithSameMacs.Add(i));
                        if (sourceHardware.FirmwareUpdateUnsupportedReason != null)
                            itemsUnsupportedForFirmwareUpdate.Add(sourceHardware.Id);
                    }
                }

                // Siblings are added first and unsupported ids are removed afterwards, so removal
                // wins for an id that is in both sets.
                initialSelectionIds.UnionWith(itemsWithSameMacs);
                initialSelectionIds.ExceptWith(itemsUnsupportedForFirmwareUpdate);
            }
        }

        private static IEnumerable<Guid> FindItemsWithTheSameMac(IEnumerable<HardwareObjectDetails> sourceCollection,
            HardwareObjectDetails sourceHardware)
        {
            // Returns the other supported hardware with the same MAC, compared ignoring case; the
            // source itself is excluded.
            return sourceCollection.Where(i => i.FirmwareUpdateUnsupportedReason == null
                                               && i.Id != sourceHardware.Id
                                               && string.Equals(i.MacAddress, sourceHardware.MacAddress, StringComparison.OrdinalIgnoreCase)).Select(i => i.Id);
        }

        private static void IncludeAllHardwareModelsForManufacturer(Dictionary<ObjectDetailsFirmwareViewModel, bool>.KeyCollection items, string selectedManufacturerName)
        {
            // Only ever sets IncludedInFilter to true; items of other manufacturers keep their
            // current value.
            items
                .Where(x => x.ManufacturerName == selectedManufacturerName)
                .ForEach(x => { x.IncludedInFilter = true; });
        }

        private void InitializeManufacturers(IEnumerable<ObjectDetailsFirmwareViewModel> items, bool includeDefault)
        {
            // The groups are already unique by name; the set also keeps the placeholder apart from
            // them.
            var manufacturers = new HashSet<Manufacturer>(); // ensures uniqueness
            var groupBy = items.GroupBy(driver => driver.ManufacturerName);

            if (includeDefault)
                manufacturers.Add(DefaultManufacturer);

            foreach (var manufacturerGrp in groupBy)
            {
                var manufacturer = new Manufacturer(manufacturerGrp.Key);

                // Add is called once per item, so a model used by several devices is passed in
                // several times.
                foreach (var item in manufacturerGrp)
                    manufacturer.Models.Add(item.ModelName);

                manufacturers.Add(manufacturer);
            }

            // Sorted by name with AlphanumericComparatorFast. This replaces the view, so a filter
            // set on the previous view no longer applies.
            Manufacturers = new CollectionView(manufacturers.OrderBy(m => m.Name, new AlphanumericComparatorFast()));
        }

        private void RefreshModelFilterOptions()
        {
            // With the placeholder chosen, no model filter is offered; a null manufacturer also
            // yields null through the ?. below.
            if (SelectedManufacturer == DefaultManufacturer)
            {
                ModelFilterViewModel.FilterItems = null;
                return;
            }

            // The filter value stays the raw model name, even when blank, so
            // PerformHardwareFiltering can match it; only the display text is replaced by
            // Strings.EmptyFilter.
            ModelFilterViewModel.FilterItems = SelectedManufacturer?.Models
                .Select(model => new FilterItem
                {
                    Value = model,
                    DisplayValue = string.IsNullOrWhiteSpace(model)
                        ? Strings.EmptyFilter
                        : model
                }).ToList();
        }

        private void PerformHardwareFiltering(IEnumerable<ObjectDetailsFirmwareViewModel> items)
        {
            void ApplyFilters()
            {
                foreach (var hardware in items)
                {
                    // An item is visible when its manufacturer equals the selected name and either
                    // no model filter is set or one filter value equals its model name. For
                    // example, with filters X and Y, an item of model Z from the right
                    // manufacturer is hidden.
                    var matchesManufacturer = hardware.Details.Manufacturer.Equals(SelectedManufacturer?.Name);
                    var matchesAnyFilter = SelectedModelFilters.Any() == false ||
                                           SelectedModelFilters.Any(filter => filter.Value.Equals(hardware.Details.ModelName));

                    hardware.IncludedInFilter = matchesManufacturer && matchesAnyFilter;
                }

                // Visibility has changed, so the select-all state must be read again.
                OnPropertyChanged("AllItemsSelectedWithFilter");
            }

            // ApplyFiltersAsync calls this from a pool thread, so the update runs synchronously on
            // the dispatcher when the wizard data has one.
            if (_data.Dispatcher != null)
                _data.Dispatcher.Invoke(ApplyFilters);
            else
                ApplyFilters();
        }

        /// <summary>
        /// Process selection has been made by the user. This may be one or more
        /// entities. Each implementation must process this method in the appropriate
        /// way.
        /// </summary>
        protected override void ProcessSelection(ObjectDetailsFirmwareViewModel[] selectedItems)
        {
            // Holds the same lock as InitializeContents while replacing the shared list.
            lock (_data.SynchronizationObject)
            {
                // Cleared first, so a null or empty selection leaves the shared list empty.
                _data.SelectedHardware.Clear();

                if (selectedItems == null || selectedItems.Length == 0)
                    return;

                foreach (var hardware in selectedItems)
                    _data.SelectedHardware.Add(hardware.Details);
            }
        }

        /// <summary>
        /// Invoked when new items have been selected in the list.
        /// </summary>
        /// <param name="newSelection">The new selection.</param>
        bool IMultipleSelectionHandler.UpdateSelection(IList newSelection) => UpdateHardwareSelection(newSelection);

        /// <summary>
        /// Invoked when new items have been selected in the list.
        /// </summary>
        /// <param name="newSelection">The new selection.</param>
        private bool UpdateHardwareSelection(IList newSelection)
        {
            // Returns true if original items that were selected by user were replaced with other items
            // with the same MAC address

            bool returnValue = false;

            // Cast throws if any element is not an ObjectDetailsFirmwareViewModel; unsupported
            // items are dropped before anything else.
            var allSelections = newSelection
                .Cast<ObjectDetailsFirmwareViewModel>()
                .Where(i => i.FirmwareUpdateSupported)
                .ToList();

            HashSet<Guid> allSelectionIdsSet = new HashSet<Guid>(allSelections.Select(hw => hw.Id));
            HashSet<string> macAddressHashSet = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            // Only the difference from the current selection drives the MAC expansion.
            var modifiedItems = FindChangedItems(allSelections, SelectedItems);
            foreach (Tuple<ObjectDetailsFirmwareViewModel, SelectionChange> modifiedItem in modifiedItems)
            {
                var currentItem = modifiedItem.Item1;

                // Each MAC is handled once per call, so a second changed item with the same MAC is
                // ignored whatever its direction.
                if (macAddressHashSet.Contains(currentItem.Details.MacAddress))
                    continue;

                var itemsWithTheSameMac = FindItemsWithTheSameMac(Items.Select(i => i.Details), currentItem.Details);

                // For example, A and B share a MAC and only A is ticked: A is Selected, B's id is
                // added and the method returns true. Unticking B later removes A in the same way.
                if (modifiedItem.Item2 == SelectionChange.Selected)
                    allSelectionIdsSet.UnionWith(itemsWithTheSameMac);
                else if (modifiedItem.Item2 == SelectionChange.Unselected)
                    allSelectionIdsSet.ExceptWith(itemsWithTheSameMac);

                if (itemsWithTheSameMac.Any())
                    returnValue = true;

                macAddressHashSet.Add(currentItem.Details.MacAddress);
            }

            // Turns ids back into view models from Items; ids with no matching item are dropped.
            var overallChanges = allSelectionIdsSet
                .Join(Items, guid => guid, hardware => hardware.Id,
                    (guid, hw) => hw)
                .ToList();
            UpdateSelection(overallChanges);

            // Refreshes the counter, the tree (whose getter syncs the tree nodes) and the
            // select-all state.
            OnPropertyChanged("SelectedHardwareDevices");
            OnPropertyChanged("SelectedTreeItems");
            OnPropertyChanged("AllItemsSelectedWithFilter");

            return returnValue;
        }

        private enum SelectionChange
        {
            Selected,
            Unselected
        }

        //Compares new selection to a previous selection and returns collection of items tagged with the relevant action affecting the selection.
        private IList<Tuple<ObjectDetailsFirmwareViewModel, SelectionChange>> FindChangedItems(IEnumerable<ObjectDetailsFirmwareViewModel> newSelection, IEnumerable<ObjectDetailsFirmwareViewModel> oldSelection)
        {
            var changedItems = new List<Tuple<ObjectDetailsFirmwareViewModel, SelectionChange>>();
            // ToDictionary throws if either selection holds two items with the same Id.
            var oldSelectionData = oldSelection.ToDictionary(odvm => odvm.Id);
            var newSelectionData = newSelection.ToDictionary(odvm => odvm.Id);

            // Only items in Items are compared, so the result follows the order of Items.
            foreach (var item in Items)
            {
                bool oldItemWasSelected = oldSelectionData.ContainsKey(item.Id);
                bool itemIsSelected = newSelectionData.ContainsKey(item.Id);

                if (itemIsSelected && !oldItemWasSelected)
                    changedItems.Add(Tuple.Create(item, SelectionChange.Selected));
                else if (!itemIsSelected && oldItemWasSelected)
                    changedItems.Add(Tuple.Create(item, SelectionChange.Unselected));
            }

            return changedItems;
        }

        private void InitializeTreeData(IEnumerable<ObjectDetailsFirmwareViewModel> hardwareItems)
        {

            // Recorders with no supported hardware get no node; nodes are ordered by recorder name
            // and their hardware by Name.
            var recorders = hardwareItems
                .Where(x => x.FirmwareUpdateSupported)
                .GroupBy(x => new { x.RecorderId, x.RecorderName})
                .Select(x => new { x.Key.RecorderId, x.Key.RecorderName, Items = x.ToList() })
                .OrderBy(x => x.RecorderName);

            _hardwareByRecordingServers = new List<RecordingServerTreeNodeFirmware>();
            foreach (var recorder in recorders)
            { 
                var vi = new RecordingServerTreeNodeFirmware(recorder.RecorderId, recorder.RecorderName, recorder.Items.OrderBy(x => x.Name).ToList());
                _hardwareByRecordingServers.Add(vi);
            }
        }

        private void UpdateHardwareTreeItems()
        {
            lock (_treeLock)
            {
                foreach (var recordingServer in _hardwareByRecordingServers)
                {
                    foreach (var hardwareItem in recordingServer.HardwareViewModelItems)
                    {
                        // With nothing selected, every tree node is cleared.
                        if (!SelectedItems.Any())
                            hardwareItem.IsSelected = false;
                        else
                        {
                            // Matched by Id rather than by reference, because the tree holds
                            // separate view model objects built from AllHardware.
                            var isSelected = SelectedItems.FirstOrDefault(i => hardwareItem != null && i.Id == hardwareItem.Id)?.IsSelected;

                            if (isSelected != null && (bool)isSelected)
                                hardwareItem.IsSelected = true;
                            else
                                hardwareItem.IsSelected = false;
                        }
                    }
                }
            }
        }

        private void UnselectHardware([NotNull] object obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            var hardware = obj as ObjectDetailsFirmwareViewModel;

            // Removes every selected entry with the same hardware Id; hardware is null when obj is
            // not this view model type.
            var itemsToRemove = SelectedItems.Where(o => o.Details.Id == hardware?.Details.Id).ToList();
            var itemsSelected = SelectedItems.ToList();

            foreach (var item in itemsToRemove)
                itemsSelected.Remove(item);

            // Goes through the normal selection path, so hardware sharing the MAC is deselected
            // too.
            UpdateHardwareSelection(itemsSelected);
        }

        private void SelectAllVisibleHardware()
        {
            var newSelection = new HashSet<ObjectDetailsFirmwareViewModel>(SelectedItems);
            // The set merges the current and the visible items without duplicates.
            newSelection.UnionWith(Items.Where(it => it.IncludedInFilter));

            UpdateHardwareSelection(newSelection.ToArray());
        }

        private void DeselectAllVisibleHardware()
        {
            var newSelection = new HashSet<ObjectDetailsFirmwareViewModel>(SelectedItems);
            // Hidden selections are kept; only the visible ones are removed.
            newSelection.ExceptWith(Items.Where(it => it.IncludedInFilter));

            UpdateHardwareSelection(newSelection.ToArray());
        }

        private Task ApplyFiltersAsync(object arg)
        {
            // The command argument is ignored; filtering always covers all of Items.
            return Task.Run(() => PerformHardwareFiltering(Items));
        }
    }
}
