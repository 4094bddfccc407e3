namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DeviceMarkers.Converters
{
    /// <summary>
    /// Conversion type from angle (in degrees) to PointF of the projection point.
    /// </summary>
    public enum PointConversionType
    {
        /// <summary>
        /// The result of the conversion is a complete PointF.
        /// </summary>
        BothCoordinates,

        /// <summary>
        /// The result of the conversion is the y coordinate only.
        /// </summary>
        Yonly
    }
}
