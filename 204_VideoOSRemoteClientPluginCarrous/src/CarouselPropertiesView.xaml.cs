/*
 * Hosts the carousel properties panel, setting the supplied view model as DataContext before the
 * XAML content is loaded.
 */
using System.Windows.Controls;
using VideoOS.RemoteClient.Plugin.Carrousel.resources;

namespace VideoOS.RemoteClient.Plugin.Carrousel;

/// <summary>
/// Interaction logic for CarouselPropertiesView.xaml
/// </summary>
public partial class CarouselPropertiesView : UserControl
{
    public CarouselPropertiesView(CarouselPropertiesViewModel viewModel)
    {
        DataContext = viewModel;
        InitializeComponent();
    }
}
