/*
 * Event data for a mouse-drawn PTZ rectangle: left, right, top and bottom edges, with a reference
 * width and height.
 */
using System;

namespace VideoOS.Platform.SDK.UI
{
    internal class OnMouseControlledPtzRectangleEventArgs : System.EventArgs
    {
        public int RefWidth { get; set; }
        public int RefHeight { get; set; }
        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
    }
}
