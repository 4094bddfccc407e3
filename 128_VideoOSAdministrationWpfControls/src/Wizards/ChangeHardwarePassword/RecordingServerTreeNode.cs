/*
 * Groups the hardware view models of one recording server as a tree node. It derives a
 * selected-count label and a visibility flag from the items' IsSelected values each time they are
 * read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Administration.WpfControls.Mvvm;

namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword
{
    public class RecordingServerTreeNode:NotifyPropertyChangedBase
    {
        private string m_recordingServerName;
        private IList<ObjectDetailsViewModel> m_hardwareViewModelItems;

        public RecordingServerTreeNode(string recordingServerName, IList<ObjectDetailsViewModel> viewModelItems)
        {
            if (viewModelItems == null) throw new ArgumentNullException(nameof(viewModelItems));
            m_hardwareViewModelItems = viewModelItems;
            m_recordingServerName = recordingServerName;
        }

        public string RecordingServerName => m_recordingServerName;

        /// <summary>
        /// Example: two of five items selected gives " (2)", with a leading space.
        /// </summary>
        public string SelectedRecordingServerHardwareItems => " ("+m_hardwareViewModelItems.Count(x => x.IsSelected).ToString(CultureInfo.InvariantCulture) +")";

        public IList<ObjectDetailsViewModel> HardwareViewModelItems => m_hardwareViewModelItems;

        public bool IsVisible => m_hardwareViewModelItems.Count(x => x.IsSelected) > 0;

        /// <summary>
        /// The derived properties do not notify when an item's selection changes, so callers raise
        /// them through this method.
        /// </summary>
        public void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }
    }
}
