/*
 * Plain settable record for a named GIS map location with an X/Y position and an integer zoom
 * level.
 */
using System;

namespace VideoOS.Mobile.Portable.Maps
{
    public class GisMapLocation : IGisMapLocation
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public double PositionX { get; set; }
        public double PositionY { get; set; }
        public int ZoomLevel { get; set; }
    }
}
