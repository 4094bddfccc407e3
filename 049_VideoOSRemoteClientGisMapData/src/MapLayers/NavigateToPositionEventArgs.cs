using System;
using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.GisMapData.MapLayers
{
    /// <summary>
    /// This is a class to hold the event arguments for a request to navigate to a specific position
    /// </summary>
    public class NavigateToPositionEventArgs : EventArgs
    {
        /// <summary>
        /// The position to navigate to
        /// </summary>
        public MapPoint Position { get; }

        /// <summary>
        /// an optional zoom scaleX to that the view needs to adjust to before centering on the point position
        /// </summary>
        public double? ZoomScale { get; }

        /// <summary>
        /// Constructor for the event arguments of a request to navigate to a specific position
        /// </summary>
        /// <param name="point"></param>
        /// <param name="zoomScale"></param>
        public NavigateToPositionEventArgs(MapPoint point, double? zoomScale = null)
        {
            Position = point;
            // Null means the current zoom is kept.
            ZoomScale = zoomScale;
        }

    }
}
