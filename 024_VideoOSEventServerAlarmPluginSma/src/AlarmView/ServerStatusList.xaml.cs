/*
 * A WPF ItemsControl whose content comes from its XAML; the constructor registers it with the
 * client's auto-theming before building the XAML content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Interaction logic for ServerStatusList.xaml
    /// </summary>
    public partial class ServerStatusList : ItemsControl
    {
        public ServerStatusList()
        {
            ClientControl.Instance.RegisterUIControlForAutoTheming(this);            

            InitializeComponent();            
        }
    }
}
