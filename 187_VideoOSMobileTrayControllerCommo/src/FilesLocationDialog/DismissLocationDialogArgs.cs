using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.UI.Interfaces;

namespace VideoOS.Mobile.TrayController.Common.FilesLocationDialog
{
    /// <summary>
    /// How the export location dialog was closed: accepted or not, the chosen folder (null when
    /// cancelled) and what to do with the files in the old folder.
    /// </summary>
    public class DismissLocationDialogArgs : IDialogDismissEventArgs
    {
        public bool? DialogResult { get; set; }

        public string LocationPath { get; set; }

        public OldFilesConfig OldFilesAction { get; set; }
    }
}
