/*
 * Code-behind for the connection settings dialog window; its constructor only loads the content
 * declared in the XAML.
 */
using System.Windows;

namespace VideoOS.RemoteClient.Plugin.Matrix.MatrixViews
{
    /// <summary>
    /// Interaction logic for ConnectionSettingsView.xaml
    /// </summary>
    public partial class ConnectionSettingsView : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionSettingsView"/> class.
        /// </summary>
        public ConnectionSettingsView()
        {
            InitializeComponent();
        }
    }
}
