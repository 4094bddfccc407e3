/*
 * Pairs one carousel camera with an optional per-camera display time and a tree icon, as a
 * bindable view-model object. The camera reference can later be swapped for another instance with
 * the same camera id, found either by a linear search of a list or by a dictionary lookup.
 */
using System.Collections.Generic;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Plugin.Carrousel.ViewModels;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Plugin.Carrousel
{
    public class CarouselItem : ViewModelBase
    {
        [CanBeNull] private CarouselCamera _camera;
        /// <summary>
        /// Null means no per-item time was set; serialization then writes an empty show-time
        /// element.
        /// </summary>
        private int? _showTime;

        public CarouselItem(CarouselCamera camera, int? showTime)
        {
            _camera = camera;
            _showTime = showTime;
            // Icon stays null when there is no camera or the camera has no resolved device.
            // Otherwise it reflects the device's PTZ setting at construction time and is not
            // recomputed by UpdateDevice.
            if (camera?.Device != null)
            {
                Icon = camera.Device.PtzSettings.PtzEnabled ? SetupWindowViewModel.TreeImagePtzCamera : SetupWindowViewModel.TreeImageCamera;
            }
        }

        public CarouselItem(CarouselCamera camera) : this(camera, null)
        {
        }

        [CanBeNull]
        public CarouselCamera Camera => _camera;

        public int? ShowTime
        {
            get => _showTime;
            set => SetProperty(ref _showTime, value);
        }

        public VideoOSIconSourceBase Icon { get; set; }

        public override string ToString()
        {
            return Camera.ToString();
        }

        /// <remarks>The <see cref="Device"/> instance is only updated if a new instance
        /// with the same camera ID is found in the set of cameras</remarks>
        /// <param name="cameras">Cameras that might be the same camera</param>
        public void UpdateDevice(List<CarouselCamera> cameras)
        {
            if (_camera == null)
            {
                return;
            }

            string cameraId = _camera.CameraId;
            // Linear scan: the first camera with an equal id wins and any later duplicates are
            // ignored.
            foreach (CarouselCamera camera in cameras)
            {
                if (cameraId == camera.CameraId)
                {
                    _camera = camera;
                    return;
                }
            }
        }

        public void UpdateDevice(Dictionary<string, CarouselCamera> cameraLookup)
        {
            if (_camera == null)
            {
                return;
            }

            // A missing id leaves the current camera object in place. A null camera returns early,
            // before the dictionary is consulted.
            if (cameraLookup.TryGetValue(_camera.CameraId, out CarouselCamera cam))
            {
                _camera = cam;
            }
        }
    }
}
