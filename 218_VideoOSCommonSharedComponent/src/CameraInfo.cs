using System;

namespace VideoOS.Common.SharedComponent
{
    /// <summary>
    /// Camera information.
    /// </summary>
    public class CameraInfo
    {
        /// <summary>
        /// Gets id of the camera.
        /// </summary>
        public Guid CameraId { get; private set; }
        /// <summary>
        /// Gets the name of the camera.
        /// </summary>
        public string CameraName { get; private set; }

        /// <summary>
        /// Gets or sets the view item settings.
        /// </summary>
        /// <value>
        /// The view item settings.
        /// </value>
        public ViewItemSettings ViewItemSettings { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CameraInfo"/> class.
        /// </summary>
        /// <param name="cameraId">The camera id.</param>
        /// <param name="cameraName">Name of the camera.</param>
        public CameraInfo(Guid cameraId, string cameraName)
        {
            // Every new camera starts with its own default settings object, so ViewItemSettings is
            // never null right after construction. Callers may replace it later, and the setter
            // accepts null.
            ViewItemSettings = new ViewItemSettings();
            CameraId = cameraId;
            CameraName = cameraName;
        }
    }
}
