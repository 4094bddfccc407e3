/*
 * Declares design-time data for the smart search panel: the current operation, the sensitivity and
 * interval option lists with their selections, the grid and search-area flags, and the commands
 * that step, close, run and reset a search.
 */
using System.Collections.Generic;
using System.Windows.Input;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels.DesignTime
{
    [DesignTimeDataType("VideoOS.RemoteClient.Application.UI.Panels.ViewModels.SmartSearchPanelViewModel")]
    public class SmartSearchPanelViewModel : PanelViewModelBase
    {
        public SmartSearchOperationViewModel SmartSearchOperation { get; set; }
        public bool IsSmartSearchAllowed { get; set; }
        /// <summary>
        /// The option lists hold LabeledValue entries, while the selections are typed option
        /// values. Nothing here ties a selection to an entry in its list.
        /// </summary>
        public IEnumerable<LabeledValue> SensitivityOptions { get; set; }
        public IEnumerable<LabeledValue> IntervalOptions { get; set; }
        public SmartSearchSensitivityOption SelectedSensitivity { get; set; }
        public SmartSearchIntervalOption SelectedInterval  { get; set; }
        public bool ShowGrid { get; set; }
        public bool IncludeSearchArea { get; set; }
        public ICommand NextCommand { get; set; }
        public ICommand PreviousCommand { get; set; }
        public ICommand CloseCommand { get; set; }
        public ICommand RunSearchCommand { get; set; }
        public ICommand ResetCommand { get; set; }
        public bool IsSearchAreaInvalid { get; set; }
    }
}
