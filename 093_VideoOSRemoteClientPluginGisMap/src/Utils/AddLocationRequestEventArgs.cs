/*
 * Event data for an add-location request: the map and screen points go to the base class, and the
 * map scale is kept in its own settable property.
 */
using System.Windows;
using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.Plugin.GisMap.Utils
{
    public class AddLocationRequestEventArgs : AddMapItemRequestEventArgs
    {
        public AddLocationRequestEventArgs(MapPoint gisPoint, Point screenPoint, double scale) : base(gisPoint, screenPoint)
        {
            Scale = scale;
        }

        public double Scale { get; set; }
    }
}
