/*
 * Declares, for design-time data, the event panel's bindings: a command that fires the chosen
 * event, the panel control and the selected event type, all plain settable properties.
 */
using VideoOS.RemoteClient.Application.UI.Panels.Controls;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels.DesignTime
{
    [DesignTimeDataType("VideoOS.RemoteClient.Application.UI.Panels.ViewModels.EventPanelViewModel")]
    public class EventPanelViewModel : PanelViewModelBase
    {
        public DelegateCommand FireSelectedEventCommand { get;set; }
        public EventPanelControl Content { get; set; }
        public EventType SelectedEventType { get; set; }
    }
}
