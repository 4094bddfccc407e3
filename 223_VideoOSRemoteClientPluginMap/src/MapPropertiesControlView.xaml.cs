using System.Windows.Controls;

namespace VideoOS.RemoteClient.Plugin.Map
{
    /// <summary>
    /// The map view item's properties panel; its view model is a <see cref="MapPropretiesControlViewModel"/>.
    /// </summary>
    internal partial class MapPropertiesControlView : UserControl
    {
        public MapPropertiesControlView()
        {
            InitializeComponent();
        }
    }
}
