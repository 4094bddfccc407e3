using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.Panels.Controls
{
    public partial class PlatformPanelItemHolder
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformPanelItemHolder"/> class.
        /// </summary>
        public PlatformPanelItemHolder(UserControl userControl, string name)
        {
            // InitializeComponent must run first, because until then _nameTextBlock and
            // _panelContentControl are still null.
            InitializeComponent();
            _nameTextBlock.Text = name;
            _panelContentControl.Content = userControl;
        }

    }
}
