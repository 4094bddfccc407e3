using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.Content.LivePlayback
{
    /// <summary>
    /// This is the panel that holds the live/playback toggle button.
    /// </summary>
    public partial class LivePlaybackPanelView: UserControl
    {
        public LivePlaybackPanelView(LivePlaybackPanelViewModel viewModel)
        {
            // Set before InitializeComponent so bindings built from the markup resolve against the
            // view model straight away.
            DataContext = viewModel;

            InitializeComponent();
        }
    }
}
