/*
 * Declares design-time data for the system panel: an untyped control and state, toolbar
 * visibility, and four ICommand properties for adding, deleting, relating and renaming, all left
 * unset here.
 */
using System.Windows.Input;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels.DesignTime
{
    [DesignTimeDataType("VideoOS.RemoteClient.Application.UI.Panels.ViewModels.SystemPanelViewModel")]
    public class SystemPanelViewModel : PanelViewModelBase
    {
        public object SystemPanelControl { get; set; }

        public ICommand AddCommand { get; set; }
        public ICommand DeleteCommand { get; set; }
        public ICommand RelateCommand { get; set; }
        public ICommand RenameCommand { get; set; }

        public bool IsToolBarVisible { get; set; }
        public object SystemPanelState { get; set; }
    }
}
