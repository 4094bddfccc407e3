using System.Windows;

namespace Calbevia.Patch.Bootstrapper.ManagedApplication
{
    /// <summary>
    /// The patch window: the current page, its details line and the Next and Close buttons, which
    /// the navigation service drives.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
