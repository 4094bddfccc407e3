/*
 * Code-behind for the welcome screen; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Calbevia.Patch.Bootstrapper.NET8.Views
{
    public partial class WelcomeView : UserControl
    {
        public WelcomeView()
        {
            InitializeComponent();
        }
    }
}
