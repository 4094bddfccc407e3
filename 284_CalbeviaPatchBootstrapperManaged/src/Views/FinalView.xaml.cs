using System.Windows.Controls;

namespace Calbevia.Patch.Bootstrapper.ManagedApplication.Views
{
    /// <summary>
    /// Interaction logic for FinalView.xaml
    /// </summary>
    public partial class FinalView : UserControl
    {
        /// <summary>
        /// The layout is an empty grid.
        /// </summary>
        public FinalView()
        {
            InitializeComponent();
        }
    }
}
