/*
 * Code-behind for the view item's properties panel that only loads its XAML; AlarmViewItemManager
 * assigns its view model as DataContext.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Interaction logic for AlarmViewPropertiesUserControlView.xaml
    /// </summary>
    public partial class AlarmViewPropertiesUserControlView : System.Windows.Controls.UserControl
    {
        public AlarmViewPropertiesUserControlView()
        {
            InitializeComponent();
        }
    }
}
