/*
 * Backs a dashboard customisation list of tiles. It loads either camera or server tiles from the
 * tiles provider into a list and shows them through a collection view sorted by Position, with
 * commands for new, edit, delete, move up and move down. New and edit open a modal window whose OK
 * button follows the device setup view model's ValidSelectionMade; the OK command builds a tile
 * from the ticked rules and hands it to the provider. Up and down only swap Position values
 * locally. PersistTilesAsync writes every tile back and then requests an Ordering refresh, a
 * category the refresh handler skips. The OnRefresh subscription made in the constructor is
 * removed by Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using VideoOS.UI.Common.WPF.CustomControls;
using VideoOS.UI.Common.WPF.Dashboard.Customize.NewEdit;
using VideoOS.UI.Common.WPF.Dashboard.Tiles;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Utils.Validation;
using VideoOS.Utilities.Validation;

namespace VideoOS.UI.Common.WPF.Dashboard.Customize
{
    public class DashboardTilesNewEditDeleteViewModel : ViewModelBase, IDisposable, IDashboardTilesNewEditDeleteViewModel
    {
        private readonly IDashboardTilesProviderExtended _dashboardConfigurationProvider;
        private readonly IDashboardDataProviderExtended _dashboardDataProvider;
        private readonly ICommand _deleteButtonClickCommand;
        private readonly ICommand _downButtonClickCommand;
        private readonly ICommand _editButtonClickCommand;
        private readonly IFunctorCollectionExtended _functorCollectionExtended;
        private readonly string _listBoxHeading;
        private List<DashboardTile> _listBoxItems;
        private readonly ICommand _newButtonClickCommand;
        private ICollectionView _tileListBoxItems;
        private readonly ConfigurableEntityCategory _typesOfEntity;
        private readonly ICommand _upButtonClickCommand;
        private bool _disposed;
        private PropertyChangedEventHandler _validSelectionHandler;

        public DashboardTilesNewEditDeleteViewModel(string listBoxHeading,
            IFunctorCollectionExtended functorCollectionExtended, IDashboardDataProviderExtended dashboardDataProvider,
            IDashboardTilesProviderExtended dashboardConfigurationProvider, ConfigurableEntityCategory typesOfEntity)
        {
            listBoxHeading.NullCheck();
            functorCollectionExtended.NullCheck();
            dashboardDataProvider.NullCheck();
            dashboardConfigurationProvider.NullCheck();

            _functorCollectionExtended = functorCollectionExtended;
            _listBoxHeading = listBoxHeading;
            _dashboardConfigurationProvider = dashboardConfigurationProvider;
            _dashboardDataProvider = dashboardDataProvider;
            _typesOfEntity = typesOfEntity;

            _newButtonClickCommand = new DelegateCommand(ShowNewTileDialog);
            // The edit, delete, up and down commands read the view's CurrentItem when they
            // execute, not when they are created, so they act on whatever is selected at click
            // time; a null current item is rejected by the target method's NullCheck.
            _editButtonClickCommand = new DelegateCommand(o => ShowEditTileDialog(o,
                (DashboardTile)_tileListBoxItems.CurrentItem));
            _deleteButtonClickCommand = new DelegateCommand(o => DeleteTile((DashboardTile)_tileListBoxItems.CurrentItem));
            // The command parameter is expected to be the ListBox; any other type becomes null
            // through the as cast and is then rejected by UpTile's NullCheck.
            _upButtonClickCommand = new DelegateCommand(o => UpTile((DashboardTile)_tileListBoxItems.CurrentItem,
                o as ListBox));
            _downButtonClickCommand = new DelegateCommand(o => DownTile((DashboardTile)_tileListBoxItems.CurrentItem,
                o as ListBox));

            // The provider holds this handler until Dispose(true) removes it, so a view model that
            // is never disposed keeps receiving refreshes.
            _dashboardConfigurationProvider.OnRefresh += DashboardConfigurationProviderOnRefresh;


            // The default view wraps this exact list instance, so the in-place Clear and Add in
            // UpdateListBox become visible through TileListBoxItems.Refresh.
            _listBoxItems = new List<DashboardTile>();
            _tileListBoxItems = CollectionViewSource.GetDefaultView(_listBoxItems);
            _tileListBoxItems.SortDescriptions.Add(new SortDescription(nameof(DashboardTile.Position),
                ListSortDirection.Ascending));

            // At this point the view is still empty, so UpdateListBox finds no current item and
            // uses -1 as the remembered id.
            UpdateListBox();
        }

        public string ListBoxHeading
        {
            get { return _listBoxHeading; }
        }

        public ICollectionView TileListBoxItems
        {
            internal set { _tileListBoxItems = value; }
            get { return _tileListBoxItems; }
        }

        public List<DashboardTile> ListBoxItems
        {
            internal set { _listBoxItems = value; }
            get { return _listBoxItems; }
        }

        public IDashboardTilesProviderCommon DashboardConfigurationProvider
        {
            get { return _dashboardConfigurationProvider; }
        }

        public IDashboardDataProviderExtended DashboardDataProvider
        {
            get { return _dashboardDataProvider; }
        }

        public ICommand NewButtonClickCommand
        {
            get { return _newButtonClickCommand; }
        }

        public ICommand EditButtonClickCommand
        {
            get { return _editButtonClickCommand; }
        }

        public ICommand DeleteButtonClickCommand
        {
            get { return _deleteButtonClickCommand; }
        }

        public ICommand UpButtonClickCommand
        {
            get { return _upButtonClickCommand; }
        }

        public ICommand DownButtonClickCommand
        {
            get { return _downButtonClickCommand; }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void UpdateListBox()
        {
            IEnumerable<DashboardTile> newListBoxDashboardTiles;
            // Camera entity categories list camera tiles; every other category lists server tiles.
            if (_typesOfEntity.TileTypeFromEntity() == DashboardTileType.Camera)
            {
                newListBoxDashboardTiles = _dashboardConfigurationProvider.GetCamerasTiles();
            }
            else
            {
                newListBoxDashboardTiles = _dashboardConfigurationProvider.GetServerTiles();
            }

            // The selection is remembered by DashboardId because the refill may bring in new tile
            // objects, and -1 stands for no selection.
            var selectedTile = ((DashboardTile)TileListBoxItems.CurrentItem);
            var selectedId = selectedTile == null ? -1 : selectedTile.DashboardId;

            // The lock covers only the clear-and-refill; PersistTilesAsync works on an array copy
            // instead of this list.
            lock (_listBoxItems)
            {
                _listBoxItems.Clear();
                foreach (var tile in newListBoxDashboardTiles)
                {
                    _listBoxItems.Add(tile);
                }
            }

            RefreshListBox();

            // SingleOrDefault gives null when no tile has the remembered id, so MoveCurrentTo
            // clears the selection; two tiles with the same id would make it throw.
            var currentTile = _listBoxItems.SingleOrDefault(t => t.DashboardId == selectedId);

            TileListBoxItems.MoveCurrentTo(currentTile);
        }

        private void DashboardConfigurationProviderOnRefresh(object sender, RefreshEventArgs eventArgs)
        {
            // Ordering refreshes are ignored, so the list and its selection are left untouched
            // after PersistTilesAsync; all other categories reload the tiles.
            if (eventArgs.Category != UpdateCategory.Ordering)
            {
                UpdateListBox();
            }
        }

        private void ShowNewTileDialog(object obj)
        {
            // The command parameter must be the owner Window; any other value becomes null and
            // fails NullCheck.
            var owner = obj as Window;
            owner.NullCheck();

            var okCancelControlViewModel =
                new OkCancelControlViewModel(new DelegateCommand(o => OkNewTile((Window)o)));
            var deviceSetupControlViewModel =
                new DeviceSetupControlViewModel(_functorCollectionExtended, _dashboardDataProvider, _typesOfEntity, null);
            ConnectOkButtonToDeviceSetup(okCancelControlViewModel, deviceSetupControlViewModel);
            // A new tile starts with OK disabled; it turns on only when a PropertyChanged from the
            // device setup reports ValidSelectionMade.
            okCancelControlViewModel.OkEnabled = false;

            DashboardNewEditTileViewModel dashboardNewEditTileViewModel = new DashboardNewEditTileViewModel(
                okCancelControlViewModel, deviceSetupControlViewModel, _typesOfEntity, null);

            DashboardNewEditTileWindow choiceWindow = new DashboardNewEditTileWindow
            {
                DataContext = dashboardNewEditTileViewModel,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = owner
            };

            // ShowDialog blocks until the window closes, whether by OK (OkNewTile closes it) or by
            // cancel, so the handler is always detached afterwards.
            choiceWindow.ShowDialog();

            DisconnectOkButtonFromDeviceSetup(okCancelControlViewModel, deviceSetupControlViewModel);
        }

        private void ConnectOkButtonToDeviceSetup(OkCancelControlViewModel okCancelControlViewModel,
            DeviceSetupControlViewModel deviceSetupControlViewModel)
        {
            // The handler is kept in a field so the same delegate can be removed later; it reacts
            // to any property change, whatever its name, by re-reading ValidSelectionMade.
            _validSelectionHandler = (sender, args) =>
                                     {
                                         okCancelControlViewModel.OkEnabled =
                                             deviceSetupControlViewModel
                                                 .ValidSelectionMade;
                                     };

            deviceSetupControlViewModel.PropertyChanged += _validSelectionHandler;
        }

        private void DisconnectOkButtonFromDeviceSetup(OkCancelControlViewModel okCancelControlViewModel,
            DeviceSetupControlViewModel deviceSetupControlViewModel)
        {
            _validSelectionHandler.NullCheck();
            okCancelControlViewModel.NullCheck();
            deviceSetupControlViewModel.NullCheck();

            // Detaching here stops the device setup view model from driving the OK button of a
            // dialog that is already closed.
            deviceSetupControlViewModel.PropertyChanged -= _validSelectionHandler;
        }

        private void ShowEditTileDialog(object obj, DashboardTile selectedTile)
        {
            var owner = obj as Window;
            owner.NullCheck();
            selectedTile.NullCheck();

            var okCancelControlViewModel =
                new OkCancelControlViewModel(new DelegateCommand(o => OkEditTile((Window)o)));
            var deviceSetupControlViewModel =
                new DeviceSetupControlViewModel(_functorCollectionExtended, _dashboardDataProvider, _typesOfEntity,
                    selectedTile);
            ConnectOkButtonToDeviceSetup(okCancelControlViewModel, deviceSetupControlViewModel);

            DashboardNewEditTileViewModel dashboardNewEditTileViewModel = new DashboardNewEditTileViewModel(
                okCancelControlViewModel, deviceSetupControlViewModel, _typesOfEntity, selectedTile);

            DashboardNewEditTileWindow choiceWindow = new DashboardNewEditTileWindow
            {
                DataContext = dashboardNewEditTileViewModel,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = owner
            };
            choiceWindow.ShowDialog();

            DisconnectOkButtonFromDeviceSetup(okCancelControlViewModel, deviceSetupControlViewModel);
        }

        internal void DeleteTile(DashboardTile selectedTile)
        {
            selectedTile.NullCheck();
            // If the tile is not in the list, the exception is thrown before the provider is asked
            // to delete anything.
            if (!_listBoxItems.Remove(selectedTile))
            {
                throw new InvalidOperationException($"Remove of tile {selectedTile.DisplayHeader} failed");
            }

            _dashboardConfigurationProvider.DeleteTile(selectedTile);
        }

        internal void UpTile(DashboardTile selectedTile, ListBox listBox)
        {
            selectedTile.NullCheck();
            listBox.NullCheck();

            // The tile is found by DashboardId, not by reference, so an equal-id copy of the
            // selected tile is enough.
            int index = _listBoxItems.FindIndex(t => t.DashboardId == selectedTile.DashboardId);
            if (index == -1)
            {
                throw new InvalidOperationException(
                    $"Could not find index of tile {selectedTile.DisplayHeader} in list");
            }

            // The first tile cannot move up, so the call does nothing.
            if (index == 0)
            {
                return;
            }

            // Example: A at index 0 with Position 1 and selected B at index 1 with Position 2; A
            // gets 2 and B gets 1, and after the re-sort B is shown first. Nothing is stored until
            // PersistTilesAsync.
            int temp = _listBoxItems[index - 1].Position;
            _listBoxItems[index - 1].Position = selectedTile.Position;
            selectedTile.Position = temp;

            RefreshListBox();
            ScrollToCurrent(listBox);
        }

        /// <summary>
        /// Refreshes the list box with the items in the listBoxItems but no need tells to the model to refresh.
        /// </summary>
        private void RefreshListBox()
        {
            // The backing list is sorted as well as the view, because UpTile and DownTile pick
            // neighbours by list index (index - 1 and index + 1).
            _listBoxItems.Sort(new DashboardTileComparer());
            TileListBoxItems.Refresh();
        }

        
       /// <summary>
       /// Each tile is snapshotted and written on a worker thread with a ConfigurableEntity built
       /// from its ServerType ids, where a null id becomes 0; the refresh runs after the await.
       /// </summary>
       public async Task PersistTilesAsync()
        {
            DashboardTile[] tileArray = _listBoxItems.ToArray();
            await Task.Run(() =>
                           {
                               foreach (DashboardTile tile in tileArray)
                               {
                                   _dashboardConfigurationProvider.UpdateTile(tile,
                                       new ConfigurableEntity(false)
                                       {
                                           TypeId = tile.ServerType.ServerTypeId.GetValueOrDefault(),
                                           InstanceId = tile.ServerType.ServerInstanceId.GetValueOrDefault()
                                       }, false);
                               }
                           });

            _dashboardConfigurationProvider.Refresh(UpdateCategory.Ordering);
        }

        internal void DownTile(DashboardTile selectedTile, ListBox listBox)
        {
            selectedTile.NullCheck();
            listBox.NullCheck();

            int index = _listBoxItems.FindIndex(t => t.DashboardId == selectedTile.DashboardId);
            if (index == -1)
            {
                throw new InvalidOperationException(
                    $"Could not find index of tile {selectedTile.DisplayHeader} in list");
            }

            // The last tile cannot move down, so the call does nothing.
            if (index == _listBoxItems.Count - 1)
            {
                return;
            }

            // Same swap as UpTile in the other direction: the next tile takes the selected tile's
            // Position and the selected tile takes the next one's.
            int temp = _listBoxItems[index + 1].Position;
            _listBoxItems[index + 1].Position = selectedTile.Position;
            selectedTile.Position = temp;

            RefreshListBox();
            ScrollToCurrent(listBox);
        }

        private void ScrollToCurrent(ListBox listBox)
        {
            listBox.NullCheck();

            // The scroll happens only when the list box has a selection, and it scrolls to the
            // view's current item.
            if (listBox.SelectedIndex > -1)
            {
                listBox.ScrollIntoView(TileListBoxItems.CurrentItem);
            }
        }

        private DashboardTile GetTilefromControl(IDashboardNewEditTileViewModel viewModel)
        {
            // Only ticked items are kept, each one becoming an EventSource with its rule name as
            // DisplayName and its rule id as Id.
            var itemSource =
                new List<EventSource>(viewModel.DeviceSetupControlViewModel.TickBoxItems.Where(
                    item => item.IsChecked).Select(item => new EventSource { DisplayName = item.PerformanceStateRuleName,
                                                                         Id = item.PerformanceStateRuleId }));
            
            // A configuration must be selected even though only its DisplayName is used below.
            viewModel.DeviceSetupControlViewModel.SelectedConfiguration.NullCheck();

            // A tile with no ticked rule is refused with InvalidDataException, which leaves the
            // dialog open.
            if (itemSource.Count == 0)
            {
                throw new InvalidDataException("Empty event source list when retrieving values from new / edit tile dialog");
            }

            // The id and Position come from the list's current selection: with a selection the
            // built tile copies that tile's DashboardId and Position, and with none it gets id 0
            // and Position -1. This holds for new tiles too.
            DashboardTile th = (DashboardTile)TileListBoxItems.CurrentItem;
            int dashboardId = th == null ? 0 : ((DashboardTile)TileListBoxItems.CurrentItem).DashboardId;
            string comboBoxCollapsedText = viewModel.DeviceSetupControlViewModel.ComboBoxCollapsedText;
            var newTile = new DashboardTile(itemSource,
                    comboBoxCollapsedText,
                    VideoOS.Common.Definition.State.Outside, dashboardId,
                    viewModel.DeviceSetupControlViewModel.TypesOfEntity.TileTypeFromEntity(),
                    new ServerType { Name = viewModel.DeviceSetupControlViewModel.SelectedConfiguration.DisplayName }, th?.Position ?? -1, false);
            
            return newTile;
        }

        internal void OkNewTile(Window window)
        {
            window.NullCheck();
            var viewModel = (IDashboardNewEditTileViewModel)window.DataContext;
            IConfigurableEntity serverType = viewModel.DeviceSetupControlViewModel.SelectedConfiguration;
            DashboardTile th = GetTilefromControl(viewModel);
            // The dialog closes only after the provider call returns, so an exception before this
            // point leaves the window open.
            _dashboardConfigurationProvider.AddNewTile(th, serverType);

            window.Close();
        }

        internal void OkEditTile(Window window)
        {
            window.NullCheck();
            var viewModel = (IDashboardNewEditTileViewModel)window.DataContext;
            DashboardTile th = GetTilefromControl(viewModel);
            IConfigurableEntity serverType = viewModel.DeviceSetupControlViewModel.SelectedConfiguration;
            // Editing passes true as the last argument, while PersistTilesAsync passes false for
            // the same UpdateTile call.
            _dashboardConfigurationProvider.UpdateTile(th, serverType, true);
            window.Close();
        }

        /// <summary>
        /// _disposed makes repeated calls do nothing, and the provider subscription is removed only
        /// when disposing is true, as it is when called from Dispose().
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _dashboardConfigurationProvider.OnRefresh -= DashboardConfigurationProviderOnRefresh;
                }

                _disposed = true;
            }
        }
    }
}
