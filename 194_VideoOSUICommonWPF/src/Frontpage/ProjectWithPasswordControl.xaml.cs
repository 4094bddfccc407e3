using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.Frontpage
{
    /// <summary>
    /// Interaction logic for ProjectWithPasswordControl.xaml
    /// </summary>
    public partial class ProjectWithPasswordControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the ProjectWithPasswordControl class.
        /// </summary>
        public ProjectWithPasswordControl()
        {
            // Its bindings are defined in the XAML.
            InitializeComponent();
        }
    }
}
