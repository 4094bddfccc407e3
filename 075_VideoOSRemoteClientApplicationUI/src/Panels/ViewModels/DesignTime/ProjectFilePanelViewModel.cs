/*
 * Declares, for design-time data, the project file panel's file name and five commands for new,
 * open, save, save-as and password editing. This class assigns none of them, so each stays null
 * unless it is set.
 */
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels.DesignTime
{
    [DesignTimeDataType("VideoOS.RemoteClient.Application.UI.Panels.ViewModels.ProjectFilePanelViewModel")]
    public class ProjectFilePanelViewModel : PanelViewModelBase
    {
        public string ProjectFileName { get; set; }
        
        public DelegateCommand NewCommand { get; set; }
        public DelegateCommand OpenCommand { get; set; }
        public DelegateCommand SaveCommand { get; set; }
        public DelegateCommand SaveAsCommand { get; set; }
        public DelegateCommand PasswordEditActivatedCommand { get; set; }
    }
}
