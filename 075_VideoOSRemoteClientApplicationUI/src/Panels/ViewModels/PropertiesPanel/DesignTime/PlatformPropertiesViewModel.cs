/*
 * Adds one untyped Content property, for design-time binding of the platform properties view.
 */
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels.PropertiesPanel.DesignTime
{
    [DesignTimeDataType("VideoOS.RemoteClient.Application.UI.Panels.ViewModels.PropertiesPanel.PlatformPropertiesViewModel")]
    public class PlatformPropertiesViewModel : ViewModelBase
    {
        public object Content { get; set; }
    }
}
