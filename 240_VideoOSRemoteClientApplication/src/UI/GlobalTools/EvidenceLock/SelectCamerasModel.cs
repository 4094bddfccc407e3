/*
 * Backs a camera selection view. A camera search view model reports chosen cameras through a
 * callback, which appends them to an observable selected list without duplicates. A deselect
 * command removes one camera from that list. The list is exposed directly for binding, so the view
 * sees additions and removals as they happen.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.UI.Search;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock
{
    class SelectCamerasModel : ViewModelBase
    {
        private DelegateCommand _deselectCameraCommand;
        private readonly CameraSearchViewModel _cameraSearch;

        private ObservableCollection<Camera> _selectedCameras = new ObservableCollection<Camera>();

        public ObservableCollection<Camera> SelectedCameras => _selectedCameras;
        public CameraSearchViewModel CameraSearch => _cameraSearch;
        public ICommand DeselectCameraCommand => _deselectCameraCommand;

        public SelectCamerasModel([NotNull] IWorkroom workroom, [NotNull] ISearchManager searchManager)
        {
            workroom.NullCheck("", ".ctor");
            searchManager.NullCheck("", ".ctor");
            
            // The command parameter is cast to Camera, so the command must be bound with a Camera
            // item as its parameter.
            _deselectCameraCommand = new DelegateCommand(camera => OnDeselectCameraCommand((Camera)camera));
            // The cameras => AddSelectedCameras lambda is the route by which cameras picked in the
            // search reach the selected list.
            _cameraSearch = new CameraSearchViewModel(searchManager, new SearchTreeNodeFactory(workroom), false, cameras => AddSelectedCameras(cameras), false);
        }

        private void OnDeselectCameraCommand(Camera camera)
        {
            _selectedCameras.Remove(camera);
        }

        private void AddSelectedCameras(IEnumerable<Camera> cameraList)
        {
            foreach (var cam in cameraList)
            {
                // Contains uses Camera equality, so a camera already in the list is skipped and
                // selecting it again has no effect.
                if (_selectedCameras.Contains(cam) == false)
                {
                    _selectedCameras.Add(cam);
                }
            }
        }
    }
}
