/*
 * Event data for an add-link request, passing the map point and screen point unchanged to the
 * base.
 */
using System.Windows;
using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.Plugin.GisMap.Utils
{
    public class AddLinkRequestEventArgs : AddMapItemRequestEventArgs
    {
        public AddLinkRequestEventArgs(MapPoint gisPoint, Point screenPoint) : base(gisPoint, screenPoint)
        {
        }
    }
}
