/*
 * Code-behind for a user control that only loads its XAML content.
 */
using VideoOS.RemoteClient.Application.Data;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.Panels.Views
{
    /// <summary>
    /// Interaction logic for ImagePropertiesView.xaml
    /// </summary>
    public partial class ImagePropertiesView : UserControl
    {
        public ImagePropertiesView()
        {
            // Builds the controls declared in the XAML; without it the view stays empty.
            InitializeComponent();
        }
    }
}
