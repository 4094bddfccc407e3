using MahApps.Metro.Controls;
using System.Windows;

namespace VideoOS.Diagnostics.Tools.DiagnosticsTool
{
    /// <summary>
    /// Window shows when this application already runs an instance of it and tries to start another instance of it.
    /// Used for getting the originating main window to front in taskbar.
    /// </summary>
    public partial class MutexWindow : MetroWindow
    {
        /// <summary>
        /// Shown modally over the existing main window when another start of the tool signals it to
        /// come to the front.
        /// </summary>
        public MutexWindow()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
