/*
 * Code-behind that adds no logic of its own; the constructor just builds the control from its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.UI.Panels.ViewModels;
using VideoOS.UI.Common.WPF.Utils.RightToLeft;
using VideoOS.UI.Common.Utils;

namespace VideoOS.RemoteClient.Application.UI.Panels.Views
{
    /// <summary>
    /// Interaction logic for Overlaybuttonspanelview.xaml
    /// </summary>
    public partial class OverlayButtonsPanelView : UserControl
    {
        /// <summary>
        /// Constructor for Overlaybuttonspanelview
        /// </summary>
        public OverlayButtonsPanelView()
        {
            // Builds the element tree and fills the fields for elements named in the markup; code
            // that touches those fields belongs after this line.
            InitializeComponent();
        }
    }
}
