using System;

namespace VideoOS.Common.SharedComponent
{
    /// <summary>
    /// Viewitem information.
    /// </summary>
    public class ViewItemInformation
    {
    }

    /// <summary>
    /// ViewItem information for cameras that provide Guid camera info.
    /// </summary>
    public class CameraViewItemInformation : ViewItemInformation
    {
        /// <summary>
        /// This is readonly and has no setter, so the camera id is fixed once the object is
        /// created.
        /// </summary>
        private readonly Guid _cameraId;
        /// <summary>
        /// Camera id to be returned.
        /// </summary>
        public Guid CameraId
        {
            get
            {
                return _cameraId;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CameraViewItemInformation"/> class.
        /// </summary>
        /// <param name="cameraId">Camera id.</param>
        internal CameraViewItemInformation(Guid cameraId)
        {
            // The constructor is internal, so only this assembly can create camera slot
            // information. Any Guid is accepted, including Guid.Empty.
            _cameraId = cameraId;
        }
    }

    /// <summary>
    /// Information for empty View Item
    /// </summary>
    public class EmptyViewItemInformation : ViewItemInformation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EmptyViewItemInformation"/> class.
        /// </summary>
        public EmptyViewItemInformation()
            : base()
        {
        }
    }
}
