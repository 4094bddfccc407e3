using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Automation.Peers;
using VideoOS.Platform.UI.Automation.AutomationPeers;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Base of the VideoOS dialog windows: a window that holds the dialog's content above a row of
    /// <see cref="ActionButtons"/>, the buttons and check boxes that act on the dialog.
    /// </summary>
    public class VideoOSDialog : Window
    {
        static VideoOSDialog()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSDialog), new FrameworkPropertyMetadata(typeof(VideoOSDialog)));
            ThemeManager.InitializeThemingSystem();
        }

        /// <summary>
        /// The dialog's actions, shown below its content in this order, each where its Placement
        /// puts it.
        /// </summary>
        public ObservableCollection<VideoOSDialogActionBase> ActionButtons { get; } = new ObservableCollection<VideoOSDialogActionBase>();

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new VideoOSDialogAutomationPeer(this);
        }
    }
}
