using System.Windows.Controls;

namespace Calbevia.Patch.Bootstrapper.NET8.Views
{
    /// <summary>
    /// Interaction logic for FinalView.xaml
    /// </summary>
    public partial class FinalView : UserControl
    {
        /// <summary>
        /// No code-behind; content comes from the XAML.
        /// </summary>
        public FinalView()
        {
            InitializeComponent();
        }
    }
}
