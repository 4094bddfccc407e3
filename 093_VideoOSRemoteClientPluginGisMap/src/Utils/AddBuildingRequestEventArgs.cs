/*
 * Carries the map and screen position of an add-building request, passing both unchanged to the
 * base arguments.
 */
using System.Windows;
using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.Plugin.GisMap.Utils
{
    public class AddBuildingRequestEventArgs : AddMapItemRequestEventArgs
    {
        public AddBuildingRequestEventArgs(MapPoint gisPoint, Point screenPoint) : base(gisPoint, screenPoint)
        {
        }
    }
}
