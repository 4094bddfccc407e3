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

        public override void Init()
        {
            _previewUserControl.Init();
        }

        public override void Close()
        {
            _previewUserControl.Close();
        }
    }
}
