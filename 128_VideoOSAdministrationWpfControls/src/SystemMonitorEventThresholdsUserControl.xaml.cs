/*
 * Code-behind for a user control; the constructor only loads its XAML-defined content.
 */
namespace VideoOS.Administration.WpfControls
{
    using System.Windows.Controls;

    public partial class SystemMonitorEventThresholdsUserControl : UserControl
    {
        public SystemMonitorEventThresholdsUserControl()
        {
            InitializeComponent();
        }
    }
}
