/*
 * Declares design-time data for the views panel: a nested search view model, an untyped control,
 * the toolbar and shortcut-edit flags with the shortcut text, and seven commands for new group,
 * new view, rename, delete, copy, paste and setting a shortcut.
 */
using System.Windows.Input;
using VideoOS.RemoteClient.Application.UI.Search;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels.DesignTime
{
    [DesignTimeDataType("VideoOS.RemoteClient.Application.UI.Panels.ViewModels.ViewsPanelViewModel")]
    public class ViewsPanelViewModel : PanelViewModelBase
    {
        public SearchViewModel Search { get; set; }
        public object ViewsPanelControl { get; set; }
        public bool IsToolBarVisible { get; set; }
        public bool IsShortcutEditEnabled { get; set; }
        public string ShortcutText { get; set; }

        public ICommand NewGroupCommand { get; set; }
        public ICommand NewViewCommand { get; set; }
        public ICommand RenameCommand { get; set; }
        public ICommand DeleteCommand { get; set; }
        public ICommand CopyCommand { get; set; }
        public ICommand PasteCommand { get; set; }
        public ICommand ShortcutSetCommand { get; set; }
    }
}
