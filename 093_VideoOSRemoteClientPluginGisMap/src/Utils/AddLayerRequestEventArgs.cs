/*
 * Event data for an add-layer request, passing the map point and screen point unchanged to the
 * base.
 */
using System.Windows;
using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.Plugin.GisMap.Utils
{
    public class AddLayerRequestEventArgs : AddMapItemRequestEventArgs
    {
        public AddLayerRequestEventArgs(MapPoint gisPoint, Point screenPoint) : base(gisPoint, screenPoint)
        {
        }
    }
}
