using System;

namespace VideoOS.Mobile.Portable.Maps
{
    /// <summary>
    /// A camera placed on the GIS map.
    /// </summary>
    public interface IGisMapCamera
    {
        Guid DeviceId { get; }
        string Name { get; }
        double PositionX { get; }
        double PositionY { get; }
        IGisMapViewZone ViewZone { get; }
    }
}
