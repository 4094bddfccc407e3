/*
 * Code-behind that only loads the window's XAML layout; all state and behavior come through its
 * bound view model.
 */
using System.Windows;

namespace VideoOS.UI.Common.WPF.Dashboard.Customize.NewEdit
{
    /// <summary>
    /// Interaction logic for DashboardNewEditTileWindow.xaml
    /// </summary>
    public partial class DashboardNewEditTileWindow : Window
    {
        public DashboardNewEditTileWindow()
        {
            InitializeComponent();
        }
    }
}
