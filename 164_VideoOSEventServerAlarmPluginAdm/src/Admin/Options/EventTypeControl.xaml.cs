/*
 * Code-behind for a WPF user control; its constructor only loads the XAML-defined layout.
 */
using System.Windows.Controls;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin.Options
{
    internal partial class EventTypeControl : UserControl
    {
        public EventTypeControl()
        {
            InitializeComponent();
        }
    }
}
