/*
 * A settable contract grouping a selected path, an OldFilesConfig value and a config file path.
 */
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.TrayController.Common.ElevatedActions
{
    public interface IChangeExportFolderActionParams
    {
        string SelectedPath { get; set; }
        OldFilesConfig OldFilesConfig { get; set; }
        string ConfigPath { get; set; }
    }
}
