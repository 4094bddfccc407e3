/*
 * View model behind the camera selection dialog. The dialog pre-fills its observable list of
 * chosen cameras and reads it back. The embedded camera search adds cameras through a callback,
 * and the deselect command removes one camera at a time. Additions skip cameras already in the
 * list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.UI.Search;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Notification.EvidenceLock.UI
{
    /// <summary>
    /// Model backing the <see cref="SelectCamerasDialog"/>.
    /// </summary>
    internal class SelectCamerasModel : ViewModelBase
    {
        private ObservableCollection<Camera> _selectedCameras = new ObservableCollection<Camera>();
        private DelegateCommand _deselectCameraCommand;
        private readonly CameraSearchViewModel _cameraSearch; 

        /// <summary>
        /// Gets the selected cameras.
        /// </summary>
        public ObservableCollection<Camera> SelectedCameras
        {
            get { return _selectedCameras; }
        }

        /// <summary>
        /// Gets the camera search.
        /// </summary>
        public CameraSearchViewModel CameraSearch
        {
            get { return _cameraSearch; }
        }

        /// <summary>
        /// Gets the deselect camer command.
        /// </summary>
        public ICommand DeselectCameraCommand
        {
            get { return _deselectCameraCommand; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectCamerasModel"/> class.
        /// </summary>
        /// <param name="searchManager">the search manager.</param>
        public SelectCamerasModel(ISearchManager searchManager)
        {
            // The command parameter is cast to Camera, so the binding must pass the camera item to
            // remove.
            _deselectCameraCommand = new DelegateCommand(camera => OnDeselectCameraCommand((Camera)camera));
            // The search tree is built for the main window's selected workroom; cameras picked in
            // the search arrive in AddSelectedCameras.
            _cameraSearch = new CameraSearchViewModel(
                searchManager, 
                new SearchTreeNodeFactory(Application.MainWindowManager.WorkroomController.SelectedWorkroom),
                false,
                cameras => AddSelectedCameras(cameras),
                enableOpenSmartMapCommand: false);
        }

        private void OnDeselectCameraCommand(Camera camera)
        {
            // A camera not in the list is ignored by Remove.
            _selectedCameras.Remove(camera);
        }

        private void AddSelectedCameras(IEnumerable<Camera> cameraList)
        {
            foreach (Camera camera in cameraList)
            {
                // Prevents duplicates: adding A and B to a list holding A only adds B.
                if (!_selectedCameras.Contains(camera))
                {
                    _selectedCameras.Add(camera);
                }
            }
        }
    }
}
