using System.Windows;
using MahApps.Metro.Controls;
using VideoOS.Diagnostics.Tools.Core.MVVM.HardwareInfo;

namespace VideoOS.Diagnostics.Tools.DiagnosticsTool
{
    /// <summary>
    /// Interaction logic for SelectedDiskWindow.xaml
    /// </summary>
    public partial class SelectedDiskWindow : MetroWindow
    {
        /// <summary>
        /// Creates a new instance of the <see cref="SelectedDiskWindow"/> class.
        /// </summary>
        /// <param name="diskViewModel"></param>
        public SelectedDiskWindow(DiskViewModel diskViewModel)
        {
            InitializeComponent();
            // DataContext is set after InitializeComponent, so bindings in the XAML resolve
            // against the disk view model once it is assigned.
            DataContext = diskViewModel;
        }

        // Closes the window
        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
