/*
 * Base event data for requests to add something to the map, holding the geographic point and the
 * screen point; both stay settable after construction.
 */
using System;
using System.Windows;
using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.Plugin.GisMap.Utils
{
    public class AddMapItemRequestEventArgs : EventArgs
    {
        public AddMapItemRequestEventArgs(MapPoint gisPoint, Point screenPoint)
        {
            GisPoint = gisPoint;
            ScreenPoint = screenPoint;
        }

        public MapPoint GisPoint { get; set; }
        public Point ScreenPoint { get; set; }
    }
}
