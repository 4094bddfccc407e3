using System.Windows;
using VideoOS.Event.Server.TrayController.UI.ViewModels;

namespace VideoOS.Event.Server.TrayController
{
    /// <summary>
    /// The tray controller's hidden window: it holds the tray icon and its context menu, bound to
    /// the tray's view model.
    /// </summary>
    internal partial class TrayControllerControl : Window
    {
        public TrayControllerControl()
        {
            InitializeComponent();
            DataContext = new TrayControllerViewModel(this);
        }

        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            ((TrayControllerViewModel)DataContext).OnContextMenuOpened();
        }
    }
}
