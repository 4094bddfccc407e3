using System.Windows.Controls;

namespace VideoOS.RemoteClient.Plugin.Export.Views
{
    /// <summary>
    /// A format's settings tab of the export settings dialog; its data context is the format's view model.
    /// </summary>
    internal partial class VideoClipMergedExportFormat : UserControl
    {
        public VideoClipMergedExportFormat()
        {
            InitializeComponent();
        }
    }
}
