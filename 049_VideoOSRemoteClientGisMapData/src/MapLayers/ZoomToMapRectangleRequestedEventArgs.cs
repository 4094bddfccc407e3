using System;
using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.GisMapData.MapLayers
{
    /// <summary>
    /// This is a class to hold the event arguments for a request to zoom (and center) to a specific maprectangle
    /// </summary>
    public class ZoomToMapRectangleRequestedEventArgs : EventArgs
    {
        /// <summary>
        /// The position to zoom to
        /// </summary>
        public MapRectangle MapRectangle { get; }

        /// <summary>
        /// Constructor for the event arguments of a request to zoom (and center) to a specific maprectangle
        /// </summary>
        /// <param name="mapRectangle"></param>
        public ZoomToMapRectangleRequestedEventArgs(MapRectangle mapRectangle)
        {
            // Stored as given; no check for an empty rectangle is made here.
            MapRectangle = mapRectangle;
        }
    }
}
