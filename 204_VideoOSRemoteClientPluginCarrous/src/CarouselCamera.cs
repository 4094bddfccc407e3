using System.Windows;

namespace VideoOS.RemoteClient.Plugin.Carrousel
{
    /// <summary>
    /// This is a camera class used in the carousel Plugin.
    /// </summary>
    public class CarouselCamera
    {
        /// <summary>
        /// Only one of the two fields is set by a constructor; the other stays null until CameraId
        /// fills it in.
        /// </summary>
        private VideoOS.Shared.ServerAPI.Camera _camera = null;
        private string _cameraId = null;

        /// <summary>
        /// Create carousel camera from a shared server api camera
        /// </summary>
        /// <param name="camera">VideoOS.Shared.ServerAPI.Camera</param>
        public CarouselCamera(VideoOS.Shared.ServerAPI.Camera camera)
        {
            _camera = camera;
        }

        /// <summary>
        /// Create Carousel camera using a camera id in string format
        /// </summary>
        /// <param name="cameraId">String</param>
        public CarouselCamera(string cameraId)
        {
            _cameraId = cameraId;
        }

        /// <summary>
        /// Gets the the camera device
        /// </summary>
        public VideoOS.Shared.ServerAPI.Camera Device
        {
            get
            {
                return _camera;
            }
        }

        /// <summary>
        /// Gets the Camera Id as a string
        /// </summary>
        public string CameraId
        {
            get
            {
                // The ID is derived from the device once and cached, so later calls return the
                // stored string even if the device reports another ID.
                if (_cameraId == null && Device != null)
                {
                    _cameraId = Device.DeviceId.ToString();
                }
                // Null when the camera was built from a null device or a null ID.
                return _cameraId;
            }
        }

        /// <summary>
        /// Get the camera ID as a string
        /// </summary>
        public override string ToString()
        {
            // Can return null, which callers that format or bind the camera must tolerate.
            return CameraId;
        }
    }
}
