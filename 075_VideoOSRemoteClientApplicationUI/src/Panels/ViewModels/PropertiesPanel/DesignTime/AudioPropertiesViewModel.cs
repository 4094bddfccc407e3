/*
 * Declares design-time data for the audio properties view as two strings, the device type and the
 * device name. It derives from ViewModelBase directly, not from the panel base.
 */
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels.PropertiesPanel.DesignTime
{
    [DesignTimeDataType("VideoOS.RemoteClient.Application.UI.Panels.ViewModels.PropertiesPanel.AudioPropertiesViewModel")]
    public class AudioPropertiesViewModel : ViewModelBase
    {
        public string DeviceType { get; set; }
        public string DeviceName { get; set; }
    }
}
