/*
 * Declares design-time data for the host of the side panels: visibility and workspace-change
 * flags, the scroll position, the header text and the list of panel view models it shows.
 */
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels.DesignTime
{
    [DesignTimeDataType("VideoOS.RemoteClient.Application.UI.Panels.ViewModels.SidePanelsViewModel")]
    public class SidePanelsViewModel : ViewModelBase
    {
        public bool IsSidePaneVisible { get; set; }
        public bool IsChangingWorkspace { get; set; }
        public bool CanShowSidePane { get; set; }
        public double ScrollPosition { get; set; }
        public string PanelHeaderText { get; set; }
        /// <summary>
        /// PanelCollection is get-only and created in the constructor, so it is never null, and
        /// panels are added or removed rather than the list being replaced.
        /// </summary>
        public ObservableCollectionEx<PanelViewModelBase> PanelCollection { get; }

        public SidePanelsViewModel()
        {
            PanelCollection = new ObservableCollectionEx<PanelViewModelBase>();
        }
    }
}
