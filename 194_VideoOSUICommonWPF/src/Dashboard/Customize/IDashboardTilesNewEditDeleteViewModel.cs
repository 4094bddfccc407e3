/*
 * Declares a view model for a tile list. It offers commands to create, edit, delete and move tiles
 * up or down, two data providers, an awaitable persist call and change notification.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;

using VideoOS.UI.Common.WPF.Dashboard.Tiles;

namespace VideoOS.UI.Common.WPF.Dashboard.Customize
{
    public interface IDashboardTilesNewEditDeleteViewModel
    {
        string ListBoxHeading { get; }
        ICollectionView TileListBoxItems { get; }
        List<DashboardTile> ListBoxItems { get; }
        IDashboardTilesProviderCommon DashboardConfigurationProvider { get; }
        IDashboardDataProviderExtended DashboardDataProvider { get; }
        ICommand NewButtonClickCommand { get; }
        ICommand EditButtonClickCommand { get; }
        ICommand DeleteButtonClickCommand { get; }
        ICommand UpButtonClickCommand { get; }
        ICommand DownButtonClickCommand { get; }
        void Dispose();
        /// <summary>
        /// Callers await the returned Task to know when persisting has finished.
        /// </summary>
        Task PersistTilesAsync();
        event PropertyChangedEventHandler PropertyChanged;
    }
}
