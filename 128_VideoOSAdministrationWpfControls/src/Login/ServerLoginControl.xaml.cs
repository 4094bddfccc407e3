/*
 * Code-behind for the server login view; its constructor only loads the layout defined in XAML.
 */
using System.Windows.Controls;

namespace VideoOS.Administration.WpfControls.Login
{
    /// <summary>
    /// Interaction logic for ServerLoginControl.xaml
    /// </summary>
    public partial class ServerLoginControl : UserControl
    {
        public ServerLoginControl()
        {
            InitializeComponent();
        }

    }
}
