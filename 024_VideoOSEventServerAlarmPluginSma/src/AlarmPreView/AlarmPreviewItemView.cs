using System.Windows.Forms.Integration;
using VideoOS.Platform.Client;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmPreView
{
    /// <summary>
    /// The alarm preview view item: the alarm preview user control (cameras of the selected alarm
    /// around its time, with the analytics overlay) hosted in the WPF view item.
    /// </summary>
    public class AlarmPreviewItemView : ViewItemWpfUserControl
    {
        private readonly AlarmPreViewItemUserControl _previewUserControl;

        public AlarmPreviewItemView(AlarmPreviewItemManager viewItemManager)
        {
            _previewUserControl = new AlarmPreViewItemUserControl(viewItemManager);
            Content = new WindowsFormsHost { Child = _previewUserControl };
        }

        /// <summary>
        /// The user control receives the messages of this view item's window.
        /// </summary>
        public override void Init()
        {
            _previewUserControl.WindowInformation = WindowInformation;
            _previewUserControl.Init();
        }

        public override void Close()
        {
            _previewUserControl.Close();
        }
    }
}
