using System.Windows.Controls;

namespace VideoOS.RemoteClient.Plugin.Export.Views
{
    /// <summary>
    /// Interaction logic for SizeEstimatorControl.xaml
    /// </summary>
    public partial class SizeEstimatorControl : UserControl
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SizeEstimatorControl()
        {
            InitializeComponent();
        }
    }
}
