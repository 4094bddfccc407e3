using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.Frontpage
{
    /// <summary>
    /// Interaction logic for ProjectWithoutPasswordControl.xaml
    /// </summary>
    public partial class ProjectWithoutPasswordControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the ProjectWithoutPasswordControl class.
        /// </summary>
        public ProjectWithoutPasswordControl()
        {
            // Its DataContext is set by ProjectWithoutPasswordModel.View.
            InitializeComponent();
        }
    }
}
