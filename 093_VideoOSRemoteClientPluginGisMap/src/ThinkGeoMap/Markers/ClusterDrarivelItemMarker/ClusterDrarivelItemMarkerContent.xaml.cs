using System.Windows.Controls;
using VideoOS.RemoteClient.GisMapData.MapItems;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.ClusterDrarivelItemMarker
{
    /// <summary>
    /// Interaction logic for ClusterDrarivelItemMarkerContent.xaml
    /// </summary>
    public partial class ClusterDrarivelItemMarkerContent : UserControl
    {
        public ClusterDrarivelItemMarkerContent(DrarivelMapItem drarivelMapItem)
        {
            InitializeComponent();
            // XAML bindings resolve against the DrarivelMapItem itself.
            DataContext = drarivelMapItem;
        }
    }
}
