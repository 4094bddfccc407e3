using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.UI.Panels.ViewModels;

namespace VideoOS.RemoteClient.Application.UI.Panels.Views
{
    /// <summary>
    /// Interaction logic for ProjectFilePanelView.xaml
    /// </summary>
    public partial class ProjectFilePanelView : UserControl
    {
        /// <summary>
        /// ProjectfienPanelview constructor
        /// </summary>
        public ProjectFilePanelView()
        {
            // The project file panel only loads its XAML here and keeps no code-behind state or
            // handlers.
            InitializeComponent();
        }
    }
}
