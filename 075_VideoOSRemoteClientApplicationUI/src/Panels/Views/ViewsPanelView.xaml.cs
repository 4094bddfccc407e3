using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.Panels.Views
{
    public partial class ViewsPanelView : UserControl
    {
        public ViewsPanelView()
        {
            // Builds the visual tree from ViewsPanelView.xaml. There is no code-behind logic.
            InitializeComponent();
        }
    }
}
