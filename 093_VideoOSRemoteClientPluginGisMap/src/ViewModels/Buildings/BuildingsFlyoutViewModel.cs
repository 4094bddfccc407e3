/*
 * Backs the building flyout: it mirrors the controller's active building, lets the user rename it
 * and adds new levels to it. Controller PropertyChanged events keep Building, the level navigator
 * and setup mode in step when something else changes them. A rename starts with EditBuildingName
 * and ends with either UpdateBuildingName or CancelEdit; the name captured at the start is used
 * for rollback. Level additions are tracked per building in a static dictionary shared by every
 * instance, so IsAddLevelBusy also reflects an add started from another flyout for the same
 * building.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.Buildings
{
    /// <summary>
    /// FlyoutViewModel for Building bar
    /// </summary>
    public class BuildingsFlyoutViewModel : ViewModelBase, IDisposable
    {
        [NotNull] private IGisMapViewModel _gisMapViewModel;
        [NotNull] private readonly IMapBuildingsController _buildingsController;
        private LevelNavigatorViewModel _levelNavigatorViewModel;

        private bool _isEditingBuildingName;
        private string _buildingName;
        /// <summary>
        /// Name captured when editing starts; CancelEdit writes it back to the building.
        /// </summary>
        private string _rollbackValueBuildingName;

        /// <summary>
        /// True, if any thread currently call async operation of adding building level
        /// </summary>
        private static readonly ConcurrentDictionary<IMapBuilding, bool> _addLevelInProgress = new ConcurrentDictionary<IMapBuilding, bool>();
        private bool _isAddLevelBusy;
        private bool _disposed;

        public DelegateCommand EditBuildingNameCommand { get; set; }

        public DelegateCommand UpdateBuildingNameCommand { get; set; }

        public DelegateCommand AddLevelCommand { get; set; }

        public bool IsEditingBuildingName
        {
            get => _isEditingBuildingName;

            set => SetProperty(ref _isEditingBuildingName, value);
        }

        public string BuildingName
        {
            get => _buildingName;
            set
            {
                // Each accepted change is written straight to the building, so the building is
                // renamed during editing and CancelEdit has to restore it.
                if (SetProperty(ref _buildingName, value))
                {
                    Building.Name = value;
                }
            }
        }

        public IMapBuilding Building { get; set; }

        public LevelNavigatorViewModel LevelNavigatorViewModel
        {
            get => _levelNavigatorViewModel;

            set => SetProperty(ref _levelNavigatorViewModel, value);
        }

        public IMapBuildingsController BuildingsController => _buildingsController;

        internal BuildingsFlyoutViewModel([NotNull] IGisMapViewModel mainViewModel, IMapBuildingsController buildingsController = null)
        {
            if (mainViewModel == null) throw new ArgumentNullException(nameof(mainViewModel));
            _gisMapViewModel = mainViewModel;
            // A controller passed in explicitly takes precedence; otherwise the controller of the
            // map model is used.
            _buildingsController = buildingsController ?? _gisMapViewModel.GisMapModel.BuildingsController;
            Building = _buildingsController.ActiveBuilding;
            LevelNavigatorViewModel = new LevelNavigatorViewModel(this)
            {
                IsSetupMode = _gisMapViewModel.IsApplicationInSetupMode
            };

            EditBuildingNameCommand = new DelegateCommand(EditBuildingName);
            UpdateBuildingNameCommand = new DelegateCommand(UpdateBuildingName);
            AddLevelCommand = new DelegateCommand(AddLevelAsync);
            _buildingsController.PropertyChanged += BuildingsController_PropertyChanged;
        }

        public IGisMapViewModel GisMapViewModel => _gisMapViewModel;

        public bool IsAddLevelBusy
        {
            get => _isAddLevelBusy;

            set
            {
                if (SetProperty(ref _isAddLevelBusy, value))
                {
                    // CanAddLevel is derived from IsAddLevelBusy, so bindings to it are told to
                    // refresh here.
                    OnPropertyChanged(nameof(CanAddLevel));
                }
            }
        }

        public bool CanAddLevel => !IsAddLevelBusy;

        public void UpdateIsAddLevelBusy()
        {
            // Busy only when there is a building and its dictionary entry exists and is true; a
            // null building gives false.
            IsAddLevelBusy = Building != null &&
                             _addLevelInProgress.ContainsKey(Building) &&
                             _addLevelInProgress.TryGetValue(Building, out bool val) && val;
        }

        internal void CancelEdit()
        {
            Building.Name = _rollbackValueBuildingName;
            IsEditingBuildingName = false;
        }

        private void BuildingsController_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // react if some other view model (e.g. map pushpin) changed the active building
            if (e.PropertyName == nameof(IMapBuildingsController.ActiveBuilding))
            {
                if (IsEditingBuildingName)
                {
                    // A pending rename is committed to the old building while Building still
                    // points to it, before Building is switched.
                    UpdateBuildingName(this);
                }

                Building = _buildingsController.ActiveBuilding;
                _levelNavigatorViewModel.ActiveBuilding = BuildingsController.ActiveBuilding;
                // Lets the add-level command re-evaluate for the newly active building.
                AddLevelCommand.FireCanExecuteChanged();
            }
            else if (e.PropertyName == nameof(_buildingsController.IsSetupMode))
            {
                // Ends any rename edit without restoring the rollback value.
                IsEditingBuildingName = false;
                _levelNavigatorViewModel.IsSetupMode = BuildingsController.IsSetupMode;
            }
        }

        private void EditBuildingName(object arg)
        {
            // BuildingName is first refreshed from the building, and the same value is stored for
            // rollback.
            _rollbackValueBuildingName = BuildingName = Building.Name;

            IsEditingBuildingName = true;
        }

        private void UpdateBuildingName(object arg)
        {
            Building.Name = BuildingName;

            IsEditingBuildingName = false;
        }

        private async void AddLevelAsync(object arg)
        {
            if (Building == null) throw new InvalidOperationException("Building is null.");
            MapLevel mapLevel = new MapLevel(Building);
            // The building is kept in a local so the finally block clears the same entry even if
            // Building changes during the await.
            IMapBuilding building = Building;

            try
            {
                // Marks this building busy for every flyout instance; an existing entry is simply
                // set to true.
                _addLevelInProgress.AddOrUpdate(building, i => true, (i, val) => true);
                UpdateIsAddLevelBusy();
                await _buildingsController.AddLevelToBuildingAsync(building, mapLevel, _buildingsController.Model.UiContext);
            }
            finally
            {
                bool val = false;
                // I don't thing there will be problem with this concurrency but a limit of 5 attempts was added
                // to minimize a risk of being stuck in a infinite loop.
                int attempts = 5;
                // The loop stops as soon as TryRemove succeeds. At most six TryRemove calls are
                // made: the first one plus five retries while the counter counts down from 5.
                while (!_addLevelInProgress.TryRemove(building, out val) && attempts-- > 0)
                {
                    await Task.Delay(0);
                }

                // Refreshes only this instance; other flyouts for the same building update when
                // they call UpdateIsAddLevelBusy.
                UpdateIsAddLevelBusy();
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // Only the disposing path marks the instance disposed and detaches it from the
                // controller.
                _disposed = true;
                _buildingsController.PropertyChanged -= BuildingsController_PropertyChanged;
                _gisMapViewModel = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
