/*
 * Request data for adding a camera; it passes the map point and screen point straight to
 * AddMapItemRequestEventArgs.
 */
using System.Windows;
using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.Plugin.GisMap.Utils
{
    public class AddCameraRequestEventArgs : AddMapItemRequestEventArgs
    {
        public AddCameraRequestEventArgs(MapPoint gisPoint, Point screenPoint)
            : base(gisPoint, screenPoint)
        {
        }
    }
}
