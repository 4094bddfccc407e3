using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.Notification
{
    /// <summary>
    /// The tree of the notification dialog and the status page: a load-and-grow tree whose nodes are asked for as
    /// they are expanded.
    /// </summary>
    internal class NotificationTreeView : UserControl
    {
        public NotificationTreeView()
        {
            Content = GrowingTreeView = new VideoOS.UI.Common.WPF.LoadAndGrowTreeView.LoadAndGrowTreeView();
        }

        public VideoOS.UI.Common.WPF.LoadAndGrowTreeView.LoadAndGrowTreeView GrowingTreeView { get; }
    }
}
