/*
 * Adds one untyped Content property to the shared panel base, for design-time binding of the
 * recording search panel.
 */
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels.DesignTime
{
    [DesignTimeDataType("VideoOS.RemoteClient.Application.UI.Panels.ViewModels.RecordingSearchPanelViewModel")]
    public class RecordingSearchPanelViewModel : PanelViewModelBase
    {
        public object Content { get; set; }
    }
}
