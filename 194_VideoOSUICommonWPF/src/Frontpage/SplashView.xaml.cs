using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.Frontpage
{
    /// <summary>
    /// Interaction logic for SplashView.xaml
    /// </summary>
    public partial class SplashView : UserControl
    {
        /// <summary>
        /// Splash view available in the wizard
        /// </summary>
        public SplashView()
        {
            // Loads the XAML content; without it the page stays empty.
            InitializeComponent();
        }
    }
}
