using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Administration.WpfControls.Login
{
    /// <summary>
    /// Interaction logic for SplashView.xaml
    /// </summary>
    public partial class SplashView
    {
        /// <summary>
        /// Placeholder view with an empty grid.
        /// </summary>
        public SplashView()
        {
            InitializeComponent();
        }
    }
}
