/*
 * Describes what the device setup view binds to: the combo and tick titles, the combo entries and
 * tick items, the selection properties, the collapsed combo text, the drop-down command, the tile
 * being edited and whether the current choice is complete.
 */
using System.Collections.ObjectModel;
using VideoOS.UI.Common.WPF;
using VideoOS.UI.Common.WPF.Dashboard;
using VideoOS.UI.Common.WPF.Dashboard.Tiles;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.UI.Common.WPF.Dashboard.Customize
{
    public interface IDeviceSetupControlViewModel
    {
        string SelectDropBoxTitle { get; }
        ObservableCollection<IConfigurableEntity> SelectBoxItems { get; }
        string MonitoringParametersTitle { get; }
        ObservableCollection<CheckedListItem> TickBoxItems { get; }
        /// <summary>
        /// In DeviceSetupControlViewModel, setting this opens a picker and the resulting choice is
        /// read back from SelectedConfiguration.
        /// </summary>
        IConfigurableEntity SelectedEntity { get; set; }
        IConfigurableEntity SelectedConfiguration { get; set; }
        ConfigurableEntityCategory TypesOfEntity { get; set; }
        IDashboardDataProviderExtended DashboardDataProvider { get; }
        DelegateCommand DropDownClosedCommand { get; set; }
        string ComboBoxCollapsedText { get; set; }

        DashboardTile SelectedTile { get; }

        bool ValidSelectionMade { get; set; }
    }
}
