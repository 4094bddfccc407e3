/*
 * Declares the properties panel's design-time bindings: a PropertiesPanelState value and untyped
 * Content, AddInContent and AddInContentTemplate. Because those three are typed object, any value
 * or template can be bound to them.
 */
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels.DesignTime
{
    [DesignTimeDataType("VideoOS.RemoteClient.Application.UI.Panels.ViewModels.PropertiesPanelViewModel")]
    public class PropertiesPanelViewModel : PanelViewModelBase
    {
        public PropertiesPanelState PropertiesPanelState { get; set; }
        public object Content { get; set; }
        public object AddInContent { get; set; }
        public object AddInContentTemplate { get; set; }
    }
}
