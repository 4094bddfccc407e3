using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.UI.Panels.ViewModels;

namespace VideoOS.RemoteClient.Application.UI.Panels.Views
{
    /// <summary>
    /// Interaction logic for AudioPropertiesView.xaml
    /// </summary>
    public partial class AudioPropertiesView : UserControl
    {
        /// <summary>
        /// Constructor for Audiopropertiesview
        /// </summary>
        public AudioPropertiesView()
        {
            // The audio properties view is driven entirely by its XAML and bindings; this
            // constructor only loads the markup.
            InitializeComponent();
        }
    }
}
