using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.Panels.Views
{
    public partial class SystemPanelView : UserControl
    {
        public SystemPanelView()
        {
            // Builds the visual tree from SystemPanelView.xaml. There is no code-behind logic.
            InitializeComponent();
        }
    }
}
