/*
 * Declares a view model for choosing a configurable entity for a dashboard tile, either from a
 * drop-down or from a picker, and for ticking monitoring parameters. A choice returned by
 * OpenPicker can be passed, together with the entity, to ProcessPickerSelection, which yields a
 * string.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using VideoOS.UI.Common.WPF.CustomControls;
using VideoOS.UI.Common.WPF.Dashboard.Tiles;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.UI.Common.WPF.Dashboard.Customize
{
    public interface IDeviceSetupControlViewModel
    {
        DelegateCommand DropDownClosedCommand { get; set; }
        bool ValidSelectionMade { get; set; }
        string SelectDropBoxTitle { get; }
        ObservableCollection<IConfigurableEntity> SelectBoxItems { get; }
        string MonitoringParametersTitle { get; }
        ObservableCollection<CheckedListItem> TickBoxItems { get; set; }
        DashboardTile SelectedTile { get; }
        IConfigurableEntity SelectedEntity { get; set; }
        /// <summary>
        /// SelectedEntity and SelectedConfiguration share the IConfigurableEntity type, so an
        /// implementation can hold two separate selections at once.
        /// </summary>
        IConfigurableEntity SelectedConfiguration { get; set; } 
        ConfigurableEntityCategory TypesOfEntity { get; set; }
        IDashboardDataProviderExtended DashboardDataProvider { get; }
        String ComboBoxCollapsedText { get; set; }
        string ProcessPickerSelection(IPickerChoice pickerChoice, IConfigurableEntity pickableEntity);
        IPickerChoice OpenPicker(IConfigurableEntity entity);
        void Dispose();
        event PropertyChangedEventHandler PropertyChanged;
    }
}
