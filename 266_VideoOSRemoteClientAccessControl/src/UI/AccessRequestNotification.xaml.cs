/*
 * Code-behind for a user control that declares the IHyperlinkLauncher interface; its constructor
 * only loads the XAML-defined content.
 */
using System.Windows;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.RemoteClient.AccessControl.ViewModel;
using VideoOS.UI.Common.WPF.Theme;

namespace VideoOS.RemoteClient.AccessControl.UI
{
    public partial class AccessRequestNotification : System.Windows.Controls.UserControl, IHyperlinkLauncher
    {
        public AccessRequestNotification()
        {
            InitializeComponent();
        }
    }
}
