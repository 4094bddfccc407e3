using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.Platform.Admin;

namespace VideoOS.ProcessingServer.Plugin.Admin.UI
{
    /// <summary>
    /// The processing-server tab of one camera: the camera's topic subscriptions, which it loads
    /// from the plug-in's options when the host opens the tab.
    /// </summary>
    public class ProcessingServerTabUserControl : TabUserControl
    {
        private readonly Item _camera;
        private readonly TokenDispatcher _tokenDispatcher;
        private readonly Label _cameraLabel = new Label { Dock = DockStyle.Top, AutoSize = true };

        internal TopicSubscriptions TopicSubscriptions { get; } = new TopicSubscriptions();

        public ProcessingServerTabUserControl(Item camera, TokenDispatcher tokenDispatcher)
        {
            _camera = camera;
            _tokenDispatcher = tokenDispatcher;
            Controls.Add(_cameraLabel);
        }

        public override void Init()
        {
            _cameraLabel.Text = _camera.Name;
            TopicSubscriptions.Load();
        }
    }
}
