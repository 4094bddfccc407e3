using System.Windows.Controls;

namespace VideoOS.Installer.UI
{
    /// <summary>
    /// Warnings page
    /// 
    /// Shows a headline, an info text, the warnings provided by the plugins
    /// and a checkbox for the user's acceptance.
    /// 
    /// derived from WPF UserControl
    /// </summary>
    public partial class WarningPageControl : UserControl
    {
        /// <summary>
        /// The XAML binds LabelHeadline, LabelInfo, CheckBoxInfo, CheckBoxChecked and
        /// CommonPageItems on the DataContext.
        /// </summary>
        public WarningPageControl()
        {
            InitializeComponent();
        }
    }
}
