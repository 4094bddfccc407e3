/*
 * Tracks which building, if any, the outline editor should work on. It listens to the buildings
 * controller and recomputes BuildingToEdit when the active building, setup mode or layer
 * visibility changes. It also recomputes when overlay editing inside a building starts or stops.
 * The controller subscription made in the constructor lasts until Dispose removes it.
 */
using System;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.Buildings
{
    public class BuildingOutlineEditorViewModel : ViewModelBase, IDisposable
    {
        private GisMapViewModel _mainViewModel;
        private IMapBuildingsController _buildingsController;
        private IMapBuilding _buildingToEdit;
        private bool _disposed;
        private bool _isEditingOverlayInBuilding;

        internal BuildingOutlineEditorViewModel(GisMapViewModel mainViewModel)
        {
            _mainViewModel = mainViewModel;
            _buildingsController = _mainViewModel.GisMapModel.BuildingsController;
            // The controller keeps a reference to this instance through the handler until Dispose
            // unsubscribes it.
            _buildingsController.PropertyChanged += BuildingsController_PropertyChanged;
        }

        public GisMapViewModel MainViewModel => _mainViewModel;

        public IMapBuilding BuildingToEdit
        {
            get => _buildingToEdit;

            set => SetProperty(ref _buildingToEdit, value);
        }

        public bool IsEditingOverlayInBuilding
        {
            get => _isEditingOverlayInBuilding;

            internal set
            {
                // SetProperty returns false for an unchanged value, so the building is only
                // recomputed on a real change.
                if (SetProperty(ref _isEditingOverlayInBuilding, value))
                {
                    UpdateBuildingToEdit();
                }
            }
        }

        private void BuildingsController_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IMapBuildingsController.ActiveBuilding) ||
                e.PropertyName == nameof(IMapBuildingsController.IsSetupMode) ||
                e.PropertyName == nameof(IMapBuildingsController.IsLayerVisible))
            {
                UpdateBuildingToEdit();
            }
        }

        private void UpdateBuildingToEdit()
        {
            // Example: setup mode on, layer visible and no overlay being edited gives the active
            // building. Any other combination, such as overlay editing switched on, gives null.
            BuildingToEdit = _buildingsController.IsSetupMode && _buildingsController.IsLayerVisible &&
                             !IsEditingOverlayInBuilding
                ? _buildingsController.ActiveBuilding
                : null;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            // The flag is set before unsubscribing, so a second Dispose call returns early instead
            // of detaching again.
            _disposed = true;
            _buildingsController.PropertyChanged -= BuildingsController_PropertyChanged;
            _mainViewModel = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
