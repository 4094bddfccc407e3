/*
 * Event data for a mouse-driven PTZ center request: a reference width and height, center
 * coordinates and a zoom value.
 */
using System;

namespace VideoOS.Platform.SDK.UI
{
    internal class OnMouseControlledPtzCenterEventArgs : System.EventArgs
    {
        public int RefWidth { get; set; }
        public int RefHeight { get; set; }
        public int CenterX { get; set; }
        public int CenterY { get; set; }
        public int Zoom { get; set; }
    }
}
