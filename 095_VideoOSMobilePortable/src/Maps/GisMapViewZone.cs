using System;

namespace VideoOS.Mobile.Portable.Maps
{
    public class GisMapViewZone : IGisMapViewZone
    {
        /// <summary>
        /// Camera metadata or processed media data id
        /// </summary>
        public Guid CameraId { get; set; }
        /// <summary>
        /// Field of view (i.e. amount of visible oblast)  in degrees
        /// </summary>
        public double FieldOfView { get; set; }
        /// <summary>
        /// View depth is expressed in meters
        /// </summary>
        public double ViewDepth { get; set; }
        /// <summary>
        /// View direction in degrees, it can have values: <0, 360), 0 is towards North, 90 towards East ...
        ///The value can be read to know view direction of the camera in reference to GIS map north direction. It is perpendicular to the optical axis (i.e. optical centerline) of the camera.
        /// </summary>
        public double ViewDirection { get; set; }
    }
}
