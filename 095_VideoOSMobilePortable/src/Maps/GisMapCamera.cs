/*
 * Plain settable record for a camera placed on a GIS map: its device id, name, X/Y position and
 * view zone.
 */
using System;

namespace VideoOS.Mobile.Portable.Maps
{
    public class GisMapCamera : IGisMapCamera
    {
        public Guid DeviceId { get; set; }
        public string Name { get; set; }
        public double PositionX { get; set; }
        public double PositionY { get; set; }
        public IGisMapViewZone ViewZone { get; set; }
    }
}
