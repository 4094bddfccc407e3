using System;

namespace VideoOS.Mobile.Portable.Maps
{
    /// <summary>
    /// A saved location of the GIS map.
    /// </summary>
    public interface IGisMapLocation
    {
        Guid Id { get; }
        string Name { get; }
        double PositionX { get; }
        double PositionY { get; }
        int ZoomLevel { get; }
    }
}
