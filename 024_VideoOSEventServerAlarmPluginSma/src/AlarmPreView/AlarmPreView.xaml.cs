/*
 * Code-behind for a WPF user control; its constructor only loads the control's XAML markup.
 */
using System.Windows.Controls;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmPreView
{
    /// <summary>
    /// Interaction logic for AlarmPreviewPropertiesView.xaml
    /// </summary>
    public partial class AlarmPreviewPropertiesView : UserControl
    {
        public AlarmPreviewPropertiesView()
        {
            InitializeComponent();
        }
    }
}
