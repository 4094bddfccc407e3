/*
 * Lets the user pick one firmware file for hardware chosen earlier in the wizard, and remove
 * devices from that list before moving on. NavigatingTo builds the visible list from the shared
 * wizard data and keeps only hardware that can be updated. NavigatingAway writes the devices that
 * remain back into that shared data, each stamped with the chosen path. The page status turns
 * invalid when the list becomes empty, and Validate also requires a path.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using Microsoft.Win32;
using VideoOS.Administration.WpfControls.Mvvm;
using VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.Model;
using VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.View;

namespace VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.ViewModel
{
    /// <summary>
    /// Wizard page for selecting the firmware file
    /// </summary>
    public sealed class PageViewModelFirmwareUpdate : WizardPageBaseViewModel
    {
        /// <summary>
        /// Shared with the other wizard pages, so writes to its SelectedHardware happen under its
        /// SynchronizationObject lock.
        /// </summary>
        private readonly WizardFirmwareUpdateData _data;
        private string _errorText;
        private string _selectedFirmwarePath;

        /// <summary>
        /// Throws ArgumentNullException when data is null; Items is not built here but on each
        /// NavigatingTo.
        /// </summary>
        internal PageViewModelFirmwareUpdate(WizardFirmwareUpdateData data, bool multipleFirmwareUpdate)
        {
            _data = data ?? throw new ArgumentNullException("data");
            MultipleFirmwareUpdate = multipleFirmwareUpdate;

            UnselectHardwareCommand = new CommandDetails(new DelegateCommand(UnselectHardware));
            OpenFileSelectDialogCommand = new CommandDetails(new DelegateCommand(OpenFileSelectDialog));
        }

        public ObservableCollection<ObjectDetailsFirmwareViewModel> Items { get; private set; }

        public bool MultipleFirmwareUpdate { get; }

        public string SelectedFirmwarePath
        {
            get => _selectedFirmwarePath;
            set
            {
                _selectedFirmwarePath = value;
                OnPropertyChanged(nameof(SelectedFirmwarePath));
            }
        }

        /// <summary>
        /// The second count comes from the shared data, which changes only in NavigatingAway, so
        /// while the page is shown it stays at the number of devices the page was entered with,
        /// including unsupported ones.
        /// </summary>
        public string SelectedDevicesLabelText => string.Format(CultureInfo.InvariantCulture,
            WizardFirmwareUpdateResource.SelectedCameras_Count, Items.Count, _data.SelectedHardware.Count);

        public string ErrorText
        {
            get => _errorText;
            set
            {
                _errorText = value;
                OnPropertyChanged(nameof(ErrorText));
                // ErrorExists is derived from ErrorText, so bindings to it are told to refresh
                // too.
                OnPropertyChanged(nameof(ErrorExists));
            }
        }

        public bool ErrorExists => !string.IsNullOrEmpty(ErrorText);

        public CommandDetails UnselectHardwareCommand { get; }

        public CommandDetails OpenFileSelectDialogCommand { get; }

        /// <summary>
        /// Only moves the status to Invalid; adding items back never makes it Valid again.
        /// </summary>
        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Items.Count == 0)
                CurrentStatus = PageStatus.Invalid;
        }

        protected internal override void NavigatingTo(WizardNavigatingArgs args)
        {
            // A fresh collection on each visit, so unselected devices reappear when the page is
            // entered again.
            Items = new ObservableCollection<ObjectDetailsFirmwareViewModel>();

            Items.CollectionChanged += OnItemsCollectionChanged;

            foreach (HardwareObjectDetails hardware in _data.SelectedHardware)
            {
                // Hardware with any unsupported reason is left out of the list, and NavigatingAway
                // then drops it from the shared data.
                if (!hardware.FirmwareUpdateUnsupportedReason.HasValue)
                    Items.Add(
                        new ObjectDetailsFirmwareViewModel(hardware, ObjectDetailsFirmwareViewModel.ObjectType.Hardware));
            }

            // With no supported hardware the page cannot go on. Otherwise it can, and Validate
            // holds it until a firmware file is chosen.
            CurrentStatus = Items.Count == 0 ? PageStatus.Invalid : PageStatus.Valid;
        }

        protected internal override void NavigatingAway(WizardNavigatingArgs args)
        {
            lock (_data.SynchronizationObject)
            {
                // Replaces the shared selection with what is left on the page; for example, 5
                // selected devices with 1 unsupported and 1 unselected leave 3.
                _data.SelectedHardware.Clear();

                foreach (var item in Items)
                {
                    // Every remaining device gets the same firmware file.
                    item.Details.FirmwareFilePath = SelectedFirmwarePath;
                    _data.SelectedHardware.Add(item.Details);
                }
            }
        }

        protected internal override bool Validate() { return !string.IsNullOrEmpty(SelectedFirmwarePath); }

        private void OpenFileSelectDialog(object obj)
        {
            var fileDialog = new OpenFileDialog();
            bool? result = fileDialog.ShowDialog();

            // A cancelled or closed dialog keeps the previously chosen path.
            if (result == true)
                SelectedFirmwarePath = fileDialog.FileName;
        }

        private void UnselectHardware(object obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            var hardware = obj as ObjectDetailsFirmwareViewModel;

            // Removes every entry with the same MAC address, ignoring case; ToList takes a
            // snapshot so the collection is not changed while it is being enumerated.
            foreach (var item in Items.Where(o =>
                string.Equals(o.Details.MacAddress, hardware.Details.MacAddress, StringComparison.OrdinalIgnoreCase)).ToList())
            {
                Items.Remove(item);
            }

            // Tells bindings to refresh the list and the count label, which is computed from
            // Items.Count.
            OnPropertyChanged(nameof(Items));
            OnPropertyChanged(nameof(SelectedDevicesLabelText));

            if (Items.Count == 0)
            {
                CurrentStatus = PageStatus.Invalid;
            }
        }
    }
}
