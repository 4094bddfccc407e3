using System;

namespace VideoOS.Mobile.Portable.Maps
{
    /// <summary>
    /// The viewing cone of a camera on the GIS map.
    /// </summary>
    public interface IGisMapViewZone
    {
        Guid CameraId { get; }
        double FieldOfView { get; }
        double ViewDepth { get; }
        double ViewDirection { get; }
    }
}
