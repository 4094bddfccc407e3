/*
 * When a tile is clicked, opens a modal SelectedDiskWindow for the disk bound to that tile, owned
 * by the application's main window.
 */
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using VideoOS.Diagnostics.Tools.Core.MVVM.HardwareInfo;

namespace VideoOS.Diagnostics.Tools.DiagnosticsTool.Controls
{
    public partial class TileCollectionControl : UserControl
    {
        public TileCollectionControl()
        {
            InitializeComponent();
        }

        private void Tile_Click(object sender, RoutedEventArgs e)
        {
            // The "as" cast yields null for a tile whose DataContext is not a DiskViewModel. The
            // direct cast of sender expects this handler to be wired only to Tile elements.
            var selectedDiskWindow = new SelectedDiskWindow(((Tile) sender).DataContext as DiskViewModel)
            {
                // Becomes null when the main window is not a MetroWindow.
                Owner = System.Windows.Application.Current.MainWindow as MetroWindow
            };
            selectedDiskWindow.ShowDialog();
        }
    }
}
