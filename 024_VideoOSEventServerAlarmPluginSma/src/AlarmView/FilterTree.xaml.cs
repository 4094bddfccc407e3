/*
 * A WPF TreeView whose content comes from its XAML; the constructor registers it with the client's
 * auto-theming, then builds that content.
 */
using System.Windows.Controls;
using System.Windows.Markup;
using VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Interaction logic for FilterTree.xaml
    /// </summary>
    public partial class FilterTree : TreeView
    {
        public FilterTree()
        {
            ClientControl.Instance.RegisterUIControlForAutoTheming(this);            

            InitializeComponent();
        }        
    }
}
