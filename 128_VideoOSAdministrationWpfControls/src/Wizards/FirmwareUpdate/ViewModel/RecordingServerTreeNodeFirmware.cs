using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

using VideoOS.Administration.WpfControls.Mvvm;

namespace VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.ViewModel
{
    /// <summary>
    /// Represents a recording server node within the firmware update wizard tree.
    /// Holds reference to recording server hardware records view models.
    /// </summary>
    public class RecordingServerTreeNodeFirmware : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Only viewModelItems is checked for null; a null recordingServerName is stored as given.
        /// </summary>
        public RecordingServerTreeNodeFirmware(Guid id,
            string recordingServerName,
            IEnumerable<ObjectDetailsFirmwareViewModel> viewModelItems)
        {
            this.Id = id;
            // The sequence is kept, not copied, and SelectedRecordingServerHardwareItems
            // enumerates it again on every read, so a lazy query runs again each time.
            this.HardwareViewModelItems = viewModelItems ?? throw new ArgumentNullException(nameof(viewModelItems));
            this.RecordingServerName = recordingServerName;
        }

        /// <summary>The recording server id.</summary>
        public Guid Id { get; }

        /// <summary>
        /// Recording Server Name.
        /// </summary>
        public string RecordingServerName { get; }

        /// <summary>
        /// Returns list of server hardware items contained under recording server node
        /// in the tree.
        /// </summary>
        public IEnumerable<ObjectDetailsFirmwareViewModel> HardwareViewModelItems { get; }

        /// <summary>
        ///  Returns count of selected hardware items
        ///  in <see cref="HardwareViewModelItems"/>.
        /// </summary>
        public string SelectedRecordingServerHardwareItems =>
            $" ({HardwareViewModelItems.Count(x => x.IsSelected).ToString(CultureInfo.InvariantCulture)})";

        /// <summary>
        /// PropertyChanged wrapper to be called when data changes.
        /// </summary>
        public void RaisePropertyChanged(string propertyName)
        {
            // Call this with nameof(SelectedRecordingServerHardwareItems) after an item's
            // IsSelected changes, because the count is computed and raises no change itself. With
            // two of five items selected it reads " (2)".
            OnPropertyChanged(propertyName);
        }
    }
}
