/*
 * Declares, for design-time data, the output panel's bindings: the panel control, the selected
 * output and a command that activates it, all plain settable properties.
 */
using VideoOS.RemoteClient.Application.UI.Panels.Controls;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels.DesignTime
{
    [DesignTimeDataType("VideoOS.RemoteClient.Application.UI.Panels.ViewModels.OutputPanelViewModel")]
    public class OutputPanelViewModel : PanelViewModelBase
    {
        public OutputPanelControl Content { get; set; }
        public Output SelectedOutput { get; set; }
        public DelegateCommand ActivateSelectedOutputCommand { get; set; }
    }
}
