using System.Windows;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.Panels.Views
{
    /// <summary>
    /// Interaction logic for EventPanelView.xaml
    /// </summary>
    public partial class EventPanelView : UserControl
    {
        /// <summary>
        /// Constructor for Eventpanelview
        /// </summary>
        public EventPanelView()
        {
            // The view has no code-behind logic; everything comes from the XAML and its bindings.
            InitializeComponent();
        }
    }
}
