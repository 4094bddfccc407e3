/*
 * Code-behind for the layers flyout control; it adds nothing beyond loading the content defined in
 * its XAML in the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.Icons;

namespace VideoOS.RemoteClient.Plugin.GisMap.View.LayersFlyout
{
    /// <summary>
    /// Interaction logic for LayerFlyout.xaml
    /// </summary>
    public partial class LayerFlyout : UserControl
    {
        public LayerFlyout()
        {
            InitializeComponent();
        }
    }
}
