/*
 * A WPF user control with no logic of its own; its constructor only builds the markup-defined
 * layout.
 */
using System.Windows.Controls;
using VideoOS.UI.Common.WPF.Controls;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin.Options
{
    /// <summary>
    /// Interaction logic for EventGroupControl.xaml
    /// </summary>
    internal partial class EventGroupControl : UserControl
    {
        public EventGroupControl()
        {
            InitializeComponent();
        }
    }
}
