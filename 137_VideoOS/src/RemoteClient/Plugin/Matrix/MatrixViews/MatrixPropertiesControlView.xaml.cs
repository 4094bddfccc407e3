/*
 * Code-behind for the matrix properties user control; constructing it only loads the layout and
 * bindings declared in its XAML.
 */
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Plugin.Matrix.MatrixViews
{
    /// <summary>
    /// Interaction logic for MatrixPropertiesControlView.xaml
    /// </summary>
    public partial class MatrixPropertiesControlView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MatrixPropertiesControlView"/> class.
        /// </summary>
        public MatrixPropertiesControlView()
        {
            InitializeComponent();
        }
    }
}
