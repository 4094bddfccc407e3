using System.Windows;
using System.Windows.Controls;

namespace VideoOS.ServerConfigurator.CertificateConfigurator.UI
{
    /// <summary>
    /// Interaction logic for ProgressControl.xaml
    /// </summary>
    public partial class ProgressControl : UserControl
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressControl"/> class.
        /// </summary>
        public ProgressControl()
        {
            // Loads the XAML layout; the control has no logic of its own beyond this.
            InitializeComponent();
        }
        #endregion
    }
}
