/*
 * Carries only a map location for an add request; the screen point passed to the base is always
 * (0,0).
 */
using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.Plugin.GisMap.Utils
{
    public class AddDrarivelItemRequestEventArgs : AddMapItemRequestEventArgs
    {
        public AddDrarivelItemRequestEventArgs(MapPoint gisPoint) : base(gisPoint, new System.Windows.Point())
        {
        }
    }
}
