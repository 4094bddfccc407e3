using System.Windows;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.Animations
{
    public partial class EllipseRelatedAlarm : ResourceDictionary
    {
    }
}
